using System;
using System.ComponentModel;
using C1.Win.VeldeRix;
using System.Windows.Forms;
using System.Xml.Serialization;
namespace C1.Win.VeldeRix {
	/// <summary>
	/// The <see cref="Chart3DAxisLabel"/> class is a label in a VeldeRix control. It
	/// contains the text to be displayed as well as the position on the x-axis.
	/// </summary>
	public class Chart3DAxisLabel : Notifier, ICloneable
	{
		/// <summary>
		/// Only text and value are copied; the clone has no owner, so its changes notify nobody
		/// until it is added to a collection.
		/// </summary>
		object ICloneable.Clone()
		{
			 Chart3DAxisLabel clone=new Chart3DAxisLabel();
			clone.m_text = this.m_text;
			clone.m_val = this.m_val;
			return clone;
		}
		#region --internal fields--
		private string m_text = "";
		private double m_val;
		#endregion
		/// <summary>
		/// Creates an instance of this class.
		/// </summary>
		public Chart3DAxisLabel() : base()
		{
		}
		internal Chart3DAxisLabel(INotifyChanges owner) : base(owner){}
		internal Chart3DAxisLabel(string text, double val) : base()
		{
			this.m_text = text;
			this.m_val = val;
		}


		/// <summary>
		/// Gets or sets the text of the label.
		/// </summary>
		[DescriptionText("Label text")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string Text 
		{
			get {
				return m_text;
			}
			set {
				m_text = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the axis value for the label.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Value on axis for this label")]
		[XmlAttribute]
		[Browsable(false)]
		public double AxisValue {
			get {
				return this.m_val;
			}
			set {
				// AxisValue and Value share one field; AxisValue is hidden from the designer and
				// Value is the one shown.
				this.m_val = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the axis value for the label.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Value on axis for this label")]
		public double Value {
			get {
				return this.m_val;
			}
			set {
				this.m_val = value;
				NotifyChanges();
			}
		}

		#region --base class overrides--
		/// <summary>
		/// Returns string representation of object and its values
		/// </summary>
		override public string ToString() {
			// The number is formatted with the current culture, so the separator in the output
			// varies by locale.
			return m_val.ToString(System.Globalization.CultureInfo.CurrentCulture) + "," + m_text;
		}
		#endregion

	}
}
