using System;

namespace C1.Win.C1DynamicHelp
{
    /// <summary>
    /// Gives info about the source and trigger of a help topic request
    /// </summary>
    internal class TopicRequestEventArgs : EventArgs
    {
        /// <summary>
        /// the element that requested the topic
        /// </summary>
        private object _source;

        /// <summary>
        /// the trigger that caused the request
        /// </summary>
        private HelpTopicTrigger _trigger;

        /// <summary>
        /// With no arguments, the request has no source and the trigger None.
        /// </summary>
        internal TopicRequestEventArgs()
            : this(null, HelpTopicTrigger.None)
        {
        }

        internal TopicRequestEventArgs(object source, HelpTopicTrigger trigger)
        {
            _source = source;
            _trigger = trigger;
        }

        /// <summary>
        /// Gets the element that requested the topic
        /// </summary>
        internal object GetSource()
        {
            return _source;
        }

        /// <summary>
        /// Gets the trigger that caused the request
        /// </summary>
        internal HelpTopicTrigger GetTrigger()
        {
            return _trigger;
        }
    }
}
