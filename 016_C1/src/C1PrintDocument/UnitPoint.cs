using C1.C1PrintDocument.DocEngine.Src;
using C1.C1PrintDocument.Util;
using System;

#if !NETCF
using System.Drawing.Design;
using System.Drawing;
#endif

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Base class for the special complex types, serverd from two number values.
	/// </summary>
	/// <remarks>
	/// As subclasses of the UnitSetTwo class, need to provide correct implementation
	/// for virtual members of ICustomTypeDescriptor interface
	/// to provide deep display support of properties of UnitSetTwo type in Property Grid.
	/// </remarks>
	public abstract class UnitSetTwo : UnitSetBase
	{
		/// <summary>
		/// Construct a UnitSetTwo from a two empty Unit objects.
		/// </summary>
		public UnitSetTwo() : base(2)
		{
		}
		/// <summary>
		/// Construct a UnitSetTwo from a two Unit initialize value.
		/// </summary>
		/// <param name="horValue">Horizontal component of vector value to new constructed object.</param>
		/// <param name="vertValue">Vertical component of vector value to new constructed object.</param>
		/// <param name="unit">Initialize unit type to new constructed object.</param>
		public UnitSetTwo(double horValue, double vertValue, UnitTypeEnum unit) : this()
		{
			Type = unit;
			DefaultType = true; // true to avoid Property Grid issue.
			this[0].Value = horValue;
			this[1].Value = vertValue;
		}

#region Internal members

		/// <summary>
		/// Called when horizontal coordinate was changed.
		/// </summary>
		internal event UnitChangedHandler HorizontalUnitChanged
		{
			add { base.AttachHandler(0, value); }
			remove { base.DetachHandler(0, value); }
		}

		/// <summary>
		/// Called when vertical coordinate was changed.
		/// </summary>
		internal event UnitChangedHandler VerticalUnitChanged
		{
			add { base.AttachHandler(1, value); }
			remove { base.DetachHandler(1, value); }
		}

#endregion
	}

	/// <summary>
	/// Base class for the special complex types, serverd from four number values.
	/// </summary>
	/// <remarks>
	/// As subclasses of the UnitSetFour class, need to provide correct implementation
	/// for virtual members of ICustomTypeDescriptor interface
	/// to provide deep display support of properties of UnitSetFour type in Property Grid.
	/// </remarks>
	public abstract class UnitSetFour : UnitSetBase
	{
		/// <summary>
		/// Construct a UnitSetFour from a four empty Unit objects.
		/// </summary>
		public UnitSetFour() : base(4)
		{
		}

#region Internal members

		internal Widths GetWidths()
		{
			return new Widths(
				this[1].GetCalculatedValue(),
				this[2].GetCalculatedValue(),
				this[3].GetCalculatedValue(),
				this[0].GetCalculatedValue());
		}

#endregion
	}

	/// <summary>
	/// Represents two dimensional coordinates.
	/// </summary>
	public class UnitPoint : UnitSetTwo
	{
		/// <summary>
		/// Construct an empty UnitPoint.
		/// </summary>
		public UnitPoint()
		{
		}
		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="other">Object to copy from.</param>
		public UnitPoint(UnitPoint other)
			: this()
		{
			AssignFrom(other);
		}
		/// <summary>
		/// Construct a UnitPoint from horizontal and vertical coordinate values.
		/// </summary>
		/// <param name="horValue">Horizontal component of vector value to new constructed object.</param>
		/// <param name="vertValue">Vertical component of vector value to new constructed object.</param>
		/// <param name="unit">Initialize unit type to new constructed object.</param>
		public UnitPoint(double horValue, double vertValue, UnitTypeEnum unit) : base(horValue, vertValue, unit)
		{
		}

#region XY properties

		/// <summary>
		/// Horizontal coordinate with current units.
		/// </summary>
		public double X
		{
			get { return XUnit.Value; }
			set { XUnit.Value = value; }
		}

		/// <summary>
		/// String for specifing of Horizontal coordinate with explicit unit.
		/// </summary>
		/// <example>
		/// <code language="CS">as = "4 in";</code>
		/// </example>
		public string XStr
		{
			get { return XUnit.UnitValue; }
			set { XUnit.UnitValue = value; }
		}

		/// <summary>
		/// Direct access to Unit object that stores horizontal coordinate.
		/// </summary>
		public Unit XUnit
		{
			get { return this[0]; }
			set { this[0] = value; }
		}

		/// <summary>
		/// Vertical coordinate with current units.
		/// </summary>
		public double Y
		{
			get { return YUnit.Value; }
			set { YUnit.Value = value; }
		}

		/// <summary>
		/// String for specifing of Vertical coordinate with explicit unit.
		/// </summary>
		/// <example>
		/// <code language="CS">as = "4 in";</code>
		/// </example>
		public string YStr
		{
			get { return YUnit.UnitValue; }
			set { YUnit.UnitValue = value; }
		}

		/// <summary>
		/// Direct access to Unit object that stores vertical coordinate.
		/// </summary>
		public Unit YUnit
		{
			get { return this[1]; }
			set { this[1] = value; }
		}

#endregion

		string[] _propertyNamesOfUnits = { "XUnit", "YUnit" };

		/// <summary>
		/// Get property name for each unit object in array (for ICustomTypeDescriptor support)
		/// </summary>
		/// <param name="unitIndex">Index of unit object in unit array.</param>
		/// <returns>Property name.</returns>
		protected override string GetPropertyNameOfUnit(int unitIndex)
		{
			return _propertyNamesOfUnits[unitIndex];
		}

#region Internal members

		protected internal void AssignFromObject(object value)
		{
			if (value is UnitPoint)
			{
				AssignFrom(value);
				return;
			}
#if !NETCF
			else if (value is PointF)
			{
				XUnit[Type] = ((PointF)value).X;
				YUnit[Type] = ((PointF)value).Y;
				return;
			}
			else if (value is Point)
			{
				XUnit[Type] = ((Point)value).X;
				YUnit[Type] = ((Point)value).Y;
				return;
			}
#endif
			throw new ArgumentException();
		}

#endregion
	}


	/// <summary>
	/// Represents sizes two dimensional (width and height).
	/// </summary>
	public class UnitSize : UnitSetTwo
	{
		/// <summary>
		/// Construct an empty UnitSize.
		/// </summary>
		public UnitSize()
		{
		}

		/// <summary>
		/// Horizontal size with current units.
		/// </summary>
		public double Width
		{
			get { return WidthUnit.Value; }
			set { WidthUnit.Value = value; }
		}

		/// <summary>
		/// String for specifing of Horizontal size with explicit unit.
		/// </summary>
		/// <example>
		/// <code language="CS">as = "4 in";</code>
		/// </example>
		public string WidthStr
		{
			get { return WidthUnit.UnitValue; }
			set { WidthUnit.UnitValue = value; }
		}

		/// <summary>
		/// Direct access to Unit object that stores horizontal size.
		/// </summary>
		public Unit WidthUnit
		{
			get { return this[0]; }
			set { this[0] = value; }
		}

		/// <summary>
		/// Vertical size with current units.
		/// </summary>
		public double Height
		{
			get { return HeightUnit.Value; }
			set { HeightUnit.Value = value; }
		}

		/// <summary>
		/// String for specifing of Vertical size with explicit unit.
		/// </summary>
		/// <example>
		/// <code language="CS">as = "4 in";</code>
		/// </example>
		public string HeightStr
		{
			get { return HeightUnit.UnitValue; }
			set { HeightUnit.UnitValue = value; }
		}

		/// <summary>
		/// Direct access to Unit object that stores vertical size.
		/// </summary>
		public Unit HeightUnit
		{
			get { return this[1]; }
			set { this[1] = value; }
		}
		string[] _propertyNamesOfUnits = { "WidthUnit", "HeightUnit" };

		/// <summary>
		/// Get property name for each unit object in array (for ICustomTypeDescriptor support)
		/// </summary>
		/// <param name="unitIndex">Index of unit object in unit array.</param>
		/// <returns>Property name.</returns>
		protected override string GetPropertyNameOfUnit(int unitIndex)
		{
			return _propertyNamesOfUnits[unitIndex];
		}

	}
}
