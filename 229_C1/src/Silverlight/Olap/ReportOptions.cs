using System;
using C1.Silverlight.FlexGrid;
using System.Windows;
using System.Xml;
using System.Globalization;
using System.Windows.Markup;

namespace C1.Silverlight.Olap
{
    /// <summary>
    /// Container for properties controlling output of the C1OlapPanel as a whole.
    /// </summary>
    public class ReportOptions
    {
        #region Primary Properties

        /// <summary>
        /// Gets or sets the margin around the printed report.
        /// </summary>
        public Thickness Margin
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the padding of the printed report.
        /// </summary>
        public Thickness Padding
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the text to be displayed at the bottom left of the report for each page.
        /// </summary>
        public string FooterLeft
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the text to be displayed at the bottom center of the report for each page.
        /// </summary>
        public string FooterCenter
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the text to be displayed at the bottom right of the report for each page.
        /// </summary>
        public string FooterRight
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the text to be displayed at the top left of the report for each page.
        /// </summary>
        public string HeaderLeft
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the text to be displayed at the top center of the report for each page.
        /// </summary>
        public string HeaderCenter
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the text to be displayed at the top right of the report for each page.
        /// </summary>
        public string HeaderRight
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether a solid line should be drawn below the header in the printed document.
        /// </summary>
        public bool ShowHeaderSeparator
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether a solid line should be drawn above the footer in the printed document.
        /// </summary>
        public bool ShowFooterSeparator
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the grid element appears on page.
        /// </summary>
        public bool IncludeGrid
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the chart appears on page.
        /// </summary>
        public bool IncludeChart
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the raw data appears on page.
        /// </summary>
        public bool IncludeRawData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the scale to apply to the grid element.
        /// </summary>
        public ScaleMode GridScale
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the scale to apply to the chart element.
        /// </summary>
        public ScaleMode ChartScale
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the scale to apply to the raw data element.
        /// </summary>
        public ScaleMode RawDataScale
        {
            get;
            set;
        }

        #endregion Primary Properties

        #region Xml Persistence

        /// <summary>
        /// Writes the options as a C1OlapPrintDocument element. ReadXml reads the same element and
        /// attribute names, so any rename has to be made in both places.
        /// </summary>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartElement("C1OlapPrintDocument");
            SaveHeaderFooter(xw, "Header",
                this.HeaderLeft, this.HeaderCenter, this.HeaderRight,
                this.ShowHeaderSeparator);
            SaveHeaderFooter(xw, "Footer",
                this.FooterLeft, this.FooterCenter, this.FooterRight,
                this.ShowFooterSeparator);
            xw.WriteStartElement("Grid");
            xw.WriteAttributeString("ShowGrid", this.IncludeGrid.ToString());
            // Grid and raw-data scales are stored as the enum's integer value, so reordering
            // ScaleMode changes what saved files mean.
            xw.WriteAttributeString("GridOptions", ((int)this.GridScale).ToString());
            xw.WriteEndElement();
            xw.WriteStartElement("Chart");
            xw.WriteAttributeString("ShowChart", this.IncludeChart.ToString());
            // Chart scale is stored only as a flag: any mode other than ActualSize is saved as
            // true and read back as SinglePage, so PageWidth does not survive a round trip.
            xw.WriteAttributeString("ChartFillsPage", (this.ChartScale != ScaleMode.ActualSize).ToString());
            xw.WriteEndElement();
            xw.WriteStartElement("RawData");
            xw.WriteAttributeString("ShowRawData", this.IncludeRawData.ToString());
            xw.WriteAttributeString("RawDataOptions", ((int)this.RawDataScale).ToString());
            xw.WriteEndElement();

            // Padding is not written, so it keeps whatever value it had before loading.
            Thickness m = this.Margin;
            CultureInfo inv = CultureInfo.InvariantCulture;

            xw.WriteStartElement("PageSettings");
            // Margins go from display units to hundredths of an inch by dividing by 0.96 and
            // truncating; 96 is saved as 100, while 10 is saved as 10 and reads back as 9.6. Order
            // is left, right, top, bottom, and the invariant culture keeps the commas unambiguous.
            xw.WriteAttributeString("Margins", string.Format(inv, "{0},{1},{2},{3}",
                (int)(m.Left / 0.96),
                (int)(m.Right / 0.96),
                (int)(m.Top / 0.96),
                (int)(m.Bottom / 0.96)));
            xw.WriteEndElement();

