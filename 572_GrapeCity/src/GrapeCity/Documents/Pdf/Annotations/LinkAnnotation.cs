/*
 * Represents a PDF link annotation. Read takes its action (A), destination (Dest) and highlighting
 * mode (H) from the annotation dictionary, and Draw renders only its border. Draw maps each
 * rectangle corner through the given matrix itself rather than installing it as the graphics
 * transform. It draws either a single bottom underline or a closed rectangle, depending on the
 * border style. Action and Dest are stored independently, so both can be set at once, and neither
 * their setters nor the Highlighting setter raises an appearance change.
 */
using static GrapeCity.Documents.Pdf.Annotations.Appearance;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Graphics;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using System.ComponentModel;
using C1.Xaml.Document.Util;
using C1.Xaml.Document;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Actions;

namespace GrapeCity.Documents.Pdf.Annotations
{
    internal class LinkAnnotation : AnnotationBase
    {
        /// <summary>
        /// Default for the H entry, used both for new links and as the fallback when a read
        /// dictionary has no H key.
        /// </summary>
        internal const HighlightingMode c_DefHighlighting = HighlightingMode.Invert;//invert/none/outline/push

        private HighlightingMode _highlighting = c_DefHighlighting;
        private DestinationBase _dest;
        private ActionBase _action;

        public LinkAnnotation()
        {
            // A new link starts with a zero-width border whose color comes from the overridable
            // GetDefColor.
            this.Border.mi_Width = 0;
            this.Border.mi_Color = GetDefColor();
        }

        public LinkAnnotation(RectangleF rect, DestinationBase dest) : this()
        {
            Rect = rect;
            _dest = dest;
        }

        public LinkAnnotation(RectangleF rect, ActionBase action) : this()
        {
            Rect = rect;
            _action = action;
        }

        private void OnBorderPropertyChanged(object sender, PropertyChangedEventArgs propertyName)
        {
            OnPropertyAffectingAppearanceChanged();
        }

        /// <summary>
        /// Extends the base set of dictionary keys with the three keys that Read consumes here.
        /// </summary>
        private protected static readonly HashSet<String> s_KnownProps = new HashSet<String>(AnnotationBase.s_KnownProps)
        {
            "A", "Dest", "H"
        };

        internal override HashSet<String> GetKnownProps()
        {
            return s_KnownProps;
        }

        internal override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            base.Read(doc, pdh);
            _action = pdh.GetObject<ActionBase, ActionBase, IPdfDictHolder>(doc, "A", ActionBase.Parser.Instance);

            _dest = pdh.GetObject<DestinationBase, DestinationBase, Object>(doc, "Dest", DestinationBase.Parser.Instance);//optional
            // c_DefHighlighting is passed as the fallback, so Invert is the starting value before
            // any explicit change.
            _highlighting = ReadHighlightingMode(pdh, "H", c_DefHighlighting);
        }

        internal override string GetPdfType()
        {
            return "Link";
        }

        internal override void Draw(C1Graphics graphics, Matrix3x2 m, Matrix3x2 mNoRotate)
        {
            // Nothing is drawn, not even an underline, when the border reports itself invisible.
            if (!Border.IsVisible())
            {
                return;
            }

            var style = Border.Style;

			var r = this.Rect;
			// Underline style strokes one solid segment from (Left, Bottom) to (Right, Bottom) and
			// skips the rectangle entirely.
			if (style == BorderStyle.Underline)
			{
				using (var path = new GrapeCity.Documents.Drawing.PathEx(graphics.CreatePath()))
				{
					path.BeginFigure(m.Transform(r.Left, r.Bottom));
					path.AddLine(m.Transform(r.Right, r.Bottom));
					path.EndFigure(GrapeCity.Documents.Drawing.FigureEnd.Open);
					graphics.DrawPath(path, Border.mi_Color, Border.mi_Width, C1.Xaml.Document.DashStyle.Solid);
				}
				return;
			}
			// Corners go top-left, top-right, bottom-right, bottom-left, and the figure is closed,
			// so all four sides are stroked.
			using (var path = new GrapeCity.Documents.Drawing.PathEx(graphics.CreatePath()))
			{
				path.BeginFigure(m.Transform(r.Left, r.Top));
				path.AddLine(m.Transform(r.Right, r.Top));
				path.AddLine(m.Transform(r.Right, r.Bottom));
				path.AddLine(m.Transform(r.Left, r.Bottom));
				path.EndFigure(GrapeCity.Documents.Drawing.FigureEnd.Closed);

				if (style == BorderStyle.Dashed)
				{
					// The PDF dash pattern is converted relative to the border width before
					// stroking.
					graphics.DrawPath(path, Border.mi_Color, Border.mi_Width, this.Border.mi_DashPattern.FromPdfDashPattern(this.Border.mi_Width));
					return;
				}

				// Any style other than Underline or Dashed falls through to a solid rectangle
				// outline.
				graphics.DrawPath(path, Border.mi_Color, Border.mi_Width, C1.Xaml.Document.DashStyle.Solid);
			}
		}

        /// <summary>
        /// Gets or sets the Dest.
        /// </summary>
        public DestinationBase Dest
        {
            get { return _dest; }
            set
            {
                if (_dest == value)
                {
                    return;
                }
                _dest = value;
            }
        }

        /// <summary>
        /// Gets or sets the Action.
        /// </summary>
        public ActionBase Action
        {
            get { return _action; }
            set
            {
                if (_action == value)
                {
                    return;
                }
                _action = value;
            }
        }

        public HighlightingMode Highlighting
        {
            get { return _highlighting; }
            set
            {
                if (_highlighting == value)
                {
                    return;
                }
                _highlighting = value;
            }
        }

        /// <summary>
        /// Re-exposes the base Border publicly; reads and writes go straight to base.Border.
        /// </summary>
        public new Border Border
        {
            get { return base.Border; }
            set { base.Border = value; }
        }
    }
}
