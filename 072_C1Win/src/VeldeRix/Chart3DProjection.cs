/*
 * Holds two projection flags for a 3D chart area: contoured and zoned. Setting either through its
 * property raises a change notice, which is routed to the contour settings of the owning area's
 * first chart group. IsProjected is true when either flag is set. The nested Converter wraps the
 * target in a context object of this type before handing the string to the base parse.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Win.DorviRoBase;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Provide settings for projection of the chart. 
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class Chart3DProjection : Notifier
	{
		internal Chart3DProjection( INotifyChanges owner ) : base( owner )
		{ }
		/// <summary>
		/// With a null owner, NotifyChanges finds no area and raises nothing.
		/// </summary>
		internal Chart3DProjection() : base( null )
		{ }

        /// <summary>
        /// A value indicating whether projected contours are shown.
        /// </summary>
		[XmlAttribute, DefaultValue( false ), at( "Gets or sets whether projected contours are to be drawn." )]
		public bool IsContoured{ get{ return contoured; } set{ contoured = value; NotifyChanges(); } }
		internal bool contoured = false;

        /// <summary>
        /// A value indicating whether zoning of z data values is enabled.
        /// </summary>
		[DefaultValue( false ), XmlAttribute, at( "Gets or sets whether the chart is zoned." )]
		public bool IsZoned{ get{ return zoned; } set{ zoned = value; NotifyChanges(); } }
		internal bool zoned = false;

		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public override void NotifyChanges()
		{
			// Notices go to the first chart group's Contour object rather than through the base
			// notifier. A null owner makes this a no-op.
			Chart3DArea area = (Chart3DArea)m_owner;
			if( area != null )
				area.chartGroups[0].Contour.NotifyChanges();
		}
		[EditorBrowsable( EditorBrowsableState.Never ), Browsable( false )]
		public class Converter : dorviRoToStringTypeConverter
		{
			protected override object ObjFromString( object obj, string str )
			{
				object _obj = CreateContextObject( obj, typeof( Chart3DProjection ) );
				return base.ObjFromString( _obj, str );
			}
		}

		internal bool IsProjected{ get{ return contoured || zoned; } }
	}
}
