#pragma warning disable 1591
// Moved out of MultiRow.cs as it stood, so that the ASP.NET Core build (364) links it: the view's HTML helper is
// MVC 5's HtmlHelper here and ASP.NET Core's IHtmlHelper there.
#if ASPNETCORE
using HtmlHelper = Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper;
#else
using HtmlHelper = System.Web.Mvc.HtmlHelper;
#endif

namespace C1.Web.Mvc.MultiRow {
	/// <summary>
	/// Represents a group of <see cref="Cell"/> objects in the header related to a data column, possibly spanning multiple rows and columns.
	/// </summary>
	public class HeaderCellGroup {
		private readonly HtmlHelper _helper;
		private global::System.Collections.Generic.IList<Cell> _cells;

		/// <summary>
		/// Gets a reference to the MultiRow container HTML helper.
		/// </summary>
		[global::SmartAssembly.Attributes.DoNotObfuscateAttribute]
		internal HtmlHelper Helper {
			get { return _helper; }
		}

		/// <summary>
		/// Parameterless constructor for declarative or serialized use; the group then has no
		/// helper, so cells made through the fluent Cells call get a null helper too.
		/// </summary>
		public HeaderCellGroup() : this((HtmlHelper)null) {
		}

		internal HeaderCellGroup(HtmlHelper helper) {
			Initialize();
			_helper = helper;
		}

		/// <summary>
		/// Creates the list on first read, so Cells is never null and an untouched group allocates
		/// nothing.
		/// </summary>
		private global::System.Collections.Generic.IList<Cell> _GetCells() {
			if (_cells != null) {
				return _cells;
			}
			return _cells = new global::System.Collections.Generic.List<Cell>();
		}

		private void Initialize() {
			Colspan = 1;
		}

		public string Header {
			get;
			set;
		}

		[global::System.ComponentModel.DefaultValue(1)]
		public int Colspan {
			get;
			set;
		}

		public global::System.Collections.Generic.IList<Cell> Cells {
			get { return _GetCells(); }
		}
	}
}
