/*
 * Lays out and draws a CCA composite component as a grid of one-module cells. A value has its line
 * breaks cleaned up and is handed to an InnerCCACore, which encodes it and supplies the row count
 * and a per-row grid of flags. This class turns those into a minimum height and filled rectangles.
 * OnConvertCode must run before sizing or rendering, since both read the core's rows and grid.
 */
using System;
using System.Text;
using Windows.Foundation;
using Windows.UI;

namespace C1.BarCode
{
    internal class InnerCCA : InnerBarCodeBase
    {
        private readonly InnerCCACore _innerCCABar;

        public InnerCCA(int column)
        {
            _innerCCABar = new InnerCCACore();
            _innerCCABar.Column = column;
            _innerCCABar.Encoding = Encoding;
        }

        /// <summary>
        /// The setter forwards the new value to the core, so both encode with the same encoding.
        /// </summary>
        public override Encoding Encoding
        {
            get
            {
                return base.Encoding;
            }
            set
            {
                base.Encoding = value;
                _innerCCABar.Encoding = Encoding;
            }
        }

        public override bool HasFnc1Support
        {
            get { return true; }
        }

        /// <summary>
        /// CR characters are dropped and each LF becomes the FUNC1 character, so a line break in
        /// the value marks a FUNC1 position.
        /// </summary>
        protected override string OnProcessValue(string value)
        {
            if (!String.IsNullOrEmpty(value))
            {
                return value.Replace("\r", "").Replace('\n', RssExpandedOptions.FUNC1);
            }
            return value;
        }

        protected override void OnConvertCode()
        {
            base.OnConvertCode();
            _innerCCABar.CCA_Value = OnProcessValue(Value);
            _innerCCABar.CodeConv();
        }

        protected override void CalculateAutoModuleSize()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each row is two modules tall. For example, Row 3, module 2, DpiX 96 and DpiY 192 give a
        /// module of 4 and a height of 24.
        /// </summary>
        protected override Size OnCalculateSize()
        {
            int row = _innerCCABar.Row * 2;

            m_yModule = InnerModuleSize;

            if (DpiX != -1)
            {
                m_yModule = (m_yModule * DpiY) / DpiX;
            }

            if (m_yModule < 1d)
            {
                m_yModule = 1d;
            }

            double total_y1 = m_yModule * row;

            if (MinHeight == -1.0)
            {
                MinHeight = total_y1;
            }
            if (MinHeight < total_y1)
            {
                MinHeight = total_y1;
            }
            return new Size(0, (int)MinHeight);
        }

        protected override void OnRender(IDrawingDevice dc, Color fillColor)
        {
            double start_X, start_Y, bar_Height;

            start_X = 0;
            start_Y = 0;

            // This matches the two-module row height used in OnCalculateSize.
            bar_Height = CalcBarRatio(InnerModuleSize * 2);

            bool[,] workBarFlag = _innerCCABar.DrawBar();

            // Draws CCA barcode.
            for (int r = 0; r < _innerCCABar.Row; r++)
            {
                // Each row starts one module in from start_X, and each cell is one module wide.
                double bColor = (start_X + CalcBarRatio(InnerModuleSize));

                int cont = _innerCCABar.GetElementCount();

                for (int count = 0; count < cont; count++)
                {
                    if (workBarFlag[r, count])
                        DrawBar(dc, fillColor, bColor, start_Y, bColor + CalcBarRatio(InnerModuleSize), start_Y + bar_Height);

                    bColor += CalcBarRatio(InnerModuleSize);
                }

                // The row step equals the bar height.
                start_Y += bar_Height;
            }
        }
    }
}
