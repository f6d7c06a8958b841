/*
 * Holds the display options for elevation plots: drop lines, depth cue, mesh and shading switches,
 * one shared transparency, and the mesh and shaded colors. Each color and the transparency are
 * kept in a field and in a GDI+ pen or brush that RebuildGraphics builds from those fields. Each
 * setter stores the field, updates the matching pen or brush, then passes a change to the owner
 * through NotifyChanges. The parameterless constructor leaves the pens and brushes null until
 * Owner is assigned, which rebuilds them. IsDefaultSettings compares every field with its initial
 * value so Chart3DGroup can skip serializing an untouched instance.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml;
using System.ComponentModel.Design.Serialization;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DElevation
	{
		bool fDropLines = false;
		bool fDepthCue = false;
		/// <summary>
		/// These pens and brushes are built from the color fields. They stay null after the
		/// parameterless constructor until RebuildGraphics runs.
		/// </summary>
		internal Pen meshTopPen;
		internal Pen meshBottomPen;
		internal SolidBrush shadedTopBrush;
		internal SolidBrush shadedBottomBrush;
		internal SolidBrush surfaceBrush;

		/// <summary>
		/// Alpha applied to the shaded and surface brushes but not to the mesh pens; 255 is fully
		/// opaque.
		/// </summary>
		private byte m_transparency=255;

        private Color m_meshTopColor = Color.Black;
        private Color m_meshBottomColor = Color.Black;
		private Color m_shadedTopColor = Color.White;
        private Color m_ShadedBottomColor = Color.DarkGray;

        private bool m_isMeshed = true;
		private bool m_isShaded = true;

        private INotifyChanges owner;
		/// <summary>
		/// Assigning an owner also recreates all pens and brushes, so an instance made with the
		/// parameterless constructor gets its graphics objects once it is attached.
		/// </summary>
		internal INotifyChanges Owner
        {
            set
            {
                this.owner = value;
                RebuildGraphics();
            }
        }

		internal Chart3DElevation()
		{
		}

		internal Chart3DElevation(INotifyChanges owner)
		{
			this.owner = owner;
			RebuildGraphics();
		}

		internal Chart3DElevation(bool isMeshed, bool isShaded,
			bool dropLines, bool depthCue, byte transparency,
			Color meshTopColor, Color meshBottomColor, Color shadedTopColor,
			Color shadedBottomColor)
		{
			this.m_isMeshed = isMeshed;
			this.m_isShaded = isShaded;
			this.fDropLines = dropLines;
			this.fDepthCue = depthCue;
			this.m_transparency = transparency;
			this.m_meshTopColor = meshTopColor;
			this.m_meshBottomColor = meshBottomColor;
			this.m_shadedTopColor = shadedTopColor;
			this.m_ShadedBottomColor = shadedBottomColor;
			RebuildGraphics();
		}

		/// <summary>
		/// Recreates every pen and brush from the current fields. A pen width of 0 draws a
		/// one-pixel line whatever the transform. Each brush takes its RGB from the field and its
		/// alpha from m_transparency: transparency 128 with White gives ARGB (128, 255, 255, 255).
		/// The surface brush is always gray.
		/// </summary>
		internal void RebuildGraphics()
		{
			meshTopPen = new Pen(m_meshTopColor, 0f);
			meshBottomPen = new Pen(m_meshBottomColor, 0f);

			shadedTopBrush = new SolidBrush(
				Color.FromArgb(m_transparency,m_shadedTopColor));
			shadedBottomBrush = new SolidBrush(
				Color.FromArgb(m_transparency,m_ShadedBottomColor));
			surfaceBrush = new SolidBrush(
				Color.FromArgb(m_transparency, Color.Gray));
		}
		
		
		[DefaultValue(false), XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Points drop lines")]
		public bool DropLines
		{
			get
			{ 
				return fDropLines; 
			}
			
			set
			{ 
			  fDropLines = value;
			  NotifyChanges();
			}
			
		}
		
		[DefaultValue(false), XmlAttribute]
		[LocalizedDescription("Size of point symbols depends on distance")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool DepthCue
		{
			get
			{ 
				return fDepthCue; 
			}
			
			set
			{ 
			  fDepthCue = value;
			  NotifyChanges();
			}
			
		}

		/// <summary>
		/// Replaces only the alpha of each existing brush and keeps its current RGB. The null
		/// checks cover the time before RebuildGraphics has run.
		/// </summary>
		private void resetTransparency()
		{
			if(shadedTopBrush != null)
			  shadedTopBrush.Color = Color.FromArgb(m_transparency, shadedTopBrush.Color);
			if(shadedBottomBrush != null)
			  shadedBottomBrush.Color = Color.FromArgb(m_transparency, shadedBottomBrush.Color);
			if(surfaceBrush != null)
			  surfaceBrush.Color = Color.FromArgb(m_transparency, surfaceBrush.Color);
		}
		

		[LocalizedDescription("Gets or sets transparency of data plotting")]
		[DefaultValue((byte)255), XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public byte Transparency
		{
			get
			{ 
				return m_transparency; 
			}
			
			set
			{ 
				// The field is stored before the brushes are updated because resetTransparency
				// reads m_transparency.
				m_transparency = value; 
				resetTransparency();
				NotifyChanges();
			}
		}
		
		[LocalizedDescription("Mesh top color")]
		[DefaultValue(typeof(Color), "Black"), XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color MeshTopColor
		{
			get
			{ 
				return m_meshTopColor; 
			}
			
			set
			{ 
			  // The field is always stored, but the pen is updated and a repaint requested only
			  // once the pen exists. Before that, the color takes effect when RebuildGraphics
			  // later reads the field, and no notification is sent.
			  m_meshTopColor = value;
			  if(meshTopPen != null)
			  {
				meshTopPen.Color = value;
				NotifyChanges();
			  }
			}
		}
		
		[LocalizedDescription("Mesh bottom color")]
		[DefaultValue(typeof(Color), "Black"), XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color MeshBottomColor
		{
			get
			{ 
				return m_meshBottomColor; 
			}
			
			set
			{
				m_meshBottomColor = value;
				if(meshBottomPen != null)
				{
				  meshBottomPen.Color = value;
				  NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Alias of ShadedTopColor, hidden from the property grid and from designer serialization,
		/// so only ShadedTopColor is persisted.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never), 
		Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color SurfaceTopColor
		{
			get
			{ 
				return this.ShadedTopColor; 
			}
			
			set
			{ 
				this.ShadedTopColor = value;
			}
		}

		[DefaultValue(typeof(Color), "White"), XmlAttribute]
		[LocalizedDescription("Shaded top color")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color ShadedTopColor
		{
			get
			{ 
				return m_shadedTopColor; 
			}
			
			set
			{ 
			  m_shadedTopColor = value;
			  if(shadedTopBrush != null)
			  {
				// The current transparency is reapplied because the new color's own alpha would
				// otherwise replace it.
				shadedTopBrush.Color = Color.FromArgb(m_transparency, value);
				NotifyChanges();
			  }
			}
		}
		
		
		/// <summary>
		/// Alias of ShadedBottomColor, hidden the same way as SurfaceTopColor.
		/// </summary>
		[ EditorBrowsable(EditorBrowsableState.Never), 
		Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color SurfaceBottomColor
		{
			get
			{ 
				return this.ShadedBottomColor; 
			}
			
			set
			{ 
				this.ShadedBottomColor  = value;
			}
		}

		[DefaultValue(typeof(Color), "DarkGray"), XmlAttribute]
		[LocalizedDescription("Shaded bottom color")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Color ShadedBottomColor
		{
			get
			{ 
				return m_ShadedBottomColor; 
			}
			
			set
			{
				m_ShadedBottomColor = value;
				if(shadedBottomBrush != null)
				{
					shadedBottomBrush.Color = Color.FromArgb(m_transparency, value);
					NotifyChanges();
				}
			}
		}
		
		[DefaultValue(true), XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Is plotting meshed")]
		public bool IsMeshed
		{
			get
			{ 
				return m_isMeshed; 
			}
			
			set
			{
			  m_isMeshed = value;
			  NotifyChanges();
			}
		}

		[DefaultValue(true), XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Is plotting shaded")]
		public bool IsShaded
		{
			get
			{ 
				return m_isShaded; 
			}
			
			set
			{ 
				m_isShaded= value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Does nothing without an owner, so setters can run on an unattached instance.
		/// </summary>
		void NotifyChanges()
		{
			if(owner != null)
				owner.NotifyChanges();
		}

		/// <summary>
		/// True only when every option still has its initial field value. Color.Equals also
		/// compares the known-color name, so Color.FromArgb(255, 0, 0, 0) does not count as Black
		/// here, and the elevation is still serialized.
		/// </summary>
		internal bool IsDefaultSettings()
		{
			return (fDropLines == false &&
				fDepthCue == false &&
				m_transparency == 255 &&
				m_meshTopColor.Equals(Color.Black) &&
				m_meshBottomColor.Equals(Color.Black) &&
				m_shadedTopColor.Equals(Color.White) &&
				m_ShadedBottomColor.Equals(Color.DarkGray) &&
				m_isMeshed == true && 
				m_isShaded == true); 
		}
	}
}
