namespace C1.C1PrintDocument
{
	using System;
	using System.Drawing.Imaging;
	using C1.Util;
	using C1.C1PrintDocument.DocEngine.Src;

	/// <summary>
	/// Represents a rectangle whose four sides are specified as <see cref="C1.C1PrintDocument.Unit"/> values.
	/// </summary>
	public class UnitRectangle : UnitSetFour
	{
		/// <summary>
		/// Property names indexed by side position 0..3 (left, top, right, bottom); the order must
		/// match the indexer used by the side properties and events, or change notifications report
		/// the wrong property.
		/// </summary>
		string[] m_sPropNames = new string[]{"LeftUnit","TopUnit", "RightUnit", "BottomUnit"};

		public UnitRectangle()
		{
		}

		///<summary>
		/// Initializes an instance of the <see cref="UnitRectangle"/> class. 
		/// </summary>
		///<param name="left">
		/// Left part of rectangle.
		///</param>
		///<param name="top">
		/// Top part of rectangle.
		///</param>
		///<param name="right">
		/// Right part of rectangle.
		///</param>
		///<param name="bottom">
		/// Bottom part of rectangle.
		///</param>
		///<param name="unit">
		/// Unit of rectangle.
		///</param>
		public UnitRectangle(double left, double top, double right, double bottom, UnitTypeEnum unit)
		{
			// Type is set before the side values so each value is taken in the requested unit.
			Type = unit;
			// Indexes 0..3 are left, top, right and bottom, the same order as the property names
			// and the per-side events.
			this[0].Value = left;
			this[1].Value = top;
			this[2].Value = right;
			this[3].Value = bottom;
		}
			
		#region ===  public properties  ===

		///<summary>
		///Left part of rectangle in points 
		///</summary>
		public double Left
		{
			// Reads through LeftUnit, so the number is in whatever unit that Unit holds.
			get { return LeftUnit.Value;}
			set { LeftUnit.Value = value;}
		}

		///<summary>
		///Left part of rectangle string
		///</summary>
		public string LeftStr
		{
			get { return LeftUnit.UnitValue;}
			set { LeftUnit.UnitValue = value;}
		}

		///<summary>
		/// <see cref="C1.C1PrintDocument.Unit"/> of left part of the rectangle
		///</summary>
		public Unit LeftUnit
		{
			// Replaces the whole Unit at index 0 rather than changing its value.
			get { return this[0];}
			set { this[0] = value;}
		}

		///<summary>
		///Top part of rectangle in points 
		///</summary>
		public double Top
		{
			get { return TopUnit.Value;}
			set { TopUnit.Value = value;}
		}

		///<summary>
		///Top part of rectangle string
		///</summary>
		public string TopStr
		{
			get { return TopUnit.UnitValue;}
			set { TopUnit.UnitValue = value;}
		}

		///<summary>
		/// <see cref="C1.C1PrintDocument.Unit"/> of top part of the rectangle
		///</summary>
		public Unit TopUnit
		{
			get { return this[1];}
			set { this[1] = value;}
		}

		///<summary>
		///Right part of rectangle in points 
		///</summary>
		public double Right
		{
			get { return RightUnit.Value;}
			set { RightUnit.Value = value;}
		}

		///<summary>
		///Right part of rectangle string
		///</summary>
		public string RightStr
		{
			get { return RightUnit.UnitValue;}
			set { RightUnit.UnitValue = value;}
		}

		///<summary>
		/// <see cref="C1.C1PrintDocument.Unit"/> of right part of the rectangle
		///</summary>
		public Unit RightUnit
		{
			get { return this[2];}
			set { this[2] = value;}
		}

		///<summary>
		///Bottom part of rectangle in points 
		///</summary>
		public double Bottom
		{
			get { return BottomUnit.Value;}
			set { BottomUnit.Value = value;}
		}

		///<summary>
		///Bottom part of rectangle string
		///</summary>
		public string BottomStr
		{
			get { return BottomUnit.UnitValue;}
			set { BottomUnit.UnitValue = value;}
		}

		///<summary>
		/// <see cref="C1.C1PrintDocument.Unit"/> of bottom part of the rectangle
		///</summary>
		public Unit BottomUnit
		{
			get { return this[3];}
			set { this[3] = value;}
		}
		#endregion ===  public properties  ===

		#region ===  overrided methods  ===

		///<summary>
		/// Gets the name of the property that represents the <see cref="C1.C1PrintDocument.Unit"/> at the specified index.
		///</summary>
		///<param name="unitIndex">Index of the unit.</param>
		///<returns>Unit property name.</returns>
		protected override string GetPropertyNameOfUnit(int unitIndex)
		{
			// Indexes outside 0..3 throw IndexOutOfRangeException from the array access.
			return m_sPropNames[unitIndex];
		}

		/// <summary>
		/// Per-side handlers are stored by side index in the base class, so the index here must
		/// match LeftUnit.
		/// </summary>
		internal event UnitChangedHandler LeftChanged
		{
			add
			{
				AddEventHandler(0, value);
			}
			remove
			{
				RemoveEventHandler(0, value);
			} 
		}

		/// <summary>
		/// Index 1 must stay in step with TopUnit.
		/// </summary>
		internal event UnitChangedHandler TopChanged
		{
			add
			{
				AddEventHandler(1, value);
			}
			remove
			{
				RemoveEventHandler(1, value);
			} 
		}

		/// <summary>
		/// Index 2 must stay in step with RightUnit.
		/// </summary>
		internal event UnitChangedHandler RightChanged
		{
			add
			{
				AddEventHandler(2, value);
			}
			remove
			{
				RemoveEventHandler(2, value);
			} 
		}

		/// <summary>
		/// Index 3 must stay in step with BottomUnit.
		/// </summary>
		internal event UnitChangedHandler BottomChanged
		{
			add
			{
				AddEventHandler(3, value);
			}
			remove
			{
				RemoveEventHandler(3, value);
			} 
		}

		#endregion ===  overrided methods  ===
	}
}
