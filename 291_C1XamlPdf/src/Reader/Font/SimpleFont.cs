using System.Collections.Generic;
using System.Text;

namespace C1.Xaml.Pdf.Reader.Font
{
	/// <summary>
	/// Defines one-byte source encoding, that is used for simple fonts (Type1, MMType, TrueType, Type3).
	/// </summary>
	internal abstract class SimpleFont : FontBase
	{
		public double[] Widths;

		public FontDescriptor Descriptor;

		//The font’s symbolic character set
		public PredefinedEncoding Encoding;

		//It maps character codes to Unicode values. 
		public AdobeCMap ToUnicode;

		/// <summary>
		/// Descriptor is read first because CreateWidthsArray needs its MissingWidth. Encoding and
		/// Widths are read before Init so overrides can see what the dictionary supplied.
		/// </summary>
		public SimpleFont(PdfObject pdfObject) : base(pdfObject)
		{
			Descriptor = FontDescriptor.Create(pdfObject.Parser, pdfObject.GetValue("/FontDescriptor"));

			//Get encoding
			object encobj = pdfObject.GetValue("/Encoding");
			if (encobj != null)
			{
				string encStr = encobj as string; //predefined encoding name
				if (encStr != null)
				{
					// GetEncoding gives null for any name other than the two it knows, which
					// leaves Encoding unset for Init to fill.
					Encoding = GetEncoding(encStr);
				}
				else
				{
					PdfObject encDict = encobj as PdfObject; //dictionary
					if (encDict != null)
					{
						//Get base encoding
						string baseEncoding = encDict.GetString("/BaseEncoding");
						if (!string.IsNullOrEmpty(baseEncoding))
							Encoding = GetEncoding(baseEncoding);
						
						//If no /BaseEncoding was found,
						//use the font’s built-in encoding. In the case of a nonsymbolic TrueType font, the built-in encoding may be a
						//standard encoding that is mapped to the actual contents of the font before applying any differences. 
						if (Encoding == null)
							Encoding = StandardEncoding.Instance;

						//Get differences
						List<object> diff = encDict.GetList("/Differences");
						if (diff != null && diff.Count > 0)
						{
							Encoding = new PredefinedWithDifferencesEncoding(Encoding, diff);
						}
					}
				}
			}

			//Get ToUnicode CMap
			PdfObject toUnicodeCMap = pdfObject.GetValue("/ToUnicode") as PdfObject;
			if (toUnicodeCMap != null)
			{
				ToUnicode = AdobeCMap.Create(toUnicodeCMap);
			}

			//Get widths
			List<object> widthsArr = PdfObject.GetList("/Widths");
			if (widthsArr != null)
			{
				int firstChar = PdfObject.GetInt("/FirstChar");
				int lastChar = PdfObject.GetInt("/LastChar");

				Widths = CreateWidthsArray();
				for (int j = 0; j < widthsArr.Count; j++)
				{
					// This is done in long so a huge /FirstChar cannot overflow. Entries that fall
					// outside 0..255 are skipped, e.g. FirstChar 32 puts widthsArr[0] at
					// Widths[32].
					long index = (long)j + firstChar;
					if (index < 0 || index >= Widths.Length)
						continue;
					Widths[index] = Util.ParseDouble(widthsArr[j]);
				}
			}

			// Overrides may use Widths being null as the sign that no /Widths entry was present.
			Init();

			//Init widths if not yet set
			if (Widths == null)
				Widths = CreateWidthsArray();
		}

		PredefinedEncoding GetEncoding(string encodingName)
		{
			switch (encodingName)
			{
				case "/MacRomanEncoding":
					return MacRomanEncoding.Instance;

				case "/WinAnsiEncoding":
					return WinAnsiEncoding.Instance;
			}
			return null;
		}

		protected double[] CreateWidthsArray()
		{
			//Missing width is used for characters that is not specified in Widths array.
			//Use NaN for initial fill if there's no missing width info
			double missingWidth = double.NaN;
			// With NaN as the fill, any measured string that holds a code with no known width sums
			// to NaN.
			if (Descriptor != null && Descriptor.MissingWidth.HasValue)
				missingWidth = Descriptor.MissingWidth.Value;

			double[] widths = new double[256]; //one byte encoding
			for (int i = 0; i < 256; i++)
				widths[i] = missingWidth;
			return widths;
		}

		/// <summary>
		/// Initializes font object. Derived classes have to implement it. Also derived classes have to init 
		/// auto detected encoding if it was not parsed from FontDictionary.
		/// </summary>
		protected virtual void Init()
		{
		}

		public override FontAttributes GetAttributes()
		{
			return GetFontAttributes(BaseFont, Descriptor);
		}

		/// <summary>
		/// Returns the unicode representation of the source string. Each character is represented with
		/// code from 0 to 255.
		/// </summary>
		/// <param name="str">Source string as list if integer numbers(characters represented as their pdf codes).</param>
		public override string GetString(byte[] str)
		{
			var sb = new StringBuilder();
			//One byte for character depends on the encoding
			for (int i = 0; i < str.Length; i++)
			{
				sb.Append(GetUnicode(str[i]));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Derived simple font classes (except Type3 fonts) have to override this method.
		/// </summary>
		/// <param name="pdfCode"></param>
		/// <returns></returns>
		public virtual string GetUnicode(byte pdfCode)
		{
			string unicode;

			//First, if CMap information for mapping to unicode is presented, use that
			if (ToUnicode != null && ToUnicode.TryGetUnicode(pdfCode, out unicode))
				return unicode;

			//Then, if encoding information is available, use that
			if (Encoding != null && Encoding.TryGetUnicode(pdfCode, out unicode))
				return unicode;

			//otherwise, use processor code
			return new string((char)pdfCode, 1);
		}

		/// <summary>
		/// Measures the length of string in unscaled text units.
		/// </summary>
		public override void MeasureString(byte[] str, out double width, out int charCount, out int spaceCount)
		{
			width = 0;
			charCount = 0;
			spaceCount = 0;

			if (str == null || str.Length == 0)
				return;

			charCount = str.Length;

			//One byte for character depends on the encoding
			for (int i = 0; i < str.Length; i++)
			{
				width += Widths[str[i]];
				//Space has pdfcode=32 in most cases, but width != 32 because it is scaled. Fonts for asian languages also can have different codes for space, or may be no spaces at all.
				if (str[i] == 32) spaceCount++;
			}
		}
	}
}
