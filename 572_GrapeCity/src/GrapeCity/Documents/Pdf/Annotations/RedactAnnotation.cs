using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Graphics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Numerics;
using System.ComponentModel;
using static GrapeCity.Documents.Pdf.Annotations.Appearance;
using C1.Xaml.Document.Util;
using C1.Xaml.Document;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Drawing;
using DashStyle = C1.Xaml.Document.DashStyle;

namespace GrapeCity.Documents.Pdf.Annotations
{
    /// <summary>
    /// Redaction mark: quadrilateral areas, overlay settings used after redaction, and colours for
    /// the mark border ("OC") and fill ("AFC").
    /// </summary>
    internal class RedactAnnotation : MarkupAnnotation
    {
        internal const float c_MarkBorderWidth = 2;//in points
        internal static readonly Color c_DefOverlayFillColor = Color.White;
        internal const Boolean c_DefOverlayTextRepeat = false;
        internal const VariableTextJustification c_DefOverlayTextJustification = VariableTextJustification.LeftJustified;//"q", optional
        private ObservableCollection<Quadrilateral> _area;        
        private Color _overlayFillColor = c_DefOverlayFillColor;
        private String _overlayText;
        private VariableTextJustification _overlayTextJustification;
        private Boolean _overlayTextRepeat;
        private FormXObject _overlayAppearanceStream;
        private Color? _markBorderColor;
        private Color? _markFillColor;
        private DefaultAppearance _overlayAppearance;

		public RedactAnnotation()
        {
            _overlayAppearance = new DefaultAppearance(this);
            _area = new ObservableCollection<Quadrilateral>();
            _area.CollectionChanged += OnAreaChanged;
        }

        /// <summary>
        /// Union of the bounding boxes of all area quadrilaterals. It reads _area[0] without
        /// checking, so callers must make sure the area is not empty.
        /// </summary>
        private RectangleF GetAreaBounds()
        {
            var r = _area[0].ToRect();
            float xMin = r.Left;
            float yMin = r.Top;
            float xMax = r.Right;
            float yMax = r.Bottom;
            for (int i = 1; i < _area.Count; i++)
            {
                r = _area[i].ToRect();
                xMin = Math.Min(xMin, r.Left);
                yMin = Math.Min(yMin, r.Top);
                xMax = Math.Max(xMax, r.Right);
                yMax = Math.Max(yMax, r.Bottom);
            }

            //inflate to take border into account
            if(_markBorderColor != null)
            {
                xMin--;
                yMin--;
                xMax++;
                yMax++;
            }

            return new RectangleF(xMin, yMin, xMax - xMin, yMax - yMin);
        }

        /// <summary>
        /// Any change to the area resizes Rect to fit it; an emptied area leaves Rect unchanged.
        /// </summary>
        void OnAreaChanged(object sender, EventArgs e)
        {
            if (_area.Count> 0)
            {
                _rect = GetAreaBounds();//fixes area to be in bounds
            }
            OnPropertyAffectingAppearanceChanged();
        }

        private protected static readonly HashSet<string> s_KnownProps = new HashSet<string>(MarkupAnnotation.s_KnownProps)
        {
            "QuadPoints", "IC", "RO", "OverlayText", "Repeat", "DA", "Q", "OC", "AFC",
        };

		internal override HashSet<string> GetKnownProps()
		{
			return s_KnownProps;
		}

		internal override string GetPdfType()
        {
            return "Redact";
        }

        internal override void UpdateCoords()
        {
            base.UpdateCoords();
            // The handler is detached so in-place conversion does not recompute bounds or raise an
            // appearance change for each item.
            _area.CollectionChanged -= OnAreaChanged;
            for (var i = 0; i < _area.Count; i++)
            {
                _area[i] = this.Convert(_area[i]);
            }
            _area.CollectionChanged += OnAreaChanged;
        }

        internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            base.Read(doc, pdh);
            // Quad points are loaded with the handler detached, so reading does not overwrite Rect
            // from the file.
            _area.CollectionChanged -= OnAreaChanged;
            ReadQuadPoints(pdh, "QuadPoints", _area);

            _area.CollectionChanged += OnAreaChanged;
            _overlayFillColor = pdh.GetColor("IC", c_DefOverlayFillColor);
            _overlayAppearanceStream = pdh.GetObject<FormXObject, FormXObject, PdfStreamObject>(doc, "RO", FormXObject.Parser.Instance); //The value is a form XObject 

