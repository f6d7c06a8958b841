using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using C1.Win.DorviRo;
using Xunit;

namespace NetFx.Tests
{
    // the chart control, not the FlexChart engine's global namespace DorviRo
    using DorviRo = C1.Win.DorviRo.DorviRo;

    // The 2D chart DorviRo checks its licence in its constructor; with no licence to be had it refuses, so its jobs
    // are tested behind that refusal: the constructor runs (the chart base and its styles are made) up to the check,
    // then the chart's own Init builds the area, legend, groups and labels as it does once the check has passed.
    public class DorviRoTests
    {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        internal static DorviRo NewChart()
        {
            var chart = (DorviRo)FormatterServices.GetUninitializedObject(typeof(DorviRo));
            var ctor = typeof(DorviRo).GetConstructor(Type.EmptyTypes);
            var e = Assert.Throws<TargetInvocationException>(() => ctor.Invoke(chart, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(DorviRo).GetMethod("Init", Private).Invoke(chart, null);
            chart.Size = new Size(400, 300);
            return chart;
        }

        static ChartDataSeries AddSeries(DorviRo chart, double[] x, double[] y, Color color)
        {
            ChartDataSeries s = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
            s.X.CopyDataIn(x);
            s.Y.CopyDataIn(y);
            s.LineStyle.Color = color;
            s.LineStyle.Thickness = 3;
            return s;
        }

        static int RightmostRed(DorviRo chart)
        {
            using (var bmp = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(400, 300)))
                for (int x = bmp.Width - 1; x >= 0; x--)
                    for (int y = 0; y < bmp.Height; y++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        if (c.R > 200 && c.G < 60 && c.B < 60)
                            return x;
                    }
            return -1;
        }

        static int CountPixels(Bitmap bmp, Func<Color, bool> match)
        {
            int n = 0;
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                    if (match(bmp.GetPixel(x, y)))
                        n++;
            return n;
        }

        [Fact]
        public void LicenceCheckRefusesTheChart()
        {
            Assert.Throws<LicenseException>(() => new DorviRo());
        }

        [Fact]
        public void ChartWithDataIsLaidOutAndDrawnIntoABitmap()
        {
            using (DorviRo chart = NewChart())
            {
                AddSeries(chart, new double[] { 1, 2, 3, 4, 5 }, new double[] { 10, 30, 20, 50, 40 }, Color.Red);
                chart.Header.Text = "Sales";
                using (var bmp = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(400, 300)))
                {
                    Assert.Equal(new Size(400, 300), bmp.Size);
                    // the series' line is drawn in its color inside the plot area
                    Assert.True(CountPixels(bmp, c => c.R > 200 && c.G < 60 && c.B < 60) > 50);
                }
                // the axes were scaled to the data
                Assert.True(chart.ChartArea.AxisY.Max >= 50 && chart.ChartArea.AxisY.Min <= 10);
                Assert.True(chart.ChartArea.AxisX.Max >= 5 && chart.ChartArea.AxisX.Min <= 1);

                // a visible legend takes the right side: the plot shrinks, so the series' color (line and legend
                // swatch) no longer reaches the right edge
                int rightmostBefore = RightmostRed(chart);
                chart.Legend.Visible = true;
                chart.ChartGroups[0].ChartData.SeriesList[0].Label = "Sales 2024";
                int rightmostAfter = RightmostRed(chart);
                Assert.True(rightmostBefore > 350);
                Assert.True(rightmostAfter < rightmostBefore - 20);
            }
        }

