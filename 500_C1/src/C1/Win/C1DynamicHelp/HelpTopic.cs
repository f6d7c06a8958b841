namespace C1.Win.C1DynamicHelp
{
    /// <summary>
    /// Represents a Topic object for providing help on a given UI Element
    /// </summary>
    public class HelpTopic
    {
        private string _title;
        private string _url;
        /// <summary>
        /// The value -1 means no context id has been set. TopicMap resolves "#n" urls against the
        /// ids of the topics.
        /// </summary>
        private int _contextId = -1;
        private HelpTopicList _subtopics;
        
        /// <summary>
        /// Constructs the new instance of the HelpTopic class
        /// </summary>
        /// <param name="title">Title of the Topic</param>
        /// <param name="url">target URI to show when Help Topic selected</param>
        /// <param name="subtopics">sub topics</param>
        public HelpTopic(string title, string url, HelpTopicList subtopics)
        {
            _title = title;
            _url = url;
            // The subtopics may be null when the two-argument constructor is used, so readers must
            // check SubTopics before walking it.
            _subtopics = subtopics;
        }

        /// <summary>
        /// Constructs the new instance of the HelpTopic class
        /// </summary>
        /// <param name="title">Title of the Topic</param>
        /// <param name="url">target URI to show when Help Topic selected</param>
        public HelpTopic(string title, string url)
            : this(title, url, null)
        {
        }

        /// <summary>
        /// Gets the Title of the Topic
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
        }

        /// <summary>
        /// Gets the target URI to show when Help Topic selected
        /// </summary>
        public string Url
        {
            get
            {
                return _url;
            }
        }

        /// <summary>
        /// Gets the context id of the topic, -1 if none was set
        /// </summary>
        public int ContextID
        {
            get
            {
                return _contextId;
            }
        }

        /// <summary>
        /// Gets the sub topics if present
        /// </summary>
        public HelpTopicList SubTopics
        {
            get
            {
                return _subtopics;
            }
        }

        /// <summary>
        /// Gets a string representation of the instance
        /// </summary>
        /// <returns>string representation of the instance</returns>
        public override string ToString()
        {
            // For example, a title of "Intro" and a url of "a.htm" give "Intro (a.htm)". With no
            // url only the title is returned, which may be null.
            if (!string.IsNullOrEmpty(Url))
            {
                return string.Format("{0} ({1})", Title, Url);
            }
            else
                return Title;
        }

        /// <summary>
        /// Sets the context id of the topic
        /// </summary>
        /// <param name="ctxtId">context id</param>
        public void SetCtxtId(int ctxtId)
        {
            _contextId = ctxtId;
        }
    }
}
