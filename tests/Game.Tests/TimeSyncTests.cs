/*
 * Checks how a currentTime exchange through HttpSession drives the clock and two windows. A reply
 * from a running server must sync the clock, close the busy window and open the sign-gift window.
 * A reply carrying an error code must leave both unchanged, and a send with no server must return
 * false, log the action and still close the busy window.
 */
using System;
using Xunit;

// Server time sync through HttpSession, against the game server stand-in on a free loopback port.
public class TimeSyncTests : GameTest
{
    private readonly string url;

    public TimeSyncTests()
    {
        // xUnit builds a new instance for each test, so every test gets its own free address.
        url = FreeLoopbackUrl();
    }

    [Fact]
    public void ASyncSetsTheClockClosesBusyWindowAndOpensSignGiftWindow()
    {
        GameServer server = new GameServer();
        server.Start(url);
        try
        {
            BusyWindow.Instance.Open();
            Assert.True(new HttpSession(url, new HttpDispatchFactory()).Send(new SyncTimePktReq()));
        }
        finally
        {
            server.Stop();
        }
        // Checked after the server is stopped, so these hold only state left by the completed
        // Send.
        Assert.True(Clock.Instance.IsTimeSynchronized());
        Assert.InRange(Clock.Instance.seconds - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -3, 3);
        Assert.False(BusyWindow.Instance.IsOpened);
        Assert.True(SignGiftWindow.Instance.IsOpened);
    }

    [Fact]
    public void AnErrorReplyLeavesTheClockUnsynchronizedAndSignGiftWindowClosed()
    {
        HttpSession session = new HttpSession(url, new HttpDispatchFactory());
        // Feeds a raw reply to the dispatcher with no network involved; a nonzero error_code must
        // make it return false even though a time value is present.
        Assert.False(session.Dispatch.Dispatch("{\"action\":\"currentTime\",\"error_code\":1,\"time\":1500000000}"));
        Assert.False(Clock.Instance.IsTimeSynchronized());
        Assert.False(SignGiftWindow.Instance.IsOpened);
    }

    [Fact]
    public void WithNoServerTheSessionReportsTheFailureAndClosesBusyWindow()
    {
        BusyWindow.Instance.Open();
        Assert.False(new HttpSession(url, new HttpDispatchFactory()).Send(new SyncTimePktReq()));
        Assert.Contains("currentTime", Log.ToString());
        Assert.False(BusyWindow.Instance.IsOpened);
        Assert.False(Clock.Instance.IsTimeSynchronized());
    }
}
