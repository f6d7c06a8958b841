using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Circle that forms a Gauge pointer cap. For the use in <see cref="C1GaugeCap.MoreCircles"/> collection.
	/// </summary>
	public class C1GaugeCapCircle: ICloneable, IFillProvider
	{
	    #region Private data
	        
        private C1GaugeCap owner; // owner cap of the circle (if any)
        private C1GaugeFilling filling;
        private C1GaugeGradient gradient;
        private double radius = 10.0; // logical radius of the circle

	    #endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="C1GaugeCapCircle" /> class.
		/// </summary>
		public C1GaugeCapCircle()
		{
			this.filling = new C1GaugeFilling(this);
			this.gradient = new C1GaugeGradient(this);
		}

        internal virtual void Load(XmlNode node)
		{
            this.Radius = GaugeXmlHelper.ReadDoubleAttribute(node, "radius", 10.0);
			this.Filling.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "filling"));
			this.Gradient.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "gradient"));
		}

        internal virtual void Save(XmlWriter writer)
        {
            writer.WriteStartElement("capCircle");
            GaugeXmlHelper.WriteDoubleAttribute(writer, "radius", this.Radius, 10.0);
			if (this.ShouldSerializeFilling())
			{
				this.Filling.SaveToXml(writer, "filling");
			}
			if (this.ShouldSerializeGradient())
			{
				this.Gradient.SaveToXml(writer, "gradient");
			}
			writer.WriteEndElement();
        }

		/// <summary>
		/// Creates a copy of the object
		/// </summary>
		/// <returns>The copy of the object</returns>
		object ICloneable.Clone()
		{
			C1GaugeCapCircle result = new C1GaugeCapCircle();
			result.radius = this.radius;
			result.filling.CopyFrom(this.filling);
			result.gradient.CopyFrom(this.gradient);
			return result;
		}

		/// <summary>
		/// Gets the Gauge object the object is owned by.
		/// </summary>
		C1GaugeBase IGaugeNode.NotifyOwner()
		{
				if (this.owner == null)
				{
					return null;
				}
				return ((IGaugeNode) this.owner).NotifyOwner();
			}

		/// <summary>
		/// Gets the container of the feature
		/// </summary>
		GaugeContainer2 IGaugeNode.GetHost()
		{
				if (this.owner == null)
				{
					return null;
				}
				return ((IGaugeNode) this.owner).GetHost();
			}

		/// <summary>
		/// Invalidates the feature
		/// </summary>
		/// <param name="invalidateCache">Specifies whether the cache must be invalidated</param>
		void IGaugeNode.SetVisible(bool invalidateCache)
		{
			this.NotifyOwnerChanged();
		}
		
		#region Public members

        /// <summary>
        /// Hittestable filling source
        /// </summary>
        C1GaugeFilling IFillProvider.GetFilling()
        {
                return this.Filling;
            }

		/// <summary>
		/// Hittestable gradient source
		/// </summary>
		C1GaugeGradient IFillProvider.GetGradient()
		{
				return this.Gradient;
			}

		/// <summary>
		/// Gets the owner that the object is defined in the context of.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public C1GaugeCap Owner
		{
			get
			{
				return this.owner;
			}
		}

		/// <summary>
		/// Specifies the circle radius in logical coordinates
		/// </summary>
		[C1Description("C1GaugeCapCircle.Radius", "Specifies the circle radius in logical coordinates.")]
		[DefaultValue(10.0)]
		[C1Category("Layout")]
		public double Radius
		{
			get
			{
				return this.radius;
			}
			set
			{
				if (this.radius != value &&
					value >= 0)
				{
					this.radius = value;
					this.NotifyOwnerChanged();
				}
			}
		}

		/// <summary>
		/// Filling of the cap circle
		/// </summary>
		[C1Description("C1GaugeCapCircle.Filling", "Adjusts the interior filling of the circle.")]
		[TypeConverter(typeof(FillingExpandableConverter))]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Appearance")]
		public C1GaugeFilling Filling
		{
			get
			{
				return this.filling;
			}
			set
			{
				if (value != null)
				{
					this.filling.CopyFrom(value);
					this.NotifyOwnerChanged();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="Filling"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> indicates that the property should be saved.</returns>
		protected bool ShouldSerializeFilling()
		{
			return GaugeUtils.HasSerializableProperties(this.filling);
		}

		/// <summary>
		/// Resets the <see cref="Filling"/> property.
		/// </summary>
		protected void ResetFilling()
		{
			this.filling.CommonFillingName = String.Empty;
		}

		/// <summary>
		/// Gradient of the cap circle
		/// </summary>
		[C1Description("C1GaugeCapCircle.Gradient", "Encapsulates properties of a color gradient.")]
		[TypeConverter(typeof(GradientExpandableConverter))]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Appearance")]
		public C1GaugeGradient Gradient
		{
			get
			{
				return this.gradient;
			}
			set
			{
				if (value != null)
				{
					this.gradient.CopyFrom(value);
					this.NotifyOwnerChanged();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="Gradient"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> indicates that the property should be saved.</returns>
		protected bool ShouldSerializeGradient()
		{
			return GaugeUtils.HasSerializableProperties(this.gradient);
		}

		/// <summary>
		/// Resets the <see cref="Gradient"/> property.
		/// </summary>
		protected void ResetGradient()
		{
			this.gradient.CommonGradientName = String.Empty;
		}
		
		#endregion

		/// <summary>
		/// Sets the owner cap of the circle.
		/// </summary>
		/// <param name="cap">The owner cap.</param>
		internal void SetOwnerCap(C1GaugeCap cap)
		{
			this.owner = cap;
		}
		
		/// <summary>
		/// Draws the shape.
		/// </summary>
		/// <param name="g">The graphics context to use to draw.</param>
		/// <param name="layout">The layout to draw in.</param>
		internal void Draw(Graphics g, RadialLayout layout)
		{
			double d = this.Radius * layout.scale;
			GaugeRect rectCircle = new GaugeRect(
				layout.centerX - d, layout.centerY - d, 
				d + d, d + d);
			Brush brush = this.Filling.CreateBrush(rectCircle);
			if (brush != null)
			{
				g.FillEllipse(brush, rectCircle.ToRectangleF());
				brush.Dispose();
			}
		}

		/// <summary>
		/// Invalidates the feature
		/// </summary>
		internal void NotifyOwnerChanged()
		{
			if (this.owner != null)
			{
				this.owner.NotifyOwner();
			}
		}								
	}
}
