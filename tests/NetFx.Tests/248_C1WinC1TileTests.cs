using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.C1Tile;
using Xunit;

namespace NetFx.Tests
{
    public class TileTests
    {
        [Fact]
        public void LicenceCheckRefusesTheTileControlAlsoAtDesignTime()
        {
            Assert.Throws<LicenseException>(() => new C1TileControl());
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var e = Record.Exception(() => host.CreateComponent(typeof(C1TileControl)));
                while (e?.InnerException != null) e = e.InnerException;
                Assert.IsType<LicenseException>(e);
            }
        }

        [Fact]
        public void GroupsHoldTheirTilesAndATileBelongsToOneGroupAtATime()
        {
            var g1 = new Group { Text = "One" };
            var g2 = new Group { Text = "Two" };
            var a = new Tile { Text = "a" };
            var b = new Tile { Text = "b" };
            g1.Tiles.Add(a);
            g1.Tiles.Add(b);
            Assert.Same(g1, a.Group);
            Assert.Equal(1, b.Index);
            Assert.ThrowsAny<Exception>(() => g2.Tiles.Add(a));
            g1.Tiles.Remove(a);
            Assert.Null(a.Group);
            g2.Tiles.Add(a);
            Assert.Same(g2, a.Group);
            Assert.Equal(0, b.Index);
        }

        [Fact]
        public void CheckingATileRaisesCheckedChangedOnlyOnARealChange()
        {
            var group = new Group();
            var tile = new Tile();
            group.Tiles.Add(tile);
            int raised = 0;
            tile.CheckedChanged += (s, e) => raised++;
            tile.Checked = true;
            tile.Checked = true;
            Assert.Equal(1, raised);
            tile.Checked = false;
            Assert.Equal(2, raised);
            Assert.False(tile.Checked);
        }

        [Fact]
        public void ATemplateWithSlidesClonesItsElementsAndSlides()
        {
            var template = new Template { Name = "t" };
            template.Elements.Add(new TextElement { Text = "title" });
            var slide = new Slide();
            slide.Elements.Add(new ImageElement());
            template.Slides.Add(slide);
            var copy = (Template)template.Clone();
            Assert.Single(copy.Elements);
            Assert.Equal("title", ((TextElement)copy.Elements[0]).Text);
            Assert.NotSame(template.Elements[0], copy.Elements[0]);
            Assert.Single(copy.Slides);
            Assert.IsType<ImageElement>(copy.Slides[0].Elements[0]);
        }
    }
}
