using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
    /// <summary>
    /// Defines properties of the border.
    /// </summary>
	/// <remarks>
    /// The <see cref="C1GaugeBorder"/> class is a feature designed to draw borders 
    /// and frames of objects.
    /// </remarks>
	public class C1GaugeBorder
	{
		#region Internal stuff
		
		/// <summary>
		/// The owner of the feature
		/// </summary>
	    private IGaugeNode owner;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1GaugeBorder"/> class
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1GaugeBorder()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1GaugeBorder"/> class
		/// </summary>
		/// <param name="owner">The feature that is the owner of the instance</param>
        internal C1GaugeBorder(IGaugeNode owner)
        {
            // keep the owner
            this.owner = owner;
        }

		/// <summary>
		/// Loads the content from an XML node
		/// </summary>
		/// <param name="node">The node associated with the feature</param>
		internal void LoadFromXml(XmlNode node)
		{
			CommonBorderName = GaugeXmlHelper.ReadStringAttribute(node, "commonBorderName", String.Empty);
			string sLineStyle = GaugeXmlHelper.ReadStringAttribute(node, "lineStyle", String.Empty);
			if (sLineStyle.Length > 0)
			{
				LineStyle = (C1GaugeBorderStyle) Enum.Parse(typeof(C1GaugeBorderStyle), sLineStyle);
			}
			else
			{
				LineStyle = C1GaugeBorderStyle.Solid;
			}
			Thickness = GaugeXmlHelper.ReadDoubleAttribute(node, "thickness", 0.1);
			string sColor = GaugeXmlHelper.ReadStringAttribute(node, "color", String.Empty);
			if (sColor.Length > 0)
			{
				Color = GaugeUtils.StringToColor(sColor);
			}
			else
			{
				ResetColor();
			}
		}

		/// <summary>
		/// Saves the content of the feature
		/// </summary>
		/// <param name="writer">The writer to write to</param>
		/// <param name="name">The name of the element</param>
        internal void SaveToXml(XmlWriter writer, string name)
        {
            writer.WriteStartElement(name);
            GaugeXmlHelper.WriteStringAttribute(writer, "commonBorderName", CommonBorderName, String.Empty);
			if (LineStyle != C1GaugeBorderStyle.Solid)
			{
				writer.WriteAttributeString("lineStyle", LineStyle.ToString());
			}
			GaugeXmlHelper.WriteDoubleAttribute(writer, "thickness", Thickness, 0.1);
			if (ShouldSerializeColor())
			{
				writer.WriteAttributeString("color", GaugeUtils.ColorToString(Color));
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Copies the settings of another border.
		/// </summary>
		/// <param name="source">The source for copying.</param>
		internal void CopyFrom(C1GaugeBorder source)
		{
			this.commonBorderName = source.commonBorderName;
			this.lineStyle = source.lineStyle;
			this.thickness = source.thickness;
			this.color = source.color;
		}

		#endregion
	
		#region Properties

		/// <summary>
		/// The name of the common border used by the object.
		/// </summary>
		[DefaultValue("")]
		[Browsable(false)]
        public string CommonBorderName
		{
            get
            {
                return commonBorderName;
            }
			set
			{
				if (value == null)
				{
					value = String.Empty;
				}
				if (commonBorderName != value)
				{
					commonBorderName = value;
					ApplyChanges();
				}
			}
		}

		/// <summary>
		/// Specifies the style of lines drawn with a border.
		/// </summary>
		[C1Description("C1GaugeBorder.LineStyle", "Specifies the style of lines drawn with a border.")]
		[DefaultValue(C1GaugeBorderStyle.Solid)]
        public C1GaugeBorderStyle LineStyle
		{
			get
			{
				return this.lineStyle;
			}
			set
			{
				if (this.lineStyle != value)
				{
					this.lineStyle = value;
					ApplyChanges();
				}
			}
		}

		/// <summary>
		/// Specifies the logical thickness of the border.
		/// Negative value specifies the border width in pixels.
		/// </summary>
		[C1Description("C1GaugeBorder.Thickness", "Specifies the logical thickness of the border. Negative value specifies the border width in pixels.")]
		[DefaultValue(0.1)]
        public double Thickness
		{
			get
			{
				return this.thickness;
			}
			set
			{
				if (this.thickness != value &&
					value != 0f)
				{
					this.thickness = value;
					ApplyChanges();
				}
			}
		}

		/// <summary>
		/// Specifies the Color of the border.
		/// </summary>
		[C1Description("C1GaugeBorder.Color", "Specifies the Color of the border.")]
		public Color Color
		{
			get
			{
				return this.color;
			}
			set
			{
				if (this.color != value)
				{
					this.color = value;
					ApplyChanges();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="Color"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> indicates that the property should be saved.</returns>
		protected bool ShouldSerializeColor()
		{
			return Color != Color.Empty;
		}

		/// <summary>
		/// Resets the <see cref="Color"/> property.
		/// </summary>
		protected void ResetColor()
		{
			Color = Color.Empty;
		}

		#endregion
		
		#region Implementation
		
		/// <summary>
		/// Gets the owner of the feature.
		/// </summary>
		internal IGaugeNode OwnerInner
		{
			get
			{
				return this.owner;
			}
		}
		
		/// <summary>
		/// Applies changes of the feature to its owner.
		/// </summary>
        private void ApplyChanges()
        {
            if (this.owner != null)
            {
                this.owner.SetVisible(true);
            }
        }
		
		/// <summary>
		/// Creates a new <b>Pen</b> object for specified rendering resolution 
		/// and using appropriate sources of filling properties.
		/// </summary>
		/// <param name="scale">The rendering resolution</param>
		/// <returns>The newly created <b>Pen</b> object</returns>
		internal Pen CreatePen(double scale)
		{
			// look up the common border, if any
			CommonBorder commonBorder = null;
			string sCommonBorderName = this.CommonBorderName;
			if (sCommonBorderName.Length > 0)
			{
                C1GaugeBase gauge = this.owner.NotifyOwner();
                if (gauge != null)
                {
                    commonBorder = gauge.CommonBorders[sCommonBorderName];
                }
                if (commonBorder == null)
                {
                    commonBorder = this.owner.GetHost().CommonBorders()[sCommonBorderName];
                }
			}
			double thickness;
			C1GaugeBorderStyle lineStyle;
			Color color;
			if (commonBorder != null)
			{
				thickness = commonBorder.Thickness;
				lineStyle = commonBorder.LineStyle;
				color = commonBorder.Color;
			}
			else
			{
				thickness = this.thickness;
				lineStyle = this.lineStyle;
				color = this.color;
			}
			if (lineStyle == C1GaugeBorderStyle.None)
			{
				return null;
			}
			if (color.IsEmpty)
			{
				color = this.owner.GetHost().OwnerForeColor();
			}
			// determines width that does not depend on the logical size of the Gauge
			if (thickness < 0.0)
			{
                thickness = -thickness;
			}
			else
			{
				thickness *= scale;
            }
            // create the pen
			Pen result = new Pen(color, (float) thickness);
			// setup the line style
			switch (lineStyle)
			{
                case C1GaugeBorderStyle.Dash:
					result.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
					break;
                case C1GaugeBorderStyle.Dot:
					result.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
					break;
                case C1GaugeBorderStyle.DashDot:
					result.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
					break;
                case C1GaugeBorderStyle.DashDotDot:
					result.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
					break;
			}
			result.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
			result.StartCap = System.Drawing.Drawing2D.LineCap.Round;
			result.EndCap = System.Drawing.Drawing2D.LineCap.Round;
			// all done
			return result;
		}

		#endregion

	    #region Private data

        private string commonBorderName = String.Empty;
	    private C1GaugeBorderStyle lineStyle = C1GaugeBorderStyle.Solid;
        private double thickness = 0.1; // logical thickness of the Gauge border
	    private Color color = Color.Empty;

		#endregion
	}
}
