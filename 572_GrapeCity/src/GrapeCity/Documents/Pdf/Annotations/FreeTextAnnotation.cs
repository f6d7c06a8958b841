using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using System.Text;
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Text;
using GrapeCity.Documents.Pdf.Localization;
using common = GrapeCity.Documents.Common;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.AcroForms;

namespace GrapeCity.Documents.Pdf.Annotations
{
	/// <summary>
	/// Free-text markup annotation: a text box drawn inside Rect, optionally inset by TextOffsets,
	/// with an optional callout line of two or three points.
	/// </summary>
	internal class FreeTextAnnotation : MarkupAnnotation
	{	
		internal new const VariableTextJustification c_DefJustification = VariableTextJustification.LeftJustified;			
		internal const float c_DefLineWidth = 1;
		
		internal const LineEndingStyle c_DefLineEndStyle = LineEndingStyle.None;
		
		DefaultAppearance _defaultAppearance;				
		string _styleString;
		VariableTextJustification _justification;
		PointF[] _calloutLine;
		LineEndingStyle _lineEndStyle;
		common.Offsets? _textOffsets;

		string _it;

		/// <summary>
		/// Extends the base set of known keys with the keys this class reads itself; the set is
		/// built once in the static constructor.
		/// </summary>
		private protected static new readonly HashSet<string> s_KnownProps;

		public FreeTextAnnotation()
		{
			_defaultAppearance = new DefaultAppearance(this);
		}

		static FreeTextAnnotation()
		{
			s_KnownProps = new HashSet<string>(MarkupAnnotation.s_KnownProps);
			s_KnownProps.Add("Q");
			s_KnownProps.Add("DS");
			s_KnownProps.Add("IT");
			s_KnownProps.Add("CL");
			s_KnownProps.Add("LE");
			s_KnownProps.Add("DA");
			s_KnownProps.Add("RD");
		}

		internal override HashSet<string> GetKnownProps()
		{
			return s_KnownProps;
		}

		/// <summary>
		/// Converts every stored coordinate that is not part of Rect; TextOffsets is converted here
		/// as well so that it stays consistent with Rect.
		/// </summary>
		internal override void UpdateCoords()
		{
			base.UpdateCoords();
			if (_calloutLine != null)
			{
				for (int i = 0; i < _calloutLine.Length; i++)
					_calloutLine[i] = Convert(_calloutLine[i]);
			}
			if (_textOffsets.HasValue)
			{
				_textOffsets = Convert(_textOffsets.Value);
			}
		}

		/// <summary>
		/// Reading does not raise appearance change notifications, because the fields are set
		/// directly and not through the properties.
		/// </summary>
		internal override void Read(EldeRaDocument doc, IPdfDictHolder pdh)
		{
			base.Read(doc, pdh);
			_defaultAppearance.SetText(pdh.GetString("DA"));
			_justification = (VariableTextJustification)pdh.GetInt("Q", 0);
			_styleString = pdh.GetString("DS");
			// Only four numbers (two points) or six numbers (three points) are accepted. Any other
			// length leaves _calloutLine unchanged, so a malformed array is dropped without an
			// error.
			if (pdh.TryGetFloatArray("CL", out float[] a, false))
			{
				if (a.Length == 4)
				{
					_calloutLine = new PointF[2];
					_calloutLine[0] = new PointF(a[0], a[1]);
					_calloutLine[1] = new PointF(a[2], a[3]);
				}
				else if (a.Length == 6)
				{
					_calloutLine = new PointF[3];
					_calloutLine[0] = new PointF(a[0], a[1]);
					_calloutLine[1] = new PointF(a[2], a[3]);
					_calloutLine[2] = new PointF(a[4], a[5]);
				}
			}
			// The IT value is kept only for reading and is never used in drawing.
			_it = pdh.GetName("IT", "FreeText");
			_lineEndStyle = pdh.GetEnum<LineEndingStyle>("LE", LineEndingStyle.None);
			_textOffsets = pdh.GetOffsets("RD", null);
		}

		internal override string GetPdfType()
		{
			return "FreeText";
		}

		private protected override Color GetDefColor()
		{
			//FreeTextAnnotation has no background by default
			return Color.Transparent;
		}

