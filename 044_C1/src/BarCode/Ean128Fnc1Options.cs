using System;
using System.Xml;
using System.ComponentModel;
using System.Globalization;
using System.Drawing.Imaging;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security.Permissions;

namespace C1.BarCode
{
	/// <summary>
	/// This class provides the Barcode options for EAN128 barcode type.
	/// </summary>
	[TypeConverter (typeof(Brisaren28Converter))]
	public class Ean128Fnc1Options : BarCodeOptionsBase
	{
		#region ** constants

		/// <summary>
		/// The attribute name is shared by WriteXml and ReadXml, so changing it means values
		/// written before can no longer be read back.
		/// </summary>
		internal const string BRISAREN28 = "BRISAREN28";
		internal const char FUNC1 = '\u2000';
		internal const char FUNC2 = '\u2001';
		internal const char FUNC3 = '\u2002';
		internal const char FUNC4 = '\u2003';

		#endregion

		#region ** fields

		private int m_Dpi;
		private int m_BarAdjust;
		private int m_ModuleSize;

		#endregion

		#region ** ctor/dtor

		public Ean128Fnc1Options()
		{
			m_Dpi = 0;
			m_BarAdjust = 0;
			m_ModuleSize = 0;
		}

		public Ean128Fnc1Options(string options)
			: this()
		{
			PopulateOptions(options);
		}

		#endregion

		#region ** private methods

		/// <summary>
		/// Stores the same text ToString produces, three integers joined by ';', for example Dpi
		/// 600, BarAdjust 0 and ModuleSize 2 give "600;0;2".
		/// </summary>
		internal void WriteXml(XmlElement controlNode)
		{
			XmlAttribute attr = controlNode.OwnerDocument.CreateAttribute(BRISAREN28);
			attr.Value = ToString();
			controlNode.Attributes.Append(attr);
		}

		internal void ReadXml(XmlNode controlNode)
		{
			// Zero all fields first, so a node without the attribute, or with a null value, leaves
			// defaults rather than the previous instance's values.
			m_Dpi = 0;
			m_BarAdjust = 0;
			m_ModuleSize = 0;
			if (controlNode == null || controlNode.Attributes == null)
			{
				return;
			}
			controlNode = controlNode.Attributes.GetNamedItem(BRISAREN28);
			if (controlNode == null)
			{
				return;
			}
			string options = controlNode.Value;
			if (options == null)
			{
				return;
			}
			PopulateOptions(options);
		}

		/// <summary>
		/// Gets or sets the resolution of the printer.
		/// </summary>
		[DefaultValue(0)]
		[C1Description("Desc_Ean128Fnc1Options_Dpi", "Gets or sets the resolution of the printer.")]
		public int Dpi
		{
			get 
			{
				return m_Dpi;
			}
			set
			{
				if (m_Dpi == value)
				{
					return;
				}
				m_Dpi = value;
				NotifyChangeValue();
			}
		}


		/// <summary>
		/// Gets or sets the adjustment size by dot.
		/// </summary>
		[DefaultValue(0)]
		[C1Description("Desc_Ean128Fnc1Options_BarAdjust", "Gets or sets the adjustment size by dot.")]
		public int BarAdjust
		{
			get
			{
				return m_BarAdjust;
			}
			set
			{
				if (m_BarAdjust == value)
				{
					return;
				}

				m_BarAdjust = value;

				NotifyChangeValue();
			}
		}

		/// <summary>
		/// Gets or sets the horizontal size of the barcode module.
		/// </summary>
		[DefaultValue(0)]
		[C1Description("Desc_Ean128Fnc1Options_ModuleSize", "Gets or sets the horizontal size of the barcode module.")]
		public int ModuleSize
		{
			get 
			{
				return m_ModuleSize;
			}
			set
			{
				if (m_ModuleSize == value)
				{
					return;
				}
				m_ModuleSize = value;

				NotifyChangeValue();
			}
		}

		/// <summary>
		/// Reads the fields by position: Dpi, then BarAdjust, then ModuleSize. It uses the
		/// invariant culture to match ToString. Parsing stops at the first missing or non-integer
		/// part, and the fields already parsed keep their new values. For example "300;1" sets Dpi
		/// 300 and BarAdjust 1 and leaves ModuleSize as it was. Fields are written directly, so no
		/// change notification is raised.
		/// </summary>
		private void PopulateOptions(string options)
		{
			if (string.IsNullOrEmpty(options))
			{
				return;
			}
			string[] splitStrs = options.Split(new char[] { ';' });
			try
			{
				m_Dpi = int.Parse(splitStrs[0], CultureInfo.InvariantCulture);
				m_BarAdjust = int.Parse(splitStrs[1], CultureInfo.InvariantCulture);
				m_ModuleSize = int.Parse(splitStrs[2], CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Convert to string.
		/// </summary>
		/// <returns>string that represents the Ean128Fnc1Options object.</returns>
		public override string ToString()
		{
			// Always writes all three fields, including zeros, so PopulateOptions can rely on the
			// positions.
			return string.Empty + m_Dpi.ToString(CultureInfo.InvariantCulture) + ";" + m_BarAdjust.ToString(CultureInfo.InvariantCulture) + ";" + m_ModuleSize.ToString(CultureInfo.InvariantCulture);
		}

		#endregion

		#region ** override

		/// <summary>
		/// Clone current <see cref="Ean128Fnc1Options"/> object to create a copy of this instance.
		/// </summary>
		/// <returns>The copy of this instance.</returns>
		public override object Clone()
		{
			Ean128Fnc1Options result = new Ean128Fnc1Options();
			result.AssignFrom(this);
			return result;
		}

		/// <summary>
		/// Assigns all property values from another <see cref="BarCodeOptionsBase"/>.
		/// </summary>
		/// <param name="source">The source <see cref="BarCodeOptionsBase"/> you want to copy properties from.</param>
		public override void AssignFrom(BarCodeOptionsBase source)
		{
			Ean128Fnc1Options brisaren28 = source as Ean128Fnc1Options;
			if (brisaren28 == null)
			{
				return;
			}
			// Fields are copied directly to raise a single notification instead of one per
			// property.
			m_BarAdjust = brisaren28.m_BarAdjust;
			m_Dpi = brisaren28.m_Dpi;
			m_ModuleSize = brisaren28.m_ModuleSize;

			NotifyChangeValue();
		}

		internal override void UpdateBarEngine(BarEngine engine)
		{
			if (engine == null)
			{
				return;
			}
			engine.Brisaren28BarAdjust = BarAdjust;
			engine.Brisaren28Dpi = Dpi;
			engine.Brisaren28ModuleSize = ModuleSize;
		}

		#endregion
	}
}
