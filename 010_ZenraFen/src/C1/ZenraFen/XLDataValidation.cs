/*
 * Holds one cell data-validation rule for a workbook: its type, comparison operator, flags, prompt
 * and error texts, up to two formula operands and the cell ranges it covers. A rule is filled in
 * one of two ways. Through the public properties, formula text is parsed against Book in R1C1
 * mode. Through Read, a BIFF DV record supplies formula bytes that go through the private
 * ImportFormula. Write emits the same DV layout that Read consumes, so flags, strings, formulas
 * and ranges round-trip in the same order.
 */
using System.Collections.Generic;
using System;

namespace C1.ZenraFen
{
	public class XLDataValidation
	{
		/// <summary>
		/// These are the parsed operands behind FirstFormula and SecondFormula. Null means no
		/// operand, which the getters report as an empty string and Write as a zero-length formula.
		/// </summary>
		private CellFormula fmlaFirstParsed;
		private CellFormula fmlaSecondParsed;

		/// <summary>
		/// Ranges is created with this rule as owner before Book is checked, so a null book throws
		/// ArgumentNullException from the constructor.
		/// </summary>
		public XLDataValidation(C1XLBook book) {
			Ranges = new XLDataValidationRangeCollection(this);
			this.ValidationType = XLValidationType.None;
			this.Operator = XLComparisonOperator.NoComparision;
			Book = book ?? throw new ArgumentNullException("book");
		}

		public C1XLBook Book { get; private set; }

		/// <summary>
		/// Type of validation to be done.
		/// </summary>
		public XLValidationType ValidationType { get; set; }

		/// <summary>
		/// Operator to be applied for comparison.
		/// </summary>
		public XLComparisonOperator Operator { get; set; }

		public bool TextLookup { get; set; }
		public bool AllowBlank { get; set; }
		public bool ShowInputMessage { get; set; }
		public bool ShowErrorMessage { get; set; }
		public bool HideDropDown { get; set; }

		/// <summary>
		/// Style of error dialogs.
		/// </summary>
		public XLErrorStyle ErrorStyle { get; set; }

		/// <summary>
		/// Title of dialog box that appears when data is incorrectly entered.
		/// </summary>
		public string ErrorTitle { get; set; }

		/// <summary>
		/// Error message.
		/// </summary>
		public string Error { get; set; }

		/// <summary>
		/// Title of popup prompt message box.
		/// </summary>
		public string PromptTitle { get; set; }

		/// <summary>
		/// Data entry prompt.
		/// </summary>
		public string Prompt { get; set; }

		/// <summary>
		/// IME mode to be used while editing.
		/// </summary>
		public IMEModeType IMEMode { get; set; }

		/// <summary>
		/// String that represents hard-coded list, range of cells, function that returns range of cells or List values, 
		/// or string that indicates value of first comparison operand.
		/// </summary>
		public string FirstFormula
		{
			get
			{
				if (this.fmlaFirstParsed == null) return string.Empty;
				return this.fmlaFirstParsed.Formula;
			}

			set
			{
				// Each assignment replaces the parsed operand with a new CellFormula built from
				// the text read in R1C1 reference mode. Any earlier parsed form, including one
				// loaded by Read, is dropped.
				this.fmlaFirstParsed = new CellFormula(this.Book)
				{
					Parsed = CellFormula.ImportFormula(this.Book, value, ReverseReferniseMode.R1C1)
				};
			}
		}

		/// <summary>
		/// String that represents value of second comparison operand.
		/// </summary>
		public string SecondFormula
		{
			get
			{
				if (this.fmlaSecondParsed == null) return string.Empty;
				return this.fmlaSecondParsed.Formula;
			}

			set
			{
				this.fmlaSecondParsed = new CellFormula(this.Book);
				var parsed = CellFormula.ImportFormula(this.Book, value, ReverseReferniseMode.R1C1);
				this.fmlaSecondParsed.Tokens = parsed.ToArray();
			}
		}

		/// <summary>
		/// Boundaries of cells to which validation rule is used.
		/// </summary>
		public XLDataValidationRangeCollection Ranges { get; private set; }

		#region ** Clone
		/// <summary>
		/// MemberwiseClone copies every field, so without this step the clone would share this
		/// rule's range collection, whose owner is this rule. A new collection owned by the clone
		/// is built and filled from this rule's ranges. The parsed formula objects stay shared
		/// references until a formula setter on either rule replaces them.
		/// </summary>
		public XLDataValidation Clone()
		{
			var clone = (XLDataValidation)this.MemberwiseClone();
			clone.Ranges = new XLDataValidationRangeCollection(clone);
			foreach (XLRange range in this.Ranges)
			{
				clone.Ranges.Add(range);
			}
			return clone;
		}
		#endregion

		/// <summary>
		/// Sets TextLookup only when the rule is a List whose first operand is exactly one string
		/// token with non-empty Text2. Any other type, token count or token kind leaves TextLookup
		/// unchanged.
		/// </summary>
		internal void UpdateListLookup()
		{
			if (ValidationType == XLValidationType.List && fmlaFirstParsed != null && fmlaFirstParsed.Tokens.Length == 1)
			{
				var fmlaText = fmlaFirstParsed.Tokens[0] as StringToken;
				if (fmlaText != null && fmlaText.Text2.Length > 0)
				{
					TextLookup = true;
					fmlaText.Text2 = fmlaText.Text2;
				}
			}
		}

