using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.AspNetCore.Mvc.Rendering;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc.MultiRow
{
	/// <summary>
	/// Represents a group of <see cref="Cell"/>s in a <see cref="MultiRow{T}"/> header.
	/// </summary>
	public class CellGroup
	{

		#region ** fields

		/// <summary>
		/// Kept so that cells created later through the fluent API share the same HTML helper as
		/// the group.
		/// </summary>
		private readonly IHtmlHelper _helper;
		/// <summary>
		/// Created lazily on first read of Cells, so a group that never has cells allocates no
		/// list.
		/// </summary>
		private IList<Cell> _cells;

		#endregion

		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="CellGroup"/> class.
		/// </summary>
		public CellGroup() : this(null)
		{
		}

		/// <summary>
		/// The helper may be null when a page builds the group directly through the public
		/// constructor.
		/// </summary>
		internal CellGroup(IHtmlHelper helper)
		{
			// Runs before the helper is stored, so the defaults never depend on the helper.
			Initialize();
			_helper = helper;
		}

		/// <summary>
		/// Read by name from other assemblies, so the member name has to stay unchanged.
		/// </summary>
		[DoNotObfuscate]
		internal IHtmlHelper Helper
		{
			get
			{
				return _helper;
			}
		}

		#endregion

		#region ** initialize

		private void Initialize()
		{
			// A group covers one column unless told otherwise, which keeps the sum of colspans
			// meaningful when no value is set.
			Colspan = 1;
		}

		#endregion

		#region ** object model

		/// <summary>
		/// Gets or sets the text shown in the cell's header.
		/// </summary>
		public string Header { get; set; }

		/// <summary>
		/// Gets or sets the number of columns in the group of cells.
		/// </summary>
		/// <remarks>
		/// The sum of the colspans of all cell groups in a <see cref="MultiRow{T}"/> layout definition should be equal to the
		/// number of columns in that <see cref="MultiRow{T}"/>. Otherwise, some columns
		/// will not be covered by the header cells.
		/// </remarks>
		[DefaultValue(1)]
		public int Colspan { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the group is a row header group rather than a data group.
		/// </summary>
		[DefaultValue(false)]
		public bool IsRowHeader { get; set; }

		/// <summary>
		/// Gets a list of <see cref="Cell"/> objects within this group.
		/// </summary>
		/// <remarks>
		/// A <see cref="Cell"/> defines the type of content to be shown within it. 
		/// When a <see cref="Cell"/> is placed within a <see cref="CellGroup"/>, the contents of this <see cref="Cell"/>
		/// override the default column header contents. </remarks>
		public IList<Cell> Cells
		{
			get
			{
				return _GetCells();
			}
		}

		/// <summary>
		/// Never returns null; repeated calls return the same list, so items added by callers
		/// persist.
		/// </summary>
		private IList<Cell> _GetCells()
		{
			if (_cells != null)
			{
				return _cells;
			}
			return _cells = new List<Cell>();
		}

		#endregion
	}
}
