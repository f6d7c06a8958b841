/*
 * Event data pairing an object with a HelpTopicTrigger value; both are set only through a
 * constructor and exposed through read-only properties.
 */
using System;

namespace C1.Win.C1DynamicHelp
{
	internal class CurrentUIElementEventArgs : EventArgs
	{
		#region Constructor

		/// <summary>
		/// The parameterless form stores a null control and HelpTopicTrigger.None.
		/// </summary>
		internal CurrentUIElementEventArgs() : this(null, HelpTopicTrigger.None)
		{
		}

		internal CurrentUIElementEventArgs(object control, HelpTopicTrigger showTopicEvent)
		{
			_control = control;
			_showTopicEvent = showTopicEvent;
		}

		#endregion

		internal object Control
		{
			get
			{
				return _control;
			}
		}

		internal HelpTopicTrigger ShowTopicEvent
		{
			get
			{
				return _showTopicEvent;
			}
		}

		private object _control;
		private HelpTopicTrigger _showTopicEvent;
		
	}
}
