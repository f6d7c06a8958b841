using System;
using System.Globalization;
using C1.Xaml;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Extends the <see cref="Control"/> class by displaying 
    /// a dialog box that can be used to insert a table in a text document.
    /// </summary>
    [TemplatePart(Name = "ColumnsNumber", Type = typeof(C1NumericBox))]
    [TemplatePart(Name = "RowsNumber", Type = typeof(C1NumericBox))]
    [TemplatePart(Name = "InsertButton", Type = typeof(Button))]
    public class C1TableDialog : Control
    {
        internal bool _isLoaded;

        internal C1NumericBox _elementColumnsNumber;
        internal const string ColumnsNumberElementName = "ColumnsNumber";

        internal C1NumericBox _elementRowsNumber;
        internal const string RowsNumberElementName = "RowsNumber";

        internal Button _elementInsertButton;
        internal const string InsertButtonElementName = "InsertButton";

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TableDialog"/> class.
        /// </summary>
        public C1TableDialog() 
        {
            DefaultStyleKey = typeof(C1TableDialog);
        }

        /// <summary>
        /// Looks up the template parts when the control template is applied.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;

            base.OnApplyTemplate();
            // Set optimistically, then cleared below if any required part is missing.
            _isLoaded = true;

            // Each lookup appends a message to errors when a required part is absent, so all
            // missing parts are reported together.
            _elementColumnsNumber = GetTemplateChild<C1NumericBox>(ColumnsNumberElementName, true, ref errors);
            _elementRowsNumber = GetTemplateChild<C1NumericBox>(RowsNumberElementName, true, ref errors);
            _elementInsertButton = GetTemplateChild<Button>(InsertButtonElementName, true, ref errors);
            // The button is wired even when other parts fail, but the dialog is then marked not
            // loaded.
            if (_elementInsertButton != null)
            {
                // If required, initialize InsertButtonPart.
                InitializeInsertButtonPart();
            }

            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                // With no template yet there is nothing to report, so the method returns quietly.
                if (Template == null)
                {
                    return;
                }
                // A broken template throws at run time. In the designer it is tolerated so the
                // design surface still renders.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TableDialog.\nDetails: {0}", errors));
                }
                return;
            }
            // Focusing runs only after every part has been found.
            OnAfterApplyTemplate();
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Initialize the events of the InsertButton element.
        /// </summary>
        private void InitializeInsertButtonPart()
        {
            var element = _elementInsertButton;
            // Subscribed on each template application. Reapplying the template to the same button
            // would add a second handler.
            element.Click += OnInsertButtonClick;
        }

        /// <summary>
        /// Gets the selected number of columns.
        /// </summary>
        public int ColumnsNumber { get; private set; }

        /// <summary>
        /// Gets the selected number of rows.
        /// </summary>
        public int RowsNumber { get; private set; }

        /// <summary>
        /// Occurs when the dialog box closed to insert a table.
        /// </summary>
        public event EventHandler Completed;

        private void OnInsertButtonClick(object sender, RoutedEventArgs e)
        {
            if (_elementColumnsNumber != null)
            {
                // The numeric values are truncated toward zero by the cast, so 3.7 becomes 3. A
                // missing box leaves the previous value, which starts at 0.
                ColumnsNumber = (int)_elementColumnsNumber.Value;
            }
            if(_elementRowsNumber != null)
            {
                RowsNumber = (int)_elementRowsNumber.Value;
            }
            // ColumnsNumber and RowsNumber are set before Completed is raised, so handlers read
            // the new values.
            if (Completed != null)
            {
                Completed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executed when the template is completely loaded.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            // Focus the first field
            if (_elementColumnsNumber != null)
            {
                // Puts keyboard focus on the first field, so the column count can be typed
                // straight away.
                _elementColumnsNumber.Focus();
            }
        }
    }
}
