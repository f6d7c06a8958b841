namespace C1.Web.UI.Controls.C1GridView
{
	using C1.Web.UI.Controls.C1GridView.Data;

    /// <summary>
    /// Contains a collection of <see cref="C1GridViewUpdateBinding"/> objects.
    /// </summary>
    public class C1GridViewUpdateBindingCollection : UpdateBindingCollection
    {

        /// <summary>
        /// Creates a new instance of the <see cref="C1GridViewUpdateBindingCollection"/> class.
        /// </summary>
        public C1GridViewUpdateBindingCollection()
        {
        }

        /// <summary>
        /// Adds an <see cref="C1GridViewUpdateBinding"/> object to the collection.
        /// </summary>
        /// <param name="binding">The <see cref="C1GridViewUpdateBinding"/> object to add to the collection.</param>
        public void Add(C1GridViewUpdateBinding binding)
        {
            // Typed overload; a binding of another type can still reach the list through the base
            // class.
            List.Add(binding);
        }

        /// <summary>
        /// Gets the <see cref="C1GridViewUpdateBinding"/> at the specified index.
        /// </summary>
        /// <value></value>
        /// <returns>
        /// The <see cref="C1GridViewUpdateBinding"/> at the specified index.
        /// </returns>
        public C1GridViewUpdateBinding this[int index]
        {
            get { return (C1GridViewUpdateBinding)List[index]; }
            set { List[index] = value; }

        }
        /// <summary>
        /// Copies the specified <see cref="UpdateBindingCollection"/> to the
        /// <see cref="C1GridViewUpdateBindingCollection"/>.
        /// </summary>
        /// <param name="other">The <see cref="C1GridViewUpdateBindingCollection"/> object to copy.</param>
        protected override void CopyFrom(UpdateBindingCollection other)
        {
            // Existing bindings are removed first, so a copy replaces the contents instead of
            // appending to them.
            Clear();
            foreach (UpdateBinding binding in other)
            {
                // Every binding is rewrapped as a C1GridViewUpdateBinding so the typed indexer can
                // cast each entry.
                Add(new C1GridViewUpdateBinding(binding));
            }
        }

        /// <summary>
        /// Creates a new <see cref="C1GridViewUpdateBinding"/> object.
        /// </summary>
        /// <returns></returns>
        protected override UpdateBinding NewBinding()
        {
            return new C1GridViewUpdateBinding();
        }
    }
}
