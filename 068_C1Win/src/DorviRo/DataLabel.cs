/*
 * Holds the settings of one data label. Connection, offset, compass, visibility and style name are
 * forwarded to an internal ChartLabel, which the constructor always creates. Text and Filter are
 * stored here instead, and a change to either calls the ChartLabel's NotifyChanges. Style wraps
 * the ChartLabel's style on first access and reuses that wrapper, and ShouldSerializeStyle and
 * ResetStyle both work through it.
 */
using System.ComponentModel;
using C1.Util.Localization;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	/// <include file='doc/DataLabel.uex' path='docs/doc[@for="DataLabel"]/*' />
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class DataLabel
	{
		ChartLabel m_ChartLabel = null;
		Style	   m_Style = null;
		/// <summary>
		/// Filter value, starting at 1; the setter only accepts positive values.
		/// </summary>
		int		   m_filter = 1;
		
		/// <summary>
		/// Label text is held here rather than in the ChartLabel; the Text setter turns null into
		/// an empty string.
		/// </summary>
		internal string      textValue = string.Empty;

		/// <include file='doc/DataLabel.uex' path='docs/doc[@for="DataLabel.DataLabel"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public DataLabel()
		{
			m_ChartLabel = new ChartLabel();
		}
		
		#region protected members

		internal ChartLabel _label
		{
			get{return m_ChartLabel;}
		}

		#endregion

		/// <include file='doc/DataLabel.uex' path='docs/doc[@for="DataLabel.Dispose"]/*' />
		public void Dispose()
		{
			// Only the wrapped ChartLabel is disposed; the cached Style wrapper and text are kept.
			if (m_ChartLabel != null)
			{
				m_ChartLabel.Dispose();
			}
		}

		#region private members

		internal void NotifyLabelChanged()
		{
			// gets called by all info properties to repaint chart
			if (m_ChartLabel!=null)
				m_ChartLabel.NotifyChanges();
		}
		
		#endregion

		#region Public Properties
		
		/// <include file='doc/DataLabel.uex' path='docs/doc[@for="DataLabel.Connect"]/*' />
		[Localized("Gets or sets whether a connecting line is drawn to an associated data point")]
		[System.Xml.Serialization.XmlAttribute()]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Connected
		{
			get{return m_ChartLabel.Connected;}
			set{m_ChartLabel.Connected = value;}
		}

		/// <include file='doc/DataLabel.uex' path='docs/doc[@for="DataLabel.Offset"]/*' />
		[Localized("Gets or sets the offset distance from an associated data point")]
		[System.Xml.Serialization.XmlAttribute()]
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Offset
		{
			get{return m_ChartLabel.Offset;}
			set{m_ChartLabel.Offset = value;}
		}

		/// <include file='doc/DataLabel.uex' path='docs/doc[@for="DataLabel.Compass"]/*' />
		[Localized("Gets or sets the position of the label relative it's specified location")]
		[System.Xml.Serialization.XmlAttribute()]
		[DefaultValue(LabelCompassEnum.East)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public LabelCompassEnum Compass
		{
			get{return m_ChartLabel.Compass;}
			set{m_ChartLabel.Compass = value;}
		}

		internal baseChartStyle _style
		{
			get{return m_ChartLabel.Style;}
		}

		/// <include file='doc/DataLabel.uex' path='docs/doc[@for="DataLabel.Style"]/*' />
		[Localized("Gets the Style object of the label.  Inherits from the ChartLabels.DefaultLabelStyle property")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Style Style
		{
			get
			{
				if (m_Style == null)
				{
					// The wrapper is created on first access and returned on every later one.
					m_Style = Style.Wrap(m_ChartLabel.Style);
				}
				return m_Style;
			}
		}

		/// <include file='doc/DataLabel.uex' path='docs/doc[@for="DataLabel.ShouldSerializeStyle"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeStyle()
		{
			// Goes through the Style getter, so calling it creates the wrapper if it does not
			// exist yet.
			return Style._style.i();
		}

		/// <include file='doc/DataLabel.uex' path='docs/doc[@for="DataLabel.ResetStyle"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void ResetStyle()
		{
			// Also goes through the Style getter, so the reset acts on the same wrapped ChartLabel
			// style that Style returns.
			Style._style.d();
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[System.Xml.Serialization.XmlAttribute()]
		internal string StyleName
		{
			get{return m_ChartLabel.StyleName;}
			set{m_ChartLabel.StyleName = value;}
		}

		/// <include file='doc/DataLabel.uex' path='docs/doc[@for="DataLabel.Text"]/*' />
		[Localized("Get or sets the text of the label.")]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string Text
		{
			get{return textValue;}
			set
			{
				if (textValue != value)
				{
					textValue = value;
					// A null assignment is stored as an empty string, so the getter never returns
					// null.
					if (textValue == null)
						textValue = string.Empty;
					// The repaint request is sent only when the stored text actually changed.
					m_ChartLabel.NotifyChanges();		// label text format...
				}
			}
		}

		/// <include file='doc/DataLabel.uex' path='docs/doc[@for="DataLabel.Visible"]/*' />
		[Localized("Gets or sets the label visibility")]
		[System.Xml.Serialization.XmlAttribute()]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Visible
		{
			get{return m_ChartLabel.Visible;}
			set{m_ChartLabel.Visible = value;}
		}

		/// <include file='doc/DataLabel.uex' path='docs/doc[@for="DataLabel.Filter"]/*' />
		[Localized("Gets or sets the filter value of the data label.")]
		[System.Xml.Serialization.XmlAttribute()]
		[DefaultValue(1)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Filter
		{
			get{return m_filter;}
			set
			{
				// Values of zero or below, or equal to the current one, are ignored without
				// notification; for example, setting 0 or -3 leaves 1 in place.
				if (m_filter != value && value > 0)
				{
					m_filter = value;
					NotifyLabelChanged();
				}
			}
		}

		#endregion Public Properties
	}
}
