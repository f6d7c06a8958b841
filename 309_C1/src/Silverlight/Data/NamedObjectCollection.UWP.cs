namespace C1.Silverlight.Data
{
    /// <summary>
    /// An observable collection whose items can be looked up by name, ignoring case.
    /// </summary>
    internal class NamedObjectCollection<T> : UpdatableCollection<T> where T : NamedObject, new()
    {
        /// <summary>
        /// Adds a new item to the collection.
        /// </summary>
        /// <param name="name">The name of an element of type T.</param>
        /// <returns>The newly created element of type T.</returns>
        public T Add(string name)
        {
            var obj = new T();
            obj.Name = name;
            Add(obj);
            return obj;
        }

        /// <summary>
        /// Returns a Boolean value indicating if a collection object 
        /// with the passed in name exists in the collection.
        /// </summary>
        /// <param name="name">A System.String that represents the name of the collection element to check for.</param>
        /// <returns>True if a collection object with the passed in name exists in the collection;
        /// false otherwise</returns>
        public bool Contains(string name)
        {            
            return IndexOf(name) > -1;            
        }
        #region IndexOf object methods
        /// <summary>
        /// Gets the index of the object with the specified name.
        /// </summary>
        /// <param name="name">The name of the object to retrieve.</param>
        /// <returns>The index of the object with the specified name or -1 if the object was not found.</returns>
        public virtual int IndexOf(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (string.Compare(name, this[i].Name, System.StringComparison.OrdinalIgnoreCase) == 0)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Gets the object with the specified name from the collection.
        /// </summary>
        /// <param name="name">The name of the object to retrieve.</param>
        /// <returns>The object 
        /// with name <b>name</b> if found in the collection; otherwise the null value.</returns>
        public T this[string name]
        {
            get
            {
                int index = IndexOf(name);
                return index > -1 ? this[index] : null;
            }
            set
            {
                int index = IndexOf(name);
                // When the name is missing the index is -1, so the base indexer throws.
                this[index] = value;
            }
        }
        #endregion
    }
}
