/*
 * Models one paragraph of a text box as a collection of text runs plus indents, spacing, list
 * settings and a style, each with a zero-point or None default. The paragraph sits in a Paragraphs
 * collection whose owner is a Textbox. It creates its own TextRuns and Style, passing itself as
 * their owner. For scripting it reports ParagraphHostBase as its host type and keeps the host it
 * is given. It lists its style, followed by its text runs, as child host owners. ShouldSerialize
 * checks compare each size with its default so that unchanged values are not written.
 */
using System;
using System.Collections.Generic;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using System.ComponentModel;
using System.Reflection;
using C1.FendaRio.Rdl2008.Scripting;
using SmartAssembly.Attributes;
using System.Xml.Serialization;
using System.Drawing.Design;

namespace C1.FendaRio.Rdl2008
{
	[C1ClassSerialization(true)]
	public class Paragraph : ICollectionOwner, IOwnedCollectionItem, IStyleOwner, IScriptHostOwner
	{
		/// <summary>
		/// Assigned through the explicit IOwnedCollectionItem.Owner setter below, and null until
		/// then.
		/// </summary>
		[C1ParentReference]
		private Paragraphs _owner;
		[XmlElement("TextRuns")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private TextRuns _textRuns;
		[XmlElement("LeftIndent")]
		private RdlSize _leftIndent = c_DefLeftIndent;
		[XmlElement("RightIndent")]
		private RdlSize _rightIndent = c_DefRightIndent;
		[XmlElement("HangingIndent")]
		private RdlSize _hangingIndent = c_DefHangingIndent;
		[XmlElement("Style")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private Style _style;
		[XmlElement("ListStyle")]
		[DefaultValue(ListStyle.None)]
		private ListStyle _listStyle = c_DefListStyle;
		[XmlElement("ListLevel")]
		[DefaultValue(0)]
		private int _listLevel = c_DefListLevel;
		[XmlElement("SpaceBefore")]
		private RdlSize _spaceBefore = c_DefSpaceBefore;
		[XmlElement("SpaceAfter")]
		private RdlSize _spaceAfter = c_DefSpaceAfter;
		
		/// <summary>
		/// Set only by IScriptHostOwner.SetHost, so it stays null until a host is supplied.
		/// </summary>
		private ParagraphHostBase _host;


		/// <summary>
		/// The child collection and style are created here with this paragraph as owner, so
		/// TextRuns and Style are never null after construction and AssignFrom can copy into them.
		/// </summary>
		public Paragraph()
		{
			_textRuns = new TextRuns(this);
			_style = new Style(this);
		}


		/// <summary>
		/// Follows the ShouldSerialize naming convention: the Style element is written only when
		/// the style itself reports content to serialize.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeStyle()
		{
			return _style.ShouldSerialize();
		}

		/// <summary>
		/// Each size check compares with != against its shared default of zero points, so only a
		/// changed indent or spacing is written.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeLeftIndent()
		{
			return _leftIndent != c_DefLeftIndent;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeRightIndent()
		{
			return _rightIndent != c_DefRightIndent;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeHangingIndent()
		{
			return _hangingIndent != c_DefHangingIndent;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeSpaceBefore()
		{
			return _spaceBefore != c_DefSpaceBefore;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeSpaceAfter()
		{
			return _spaceAfter != c_DefSpaceAfter;
		}






		/// <summary>
		/// These defaults both initialize the fields and feed the ShouldSerialize checks; ListStyle
		/// and ListLevel carry DefaultValue attributes instead of checks.
		/// </summary>
		private const ListStyle c_DefListStyle = ListStyle.None;
		private const int c_DefListLevel = 0;
		private readonly static RdlSize c_DefLeftIndent = new RdlSize(ReportSizeType.Point, 0);
		private readonly static RdlSize c_DefRightIndent = new RdlSize(ReportSizeType.Point, 0);
		private readonly static RdlSize c_DefHangingIndent = new RdlSize(ReportSizeType.Point, 0);
		private readonly static RdlSize c_DefSpaceBefore = new RdlSize(ReportSizeType.Point, 0);
		private readonly static RdlSize c_DefSpaceAfter = new RdlSize(ReportSizeType.Point, 0);



		internal ParagraphHostBase Host
		{
			get { return _host; }
		}

		/// <summary>
		/// Copies another paragraph's settings but keeps this instance's own TextRuns and Style
		/// objects, filling them through their AssignFrom rather than replacing the references, so
		/// they stay owned by this paragraph; the owner and script host are not copied.
		/// </summary>
		public void AssignFrom(Paragraph source)
		{
			_textRuns.AssignFrom(source._textRuns);
			_leftIndent = source._leftIndent;
			_rightIndent = source._rightIndent;
			_hangingIndent = source._hangingIndent;
			_style.AssignFrom(source._style);
			_listStyle = source._listStyle;
			_listLevel = source._listLevel;
			_spaceBefore = source._spaceBefore;
			_spaceAfter = source._spaceAfter;
		}

		public Paragraphs Owner
		{
			get { return _owner; }
		}

		/// <summary>
		/// Walks up two levels, from paragraph to Paragraphs to Textbox, and throws
		/// NullReferenceException when the paragraph is not yet in a collection.
		/// </summary>
		public Textbox Textbox
		{
			get { return _owner.Owner; }
		}


		public TextRuns TextRuns
		{
			get { return _textRuns; }
		}


		public RdlSize LeftIndent
		{
			get { return _leftIndent; }
			set { _leftIndent = value; }
		}

		public RdlSize RightIndent
		{
			get { return _rightIndent; }
			set { _rightIndent = value; }
		}

		public RdlSize HangingIndent
		{
			get { return _hangingIndent; }
			set { _hangingIndent = value; }
		}

		public Style Style
		{
			get { return _style; }
		}

		public ListStyle ListStyle
		{
			get { return _listStyle; }
			set { _listStyle = value; }
		}

		public int ListLevel
		{
			get { return _listLevel; }
			set { _listLevel = value; }
		}

		public RdlSize SpaceBefore
		{
			get { return _spaceBefore; }
			set { _spaceBefore = value; }
		}

		public RdlSize SpaceAfter
		{
			get { return _spaceAfter; }
			set { _spaceAfter = value; }
		}

		#region ICollectionOwner, IOwnedCollectionItem Members

		/// <summary>
		/// The paragraph owns its TextRuns collection but takes no action on any of its change
		/// notifications.
		/// </summary>
		void ICollectionOwner.OnClear(object sender)
		{
		}

		void ICollectionOwner.OnClearComplete(object sender)
		{
		}

		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}

		/// <summary>
		/// A non-null value that is not a Paragraphs collection makes the cast throw
		/// InvalidCastException.
		/// </summary>
		object IOwnedCollectionItem.Owner
		{
			get { return _owner; }
			set { _owner = (Paragraphs)value; }
		}
		#endregion

		#region IScriptHostOwner Members

		Type IScriptHostOwner.HostType
		{
			get { return typeof(ParagraphHostBase); }
		}

		/// <summary>
		/// A host not derived from ParagraphHostBase throws InvalidCastException here, while null
		/// is stored as is.
		/// </summary>
		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			_host = (ParagraphHostBase)host;
		}


		/// <summary>
		/// Builds an array with the style first, then each text run in collection order; with three
		/// runs the array holds four entries: style, run 0, run 1, run 2, and an empty TextRuns
		/// yields only the style.
		/// </summary>
		IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			int n = 1;
			n += _textRuns.Count;
			IScriptHostOwner[] children = new IScriptHostOwner[n];
			children[0] = _style;
			for (int i = 0; i < _textRuns.Count; i++)
			{
				children[i + 1] = _textRuns[i];
			}
			return children;

		}

		#endregion

		#region IStyleOwner Members

		/// <summary>
		/// Default colors this paragraph supplies as owner of its Style: black for border and text,
		/// and transparent for the background and gradient end.
		/// </summary>
		RdlColor IStyleOwner.DefBorderColor
		{
			get { return RdlColor.Predefined.Black; }
		}

		RdlColor IStyleOwner.DefColor
		{
			get { return RdlColor.Predefined.Black; }
		}

		RdlColor IStyleOwner.DefBackgroundColor
		{
			get { return RdlColor.Predefined.Transparent; }
		}

		RdlColor IStyleOwner.DefBackgroundGradientEndColor
		{
			get { return RdlColor.Predefined.Transparent; }
		}

		#endregion
	}
}
