// The column picker's members of the grid, joined from the newer version's copy of BrateTraBase
// (296_C1WinBrateTra src/BrateTraBase.cs, BrateTraBase.Events.cs, BrateTraBaseCommon.cs), which this version lacks.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.BrateTra.ColumnPicker;

namespace C1.Win.BrateTra
{
    public abstract partial class BrateTraBase
    {
        private ColumnPickerOwner _columnPicker;
        private IColumnPickerView _columnPickerView;
        private long _columnPickerClosedTicks;
        /// <summary>
        /// Measured in DateTime ticks (100 ns each), so this is 100 ms. It is compared against the
        /// time _columnPickerClosedTicks recorded when the picker form last closed.
        /// </summary>
        private const int COLUMN_PICKER_CLOSE_INTERVAL = 1000000;

        /// <summary>
        /// Gets the settings of the column picker.
        /// </summary>
        [
        C1Description("ColumnPickerInfo", "Describes the Column picker info."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Category("Data")
        ]
        public ColumnPickerInfo ColumnPickerInfo { get; private set; }

        /// <summary>
        /// Gets the view shown in the column picker.
        /// </summary>
        [
        DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false)
        ]
        public IColumnPickerView ColumnPickerView
        {
            get { return _columnPickerView; }
        }

        /// <summary>
        /// Sets the control the column picker shows; it must implement <see cref="IColumnPickerView"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetColumnPickerView(Control columnPickerView)
        {
            // A null view throws ArgumentException, not ArgumentNullException.
            if (columnPickerView == null)
                throw new ArgumentException("Column picker view cannot be null.");
            if (!(columnPickerView is IColumnPickerView))
                throw new ArgumentException("Column picker view must implement IColumnPickerView.");
            _columnPickerView = (IColumnPickerView)columnPickerView;
        }


        internal void CreateColumnPickerListView()
        {
            SetColumnPickerView(new ColumnPicker.ColumnPickerListView(this));
        }

        /// <summary>
        /// Displays <see cref="ColumnPickerView"/> as drop-down dialog.
        /// </summary>
        public virtual void ShowColumnPicker()
        {
            ShowColumnPickerThemed();
        }

        /// <summary>
        /// Internal monitoring of helper calling the ShowColumnPicker().
        /// </summary>
        internal void ShowColumnPickerThemed(object theme = null)
        {
            // A new picker is created only if none exists yet or its drop-down form has been
            // disposed, so repeated calls while it is open do not stack extra pickers.
            if (_columnPicker == null || ((Form)_columnPicker.DropDownForm).IsDisposed)
                CreateAndShowColumnPicker(theme);
        }

        internal virtual void ShowOrCloseColumnPicker(object theme = null)
        {
            // Reopening is suppressed for a short time after the picker closes. Otherwise the same
            // click that closes the drop-down would open it again right away.
            if (DateTime.UtcNow.Ticks - _columnPickerClosedTicks > COLUMN_PICKER_CLOSE_INTERVAL)
                CreateAndShowColumnPicker(theme);
        }

        internal void CreateAndShowColumnPicker(object theme = null)
        {
            _columnPicker = new ColumnPicker.ColumnPickerOwner();
            _columnPicker.Initialize(this, ColumnPickerView, theme);

            ColumnPickerShowingArgs ee = new ColumnPickerShowingArgs(ColumnPickerView.ColumnItems);
            OnColumnPickerShowing(ee);
            // When a handler cancels, the view's resources are released and nothing is shown;
            // _columnPicker still refers to the new owner.
            if (ee.Cancel)
            {
                ColumnPickerView.ReleaseResources();
                return;
            }

            ColumnPickerView.UpdateItemsVisible();

            // Records when the picker closes in UTC ticks; ShowOrCloseColumnPicker measures the
            // reopen delay from this value.
            _columnPicker.ColumnPickerFormClosed += (o, e) => _columnPickerClosedTicks = DateTime.UtcNow.Ticks;
            _columnPicker.Show();

            ColumnPickerShownArgs e1 = new ColumnPickerShownArgs(ColumnPickerView.ColumnItems);
            OnColumnPickerShown(e1);
            // Item visibility is refreshed again because ColumnPickerShown handlers receive the
            // same ColumnItems and may change them.
            ColumnPickerView.UpdateItemsVisible();
        }

        /// <summary>
        /// Occurs before column picker window opens.
        /// </summary>
        [C1Description("ColumnPickerShowing", "Fires before the column picker window opens.")]
        public event EventHandler<ColumnPickerShowingArgs> ColumnPickerShowing;

        protected virtual void OnColumnPickerShowing(ColumnPickerShowingArgs e)
        {
            ColumnPickerShowing?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs after column picker window opens.
        /// </summary>
        [C1Description("ColumnPickerShown", "Fires after the column picker window opens.")]
        public event EventHandler<ColumnPickerShownArgs> ColumnPickerShown;

        protected virtual void OnColumnPickerShown(ColumnPickerShownArgs e)
        {
            ColumnPickerShown?.Invoke(this, e);
        }
    }
}
