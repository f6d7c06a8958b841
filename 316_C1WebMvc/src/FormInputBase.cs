using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the class that is used to specify common properties used by form input controls.
    /// </summary>
    public abstract class FormInputBase: InputBase, IInputValueBindingHolder
    {
        private InputValueBinding _valueBinding;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.Web.Mvc.FormInputBase"/> class.
        /// </summary>
        protected FormInputBase() : base()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        #region ** properties
        /// <summary>
        /// Gets or sets the validation attributes of this object.
        /// </summary>
        /// <remarks>
        /// This property is only relevant for form controls.
        /// </remarks>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IDictionary<string, object> ValidationAttributes { get; set; }

        /// <summary>
        /// Gets or sets a name to associate with this control. 
        /// </summary>
        /// <remarks>
        /// This property is used by form validation components, and is useful if you're using a two-way binding
        /// for the input control value.
        /// </remarks>
        [Ignore]
        public string Name
        {
            // Name is stored only in HtmlAttributes under the "wj-name" key, so it is written out
            // as an HTML attribute and is ignored by the JSON serializer.
            get { return HtmlAttributes["wj-name"]; }
            set { HtmlAttributes["wj-name"] = value; }
        }

        /// <summary>
        /// Resets the InputControl value.
        /// </summary>
        /// <remarks>
        /// Derived classes may override this method to execute server-side actions needed when the value changes via AJAX.
        /// </remarks>
        public virtual void ResetValue()
        {
        }

        /// <summary>
        /// Gets a value indicating the client-server two-way binding for input control value.
        /// </summary>
        [C1Ignore]
        public InputValueBinding ValueBinding
        {
            get
            {
                // The binding object is created on first access, so reading this property is
                // enough to make it exist.
                return _valueBinding ?? (_valueBinding = new InputValueBinding());
            }
        }

        /// <summary>
        /// Gets or sets the expression of the model property bound to the input control value.
        /// </summary>
        [C1Ignore]
        public string BuilderFor { get; set; }

        /// <summary>
        /// Placeholder serialized property used by Razor TagHelper to set the bi-directional binding of input control value.
        /// </summary>
        [C1TagHelperName("For")]
        public string TagHelperFor { get; set; }

        #endregion properties

        /// <summary>
        /// Prepares the control for serialization.
        /// </summary>
        /// <remarks>
        /// Sets up the value binding properties before serialization.
        /// </remarks>
        public override void BeforeSerialize()
        {
            // The base preparation must run before the For properties are set up, so that those
            // properties act on a fully prepared control.
            base.BeforeSerialize();
            // SetupForProperties is the step that sets up the value binding from the For
            // properties before the control is serialized.
            this.SetupForProperties();
        }
    }
}
