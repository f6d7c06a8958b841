using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.VeldeRix;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace C1.Win.VeldeRix
{
	/// <summary>
	/// The <see cref="Chart3DElevation"/> contains the settings used for 
	/// drawing the elevation.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DElevation
	{

		private bool dropLines=false;
		private bool depthCue=false;
		private byte transparency=255;
		private System.Drawing.Color meshTopColor=System.Drawing.Color.Black;
		private System.Drawing.Color meshBottomColor=System.Drawing.Color.Black;
		private System.Drawing.Color shadedTopColor=System.Drawing.Color.White;
		private System.Drawing.Color shadedBottomColor=System.Drawing.Color.DarkGray;
		private bool isMeshed=true;
		private bool isShaded=true;
		private INotifyChanges owner;
		/// <summary>
		/// Setting an owner also rebuilds every pen and brush from the stored colours.
		/// </summary>
		internal INotifyChanges Owner
		{
			set
			{
				owner=value;
				CreateGraphicsObjects();
			}
		}
		internal System.Drawing.Pen MeshTopPen;
		internal System.Drawing.Pen MeshBottomPen;
		internal System.Drawing.SolidBrush ShadedTopBrush;
		internal System.Drawing.SolidBrush ShadedBottomBrush;
		internal System.Drawing.SolidBrush GrayBrush;
		internal Chart3DElevation()
		{
		}
		internal Chart3DElevation(INotifyChanges A_0)
		{
			owner=A_0;
			CreateGraphicsObjects();
		}
		internal Chart3DElevation(bool A_0, bool A_1, bool A_2, bool A_3, byte A_4, System.Drawing.Color A_5, System.Drawing.Color A_6, System.Drawing.Color A_7, System.Drawing.Color A_8)
		{
			isMeshed=A_0;
			isShaded=A_1;
			dropLines=A_2;
			depthCue=A_3;
			transparency=A_4;
			meshTopColor=A_5;
			meshBottomColor=A_6;
			shadedTopColor=A_7;
			shadedBottomColor=A_8;
			CreateGraphicsObjects();
		}
		internal void CreateGraphicsObjects()
		{
			// A zero pen width draws one-pixel lines whatever the transform.
			MeshTopPen=new System.Drawing.Pen(meshTopColor,0f);
			MeshBottomPen=new System.Drawing.Pen(meshBottomColor,0f);
			// The transparency byte becomes the alpha of each shaded brush; the mesh pens stay
			// opaque.
			ShadedTopBrush=new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(transparency,shadedTopColor));
			ShadedBottomBrush=new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(transparency,shadedBottomColor));
			GrayBrush=new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(transparency,System.Drawing.Color.Gray));
		}

		/// <summary>
		/// Gets or sets whether two-dimensional drop lines are drawn from the data points to the xz-plane.
		/// </summary>
		/// <value>
		/// If <see langword="true"/>, the line will be two-dimensional.
		/// </value>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Points drop lines")]
		[System.ComponentModel.DefaultValue(false)]
		[XmlAttribute]
		public bool DropLines {
			get {
				return dropLines;
			}
			set {
				dropLines = value;
				this.NotifyOwner();
			}
		}
		
		/// <summary>
		/// Gets or sets whether the size of point symbols should be reflect the depth, creating an 
		/// illusion of two-dimensionality.
		/// </summary>
		/// <value>
		/// If <see langword="true"/>, the size of point symbols will reflect depth.
		/// </value>
		/// <seealso cref="DropLines"/>
		[DescriptionText("Size of point symbols depends on distance")]
		[System.ComponentModel.DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public bool DepthCue 
		{
			get 
			{
				return depthCue;
			}
			set 
			{
				depthCue = value;
				this.NotifyOwner();
			}
		}
		
		
		/// <summary>
		/// Only the alpha channel changes; the brush RGB stays as it was.
		/// </summary>
		private void ApplyTransparency()
		{
			if (this.ShadedTopBrush!=null)
			{
				this.ShadedTopBrush.Color=System.Drawing.Color.FromArgb(transparency,this.ShadedTopBrush.Color);
			}
			if (this.ShadedBottomBrush!=null)
			{
				this.ShadedBottomBrush.Color=System.Drawing.Color.FromArgb(transparency,this.ShadedBottomBrush.Color);
			}
			if (this.GrayBrush!=null)
			{
				this.GrayBrush.Color=System.Drawing.Color.FromArgb(transparency,this.GrayBrush.Color);
			}
		}

		/// <summary>
		/// Gets or sets the transparency value. Valid values are 0- total transparency to 255 no transparency.
		/// </summary>
		[System.ComponentModel.DefaultValue((byte)255)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Gets or sets transparency of data plotting")]
		[XmlAttribute]
		public byte Transparency {
			get
			{
				return transparency;
			}
			set
			{
				transparency = value;
				this.ApplyTransparency();
				this.NotifyOwner();
			}
		}
		
		/// <summary>
		/// Gets or sets the color of the lines on the top half of the elevation.
		/// </summary>
		/// <value>The top mesh color.</value>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Mesh top color")]
		[System.ComponentModel.DefaultValue(typeof(Color), "Black")]
		[XmlAttribute]
		public System.Drawing.Color MeshTopColor {
			get
			{
				return meshTopColor;
			}
			set
			{
				meshTopColor = value;
				// Before the pens exist only the field is updated and the owner is not notified;
				// CreateGraphicsObjects picks up the colour later.
				if(MeshTopPen != null)
				{
					MeshTopPen.Color = value;
					this.NotifyOwner();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the color of the lines on the bottom half of the elevation.
		/// </summary>
		/// <value>The bottom mesh color.</value>
		[System.ComponentModel.DefaultValue(typeof(Color), "Black")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Mesh bottom color")]
		public System.Drawing.Color MeshBottomColor {
			get
			{
				return meshBottomColor;
			}
			set
			{
				meshBottomColor = value;
				if(MeshBottomPen != null)
				{
					MeshBottomPen.Color = value;
					this.NotifyOwner();
				}
			}
		}
		
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Color SurfaceTopColor {
			get
			{
				return ShadedTopColor;
			}
			set
			{
				ShadedTopColor = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the color of the top half shaded points.
		/// </summary>
		/// <value>The shaded top color.</value>
		[RefreshProperties(RefreshProperties.Repaint)]
		[System.ComponentModel.DefaultValue(typeof(Color), "White")]
		[DescriptionText("Shaded top color")]
		[XmlAttribute]
		public System.Drawing.Color ShadedTopColor {
			get
			{
				return shadedTopColor;
			}
			set
			{
				shadedTopColor = value;
				// Brush colour keeps the current transparency as its alpha, so Transparency and
				// this colour can be set in either order.
				if(ShadedTopBrush != null)
				{
					ShadedTopBrush.Color = System.Drawing.Color.FromArgb(transparency,value);
					this.NotifyOwner();
				}
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Drawing.Color SurfaceBottomColor {
			get
			{
				return ShadedBottomColor;
			}
			set
			{
				ShadedBottomColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the color of the bottom half shaded points.
		/// </summary>
		/// <value>The shaded bottom color.</value>
		[XmlAttribute]
		[System.ComponentModel.DefaultValue(typeof(Color), "DarkGray")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Shaded bottom color")]
		public System.Drawing.Color ShadedBottomColor {
			get
			{
				return shadedBottomColor;
			}
			set
			{
				shadedBottomColor = value;
				if(ShadedBottomBrush != null)
				{
					ShadedBottomBrush.Color = System.Drawing.Color.FromArgb(transparency, value);
					this.NotifyOwner();
				}
			}
		}

  
		/// <summary>
		/// Gets or sets whether the elevation should be meshed i.e. coloring between the mesh lines.
		/// </summary>
		[DescriptionText("Is plotting meshed")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[System.ComponentModel.DefaultValue(true)]
		public bool IsMeshed {
			get
			{
				return this.isMeshed;
			}
			set
			{
				this.isMeshed = value;
				this.NotifyOwner();
			}
		}
		
		/// <summary>
		/// Gets or sets whether the elevation render shaded i.e. the mesh is colored between the mesh lines.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		[DescriptionText("Is plotting shaded")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool IsShaded {
			get
			{
				return this.isShaded;
			}
			set
			{
				this.isShaded = value;
				this.NotifyOwner();
			}
		}
		private void NotifyOwner()
		{
			if (this.owner!=null)
			{
				this.owner.NotifyChanges();
			}
		}

		/// <summary>
		/// Indicate if there is any change from the default style.
		/// </summary>
		internal bool IsDefault()
		{
			// True only when every setting equals its field initializer, i.e. the DefaultValue
			// attributes above.
			return !dropLines && !depthCue && transparency == 255 
				&& (meshTopColor.Equals(System.Drawing.Color.Black)) && meshBottomColor.Equals(System.Drawing.Color.Black)
				&& (shadedTopColor.Equals(System.Drawing.Color.White)) && shadedBottomColor.Equals(System.Drawing.Color.DarkGray) 
				&& isMeshed && isShaded;
		}
	}
}
