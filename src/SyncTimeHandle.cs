/// <summary>
/// Handles the currentTime reply: it closes the busy window, and on a zero error code sets the game
/// clock from the timestamp and opens SignGiftWindow.
/// </summary>
public class SyncTimeHandle :HttpHandleBase
{
	public override string GetAction()
	{
		return "currentTime";
	}
	
	public override bool Excute(HttpPacketBase packet)
	{


        BusyWindow.Instance.Close();


        SyncTimePktAck ack = packet as SyncTimePktAck;
		if(ack.error_code!=0)
		{
			return false;	
		}
        Singleton<Clock>.Instance.SetGameTime(ack.timestamp);

        SingletonWindow<SignGiftWindow>.Instance.Open();

		return true;
	}
}
