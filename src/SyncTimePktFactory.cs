/*
 * Builds a SyncTimePktAck for currentTime replies, reading its timestamp from the JSON "time"
 * field.
 */
using CodeTitans.JSon;

public class SyncTimePktFactory : HttpPacketFactory
{
	public override HttpPacketBase Create(IJSonObject json)
	{
		
		SyncTimePktAck ack = new SyncTimePktAck();
		ack.timestamp = json["time"].Int32Value;
        
		return ack;
	}

	public override string GetPacketAction()
	{
		return "currentTime";
	}
}
