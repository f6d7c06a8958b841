using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing.Imaging;
using System.Text;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security.Permissions;

namespace C1.BarCode
{
	/// <summary>
	/// This class provides the Barcode options for PDF417 barcode type.
	/// </summary>
	[TypeConverter (typeof(PDF417Converter))]
	public class PDF417Options : BarCodeOptionsBase
	{
		/// <summary>
		/// -1 is the default for column, row and error level. The setters accept it alongside their
		/// numeric ranges, and ToString leaves it out.
		/// </summary>
		private const int c_DefColumn = -1;
		private const int c_DefRow = -1;
		private const int c_DefErrorLevel = -1;
		private const PDF417Type c_DefType = PDF417Type.Normal;

		#region ** fields

		private int m_ErrorLevel;
		private int m_Col;
		private int m_Row;
		private PDF417Type m_Type;
		private Encoding m_Encoding;

		#endregion

		#region ** ctor/dtor

		public PDF417Options()
		{
			m_Col = c_DefColumn;
			m_Row = c_DefRow;
			m_ErrorLevel = c_DefErrorLevel;
			m_Type = c_DefType;
			m_Encoding = DEFAULT_ENCODING;
		}

		/// <summary>
		/// Parses comma-separated entries such as
		/// "Col=5,Row=10,Err=2,Simple,EncodingCodePage=65001". Entries shorter than 5 characters
		/// are skipped. Keys are three letters, and the value starts at index 4, after a
		/// one-character separator. Values are stored directly, so the setters' range checks do not
		/// apply here.
		/// </summary>
		public PDF417Options(string str)
			: this()
		{
			m_Encoding = DEFAULT_ENCODING;
			if (string.IsNullOrEmpty(str))
			{
				return;
			}
			string[] str2 = str.Split(new char[] { ',' });
			foreach (string str3 in str2)
			{
				if (str3.Length >= 5)
				{
					string key = str3.Substring(0, 3).ToLower(CultureInfo.CurrentCulture);
					if (key == "col")
					{
						m_Col = int.Parse(str3.Substring(4), CultureInfo.CurrentCulture);
					}
					else if (key == "row")
					{
						m_Row = int.Parse(str3.Substring(4), CultureInfo.CurrentCulture);
					}
					else if (key == "err")
					{
						m_ErrorLevel = int.Parse(str3.Substring(4), CultureInfo.CurrentCulture);
					}
					else if (str3.ToLower(CultureInfo.CurrentCulture) == "simple")
					{
						m_Type = PDF417Type.Simple;
					}
					else if (str3.Length > 17 && str3.Substring(0, 17).ToLower(CultureInfo.CurrentCulture) == "encodingcodepage=")
					{
						// Checked after the three-letter keys, and needs at least one digit after
						// the 17-character prefix.
						m_Encoding = Encoding.GetEncoding(int.Parse(str3.Substring(17), CultureInfo.CurrentCulture));
					}
				}
			}
		}

		#endregion

		#region ** public methods

		/// <summary>
		/// Check whether the PDF417Options object needs serializing.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerialize()
		{
			// Encoding is compared against the default through AreEncodingEqual, not by reference.
			return m_Col != c_DefColumn ||
				m_Row != c_DefRow ||
				m_ErrorLevel != c_DefErrorLevel ||
				m_Type != c_DefType ||
				!AreEncodingEqual(m_Encoding, DEFAULT_ENCODING);
		}

		/// <summary>
		/// Resets all properties to the default values.
		/// </summary>
		public void Reset()
		{
			m_Col = c_DefColumn;
			m_Row = c_DefRow;
			m_ErrorLevel = c_DefErrorLevel;
			m_Type = c_DefType;
			m_Encoding = DEFAULT_ENCODING;
		}

		/// <summary>
		/// Check whether the Encoding property need serializing.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeEncoding()
		{
			return !IsDefaultEncoding(m_Encoding);
		}

		/// <summary>
		/// Reset Encoding value to default value.
		/// </summary>
		protected void ResetEncoding()
		{
			m_Encoding = DEFAULT_ENCODING;
		}

