namespace C1.Xaml
{
    using System.Collections;

    /// <summary>
    /// Represents info used for data access when creating grouped structure
    /// </summary>
    internal class GroupDataAccessInfo
    {
        private readonly ValueAccessorBase _valueAccessor;
        private readonly IEqualityComparer _equalityComparer;

        /// <summary>
        /// Create instance based on value accessor and comparer
        /// </summary>
        /// <param name="valueAccessor"></param>
        /// <param name="equalityComparer"></param>
        public GroupDataAccessInfo(ValueAccessorBase valueAccessor, IEqualityComparer equalityComparer)
        {
            _valueAccessor = valueAccessor;
            _equalityComparer = equalityComparer;
        }

        public ValueAccessorBase ValueAccessor
        {
            get
            {
                return _valueAccessor;
            }
        }

        public IEqualityComparer EqualityComparer
        {
            get
            {
                return _equalityComparer;
            }
        }
    }
}
