/*
 * Runs startup end to end: a local game server is started on a free loopback address, the config's
 * server_url points to it, and adding a GameMgr component drives loading. After one simulated
 * second the loading bar must read full; a login click must then remove the loading window, open
 * the main and sign-gift windows, sync the clock and leave the busy window closed.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TheGameLoadsLogsInOpensTheMainWindowAndSyncsTheClock()
    {
        string url = FreeLoopbackUrl();
        GameServer server = new GameServer();
        server.Start(url);
        // Set before the GameMgr component exists, so anything it reads at startup already holds
        // the local address.
        ConfigConstantDataMgr.Get("server_url").value = url;
        GameObject game = new GameObject("GameMgr");
        try
        {
            game.AddComponent<GameMgr>();
            Step(1f);
            Assert.Equal("100%", GameObject.Find("LoadingWindow/AnchorBottom/Progress").GetComponent<UILabel>().text);
            Assert.True(GameObject.Find("PluginResponse").GetComponent<PluginResponse>());
            Click(GameObject.Find("LoadingWindow/AnchorBottom/BTN-Login"));
            Step(Frame * 2);
            Assert.Null(GameObject.Find("LoadingWindow"));
            Assert.True(SingletonWindow<MainWindow>.Instance.IsOpened);
            Assert.True(Clock.Instance.IsTimeSynchronized());
            Assert.False(BusyWindow.Instance.IsOpened);
            Assert.True(SingletonWindow<SignGiftWindow>.Instance.IsOpened);
        }
        finally
        {
            // Runs even when an assertion throws, so a failed test leaves neither the server
            // running nor GameMgr in the scene.
            server.Stop();
            Object.Destroy(game);
        }
    }
}
