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
	/// This class provides the Barcode options for QR code barcode type.
	/// </summary>
	[TypeConverter (typeof(QRCodeConverter))]
	public class QRCodeOptions : BarCodeOptionsBase
	{
		private const QRCodeModel c_DefModel = QRCodeModel.Model2;
		private const QRCodeErrorLevel c_DefErrorLevel = QRCodeErrorLevel.Low;
		private const int c_DefVersion = -1;
		private const QRCodeMask c_DefMask = QRCodeMask.Auto;
		private const bool c_DefConnection = false;
		private const int c_DefConnectionNumber = 0;

		#region ** fields

		private QRCodeErrorLevel m_ErrorLevel;
		private QRCodeModel m_Model;
		private int m_Version;
		private QRCodeMask m_Mask;
		private bool m_Connection;
		private int m_ConnectionNo;
		private Encoding m_Encoding;

		#endregion

		#region ** ctor/dtor

		public QRCodeOptions()
		{
			m_Model = c_DefModel;
			m_ErrorLevel = c_DefErrorLevel;
			m_Version = c_DefVersion;
			m_Mask = c_DefMask;
			m_Connection = c_DefConnection;
			m_ConnectionNo = c_DefConnectionNumber;
			m_Encoding = DEFAULT_ENCODING;
		}

		#endregion

		#region ** public methods

		/// <summary>
		/// Check whether the QRCodeOptions object need serializing.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerialize()
		{
			return m_Model != c_DefModel ||
				m_ErrorLevel != c_DefErrorLevel ||
				m_Version != c_DefVersion ||
				m_Mask != c_DefMask ||
				m_Connection != c_DefConnection ||
				m_ConnectionNo != c_DefConnectionNumber ||
				!AreEncodingEqual(m_Encoding, DEFAULT_ENCODING);
		}

		/// <summary>
		/// Resets all properties to the default values.
		/// </summary>
		public void Reset()
		{
			m_Model = c_DefModel;
			m_ErrorLevel = c_DefErrorLevel;
			m_Version = c_DefVersion;
			m_Mask = c_DefMask;
			m_Connection = c_DefConnection;
			m_ConnectionNo = c_DefConnectionNumber;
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

		protected void ResetEncoding()
		{
			m_Encoding = DEFAULT_ENCODING;
		}

		public QRCodeOptions(string str)
			: this()
		{
			m_Encoding = Encoding.GetEncoding(932);
			if (string.IsNullOrEmpty(str))
			{
				return;
			}
			string[] str2 = str.Split(new char[] { ',' });
			foreach (string str3 in str2)
			{
				if (str3.Length > 6 && str3.Substring(0, 6).ToLower(CultureInfo.CurrentCulture) == "model=")
				{
					m_Model = (QRCodeModel)int.Parse(str3.Substring(6), CultureInfo.CurrentCulture);
				}
				else if (str3.Length > 4 && str3.Substring(0, 4).ToLower(CultureInfo.CurrentCulture) == "err=")
				{
					m_ErrorLevel = (QRCodeErrorLevel)TypeDescriptor.GetConverter(typeof(QRCodeErrorLevel)).ConvertFrom(null, CultureInfo.CurrentCulture, str3.Substring(4));
				}
				else if (str3.Length > 4 && str3.Substring(0, 4).ToLower(CultureInfo.CurrentCulture) == "ver=")
				{
					m_Version = int.Parse(str3.Substring(4), CultureInfo.CurrentCulture);
				}
				else if (str3.Length > 4 && str3.Substring(0, 4).ToLower(CultureInfo.CurrentCulture) == "mask")
				{
					m_Mask = (QRCodeMask)TypeDescriptor.GetConverter(typeof(QRCodeMask)).ConvertFrom(null, CultureInfo.CurrentCulture, str3);
				}
				else if (str3.Length > 4 && str3.Substring(0, 4).ToLower(CultureInfo.CurrentCulture) == "con=")
				{
					m_Connection = true;
					m_ConnectionNo = int.Parse(str3.Substring(4), CultureInfo.CurrentCulture);
				}
				else if (str3.Length > 17 && str3.Substring(0, 17).ToLower(CultureInfo.CurrentCulture) == "encodingcodepage=")
				{
					m_Encoding = Encoding.GetEncoding(int.Parse(str3.Substring(17), CultureInfo.CurrentCulture));
				}
				else if (str3.Length > 4 && str3.Substring(0, 4).ToLower(CultureInfo.CurrentCulture) == "enc=")
				{
					m_Encoding = Encoding.GetEncoding(int.Parse(str3.Substring(4), CultureInfo.CurrentCulture));
				}
			}
		}

		/// <summary>
		/// Convert to string.
		/// </summary>
		/// <returns>string that represents this object</returns>
		public override string ToString()
		{
			string result = string.Empty;

			if (m_Model != c_DefModel)
			{
				result += "," + "Model" + "=" + (int)m_Model;
			}
			if (m_ErrorLevel != c_DefErrorLevel)
			{
				result += "," + "Err" + "=" + m_ErrorLevel;
			}
			if (m_Version != c_DefVersion)
			{
				result += "," + "Ver" + "=" + m_Version;
			}
			if (m_Mask != c_DefMask)
			{
				result += "," + m_Mask;
			}
			if (m_Connection != c_DefConnection)
			{
				result += "," + "Con" + "=" + m_ConnectionNo;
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
		[C1Description("Desc_QRCodeOptions_ErrorLevel", "Gets or sets the error correction level for the barcode.")]
		[NotifyParentProperty(true)]
		public QRCodeErrorLevel ErrorLevel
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
				m_ErrorLevel = value;
				NotifyChangeValue();
			}
		}

		/// <summary>
		/// Gets or sets the QRCode model.
		/// </summary>
		[DefaultValue(c_DefModel)]
		[C1Description("Desc_QRCodeOptions_Model", "Gets or sets the QRCode model.")]
		[NotifyParentProperty(true)]
		public QRCodeModel Model
		{
			get
			{
				return m_Model;
			}
			set
			{
				if (m_Model == value)
				{
					return;
				}
				if (m_Version > 14 && value == QRCodeModel.Model1)
				{
					m_Version = 14;
				}
				m_Model = value;
				NotifyChangeValue();
			}
		}

		///<summary>
		/// Gets or sets the version of this model for the barcode.
		/// </summary>
		[DefaultValue(c_DefVersion)]
		[NotifyParentProperty(true)]
		public int Version
		{
			get
			{
				return m_Version;
			}
			set
			{
				if (m_Version == value)
				{
					return;
				}
				if (value != -1)
				{
					if (m_Model == QRCodeModel.Model1)
					{
						if ((value < 1) || (value > 14))
						{
							throw new BarCodeException(BarCodeException.EnumErrorCode.QRCodeModel1Version);
						}
					}
					else if (m_Model == QRCodeModel.Model2)
					{
						if ((value < 1) || (value > 40))
						{
							throw new BarCodeException(BarCodeException.EnumErrorCode.QRCodeModel2Version);
						}
					}
				}
				else if (m_Connection)
				{
					return;
				}
				m_Version = value;
				NotifyChangeValue();
			}
		}

		/// <summary>
		/// Gets or sets the pattern used for the barcode masking.
		/// </summary>
		[DefaultValue(c_DefMask)]
		[C1Description("Desc_QRCodeOptions_Mask", "Gets or sets the pattern used for the barcode masking.")]
		[NotifyParentProperty(true)]
		public QRCodeMask Mask
		{
			get
			{
				return m_Mask;
			}
			set
			{
				if (m_Mask == value)
				{
					return;
				}
				m_Mask = value;
				NotifyChangeValue();
			}
		}

		/// <summary>
		/// Gets or sets whether connection is used for the barcode.
		/// </summary>
		[DefaultValue(c_DefConnection)]
		[C1Description("Desc_QRCodeOptions_Connection", "Gets or sets whether connection is used for the barcode.")]
		[NotifyParentProperty(true)]
		public bool Connection
		{
			get
			{
				return m_Connection;
			}
			set
			{
				if (m_Connection == value)
				{
					return;
				}
				m_Connection = value;
				if (m_Connection && m_Version == -1)
				{
					m_Version = 1;
				}
				NotifyChangeValue();
			}
		}

		/// <summary>
		/// Gets or sets the connection number for the barcode.
		/// </summary>
		[DefaultValue(c_DefConnectionNumber)]
		[C1Description("Desc_QRCodeOptions_ConnectionNumber", "Gets or sets the connection number for the barcode.")]
		[NotifyParentProperty(true)]
		public int ConnectionNumber
		{
			get
			{
				return m_ConnectionNo;
			}
			set
			{
				if (m_Connection)
				{
					if (m_ConnectionNo == value)
					{
						return;
					}
					if ((value < 0) || (value > 15))
					{
						throw new BarCodeException(BarCodeException.EnumErrorCode.QRCodeConnectionNo);
					}
					m_ConnectionNo = value;
				}
				else
				{
					if (m_ConnectionNo == c_DefConnectionNumber)
					{
						return;
					}
					m_ConnectionNo = c_DefConnectionNumber;
				}
				NotifyChangeValue();
			}
		}

#if !AFX

		private int EncodingCodePage
		{
			get
			{
				return m_Encoding.CodePage;
			}
			set
			{
				if (m_Encoding.CodePage == value)
				{
					return;
				}
				m_Encoding = Encoding.GetEncoding(value);
				NotifyChangeValue();
			}
		}

		[C1Description("C1BarCode.Encoding", "Gets or sets the Encoding of the barcode data.")]
		[NotifyParentProperty(true)]
		public Encoding Encoding
		{
			get
			{
				return m_Encoding;
			}
			set
			{
				if (SetEncoding(ref m_Encoding, value))
				{
					NotifyChangeValue();
				}
			}
		}
#endif
		#endregion

		#region ** override

		/// <summary>
		/// Clone current <see cref="QRCodeOptions"/> object to create a copy of this instance.
		/// </summary>
		/// <returns>The copy of this instance.</returns>
		public override object Clone()
		{
			QRCodeOptions result = new QRCodeOptions();
			result.AssignFrom(this);
			return result;
		}

		/// <summary>
		/// Assigns all property values from another <see cref="BarCodeOptionsBase"/>.
		/// </summary>
		/// <param name="source">The source <see cref="BarCodeOptionsBase"/> you want to copy properties from.</param>
		public override void AssignFrom(BarCodeOptionsBase source)
		{
			QRCodeOptions qrcode = source as QRCodeOptions;
			if (qrcode == null)
			{
				return;
			}

			m_Connection = qrcode.m_Connection;
			m_ConnectionNo = qrcode.m_ConnectionNo;
			m_Encoding = qrcode.m_Encoding;
			m_ErrorLevel = qrcode.m_ErrorLevel;
			m_Mask = qrcode.m_Mask;
			m_Model = qrcode.m_Model;
			m_Version = qrcode.m_Version;

			NotifyChangeValue();
		}

		internal override void UpdateBarEngine(BarEngine engine)
		{
			if (engine == null)
			{
				return;
			}
			engine.QRErrorLevel = (int)ErrorLevel;
			engine.QRCodeModel = (int)Model;
			engine.QRVersion = Version;
			engine.QRCodeMask = (int)Mask;
			engine.QRConnection = Connection;
			engine.QRConnectionNo = ConnectionNumber;
			engine.QRCodeEncoding = Encoding;
		}
		#endregion
	}
}
