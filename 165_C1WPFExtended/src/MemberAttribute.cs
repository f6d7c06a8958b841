namespace C1.WPF.Extended
{
    /// <summary>
    /// Provides a base class for a property or method attribute.
    /// </summary>
    public class MemberAttribute
    {
        private string _memberName;
        /// <summary>
        /// Gets or sets a user-defined object that contains data about the property or method.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Gets or sets the display name of the property or method.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the property or method should be 
        /// displayed in the <see cref="C1PropertyGrid" /> control.
        /// </summary>
        public bool Browsable { get; set; }

        /// <summary>
        /// Gets or sets an object that is the target of the property or method 
        /// being inspected or invoked by the C1PropertyGrid control.
        /// </summary>
        public object SelectedObject { get; internal set; } 

        /// <summary>
        /// Gets or sets the name of the property or method being displayed by the PropertyGrid.
        /// </summary>
        public string MemberName
        {
            get { return _memberName; }
            set
            {
                _memberName = value;
                // A display name that is unset or empty falls back to the member name; one already
                // set is kept.
                if (string.IsNullOrEmpty(DisplayName))
                    DisplayName = value;
            }
        }

        /// <summary>
        /// Gets or sets the category of the property or method.
        /// This member is valid only when the SplitMethod option is the default value (SplitByCategory).
        /// </summary>
        public string Category { get; set; }
        #region Internal

        /// <summary>
        /// A null attribute is ignored. Otherwise every field is overwritten, including with null
        /// or false.
        /// </summary>
        internal virtual void Merge(MemberAttribute attribute)
        {
            if (attribute != null)
            {
                DisplayName = attribute.DisplayName;
                // Set after DisplayName, so an empty DisplayName from the source is replaced by
                // the member name.
                MemberName = attribute.MemberName;
                Browsable = attribute.Browsable;
                Category = attribute.Category;
                Tag = attribute.Tag;
            }
        }
        #endregion
    }
}
