using System.Globalization;
using System.Resources;
using C1.WPF.MediaPlayer;
using Xunit;

namespace NetFx.Tests
{
    // C1.WPF.MediaPlayer: the player's tool-tip strings. Their class C1_Silverlight_MediaPlayer reads them through
    // C1.WPF.4's Common<R>, which needs PresentationFramework (absent on Mono) for the host's override; the library's
    // own manager is the one Common<R> builds: the class's namespace with Silverlight read as WPF, then the class name
    // with dots for underscores, in the player's assembly.
    public class C1MediaPlayerTests
    {
        [Fact]
        public void PlayerToolTipsStandWhereCommonLooksThemUp()
        {
            var ns = typeof(C1.Silverlight.MediaPlayer.Resources.C1_Silverlight_MediaPlayer).Namespace.Replace("Silverlight", "WPF");
            var rm = new ResourceManager(ns + ".C1.Silverlight.MediaPlayer", typeof(MediaState).Assembly);
            Assert.Equal("Play", rm.GetString("PlayPauseToolTip", CultureInfo.InvariantCulture));
            Assert.Equal("Volume", rm.GetString("VolumeToolTip", CultureInfo.InvariantCulture));
            Assert.Null(rm.GetString("NoSuchToolTip", CultureInfo.InvariantCulture));
        }
    }
}
