/*
 * Prints a C1OlapPage as a series of page templates: optional grid pages, one chart page and
 * optional raw-data grid pages, in that order. Print adds a fixed extra margin to the report
 * options and starts a PrintDocument. The first PrintPage callback builds the whole page list, and
 * each later callback hands out the next page after filling its headers and footers. The page list
 * and the current page counter are shared by the callbacks and the header token expansion.
 * EndPrint clears the page list so the next print builds it again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Printing;
using System.Windows.Media;
using System.Reflection;

namespace C1.Silverlight.Olap
{
    /// <summary>
    /// Handles Olap printing.
    /// </summary>
    public class PrintManager
    {
        /// <summary>
        /// Options from the last Print call, read by every page builder and header expansion.
        /// </summary>
        private ReportOptions _reportOptions;
        /// <summary>
        /// Null until the first PrintPage callback of a print job; that null is how the callback
        /// knows it must build the pages.
        /// </summary>
        private List<PrintPageTemplate> _pages;
        private C1OlapPage _olapPage;
        /// <summary>
        /// Zero-based index of the next page to hand out; header expansion adds one to it to get
        /// the page number shown.
        /// </summary>
        private int _currentPage;
        private Thickness _margin;

        /// <summary>
        /// Prints a <see cref="C1.Silverlight.Olap.C1OlapPage"/>.
        /// </summary>
        /// <param name="olapPage">The <see cref="C1.Silverlight.Olap.C1OlapPage"/> instance to print.</param>
        /// <param name="reportOptions">The <see cref="C1.Silverlight.Olap.ReportOptions"/> instance containing persisted printing options.</param>
        public void Print(C1OlapPage olapPage, ReportOptions reportOptions)
        {
            // Adds 5 left and right and 40 top and bottom to the configured margin; e.g. a margin
            // of 10 all round becomes 15, 50, 15, 50.
            _margin = new Thickness(reportOptions.Margin.Left + 5, reportOptions.Margin.Top + 40,
                reportOptions.Margin.Right + 5, reportOptions.Margin.Bottom + 40);
            _reportOptions = reportOptions;
            _olapPage = olapPage;

            var pd = new PrintDocument();
            pd.PrintPage += pd_PrintPage;
            pd.EndPrint += pd_EndPrint;
            pd.Print("C1Olap");
        }

        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Built on the first callback because the printable area is only known from the event
            // arguments.
            if (_pages == null)
            {
                _currentPage = 0;
                _pages = new List<PrintPageTemplate>();

                if (_reportOptions.IncludeGrid)
                {
                    _pages.AddRange(GetGridPageImages(e.PrintableArea, false));
                }
                if (_reportOptions.IncludeChart)
                {
                    _pages.Add(GetChartPageImages(e.PrintableArea));
                }
                if (_reportOptions.IncludeRawData)
                {
                    _pages.AddRange(GetGridPageImages(e.PrintableArea, true));
                }
            }

            // Headers are filled before _currentPage is incremented, so &[Page] on the first page
            // expands to 1.
            SetHeader(_pages.Count > 0 ? _pages[_currentPage] : null);
            // With no sections selected, a null visual is printed once and HasMorePages is false.
            e.PageVisual = _pages.Count > 0 ? _pages[_currentPage] : null;
            _currentPage += 1;
            // Example: with 3 pages, after the first call _currentPage is 1 and 1 < 3 asks for
            // another page; after the third call 3 < 3 ends the job.
            e.HasMorePages = _currentPage < _pages.Count;
        }

        private void pd_EndPrint(object sender, EndPrintEventArgs e)
        {
            // Clearing the list makes the next Print rebuild the pages; _olapPage is released as
            // well.
            _pages = null;
            _olapPage = null;
        }

        private List<PrintPageTemplate> GetGridPageImages(Size pageSize, bool isRawDataGrid)
        {
            var size = pageSize;
            // Content area is the printable size minus margins and padding on both sides; e.g.
            // width 816 with margins 15 and 15 and padding 10 and 10 leaves 766.
            size.Width -= _margin.Left + _margin.Right + _reportOptions.Padding.Left + _reportOptions.Padding.Right;
            size.Height -= _margin.Top + _margin.Bottom + _reportOptions.Padding.Top + _reportOptions.Padding.Bottom;
            var result = new List<PrintPageTemplate>();

            var scale = isRawDataGrid ? _reportOptions.RawDataScale : _reportOptions.GridScale;
            var pages = isRawDataGrid
                           ? _olapPage._elementRawDataGrid.GetPageImages(_reportOptions.RawDataScale, size, 100)
                           : _olapPage.OlapGrid.GetPageImages(_reportOptions.GridScale, size, 100);

            PrintPageTemplate pt;
            foreach (var p in pages)
            {
                pt = new PrintPageTemplate();
                pt.Margin = _margin;
                pt.Padding = _reportOptions.Padding;
                pt.Content = p;

                // PageWidth keeps the aspect ratio (Uniform), SinglePage stretches to fill (Fill),
                // and any other mode prints at natural size (None).
                switch (scale)
                {
                    case C1.Silverlight.FlexGrid.ScaleMode.PageWidth:
                        pt.Stretch = System.Windows.Media.Stretch.Uniform;
                        break;
                    case C1.Silverlight.FlexGrid.ScaleMode.SinglePage:
                        pt.Stretch = System.Windows.Media.Stretch.Fill;
                        break;
                    default:
                        pt.Stretch = System.Windows.Media.Stretch.None;
                        break;
                }
                result.Add(pt);
            }
            
            return result;
        }

        private PrintPageTemplate GetChartPageImages(Size pageSize)
        {
            var size = pageSize;
            size.Width -= _margin.Left + _margin.Right + _reportOptions.Padding.Left + _reportOptions.Padding.Right;
            size.Height -= _margin.Top + _margin.Bottom + _reportOptions.Padding.Top + _reportOptions.Padding.Bottom;

            var pt = new PrintPageTemplate();
            pt.Margin = _margin;
            pt.Padding = _reportOptions.Padding;
            // The chart is cloned at the content size rather than printed in place.
            pt.Content = GetChartPageImage(_olapPage.OlapChart, size);

            var scale = _reportOptions.ChartScale;
            // Any chart scale other than PageWidth is stretched to fill the page.
            if (scale == C1.Silverlight.FlexGrid.ScaleMode.PageWidth)
            {
                pt.Stretch = System.Windows.Media.Stretch.Uniform;
            }
            else
            {
                pt.Stretch = System.Windows.Media.Stretch.Fill;
            }
            return pt;
        }

        private void SetHeader(PrintPageTemplate pageTemplate)
        {
            // Null when there are no pages to print.
            if (pageTemplate != null)
            {
                pageTemplate.HeaderLeft = GetHeaderFooter(_reportOptions.HeaderLeft);
                pageTemplate.HeaderCenter = GetHeaderFooter(_reportOptions.HeaderCenter);
                pageTemplate.HeaderRight = GetHeaderFooter(_reportOptions.HeaderRight);
                pageTemplate.FooterLeft = GetHeaderFooter(_reportOptions.FooterLeft);
                pageTemplate.FooterCenter = GetHeaderFooter(_reportOptions.FooterCenter);
                pageTemplate.FooterRight = GetHeaderFooter(_reportOptions.FooterRight);
                pageTemplate.ShowFooterSeparator = _reportOptions.ShowFooterSeparator;
                pageTemplate.ShowHeaderSeparator = _reportOptions.ShowHeaderSeparator;
            }
        }

        private C1OlapChart GetChartPageImage(C1OlapChart chart, Size chartSize)
        {
            var cloneChart = new C1OlapChart();
            // Applying the source's template when its inner chart part is missing makes sure the
            // parts exist before their properties are copied.
            if (chart._elementChart == null)
                chart.ApplyTemplate();
            CopyPropertyValues(chart, cloneChart);
            // The hash code suffix gives the clone a name that differs from the source chart's.
            cloneChart.Name = chart.Name + cloneChart.GetHashCode().ToString();
            cloneChart.Width = chartSize.Width;
            cloneChart.Height = chartSize.Height;
            // Creates the clone's own inner chart, legend and title parts, which the copies below
            // write into.
            cloneChart.ApplyTemplate();
            
            //set inner chart
            CopyPropertyValues(chart._elementChart, cloneChart._elementChart);
            cloneChart._elementChart.SetValue(Grid.RowProperty, 1);

            //set legend
            CopyPropertyValues(chart._elementLegend, cloneChart._elementLegend);
            // The legend is pointed at the clone's inner chart so it does not list the series of
            // the on-screen chart.
            cloneChart._elementLegend.Chart = cloneChart._elementChart;
            cloneChart._elementLegend.SetValue(Grid.ColumnProperty, 1);
            cloneChart._elementLegend.SetValue(Grid.RowProperty, 1);

            //set title
            CopyPropertyValues(chart._elementTitle, cloneChart._elementTitle);
            cloneChart._elementTitle.SetValue(Grid.ColumnSpanProperty, 2);


            // Lays the clone out at the content size before UpdateChart draws its data.
            cloneChart.Arrange(new Rect(0, 0, chartSize.Width, chartSize.Height));
            cloneChart.UpdateChart();
            return cloneChart;
        }

        private void CopyPropertyValues(object source, object target)
        {
            // Walks the public properties of the source's type and writes them to the target by
            // reflection.
            foreach (var propInfo in source.GetType().GetProperties())
            {
                // Skips read-only and indexed properties and a fixed list of names, among them the
                // data properties ItemsSource, Data and View.
                if (propInfo.CanWrite && propInfo.GetIndexParameters().Length == 0
                    && propInfo.Name != "Name" && propInfo.Name != "Resources"
                    && propInfo.Name != "ItemsSource" && propInfo.Name != "Selection"
                    && propInfo.Name != "Data" && propInfo.Name != "View")
                {
                    try
                    {
                        // A property that fails to read or write is skipped and the remaining
                        // properties are still copied.
                        propInfo.SetValue(target, propInfo.GetValue(source, null), null);
                    }
                    catch
                    {
                    }
                }
            }
        }

        private string GetHeaderFooter(string content)
        {
            var processed = content;
            // Null or empty header text is returned unchanged.
            if (!string.IsNullOrEmpty(processed))
            {
                processed = processed.Replace("&[Page]", (_currentPage + 1).ToString());
                processed = processed.Replace("&[Date]", DateTime.Today.ToShortDateString());
                processed = processed.Replace("&[Time]", DateTime.Now.ToShortTimeString());
                processed = processed.Replace("&[ViewTitle]", _olapPage.OlapEngine.GetViewTitle());
                // Total page count is the full list built on the first callback, so every page
                // shows the same total.
                processed = processed.Replace("&[PageCount]", _pages.Count.ToString());
            }
            return processed;
        }
    }
}
