using System.Web.UI.WebControls;

namespace C1.Web.UI.Controls.C1Accordion
{
	/// <summary>
	/// Provides attributes to handle accordion command events.
	/// </summary>
	public class AccordionCommandEventArgs : CommandEventArgs
	{
		ContentPanel _container;

		/// <summary>
		/// The constructor is internal, so only the accordion raises these events.
		/// </summary>
		internal AccordionCommandEventArgs(ContentPanel container, string commandName, object commandArg) :
			base(commandName, commandArg)
		{
			_container = container;
		}

		/// <summary>
		/// Gets the container in which the command occurred.
		/// </summary>
		public ContentPanel Container
		{
			get
			{
				return _container;
			}
		}
	}
}
