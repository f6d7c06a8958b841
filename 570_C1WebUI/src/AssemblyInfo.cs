// AssemblyInfo stands in no part of the Web Forms framework; written here from its callers: the calendar names
// its design-time types as "…, C1.Web.UI.Design" + VersionMark, the grid view as "…, C1.Web.UI.Design.3".
// The style sheets the assembly embeds are declared web resources, so that WebResource.axd serves the links
// that C1ThemeHelper and the controls register (GetWebResourceUrl) for them.
using System.Web.UI;

[assembly: WebResource("C1.Web.UI.Resources.Framework.css", "text/css", PerformSubstitution = true)]
[assembly: WebResource("C1.Web.UI.Controls.C1Accordion.Resources.C1Accordion.css", "text/css", PerformSubstitution = true)]
[assembly: WebResource("C1.Web.UI.Controls.C1Expander.Resources.C1Expander.css", "text/css", PerformSubstitution = true)]
[assembly: WebResource("C1.Web.UI.Controls.C1HeaderContentControl.Resources.C1HeaderContentControl.css", "text/css", PerformSubstitution = true)]
[assembly: WebResource("C1.Web.UI.Controls.C1NavPanel.Resources.C1NavPanel.css", "text/css", PerformSubstitution = true)]
[assembly: WebResource("C1.Web.UI.Controls.C1TabStrip.VisualStyles.c1tabstriph.css", "text/css", PerformSubstitution = true)]
[assembly: WebResource("C1.Web.UI.Controls.C1TabStrip.VisualStyles.c1tabstripv.css", "text/css", PerformSubstitution = true)]
[assembly: WebResource("C1.Web.UI.Controls.C1ToolBar.Resources.C1ToolBar.css", "text/css", PerformSubstitution = true)]

namespace C1.Web.UI
{
	internal static class AssemblyInfo
	{
		/// <summary>The version suffix of this assembly family's names.</summary>
		internal const string VersionMark = ".3";
	}
}
