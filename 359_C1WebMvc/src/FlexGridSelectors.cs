using System;
using static C1.Web.Mvc.WebResources.GridExDefinitions;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represent the FlexGrid's boolean column selector (check boxes). It derived from abstract class SelectorBase which include logic related to how to create selector for a spectified Grid.
	/// </summary>
	/// <typeparam name="T">type of item in FlexGrid</typeparam>
	[Scripts(typeof(BooleanChecker))]
	public class BooleanChecker<T> : SelectorBase<T>
	{
		internal override string ClientSubModule
		{
			get
			{
				return "grid.selector.";
			}
		}

		private void Initialize()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BooleanChecker{T}"/> class.
		/// </summary>
		/// <param name="grid">The grid to work with.</param>
		public BooleanChecker(FlexGridBase<T> grid)
			: base(grid)
		{
			// This check runs after the base constructor has already received the grid, so the
			// base must tolerate null until then.
			if (grid == null)
			{
				throw new ArgumentNullException("grid");
			}
			Initialize();
		}
	}

	/// <summary>
	/// Represent the FlexGrid's selector. It derived from abstract class SelectorBase which include logic related to how to create selector for a spectified Grid.
	/// </summary>
	/// <typeparam name="T">type of item in FlexGrid</typeparam>
	[Scripts(typeof(Selector))]
	public class Selector<T> : SelectorBase<T>
	{
		internal override string ClientSubModule
		{
			get
			{
				return "grid.selector.";
			}
		}

		private void Initialize()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Selector{T}"/> class.
		/// </summary>
		/// <param name="grid">The grid to work with.</param>
		public Selector(FlexGridBase<T> grid)
			: base(grid)
		{
			// This check runs after the base constructor has already received the grid, so the
			// base must tolerate null until then.
			if (grid == null)
			{
				throw new ArgumentNullException("grid");
			}
			Initialize();
		}
	}
}
