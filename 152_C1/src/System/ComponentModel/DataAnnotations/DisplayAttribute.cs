using System;

using System.Diagnostics.CodeAnalysis;

namespace System.ComponentModel.DataAnnotations
{
    /// <summary>
    /// This attribute specifies the display name for a property or class along with
    /// the other attributes used for display purposes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
    internal sealed class DisplayAttribute : Attribute
    {
        #region Member Fields

        /// <summary>
        /// Null means the option was never set, which callers can tell apart from false through
        /// GetAutoGenerateField.
        /// </summary>
        private Nullable<bool> _autoGenerateField;

        private Nullable<bool> _autoGenerateFilter;

        #endregion Member Fields

        #region Properties

        /// <summary>
        /// AutoGenerateField property
        /// </summary>
        public bool AutoGenerateField
        {
            get
            {
                if (_autoGenerateField.HasValue)
                {
                    return _autoGenerateField.Value;
                }

                // Reading an unset value through the property throws; use GetAutoGenerateField to
                // test for unset without an exception.
                throw new InvalidOperationException();
            }
            set
            {
                _autoGenerateField = value;
            }
        }

        /// <summary>
        /// AutoGenerateFilter property
        /// </summary>
        public bool AutoGenerateFilter
        {
            get
            {
                if (_autoGenerateFilter.HasValue)
                {
                    return _autoGenerateFilter.Value;
                }

                // As with AutoGenerateField, an unset filter flag cannot be read through the
                // property; GetAutoGenerateFilter returns null instead.
                throw new InvalidOperationException();
            }
            set
            {
                _autoGenerateFilter = value;
            }
        }
        /// <summary>
        /// Description property.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// GroupName property.
        /// </summary>
        public string GroupName { get; set; }
        /// <summary>
        /// Name property.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Order property
        /// </summary>
        public int Order
        {
            get
            {
                // _order is declared at the end of the class; it stays null until assigned, so
                // reading Order before that throws.
                if (_order.HasValue)
                {
                    return _order.Value;
                }

                throw new InvalidOperationException();
            }
            set
            {
                _order = value;
            }
        }
        /// <summary>
        /// Prompt property.
        /// </summary>
        public string Prompt { get; set; }
        /// <summary>
        /// ResourceType property.
        /// </summary>
        public Type ResourceType { get; set; }
        /// <summary>
        /// ShortName property.
        /// </summary>
        public string ShortName { get; set; }

        #endregion Properties

#region Methods

        /// <summary>
        /// Returns the value of the AutoGenerateField property
        /// </summary>
        /// <returns>Value of the AutoGenerateField property</returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Get", Justification = "This method mirrors the get property accessor")]
        public bool? GetAutoGenerateField()
        {
            // Returns null when unset, so this is the non-throwing way to read the flag.
            return _autoGenerateField;
        }

        /// <summary>
        /// Returns the value of the AutoGenerateFilter property
        /// </summary>
        /// <returns>Value of the AutoGenerateFilter property</returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Get", Justification = "This method mirrors the get property accessor")]
        public bool? GetAutoGenerateFilter()
        {
            return _autoGenerateFilter;
        }

        /// <summary>
        /// Returns the value of the Description property
        /// </summary>
        /// <returns>Value of the Description property</returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Get", Justification = "This method mirrors the get property accessor")]
        public string GetDescription()
        {
            return Description;
        }

        /// <summary>
        /// Returns the value of the GroupName property
        /// </summary>
        /// <returns>Value of the GroupName property</returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Get", Justification = "This method mirrors the get property accessor")]
        public string GetGroupName()
        {
            return GroupName;
        }

        /// <summary>
        /// Returns the value of the Name property
        /// </summary>
        /// <returns>Value of the Name property</returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Get", Justification = "This method mirrors the get property accessor")]
        public string GetName()
        {
            return Name;
        }

        /// <summary>
        /// Returns the value of the Order property
        /// </summary>
        /// <returns>Value of the Order property</returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Get", Justification = "This method mirrors the get property accessor")]
        public int? GetOrder()
        {
            // Null when Order was never assigned, unlike the Order getter, which throws in that
            // case.
            return _order;
        }

        /// <summary>
        /// Returns the value of the Prompt property
        /// </summary>
        /// <returns>Value of the Prompt property</returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Get", Justification = "This method mirrors the get property accessor")]
        public string GetPrompt()
        {
            return Prompt;
        }

        /// <summary>
        /// Returns the value of the ShortName property
        /// </summary>
        /// <returns>Value of the ShortName property</returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Get", Justification = "This method mirrors the get property accessor")]
        public string GetShortName()
        {
            return ShortName;
        }

#endregion Methods

        #region Member Fields

        /// <summary>
        /// Nullable so that an explicit Order of zero can be told apart from no order at all.
        /// </summary>
        private Nullable<int> _order;

#endregion Member Fields
    }
}
