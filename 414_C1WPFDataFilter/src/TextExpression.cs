using System;
using System.Xml.Serialization;
using C1.DataCollection;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Provides text based <see cref="OperationExpression"/> class to represent text operations.
    /// </summary>
	[System.Serializable]
    [XmlInclude(typeof(DBNull))]
    public class TextExpression : OperationExpression
    {
    	#region - Fields
    	private bool _matchCase;
    	private bool _matchWholeWord;
    	#endregion
    
    	#region ** Properties
        /// <summary>
        /// Gets or sets a bool value whether the filtering case-sensitive.
        /// </summary>
        public bool MatchCase
        {
            get { return _matchCase; }
            set
            {
                this.SetField(ref _matchCase, value, nameof(MatchCase));
            }
        }

        /// <summary>
        /// Gets or sets a bool value whether the filtering whole word.
        /// </summary>
        public bool MatchWholeWord
        {
            get { return _matchWholeWord; }
            set
            {
                this.SetField(ref _matchWholeWord, value, nameof(MatchWholeWord));
            }
        }
		#endregion

		#region ** Protected method

        /// <summary>
        /// Gets the encapsulated <see cref="C1.DataCollection.FilterExpression"/> object.
        /// </summary>
        /// <returns>
        /// The encapsulated <see cref="C1.DataCollection.FilterExpression"/> object.
        /// </returns>
        protected override C1.DataCollection.FilterExpression GetFilterExpression()
        {
            // FilterOperation is not passed on. Value must be non-null, its text is searched in
            // the single PropertyName, and MatchCase and MatchWholeWord control the matching.
            return FilterExpression.FromString(Value.ToString(), new[] { PropertyName }, true, _matchCase, _matchWholeWord);
        }
		#endregion
    }
}
