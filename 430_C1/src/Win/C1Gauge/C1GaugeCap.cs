using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
	/// <summary>
    /// Defines a pointer cap for the <see cref="C1RadialGauge"/>.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Pointer cap is a backdrop shape that appears at the center of the Gauge.
	/// Center cap is good at hiding a pointer hub.
	/// </para>
	/// </remarks>
    public class C1GaugeCap : IHitTarget, IFillProvider, IDrawable
	{
		#region Internal stuff
    
		/// <summary>
        /// Initializes a new instance of the <see cref="C1GaugeCap"/> class.
		/// </summary>
		/// <param name="owner">The owner Gauge object of the pointer.</param>
        internal C1GaugeCap(C1RadialGauge owner)
        {
            // remember the owner
            this.owner = owner;
            // create the properties
            this.customImage = new C1GaugeCustomImage(this);
            this.border = new C1GaugeBorder(this);
            this.clippings = new ClippingCollection(this);
			this.filling = new C1GaugeFilling(this);
			this.gradient = new C1GaugeGradient(this);
			this.moreCircles = new CapCircleCollection(this);
			this.shadow = new C1GaugeShadow(this, false);
        }
		
        /// <summary>
        /// Releases the inner image of the custom image.
        /// </summary>
        internal void IsReady()
        {
            this.customImage.ReleaseInnerImage();
        }
        
        /// <inheritdoc/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void Load(XmlDocument doc)
        {
            XmlNode node = doc.SelectSingleNode("cap");
            if (node != null)
            {
                LoadFromXml(node);
            }
        }

		/// <summary>
		/// Loads the cap content from a specified <b>XmlNode</b>.
		/// </summary>
		/// <param name="node">The XML node</param>
		internal void LoadFromXml(XmlNode node)
		{
            LoadAttributes(node);
            LoadChildren(node);
		}

		/// <summary>
		/// Loads the cap properties.
		/// </summary>
		/// <param name="node">The node to select</param>
		internal void LoadAttributes(XmlNode node)
		{
            this.Visible = GaugeXmlHelper.ReadBoolAttribute(node, "visible", true);
            this.HitTestable = GaugeXmlHelper.ReadBoolAttribute(node, "hitTestable", true);
            this.BehindPointers = GaugeXmlHelper.ReadBoolAttribute(node, "behindPointers", false);
            this.Radius = GaugeXmlHelper.ReadDoubleAttribute(node, "radius", 10.0);
		}

		/// <summary>
		/// Loads the cap content.
		/// </summary>
		/// <param name="node">The node to select</param>
        internal void LoadChildren(XmlNode node)
		{
			this.Border.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "border"));
			this.Filling.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "filling"));
			this.Gradient.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "gradient"));
			this.CustomImage.ReadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "customImage"));
			this.Shadow.LoadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "shadow"));
			this.MoreCircles.Clear();
			foreach (XmlNode childNode in node.SelectNodes("moreCircles/capCircle"))
			{
				C1GaugeCapCircle capCircle = new C1GaugeCapCircle();
				this.MoreCircles.Add(capCircle);
				capCircle.Load(childNode);
			}
			this.Clippings.Clear();
			foreach (XmlNode childNode in node.SelectNodes("clippings/clipping"))
			{
				C1GaugeClipping clipping = new C1GaugeClipping();
				this.Clippings.Add(clipping);
				clipping.ReadXml(childNode);
			}
		}

        /// <inheritdoc/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void Save(XmlWriter writer)
        {
            writer.WriteStartElement("cap");
            SaveAttributes(writer);
            SaveChildren(writer);
            writer.WriteEndElement();
        }
		
		/// <summary>
		/// Saves the cap properties.
		/// </summary>
		/// <param name="writer">The writer to write to.</param>
		internal void SaveAttributes(XmlWriter writer)
		{
            GaugeXmlHelper.WriteBoolAttribute(writer, "visible", this.Visible, true);
            GaugeXmlHelper.WriteBoolAttribute(writer, "hitTestable", this.HitTestable, true);
            GaugeXmlHelper.WriteBoolAttribute(writer, "behindPointers", this.BehindPointers, false);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "radius", this.Radius, 10.0);
        }
		
		/// <summary>
		/// Saves the cap content.
		/// </summary>
		/// <param name="writer">The writer to write to.</param>
		internal void SaveChildren(XmlWriter writer)
		{
			if (this.ShouldSerializeBorder())
			{
				this.Border.SaveToXml(writer, "border");
			}
			if (this.ShouldSerializeFilling())
			{
				this.Filling.SaveToXml(writer, "filling");
			}
			if (this.ShouldSerializeGradient())
			{
				this.Gradient.SaveToXml(writer, "gradient");
			}
			if (this.ShouldSerializeCustomImage())
			{
				this.CustomImage.WriteXml(writer, "customImage");
			}
			if (this.ShouldSerializeShadow())
			{
				this.Shadow.SaveXml(writer, "shadow");
			}
			if (this.ShouldSerializeMoreCircles())
			{
				writer.WriteStartElement("moreCircles");
				foreach (C1GaugeCapCircle capCircle in this.MoreCircles)
				{
					capCircle.Save(writer);
				}
				writer.WriteEndElement();
			}
			if (this.ShouldSerializeClippings())
			{
				writer.WriteStartElement("clippings");
				foreach (C1GaugeClipping clipping in this.Clippings)
				{
					clipping.WriteXml(writer);
				}
				writer.WriteEndElement();
			}
		}
		
		/// <summary>
		/// Assigns the feature.
		/// </summary>
		/// <param name="source">The source for assignment.</param>
		internal void CopyFrom(C1GaugeCap source)
		{
            this.visible = source.visible;
            this.hitTestable = source.hitTestable;
            this.behindPointers = source.behindPointers;
            this.radius = source.radius;
            this.border.CopyFrom(source.border);
			this.filling.CopyFrom(source.filling);
			this.gradient.CopyFrom(source.gradient);
			this.customImage.CopyFrom(source.customImage);
			this.shadow.CopyFrom(source.shadow);
			foreach (C1GaugeCapCircle capCircle in source.moreCircles)
			{
				this.moreCircles.Add((C1GaugeCapCircle) ((ICloneable) capCircle).Clone());
			}
			foreach (C1GaugeClipping clipping in source.clippings)
			{
				this.clippings.Add((C1GaugeClipping) ((ICloneable) clipping).Clone());
			}
		}

		/// <summary>
		/// Determines whether the feature can be hit-tested.
		/// </summary>
		/// <returns><b>true</b> - hit-testable, <b>false</b> - not hit-testable.</returns>
		bool IHitTarget.NotifyOwner()
		{
			return this.GetHost();
		}

		/// <summary>
		/// Determines feature's container object.
		/// </summary>
		/// <returns>The container object.</returns>
		IShapeRenderer IHitTarget.GetHost()
		{
			return this.owner;
		}

		/// <summary>
		/// Gets hittestable filling source.
		/// </summary>
		/// <returns>The hittestable filling source.</returns>
		C1GaugeFilling IFillProvider.GetFilling()
		{
				return this.Filling;
			}
		
		/// <summary>
		/// Gets hittestable gradient source.
		/// </summary>
		/// <returns>The hittestable gradient source.</returns>
		C1GaugeGradient IFillProvider.GetGradient()
        {
                return this.Gradient;
            }
        
		/// <summary>
		/// Gets the Gauge object owner of the feature.
		/// </summary>
		C1GaugeBase IGaugeNode.NotifyOwner()
		{
                return this.owner;
			}
		
		/// <summary>
		/// Gets the container of the feature.
		/// </summary>
		GaugeContainer2 IGaugeNode.GetHost()
        {
				return this.owner.GaugeContainer;
            }

		/// <summary>
		/// Invalidates the feature.
		/// </summary>
		void IGaugeNode.SetVisible(bool invalidateCache)
		{
			this.NotifyOwner();
		}

		/// <summary>
		/// Draws the feature.
		/// </summary>
		/// <param name="g">The graphics object to use.</param>
		/// <param name="shadow">Indicates whether shadow is drawed to a different graphics object.</param>
		void IDrawable.Draw(Graphics g, bool shadow)
		{	
			// draw to temporal graphics for the shadow or just to the specified graphics object?
			if (! shadow || this.shadow.OpacityInt > 0)
			{
				this.owner.DrawCap(g, shadow);
			}
		}
		
		/// <summary>
		/// Determines whether the shadow is actual
		/// </summary>
		/// <returns><b>true</b> - the shadow is actual</returns>
		bool IDrawable.IsReady()
		{
			return this.shadow.ResolveValues();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the owner Gauge object of the object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public C1RadialGauge Owner
		{
			get
			{
				return this.owner;
			}
		}

        /// <summary>
        /// Determines whether the pointer cap can be hit-tested.
        /// </summary>
		[C1Description("C1GaugeCap.HitTestable", "Indicates whether the pointer cap can be hit-tested.")]
		[DefaultValue(true)]
        [C1Category("Behavior")]
        public bool HitTestable
        {
            get
            {
                return this.hitTestable;
            }
            set
            {
                if (this.hitTestable != value)
                {
                    this.hitTestable = value;
                    if (owner.InnerEnabled)
                    {
                        GaugeContainer2 shapesHT = owner.GaugeContainer;
                        if (shapesHT != null)
                        {
                            shapesHT.QueuePaint(owner, this, false);
                        }
                    }
                    this.NotifyOwner();
                }
            }
        }

        /// <summary>
        /// Specifies the logical radius of the pointer cap
        /// </summary>
		[C1Description("C1GaugeCap.Radius", "Specifies the logical radius of the pointer cap.")]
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
                    this.NotifyOwner();
                }
            }
        }
        
		/// <summary>
		/// The border of the pointer cap
		/// </summary>
		[C1Description("C1GaugeCap.Border", "The properties of the pointer cap border.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(BorderExpandableConverter))]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Appearance")]
		public C1GaugeBorder Border
		{
			get
			{
				return this.border;
			}
			set
			{
				if (value != null)
				{
					this.border.CopyFrom(value);
					this.NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="Border"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> indicates that the property should be saved.</returns>
		protected bool ShouldSerializeBorder()
		{
			return GaugeUtils.HasSerializableProperties(this.border);
		}

		/// <summary>
		/// Resets the <see cref="Border"/> property.
		/// </summary>
		protected void ResetBorder()
		{
			this.border.CommonBorderName = String.Empty;
		}

		/// <summary>
		/// The collection of clippings.
		/// </summary>
		[C1Description("C1GaugeCap.Clippings", "Collection of shapes that form the clipping region.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Appearance")]
		public ClippingCollection Clippings
		{
			get
			{
				return this.clippings;
			}
		}

		/// <summary>
		/// Determines whether the <see cref="Clippings"/> property should be persisted.
		/// </summary>
		/// <returns><b>true</b> indicates that the property should be saved.</returns>
		protected bool ShouldSerializeClippings()
		{
			return this.clippings.Count > 0;
		}

		/// <summary>
		/// Filling of the cap
		/// </summary>
		[C1Description("C1GaugeCap.Filling", "Adjusts the interior filling of the pointer cap.")]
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
					this.NotifyOwner();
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
		/// Gradient of the cap.
		/// </summary>
		[C1Description("C1GaugeCap.Gradient", "Encapsulates properties of a color gradient.")]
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
					this.NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="Gradient"/> property should be persisted
		/// </summary>
		/// <returns><b>true</b> indicates that the property should be saved</returns>
		protected bool ShouldSerializeGradient()
		{
			return GaugeUtils.HasSerializableProperties(this.gradient);
		}

		/// <summary>
		/// Resets the <see cref="Gradient"/> property
		/// </summary>
		protected void ResetGradient()
		{
			this.gradient.CommonGradientName = String.Empty;
		}

		/// <summary>
		/// The collection of more circles that form the cap
		/// </summary>
		[C1Description("C1GaugeCap.MoreCircles", "Collection of circles for the pointer cap.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Appearance")]
		public CapCircleCollection MoreCircles
		{
			get
			{
				return this.moreCircles;
			}
		}

		/// <summary>
		/// Determines whether the <see cref="MoreCircles"/> property should be persisted
		/// </summary>
		/// <returns><b>true</b> indicates that the property should be saved</returns>
		protected bool ShouldSerializeMoreCircles()
		{
			return this.moreCircles.Count > 0;
		}

		/// <summary>
		/// Custom image to draw on the pointer cap
		/// </summary>
		[C1Description("C1GaugeCap.CustomImage", "The custom image to draw on the pointer cap.")]
		[TypeConverter(typeof(CustomImageExpandableConverter))]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Appearance")]
		public C1GaugeCustomImage CustomImage
		{
			get
			{
				return this.customImage;
			}
			set
			{
				if (value != null)
				{
					this.customImage.CopyFrom(value);
					this.NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="CustomImage"/> property should be persisted
		/// </summary>
		/// <returns><b>true</b> indicates that the property should be saved</returns>
		protected bool ShouldSerializeCustomImage()
		{
			return GaugeUtils.HasSerializableProperties(this.customImage);
		}

		/// <summary>
		/// Resets the <see cref="CustomImage"/> property
		/// </summary>
		protected void ResetCustomImage()
		{
			this.customImage.CommonImageName = String.Empty;
		}

		/// <summary>
		/// Shadow of the pointer cap
		/// </summary>
		[C1Description("C1GaugeCap.Shadow", "Encapsulates properties of the pointer cap shadow.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ShadowExpandableConverter))]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Appearance")]
		public C1GaugeShadow Shadow
		{
			get
			{
				return this.shadow;
			}
			set
			{
				if (value != null)
				{
					this.shadow.CopyFrom(value);
					this.NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="Shadow"/> property should be persisted
		/// </summary>
		/// <returns><b>true</b> indicates that the property should be saved</returns>
		protected bool ShouldSerializeShadow()
		{
			return GaugeUtils.HasSerializableProperties(this.shadow);
		}

		/// <summary>
		/// Resets the <see cref="Shadow"/> property
		/// </summary>
		protected void ResetShadow()
		{
			this.shadow.CommonShadowName = String.Empty;
		}

		/// <summary>
		/// Indicates whether the pointer cap should appear behind the Gauge pointers
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Appearance")]
		[C1Description("C1GaugeCap.BehindPointers", "Indicates whether the pointer cap should appear behind the Gauge pointers.")]
		public bool BehindPointers
		{
			get
			{
                return this.behindPointers;
			}
			set
			{
                if (this.behindPointers != value)
                {
                    this.behindPointers = value;
                    this.NotifyOwner();
                }
			}
		}

		/// <summary>
		/// Indicates whether the pointer cap is visible
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1GaugeCap.Visible", "Indicates whether the pointer cap is visible.")]
		[C1Category("Behavior")]
		public bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
                if (this.visible != value)
                {
                	this.visible = value;
                    if (owner.InnerEnabled)
                    {
                        GaugeContainer2 shapesHT = owner.GaugeContainer;
                        if (shapesHT != null)
                        {
                            shapesHT.QueuePaint(owner, this, false);
                        }
                    }
                    owner.InvalidateGauge(false);
                }
			}
		}

		/// <summary>
		/// Presents the object in text form.
		/// </summary>
		/// <returns>The text that identifies the object.</returns>
		public override string ToString()
		{
			string s = this.GetType().ToString();
			s = s.Substring(s.LastIndexOf('.') + 1);
			string ownerName = owner.Name;
			if (ownerName.Length > 0)
			{
				s = String.Format("{0} [{1}.Cap]", s, ownerName);
			}
			return s;
		}

		#endregion

		#region Implementation
		
		/// <summary>
		/// Determines whether the cap is hittestable
		/// </summary>
		/// <returns><b>true</b> - the shape is hittestable</returns>
		internal bool GetHost()
        {
            return this.hitTestable && owner.InnerEnabled;
        }

		/// <summary>
		/// Invalidates the cap
		/// </summary>
		internal void NotifyOwner()
        {
			if (this.Visible)
			{
				owner.InvalidateGauge(false);
			}
        }
		
		#endregion

        #region Private data
        
        private C1RadialGauge owner;
        private C1GaugeCustomImage customImage;
		private C1GaugeBorder border;
		private ClippingCollection clippings;
		private C1GaugeFilling filling;
		private C1GaugeGradient gradient;
		private CapCircleCollection moreCircles;
		private C1GaugeShadow shadow;
        private bool behindPointers;
        private double radius = 10.0; // logical radius
        private bool visible = true;
        private bool hitTestable = true;
        
        #endregion
	}
}