		/// <summary>
		/// Convert to string.
		/// </summary>
		/// <returns>string that represents this object</returns>
		public override string ToString()
		{
			// Emits only non-default values, each prefixed by a comma, then drops the first comma.
			// For example Column 5 and ErrorLevel 2 give "Col=5,Err=2". All defaults give an empty
			// string.
			string result = string.Empty;
			if (m_Col != c_DefColumn)
			{
				result += "," + "Col" + "=" + m_Col;
			}
			if (m_Row != c_DefRow)
			{
				result += "," + "Row" + "=" + m_Row;
			}
			if (m_ErrorLevel != c_DefErrorLevel)
			{
				result += "," + "Err" + "=" + m_ErrorLevel;
			}
			if (m_Type != c_DefType)
			{
				result += "," + "Simple";
			}
			if (m_Encoding.CodePage != DEFAULT_ENCODING.CodePage)
			{
				result += "," + "EncodingCodePage" + "=" + m_Encoding.CodePage;
			}
			return (result.Length == 0) ? string.Empty : result.Substring(1);
		}
		#endregion

		#region ** property

		/// <summary>
		/// Gets or sets the error correction level for the barcode.
		/// </summary>
		[DefaultValue(c_DefErrorLevel)]
		[NotifyParentProperty(true)]
		public int ErrorLevel
		{
			get 
			{
				return m_ErrorLevel;
			}
			set 
			{
				if (m_ErrorLevel == value)
				{
					return;
				}
				// Accepts -1 or 0 through 8.
				if (value < -1 || value > 8)
				{
					throw new BarCodeException(BarCodeException.EnumErrorCode.PDF417ErrorLevel);
				}
				m_ErrorLevel = value;
				NotifyChangeValue();
			}
		}

		/// <summary>
		/// Gets or sets the number of data columns for the barcode.
		/// </summary>
		[DefaultValue(c_DefColumn)]
		[NotifyParentProperty(true)]
		public int Column
		{
			get
			{
				return m_Col;
			}
			set
			{
				if (m_Col == value)
				{
					return;
				}
				// Accepts -1 or 1 through 30.
				if ((value != -1) && ((value < 1) || (value > 30)))
				{
					throw new BarCodeException(BarCodeException.EnumErrorCode.PDF417Col);
				}
				m_Col = value;
				NotifyChangeValue();
			}
		}

		/// <summary>
		/// Gets or sets the number of rows of the complete data for the barcode.
		/// </summary>
		[DefaultValue(c_DefRow)]
		[NotifyParentProperty(true)]
		public int Row
		{
			get
			{
				return m_Row;
			}
			set
			{
				if (m_Row == value)
				{
					return;
				}
				// Accepts -1 or 3 through 90.
				if ((value != -1) && ((value < 3) || (value > 90)))
				{
					throw new BarCodeException(BarCodeException.EnumErrorCode.PDF417Row);
				}
				m_Row = value;
				NotifyChangeValue();
			}
		}

		/// <summary>
		/// Gets or set the PDF417 barcode's type.
		/// </summary>
		[DefaultValue(PDF417Type.Normal)]
		[C1Description("Desc_PDF417Options_Type", "Gets or set the PDF417 barcode's type.")]
		[NotifyParentProperty(true)]
		public PDF417Type Type
		{
			get
			{
				return m_Type;
			}
			set
			{
				if (m_Type == value)
				{
					return;
				}
				m_Type = value;
				NotifyChangeValue();
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal Encoding Encoding
		{
			get
			{
				return m_Encoding;
			}
			set
			{
				// Notifies only when SetEncoding reports that the value changed.
				if (SetEncoding(ref m_Encoding, value))
				{
					NotifyChangeValue();
				}
			}
		}

		#endregion

		#region ** override

		/// <summary>
		/// Clone current <see cref="PDF417Options"/> object to create a copy of this instance.
		/// </summary>
		/// <returns>The copy of this instance.</returns>
		public override object Clone()
		{
			PDF417Options result = new PDF417Options();
			result.AssignFrom(this);
			return result;
		}

		/// <summary>
		/// Assigns all property values from another <see cref="BarCodeOptionsBase"/>.
		/// </summary>
		/// <param name="source">The source <see cref="BarCodeOptionsBase"/> you want to copy properties from.</param>
		public override void AssignFrom(BarCodeOptionsBase source)
		{
			PDF417Options pdf417 = source as PDF417Options;
			if (pdf417 == null)
			{
				return;
			}

			m_Col = pdf417.m_Col;
			m_ErrorLevel = pdf417.m_ErrorLevel;
			m_Row = pdf417.m_Row;
			m_Encoding = pdf417.m_Encoding;
			m_Type = pdf417.m_Type;

			NotifyChangeValue();
		}

		internal override void UpdateBarEngine(BarEngine engine)
		{
			if (engine == null)
			{
				return;
			}
			engine.PDF417Col = Column;
			engine.PDF417Row = Row;
			engine.PDF417Type = (int)Type;
			engine.PDF417ErrorLevel = ErrorLevel;
		}

		#endregion

	}
}
