/*
 * Describes a marker drawn over HTML elements that match a tag name, a class name or both. It
 * holds the pen, brush and font to draw with, falling back to shared defaults when unset, plus
 * where the marker sits and whether it shows fixed text or the tag name. RequiredDrawMarker
 * decides whether an element matches, and OutputText gives the label for the opening or closing
 * side. CSSRule builds a margin rule sized by Width. The instance disposes the pen, brush and font
 * it was given.
 */
using System;
using System.Drawing;
using System.Xml.XPath;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>This is  class allow define text info to draw over HTMLElement.</summary>
	internal class MarkerInfo : IDisposable
	{
		private string _tagName;
		private string _className;
		private Pen _border;
		private Brush _background;
		private Font _textFont;
		private MarkerPlacement _placement;
		private string _text;

		/// <summary>
		/// The shorter constructors use StaticText output and Both placement, and leave the drawing
		/// resources null so the getters return the defaults.
		/// </summary>
		public MarkerInfo(string tagName, string className, string staticText)
			: this(tagName, className, staticText,
				(Pen)null, (Brush)null, (Font)null, MarkerPlacement.Both, OutputKind.StaticText)
		{
		}

		public MarkerInfo(string tagName, string className, string staticText,
			Pen border, Brush background)
			: this(tagName, className, staticText,
				border, background, (Font)null, MarkerPlacement.Both, OutputKind.StaticText)
		{
		}
		
		/// <summary>
		/// Every constructor chains to the full one, which overwrites this initial value.
		/// </summary>
		private OutputKind _outputKind = OutputKind.TagName;
		
		public MarkerInfo(string tagName, string className, string staticText,
			Pen border, Brush background, Font textFont, MarkerPlacement placement, OutputKind outputKind)
		{
			_tagName = tagName;
			_className = className;
			_text = staticText;
			_border = border;
			_background = background;
			_textFont = textFont;
			_placement = placement;
			_outputKind = outputKind;

			// At least one selector part is required, because RequiredDrawMarker and CSSRule match
			// on whichever part is set.
			if (string.IsNullOrEmpty(_tagName) && string.IsNullOrEmpty(_className))
				throw new ArgumentOutOfRangeException("tagName and classValue can't be both empty.");
		}

		public string TagName
		{
			get { return _tagName; }
			set { _tagName = value; }
		}

		public string ClassName
		{
			get { return _className; }
			set { _className = value; }
		}

		public Pen Border
		{
			get { return _border ?? DefaultBorder; }
			// Replacing the pen disposes the one held before. Assigning the same instance does
			// nothing, and null makes the getter fall back to DefaultBorder. Background and
			// TextFont follow the same rule.
			set
			{
				if (_border != value)
				{
					if (_border != null)
						_border.Dispose();

					_border = value;
				}
			}
		}

		public Brush Background
		{
			get { return _background ?? DefaultBackground; }
			set
			{
				if (_background != value)
				{
					if (_background != null)
						_background.Dispose();

					_background = value;
				}
			}
		}

		public Font TextFont
		{
			get { return _textFont ?? DefaultTextFont; }
			set
			{
				if (_textFont != value)
				{
					if (_textFont != null)
						_textFont.Dispose();

					_textFont = value;
				}
			}
		}

		public MarkerPlacement Placement
		{
			get { return _placement; }
			set { _placement = value; }
		}

		public OutputKind KindOutput
		{
			get { return _outputKind;}
			set { _outputKind = value; }
		}

		public string Text
		{
			get { return _text;  }
			set { _text = value; }
		}

		private int _width;

		/// <summary>
		/// Set by callers and read in this class only by CSSRule.
		/// </summary>
		internal int Width
		{
			get { return _width; }
			set { _width = value; }
		}

		internal string CSSRule
		{
			get
			{
				string strRes;

				// The selector is the tag alone, the class alone with a leading dot, or tag.class,
				// each preceded by a space.
				if (string.IsNullOrEmpty(ClassName))
					strRes = string.Format(" {0}", TagName);
				else if (string.IsNullOrEmpty(TagName))
					strRes = string.Format(" .{0}", ClassName);
				else
					strRes = string.Format(" {0}.{1}", TagName, ClassName);

				// Doubled braces become literal braces after the final Format, where {0} becomes
				// Width. For tag p, class note, Before and Width 20 the result is " p.note
				// {margin-left:20;}". Any other placement throws.
				if (Placement == MarkerPlacement.Before)
					strRes += " {{margin-left:{0};}}";
				else if (Placement == MarkerPlacement.After)
					strRes += " {{margin-right:{0};}}";
				else if (Placement == MarkerPlacement.Both)
					strRes += " {{margin-left:{0}; margin-right:{0};}}";
				else
					throw new ArgumentOutOfRangeException(Placement.ToString());
				
				return string.Format(strRes, Width);

			}
		}

		//-------------------------------------------------------------------------
		internal bool RequiredDrawMarker(string elementTagName, string elementClassName)
		{
			// Matching ignores case and uses the same parts as CSSRule. A null element argument
			// never equals a set part.
			if (string.IsNullOrEmpty(ClassName))
				return string.Compare(elementTagName, TagName, true) == 0;

			if (string.IsNullOrEmpty(TagName))
				return string.Compare(elementClassName, ClassName, true) == 0;

			return string.Compare(elementTagName, TagName, true) == 0 &&
				string.Compare(elementClassName, ClassName, true) == 0;
		}

		/// <summary>
		/// The closing side gets the stored tag name with a slash in front, e.g. "div" and "/div".
		/// Any other output kind throws.
		/// </summary>
		internal string OutputText(bool beforeTag)
		{
			if (_outputKind == OutputKind.StaticText)
			{
				return _text;
			}
			else if (_outputKind == OutputKind.TagName)
			{
				if (beforeTag)
				{
					return _tagName;
				}
				else
				{
					return "/" + _tagName;
				}
			}
			else
				throw new Exception(_outputKind.ToString());
		}
		
		/// <summary>
		/// Unlike the overload above, the tag name comes from the element itself, lower-cased, so
		/// it is filled in even when the marker matched by class only.
		/// </summary>
		internal string OutputText(bool beforeTag, IHTMLElement element)
		{
			if (_outputKind == OutputKind.StaticText)
			{
				return _text;
			}
			else if (_outputKind == OutputKind.TagName)
			{
				if (beforeTag)
				{
					return element.tagName.ToLowerInvariant();
				}
				else
				{
					return "/" + element.tagName.ToLowerInvariant();
				}
			}
			else
				throw new Exception(_outputKind.ToString());
		}

		#region IDisposable Members

		/// <summary>
		/// Only resources assigned to this instance are disposed. The fields stay null while
		/// defaults are in use, so the static defaults are untouched.
		/// </summary>
		public void Dispose()
		{
			if (_border != null)
				_border.Dispose();

			if (_textFont != null)
				_textFont.Dispose();

			if (_background != null)
				_background.Dispose();
		}

		/// <summary>
		/// Shared fallbacks returned by the property getters when no resource was set.
		/// </summary>
		private static Pen DefaultBorder = Pens.Black;
		private static Brush DefaultBackground = Brushes.LightGreen;
		private static Font DefaultTextFont = new Font(FontFamily.GenericSerif, 12f);

		#endregion

		public enum MarkerPlacement
		{
			Both = 0,
			Before = 1,
			After = 2
		};
		
		public enum OutputKind
		{
			StaticText = 0,
			TagName = 1
		};
	}
}