        // the chart's style draws its border around the image: solid in its colour and thickness, none without it
        [Fact]
        public void ChartStyleBorderIsDrawnAroundTheImage()
        {
            using (DorviRo chart = NewChart())
            {
                AddSeries(chart, new double[] { 1, 2, 3 }, new double[] { 1, 3, 2 }, Color.Red);
                Func<Color, bool> blue = c => c.B > 200 && c.R < 60 && c.G < 60;
                chart.Style.Border.BorderStyle = BorderStyleEnum.Solid;
                chart.Style.Border.Color = Color.Blue;
                chart.Style.Border.Thickness = 4;
                using (var bmp = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(400, 300)))
                {
                    Assert.True(blue(bmp.GetPixel(1, 150)) && blue(bmp.GetPixel(200, 1)) && blue(bmp.GetPixel(398, 150)));
                    Assert.False(blue(bmp.GetPixel(10, 150)));
                }
                chart.Style.Border.BorderStyle = BorderStyleEnum.None;
                using (var bmp = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(400, 300)))
                    Assert.Equal(0, CountPixels(bmp, blue));
            }
        }

        [Theory]
        [InlineData(Chart2DTypeEnum.Bar)]
        [InlineData(Chart2DTypeEnum.Area)]
        [InlineData(Chart2DTypeEnum.Pie)]
        [InlineData(Chart2DTypeEnum.Polar)]
        [InlineData(Chart2DTypeEnum.Radar)]
        [InlineData(Chart2DTypeEnum.Bubble)]
        [InlineData(Chart2DTypeEnum.HiLo)]
        [InlineData(Chart2DTypeEnum.Candle)]
        [InlineData(Chart2DTypeEnum.Gantt)]
        public void EachChartTypeDrawsItsData(Chart2DTypeEnum type)
        {
            using (DorviRo chart = NewChart())
            {
                chart.ChartGroups[0].ChartType = type;
                ChartDataSeries s = AddSeries(chart, new double[] { 1, 2, 3, 4 }, new double[] { 3, 5, 2, 4 }, Color.Red);
                s.Y1.CopyDataIn(new double[] { 1, 2, 1, 2 });
                s.Y2.CopyDataIn(new double[] { 2, 4, 1, 3 });
                s.Y3.CopyDataIn(new double[] { 2.5, 3, 1.5, 3.5 });
                s.FillStyle.Color1 = Color.Red;
                s.SymbolStyle.Color = Color.Red;
                using (var bmp = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(400, 300)))
                    Assert.True(CountPixels(bmp, c => c.R > 200 && c.G < 60 && c.B < 60) > 20);
            }
        }

        [Fact]
        public void ThreeDViewDrawsTheBarsDepthInAShade()
        {
            using (DorviRo chart = NewChart())
            {
                chart.ChartGroups[0].ChartType = Chart2DTypeEnum.Bar;
                ChartDataSeries s = AddSeries(chart, new double[] { 1, 2, 3 }, new double[] { 3, 5, 4 }, Color.Red);
                s.FillStyle.Color1 = Color.Red;
                Func<Color, bool> shade = c => c.R > 100 && c.R < 220 && c.G < 40 && c.B < 40;
                using (var flat = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(400, 300)))
                    Assert.Equal(0, CountPixels(flat, shade));
                chart.ChartArea.PlotArea.View3D.Depth = 20;
                chart.ChartArea.PlotArea.View3D.Elevation = 30;
                chart.ChartArea.PlotArea.View3D.Rotation = 30;
                using (var deep = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(400, 300)))
                    Assert.True(CountPixels(deep, shade) > 100);
            }
        }

        [Fact]
        public void TrendLineFitsTheSeriesAndIsDrawn()
        {
            using (DorviRo chart = NewChart())
            {
                // y = 2x + 1, and y = 3 * e^(0.5x) for the exponential fit
                AddSeries(chart, new double[] { 1, 2, 3, 4, 5 }, new double[] { 3, 5, 7, 9, 11 }, Color.Gray);
                TrendLine line = chart.ChartGroups[0].ChartData.TrendsList.AddNewTrendLine();
                line.SeriesIndex = 0;
                line.LineStyle.Color = Color.Blue;
                line.LineStyle.Thickness = 3;
                Assert.Equal(21, line.GetY(10), 6);
                Assert.Equal(1.0, line.RegressionStatistics.Rsq, 6);
                using (var bmp = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(400, 300)))
                    Assert.True(CountPixels(bmp, c => c.B > 200 && c.R < 60 && c.G < 60) > 50);

                var xs = new double[] { 0, 1, 2, 3 };
                var ys = new double[4];
                for (int i = 0; i < 4; i++) ys[i] = 3 * Math.Exp(0.5 * xs[i]);
                chart.ChartGroups[0].ChartData.SeriesList[0].X.CopyDataIn(xs);
                chart.ChartGroups[0].ChartData.SeriesList[0].Y.CopyDataIn(ys);
                line.TrendLineType = TrendLineTypeEnum.Exponent;
                Assert.Equal(3 * Math.Exp(2.5), line.GetY(5), 4);
            }
        }

        [Fact]
        public void TrendLineWithAFixedInterceptPassesThroughIt()
        {
            using (DorviRo chart = NewChart())
            {
                AddSeries(chart, new double[] { 1, 2, 3, 4, 5 }, new double[] { 3, 5, 7, 9, 11 }, Color.Gray);
                TrendLine line = chart.ChartGroups[0].ChartData.TrendsList.AddNewTrendLine();
                line.SeriesIndex = 0;
                line.UseYIntercept = true;
                line.YIntercept = 5;
                // through (0, 5): slope = sum(x * (y - 5)) / sum(x^2) = 50 / 55
                Assert.Equal(new[] { 5, 50.0 / 55 }, line.GetCoefficients());
                Assert.Equal(15, line.GetY(11), 6);
            }
        }

        [Fact]
        public void ExponentialTrendLineOverMixedSignsIsNotFitted()
        {
            using (DorviRo chart = NewChart())
            {
                AddSeries(chart, new double[] { 1, 2, 3 }, new double[] { -1, 2, 3 }, Color.Gray);
                TrendLine line = chart.ChartGroups[0].ChartData.TrendsList.AddNewTrendLine();
                line.SeriesIndex = 0;
                line.TrendLineType = TrendLineTypeEnum.Exponent;
                Assert.Null(line.GetCoefficients());
            }
        }

        [Fact]
        public void HolesAreLeftOutOfTheAxisRange()
        {
            using (DorviRo chart = NewChart())
            {
                ChartDataSeries s = AddSeries(chart, new double[] { 1, 2, 3 }, new double[] { 10, float.MaxValue, 20 }, Color.Red);
                Assert.True(s.Y.IsHole(float.MaxValue));
                Assert.Equal(20, chart.ChartGroups[0].ChartData.MaxY);
                Assert.Equal(10, chart.ChartGroups[0].ChartData.MinY);
            }
        }

        [Fact]
        public void ImageIsExportedInTheGivenFormat()
        {
            using (DorviRo chart = NewChart())
            {
                AddSeries(chart, new double[] { 0, 1, 2 }, new double[] { 1, 4, 9 }, Color.Blue);
                string file = Path.Combine(Path.GetTempPath(), "dorviro-" + Guid.NewGuid().ToString("N") + ".png");
                try
                {
                    chart.SaveImage(file, ImageFormat.Png, new Size(320, 240));
                    using (var img = Image.FromFile(file))
                    {
                        Assert.Equal(ImageFormat.Png.Guid, img.RawFormat.Guid);
                        Assert.Equal(new Size(320, 240), img.Size);
                    }
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }
            [Fact]
        public void GrayscaleChartIsDrawnWithoutColour()
        {
            using (DorviRo chart = NewChart())
            {
                AddSeries(chart, new double[] { 1, 2, 3 }, new double[] { 5, 1, 4 }, Color.Red);
                chart.UseGrayscale = true;
                byte[] bytes = null;
                chart.SaveImage(ref bytes, ImageFormat.Png, new Size(300, 200));
                using (var bmp = new Bitmap(new MemoryStream(bytes)))
                {
                    Assert.Equal(0, CountPixels(bmp, c => c.R != c.G || c.G != c.B));
                    Assert.True(CountPixels(bmp, c => c.R < 200) > 0);
                }
                chart.UseGrayscale = false;
                using (var bmp = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(300, 200)))
                    Assert.True(CountPixels(bmp, c => c.R > 200 && c.G < 60) > 0);
            }
        }

        [Fact]
        public void LayoutIsSavedAndLoadedWithTheTitleImages()
        {
            using (DorviRo chart = NewChart())
            using (var logo = new Bitmap(4, 3))
            {
                logo.SetPixel(1, 1, Color.Lime);
                chart.Header.Image = logo;
                string saved = chart.SaveChartAndImagesToString(true);
                chart.Header.Image = null;

                chart.LoadChartAndImagesFromString(saved);
                var back = (Bitmap)chart.Header.Image;
                Assert.Equal(new Size(4, 3), back.Size);
                Assert.Equal(Color.Lime.ToArgb(), back.GetPixel(1, 1).ToArgb());
                Assert.Null(chart.Footer.Image);
            }
        }

        [Fact]
        public void LayoutSavedAsXmlLoadsIntoAnotherChart()
        {
            string saved;
            using (DorviRo chart = NewChart())
            {
                AddSeries(chart, new double[] { 1, 2, 3 }, new double[] { 7, 9, 4 }, Color.Red);
                chart.Header.Text = "Sales";
                chart.ChartGroups[0].ChartType = Chart2DTypeEnum.Bar;
                chart.ChartLabels.AutoArrangement.Method = AutoLabelArrangementMethodEnum.Annealing;
                chart.ChartLabels.AutoArrangement.Offset = 15;
                Label label = chart.ChartLabels.LabelsCollection.AddNewLabel();
                label.Text = "peak";
                saved = chart.SaveChartToString();
            }
            using (DorviRo other = NewChart())
            {
                other.LoadChartFromString(saved);
                Assert.Equal("Sales", other.Header.Text);
                Assert.Equal(Chart2DTypeEnum.Bar, other.ChartGroups[0].ChartType);
                ChartDataSeries s = other.ChartGroups[0].ChartData.SeriesList[0];
                Assert.Equal(9.0, Convert.ToDouble(s.Y[1]));
                Assert.Equal(AutoLabelArrangementMethodEnum.Annealing, other.ChartLabels.AutoArrangement.Method);
                Assert.Equal(15, other.ChartLabels.AutoArrangement.Offset);
                Assert.Equal("peak", other.ChartLabels[0].Text);
                // the loaded chart draws
                using (other.GetImage(ImageFormat.Png, new Size(200, 150))) { }
            }
        }

        static Color[] PaletteSeriesColors(ColorGeneration cg)
        {
            Color[] colors = C1.Win.DorviRo.ColorPalette.GetPalette(cg).GetColors();
            return new[] { colors[4], colors[5], colors[6] };
        }

        [Fact]
        public void SeriesTakeThePaletteColoursAndAreDrawnInThem()
        {
            using (DorviRo chart = NewChart())
            {
                chart.ColorGeneration = ColorGeneration.Office;
                var list = chart.ChartGroups[0].ChartData.SeriesList;
                for (int i = 0; i < 3; i++)
                {
                    ChartDataSeries s = list.AddNewSeries();
                    s.X.CopyDataIn(new double[] { 1, 2, 3 });
                    s.Y.CopyDataIn(new double[] { i + 1, i + 3, i + 2 });
                    s.LineStyle.Thickness = 3;
                }
                Color[] expected = PaletteSeriesColors(ColorGeneration.Office);
                for (int i = 0; i < 3; i++)
                {
                    Assert.Equal(expected[i].ToArgb(), list[i].LineStyle.Color.ToArgb());
                    Assert.Equal(expected[i].ToArgb(), list[i].SymbolStyle.Color.ToArgb());
                }
                using (var bmp = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(400, 300)))
                    Assert.True(CountPixels(bmp, c => c.ToArgb() == expected[0].ToArgb()) > 20);
            }
        }

        [Fact]
        public void ChangingTheColorGenerationRecoloursTheSeriesAndCustomKeepsThem()
        {
            using (DorviRo chart = NewChart())
            {
                var list = chart.ChartGroups[0].ChartData.SeriesList;
                AddSeries(chart, new double[] { 1, 2 }, new double[] { 1, 2 }, Color.Red);
                AddSeries(chart, new double[] { 1, 2 }, new double[] { 2, 1 }, Color.Blue);
                chart.ColorGeneration = ColorGeneration.Apex;
                Color[] apex = PaletteSeriesColors(ColorGeneration.Apex);
                Assert.Equal(apex[0].ToArgb(), list[0].LineStyle.Color.ToArgb());
                Assert.Equal(apex[1].ToArgb(), list[1].LineStyle.Color.ToArgb());

                chart.ColorGeneration = ColorGeneration.Flow;
                Color[] flow = PaletteSeriesColors(ColorGeneration.Flow);
                Assert.Equal(flow[0].ToArgb(), list[0].LineStyle.Color.ToArgb());
                Assert.Equal(flow[1].ToArgb(), list[1].SymbolStyle.Color.ToArgb());

                // under a palette a line colour set by hand before the series is added stays; its symbol takes the
                // palette's next colour
                var own = new ChartDataSeries();
                own.LineStyle.Color = Color.Green;
                list.Add(own);
                Assert.Equal(Color.Green.ToArgb(), own.LineStyle.Color.ToArgb());
                Assert.Equal(flow[2].ToArgb(), own.SymbolStyle.Color.ToArgb());

                // copying the current colours to custom keeps them, and a series set by hand keeps its colour
                chart.ColorGeneration = ColorGeneration.CopyCurrentToCustom;
                Assert.Equal(ColorGeneration.Custom, chart.ColorGeneration);
                Assert.Equal(flow[0].ToArgb(), list[0].LineStyle.Color.ToArgb());
                ChartDataSeries third = AddSeries(chart, new double[] { 1, 2 }, new double[] { 3, 3 }, Color.Green);
                Assert.Equal(Color.Green.ToArgb(), third.LineStyle.Color.ToArgb());
            }
        }

        [Fact]
        public void PaletteGrowsBrighterShadesBeyondItsColoursAndRepeatsAfter36()
        {
            using (DorviRo chart = NewChart())
            {
                chart.ColorGeneration = ColorGeneration.Civic;
                var list = chart.ChartGroups[0].ChartData.SeriesList;
                for (int i = 0; i < 37; i++)
                    list.AddNewSeries();
                // the seventh series is a shade of the first, brighter by 0.07
                Color first = list[0].LineStyle.Color, seventh = list[6].LineStyle.Color;
                Assert.NotEqual(first.ToArgb(), seventh.ToArgb());
                Assert.Equal((first.GetBrightness() + 0.07f) % 1f, seventh.GetBrightness(), 1);
                Assert.Equal(first.ToArgb(), list[36].LineStyle.Color.ToArgb());
            }
        }

        [Fact]
        public void EditorPaintsThePalettesSeriesColoursOrCustom()
        {
            var editor = new ColorGenerationEditor();
            Assert.True(editor.GetPaintValueSupported(null));
            Color[] civic = C1.Win.DorviRo.ColorPalette.GetPalette(ColorGeneration.Civic).GetColors();
            using (var bmp = new Bitmap(62, 12))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Magenta);
                editor.PaintValue(new System.Drawing.Design.PaintValueEventArgs(null, ColorGeneration.Civic, g, new Rectangle(0, 0, 60, 12)));
                // six strips of ten pixels, the palette's colours 4 to 9
                for (int i = 0; i < 6; i++)
                    Assert.Equal(civic[4 + i].ToArgb(), bmp.GetPixel(1 + i * 10 + 5, 6).ToArgb());

                g.Clear(Color.Magenta);
                editor.PaintValue(new System.Drawing.Design.PaintValueEventArgs(null, ColorGeneration.Custom, g, new Rectangle(0, 0, 60, 12)));
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(2, 2).ToArgb());
                Assert.True(CountPixels(bmp, c => c.R < 100 && c.G < 100 && c.B < 100) > 0);
            }
        }

        static System.Data.DataTable SalesTable()
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("Month", typeof(double));
            table.Columns.Add("Sales", typeof(double));
            table.Columns.Add("Costs", typeof(double));
            table.Rows.Add(1.0, 10.0, 4.0);
            table.Rows.Add(2.0, 30.0, 9.0);
            table.Rows.Add(3.0, 20.0, 7.0);
            return table;
        }

        [Fact]
        public void BinderMakesASeriesForEachFieldFromTheDataSource()
        {
            using (var form = new System.Windows.Forms.Form())
            using (DorviRo chart = NewChart())
            {
                form.Controls.Add(chart);
                var table = SalesTable();
                var binder = new C1.Win.DorviRo.DataBinding.ChartDataBinder(chart);
                AddSeries(chart, new double[] { 1 }, new double[] { 1 }, Color.Red);
                binder.BindSeriesWithField(table, "Month", new[] { "Sales", "Costs" });
                var list = chart.ChartGroups[0].ChartData.SeriesList;
                Assert.Equal(2, list.Count);
                Assert.Equal("Costs", list[1].Label);
                Assert.Same(table, chart.DataSource);
                Assert.Equal(30.0, Convert.ToDouble(list[0].Y[1]));
                Assert.Equal(7.0, Convert.ToDouble(list[1].Y[2]));
                Assert.Equal(3.0, Convert.ToDouble(list[1].X[2]));

                // one series from several fields, added to the kept ones
                binder.BindSeriesCore(table, null, new[] { "Sales", "Costs" },
                    C1.Win.DorviRo.DataBinding.DataBindingFlags.OneSeries | C1.Win.DorviRo.DataBinding.DataBindingFlags.KeepData, null);
                Assert.Equal(3, list.Count);
                Assert.True(list[2].AutoEnumerate);
                Assert.Equal(9.0, Convert.ToDouble(list[2].Y1[1]));

                // the additions go to the second chart group, coloured as given
                binder.BindSeriesCore(table, "Month", new[] { "Costs" },
                    C1.Win.DorviRo.DataBinding.DataBindingFlags.Additions, new[] { Color.Navy });
                var second = chart.ChartGroups[1].ChartData.SeriesList;
                Assert.Single(second);
                Assert.Equal(Color.Navy.ToArgb(), second[0].FillStyle.Color1.ToArgb());
                Assert.Equal(3, list.Count);
            }
        }

        [Fact]
        public void ClonedPointStyleKeepsItsFill()
        {
            var style = new PointStyle();
            style.FillStyle.Color1 = Color.Orange;
            style.FillStyle.FillType = FillTypeEnum.Hatch;
            var clone = (PointStyle)((ICloneable)style).Clone();
            Assert.Equal(Color.Orange.ToArgb(), clone.FillStyle.Color1.ToArgb());
            Assert.Equal(FillTypeEnum.Hatch, clone.FillStyle.FillType);
            Assert.NotSame(style.FillStyle, clone.FillStyle);
        }

        static Bitmap PaintFace(System.Windows.Forms.Control control)
        {
            var bmp = new Bitmap(control.Width, control.Height);
            using (Graphics g = Graphics.FromImage(bmp))
                typeof(System.Windows.Forms.Control).GetMethod("OnPaint", Private).Invoke(control,
                    new object[] { new System.Windows.Forms.PaintEventArgs(g, new Rectangle(Point.Empty, bmp.Size)) });
            return bmp;
        }

        [Fact]
        public void DesignersColorGenerationListOffersCustomFirstAndShowsThePalette()
        {
            using (var list = new C1.Win.DorviRo.Designer.ColorGenerationListBox { Size = new Size(160, 24) })
            {
                var combo = (System.Windows.Forms.ComboBox)typeof(C1.Win.DorviRo.Designer.C1ComboBoxOwnerDrawControl)
                    .GetField("_comboBox", Private).GetValue(list);
                Assert.Equal(ColorGeneration.CopyCurrentToCustom, combo.Items[0]);
                Assert.Equal(ColorGeneration.Custom, combo.Items[1]);
                Assert.Equal(ColorGeneration.Standard, combo.Items[2]);

                list.SetGeneration(ColorGeneration.Trek);
                Assert.Equal(ColorGeneration.Trek, list.GetGeneration());
                Color[] trek = C1.Win.DorviRo.ColorPalette.GetPalette(ColorGeneration.Trek).GetColors();
                using (Bitmap face = PaintFace(list))
                    // the face's swatch: the palette's first series colour
                    Assert.True(CountPixels(face, c => c.ToArgb() == trek[4].ToArgb()) > 0);
            }
        }

        [Fact]
        public void LinePatternListFaceDrawsTheLastChosenPattern()
        {
            using (var list = new C1.Win.DorviRo.Designer.LinePatternListBox { Size = new Size(160, 24), ForeColor = Color.Black, BackColor = Color.White })
            {
                var combo = (System.Windows.Forms.ComboBox)typeof(C1.Win.DorviRo.Designer.C1ComboBoxOwnerDrawControl)
                    .GetField("_comboBox", Private).GetValue(list);
                // the sample's row on the face, left of the arrow
                Func<Bitmap, int> sample = bmp =>
                {
                    int n = 0;
                    for (int x = bmp.Width - 51; x <= bmp.Width - 21; x++)
                        if (bmp.GetPixel(x, bmp.Height / 2).R < 80)
                            n++;
                    return n;
                };
                combo.SelectedItem = LinePatternEnum.None;
                int none;
                using (Bitmap face = PaintFace(list))
                    none = sample(face);
                combo.SelectedItem = LinePatternEnum.Solid;
                using (Bitmap face = PaintFace(list))
                {
                    Assert.Equal(0, none);
                    Assert.True(sample(face) > 25);
                }
            }
        }

        [Fact]
        public void TypePresetSetsTheChartUpAndThenMatchesIt()
        {
            using (DorviRo chart = NewChart())
            {
                ChartDataSeries s = AddSeries(chart, new double[] { 1, 2, 3 }, new double[] { 3, 1, 2 }, Color.Red);
                s.SymbolStyle.Shape = SymbolShapeEnum.None;
                var radar = C1.Win.DorviRo.ChartTypePreset.CreateRadar(false, true, true);
                Assert.False(radar.MatchesChart(chart));
                radar.ApplyTo(chart);
                Assert.Equal(Chart2DTypeEnum.Radar, chart.ChartGroups[0].ChartType);
                Assert.True(chart.ChartGroups[0].Radar.Filled);
                Assert.Equal(LinePatternEnum.None, s.LineStyle.Pattern);
                // a series without a symbol is given one
                Assert.NotEqual(SymbolShapeEnum.None, s.SymbolStyle.Shape);
                Assert.True(radar.MatchesChart(chart));

                // a horizontal stacked bar preset: the area is inverted and drawn in 3D with a default view
                var bar = C1.Win.DorviRo.ChartTypePreset.CreateBar(true, true);
                bar.ApplyTo(chart);
                Assert.True(chart.ChartArea.Inverted);
                Assert.True(chart.ChartGroups[0].Stacked);
                Assert.True(chart.ChartGroups.Group0.Use3D);
                Assert.Equal(45, chart.ChartArea.PlotArea.View3D.Elevation);
                Assert.True(bar.MatchesChart(chart));
                Assert.False(radar.MatchesChart(chart));
                using (chart.GetImage(ImageFormat.Png, new Size(200, 150))) { }
            }
        }

        [Fact]
        public void ColorGenerationIsSavedAndLoadedWithTheLayout()
        {
            string saved;
            using (DorviRo chart = NewChart())
            {
                AddSeries(chart, new double[] { 1, 2, 3 }, new double[] { 7, 9, 4 }, Color.Red);
                chart.ColorGeneration = ColorGeneration.Metro;
                saved = chart.SaveChartToString();
            }
            using (DorviRo other = NewChart())
            {
                other.LoadChartFromString(saved);
                Assert.Equal(ColorGeneration.Metro, other.ColorGeneration);
                Assert.Equal(PaletteSeriesColors(ColorGeneration.Metro)[0].ToArgb(),
                    other.ChartGroups[0].ChartData.SeriesList[0].LineStyle.Color.ToArgb());
            }
        }

        static Label AutoLabel(DorviRo chart, string text, int x, int y)
        {
            Label label = chart.ChartLabels.LabelsCollection.AddNewLabel();
            label.Text = text;
            label.Compass = LabelCompassEnum.Auto;
            label.AttachMethod = AttachMethodEnum.Coordinate;
            label.AttachMethodData.X = x;
            label.AttachMethodData.Y = y;
            label.Visible = true;
            return label;
        }

        [Theory]
        [InlineData(AutoLabelArrangementMethodEnum.Decimation)]
        [InlineData(AutoLabelArrangementMethodEnum.Annealing)]
        public void AutoLabelsAreArrangedOffEachOtherAndTheirAnchor(AutoLabelArrangementMethodEnum method)
        {
            using (DorviRo chart = NewChart())
            {
                AddSeries(chart, new double[] { 1, 2, 3 }, new double[] { 7, 9, 4 }, Color.Red);
                chart.ChartLabels.AutoArrangement.Method = method;
                Label a = AutoLabel(chart, "first label", 200, 150);
                Label b = AutoLabel(chart, "second label", 200, 150);
                using (chart.GetImage(ImageFormat.Png, new Size(400, 300))) { }
                Rectangle ra = new Rectangle(a.Location, a.Size), rb = new Rectangle(b.Location, b.Size);
                Assert.False(ra.IsEmpty || rb.IsEmpty);
                Assert.False(ra.IntersectsWith(rb));
                Assert.False(ra.Contains(200, 150));
                Assert.False(rb.Contains(200, 150));
            }
        }

        [Fact]
        public void AutoLabelsKeepToTheSidesTheOptionsAllow()
        {
            using (DorviRo chart = NewChart())
            {
                AddSeries(chart, new double[] { 1, 2, 3 }, new double[] { 7, 9, 4 }, Color.Red);
                chart.ChartLabels.AutoArrangement.Options = AutoLabelArrangementOptions.Left;
                Label a = AutoLabel(chart, "left only", 250, 150);
                using (chart.GetImage(ImageFormat.Png, new Size(400, 300))) { }
                Rectangle ra = new Rectangle(a.Location, a.Size);
                // the near slot on the left: the box's right side lies at the offset from the anchor
                Assert.Equal(250 - chart.ChartLabels.AutoArrangement.Offset, ra.Right);
                Assert.True(ra.Top < 150 && ra.Bottom > 150);
            }
        }

        [Fact]
        public void WithTheDataPointOptionAutoLabelsKeepOffThePlottedPoints()
        {
            using (DorviRo chart = NewChart())
            {
                // a point just right of the labelled one, where the first place tried (right of the anchor) lies
                AddSeries(chart, new double[] { 1, 2, 2.2, 3 }, new double[] { 5, 7, 7, 9 }, Color.Red);
                Label label = chart.ChartLabels.LabelsCollection.AddNewLabel();
                label.Text = "labelled point";
                label.Compass = LabelCompassEnum.Auto;
                label.AttachMethod = AttachMethodEnum.DataIndex;
                label.AttachMethodData.GroupIndex = 0;
                label.AttachMethodData.SeriesIndex = 0;
                label.AttachMethodData.PointIndex = 1;
                label.Visible = true;
                Func<bool> coversAPoint = () =>
                {
                    using (chart.GetImage(ImageFormat.Png, new Size(400, 300))) { }
                    Rectangle box = new Rectangle(label.Location, label.Size);
                    Assert.False(box.IsEmpty);
                    var cache = chart.ChartGroups[0]._plotCache;
                    for (int i = 0; i < 4; i++)
                        if (box.Contains(cache.GetScreenPoint(0, i)))
                            return true;
                    return false;
                };
                Assert.True(coversAPoint());
                chart.ChartLabels.AutoArrangement.Options = AutoLabelArrangementOptions.DataPoint;
                Assert.False(coversAPoint());
            }
        }

        [Fact]
        public void WebChartTakesSampleDataAndNoMouseInteraction()
        {
            using (DorviRo chart = NewChart())
            {
                chart.Interaction.Enabled = true;
                typeof(DorviRo).GetMethod("SetWebChartBehaviors", Private).Invoke(chart, new object[] { null });
                Assert.False(chart.Interaction.Enabled);

                ChartData data = chart.ChartGroups[0].ChartData;
                AddSeries(chart, new double[] { 1 }, new double[] { 1 }, Color.Red);
                typeof(DorviRo).GetMethod("SetDefaultData", Private).Invoke(chart, null);
                Assert.Single(data.SeriesList);
                typeof(DorviRo).GetMethod("AddSampleData", Private).Invoke(chart, null);
                Assert.Equal(4, data.SeriesList.Count);
                Assert.Equal(25f, data.SeriesList[0].Y[4]);
            }
        }

        // the wizard's data page: the grid holds the series' values; edits go back to the series on commit, a cleared
        // cell as the chart's hole, a cleared column as an empty array
        [Fact]
        public void WizardDataPageWritesTheGridBackWithClearedCellsAsHoles()
        {
            using (DorviRo chart = NewChart())
            using (var page = new System.Windows.Forms.Form())
            {
                // the grid moves its current row on commit, which it does once it is shown with its table
                var editor = new C1.Win.DorviRo.Designer.ChartDataEditor();
                page.Controls.Add(editor);
                page.Show();
                ChartDataSeries s = AddSeries(chart, new double[] { 1, 2, 3 }, new double[] { 10, 20, 30 }, Color.Red);
                editor.Chart = chart;
                System.Data.DataTable t = editor.DataTable;
                Assert.Equal(3, t.Rows.Count);
                Assert.Equal(20.0, Convert.ToDouble(t.Rows[1][1]));

                t.Rows[1][1] = 25.0;
                t.Rows[2][1] = DBNull.Value;
                editor.CommitChanges();
                double[] y = (double[])s.Y.CopyDataOut(typeof(double));
                Assert.Equal(new[] { 10.0, 25.0, chart.ChartGroups[0].ChartData.Hole }, y);

                foreach (System.Data.DataRow r in t.Rows)
                    r[1] = DBNull.Value;
                editor.CommitChanges();
                Assert.Equal(0, s.Y.Length);
            }
        }

        // the data page of the second group writes a cleared cell back as that group's hole
        [Fact]
        public void WizardDataPageOfTheSecondGroupWritesItsOwnHole()
        {
            using (DorviRo chart = NewChart())
            using (var page = new System.Windows.Forms.Form())
            {
                var editor = new C1.Win.DorviRo.Designer.ChartDataEditor();
                page.Controls.Add(editor);
                page.Show();
                ChartData data = chart.ChartGroups[1].ChartData;
                data.Hole = -1;
                ChartDataSeries s = data.SeriesList.AddNewSeries();
                s.X.CopyDataIn(new double[] { 1, 2 });
                s.Y.CopyDataIn(new double[] { 10, 20 });
                editor.GroupIndex = 1;
                editor.Chart = chart;
                editor.DataTable.Rows[1][1] = DBNull.Value;
                editor.CommitChanges();
                Assert.Equal(new[] { 10.0, -1.0 }, (double[])s.Y.CopyDataOut(typeof(double)));
            }
        }

        // the data page is loaded again when the series change: the grid takes the new table's columns
        [Fact]
        public void WizardDataPageReloadsAfterTheSeriesChange()
        {
            using (DorviRo chart = NewChart())
            using (var page = new System.Windows.Forms.Form())
            {
                var editor = new C1.Win.DorviRo.Designer.ChartDataEditor();
                page.Controls.Add(editor);
                page.Show();
                AddSeries(chart, new double[] { 1, 2 }, new double[] { 10, 20 }, Color.Red);
                editor.Chart = chart;
                AddSeries(chart, new double[] { 1, 2 }, new double[] { 30, 40 }, Color.Blue);
                editor.Reload();
                Assert.Equal(4, editor.DataTable.Columns.Count);
                Assert.Equal(4, editor.DataGrid.TableStyles[0].GridColumnStyles.Count);
            }
        }

        // 261's StatisticalData on 069's data arrays: a series' values summed up, holes left out, the figures computed
        // again when the data changes
        [Fact]
        public void SeriesStatisticsLeaveHolesOutAndFollowTheData()
        {
            using (DorviRo chart = NewChart())
            {
                ChartDataSeries s = AddSeries(chart, new double[] { 1, 2, 3, 4 }, new double[] { 2, 4, float.MaxValue, 6 }, Color.Red);
                StatisticalData st = s.Y.Statistics;
                Assert.Equal(3, st.SampleCount);
                Assert.Equal(4, st.Mean, 9);
                Assert.Equal(4, st.Median, 9);
                Assert.Equal(4, st.Variance, 9);
                Assert.Equal(2, st.StdDev, 9);
                st.Confidence.Probability = StatisticalData.Level.P95;
                Assert.Equal(1.95996 * 2 / Math.Sqrt(3), st.Confidence.Interval, 9);

                s.Y.CopyDataIn(new double[] { 1, 2, 3, 10 });
                Assert.Equal(4, st.SampleCount);
                Assert.Equal(4, st.Mean, 9);
                Assert.Equal(2.5, st.Median, 9);
            }
        }

        // 261's ChartHistogram on 069's series: a histogram group counts each series' Y values into intervals (261's
        // Histogram2); the counts follow the settings and the data
        [Fact]
        public void HistogramSeriesCountsItsValuesIntoIntervals()
        {
            using (DorviRo chart = NewChart())
            {
                chart.ChartGroups[0].ChartType = Chart2DTypeEnum.Histogram;
                ChartDataSeries s = AddSeries(chart, new double[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 },
                    new double[] { 1, 2, 2, 3, 3, 3, 4, 12, -5, 7 }, Color.Red);
                ChartHistogram h = s.Histogram;
                h.IntervalCreationMethod = IntervalMethodEnum.SemiAutomatic;
                h.IntervalStart = 0;
                h.IntervalWidth = 2;
                h.IntervalNumber = 4;
                Assert.Equal(new double[] { 0, 2, 4, 6, 8 }, h.IntervalBounds);
                Assert.Equal(new double[] { 1, 5, 1, 1 }, h.IntervalCounts);
                Assert.Equal(1, h.BelowIntervalCount);
                Assert.Equal(1, h.AboveIntervalCount);

                s.Y.CopyDataIn(new double[] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 1 });
                Assert.Equal(new double[] { 10, 0, 0, 0 }, h.IntervalCounts);

                // the X values as the boundaries
                s.X.CopyDataIn(new double[] { 0, 0.5, 2 });
                s.Y.CopyDataIn(new double[] { 0.2, 0.7, 1.5 });
                h.IntervalCreationMethod = IntervalMethodEnum.XDataBoundaries;
                Assert.Equal(new double[] { 1, 2 }, h.IntervalCounts);
            }
        }

        [Fact]
        public void HistogramIsDrawnAsBarsOverItsIntervalsOnAxesOfTheCounts()
        {
            using (DorviRo chart = NewChart())
            {
                chart.ChartGroups[0].ChartType = Chart2DTypeEnum.Histogram;
                ChartDataSeries s = AddSeries(chart, new double[] { 0, 1, 2, 3, 4, 5 }, new double[] { 1, 3, 3, 5, 5, 5 }, Color.Red);
                s.FillStyle.Color1 = Color.Red;
                s.Histogram.IntervalCreationMethod = IntervalMethodEnum.SemiAutomatic;
                s.Histogram.IntervalStart = 0;
                s.Histogram.IntervalWidth = 2;
                s.Histogram.IntervalNumber = 3;
                int bars;
                using (var bmp = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(400, 300)))
                    bars = CountPixels(bmp, c => c.R > 200 && c.G < 60 && c.B < 60);
                Assert.True(bars > 5000, "bar pixels: " + bars);
                Assert.True(chart.ChartArea.AxisX.Min <= 0 && chart.ChartArea.AxisX.Max >= 6);
                Assert.True(chart.ChartArea.AxisY.Max >= 3 && chart.ChartArea.AxisY.Max < 5);

                // the frequency line draws only a line through the intervals' middles
                s.Histogram.DisplayType = DisplayTypeEnum.FrequencyGraph;
                using (var bmp = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(400, 300)))
                {
                    int line = CountPixels(bmp, c => c.R > 200 && c.G < 60 && c.B < 60);
                    Assert.InRange(line, 20, bars / 4);
                }
            }
        }

        [Fact]
        public void AutomaticHistogramIntervalsSpanTheDataAndOtherGroupsHaveNone()
        {
            using (DorviRo chart = NewChart())
            {
                ChartDataSeries s = AddSeries(chart, new double[] { 0, 1, 2, 3, 4, 5 }, new double[] { 10, 11, 12, 13, 14, 70 }, Color.Red);
                Assert.Null(s.Histogram.IntervalCounts);

                chart.ChartGroups[0].ChartType = Chart2DTypeEnum.Histogram;
                double[] bounds = s.Histogram.IntervalBounds;
                Assert.Equal(8, bounds.Length);
                Assert.Equal(10, bounds[0]);
                Assert.Equal(6, s.Histogram.IntervalCounts.Sum() + s.Histogram.BelowIntervalCount + s.Histogram.AboveIntervalCount);
            }
        }

        // the chart's Interaction (069's) driven by the mouse: the zoom frame and the drag move the axes through the
        // chart's Transform event; the left button without a modifier is the rotation's, so the tests give it the right
        // button and take the left one, unmodified, for the action under test
        static void Mouse(DorviRo chart, string what, int x, int y)
        {
            typeof(System.Windows.Forms.Control).GetMethod("OnMouse" + what, Private)
                .Invoke(chart, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, x, y, 0) });
        }

        static DorviRo NewInteractiveChart(string action)
        {
            DorviRo chart = NewChart();
            AddSeries(chart, new double[] { 0, 10 }, new double[] { 0, 100 }, Color.Red);
            chart.GetImage(ImageFormat.Png, chart.Size).Dispose();
            chart.Interaction.Enabled = true;
            chart.Interaction.Actions["Rotate"].MouseButton = System.Windows.Forms.MouseButtons.Right;
            chart.Interaction.Actions[action].Modifier = System.Windows.Forms.Keys.None;
            return chart;
        }

        static Point Pixel(DorviRo chart, double x, double y)
        {
            int px = 0, py = 0;
            Assert.True(chart.ChartGroups[0].DataCoordToCoord(x, y, ref px, ref py));
            return new Point(px, py);
        }

        [Fact]
        public void ZoomFrameDraggedOverThePlotZoomsTheAxesToIt()
        {
            using (DorviRo chart = NewInteractiveChart("Zoom"))
            {
                Point a = Pixel(chart, 2, 20), b = Pixel(chart, 6, 80);
                Mouse(chart, "Down", a.X, a.Y);
                Mouse(chart, "Move", b.X, b.Y);
                Mouse(chart, "Up", b.X, b.Y);
                Assert.InRange(chart.ChartArea.AxisX.Min, 1.8, 2.2);
                Assert.InRange(chart.ChartArea.AxisX.Max, 5.8, 6.2);
                Assert.InRange(chart.ChartArea.AxisY.Min, 18, 22);
                Assert.InRange(chart.ChartArea.AxisY.Max, 78, 82);
            }
        }

        [Fact]
        public void DraggingWithTheTranslateActionMovesTheAxesWithTheCursor()
        {
            using (DorviRo chart = NewInteractiveChart("Translate"))
            {
                double min = chart.ChartArea.AxisX.Min, max = chart.ChartArea.AxisX.Max;
                Point a = Pixel(chart, 4, 50), b = Pixel(chart, 6, 50);
                Mouse(chart, "Down", a.X, a.Y);
                Mouse(chart, "Move", b.X, b.Y);
                Mouse(chart, "Up", b.X, b.Y);
                Assert.InRange(chart.ChartArea.AxisX.Min, min - 2.2, min - 1.8);
                Assert.InRange(chart.ChartArea.AxisX.Max, max - 2.2, max - 1.8);
            }
        }

        [Fact]
        public void ZoomFrameReleasedOutsideThePlotStopsAtItsEdge()
        {
            using (DorviRo chart = NewInteractiveChart("Zoom"))
            {
                double max = chart.ChartArea.AxisX.Max;
                Point a = Pixel(chart, 2, 20), b = Pixel(chart, max, 80);
                Mouse(chart, "Down", a.X, a.Y);
                Mouse(chart, "Move", b.X + 40, b.Y);
                Mouse(chart, "Up", b.X + 40, b.Y);
                Assert.InRange(chart.ChartArea.AxisX.Min, 1.8, 2.2);
                Assert.InRange(chart.ChartArea.AxisX.Max, max - 0.2, max + 0.2);
            }
        }

        [Fact]
        public void DraggingWithTheScaleActionKeepsThePressedPointInPlace()
        {
            using (DorviRo chart = NewInteractiveChart("Scale"))
            {
                double min = chart.ChartArea.AxisX.Min, max = chart.ChartArea.AxisX.Max;
                double at = (5 - min) / (max - min);
                Point a = Pixel(chart, 5, 50);
                Mouse(chart, "Down", a.X, a.Y);
                Mouse(chart, "Move", a.X, a.Y + 30);
                Mouse(chart, "Up", a.X, a.Y + 30);
                double newMin = chart.ChartArea.AxisX.Min, newMax = chart.ChartArea.AxisX.Max;
                Assert.True(newMax - newMin > max - min);
                Assert.Equal(at, (5 - newMin) / (newMax - newMin), 3);
            }
        }

        // the X axis' scroll bar over the scale 0 to 10, showing a fifth of it
        static AxisScrollBar ShowScrollBar(DorviRo chart, double value)
        {
            AxisScrollBar bar = chart.ChartArea.AxisX.ScrollBar;
            bar.Min = 0;
            bar.Max = 10;
            bar.Visible = true;
            bar.Scale = 0.2;
            bar.Value = value;
            return bar;
        }

        [Fact]
        public void AxisScrollBarShowsTheWindowOfItsScaleAtItsValue()
        {
            using (DorviRo chart = NewInteractiveChart("Zoom"))
            {
                AxisScrollBar bar = ShowScrollBar(chart, 0.5);
                Assert.Equal(4, chart.ChartArea.AxisX.Min, 9);
                Assert.Equal(6, chart.ChartArea.AxisX.Max, 9);
                bar.Value = 7;
                Assert.Equal(1, bar.Value);
                Assert.Equal(8, chart.ChartArea.AxisX.Min, 9);
                Assert.Equal(10, chart.ChartArea.AxisX.Max, 9);
            }
        }

        // the X axis' scroll bar lies along the axis: its increase button at the right end scrolls the axis a step on
        [Fact]
        public void PressingTheXScrollBarsRightButtonScrollsTheAxisOn()
        {
            using (DorviRo chart = NewChart())
            {
                AddSeries(chart, new double[] { 0, 10 }, new double[] { 0, 100 }, Color.Red);
                AxisScrollBar bar = ShowScrollBar(chart, 0);
                chart.GetImage(ImageFormat.Png, chart.Size).Dispose();
                var rect = (Rectangle)typeof(AxisScrollBar).GetField("_scrollBarRect", Private).GetValue(bar);
                Assert.True(rect.Width > rect.Height * 4, "bar " + rect);

                Mouse(chart, "Down", rect.Right - 2, rect.Top + rect.Height / 2);
                Mouse(chart, "Up", rect.Right - 2, rect.Top + rect.Height / 2);
                Assert.Equal(0.1, bar.Value, 9);
                Assert.Equal(0.8, chart.ChartArea.AxisX.Min, 9);
                Assert.Equal(2.8, chart.ChartArea.AxisX.Max, 9);
            }
        }

        // a scroll bar reset while shown and shown again scrolls one step a press, as before
        [Fact]
        public void ScrollBarResetWhileShownScrollsOneStepAPress()
        {
            using (DorviRo chart = NewChart())
            {
                AddSeries(chart, new double[] { 0, 10 }, new double[] { 0, 100 }, Color.Red);
                AxisScrollBar bar = ShowScrollBar(chart, 0);
                bar.ResetToDefaults();
                ShowScrollBar(chart, 0);
                chart.GetImage(ImageFormat.Png, chart.Size).Dispose();
                var rect = (Rectangle)typeof(AxisScrollBar).GetField("_scrollBarRect", Private).GetValue(bar);

                Mouse(chart, "Down", rect.Right - 2, rect.Top + rect.Height / 2);
                Mouse(chart, "Up", rect.Right - 2, rect.Top + rect.Height / 2);
                Assert.Equal(0.1, bar.Value, 9);
            }
        }

        // a visible scroll bar is drawn with the chart: its screen-DPI check reads the screen through gdi32; where that
        // fails (Mono has no gdi32) the failure is swallowed, the screen's DPI is unknown and the check is made once
        [Fact]
        public void ScrollBarIsDrawnWhenTheScreenDpiCannotBeRead()
        {
            using (DorviRo chart = NewInteractiveChart("Zoom"))
            {
                AxisScrollBar bar = chart.ChartArea.AxisX.ScrollBar;
                bar.Visible = true;
                using (var bmp = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(400, 300)))
                    Assert.True(CountPixels(bmp, c => c.R > 200 && c.G < 60 && c.B < 60) > 20);
                var initialized = typeof(AxisScrollBar).GetField("_dpiInitialized", BindingFlags.Static | BindingFlags.NonPublic);
                Assert.True((bool)initialized.GetValue(null));
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        [Fact]
        public void CancelledTransformAndAClickWithoutMovingLeaveTheAxes()
        {
            using (DorviRo chart = NewInteractiveChart("Zoom"))
            {
                double min = chart.ChartArea.AxisX.Min, max = chart.ChartArea.AxisX.Max;
                Point a = Pixel(chart, 2, 20), b = Pixel(chart, 6, 80);
                Mouse(chart, "Down", a.X, a.Y);
                Mouse(chart, "Up", a.X, a.Y);
                Assert.Equal(min, chart.ChartArea.AxisX.Min);

                int seen = 0;
                chart.Transform += (s, e) => { seen++; e.Cancel = true; };
                Mouse(chart, "Down", a.X, a.Y);
                Mouse(chart, "Move", b.X, b.Y);
                Mouse(chart, "Up", b.X, b.Y);
                Assert.Equal(1, seen);
                Assert.Equal(min, chart.ChartArea.AxisX.Min);
                Assert.Equal(max, chart.ChartArea.AxisX.Max);
            }
        }

        [Fact]
        public void PointDataStatisticsGiveTheFitOfXAndY()
        {
            using (DorviRo chart = NewChart())
            {
                ChartDataSeries s = AddSeries(chart, new double[] { 1, 2, 3 }, new double[] { 2, 4, 6 }, Color.Red);
                Assert.Equal(1, s.PointData.Statistics.Rsq, 9);
                Assert.Equal(4, s.PointData.Statistics.Mean, 9);
                // one value: no spread, no interval
                s.X.CopyDataIn(new double[] { 1 });
                s.Y.CopyDataIn(new double[] { 5 });
                Assert.True(double.IsNaN(s.Y.Statistics.Variance));
                Assert.True(double.IsNaN(s.Y.Statistics.Confidence.Interval));
            }
        }

        // a border set to None stays None where the style's parent has a border: the plot area unboxed under a
        // bordered chart area draws no outline of its own, and a header's border reads None under a bordered chart
        [Fact]
        public void BorderSetToNoneIsKeptUnderABorderedParent()
        {
            using (DorviRo chart = NewChart())
            {
                AddSeries(chart, new double[] { 1, 2, 3 }, new double[] { 1, 3, 2 }, Color.Red);
                Func<Color, bool> blue = c => c.B > 200 && c.R < 60 && c.G < 60;
                chart.ChartArea.Style.Border.BorderStyle = BorderStyleEnum.Solid;
                chart.ChartArea.Style.Border.Color = Color.Blue;
                chart.ChartArea.Style.Border.Thickness = 2;
                int areaOnly;
                using (var bmp = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(400, 300)))
                    areaOnly = CountPixels(bmp, blue);
                chart.ChartArea.PlotArea.Boxed = true;
                chart.ChartArea.PlotArea.Boxed = false;
                Assert.False(chart.ChartArea.PlotArea.Boxed);
                using (var bmp = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(400, 300)))
                    Assert.Equal(areaOnly, CountPixels(bmp, blue));

                chart.Style.Border.BorderStyle = BorderStyleEnum.Solid;
                chart.Header.Style.Border.BorderStyle = BorderStyleEnum.Raised;
                chart.Header.Style.Border.BorderStyle = BorderStyleEnum.None;
                Assert.Equal(BorderStyleEnum.None, chart.Header.Style.Border.BorderStyle);
            }
        }

        // a legend at the bottom whose five equal entries (one text, so any font gives them one width) fit two to a row
        // takes three rows, with no empty fourth
        [Fact]
        public void BottomLegendOfFiveEntriesTwoToARowIsThreeRowsTall()
        {
            Func<int, int, Size> legend = (entries, width) =>
            {
                using (DorviRo chart = NewChart())
                {
                    for (int i = 0; i < entries; i++)
                        AddSeries(chart, new double[] { 1, 2 }, new double[] { i, i + 1 }, Color.Red).Label = "Series";
                    chart.Legend.Visible = true;
                    chart.Legend.Compass = CompassEnum.South;
                    chart.Size = new Size(width, 300);
                    chart.GetImage(ImageFormat.Png, new Size(width, 300)).Dispose();
                    return chart.Legend.Size;
                }
            };
            Size one = legend(1, 400);
            // room for two entries in a row and a quarter of a third
            Size five = legend(5, one.Width * 9 / 4);
            Assert.Equal(2 * one.Width, five.Width);
            Assert.Equal(3 * one.Height, five.Height);
        }
    }
    // 050_C1's designer forms and buttons, built in the chart's assembly: the label-list editor, the designer's text
    // popup, the wizard's hideable panel, the line and symbol buttons.
    public class DorviRoDesignerFormsTests
    {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        static void Call(object o, string method, params object[] args)
        {
            Type t = o.GetType();
            while (t.GetMethod(method, Private | BindingFlags.DeclaredOnly) == null)
                t = t.BaseType;
            t.GetMethod(method, Private | BindingFlags.DeclaredOnly).Invoke(o, args);
        }

        // what 050's data-binding editor asks of the chart when its list of data members changes (the editor itself
        // cannot be made here: its image list, imageList1.ImageStream, is a resource the first commit lacks)
        [Fact]
        public void NewDataMembersUnbindEverySeriesArray()
        {
            using (DorviRo chart = DorviRoTests.NewChart())
            {
                ChartDataSeries s = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
                s.X.DataField = "Month";
                s.Y.DataField = "Amount";
                chart.ClearDataFields();
                Assert.Equal("", s.X.DataField);
                Assert.Equal("", s.Y.DataField);
            }
        }

        class Labels : C1.Win.DorviRo.Designer.EditListForm { }

        [Fact]
        public void ListEditorRemovesTheSelectedItemAndSelectsTheOneAbove()
        {
            using (var form = new Labels())
            {
                var list = new System.Collections.ArrayList { "a", "b", "c" };
                form.List = list;
                form.SelectedObject = "c";
                Call(form, "btnRemove_Click", form, EventArgs.Empty);
                Assert.Equal(new object[] { "a", "b" }, list.ToArray());
                Assert.Equal("b", form.SelectedObject);
            }
        }

        [Fact]
        public void TextPopupClosesOnEnterButNotOnCtrlEnter()
        {
            using (var form = new C1.Win.DorviRo.Designer.TextForm())
            {
                form.Text = "Header";
                form.Show();
                Call(form, "OnKeyDown", new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Return | System.Windows.Forms.Keys.Control));
                Assert.True(form.Visible);
                Call(form, "OnKeyDown", new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Return));
                Assert.False(form.Visible);
                Assert.Equal("Header", form.Text);
            }
        }

        [Fact]
        public void HiddenPanelShrinksToItsButtonAndHidesItsControls()
        {
            using (var parent = new System.Windows.Forms.Form { ClientSize = new Size(400, 300) })
            {
                var panel = new C1.Win.DorviRo.Designer.HideablePanel();
                var content = new System.Windows.Forms.TextBox();
                panel.Controls.Add(content);
                parent.Controls.Add(panel);
                panel.Size = new Size(100, 300);    // the panel keeps its share of the form's width from here
                parent.Show();
                panel.IsHidden = true;
                Assert.Equal(panel.MinWidth, panel.Width);
                Assert.False(content.Visible);
                panel.IsHidden = false;
                Assert.True(content.Visible);
                Assert.True(panel.Width > panel.MinWidth);
            }
        }

        [Fact]
        public void LineButtonKeepsItsPreviewStrokeInside()
        {
            using (var button = new C1.Win.DorviRo.Designer.LineEditButton { Size = new Size(80, 20) })
            {
                int inside = button.ClientSize.Height - 6;
                Assert.Equal(inside, C1.Win.DorviRo.Designer.LineEditorForm.LimitPen(button, 50));
                Assert.Equal(2, C1.Win.DorviRo.Designer.LineEditorForm.LimitPen(button, 2));
            }
        }

        [Fact]
        public void SymbolButtonDrawsItsSymbolBesideTheCaption()
        {
            using (var button = new C1.Win.DorviRo.Designer.SymbolEditButton { Size = new Size(120, 24) })
            using (var bmp = new Bitmap(120, 24))
            {
                button.Shape = SymbolShapeEnum.Box;
                button.Color = Color.Red;
                button.SymbolSize = 20;
                button.DrawToBitmap(bmp, new Rectangle(0, 0, 120, 24));
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(120 - 36, 12).ToArgb());
                Assert.Equal("Symbol", button.Text);

                button.Shape = SymbolShapeEnum.None;
                button.DrawToBitmap(bmp, new Rectangle(0, 0, 120, 24));
                Assert.Equal("No symbol", button.Text);
            }
        }

        sealed class EditorHost : ITypeDescriptorContext, System.Windows.Forms.Design.IWindowsFormsEditorService
        {
            public object Instance { get; set; }
            public IContainer Container { get { return null; } }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            public object GetService(Type t) { return t.IsInstanceOfType(this) ? this : null; }
            public void DropDownControl(System.Windows.Forms.Control c) { }
            public void CloseDropDown() { }
            public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.Form f) { return System.Windows.Forms.DialogResult.Cancel; }
        }

        // the data-member drop-down closed without a pick keeps the value, also one the data source no longer has
        [Fact]
        public void DataMemberDropDownClosedWithoutAPickKeepsTheValue()
        {
            using (DorviRo chart = DorviRoTests.NewChart())
            {
                var table = new System.Data.DataTable();
                table.Columns.Add("Month");
                table.Columns.Add("Sales", typeof(double));
                chart.BindingContext = new System.Windows.Forms.BindingContext();
                chart.DataSource = table;
                var host = new EditorHost { Instance = chart };
                var editor = new C1DataMemberFieldEditor();
                Assert.Equal("Sales", editor.EditValue(host, host, "Sales"));
                Assert.Equal("Cost", editor.EditValue(host, host, "Cost"));
            }
        }

        [Fact]
        public void ChartImageInAFormatHasTheControlsSize()
        {
            using (DorviRo chart = DorviRoTests.NewChart())
            using (Image img = chart.GetImage(ImageFormat.Png))
                Assert.Equal(chart.Size, img.Size);
        }
    }

    // the chart's drawing: markers, clipped lines, hit tests, 3D pies and axis value labels
    public class DorviRoDrawingTests
    {
        static int CountRed(Bitmap bmp)
        {
            int n = 0;
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                {
                    Color c = bmp.GetPixel(x, y);
                    if (c.R > 200 && c.G < 60 && c.B < 60)
                        n++;
                }
            return n;
        }

        [Fact]
        public void ClearedSymbolOutlineLeavesTheSymbolsOwnStroke()
        {
            var symbol = new C1.Win.DorviRoBase.baseSymbolDraw(C1.Win.DorviRoBase.SymbolShapeEnum.Circle, Color.Red, 15);
            symbol.Color2 = Color.Blue;
            using (var bmp = new Bitmap(40, 40))
            using (Graphics g = Graphics.FromImage(bmp))
                symbol.Draw(g, new PointF(20, 20));
            symbol.Color2 = Color.Empty;
            using (var bmp = new Bitmap(40, 40))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    symbol.Draw(g, new PointF(20, 20));
                Assert.True(CountRed(bmp) > 10);
            }
            symbol.Dispose();
        }

        [Fact]
        public void ClippedLineInsideTheClipIsOneRunWithoutRetracing()
        {
            var runs = (PointF[][])global::ChartGeometry.ClipPolyline(new RectangleF(0, 0, 100, 100),
                new[] { new PointF(10, 10), new PointF(20, 20), new PointF(30, 10) });
            Assert.Single(runs);
            Assert.Equal(new[] { new PointF(10, 10), new PointF(20, 20), new PointF(30, 10) }, runs[0]);
        }

        [Fact]
        public void PointOnAnAreaSeriesHitsTheSeries()
        {
            using (DorviRo chart = DorviRoTests.NewChart())
            {
                ChartGroup group = chart.ChartGroups[0];
                group.ChartType = Chart2DTypeEnum.Area;
                ChartDataSeries s = group.ChartData.SeriesList.AddNewSeries();
                s.X.CopyDataIn(new double[] { 1, 2, 3, 4 });
                s.Y.CopyDataIn(new double[] { 10, 10, 10, 10 });
                chart.ChartArea.AxisY.Min = 0;
                chart.ChartArea.AxisY.Max = 20;
                chart.GetImage(ImageFormat.Png, new Size(400, 300)).Dispose();
                int x = 0, y = 0, index = -1;
                Assert.True(group.DataCoordToCoord(2.5, 10, ref x, ref y));
                Assert.True(HitTestHelper.HitTestSeries(group, x, y, ref index));
                Assert.Equal(0, index);
            }
        }

        [Fact]
        public void ThreeDPieOfOneSeriesIsDrawnAsAWholeDisc()
        {
            using (DorviRo chart = DorviRoTests.NewChart())
            {
                chart.ChartGroups[0].ChartType = Chart2DTypeEnum.Pie;
                ChartDataSeries s = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
                s.X.CopyDataIn(new double[] { 1 });
                s.Y.CopyDataIn(new double[] { 5 });
                s.FillStyle.Color1 = Color.Red;
                chart.ChartArea.PlotArea.View3D.Depth = 20;
                chart.ChartArea.PlotArea.View3D.Elevation = 45;
                using (var bmp = (Bitmap)chart.GetImage(ImageFormat.Png, new Size(400, 300)))
                    Assert.True(CountRed(bmp) > 5000);
            }
        }

        [Fact]
        public void ValueLabelsOfOneValueGiveOneLabelAndNoEmptySlots()
        {
            var labels = new ValueLabelsCollection();
            labels.Add(1.0, "a");
            labels.Add(1.0, "");
            labels.Add(1.0, "b");
            labels.Add(2.0, "c");
            Assert.Equal(new double[] { 1, 2 }, labels.GetValuesInRange(0, 5));
            Assert.DoesNotContain(null, labels.GetCachedTexts());
        }

        [Fact]
        public void ClearedMarkerBorderLeavesTheMarkersOwnOutline()
        {
            var marker = new global::SymbolRenderer(C1.Win.DorviRoBase.SymbolShapeEnum.Circle, Color.Red, 15);
            marker.BorderColor(Color.Blue);
            using (var bmp = new Bitmap(40, 40))
            using (Graphics g = Graphics.FromImage(bmp))
                marker.Render(g, new PointF(20, 20));
            marker.BorderColor(Color.Empty);
            using (var bmp = new Bitmap(40, 40))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    marker.Render(g, new PointF(20, 20));
                Assert.True(CountRed(bmp) > 10);
            }
            marker.ReleaseResources();
        }

        [Fact]
        public void InvertedTriangleMarkersReportTheExtentOfTheUprightOnes()
        {
            var upright = new global::SymbolRenderer(C1.Win.DorviRoBase.SymbolShapeEnum.Tri, Color.Red, 9);
            var inverted = new global::SymbolRenderer(C1.Win.DorviRoBase.SymbolShapeEnum.InvertedTri, Color.Red, 9);
            using (var bmp = new Bitmap(40, 40))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                upright.Render(g, new PointF(20, 20));
                inverted.Render(g, new PointF(20, 20));
            }
            Assert.True(upright.Extent() > 0);
            Assert.Equal(upright.Extent(), inverted.Extent());
            upright.ReleaseResources();
            inverted.ReleaseResources();
        }

        [Fact]
        public void ClonedGridStyleStaysAGridStyleWithItsSettings()
        {
            var grid = new ChartGridStyle();
            grid.Visible = true;
            grid.AutoSpace = false;
            grid.Spacing = 5;
            var clone = Assert.IsType<ChartGridStyle>(((ICloneable)grid).Clone());
            Assert.True(clone.Visible);
            Assert.False(clone.AutoSpace);
            Assert.Equal(5, clone.Spacing);
        }
    }

    // the chart's data model: series value arrays, their binding, the spline and stored sections
    public class DorviRoDataModelTests
    {
        [Fact]
        public void SplineIsCurvedOverTheLastIntervalAsOverTheFirst()
        {
            var points = new[] { new DataPoint(0, 0), new DataPoint(1, 1), new DataPoint(2, 0), new DataPoint(3, 1), new DataPoint(4, 0) };
            var spline = new SplineInterpolator(points, true);
            double first = spline.Evaluate(0.5);
            double last = spline.Evaluate(3.5);
            Assert.NotEqual(0.5, first, 6);
            Assert.Equal(first, last, 6);     // the points are symmetric about x = 2
        }

        [Fact]
        public void ShortLastSectionIsNotTakenForTheSearchedRoot()
        {
            string xml = "<?xml version=\"1.0\"?><Chart2DPropBag a=\"1\"/><?xml version=\"1.0\"?><a/>";
            Assert.Null(C1.Win.DorviRoBase.SectionSerializer.GetSectionByRootName(xml, "ChartImages"));
            Assert.StartsWith("<?xml", C1.Win.DorviRoBase.SectionSerializer.GetSectionByRootName(xml, "Chart2DPropBag"));
        }

        [Fact]
        public void LabelsOfAnOwnerWithoutAChartAreRemovedAndCleared()
        {
            var owner = new ChartLabels();
            Label label = owner.LabelsCollection.AddNewLabel();
            owner.LabelsCollection.AddNewLabel();
            owner.LabelsCollection.Remove(label);
            Assert.Equal(1, owner.LabelsCollection.Count);
            owner.LabelsCollection.RemoveAll();
            Assert.Equal(0, owner.LabelsCollection.Count);
        }

        [Fact]
        public void HighlightIndexesOfAGroupWithoutAChartAreSet()
        {
            var groups = new ChartGroups();
            DataHighlight highlight = groups[0].ChartData.HighLight;
            highlight.SeriesIndex = 0;
            highlight.PointIndex = 2;
            Assert.Equal(0, highlight.SeriesIndex);
            Assert.Equal(2, highlight.PointIndex);
        }

        [Fact]
        public void ValueLabelSetToADateTellsTheChart()
        {
            using (var chart = DorviRoTests.NewChart())
            {
                ValueLabel label = chart.ChartArea.AxisX.ValueLabels.AddNewLabel();
                int changes = 0;
                chart.ChartChanged += (sender, e) => changes++;
                label.DateTimeValue = new DateTime(2020, 5, 1);
                Assert.True(changes > 0);
                Assert.Equal(new DateTime(2020, 5, 1), label.DateTimeValue);
            }
        }

        [Fact]
        public void DataFileLoadsPastAnUnknownEmptyMember()
        {
            string file = Path.GetTempFileName();
            try
            {
                using (var chart = DorviRoTests.NewChart())
                {
                    ChartDataSeries s = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
                    s.X.CopyDataIn(new double[] { 1, 2, 3 });
                    s.Y.CopyDataIn(new double[] { 4, 5, 6 });
                    chart.ChartGroups[0].ChartData.SaveDataToFile(file);
                }
                // a member this version does not know, written as an empty element before the known ones
                string xml = File.ReadAllText(file);
                int root = xml.IndexOf('>', xml.IndexOf("<ChartDataSerializer")) + 1;
                File.WriteAllText(file, xml.Insert(root, "<NewerSetting />"));

                using (var other = DorviRoTests.NewChart())
                {
                    other.ChartGroups[0].ChartData.LoadDataFromFile(file);
                    ChartDataSeries s = other.ChartGroups[0].ChartData.SeriesList[0];
                    Assert.Equal(5.0, Convert.ToDouble(s.Y[1]));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SeriesArraysRefuseTheIndexAtTheirLengthAndFillMissingSlots()
        {
            using (var chart = DorviRoTests.NewChart())
            {
                ChartDataSeries s = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
                s.X.CopyDataIn(new double[] { 1, 2, 3 });
                s.Y.CopyDataIn(new double[] { 4, 5, 6 });
                Assert.Throws<ArgumentOutOfRangeException>(() => s.Y[3]);
                Assert.Throws<ArgumentOutOfRangeException>(() => s.Y[3] = 7.0);

                // a slot with no array yet takes the value written to it
                s.Y1[1] = 8.0;
                Assert.Equal(8.0, Convert.ToDouble(s.Y1[1]));

                // a point written into a series without Y values
                s.Y.CopyDataIn(null);
                s.PointData[1] = new PointF(2, 9);
                Assert.Equal(9.0, Convert.ToDouble(s.Y[1]));
                Assert.True(s.Y.IsHole(s.Y[0]));
            }
        }
    }
}
