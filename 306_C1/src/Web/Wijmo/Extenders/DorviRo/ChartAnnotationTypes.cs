// The chart annotation option types that DorviRo's annotation and data point classes name: stand in no part;
// written here from their callers (AnnotationBase, DataPoint, PolygonAnnotation).
using System;
using System.Web.Script.Serialization;

namespace C1.Web.Wijmo.Extenders.DorviRo
{
	/// <summary>How an annotation is placed: in pixels, relative to the chart, at a data point's index or at data coordinates.</summary>
	public enum AnnotationAttachment
	{
		Absolute,
		Relative,
		DataIndex,
		DataCoordinate
	}

	/// <summary>Where an annotation stands against its point.</summary>
	public enum AnnotationPosition
	{
		Center,
		Top,
		Bottom,
		Left,
		Right
	}

	/// <summary>One coordinate of a data point: a number, a date or a text, or nothing (IsNull).</summary>
	public class ChartYData : ICustomOptionType
	{
		/// <summary>The coordinate's value; null when not set.</summary>
		public object Value { get; set; }

		/// <summary>Whether the coordinate holds no value.</summary>
		public bool IsNull
		{
			get { return Value == null; }
		}

		string ICustomOptionType.SerializeValue()
		{
			return new JavaScriptSerializer().Serialize(Value);
		}

		bool ICustomOptionType.IncludeQuotes
		{
			get { return false; }
		}
	}
}

namespace C1.Web.Wijmo.Extenders
{
	/// <summary>Gives the type of the items of a collection option.</summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class CollectionItemTypeAttribute : Attribute
	{
		public CollectionItemTypeAttribute(Type itemType)
		{
			ItemType = itemType;
		}

		public Type ItemType { get; private set; }
	}
}
