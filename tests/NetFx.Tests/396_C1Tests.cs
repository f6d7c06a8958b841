using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Sparkline;
using Xunit;

namespace NetFx.Tests
{
    public class SparklineTests
    {
        [Fact]
        public void LicenceCheckRefusesTheSparklineWithoutALicence()
        {
            Assert.Throws<LicenseException>(() => new C1Sparkline());
        }

        static Bitmap Draw(SparklineEngine engine)
        {
            var bmp = new Bitmap(100, 40);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                engine.Render(g, new Rectangle(0, 0, 100, 40));
            }
            return bmp;
        }

        static int Count(Bitmap bmp, Color c)
        {
            int n = 0;
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                    if (bmp.GetPixel(x, y).ToArgb() == c.ToArgb()) n++;
            return n;
        }

        [Fact]
        public void EngineDrawsLineColumnAndWinLossInTheThemeColours()
        {
            using (var owner = new Control())
            using (var engine = new SparklineEngine(owner))
            {
                engine.DataSource = new[] { 1.0, -2, 3, 4 };
                var theme = engine.Theme;
                Assert.Equal(Color.FromArgb(36, 64, 98), theme.SeriesColor);

                engine.ShowNegativeMarker = true;
                engine.ChartType = SparklineType.Column;
                using (var bmp = Draw(engine))
                {
                    Assert.True(Count(bmp, theme.SeriesColor) > 0);
                    Assert.True(Count(bmp, theme.NegativeColor) > 0);
                }

                engine.ChartType = SparklineType.WinLoss;
                // win-loss bars are all of one height, whatever the value
                var layout = ((ColumnRenderer)engine.Renderer).BuildMarkers(new Rectangle(0, 0, 100, 40), engine.Data.Values, engine.Data.Minimum, engine.Data.Maximum, false);
                Assert.Equal(3, layout.SeriesMarkers.Count);
                Assert.All(layout.SeriesMarkers, r => Assert.Equal(layout.NegativeMarkers[0].Height, r.Height));

                engine.ChartType = SparklineType.Line;
                engine.ShowHighMarker = true;
                using (var bmp = Draw(engine))
                {
                    Assert.True(Count(bmp, theme.HighMarkerColor) > 0);
                }
            }
        }

        [Fact]
        public void EngineFollowsTheDataAndAsksForARepaint()
        {
            var data = new ObservableCollection<double> { 1, 2 };
            using (var owner = new Control())
            using (var engine = new SparklineEngine(owner))
            {
                int repaints = 0;
                engine.Invalidated2 += (s, e) => repaints++;
                engine.DataSource = data;
                data.Add(-7);
                Assert.Equal(-7, engine.Data.Minimum);
                Assert.Equal(3, engine.Data.Values.Count);
                Assert.True(repaints >= 2);

                // the theme keeps what is set on it and is reset to its defaults
                engine.Theme.SeriesColor = Color.Orange;
                Assert.True(engine.IsThemeCustomized());
                engine.ResetTheme();
                Assert.False(engine.IsThemeCustomized());
                Assert.Equal(Color.FromArgb(36, 64, 98), engine.Theme.SeriesColor);
            }
        }

        [Fact]
        public void SeriesKeepsNumbersAndDatesOnlyAndAFlatSeriesSitsAtMidHeight()
        {
            using (var owner = new Control())
            using (var engine = new SparklineEngine(owner))
            {
                var day = new System.DateTime(2020, 1, 1);
                engine.DataSource = new object[] { 1, "x", null, 2.5m, day };
                Assert.Equal(new[] { 1, 2.5, day.Ticks }, engine.Data.Values);

                engine.DataSource = null;
                Assert.Empty(engine.Data.Values);
                using (var bmp = Draw(engine))
                    Assert.Equal(0, Count(bmp, engine.Theme.SeriesColor));

                // all values equal: the line runs across the middle
                engine.DataSource = new[] { 4.0, 4, 4 };
                using (var bmp = Draw(engine))
                {
                    Assert.True(Count(bmp, engine.Theme.SeriesColor) > 50);
                    Assert.Equal(engine.Theme.SeriesColor.ToArgb(), bmp.GetPixel(50, 20).ToArgb());
                }
            }
        }
    }
}
