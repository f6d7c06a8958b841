// The accordion's enumerations stand in no part; written here from their callers (the accordion, its pane events,
// the nav panel, 615's accordion designer).
namespace C1.Web.UI.Controls.C1Accordion
{
	/// <summary>How the panes of an accordion take its size.</summary>
	public enum C1AccordionAutoSize
	{
		/// <summary>Each pane keeps its own size.</summary>
		None,
		/// <summary>The expanded pane fills the space the others leave.</summary>
		Fill,
		/// <summary>The accordion takes the size of the element that holds it; the client sizes it there, and the
		/// server leaves the panes' sizes as they are (615's designer renders its preview so).</summary>
		Container
	}

	/// <summary>Which panel of a pane an event is about.</summary>
	public enum ContentPanelType
	{
		Header,
		Content
	}
}
