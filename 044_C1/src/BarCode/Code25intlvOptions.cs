using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security.Permissions;

namespace C1.BarCode
{
	/// <summary>
	/// This class provides the Barcode options for CODE25INTLV barcode type.
	/// </summary>
	public class Code25intlvOptions : BarCodeOptionsBase
	{
		#region ** fields

		/// <summary>
		/// Color cannot be a const, so the default is static readonly. ShouldSerializeLineStroke,
		/// ShouldSerialize and Reset all compare against it.
		/// </summary>
		private static readonly Color c_DefLineStroke = Color.Black;
		private const bool c_DefBearBar = false;
		private const int c_DefLineStrokeThickness = 1;

		private bool m_bearBar;
		private int m_lineStrokeThickness;
		private Color m_lineStroke;

		#endregion

		#region ** ctor/dtor

		public Code25intlvOptions()
		{
			m_lineStrokeThickness = 1;
			m_bearBar = false;
			m_lineStroke = c_DefLineStroke;
		}

		#endregion

		#region ** public methods

		/// <summary>
		/// Check whether the property <see cref="LineStroke"/> needs serializing.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeLineStroke()
		{
			return m_lineStroke != c_DefLineStroke;
		}

		/// <summary>
		/// Reset the LineStroke to default value
		/// </summary>
		protected void ResetLineStroke()
		{
			m_lineStroke = c_DefLineStroke;
		}

		/// <summary>
		/// Check whether the Code25intlvOptions object needs serializing.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerialize()
		{
			// True as soon as any field differs from the constructor defaults: no bear bar,
			// thickness 1, black stroke.
			return m_bearBar || m_lineStrokeThickness != 1 || m_lineStroke != c_DefLineStroke;
		}

		/// <summary>
		/// Resets all properties to the default values.
		/// </summary>
		public void Reset()
		{
			// Resets without raising a change notification.
			m_bearBar = false;
			m_lineStrokeThickness = 1;
			m_lineStroke = c_DefLineStroke;
		}
		#endregion

		#region ** property

		/// <summary>
		/// Gets or sets whether the barcode's top and bottom are bear bar.
		/// </summary>
		[DefaultValue(false)]
		public bool BearBar
		{
			get
			{
				return m_bearBar;
			}
			set
			{
				// Unlike the other option sets, this setter notifies even when the value is
				// unchanged.
				m_bearBar = value;
				NotifyChangeValue();
			}
		}

		/// <summary>
		/// Gets or sets the bar thickness of the barcode.
		/// </summary>
		[DefaultValue(1)]
		public int LineStrokeThickness
		{
			get
			{
				return m_lineStrokeThickness;
			}
			set
			{
				m_lineStrokeThickness = value;
				NotifyChangeValue();
			}
		}

		/// <summary>
		/// Gets or sets the color of the barcode's bar.
		/// </summary>
		public Color LineStroke
		{
			get
			{
				return m_lineStroke;
			}
			set
			{
				m_lineStroke = value;
				NotifyChangeValue();
			}
		}

		#endregion

		#region ** override

		/// <summary>
		/// Clone current <see cref="Code25intlvOptions"/> object to create a copy of this instance.
		/// </summary>
		/// <returns>The copy of this instance.</returns>
		public override object Clone()
		{
			Code25intlvOptions result = new Code25intlvOptions();
			result.AssignFrom(this);
			return result;
		}

		/// <summary>
		/// Assigns all property values from another <see cref="BarCodeOptionsBase"/>.
		/// </summary>
		/// <param name="source">The source <see cref="BarCodeOptionsBase"/> you want to copy properties from.</param>
		public override void AssignFrom(BarCodeOptionsBase source)
		{
			Code25intlvOptions options = source as Code25intlvOptions;
			if (options == null)
			{
				return;
			}
			// Color is a struct, so the stroke value is copied, not shared.
			m_bearBar = options.m_bearBar;
			m_lineStrokeThickness = options.m_lineStrokeThickness;
			m_lineStroke = options.m_lineStroke;

			NotifyChangeValue();
		}

		internal override void UpdateBarEngine(BarEngine engine)
		{
			if (engine == null)
			{
				return;
			}
			engine.Code25IntlvBearBar = BearBar;
			engine.Code25IntlvLineStrokeThickness = LineStrokeThickness;
			engine.Code25IntlvLineStroke = LineStroke;
		}

		#endregion
	}
}
