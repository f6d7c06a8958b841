/*
 * Holds the text and character formatting shared by text-bearing shapes and moves it between
 * numeric property dictionaries, a binary text record and copies on another sheet. Initialize sets
 * the defaults: indent 2, font size 1, wrapped, left and top alignment. ParseProperties and
 * WriteProperties form a chain in which each layer hands the dictionary to its base and keeps or
 * adds the keys it knows. ReadFrom reads the alignment flags, text and run table from a BiffReader
 * and stores the text produced by RtfParser.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using C1.ZenraFen.Tokens;

namespace C1.ZenraFen
{
	internal abstract class ShapeTextBase : Shape
	{
		private string text;

		private int formulaSize;

		private Stack<FormulaToken> formulaTokens;

		private byte? formulaFlags;

		private TextOrientation orientation;

		private HorizontalAlignment3 horizontalAlignment;

		private VerticalAlignment verticalAlignment;

		private bool wrapped;

		private bool bold;

		private float fontSize;

		private int colorIndex;

		private int indent;

		private bool autoSize;

		private int underline;

		private int scriptOffset;

		private int fontIndex;

		private int spacing;

		internal ShapeTextBase()
		{
			this.Initialize();
		}

		internal ShapeTextBase(Worksheet sheet)
			: base(sheet)
		{
			this.Initialize();
		}

		private void Initialize()
		{
			this.Indent = 2;
			this.FontSize = 1f;
			this.Wrapped = true;
			this.HorizontalAlignment = HorizontalAlignment3.Left;
			this.VerticalAlignment = VerticalAlignment.Top;
		}

		internal override Shape CopyToSheet(Worksheet sheet)
		{
			ShapeTextBase copy = (ShapeTextBase)base.CopyToSheet(sheet);
			// Formula state is copied only when there are tokens and the target sheet has a book;
			// otherwise the copy keeps whatever base.CopyToSheet gave it.
			if (this.formulaTokens != null && this.formulaTokens.Count > 0 && sheet != null && sheet.Book != null)
			{
				copy.formulaSize = this.formulaSize;
				copy.formulaTokens = new Stack<FormulaToken>();
				// ToArray lists the stack from top to bottom, so pushing from the last item keeps
				// the copy in the same order as the source.
				FormulaToken[] array = this.formulaTokens.ToArray();
				for (int i = array.Length - 1; i >= 0; i--)
				{
					FormulaToken token = array[i];
					// The copy holds the tokens returned by a for the target book.
					copy.formulaTokens.Push(token.a(sheet.Book));
				}
				copy.formulaFlags = this.formulaFlags;
			}
			return copy;
		}

		public string Text
		{
			get
			{
				if (this.text == null)
				{
					return string.Empty;
				}
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		public TextOrientation Orientation
		{
			get
			{
				return this.orientation;
			}
			set
			{
				this.orientation = value;
			}
		}

		public HorizontalAlignment3 HorizontalAlignment
		{
			get
			{
				return this.horizontalAlignment;
			}
			set
			{
				this.horizontalAlignment = value;
			}
		}

		public VerticalAlignment VerticalAlignment
		{
			get
			{
				return this.verticalAlignment;
			}
			set
			{
				this.verticalAlignment = value;
			}
		}

		public bool Wrapped
		{
			get
			{
				return this.wrapped;
			}
			set
			{
				this.wrapped = value;
			}
		}

		public bool Bold
		{
			get
			{
				return this.bold;
			}
			set
			{
				this.bold = value;
			}
		}

		public float FontSize
		{
			get
			{
				return this.fontSize;
			}
			set
			{
				this.fontSize = value;
			}
		}

		public int ColorIndex
		{
			get
			{
				return this.colorIndex;
			}
			set
			{
				this.colorIndex = value;
			}
		}

		public int Indent
		{
			get
			{
				return this.indent;
			}
			set
			{
				this.indent = value;
			}
		}

		public bool AutoSize
		{
			get
			{
				return this.autoSize;
			}
			set
			{
				this.autoSize = value;
			}
		}

		public int Underline
		{
			get
			{
				return this.underline;
			}
			set
			{
				this.underline = value;
			}
		}

		public int ScriptOffset
		{
			get
			{
				return this.scriptOffset;
			}
			set
			{
				this.scriptOffset = value;
			}
		}

		public int FontIndex
		{
			get
			{
				return this.fontIndex;
			}
			set
			{
				this.fontIndex = value;
			}
		}

		public int Spacing
		{
			get
			{
				return this.spacing;
			}
			set
			{
				this.spacing = value;
			}
		}

		protected internal override IDictionary ParseProperties(IDictionary properties)
		{
			Dictionary<ushort, int> tags = new Dictionary<ushort, int>();
			properties = base.ParseProperties(properties);
			foreach (ushort key in properties.Keys)
			{
				int num = (int)properties[key];
				// After the base class has taken its keys, the low 14 bits of each remaining key
				// select a text property; unknown keys are returned for a subclass to read.
				switch (key & 16383)
				{
					case 128:
					{
						this.ColorIndex = num;
						break;
					}
					case 130:
					{
						this.FontIndex = num;
						break;
					}
					case 132:
					{
						this.Spacing = num;
						break;
					}
					case 129:
					{
						this.Underline = num;
						break;
					}
					case 131:
					{
						this.ScriptOffset = num;
						break;
					}
					case 133:
					{
						this.Bold = num != 0;
						break;
					}
					case 134:
					{
						// The value is 16.16 fixed point: 131072 reads as 2.0 and 98304 as 1.5.
						this.FontSize = (float)num / 65536f;
						break;
					}
					case 139:
					{
						this.Indent = num;
						break;
					}
					case 191:
					{
						// Only the exact value 524296 counts as auto-size; any other value,
						// including the 524288 written for false, clears it.
						this.AutoSize = num == 524296;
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
			// Key 191 is always written; the keys below are written only when their values are
			// positive, true or not 1.
			properties.Add((ushort)191, (this.AutoSize ? 524296 : 524288));
			if (this.ColorIndex > 0)
			{
				properties.Add((ushort)128, this.ColorIndex);
			}
			if (this.FontIndex > 0)
			{
				properties.Add((ushort)130, this.FontIndex);
			}
			if (this.Spacing > 0)
			{
				properties.Add((ushort)132, this.Spacing);
			}
			if (this.Underline > 0)
			{
				properties.Add((ushort)129, this.Underline);
			}
			if (this.ScriptOffset > 0)
			{
				properties.Add((ushort)131, this.ScriptOffset);
			}
			if (this.Bold)
			{
				properties.Add((ushort)133, 1);
			}
			if (this.FontSize != 1f)
			{
				// The cast truncates toward zero, so a size of 1.5 writes 98304 and 2.00001 writes
				// 131072.
				properties.Add((ushort)134, (int)(this.FontSize * 65536f));
			}
			if (this.Indent > 0)
			{
				properties.Add((ushort)139, this.Indent);
			}
			base.WriteProperties(properties);
		}

		internal void ReadFrom(BiffReader reader)
		{
			ushort num = reader.ReadUInt16();
			// Bits 1 to 3 give the horizontal alignment, bits 4 to 6 the vertical one and bit 9
			// the wrap flag; for 534 these are 3, 1 and true.
			this.HorizontalAlignment = (HorizontalAlignment3)((num & 14) >> 1);
			this.VerticalAlignment = (VerticalAlignment)((num & 112) >> 4);
			this.Wrapped = (num & 512) != 0;
			this.Orientation = (TextOrientation)reader.ReadUInt16();
			reader.ReadUInt16();
			reader.ReadUInt16();
			reader.ReadUInt16();
			// num1 is the text length given to ReadStringOfLength and num2 the byte length of the
			// run table after the text.
			int num1 = reader.ReadUInt16();
			int num2 = reader.ReadUInt16();
			reader.ReadInt32();
			string str = (num1 > 0 ? reader.ReadStringOfLength(num1) : string.Empty);
			RtfParser parser = new RtfParser(this.Workbook);
			if (num2 > 0)
			{
				// Each run takes 8 bytes, two 16-bit values and a skipped 32-bit one, so a length
				// not divisible by 8 is rejected; 24 bytes gives 3 runs.
				if (num2 % 8 != 0)
				{
					throw new FormatException(string.Format(Strings.BadFormatRunDataLenFmt, num2));
				}
				int num3 = num2 / 8;
				for (int i = 0; i < num3; i++)
				{
					int num4 = reader.ReadUInt16();
					int num5 = reader.ReadUInt16();
					reader.ReadInt32();
					parser.FontIndexes.Add(num4, num5);
				}
			}
			parser.PlainText = str;
			// The stored text is the parser's RtfText, built from the plain string and the font
			// indexes, not the raw string.
			this.text = parser.RtfText;
		}
	}
}
