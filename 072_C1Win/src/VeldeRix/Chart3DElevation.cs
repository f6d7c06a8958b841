/*
 * Stores how an elevation-style 3D plot is drawn: flags for drop lines, depth cue, meshing and
 * shading, a transparency byte and four colors. It also keeps GDI+ pens and brushes built from
 * those colors. The color and transparency setters update the existing pen or brush in place.
 * Setters that affect rendering call RefreshObject, which forwards to the owning INotifyChanges so
 * the chart can repaint. The owner constructor, the full constructor and the Owner setter all
 * rebuild the pens and brushes; the parameterless constructor leaves them null. IsDefault compares
 * the state with the field initializers so a parent can skip serializing an unchanged instance.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Resources;
using System.Xml;



using System.Xml.Serialization;
using C1.Util.Localization;


namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Summary description for Chart3DElevation.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DElevation
	{
		bool dropLines = false;
		bool depthCue = false;
        /// <summary>
        /// Alpha applied to the shaded and gray brushes; 255 is opaque. The mesh pens do not use
        /// it.
        /// </summary>
        byte transparency = 255;
		Color meshTopColor = Color.Black;
		Color meshBottomColor = Color.Black;
		Color shadedTopColor = Color.White;
		Color shadedBottomColor = Color.DarkGray;
		bool isMeshed = true;
		bool isShaded = true;
        /// <summary>
        /// Built from the colors above and null until RebuildPensAndBrushes runs, which is why the
        /// setters check for null before touching them.
        /// </summary>
        internal Pen meshTopPen;
        internal Pen meshBottomPen;
        internal SolidBrush shadedTopBrush;
        internal SolidBrush shadedBottomBrush;
        internal SolidBrush grayBrush;
		/// <summary>
		/// Target of RefreshObject; while null, property changes are stored without any
		/// notification.
		/// </summary>
		INotifyChanges owner;

		/// <summary>
		/// Sets no owner and builds no pens or brushes; assigning Owner later builds them.
		/// </summary>
		internal Chart3DElevation()
		{
		}
		internal Chart3DElevation(INotifyChanges owner)
		{
			this.owner = owner;
			RebuildPensAndBrushes();
		}
		/// <summary>
		/// alfa becomes the transparency for both shaded brushes; no owner is set, so changes do
		/// not notify until Owner is assigned.
		/// </summary>
		internal Chart3DElevation(bool isMeshed, bool isShaded, bool dropLines, bool depthCue, byte alfa, Color meshTop, Color meshBottom, Color surfaceTop, Color surfaceBottom) 
		{
			this.isMeshed = isMeshed;
			this.isShaded = isShaded;
			this.dropLines = dropLines;
			this.depthCue = depthCue;
			transparency = alfa;
			meshTopColor = meshTop;
			meshBottomColor = meshBottom;
			shadedTopColor = surfaceTop;
			shadedBottomColor = surfaceBottom;
			RebuildPensAndBrushes();
		}
		internal INotifyChanges Owner
		{
			set
			{
				owner = value;
				RebuildPensAndBrushes();
			}
		}
        /// <summary>
        /// Creates new objects each call, replacing earlier ones. Pens have width 0, a one-pixel
        /// line in GDI+, and keep the mesh colors as given. Brushes take the transparency byte as
        /// alpha, e.g. transparency 128 with White gives ARGB(128,255,255,255).
        /// </summary>
        internal void RebuildPensAndBrushes()
        {
            meshTopPen = new Pen(meshTopColor, 0);
            meshBottomPen = new Pen(meshBottomColor, 0);
            shadedTopBrush = new SolidBrush(Color.FromArgb(transparency, shadedTopColor));
            shadedBottomBrush = new SolidBrush(Color.FromArgb(transparency, shadedBottomColor));
            grayBrush = new SolidBrush(Color.FromArgb(transparency, Color.Gray));
        }

		/// <summary>
		/// “Точки XOY плоскости” - Indicates whether the drop lines are plotted.
		/// </summary>
        [XmlAttribute]
		[DefaultValue(false) ]
		[Localization("Points drop lines")]
		[RefreshProperties(RefreshProperties.All)]
		public bool DropLines 
		{
			get{ return dropLines; }
            set 
            {
				dropLines = value;
				RefreshObject();
			}
		}


		/// <summary>
		/// Gets or sets the style of depth cue.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(false)]
		[Localization("Size of point symbols depends on distance")]
		[RefreshProperties(RefreshProperties.All)]
		public bool DepthCue 
		{
			get{ return depthCue; }
			set 
			{
				depthCue = value;
				RefreshObject();
			}
		}

		/// <summary>
		/// Reapplies the alpha to each brush's current color, keeping its RGB; brushes not yet
		/// built are skipped.
		/// </summary>
		void RefreshTransparency()
		{
			if( shadedTopBrush != null )
				shadedTopBrush.Color = Color.FromArgb( transparency, shadedTopBrush.Color);
			if( shadedBottomBrush != null )
				shadedBottomBrush.Color = Color.FromArgb( transparency, shadedBottomBrush.Color);
			if( grayBrush != null )
				grayBrush.Color = Color.FromArgb( transparency, grayBrush.Color);
		}

		/// <summary>
		/// Gets or sets transparency for data plotting.
		/// </summary>
		[XmlAttribute]
		[DefaultValue((byte)255)]
		[Localization("Gets or sets transparency of data plotting")]
		[RefreshProperties(RefreshProperties.All)]
		public byte Transparency
		{
			get { return transparency; }

			set 
			{
				// Brushes are updated before the owner is notified, so a repaint triggered by the
				// notification already uses the new alpha.
				transparency = value;
				RefreshTransparency();
				RefreshObject();
			}
		}

		/// <summary>
		/// Gets or sets MeshTopColor.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(typeof(Color), "Black")]
		[Localization("Mesh top color")]
		[RefreshProperties(RefreshProperties.All)]
		public Color MeshTopColor
		{
			get
			{ return meshTopColor; }

			set
			{
				meshTopColor = value;

				// Without a pen only the field changes and no notification is sent; the next
				// RebuildPensAndBrushes picks up the stored color.
				if ( meshTopPen != null )
				{
					meshTopPen.Color = value;
					RefreshObject();
				}
			}
		}

		/// <summary>
		/// Gets or sets MeshBottomColor.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(typeof(Color), "Black")]
		[Localization("Mesh bottom color")]
		[RefreshProperties(RefreshProperties.All)]
		public Color MeshBottomColor
		{
			get{ return meshBottomColor; }

			set
			{
				meshBottomColor = value;
				
				if ( meshBottomPen != null )
				{
					meshBottomPen.Color = value;
					RefreshObject();
				}
			}
		}

		/// <summary>
		/// Gets or sets SurfaceTopColor.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color SurfaceTopColor
		{
			// Alias of ShadedTopColor, hidden from the designer and serialization so the value is
			// stored only once.
			get{ return ShadedTopColor; }
			set{ ShadedTopColor = value; }
		} 

		/// <summary>
		/// Gets or sets ShadedTopColor.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(typeof(Color), "White")]
		[Localization("Shaded top color")]
		[RefreshProperties(RefreshProperties.All)]
		public Color ShadedTopColor
		{
			get
			{ return shadedTopColor; }

			set
			{
				shadedTopColor = value;

				if ( shadedTopBrush != null )
				{
					// Alpha comes from transparency, so any alpha in the assigned color is
					// replaced.
					shadedTopBrush.Color =  Color.FromArgb(transparency, value);
					RefreshObject();
				}
			}
		}

		/// <summary>
		/// Gets or sets SurfaceBottomColor.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color SurfaceBottomColor
		{
			get{ return ShadedBottomColor; }
			set{ ShadedBottomColor = value; }
		} 

		/// <summary>
		/// Gets or sets ShadedBottomColor.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(typeof(Color), "DarkGray")]
		[Localization("Shaded bottom color")]
		[RefreshProperties(RefreshProperties.All)]
		public Color ShadedBottomColor
		{
			get{ return shadedBottomColor; }

			set
			{
				shadedBottomColor = value;

				if ( shadedBottomBrush != null )
				{
					shadedBottomBrush.Color =  Color.FromArgb(transparency, value);
					RefreshObject();
				}
			}
		}

		/// <summary>
		/// Gets whether data is meshed.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(true)]
		[Localization("Is plotting meshed")]
		[RefreshProperties(RefreshProperties.All)]
		public bool IsMeshed
		{
			get{ return isMeshed; }
			set 
			{
				isMeshed = value;
				RefreshObject();
			}
		}

		/// <summary>
		/// Gets whether data is shaded.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(true)]
		[Localization("Is plotting shaded")]
		[RefreshProperties(RefreshProperties.All)]
		public bool IsShaded
		{
			get{ return isShaded; }
			set 
			{
				isShaded = value;
				RefreshObject();
			}
		}

		/// <summary>
		/// Does nothing when no owner has been set.
		/// </summary>
		void RefreshObject()
		{
			if( owner != null )
				owner.NotifyChanges();
		}

		internal bool IsDefault()
		{
			// True only when every setting equals its initializer: no drop lines or depth cue,
			// transparency 255, White and DarkGray shading, Black mesh, meshed and shaded.
			// Changing any one, e.g. Transparency to 200, makes it false.
			return !(dropLines ||
				depthCue ||
				transparency != 255 ||
				!ShadedTopColor.Equals(Color.White) ||
				!ShadedBottomColor.Equals(Color.DarkGray) ||
				!MeshTopColor.Equals(Color.Black) ||
				!MeshBottomColor.Equals(Color.Black) ||
				(IsMeshed != true) ||
				(IsShaded != true));
		}
	}
}
