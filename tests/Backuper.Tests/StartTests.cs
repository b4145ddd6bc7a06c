using backuper_client;
using Xunit;

namespace Backuper.Tests
{
    [Collection("client")]
    public class StartTests
    {
        private readonly ClientHarness h;

        public StartTests(ClientHarness h)
        {
            this.h = h;
        }

        // J1: Program.Main opens the window for the configured account, goes online and fills the
        // quota from the service's limits line.
        [Fact]
        public void Start_OpensWindowOnlineWithTheAccountQuota()
        {
            Assert.Same(h.Window, h.Main.Window);
            Assert.False(h.Main.isFirstRun);
            ClientHarness.WaitFor(() => h.Main.ApplicationOnLine && Config.Cfg.Limits.DiskSpaceAvailable == 104857600, 60);
        }
    }
}
