/*
 * A chart axis label that pairs a numeric position on the axis with display text. Each property
 * setter stores its value and then calls NotifyChanges, so the edit is passed up the owner chain
 * that Notifier keeps. AxisValue and Value read and write the same field. AxisValue is hidden from
 * browsing and editors, and Value is hidden from designer serialization.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

using C1.Util.Localization;


namespace C1.Win.VeldeRix
{
	public class Chart3DAxisLabel : Notifier, ICloneable
	{
		/// <summary>
		/// The clone gets only the text and value, not the owner, so its edits notify no one until
		/// a collection inserts it and assigns one.
		/// </summary>
		object ICloneable.Clone()
		{
			Chart3DAxisLabel lbl = new Chart3DAxisLabel();
			lbl.labelText = this.labelText;
			lbl.labelValue = this.labelValue;
			return lbl;
		}

		private string labelText = "";
		private double labelValue;

		// Constructors

		public Chart3DAxisLabel()
		{
		}

		internal Chart3DAxisLabel(INotifyChanges owner) : base(owner)
		{
		}

		/// <summary>
		/// Assigns the fields directly, so no change notice is raised here.
		/// </summary>
		internal Chart3DAxisLabel(string text, double val)
		{
			this.labelText = text;
			this.labelValue = val;
		}


		// Properties

		[C1Description("Label text")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute()]
		public string Text
		{
			get { return this.labelText; }
			set 
			{
				this.labelText = value;
				this.NotifyChanges();
			}
		}

		[Browsable(false)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[C1Description("Value on axis for this label")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute()]
		public double AxisValue
		{
			get { return this.labelValue; }
			set
			{
				this.labelValue = value;
				this.NotifyChanges();
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Value on axis for this label")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute()]
		public double Value
		{
			get { return this.labelValue; }
			set
			{
				this.labelValue = value;
				this.NotifyChanges();
			}
		}


		/// <summary>
		/// The number comes first, then the text: value 2.5 with text "Q1" gives "2.5,Q1". The
		/// number is formatted with CurrentCulture, so under a comma-decimal culture it reads
		/// "2,5,Q1".
		/// </summary>
		public override string ToString()
		{
			return this.labelValue.ToString( System.Globalization.CultureInfo.CurrentCulture ) + "," + this.labelText;
		}
	}
}
