/*
 * Pairs a weak reference to a control with the help-topic trigger events kept for it.
 */
namespace C1.Win.C1DynamicHelp
{
	internal class ActiveControlInfo
	{
		WeakRef _control;
		HelpTopicTrigger _events;

		internal WeakRef Control
		{
			get { return _control; }
			set { _control = value; }
		}

		internal HelpTopicTrigger Events
		{
			get { return _events; }
			set { _events = value; }
		}
	}
}
