using System.Collections.Generic;

namespace C1.Win.C1DynamicHelp
{
	/// <summary>
	/// Represents the help topic.
	/// </summary>
	public class HelpTopic
	{
		#region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpTopic"/> class.
        /// </summary>
        /// <param name="title">The title of a topic in the table of contents.</param>
        /// <param name="url">The URL of a help topic.</param>
        /// <param name="subtopics">A collection of subtopics of the current help topic.</param>
		public HelpTopic(string title, string url, HelpTopicList subtopics)
		{
			_title = title;
			_url = url;
			_subtopics = subtopics;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpTopic"/> class without subtopics.
        /// </summary>
        /// <param name="title">The title of a topic in the table of contents.</param>
        /// <param name="url">The URL of a help topic.</param>
        public HelpTopic(string title, string url): this(title, url, null)
        {

        }

		#endregion
		
		/// <summary>
		/// A value that specifies the title of help topic.
		/// </summary>
		public string Title
		{
			get
			{
				return _title;
			}
		}

		/// <summary>
		/// A value that specifies the URL of a help topic.
		/// </summary>
		public string Url
		{
			get
			{
				return _url;
			}
		}

        /// <summary>
        /// A value that specifies the numerical context id associated with the current topic
        /// </summary>
        public int ContextID
        {
            get
            {
                return _ctxtId;
            }
        }

		/// <summary>
		/// A value that specifies the collection of subtopics.
		/// </summary>
		public HelpTopicList SubTopics
		{
			get
			{
				return _subtopics;
			}
		}

        /// <summary>
        /// Returns the string representation of the help topic in the form [Title] ([URL])
        /// </summary>
        /// <returns>[Title] ([URL]).</returns>
        public override string ToString()
        {
            // Without a URL only the title is returned, with no empty parentheses.
            if (!string.IsNullOrEmpty(Url))
            {
                return string.Format("{0} ({1})", Title, Url);
            }
            return Title;
        }

        /// <summary>
        /// Sets the numerical context id associated with the current topic.
        /// </summary>
        /// <param name="ctxtId">The context id.</param>
        public void SetCtxtId(int ctxtId)
        {
            _ctxtId = ctxtId;
        }

        #region Private fields

        private string _title;
        private string _url;
        private HelpTopicList _subtopics;
        /// <summary>
        /// -1 means no context id has been set.
        /// </summary>
        private int _ctxtId = -1;

        #endregion
	}

    /// <summary>
    /// Represents a collection of HelpTopic objects.
    /// </summary>
    public class HelpTopicList : List<HelpTopic>
    {
    }
}