            _overlayText = pdh.GetString("OverlayText");
            _overlayTextRepeat = pdh.GetBool("Repeat", c_DefOverlayTextRepeat);
            _overlayAppearance.SetText(pdh.GetString("DA"));
            // When "Q" is missing the value is 0, and any integer is cast to the enum without a
            // range check.
            _overlayTextJustification = (VariableTextJustification)pdh.GetInt("Q", 0);//optional
            // Both mark colours stay null when their keys are absent, and a null colour is drawn
            // as transparent.
            _markBorderColor = pdh.GetColor("OC");
            _markFillColor = pdh.GetColor("AFC");
        }


        /// <summary>
        /// Each quadrilateral is filled and then outlined with a fixed 2-point border under the
        /// matrix m. Nothing is drawn when both colours are invisible.
        /// </summary>
        internal override void Draw(C1Graphics graphics, Matrix3x2 m, Matrix3x2 mNoRotate)
        {
            var borderColor = _markBorderColor ?? Color.Transparent;
            var fillColor = _markFillColor ?? Color.Transparent;
            if (!borderColor.IsVisible() && !fillColor.IsVisible())
            {
                return;
            }

            var gm = graphics.GetTransform();
            graphics.SetTransform(m);
            for (var i = 0; i < _area.Count; i++)
            {
                var q = _area[i];
                if (fillColor.IsVisible())
                {
                    graphics.FillPolygon(q, fillColor);
                }
                if (borderColor.IsVisible())
                {
                    graphics.DrawPolygon(q, borderColor, c_MarkBorderWidth, DashStyle.Solid);
                }
            }
           
            graphics.SetTransform(gm);
        }

        /// <summary>
        /// Gets the Area property which is a collection of quadrilaterals, each specifying
        /// the extent of an area a which a redaction is to be applied.
        /// </summary>
        public ObservableCollection<Quadrilateral> Area => _area;

        /// <summary>
        /// Gets or sets the fill color to be used when placing replacement text over the redacted region.
        /// Default value is white which is Color.White.
        /// </summary>
        public Color OverlayFillColor
        {
            get { return _overlayFillColor; }
            set
            {
                if (_overlayFillColor == value)
                {
                    return;
                }

                _overlayFillColor = value;
                OnPropertyAffectingAppearanceChanged();
            }
        }

        /// <summary>
        /// Gets or sets an appearance string from which to generate the appearance stream for the annotation.
        /// </summary>
        public String OverlayText
        {
            get { return _overlayText; }
            set
            {
                if (_overlayText == value)
                {
                    return;
                }
                _overlayText = value;
                OnPropertyAffectingAppearanceChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether repeated.
        /// </summary>
        public Boolean OverlayTextRepeat
        {
            get { return _overlayTextRepeat; }
            set
            {
                if (_overlayTextRepeat == value)
                {
                    return;
                }
                _overlayTextRepeat = value;
                OnPropertyAffectingAppearanceChanged();
            }
        }

        /// <summary>
        /// Gets the appearance settings to be used in generating appearance stream from the OverlayText.
        /// </summary>
        public DefaultAppearance OverlayAppearance => _overlayAppearance;

        /// <summary>
        /// Gets or sets the justification.
        /// </summary>
        public VariableTextJustification Justification
        {
            get
            {
                return _overlayTextJustification;
            }
            set
            {
                if (_overlayTextJustification == value)
                {
                    return;
                }
                _overlayTextJustification = value;
                OnPropertyAffectingAppearanceChanged();
            }
        }

        /// <summary>
        /// Gets or sets the color to be used when drawing the boundary of the region to be redacted.
        /// </summary>
        public Color? MarkBorderColor
        {
            get { return _markBorderColor; }
            set
            {
                if (_markBorderColor == value)
                {
                    return;
                }
                _markBorderColor = value;
                // The border colour affects the 1-point inflation, so the bounds are recomputed
                // whenever it changes.
                if (_area.Count > 0)
                {
                    _rect = GetAreaBounds();//fixes area to be in bounds
                }
                OnPropertyAffectingAppearanceChanged();
            }
        }

        /// <summary>
        /// Gets or sets the color to be used when filling the region to be redacted.
        /// </summary>
        public Color? MarkFillColor
        {
            get { return _markFillColor; }
            set
            {
                if (_markFillColor == value)
                {
                    return;
                }
                _markFillColor = value;
                OnPropertyAffectingAppearanceChanged();
            }
        }


		/// <summary>
		/// Gets or sets the AP form xObject to be drawn over the redacted region
		/// after the redaction has been applied.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FormXObject OverlayAppearanceStream
        {
            get { return _overlayAppearanceStream; }
            set
            {
                if (_overlayAppearanceStream == value)
                {
                    return;
                }
                _overlayAppearanceStream = value;
                // Raises a different notification from the other setters.
                OnAppearancePropertyChanged();
            }
        }
    }
}
