using C1.FenleVel;
using C1.FenleVel.Serialization;
using System;

namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// Represents a collection of <see cref="ChartAxis"/> objects.
	/// </summary>
	[C1ClassSerialization(true)]
	public class ChartAxes : NamedCollection
	{
		private const string c_Primary = "Primary";
		private const string c_Secondary = "Secondary";

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartAxes"/> class.
		/// </summary>
		/// <param name="owner">Owner collection.</param>
		public ChartAxes(ICollectionOwner owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Returns the axis with the given name, creating and appending it when absent, so a later
		/// call with the same name returns the same instance.
		/// </summary>
		private ChartAxis GetNamedAxis(string name)
		{
			ChartAxis axis = FindByName(name);
			if (axis == null)
			{
				axis = new ChartAxis();
				axis.Name = name;
				// AddInt is used rather than a public add, which keeps creation on a plain
				// property read separate from user-driven additions.
				AddInt(axis);
			}

			return axis;
		}
		
		internal bool ShouldSerialize()
		{
			// An empty collection is left out of the output entirely.
			return Count > 0;
		}
		
		/// <summary>
		/// Gets the type of the individual collection items.
		/// </summary>
		protected internal override Type GetItemType()
		{
			return typeof(ChartAxis);
		}

		/// <summary>
		/// Finds a <see cref="ChartAxis"/> object by its name.
		/// </summary>
		/// <param name="name">Name of the object.</param>
		/// <returns>The desired <see cref="ChartAxis"/> object or null.</returns>
		public ChartAxis FindByName(string name)
		{
			int index = IndexOfName(name);
			if (index >= 0)
			{
				return (ChartAxis)GetByIndex(index);
			}

			return null;
		}

		/// <summary>
		/// Gets a value indicating whether the chart has a <see cref="ChartAxis"/> named Primary.
		/// </summary>
		public bool HasPrimaryAxis
		{
			get
			{
				// Checking through FindByName does not create the axis, unlike reading
				// PrimaryAxis.
				return null != FindByName(c_Primary);
			}
		}

		/// <summary>
        /// Gets the <see cref="ChartAxis"/> named Primary. Will create and add the axis to the collection if not already present.
		/// </summary>
		public ChartAxis PrimaryAxis
		{
			get
			{
				// Reading this property adds a Primary axis if none exists, so merely inspecting
				// it changes Count and ShouldSerialize.
				return GetNamedAxis(c_Primary);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the chart has a <see cref="ChartAxis"/> named Secondary.
		/// </summary>
		public bool HasSecondaryAxis
		{
			get
			{
				return null != FindByName(c_Secondary);
			}
		}

		/// <summary>
		/// Gets the <see cref="ChartAxis"/> named Secondary. Will create and add the axis to the collection if not already present.
		/// </summary>
		public ChartAxis SecondaryAxis
		{
			get
			{
				// Like PrimaryAxis, this adds a Secondary axis on first read.
				return GetNamedAxis(c_Secondary);
			}
		}

		/// <summary>
		/// Gets the chart axis at the specified position.
		/// </summary>
		public new ChartAxis this[int index]
		{
			get
			{
				return (ChartAxis)GetByIndex(index);
			}
			set
			{
				SetByIndex(index, value);
			}
		}
	}
}
