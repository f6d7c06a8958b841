/*
 * Abstract base for drawels that render text, holding split, alignment, word-wrap and page-tag
 * settings. Each setting has a public property hidden from designer serialization and a short,
 * editor-hidden twin over the same field, and only the twin carries the XML serialization
 * attributes. Subclasses supply Text and can react to tag changes through OnSetTag.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace C1.C1PrintDocument.DocEngine.Src
{
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public abstract class DrawelBaseText : Drawel
	{
		#region ** ctor
		public DrawelBaseText()
			: base("baseText")
		{}

		public DrawelBaseText(string name)
			: base(name)
		{}
		#endregion

		#region properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract string Text
		{
			get;
			set;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanSplit
		{
			get
			{
				return(canSplit);
			}

			set
			{
				canSplit = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute][DefaultValue(true)]	public	bool	ts	{get{return(canSplit);} set{canSplit = value;}}	// can split

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Names.HorzTextAlignment	HAlign
		{
			get
			{
				return(hAlign);
			}
			set
			{
				hAlign = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute][DefaultValue(Names.HorzTextAlignment.left)]	public	Names.HorzTextAlignment	th	{get{return(hAlign);} set{hAlign = value;}}	// horz align

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Names.VertTextAlignment	VAlign
		{
			get
			{
				return(vAlign);
			}
			set
			{
				vAlign = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute][DefaultValue(Names.VertTextAlignment.top)]	public	Names.VertTextAlignment	tv	{get{return(vAlign);} set{vAlign = value;}}	// vert align

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool WordWrap
		{
			get
			{
				return(wordWrap);
			}
			set
			{
				wordWrap = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute][DefaultValue(true)]	public	bool	tw	{get{return(wordWrap);} set{wordWrap = value;}}	// word wrap
		#endregion

		#region tags
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string TagPageNo
		{
			get
			{
				return(pageNoTag);
			}
			set
			{
				pageNoTag = value;
				// Called after the field is stored, so an override reads the new tag value.
				OnSetTag();
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute]						public	string	gn	{get{return(TagPageNo);} set{TagPageNo = value;}}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string TagTotalPages
		{
			get
			{
				return(totalPagesTag);
			}
			set
			{
				totalPagesTag = value;
				OnSetTag();
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute]						public	string	gt	{get{return(TagTotalPages);} set{TagTotalPages = value;}}

		/// <summary>
		/// Empty by default; overrides run on every assignment to either tag, including assigning
		/// the same value again.
		/// </summary>
		protected virtual void OnSetTag()
		{
		}
		#endregion

		#region internal data
		private bool					canSplit	= true;
		private Names.HorzTextAlignment	hAlign		= Names.HorzTextAlignment.left;
		private Names.VertTextAlignment	vAlign		= Names.VertTextAlignment.top;
		private bool					wordWrap	= true;
		private string					pageNoTag	= null;
		private string					totalPagesTag = null;
		#endregion

		#region private rendering
		/// <summary>
		/// Text must not be null here, since Length is read directly; an empty string counts as no
		/// own content.
		/// </summary>
		protected override bool	HasSelfContent	{get{return(Text.Length > 0);}}
		#endregion
	}
}
