/*
 * Models a cell comment as a hidden text box whose fill and text use the system info color. Every
 * constructor chain ends in Init. ParseProperties lets the base shape consume its ids first, then
 * reads shadow color and visibility from the leftovers and returns what is still unknown.
 * CreateProperties adds the comment's fixed values before the base ones.
 */
using System.Collections;
using System.Drawing;
using System.Collections.Generic;

namespace C1.ZenraFen
{
	#region XLCommentShape

	public class XLCommentShape : XLTextShape
	{
		List<OpaqueRecord> _records = new List<OpaqueRecord>();
		public XLCommentShape(string text, int x, int y)
			: this(text, x, y, -1, -1)
		{
		}
		public XLCommentShape(string text, int x, int y, int width, int height)
		{
			// A width or height of -1 puts the end corner before the start, so (0,0,-1,-1) reads
			// back as a 1 by 1 rectangle at (-1,-1).
			Rectangle = new Rectangle(x, y, width, height);
			Text = text;
			Init();
		}
		public XLCommentShape(string text, Rectangle rc)
			: this(text, rc.X, rc.Y, rc.Width, rc.Height)
		{
		}
		public XLCommentShape(string text)
			: this(text, 0, 0, -1, -1)
		{
		}

		/// <summary>
		/// No rectangle is set here, so both corners keep their defaults.
		/// </summary>
		internal XLCommentShape(XLSheet sheet, string text)
			: base(sheet)
		{
			Text = text;
			Init();
		}
		void Init()
		{
			ShadowColor = Color.Black;
			ForeColor = SystemColors.Info;
			FillColor = SystemColors.Info;
			TextToFit = true;
			Visible = false;
		}

		public override bool IsEmpty
		{
			get { return string.IsNullOrEmpty(Text); }
		}

		/// <summary>
		/// Gets or sets a value whether the comment should be visible or hidden. The default is hidden.
		/// </summary>
		public bool Visible { get; set; }
		internal override ShapeType ShapeType
		{
			get { return ShapeType.TextBox; }
		}
		internal override AnchorType AnchorType
		{
			get { return AnchorType.Comment; }
		}

		internal override bool IsClientTextbox { get { return true; } }

		internal List<OpaqueRecord> Records
		{
			get { return _records; }
		}

		internal XLShape BaseShape
		{
			get;
			set;
		}

		protected internal override IDictionary ParseProperties(IDictionary properties)
		{
			var unknown = new Dictionary<ushort, int>();
			properties = base.ParseProperties(properties);
			foreach (ushort id in properties.Keys)
			{
				var value = (int)properties[id];
				switch (id & 0x3FFF)
				{
					case 513:
						ShadowColor = Color.FromArgb(value);
						break;
					case 959:
						// Only the exact value 0x20002 means hidden; any other value reads as
						// visible.
						Visible = (value != 0x20002);
						break;
					// Ids 344 and 575 are dropped on read because CreateProperties always writes
					// fixed values for them.
					case 344:
					case 575:
						break;
					default:
						unknown.Add(id, value);
						break;
				}
			}
			return unknown;
		}
		protected internal override void CreateProperties(IDictionary properties)
		{
			// Visibility is written as 0x20002 when hidden, and with the hidden bit cleared when Visible.
			properties.Add((ushort)959, Visible ? 0x20000 : 0x20002);
			properties.Add((ushort)575, 0x30003);
			// Only the RGB bits are written, so reading it back gives alpha 0.
			properties.Add((ushort)513, ShadowColor.ToArgb() & 0xffffff);
			properties.Add((ushort)344, 0);
			// A key the base also adds makes Add throw.
			base.CreateProperties(properties);
		}
	}
	#endregion
}
