/// <summary>
/// Reply packet for the currentTime action, carrying the server timestamp.
/// </summary>
public class SyncTimePktAck : HttpPacketBase
{
    public int timestamp=0;
	public SyncTimePktAck()
	{
		
		action_ = "currentTime";
	}
}
