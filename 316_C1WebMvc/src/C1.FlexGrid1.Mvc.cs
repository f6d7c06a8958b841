using System.ComponentModel;
using System.Linq.Expressions;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
	/// <summary>
	/// The <see cref="FlexGrid{T}"/> control binds to a Data object 
	/// and displays its contents in an updatable grid.
	/// </summary>
	public class FlexGrid<T> : FlexGridBase<T>, ISupportUpdater
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FlexGrid{T}" /> class.
		/// </summary>
		public FlexGrid()
		{
			// Initialize is empty; the grid keeps the defaults supplied by FlexGridBase.
			Initialize();
		}

		/// <summary>
		/// Placeholder for type-specific defaults, kept in line with the other controls'
		/// constructor pattern.
		/// </summary>
		private void Initialize()
		{
		}
		/// <summary>
		/// The parsed markup settings. Only has value after the FlexGrid markup is deserialized.
		/// </summary>
		/// <exclude />
		[C1.Web.Mvc.Serialization.C1Ignore]
		[Browsable(false)]
		public MVCControl ParsedSetting { get; set; }
	}
}
