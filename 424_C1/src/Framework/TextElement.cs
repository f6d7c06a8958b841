/*
 * A leaf element holding a plain string. Changing Text marks an auto-sized element for
 * re-measuring, or invalidates a visible fixed-size one. GetValue returns the text, and a trailing
 * newline forces a line break after the element.
 */
using System;

namespace C1.Framework
{
	internal class TextElement : ContentElement
	{
		private string			_text;

		//--------------------------------------------------------------------
		public TextElement(Style style, string text)
		{
			this.Style = style;
			Text		= text;
		}
		public TextElement(Style style) : this(style, null)
		{
		}
		public TextElement(string text) : this(null, text)
		{
		}
		public TextElement() : this(null, null)
		{
		}

		//--------------------------------------------------------------------
		#region ** object model

		public string Text
		{
			// A null value reads back as an empty string, so Text is never null.
			get { return _text != null ? _text : string.Empty; }
			set
			{
				if (_text != value)
				{
					_text = value;

					// update size
					if (AutoSize)
					{
						SetDirty();
					}

					// force update
					else if (IsVisible)
					{
						Invalidate();
					}
				}
			}
		}

		#endregion

		//--------------------------------------------------------------------
		#region ** overrides

		public override object GetValue()
		{
			return Text;
		}

		/// <summary>
		/// Text ending in "\n" forces a break after this element; otherwise no break is forced.
		/// </summary>
		public override LineBreak ForceLineBreak
		{
			get 
			{
				// force line break after text ending with \n
				return Text.EndsWith("\n") ? LineBreak.After : LineBreak.None;
			}
		}
		#endregion
	}
}
