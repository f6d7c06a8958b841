/*
 * Holds one outline level and its text, each exposed both as a designer-hidden property and as a
 * short XML attribute (l, t) over the same field.
 */
using System.ComponentModel;
using System.Drawing.Design;

using System.Xml.Serialization;

using C1.C1PrintDocument.DocEngine.Src;
using C1.C1PrintDocument.DocEngine.Render;

namespace C1.C1PrintDocument.DocEngine.Src
{
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class OutlineInfo
	{
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Level
		{
			get
			{
				return(level);
			}
			set
			{
				level = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute()][DefaultValue(0)]	public	int		l	{get{return(level);} set{level = value;}}		// level

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Text
		{
			get
			{
				return(text);
			}
			set
			{
				text = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[XmlAttribute][DefaultValue("")]	public	string	t	{get{return(text);} set{text = value;}}		// text

		private int		level	= 0;
		private	string	text	= null;

		public OutlineInfo()
		{}

		/// <summary>
		/// Stores both values as given, with no range check on level and null text accepted.
		/// </summary>
		public OutlineInfo(int level, string text)
		{
			this.level	= level;
			this.text	= text;
		}
	}
}
