using System;
using System.Drawing;
using System.ComponentModel;
#if WPF
using C1.WPF;
using C1.WPF.FlexChart;
#else
#endif
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;
using C1.Win.Interop;


namespace C1.Win.FlexReport.Chart
{
    internal class Chart3DContourStyle : ChartObject
    {
        #region Fields
        private const string c_FillColor = "FillColor";
        private const string c_LineStyle = "LineStyle";

        private ChartLineStyle _lineStyle;

        private static readonly Color c_DefFillColor = C1Colors.Transparent;

        private Color _fillColor = c_DefFillColor;
        #endregion

        public Chart3DContourStyle()
            : base()
        {
            Init();
        }

        #region Object Model

        private void Init()
        {
            _lineStyle = new ChartLineStyle
            {
                Color = C1Colors.Black,
                Pattern = ChartLinePattern.Solid
            };
            _lineStyle.PropertyChanged += (s, e) => OnPropertyChanged(c_LineStyle);
        }

        /// <summary>
        /// Gets or sets the background color of the contour.
        /// </summary>
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public Color FillColor
        {
            get
            {
                return _fillColor;
            }
            set
            {
                if (C1Colors.AreColorsEqual(_fillColor, value))
                    return;

                _fillColor = value;
                OnPropertyChanged(c_FillColor);
            }
        }

        private bool ShouldSerializeFillColor()
        {
            return !C1Colors.AreColorsEqual(_fillColor, c_DefFillColor);
        }

        private void ResetFillColor()
        {
            _fillColor = c_DefFillColor;
        }

        /// <summary>
        /// Gets a <see cref="ChartLineStyle"/> value determining appearance settings of the lines of the contour.
        /// </summary>
        [NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
        public ChartLineStyle LineStyle
        {
            get
            {
                return _lineStyle;
            }
        }

        private bool ShouldSerializeLineStyle()
        {
            return _lineStyle.Pattern != ChartLinePattern.Solid ||
                _lineStyle.Thickness != 1d ||
                !C1Colors.AreColorsEqual(_lineStyle.Color, C1Colors.Black);
        }

        /// <summary>
        /// Indicates whether all of sub properties return default value.
        /// </summary>
        internal override bool IsDefault
        {
            get
            {
                return
                    base.IsDefault &&

                     !ShouldSerializeFillColor() &&
                     !ShouldSerializeLineStyle()
                    ;
            }
        }
        /// <summary>
        /// Assigns one <see cref="Chart3DContourStyle"/>  as a copy from another.
        /// </summary>
        /// <param name="source">
        /// Object from which to copy
        /// </param>
        public override void AssignFrom(ChartObject source)
        {
            base.AssignFrom(source);

            var from = source as Chart3DContourStyle;
            if (from == null)
                return;

            _fillColor = from._fillColor;
            _lineStyle.AssignFrom(from._lineStyle);
        }
        #endregion

        #region Serialization Support
        //-----------------------------------------------------------------------------
        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        // Static Serialization Properties
        private static readonly PropsTable s_PropsTable = new PropsTable();
        //-----------------------------------------------------------------------------
        private class PropsTable : C1PropsTable<Chart3DContourStyle>
        {
            public PropsTable()
            {
                RegisterProp(c_FillColor, (w, o) => w.WriteColor(c_FillColor, o._fillColor, c_DefFillColor), (r, o) => o._fillColor = r.ReadColor());
                RegisterProp(c_LineStyle, (w, o) =>
                {
                    if (o.ShouldSerializeLineStyle())
                        w.WriteObject(c_LineStyle, o._lineStyle);
                }, (r, o) => r.ReadObject(o._lineStyle));
            }
        }
        #endregion
    }
}
