using Microsoft.AspNetCore.Mvc.Rendering;
using System.IO;
using System.Text.Encodings.Web;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The ComboBox control allows users to select values from a drop-down list.
    /// The values may be bound or unbound, and the control may be editable or not.
    /// </summary>
    public class ComboBox<T> : ComboBoxBase<T>
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBox{T}"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> object used to render the ASP.NET MVC view.
        /// For more information, see <see cref="Control.HtmlHelper"/>
        /// </param>
        /// <param name="selector">The jQuery expression for the element to contain the <see cref="ComboBox{T}"/>.</param>
        public ComboBox(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after ComboBoxBase's initialization. It is empty, so the base defaults stay in
            // effect.
            Initialize();
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the control name.
        /// <para>This value is set as the name attribute of the hidden input element created by the control
        /// if you set <see cref="Control.HasHiddenInput"/> to true, and is used when submitting a form
        /// to the server.</para>
        /// </summary>
        [Ignore]
        public string Name { get { return HtmlAttributes["wj-name"]; } set { HtmlAttributes["wj-name"] = value; } }

        #endregion properties

        #region object model
        public override void Render(TextWriter writer, HtmlEncoder encoder)
        {
            // Values is applied only when it holds exactly one element. A null, empty or
            // multi-element Values leaves Text and SelectedValue untouched.
            if (Values != null && Values.Length == 1)
            {
                var val = Values[0];
                // In editable mode the bound value becomes free text. Otherwise it selects a list
                // entry by value. This has to happen before base.Render so that the assignment
                // gets serialized.
                if (IsEditable)
                {
                    // A null value gives null text rather than an empty string.
                    Text = val != null ? val.ToString() : null;
                }
                else
                {
                    SelectedValue = val;
                }
            }
            base.Render(writer, encoder);
        }

        /// <summary>
        /// Values is internal and is filled by the library, not by page authors. It overrides
        /// explicit Text or SelectedValue settings at render time.
        /// </summary>
        internal object[] Values { get; set; }
        #endregion object model

        #region override
        private void Initialize()
        {
        }

        #endregion override
    }
}
