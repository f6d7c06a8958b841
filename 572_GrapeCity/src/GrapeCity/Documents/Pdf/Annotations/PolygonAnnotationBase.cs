/*
 * Holds the shared state for vertex-based markup annotations: the vertex list (Vertices) and the
 * interior color (IC). It also maps line width and dash pattern onto the inherited Border. Read
 * fills the points from the dictionary, and UpdateCoords later rewrites each point in place
 * through Convert. The polygon and polyline subclasses read Points, FillColor, LineWidth and
 * LineDashPattern when drawing.
 */
using static GrapeCity.Documents.Pdf.Annotations.Appearance;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Graphics;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using C1.Xaml.Document.Util;
using C1.Xaml.Document;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Drawing;

namespace GrapeCity.Documents.Pdf.Annotations
{
    internal abstract class PolygonAnnotationBase : MarkupAnnotation
    {
        internal static readonly Color c_DefFillColor = Color.Transparent;

        private IList<PointF> _points;
        private Color _fillColor = c_DefFillColor;

        public PolygonAnnotationBase()
        {
            // New shapes default to a black stroke of width 2.
            m_Color = Color.Black;
            Border.mi_Width = 2;
        }

        private protected override Color GetDefColor()
        {
            return Color.Transparent;
        }

        private protected static readonly HashSet<string> s_KnownProps = new HashSet<string>(MarkupAnnotation.s_KnownProps)
        {
            "Vertices", "IC"
        };

        internal override HashSet<string> GetKnownProps()
        {
            return s_KnownProps;
        }

        internal override void UpdateCoords()
        {
            base.UpdateCoords();
            // Points stays null until it is set or read, so the conversion is skipped in that
            // case. Otherwise each element is replaced in place, which needs a list with a
            // writable indexer.
            if (_points != null)
            {
                for (var i = 0; i < _points.Count; i++)
                {
                    _points[i] = this.Convert(_points[i]);
                }
            }
        }

        internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            base.Read(doc, pdh);
            // Vertices is a flat x,y list. For example, [10,20,30,40,50,60] gives the three points
            // (10,20), (30,40) and (50,60). An odd count is ignored and leaves Points unchanged.
            if (pdh.TryGetFloatArray("Vertices", out var floats, false) && (floats.Length % 2 == 0))
            {
                // A fixed-size array backs Points after a read, so callers can replace items, but
                // Add or Remove on it throws NotSupportedException.
                _points = new PointF[floats.Length / 2];
                for (int i = 0; i < _points.Count; i++)
                    _points[i] = new PointF(floats[i * 2], floats[i * 2 + 1]);
            }

            // When IC is absent, the fill falls back to transparent.
            _fillColor = pdh.GetColor("IC", c_DefFillColor);
        }

        /// <summary>
        /// Gets or sets the Fill Color.
        /// </summary>
        public Color FillColor
        {
            get { return _fillColor; }
            set
            {
                if (_fillColor == value)
                    return;
                _fillColor = value;
                OnPropertyAffectingAppearanceChanged();
            }
        }

        /// <summary>
        /// Gets or sets the list of the PointF's.
        /// </summary>
        public IList<PointF> Points
        {
            get { return _points; }
            set
            {
                // Only a new list reference raises an appearance change; editing the existing list
                // in place does not.
                if (_points == value)
                    return;
                _points = value;
                OnPropertyAffectingAppearanceChanged();
            }
        }

        /// <summary>
        /// Gets or sets the value of the border width.
        /// </summary>
        public float LineWidth
        {
            get { return Border.Width; }
            set { Border.Width = value; }
        }

        /// <summary>
        /// Gets or sets the value of the border dash pattern.
        /// </summary>
        public float[] LineDashPattern
        {
            get { return Border.DashPattern; }
            set
            {
                Border.DashPattern = value;
                // A null or empty pattern switches the style to Solid, and any other pattern
                // switches it to Dashed, even when the pattern itself is unchanged.
                Border.Style = ((value == null) || (value.Length == 0)) ? BorderStyle.Solid : BorderStyle.Dashed;
            }
        }
    }
}
