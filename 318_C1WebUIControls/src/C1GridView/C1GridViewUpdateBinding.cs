namespace C1.Web.UI.Controls.C1GridView
{
	using C1.Web.UI.Controls.C1GridView.Data;

    /// <summary>
    /// Establishes a relationship between the fields of 
    /// the <see cref="C1GridView"/> control and the values it passes while updating data.
    /// </summary>
    public class C1GridViewUpdateBinding : UpdateBinding
    {

        /// <summary>
        /// Creates a new instance of the <see cref="C1GridViewUpdateBinding"/> class.
        /// </summary>
        public C1GridViewUpdateBinding()
        {
        }

        /// <summary>
        /// Creates a copy of the object specified.
        /// </summary>
        /// <param name="other">The object to make a copy of.</param>
        internal C1GridViewUpdateBinding(UpdateBinding other)
            : base(other)
        {
        }

    }
}
