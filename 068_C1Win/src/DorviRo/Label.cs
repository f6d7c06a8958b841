/*
 * Wraps a ChartLabel in a public label object that passes each property through to the wrapped
 * instance and adds designer and XML serialization attributes. The public constructor builds its
 * own ChartLabel, while the internal one wraps one made elsewhere, as LabelsCollection does when
 * copying. Style is wrapped lazily and cached. The ShouldSerialize and Reset methods follow the
 * component-model pattern, so the designer writes only values that differ from their defaults.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel.Design.Serialization;

using C1.Util;
using C1.Win.DorviRoBase;
using C1.Win.DorviRo;

namespace C1.Win.DorviRo
{
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class Label
	{
		private ChartLabel m_Label = null;
		private Style m_Style = null;
		/// <summary>
		/// Set to true by the Size setter; nothing in this class resets it.
		/// </summary>
		internal bool SizeAssigned = false; //size changed by user
		#region instance members
		#region constructors
		public Label()
			: base()
		{
			m_Label = new ChartLabel();
		}
		/// <summary>
		/// Shares labelObj rather than copying it, so changes through either reference affect the
		/// same label.
		/// </summary>
		internal Label(ChartLabel labelObj)
		{
			m_Label = labelObj;
		}
		#endregion
		#region properties
		
		internal ChartLabel _label
		{
			get
			{
				return this.m_Label;
			}
		}
		#endregion
		#region methods
		#region public methods
		#region IDisposable members
		/// <summary>
		/// Disposes the wrapped label, which releases its style; the wrapper itself keeps the
		/// reference.
		/// </summary>
		public void Dispose()
		{
			if (this.m_Label != null)
			{
				this.m_Label.Dispose();
			}
		}
		#endregion
		/// <summary>
		/// Forces a change notification on the wrapped label without touching a property; does
		/// nothing when no label is wrapped.
		/// </summary>
		internal void NotifyInnerChanges()
		{
			if (m_Label != null)
			{
				this.m_Label.NotifyChanges();
			}
		}
		#endregion
		#endregion
		#endregion
		#region class specific stuff

		#region properties
		
		#region public properties
		[Localization.Localized("Gets or sets the attachment data for the label")]
		[RefreshProperties(RefreshProperties.All)]
		public AttachMethodData AttachMethodData
		{
			get
			{
				return m_Label.AttachMethodData;
			}
			set
			{
				// ChartLabel ignores a value it reports as the same attachment, so setting an
				// equal object keeps the existing one.
				m_Label.AttachMethodData = value;
			}
		}
		[Localization.Localized("Gets or sets the label attachment method")]
		[RefreshProperties(RefreshProperties.All)]
		[XmlAttribute]
		public C1.Win.DorviRo.AttachMethodEnum AttachMethod
		{
			get
			{
				return m_Label.AttachMethod;
			}
			set
			{
				m_Label.AttachMethod = value;
			}
		}
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.All)]
		[Localization.Localized("Gets or sets whether a connecting line is drawn to an associated data point")]
		public bool Connected
		{
			get
			{
				return m_Label.Connected;
			}
			set
			{
				m_Label.Connected = value;
			}
		}
		[RefreshProperties(RefreshProperties.All)]
		[Localization.Localized("Gets or sets the offset distance from an associated data point")]
		[XmlAttribute]
		public int Offset
		{
			get
			{
				return m_Label.Offset;
			}
			set
			{
				m_Label.Offset = value;
			}
		}
		[RefreshProperties(RefreshProperties.All)]
		[XmlAttribute]
		[Localization.Localized("Gets or sets the position of the label relative it's specified location")]
		public C1.Win.DorviRo.LabelCompassEnum Compass
		{
			get
			{
				return m_Label.Compass;
			}
			set
			{
				m_Label.Compass = value;
			}
		}
		internal baseChartStyle _style
        {
            get
            {
                return this.m_Label.Style;
            }
        }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.All)]
		[Localization.Localized("Gets the Style object of the label.  Inherits from the ChartLabels.DefaultLabelStyle property")]
		public C1.Win.DorviRo.Style Style
		{
			get
			{
				// Created on first read and kept, so later reads return the same wrapper object.
				if (m_Style == null)
				{
					m_Style = C1.Win.DorviRo.Style.Wrap(m_Label.Style);
				}
				return m_Style;
			}
		}
        /// <summary>
        /// The style is written only when it holds attributes of its own; ResetStyle clears those
        /// attributes.
        /// </summary>
        public bool ShouldSerializeStyle()
        {
            return (this.Style._style.HasAttributes());
        }
        public void ResetStyle()
        {
            this.Style._style.ClearAttributes();
        }
		#endregion
		#region internal properties
		[XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal string StyleName
		{
			get
			{
				return m_Label.StyleName;
			}
			set
			{
				// Stored on the wrapped label; an empty name makes its getter fall back to the
				// assigned style's name.
				this.m_Label.StyleName = value;
			}
		}
		#endregion
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.All)]
		[XmlAttribute]
		[Localization.Localized("Gets the location of the label in chart control client coordinates.")]
		public Point Location
		{
			get
			{
				return this.m_Label.Location;
			}
			set
			{
				// Goes through SetLocation, so it raises no change notification and does not
				// recompute the connector; the next AutoPosition may overwrite it.
				if (m_Label != null)
				{
					this.m_Label.SetLocation(value);
				}
			}
		}
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localization.Localized("Gets or sets the size of the label in chart control client coordinates.  Modifying this value will change SizeDefault.")]
		public Size Size
		{
			get
			{
				return this.m_Label.Size;
			}
			set
			{
				// Marks the size as user-set after passing it to the wrapped label.
				this.m_Label.Size = value;
				this.SizeAssigned = true;
			}
		}
		[RefreshProperties(RefreshProperties.All)]
		[XmlAttribute]
		[Localization.Localized("Gets or sets the default size of the object.  Negative values will allow autopositioning.")]
		public Size SizeDefault
		{
			get
			{
				return m_Label.SizeDefault;
			}
			set
			{
				this.m_Label.SizeDefault = value;                
			}
		}
		/// <summary>
		/// (-1, -1) is the reset value, and a default is written when either side differs, e.g.
		/// (-1, 20) is serialized; negative sides make AutoPosition measure the content instead.
		/// </summary>
		public bool ShouldSerializeSizeDefault()
		{
			return m_Label.SizeDefault.Width != -1 || m_Label.SizeDefault.Height != -1;
		}
		public void ResetSizeDefault()
		{
			m_Label.SizeDefault = new Size(-1, -1);
		}
        
        [RefreshProperties(RefreshProperties.All)]
		[Localization.Localized("Get or sets the text of the label.")]
		public string Text
		{
			get
			{
				return this.m_Label.Text;
			}
			set
			{
				this.m_Label.Text = value;
			}
		}
		[RefreshProperties(RefreshProperties.All)]
		[XmlAttribute]
		[Localization.Localized("Gets or sets the label name")]
		public string Name
		{
			get
			{
				// Returns null when no label is wrapped; otherwise the wrapped label's fallback
				// chain applies.
				if (m_Label == null) return null;
				return this.m_Label.Name;
			}
			set
			{
				this.m_Label.Name = value;
			}
		}
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.All)]
		[Localization.Localized("Gets or sets the label visibility")]
		public bool Visible
		{
			get
			{
				return this.m_Label.Visible;
			}
			set
			{
				this.m_Label.Visible = value;
			}
		}
        [Localization.Localized("Gets or sets the tooltip text.")]
        public string TooltipText
        {
            get
            {
                return this.m_Label.TooltipText;
            }
            set
            {
                this.m_Label.TooltipText = value;
            }
        }
		[DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image Image
        {
            get
            {
                // Reads and writes the wrapped label's style directly rather than through Style,
                // and is hidden from designer serialization.
                return this.m_Label.m_ChartStyle.Image;
            }
            set
            {
				this.m_Label.m_ChartStyle.Image = value;				
            }
        }
		#endregion
		#endregion
		
	}
}
