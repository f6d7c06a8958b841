/*
 * Represents a cell comment as a text-box shape with the comment anchor, plus its own border flag,
 * parent shape link and list of BIFF run records. Every constructor ends in Initialize, which sets
 * the shadow and fill colours and turns AutoSize on after the base class has set its text
 * defaults. On parsing, the base classes take their keys first and this class reads its keys from
 * what is left; on writing, this class adds its fixed values before passing the dictionary down.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace C1.ZenraFen
{
	internal class CommentShape : ShapeTextBase
	{
		private bool hasBorder;

		private Shape parentShape;

		private List<BiffRecord> runs;

		public CommentShape(string text, int x, int y) : this(text, x, y, -1, -1)
		{
		}

		public CommentShape(string text, int x, int y, int width, int height)
		{
			this.runs = new List<BiffRecord>();
			this.SetBounds(new Rectangle(x, y, width, height));
			this.Text = text;
			this.Initialize();
		}

		public CommentShape(string text, Rectangle bounds) : this(text, bounds.X, bounds.Y, bounds.Width, bounds.Height)
		{
		}

		public CommentShape(string text) : this(text, 0, 0, -1, -1)
		{
		}

		internal CommentShape(Worksheet sheet, string text) : base(sheet)
		{
			this.runs = new List<BiffRecord>();
			this.Text = text;
			this.Initialize();
		}

		private void Initialize()
		{
			this.SetShadowColor(Color.Black);
			this.SetFillColor(SystemColors.Info);
			this.SetFillBackColor(SystemColors.Info);
			this.AutoSize = true;
			this.HasBorder = false;
		}

		public override bool HasNoProperties
		{
			get
			{
				// Text maps null to empty, so a comment whose text was never set counts as having
				// no properties.
				return string.IsNullOrEmpty(this.Text);
			}
		}

		public bool HasBorder
		{
			get
			{
				return this.hasBorder;
			}
			set
			{
				this.hasBorder = value;
			}
		}

		internal override ShapeType ShapeKind
		{
			get
			{
				return ShapeType.TextBox;
			}
		}

		internal override AnchorType Anchor
		{
			get
			{
				return AnchorType.Comment;
			}
		}

		internal override bool HasTextBody
		{
			get
			{
				return true;
			}
		}

		internal List<BiffRecord> Runs
		{
			get
			{
				return this.runs;
			}
		}

		internal Shape ParentShape
		{
			get
			{
				return this.parentShape;
			}
			set
			{
				this.parentShape = value;
			}
		}

		protected internal override IDictionary ParseProperties(IDictionary properties)
		{
			Dictionary<ushort, int> tags = new Dictionary<ushort, int>();
			properties = base.ParseProperties(properties);
			foreach (ushort key in properties.Keys)
			{
				int num = (int)properties[key];
				// Masking with 16383 keeps the low 14 bits, so a key with either top bit set lands
				// in the same case; leftovers keep their original key.
				switch (key & 16383)
				{
					case 513:
					{
						this.SetShadowColor(Color.FromArgb(num));
						break;
					}
					case 959:
					{
						// WriteProperties always writes 131074 for this key, so a shape written by
						// this class parses back with HasBorder false.
						this.HasBorder = num != 131074;
						break;
					}
					case 344:
					{
						// Keys 344 and 575 are consumed so they are not returned among the
						// leftovers.
						break;
					}
					case 575:
					{
						break;
					}
					default:
					{
						tags.Add(key, num);
						break;
					}
				}
			}
			return tags;
		}

		protected internal override void WriteProperties(IDictionary properties)
		{
			properties.Add((ushort)959, 131074);
			properties.Add((ushort)575, 196611);
			// Only the low 24 bits of the ARGB value are written.
			properties.Add((ushort)513, this.ShadowColor.ToArgb() & 16777215);
			properties.Add((ushort)344, 0);
			base.WriteProperties(properties);
		}
	}
}
