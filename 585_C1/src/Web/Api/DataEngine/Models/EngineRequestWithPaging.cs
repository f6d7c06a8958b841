using System;

namespace C1.Web.Api.DataEngine.Models
{
	/// <summary>
	/// The base class for request which can page data.
	/// </summary>
	public class EngineRequestWithPaging : EngineRequest
	{
		/// <summary>
		/// The number of items in the <see cref="IRawData.Value"/> to skip.
		/// </summary>
		public int Skip
		{
			get
			{
				return _skip;
			}
			set
			{
				// Negative skip is stored as 0.
				_skip = Math.Max(0, value);
			}
		}
        private int _skip;

        /// <summary>
        /// The number of items in the <see cref="IRawData.Value"/> to returns.
        /// </summary>
        public int Top
        {
            get
            {
                return _top;
            }
            set
            {
                // Any negative top is stored as -1, which means return all remaining items.
                _top = Math.Max(-1, value);
            }
        }

        private int _top = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="EngineRequestWithPaging"/> class.
        /// </summary>
        public EngineRequestWithPaging()
        {
        }

	    /// <summary>
	    /// Initializes a new instance of the <see cref="EngineRequestWithPaging"/> class.
	    /// </summary>
	    /// <param name="er">The er.</param>
	    public EngineRequestWithPaging(EngineRequest er):this()
	    {
		    // Only the view is copied; Skip and Top keep their defaults of 0 and -1.
		    View = er.View;
	    }
    }
}
