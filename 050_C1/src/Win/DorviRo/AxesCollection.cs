using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Represents Chart axes collection.
	/// </summary>
	[Editor(typeof(AxesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class AxesCollection : System.Collections.ReadOnlyCollectionBase
	{
		internal ChartArea m_parent;	// parent chart area class;

		/// <summary>
		/// Construct new axes colletion.
		/// </summary>
		/// <param name="parent">Parent <see cref="ChartArea"/> object.</param>
		internal AxesCollection( ChartArea parent)
		{
			m_parent = parent;

			// create 3 axes (X and Y attached to left and Y2 attached to right);
			Area area = Area.newAreaFromChartArea(m_parent);

			// Order fixes the positions the indexers rely on: 0 is X, 1 is Y, 2 is Y2.
			InnerList.AddRange(new Axis[] { area.AxisX,  area.AxisY,  area.AxisY2 });
			// The collection is read-only and stays at three axes, so spare capacity is released.
			InnerList.TrimToSize();
		}
		/// <summary>
		/// Gets the specified axis by index.
		/// </summary>
		/// <returns>Specified <see cref="Axis"/>.</returns>
		[C1Description("Gets the specified axis by index.")]
		public Axis this[int index] 
		{
			get
			{
				// An index outside 0 to 2 throws from the underlying list.
				return (Axis)InnerList[index];
			} 
		}

		/// <summary>
		/// Gets the specified axis by name.
		/// </summary>
		/// <returns>Specified <see cref="Axis"/>.</returns>
		[C1Description("Gets the specified axis by name.")]
		public Axis this[string AxisName] 
		{
			get
			{
				int index = 0;
				switch (AxisName)
				{
					case "X":
					case "x":
						index = 0;
						break;

					case "Y":
					case "y":
						index = 1;
						break;
            
					case "Y2":
					case "y2":
						index = 2;
						break;
						
					default: break;
				}
				// An unrecognized name, including null, keeps index 0 and returns the X axis
				// rather than failing; names match only in these exact spellings, so "Y2" and "y2"
				// work but not "Y 2".
				return (Axis)this[index];
			}
		}
		internal AxesCollectionForSerialization serialAxes() { return new AxesCollectionForSerialization(this); }
	}

	/// <summary>
	/// Represents DorviRo Axis scroll event data.
	/// </summary>
	public class AxisScrollEventArgs
	{
		double _newval;
		double _oldval;
		System.Windows.Forms.ScrollOrientation _orient;
		System.Windows.Forms.ScrollEventType _type;
		AxisIdEnum _id;

		/// <summary>
		/// Hides the parameterless constructor so every instance names its axis.
		/// </summary>
		private AxisScrollEventArgs() {}
		/// <summary>Initialize event with axis id.</summary>
		public AxisScrollEventArgs(AxisIdEnum id) 
		{
			// Values start at zero with a horizontal, first-position scroll until a caller sets
			// them.
			_id = id;
			_newval = 0;
			_oldval = 0;
			_orient = System.Windows.Forms.ScrollOrientation.HorizontalScroll;
			_type = System.Windows.Forms.ScrollEventType.First;
		}
		/// <summary>Initialize event with all fields.</summary>
		public AxisScrollEventArgs(AxisIdEnum id, 
			System.Windows.Forms.ScrollEventType type, double oldValue, double newValue, System.Windows.Forms.ScrollOrientation orientation) 
		{
			_id = id;
			_newval = newValue;
			_oldval = oldValue;
			_orient = orientation;
			_type = type;
		}

		/// <summary>Get old scroll value.</summary>
		public double OldValue { get { return _oldval; }  }
		/// <summary>Get axis id.</summary>
		public AxisIdEnum AxisId { get { return _id; }  }
		/// <summary>Get axis scroll orientation.</summary>
		public System.Windows.Forms.ScrollOrientation ScrollOrientation { get { return _orient; }  }
		/// <summary>Get scroll event type.</summary>
		public System.Windows.Forms.ScrollEventType ScrollEventType { get { return _type; } }
		/// <summary>Get/set new scroll value.</summary>
		public double NewValue { get { return _newval; } set { _newval = value; }  }
	}
}
