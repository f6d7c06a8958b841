/*
 * Declares, as attribute metadata on nested abstract classes, the client scripts and styles the
 * sheet control needs. All names both FlexSheet and FormulaBar. FlexSheet lists the grid filter
 * definitions plus four sheet script resources, and derives from the shared Grid definitions.
 * FormulaBar lists two formula bar scripts and derives from the shared Extender definitions.
 */
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc.Sheet.WebResources
{
	using C1.Web.Mvc;

#pragma warning disable
	#region Definitions
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal abstract class Definitions
	{
		/// <summary>
		/// These classes hold no state or behavior and are never created; they serve only as typeof
		/// targets inside the Scripts and Styles attributes.
		/// </summary>
		protected Definitions() { }

		#region All

		/// <summary>
		/// Define All dependencies
		/// </summary>
		[Scripts(typeof(Definitions.FlexSheet), typeof(Definitions.FormulaBar))]
		[Styles(typeof(Definitions.FlexSheet), typeof(Definitions.FormulaBar))]
		public abstract class All
		{
			protected All() { }
		}
		#endregion
		#region Resources
		#region FlexSheet

		/// <summary>
		/// Define FlexSheet dependencies
		/// </summary>
		[Scripts(typeof(C1.Web.Mvc.WebResources.GridExDefinitions.Filter),
			"C1.AspNetCore.Mvc.FlexSheet.ClientRelease.Wijmo.controls.wijmo.grid.sheet",
			"C1.AspNetCore.Mvc.FlexSheet.ClientRelease.Shared.Grid.Sheet",
			"C1.AspNetCore.Mvc.FlexSheet.ClientRelease.Mvc.Grid.Sheet",
			"C1.AspNetCore.Mvc.FlexSheet.ClientRelease.Mvc.Cast.FlexSheet")]
		public abstract class FlexSheet : C1.Web.Mvc.WebResources.Definitions.Grid
		{
			protected FlexSheet() { }
		}
		#endregion
		#region FormulaBar

		/// <summary>
		/// Define FormulaBar dependencies
		/// </summary>
		[Scripts("C1.AspNetCore.Mvc.FlexSheet.ClientRelease.Shared.Grid.Sheet.FormulaBar",
			"C1.AspNetCore.Mvc.FlexSheet.ClientRelease.Mvc.Grid.Sheet.FormulaBar")]
		public abstract class FormulaBar : C1.Web.Mvc.WebResources.Definitions.Extender
		{
			protected FormulaBar() { }
		}
		#endregion
		#endregion
	}
	#endregion
}
#pragma warning restore
