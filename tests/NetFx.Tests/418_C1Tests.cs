using C1.Win.FenleVel.Design;
using Xunit;

namespace NetFx.Tests
{
    // the preview's design assembly (C1.Win.TalleRen.4.Design): the designers' captions and tooltips, each looked up
    // by its getter through the localization's StringsManager, with its English text where no translation stands
    public class PreviewDesignStringsTests
    {
        [Fact]
        public void EachDesignTextIsLookedUpByItsGetterAndFallsBackToEnglish()
        {
            Assert.Equal("Outline view", DesignStrings.Outline.Design.StatusText);
            Assert.Equal("Outline view appearance", DesignStrings.Outline.Design.AppearanceToolTip);
            Assert.Equal("Thumbnail view", DesignStrings.Thumbnails.Design.StatusText);
        }
    }
}
