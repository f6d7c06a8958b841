/*
 * Edits a table row element's align and valign attributes. ParseSourceNode reads them with the
 * base helpers, and BuildXml writes them back. StateEqual compares both alignments after the base
 * comparison.
 */
using System.Xml;

namespace C1.Win.NormeRel.UICustomization
{
	/// <summary>
	/// Represents the tag attributes common to every row in a table.
	/// </summary>
	public class XHTMLRowItem : XHTMLItemBase
	{
		#region Instance Data

		private VerticalAlignment _verticalAlignment;
		private HorizontalAlignment _horizontalAlignment;
		#endregion

		internal XHTMLRowItem(NormeRel editor)
			: base(editor)
		{ }

		protected override void ParseSourceNode()
		{
			base.ParseSourceNode();
			XmlAttributeCollection attributes = _sourceNode.Attributes;
			ReadHorAlignAttribute(attributes, ref _horizontalAlignment);
			ReadVertAlignAttribute(attributes, ref _verticalAlignment);
		}

		protected override void BuildXml()
		{
			base.BuildXml();
			// A Default alignment asks for the attribute to be removed rather than written, so the
			// row inherits alignment.
			WriteAttribute("align", GetStringValue(HorizontalAlignment), HorizontalAlignment == HorizontalAlignment.Default);
			WriteAttribute("valign", GetStringValue(VerticalAlignment), VerticalAlignment == VerticalAlignment.Default);

		}

		protected override bool StateEqual(XHTMLItemBase item)
		{
			if (!base.StateEqual(item))
				return false;

			XHTMLRowItem rowItem = (XHTMLRowItem)item;
			return this.HorizontalAlignment == rowItem.HorizontalAlignment && this.VerticalAlignment == rowItem.VerticalAlignment;
		}

		public VerticalAlignment VerticalAlignment
		{
			get { return _verticalAlignment; }
			set { _verticalAlignment = value; }
		}

		public HorizontalAlignment HorizontalAlignment
		{
			get { return _horizontalAlignment; }
			set { _horizontalAlignment = value; }
		}
	}
}
