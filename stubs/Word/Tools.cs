// Stand-in for the Office add-in runtime (Microsoft.Office.Tools), which loads an add-in into Word and which no
// registry ships. The host hands the add-in an application factory; the add-in asks it for the ribbon factory and
// builds its ribbon collection over it (Ribbon.Designer.cs). Called members only.
namespace Microsoft.Office.Tools.Word
{
	public class ApplicationFactory
	{
		readonly Microsoft.Office.Tools.Ribbon.RibbonFactory ribbonFactory = new Microsoft.Office.Tools.Ribbon.RibbonFactory();

		public Microsoft.Office.Tools.Ribbon.RibbonFactory GetRibbonFactory()
		{
			return ribbonFactory;
		}
	}
}

namespace Microsoft.Office.Tools.Ribbon
{
	public class RibbonFactory
	{
	}

	public abstract class RibbonCollectionBase
	{
		protected RibbonCollectionBase(RibbonFactory factory)
		{
		}
	}
}