		/// <summary>
		/// Fill, border, text, then callout, each drawn over the one before. The callout is drawn
		/// after the text, so it can overlap the text.
		/// </summary>
		internal override void Draw(C1Graphics graphics, Matrix3x2 m, Matrix3x2 mNoRotate)
		{
			var old = graphics.GetTransform();
			graphics.SetTransform(m);

			Color fillColor = PdfUtil.GetColor(m_Opacity, Color);

			_defaultAppearance.GetValues(out Font defFont, out float defFontSize, out Color defFontColor, FieldWriter.c_DefFont, 0, Color.Black, true);
			// Opacity is applied to the font color as well, so the text fades together with the
			// fill.
			defFontColor = PdfUtil.GetColor(m_Opacity, defFontColor.ToC1Color().FromC1Color());

			// The border and the callout use the text color and not Color, because Color is used
			// only for the background fill.
			Pen borderPen = new Pen(defFontColor, LineWidth)
			{
				DashPattern = PdfUtil.FromPdfDashPattern(LineDashPattern, LineWidth)
			};
			RectangleF r = Rect;
			// RD insets the drawing rectangle on each side. For example, with Rect width 100, Left
			// 5 and Right 10, the drawn box is 85 wide and starts 5 to the right.
			if (_textOffsets.HasValue)
			{
				var to = _textOffsets.Value;
				r.X += to.Left;
				r.Y += to.Top;
				r.Width -= to.Left + to.Right;
				r.Height -= to.Top + to.Bottom;
			}
			if (Color.IsVisible())
				graphics.FillRectangle(r, fillColor);
			if (LineWidth > 0)
				graphics.DrawRectangle(r, borderPen);
			// The text is kept clear of the border by half the line width plus one. With LineWidth
			// 2, the rectangle shrinks by 2 on each side.
			RectangleF textRect = RectangleF.Inflate(r, -(LineWidth / 2 + 1), -(LineWidth / 2 + 1));

			// When RichText is present it takes priority, and Contents is not drawn at all.
			if (!string.IsNullOrEmpty(RichText))
			{
				graphics.DrawRichText(textRect, RichText, _styleString);
			}
			else
			{
				graphics.DrawText(Contents, textRect, Justification, defFont, defFontSize, defFontColor);
			}

			// A zero line width hides the callout line as well as the border.
			if (LineWidth > 0)
			{
				if (_calloutLine != null)
				{
					// A CalloutLine of length zero is allowed by the setter, so it is filtered out
					// here before drawing.
					if (_calloutLine.Length == 2 || _calloutLine.Length == 3)
					{
						// Only the end of the callout gets a line ending; the start is always
						// drawn with None.
						graphics.DrawPdfLine(_calloutLine, LineWidth, defFontColor, 
							PdfUtil.FromPdfDashPattern(LineDashPattern, LineWidth), LineEndStyle, LineEndingStyle.None, fillColor);
					}
				}
			}

			graphics.SetTransform(old);
		}


		public DefaultAppearance DefaultAppearance => _defaultAppearance;


		/// <summary>
		/// For text annotations that specify a rectangle differing from the formatting rectangle, this property 
		/// or <see cref="Annotation.Bounds"/> should be set to determine where the text will actually be drawn.
		/// </summary>
		public common.Offsets? TextOffsets
		{ 
			get => _textOffsets; 
			set
			{
				if (_textOffsets == value)
					return;
				_textOffsets = value;
				OnPropertyAffectingAppearanceChanged();
			}
		} 

		/// <summary>
		/// Sets the transparency of this <see cref="FreeTextAnnotation"/>. 
		/// </summary>
		/// <remarks>
		/// The value is from 
		/// 0 (completely transparent) to 1 (completely opaque). The default value is 1. For blending objects 
		/// use <see cref="BlendMode"/> property.
		/// </remarks>
		public new float Opacity
		{
			get => base.Opacity;
			set
			{
				base.Opacity = value;
			}
		}

		/// <summary>
		/// Gets or sets the text justification of this <see cref="FreeTextAnnotation"/>.
		/// </summary>
		public VariableTextJustification Justification 
		{
			get => _justification;
			set 
			{
				if (_justification == value)
					return;
				_justification = value;
				OnPropertyAffectingAppearanceChanged();
			}
		}

		/// <summary>
		/// Gets or sets the color of this <see cref="FreeTextAnnotation"/> used for background fill.
		/// </summary>
		public new Color Color
		{
			get => base.Color;
			set
			{
				base.Color = value;
			}
		}

		public string StyleString 
		{ 
			get => _styleString; 
			set
			{
				if (_styleString == value)
					return;
				_styleString = value;
				OnPropertyAffectingAppearanceChanged();
			}
		} 
		
		/// <summary>
		/// Gets or sets an array of two or three points that specify the starting, possible knee point, and
		/// ending coordinates of the callout line in default user space.
		/// </summary>
		public PointF[] CalloutLine
		{
			get => _calloutLine;
			set
			{
				// The equality check compares references, so assigning the same array again after
				// changing its points does not raise a change notification.
				if (_calloutLine == value)
					return;
				// Null or an empty array removes the callout. Any other length apart from 2 or 3
				// is rejected with an exception.
				if (value == null || value.Length == 0 || value.Length == 2 || value.Length == 3)
				{
					_calloutLine = value;
					OnPropertyAffectingAppearanceChanged();
				}
				else 
					throw new ArgumentException(nameof(CalloutLine));
			}
		}


		/// <summary>
		/// Gets or sets the width of the border in this <see cref="FreeTextAnnotation"/>.
		/// </summary>
		public float LineWidth
		{
			get => Border.Width;
			set { Border.Width = value; }
		}

		/// <summary>
		/// Gets or sets the dash pattern of the border in this <see cref="FreeTextAnnotation"/>. Set is to null to draw
		/// a solid line.
		/// </summary>
		public float[] LineDashPattern
		{
			get => Border.DashPattern;
			set
			{
				Border.DashPattern = value;
				// A null or empty pattern switches the border style back to solid, so that Style
				// and DashPattern do not contradict each other.
				Border.Style = value == null || value.Length == 0 ? BorderStyle.Solid : BorderStyle.Dash;
			}
		}

		/// <summary>
		/// Gets or sets the line ending style of the end of the callout line of this <see cref="FreeTextAnnotation"/>.
		/// </summary>
		public LineEndingStyle LineEndStyle
		{
			get => _lineEndStyle;
			set 
			{
				if (_lineEndStyle == value)
					return;
				_lineEndStyle = value;
				OnPropertyAffectingAppearanceChanged();
			}
		}
	}
}
