using System.ComponentModel;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc.MultiRow
{
	/// <summary>
	/// Represents a cell in a <see cref="MultiRow{T}"/> header or layout definition.
	/// </summary>
	/// <remarks>
	/// Use the <b>Cell</b> class in a <see cref="MultiRow{T}"/> layout definitions to create individual 
	/// grid cells. A <see cref="Cell"/> defines the type of content to be shown within it. The contents 
	/// of a <see cref="Cell"/> override the default column header contents.
	/// </remarks>
	public class Cell : ColumnBase
	{
		/// <summary>
		/// Kept for cells created by the grid's builders; it is null when a page uses the public
		/// constructor.
		/// </summary>
		private readonly IHtmlHelper _helper;

		void Initialize()
		{
			// Every flag here defaults to true to match the DefaultValue attributes below;
			// changing one without the other would make serializers treat the wrong value as the
			// default.
			AllowDragging = true;
			AllowResizing = true;
			Visible = true;
			// One column wide unless set, the same default as CellGroup.
			Colspan = 1;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Cell"/> class.
		/// </summary>
		public Cell()
			: this(null)
		{
		}

		internal Cell(IHtmlHelper helper)
			: base(helper)
		{
			// Runs after the base constructor, so these values replace any defaults set by
			// ColumnBase.
			Initialize();
			_helper = helper;
		}

		#region ** obsolete
		/// <summary>
		/// Always determined by <see cref="MultiRow{T}"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AllowMerging { get; set; }

		/// <summary>
		/// Gets or sets a value indicating parameter which defines is cell draggable.
		/// </summary>
		/// <remarks>
		/// This value only takes effect if MultiRows <see cref="MultiRow{T}.AllowDragging"/> value is set to <see cref="AllowDragging.Columns"/>. 
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(true)]
		public override bool AllowDragging { get; set; }

		/// <summary>
		/// Gets or sets a value indicating parameter which defines is cell resizable.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(true)]
		public override bool AllowResizing { get; set; }

		/// <summary>
		/// Gets or sets a value indicating parameter which defines is cell even visible.
		/// </summary>
		/// <remarks>
		/// Note - not visible cells remain part of data, but they are not visible and hence not editable with mouse.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(true)]
		public override bool Visible { get; set; }
		#endregion

		#region ** properties
		/// <summary>
		/// Gets or sets the number of columns spanned by this header cell.
		/// </summary>
		[DefaultValue(1)]
		public int Colspan { get; set; }
		/// <summary>
		/// Gets or sets the number of rows spanned by this cell.
		/// </summary>
		public int Rowspan { get; set; }
		#endregion
	}
}
