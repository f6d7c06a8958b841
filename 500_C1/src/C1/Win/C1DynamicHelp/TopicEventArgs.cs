using System.ComponentModel;

namespace C1.Win.C1DynamicHelp
{
    /// <summary>
    /// Provides information about the help topic events triggered in the help component.
    /// </summary>
    public class TopicEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Underlying member
        /// </summary>
        private HelpTopic _currentTopic;

        /// <summary>
        /// Constructs a new instance for the TopicEventArgs
        /// </summary>
        /// <param name="topic">topic</param>
        internal TopicEventArgs(HelpTopic topic)
        {
            // The topic may be null. Handlers can read it and set Cancel to suppress showing it.
            _currentTopic = topic;
        }

        /// <summary>
        /// Gets or sets whether the event should be cancelled or not.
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
        /// The topic to be shown in the help component
        /// </summary>
        public HelpTopic Topic
        {
            get
            {
                return _currentTopic;
            }
            internal set
            {
                _currentTopic = value;
            }
        }

    }
}
