/// <summary>
/// Request packet for the currentTime action, using the base request string.
/// </summary>
public class SyncTimePktReq : HttpPacketBase
{
	
	public SyncTimePktReq()
	{
		
		action_ = "currentTime";
	}

    public override string GetRequire()
    {
        return base.GetRequire();
    }


}
