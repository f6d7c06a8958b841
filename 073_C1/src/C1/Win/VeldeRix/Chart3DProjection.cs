/*
 * Holds two projection flags for a 3D chart area. Each setter stores the value and then calls
 * NotifyChanges. That override does not use the base notification: it forwards the change to the
 * Contour of the owning area's first chart group. isComplex reports whether either flag is set.
 * The nested Converter lets the object be edited as a Name=Value string.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace C1.Win.VeldeRix
{
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Chart3DProjection : Notifier
	{
		#region ** fields

		/// <summary>
		/// Holds the IsContoured property value.
		/// </summary>
		internal bool contoured = false;

		internal bool zoned = false;

		#endregion

		#region ** constructor

		internal Chart3DProjection(INotifyChanges owner) : base(owner)
		{
		}

		internal Chart3DProjection() : base(null)
		{
		}

		#endregion

		#region ** Properties

        [
		DescriptionText("Gets or sets whether projected contours are to be drawn."),
        XmlAttribute,
		DefaultValue(false)
        ]
		public bool IsContoured
		{
            get { return contoured; }
			set
			{
				contoured = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets whether the chart is zoned.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute]
        [
		DescriptionText("Gets or sets whether the chart is zoned."),
		DefaultValue(false)
        ]
		public bool IsZoned
		{
			get { return zoned; }
			set
			{
				zoned = value;
				NotifyChanges();
			}
		}

		#endregion

		#region ** overrides

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override void NotifyChanges()
		{
			// The owner is cast to Chart3DArea, so any other owner type throws. A null owner, as
			// set by the parameterless constructor, skips notification. Notifying also requires at
			// least one entry in chartGroups.
			Chart3DArea pa = ((Chart3DArea)m_owner);
			if (pa != null)
			{
				pa.chartGroups[0].Contour.NotifyChanges();
			}
		}

		#endregion

		#region ** internal properties

		internal bool isComplex
		{
			get
			{
				return contoured || zoned;
			}
		}

		#endregion

		#region ** type converter
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public class Converter : C1.Win.DorviRoBase.dorviRoToStringTypeConverter
		{
			/// <summary>
			/// obj is the descriptor context passed in from ConvertFrom. CreateContextObject either
			/// takes a Chart3DProjection from it or builds one through the ownerless internal
			/// constructor, in which case the property setters notify no one.
			/// </summary>
			protected override object ObjFromString(object obj, string str)
			{
				object oProj = CreateContextObject(obj, typeof(Chart3DProjection));
				return base.ObjFromString(oProj, str);
			}
		}
		#endregion		
    }
}