		/// <summary>
		/// Turns raw formula bytes into a CellFormula. Each token from Import's result is inserted
		/// at the front, so the order is reversed: an enumeration of A, B, C yields Tokens C, B, A.
		/// </summary>
		private static CellFormula ImportFormula(C1XLBook book, byte[] bytes)
		{
			var stack = CellFormula.Import(bytes, book);
			CellFormula cFormula = new CellFormula(book);
			List<Token> lstPtg = new List<Token>();
			foreach (Token p in stack)
			{
				lstPtg.Insert(0, p);
			}
			cFormula.Tokens = lstPtg.ToArray();
			return cFormula;
		}

		// -------------------------------------------------------- [internal]
		#region ** internal
		internal void Read(RecordReader rd)
		{
			// The record is read in this order: a 32-bit flags word, four strings, the first
			// formula (length, an ignored word, token bytes), the second formula in the same form,
			// then a range count and the ranges. The flags word is decoded only after every field
			// has been read.
			int dw = rd.ReadInt32();
			// Write stores each string with a trailing NUL, and TrimEnd removes it along with any
			// other trailing NULs.
			PromptTitle = rd.ReadString().TrimEnd(default(char));
			ErrorTitle = rd.ReadString().TrimEnd(default(char));
			Prompt = rd.ReadString().TrimEnd(default(char));
			Error = rd.ReadString().TrimEnd(default(char));
			var fmlaFirstLength = rd.ReadUInt16();
			// This word follows each length and is discarded. Write fills it with 0 for the first
			// formula and 1 for the second.
			rd.ReadUInt16();
			if (fmlaFirstLength > 0)
			{
				var parsedBytes = rd.ReadBytes(fmlaFirstLength);
				this.fmlaFirstParsed = ImportFormula(this.Book, parsedBytes);
			}

			var fmlaSecondLength = rd.ReadUInt16();
			rd.ReadUInt16();
			if (fmlaSecondLength > 0)
			{
				var parsedBytes = rd.ReadBytes(fmlaSecondLength);
				this.fmlaSecondParsed = ImportFormula(this.Book, parsedBytes);
			}

			int cf = rd.ReadUInt16();
			for (int i = 0; i < cf; i++)
			{
				XLRange range = new XLRange(rd);
				this.Ranges.Add(range);
			}
			// Flag layout: bits 0-3 type, 4-6 error style, 7 text lookup, 8 allow blank, 9 hide
			// drop-down, 18 show input message, 19 show error message, 20-23 operator. For
			// example, dw = 0x00080103 gives type 3 with allow blank and show error message set.
			this.ValidationType = (XLValidationType)((byte)(dw & 0x0F));
			this.ErrorStyle = (XLErrorStyle)(byte)((dw >> 4) & 0x07);
			this.TextLookup = ((dw >> 7) & 0x1) != 0;
			this.AllowBlank = ((dw >> 8) & 0x1) != 0;
			this.HideDropDown = ((dw >> 9) & 0x1) != 0;
			this.ShowInputMessage = ((dw >> 18) & 0x1) != 0;
			this.ShowErrorMessage = ((dw >> 19) & 0x1) != 0;
			this.Operator = (XLComparisonOperator)(byte)((dw >> 20) & 0x0F);
		}

		internal void Write(RecordWriter wr)
		{
			wr.StartRecord(BiffFormat.DV);
			// Builds the same flags word that Read decodes, using masks 0x80, 0x100, 0x200,
			// 0x40000 and 0x80000 for bits 7, 8, 9, 18 and 19.
			int op = (byte)this.ValidationType;
			op |= ((byte)this.ErrorStyle) << 4;
			if (TextLookup)
			{
				op |= 0x80;
			}
			if (AllowBlank)
			{
				op |= 0x100;
			}
			if (HideDropDown)
			{
				op |= 0x200;
			}
			if (ShowInputMessage)
			{
				op |= 0x40000;
			}
			if (ShowErrorMessage)
			{
				op |= 0x80000;
			}
			// Operator is shifted into bit 20 and above without masking, so only values 0-15 fit
			// entirely in the four bits Read takes back.
			op |= ((int)Operator) << 20;
			wr.Write(op);
			// A NUL is appended to each text and Read trims it off. A null text becomes just the
			// NUL.
			wr.WriteString(PromptTitle + "\0");
			wr.WriteString(ErrorTitle + "\0");
			wr.WriteString(Prompt + "\0");
			wr.WriteString(Error + "\0");

			WriteFormula(wr, this.fmlaFirstParsed == null ? null : this.fmlaFirstParsed.Bytes, 0);
			WriteFormula(wr, this.fmlaSecondParsed == null ? null : this.fmlaSecondParsed.Bytes, 1);

			wr.Write((ushort)Ranges.Count);
			foreach (XLRange area in Ranges)
			{
				area.Write(wr);
			}
			wr.CloseRecord();
		}

		/// <summary>
		/// The first two bytes of bytes hold a little-endian token length, followed by that many
		/// token bytes. For {3, 0, a, b, c} it writes length 3, then cce1, then a, b and c. The
		/// array must hold at least cce + 2 bytes.
		/// </summary>
		void WriteFormula(RecordWriter wr, byte[] bytes, int cce1)
		{
			// A null or too-short buffer writes a zero length with cce1 and no token bytes, which
			// Read treats as no formula.
			if (bytes == null || bytes.Length < 2)
			{
				wr.Write((ushort)0);
				wr.Write((ushort)cce1);
				return;
			}
			int cce = (bytes[1] << 8 | bytes[0]);
			wr.Write((ushort)cce);
			wr.Write((ushort)cce1);
			for (int i = 0; i < cce; i++)
			{
				wr.Write(bytes[i + 2]);
			}
		}
		#endregion
	}
}
