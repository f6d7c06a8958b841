using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Wijmo ComboBox control.
    /// </summary>
    public class ComboBox<T> : ComboBoxBase<T>
    {
        /// <summary>
        /// Creates a new instance of the ComboBox.
        /// </summary>
        /// <param name="helper">The HtmlHelper.</param>
        /// <param name="selector">The html selector.</param>
        public ComboBox(System.Web.Mvc.HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            //Intentionally left blank.
        }

        /// <summary>
        /// Gets or sets the name of the HTML input element.
        /// </summary>
        [Ignore]
        public string Name
        {
            get { return this.HtmlAttributes["wj-name"]; }
            set { this.HtmlAttributes["wj-name"] = value; }
        }

        /// <summary>
        /// The value is applied at render only when it holds exactly one element; null, empty or
        /// multiple values leave Text and SelectedValue untouched.
        /// </summary>
        internal object[] Values { get; set; }

        /// <summary>
        /// Renders the html output to an output stream and then writes the output content.
        /// </summary>
        /// <param name="writer">An <see cref="System.Web.UI.HtmlTextWriter"/> that represents the output stream to render html output.</param>
        public override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            if (Values != null && Values.Length == 1)
            {
                var value = Values[0];

                // An editable box receives the value as text, while a non-editable box takes it as
                // the selected value.
                if (IsEditable)
                {
                    // value is a string (editable combobox does not support values)
                    Text = value != null ? value.ToString() : null;
                }
                else
                {
                    // value is a item's property value
                    SelectedValue = value;
                }
            }

            // render control
            base.Render(writer);
        }
    }
}
