/*
 * Checks that the last show, taken after waits of 1 and 5, lists the game scene and the
 * mode-select popup.
 */
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void TheLoaderOpensTheGameSceneAndTheModeSelect()
        {
            string show = HostRun.LastShow(HostRun.Run("wait 1\nshow\nwait 5\nshow\n"));
            Assert.Contains("scene GameScene", show);
            Assert.Contains("popup ModeSelect", show);
        }
    }
}
