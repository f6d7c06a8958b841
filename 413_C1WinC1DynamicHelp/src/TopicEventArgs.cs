using System.ComponentModel;

namespace C1.Win.C1DynamicHelp
{
	/// <summary>
	/// Provides data for the following events:
	/// - <see cref="C1.Win.C1DynamicHelp.TopicMap.TopicMapChanged"/>,
	/// - <see cref="C1.Win.C1DynamicHelp.TopicMap.TopicMapSaved"/>,
	/// - <see cref="C1.Win.C1DynamicHelp.C1HelpSource.CurrentUIElementChanged"/>,
	/// - <see cref="C1.Win.C1DynamicHelp.C1HelpSource.TopicChanged"/>,
	/// - <see cref="C1.Win.C1DynamicHelp.C1HelpSource.FirstTopicShown"/>,
	/// - <see cref="C1.Win.C1DynamicHelp.C1HelpSource.CurrentUIElementChanging"/>.
	/// </summary>
	public class TopicEventArgs : CancelEventArgs
	{
		#region Constructor

		internal TopicEventArgs(HelpTopic topic)
		{
			this._topic = topic;
		}

		#endregion

		#region public properties

		/// <summary>
		/// Gets or sets whether the event should be canceled.
		/// </summary>
		public new bool Cancel
		{
			get
			{
				return base.Cancel;
			}
			set
			{
				base.Cancel = value;
			}
		}

		/// <summary>
		/// Gets a reference to the help topic associated with the current event.
		/// </summary>
		public HelpTopic Topic
		{
			get
			{
				return this._topic;
			}
			internal set
			{
				this._topic = value;
			}
		}

		#endregion Public properties

		#region private fields

		private HelpTopic _topic;

		#endregion
	}
}
