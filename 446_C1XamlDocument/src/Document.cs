/*
 * Defines the pieces a paragraph is built from: plain text runs, value runs that turn a value and
 * format string into their text, and inline containers that hold a whole render object. Each piece
 * can carry a tooltip and hyperlink, reports its text length, and copies itself through the
 * CreateSame/AssignFrom pair. Also defines the paragraph's typed piece collection, sections with
 * their own page layouts, and a typed section collection.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.Foundation;
using C1.Xaml;
using System.ComponentModel;

namespace C1.Xaml.Document
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class RenderParagraphObject : DocumentObject
	{
		private string _toolTip;
		private C1Hyperlink _hyperlink;

		protected internal abstract int TextContentLength { get; }

		protected internal abstract string TextContent { get; }

		/// <summary>
		/// Copies only the tooltip and hyperlink. The hyperlink is cloned so the source and the
		/// copy can change their links separately.
		/// </summary>
		public override void AssignFrom(object source)
		{
			var src = source as RenderParagraphObject;
			if (src != null)
			{
				_toolTip = src._toolTip;
				_hyperlink = src._hyperlink == null ? null : src._hyperlink.Clone();
			}
		}

		public C1Hyperlink Hyperlink
		{
			get { return _hyperlink; }
			set { _hyperlink = value; }
		}

		public string ToolTip
		{
			get { return _toolTip; }
			set { _toolTip = value; }
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderParagraphText : RenderParagraphObject
	{
		private string _text;

		/// <summary>
		/// A null text counts as length 0, so empty and unset runs measure the same.
		/// </summary>
		protected internal override int TextContentLength
		{
			get { return _text != null ? _text.Length : 0; }
		}

		protected internal override string TextContent
		{
			get { return _text; }
		}

		public override object CreateSame()
		{
			return new RenderParagraphText();
		}

		/// <summary>
		/// The base call copies the tooltip and hyperlink, and this override adds the text.
		/// </summary>
		public override void AssignFrom(object source)
		{
			base.AssignFrom(source);
			var src = source as RenderParagraphText;
			if (src != null)
			{
				_text = src._text;
			}
		}

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderParagraphValue : RenderParagraphText
	{
		private object _value;
		private string _format;
		private FormatSyntax _formatSyntax;

		/// <summary>
		/// Rebuilds Text from the current format, the style's culture and the value, so Text always
		/// follows the last Value or Format change.
		/// </summary>
		private void UpdateText()
		{
			Text = Utils.FormatValueTalleRen(_format, Style.Culture, _value);
		}

		/// <summary>
		/// Gets or sets what a later pass needs to know about the value (the report engine's page numbering tags
		/// of a value that shows page numbers).
		/// </summary>
		public SpecialInfo SpecialInfo { get; set; }

		/// <summary>
		/// Stores a text computed elsewhere without formatting it again, so Text can differ from
		/// what UpdateText would produce until Value or Format is set.
		/// </summary>
		internal void SetValue(object value, string text, string format)
		{
			_value = value;
			Text = text;
			_format = format;
		}

		public override object CreateSame()
		{
			return new RenderParagraphValue();
		}

		/// <summary>
		/// The displayed text itself is copied by RenderParagraphText.AssignFrom, so the copy keeps
		/// the source's text without reformatting it.
		/// </summary>
		public override void AssignFrom(object source)
		{
			base.AssignFrom(source);
			var src = source as RenderParagraphValue;
			if (src != null)
			{
				_value = src._value;
				_format = src._format;
				_formatSyntax = src._formatSyntax;
			}
		}

		public object Value
		{
			get { return _value; }
			set
			{
				_value = value;
				UpdateText();
			}
		}

		public string Format
		{
			get { return _format; }
			set { _format = value; UpdateText(); }
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderParagraphInlineContainer : RenderParagraphObject, IRenderObjectOwner, IDocumentObjectOwner
	{
		private RenderObject _content;

		/// <summary>
		/// An inline container counts as one character of text, and TextContent returns a matching
		/// one-character string.
		/// </summary>
		protected internal override int TextContentLength
		{
			get { return 1; }
		}

		protected internal override string TextContent
		{
			get { return "A"; }
		}

		public override object CreateSame()
		{
			return new RenderParagraphInlineContainer();
		}

		public override void AssignFrom(object source)
		{
			base.AssignFrom(source);
			var src = source as RenderParagraphInlineContainer;
			if (src != null)
			{
				// ToolTip and Hyperlink are copied by base.AssignFrom; the content is deep-cloned and
				// assigned through Content so the clone gets this object as owner.
				Content = src._content == null ? null : (RenderObject)src._content.Clone();
			}
		}

		public RenderObject Content
		{
			get
			{
				return _content;
			}
			set
			{
				// Setting the same object again does nothing, so its owner is not cleared and then
				// set back.
				if (_content == value)
					return;
				// The old content is detached before the new one takes this object as owner.
				if (_content != null)
					_content.Owner = null;
				_content = value;
				if (_content != null)
					_content.Owner = this;
			}
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderParagraphObjectCollection : DocumentObjectCollection<RenderParagraphObject>
	{
		/// <summary>
		/// Only a RenderParagraph or null is accepted as owner, and anything else throws
		/// ArgumentException.
		/// </summary>
		protected override void SetOwner(object value)
		{
			if (value != null && !(value is RenderParagraph))
				throw new ArgumentException();
			base.SetOwner(value);
		}

		public new RenderParagraph Owner
		{
			get { return (RenderParagraph)base.Owner; }
			internal set { base.Owner = value; }
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderSection : RenderContainer
	{
		private PageLayouts _pageLayouts;

		protected override void Init()
		{
			// The section owns its page layouts, and they are created before base initialization
			// runs.
			_pageLayouts = new PageLayouts() { Owner = this };
			base.Init();
		}

		public override object CreateSame()
		{
			return new RenderSection();
		}

		public override void AssignFrom(object source)
		{
			base.AssignFrom(source);
			var src = source as RenderSection;
			if (src != null)
			{
				// A source without page layouts detaches and drops this section's layouts.
				// Otherwise its layouts are copied into this section's existing object.
				if (src._pageLayouts == null)
				{
					if (_pageLayouts != null)
						_pageLayouts.Owner = null;
					_pageLayouts = null;
				}
				else
					PageLayouts.AssignFrom(src.PageLayouts);
			}
		}

		/// <summary>
		/// Ordinary children are searched first. Only when none matches are the page layouts
		/// searched, and null is returned if neither has the name.
		/// </summary>
		public override RenderObject FindChildObject(string name)
		{
			RenderObject ret = base.FindChildObject(name);
			if (ret != null)
				return ret;
			if (_pageLayouts == null)
				return null;
			return _pageLayouts.FindRenderObject(name);
		}

		public PageLayouts PageLayouts
		{
			get
			{
				return _pageLayouts;
			}
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderSectionCollection : RenderObjectCollection
	{
		/// <summary>
		/// The indexers cast to RenderSection, so reading an item that is not a section throws
		/// InvalidCastException. The name indexer is read-only.
		/// </summary>
		public new RenderSection this[int index]
		{
			get { return (RenderSection)base[index]; }
			set { base[index] = value; }
		}

		public new RenderSection this[string name]
		{
			get { return (RenderSection)base[name]; }
		}
	}
}
