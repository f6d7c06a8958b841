using System;
using System.Collections.Generic;
using C1.Util.Licensing;

namespace C1.TorveRex.Reader
{
	/// <summary>
	/// Base for the 256-entry code-to-glyph-name tables of the PDF standard encodings, with a
	/// reverse name-to-code lookup.
	/// </summary>
	internal class PredefinedEncoding
	{
		protected string[] names;
		protected Dictionary<String, byte> mapping = null;

		private static StandardEncoding standardEncoding = null;
		private static MacRomanEncoding macRomanEncoding = null;
		private static WinAnsiEncoding winAnsiEncoding = null;
		private static PDFDocEncoding pdfDOcEncoding = null;
		private static StandardMacEncoding standardMacEncoding = null;

		/// <summary>
		/// built-in for implant encoding StandardEncoding
		/// </summary>
		public static StandardEncoding StandardEncoding
		{
			// Each table is built on first access and then shared; creation takes no lock.
			get
			{
				if (standardEncoding == null)
				{
					standardEncoding = new StandardEncoding();
				}
				return standardEncoding;
			}
		}

		/// <summary>
		/// built-in for implant encoding MacRomanEncoding
		/// </summary>
		public static MacRomanEncoding MacRomanEncoding
		{
			get
			{
				if (macRomanEncoding == null)
				{
					macRomanEncoding = new MacRomanEncoding();

				}
				return macRomanEncoding;
			}
		}

		/// <summary>
		/// built-in for implant encoding WinAnsiEncoding
		/// </summary>
		public static WinAnsiEncoding WinAnsiEncoding
		{
			get
			{
				if (winAnsiEncoding == null)
				{
					winAnsiEncoding = new WinAnsiEncoding();
				}
				return winAnsiEncoding;
			}
		}

		/// <summary>
		/// built-in for implant encoding PDFDocEncoding
		/// </summary>
		public static PDFDocEncoding PDFDocEncoding
		{
			get
			{
				if (pdfDOcEncoding == null)
				{
					pdfDOcEncoding = new PDFDocEncoding();
				}
				return pdfDOcEncoding;
			}
		}

		/// <summary>
		/// built-in for implant encoding StandardMacEncoding
		/// </summary>
		public static StandardMacEncoding StandardMacEncoding
		{
			get
			{
				if (standardMacEncoding == null)
				{
					standardMacEncoding = new StandardMacEncoding();
				}
				return standardMacEncoding;
			}
		}

		public static PredefinedEncoding GetPredefinedEncoding(string encoding)
		{
			// Only these four names resolve, matched case-sensitively; any other name, null
			// included, returns null. StandardMacEncoding is reachable only through its property.
			switch (encoding)
			{
				case "/StandardEncoding":
					return PredefinedEncoding.StandardEncoding;
				case "/MacRomanEncoding":
					return PredefinedEncoding.MacRomanEncoding;
				case "/WinAnsiEncoding":
					return PredefinedEncoding.WinAnsiEncoding;
				case "/PdfDocEncoding":
					return PredefinedEncoding.PDFDocEncoding;
			}
			return null;
		}

		protected void Init()
		{
			// Every code starts as .notdef until a subclass assigns names.
			names = new string[256];
			for (int i = 0; i < 256; i++)
			{
				names[i] = ".notdef";
			}
		}

		protected void InitMapping()
		{
			// Built once; names changed after this are not reflected in the lookup.
			if (mapping != null)
			{
				return;
			}
			mapping = new Dictionary<string, byte>(names.Length);
			for (int i = 0; i < names.Length; i++)
			{
				if (names[i] != null)
				{
					// Later codes overwrite earlier ones for the same name, so a repeated name
					// such as .notdef maps to its highest code.
					mapping[names[i]] = (byte)i;
				}
			}
		}

		public string[] GetNames()
		{
			// Returns a copy so callers cannot alter the shared table.
			return (string[])names.Clone();
		}

		/// <summary>
		/// Get the char code that maps to the specified character name exists.  
		/// </summary>
		/// <param name="name">character name </param>
		/// <returns>when encode the character id, if the name does not exist, the exception will be thrown. The caller should catch the exception, and return the default character id .notdef. </returns>
		public byte GetCharId(string name)
		{
			// The Dictionary indexer throws KeyNotFoundException for a name not in the table.
			return mapping[name];
		}
	}
}
