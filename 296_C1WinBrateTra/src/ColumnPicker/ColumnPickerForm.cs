using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Themes;
using BaseStyle = C1.Win.Themes.BaseStyle; // the base form (266_C1's DropDownFormBase) takes the style of C1.Win.Themes

namespace C1.Win.BrateTra.ColumnPicker
{
    /// <summary>
    /// Represents the form that appears under its owner control,
    /// like a dropdown.
    /// </summary>
    internal class ColumnPickerForm : DropDownFormBase
    {
        private IColumnPickerView _columnPickerView;
        private ColumnPickerOwner _owner;
        private Size _defaultSize;
        /// <summary>
        /// Layout is set at 96 DPI with a 446x214 client size and scaled per DPI.
        /// </summary>
        internal ColumnPickerForm(ColumnPickerOwner owner) : base(owner)
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(96f, 96f);
            ClientSize = new Size(446, 214);
            ResumeLayout(false);

            AutoScaleMode = AutoScaleMode.Dpi;

            NoPostOnEnter = true;
            _owner = owner;
        }

        internal void Initialize(IColumnPickerView columnPickerView, ColumnPickerSearchMode searchMode, object theme)
        {
            _columnPickerView = columnPickerView;

            Controls.Add((Control)_columnPickerView);

            _columnPickerView.Initialize(theme);
            // An empty default size from the view falls back to the form's own size, which fixes
            // the dropdown size.
            _defaultSize = _columnPickerView.ViewDefaultSize != Size.Empty ? _columnPickerView.ViewDefaultSize : Size;
            
            Focusable = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The view is detached before its resources are released so the form's disposal
                // does not handle it a second time.
                Controls.Remove((Control)_columnPickerView);
                _columnPickerView.ReleaseResources();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the form size.
        /// </summary>
        protected override Size GetContentSize() => _defaultSize;

        /// <summary>
        /// Gets the owner control bounds.
        /// </summary>
        protected override Rectangle GetOwnerBounds() => _owner.GetBounds();

        /// <summary>
        /// Applies the specified style to the form.
        /// </summary>
        /// <param name="style">The style to apply.</param>
        /// <param name="dpi">The DPI of the target screen.</param>
        public override void ApplyStyle(BaseStyle style, int dpi)
        {
        }
    }
}
