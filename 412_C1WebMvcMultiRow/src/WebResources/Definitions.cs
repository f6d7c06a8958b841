/*
 * Marker types whose attributes list the embedded scripts and styles the MultiRow control needs.
 * All points at MultiRow, and MultiRow adds four script resources on top of the inherited Grid
 * definition.
 */
using C1.Web.Mvc.WebResources;
using System.Web;
using C1.Util;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.MultiRow.WebResources {
	[global::SmartAssembly.Attributes.DoNotObfuscateType()]
	internal abstract class Definitions {
		protected Definitions() {
		}

		[Scripts(typeof(Definitions.MultiRow))]
		[Styles(typeof(Definitions.MultiRow))]
		public abstract class All {
			protected All() {
			}
		}

		[Scripts(
	"C1.Web.Mvc.MultiRow.ClientRelease.Wijmo.controls.wijmo.grid.multirow",
	"C1.Web.Mvc.MultiRow.ClientRelease.Shared.Grid.MultiRow",
	"C1.Web.Mvc.MultiRow.ClientRelease.Mvc.Grid.MultiRow",
	"C1.Web.Mvc.MultiRow.ClientRelease.Mvc.Cast.MultiRow"
)]
		public abstract class MultiRow : global::C1.Web.Mvc.WebResources.Definitions.Grid {
			protected MultiRow() {
			}
		}
	}
}