            xw.WriteEndElement();
        }

        /// <summary>
        /// Packs the three header or footer texts into one tab-separated Text attribute; a tab
        /// inside any part would shift the parts on reading.
        /// </summary>
        void SaveHeaderFooter(XmlWriter xw, string element, string left, string center, string right, bool separator)
        {
            string text = string.Format("{0}\t{1}\t{2}", left, center, right);
            xw.WriteStartElement(element);
            // Text is left out when all three parts are empty or whitespace, so the element then
            // holds only Separator and reads back as three empty strings.
            if (!string.IsNullOrEmpty(text.Trim()))
            {
                xw.WriteAttributeString("Text", text);
            }
            xw.WriteAttributeString("Separator", separator.ToString());
            xw.WriteEndElement();
        }

        /// <summary>
        /// Reads forward until the closing C1OlapPrintDocument tag or the end of input, applying
        /// each known element as it appears. Unknown elements are skipped, and properties whose
        /// element is absent keep their current values.
        /// </summary>
        public void ReadXml(XmlReader xr)
        {
            for (bool done = false; !done; done = !xr.Read())
            {
                if (xr.NodeType == XmlNodeType.Element)
                {
                    string[] text;
                    switch (xr.Name)
                    {
                        case "Header":
                            // A missing Text attribute splits into a single empty entry, so
                            // text[0] always exists; missing center and right parts become empty
                            // strings.
                            text = XmlHelper.GetStringAttribute(xr, "Text", string.Empty).Split('\t');
                            this.HeaderLeft = text[0];
                            this.HeaderCenter = (text.Length > 1) ? text[1] : string.Empty;
                            this.HeaderRight = (text.Length > 2) ? text[2] : string.Empty;
                            this.ShowHeaderSeparator = XmlHelper.GetBoolAttribute(xr, "Separator", false);
                            break;

                        case "Footer":
                            text = XmlHelper.GetStringAttribute(xr, "Text", string.Empty).Split('\t');
                            this.FooterLeft = text[0];
                            this.FooterCenter = (text.Length > 1) ? text[1] : string.Empty;
                            this.FooterRight = (text.Length > 2) ? text[2] : string.Empty;
                            this.ShowFooterSeparator = XmlHelper.GetBoolAttribute(xr, "Separator", false);
                            break;

                        case "Grid":
                            this.IncludeGrid = XmlHelper.GetBoolAttribute(xr, "ShowGrid", true);
                            // An unreadable number leaves GridScale unchanged. An integer outside
                            // the enum is still cast and stored.
                            try { this.GridScale = (ScaleMode)XmlHelper.GetIntAttribute(xr, "GridOptions", (int)ScaleMode.PageWidth); }
                            catch { }
                            break;

                        case "Chart":
                            this.IncludeChart = XmlHelper.GetBoolAttribute(xr, "ShowChart", true);
                            // Only the fill flag is stored, so true always comes back as
                            // SinglePage.
                            this.ChartScale = XmlHelper.GetBoolAttribute(xr, "ChartFillsPage", true) ? ScaleMode.SinglePage : ScaleMode.ActualSize;
                            break;

                        case "RawData":
                            this.IncludeRawData = XmlHelper.GetBoolAttribute(xr, "ShowRawData", false);
                            try { this.RawDataScale = (ScaleMode)XmlHelper.GetIntAttribute(xr, "RawDataOptions", (int)ScaleMode.PageWidth); }
                            catch { }
                            break;

                        case "PageSettings":
                            try
                            {
                                // A missing or malformed Margins attribute, or fewer than four
                                // values, ends up in the catch and leaves Margin unchanged. Values
                                // are stored in left, right, top, bottom order; for example 100
                                // becomes 96.
                                string margs = XmlHelper.GetStringAttribute(xr, "Margins", null);
                                string[] vals =margs.Split(',');

                                this.Margin = new Thickness(int.Parse(vals[0]) * 0.96,
                                    int.Parse(vals[1]) * 0.96,
                                    int.Parse(vals[2]) * 0.96,
                                    int.Parse(vals[3]) * 0.96);
                            }
                            catch{ }
                            break;

                    }
                }
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == "C1OlapPrintDocument")
                    return;
            }
        }

        #endregion Xml Persistence
    }
}
