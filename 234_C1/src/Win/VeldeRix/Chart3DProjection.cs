/*
 * Holds two flags, projected contours and zoning, that a 3D chart area shows as an expandable
 * designer property. Each setter stores its flag and then calls NotifyChanges, which sends the
 * notice to the contour of the owning area's first chart group instead of to the base owner. The
 * nested Converter builds instances from text by creating a context object of this type first and
 * then letting the base parse into it.
 */
using System;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Win.DorviRoBase;


namespace C1.Win.VeldeRix
{
	[TypeConverterAttribute(typeof(ExpandableObjectConverter)) ]
	public class Chart3DProjection :Notifier
	{
		#region Fields (3)

		internal bool contoured = false;
		internal bool zoned = false;
		#endregion
		#region Constructors (3)

		/// <summary>
		/// The owner is cast to Chart3DArea when changes are reported, so it is expected to be an
		/// area.
		/// </summary>
		internal Chart3DProjection (INotifyChanges owner) : base(owner)	{}

		/// <summary>
		/// With no owner the cast in NotifyChanges yields null and nothing is notified.
		/// </summary>
		internal Chart3DProjection () : base (null)	{}
		#endregion
		#region Properties (3)

		[DefaultValue(false)]
		[LocalizedDescription("Gets or sets whether projected contours are to be drawn.")]
		[XmlAttribute()]
		public bool IsContoured
		{
			get	{return contoured;}
			set 	
			{
				contoured = value;
				NotifyChanges();
			}
		}

		[DefaultValue(false)]
		[LocalizedDescription("Gets or sets whether the chart is zoned.")]
		[XmlAttribute()]
		public bool IsZoned
		{
			get{return zoned;}
			set	
			{
				zoned = value;
				NotifyChanges();
			}
		}
		#endregion
		#region Methods (2)

		// Public Methods (1) 

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override void NotifyChanges()
		{
			Chart3DArea myArea = (Chart3DArea)m_owner;

			if (myArea != null)
			{
				// Requires the area to hold at least one chart group.
				myArea.ChartGroups[0].Contour.NotifyChanges();
			}
		}

		// Internal Methods (1) 

		internal bool isComplex
		{
			get
			{
				// False only when both flags are off.
				return this.IsContoured || this.IsZoned;
			}
		}
		#endregion
		#region Classes (1)

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public class Converter : dorviRoToStringTypeConverter 
		{
			#region Methods (1)

			// Protected Methods (1) 

			protected override object ObjFromString(object obj, string str)
			{
				object o = CreateContextObject(obj , typeof(Chart3DProjection));
				return base.ObjFromString(o,str);
			}

			#endregion
		}

		#endregion
	}
}
