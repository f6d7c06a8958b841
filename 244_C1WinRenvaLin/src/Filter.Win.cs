/*
 * Dialog that lists user filters in a list box, bound through a BindingSource of FilterItem
 * entries. Apply runs the selected filter as an undoable FilterCommand. Clear removes the selected
 * filter from the advanced and condition filter lists. Initialize has to be called with the owning
 * control before Apply is used, because both the command's owner and the dialog font come from
 * that control.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
    using GanttViewBase = C1.Win.RenvaLin.RenvaLin;

    #region ** FilterItem class
    /// <summary>
    /// Pairs a display name with a filter object. ActionObject is the object that Apply and Clear
    /// act on.
    /// </summary>
    internal class FilterItem
    {
        public FilterItem(string filterName, BaseTaskFilter filter)
        {
            FilterName = filterName;
            ActionObject = filter;
        }

        public BaseTaskFilter ActionObject
        {
            get;
            private set;
        }

        public string FilterName
        {
            get;
            private set;
        }
    }
    #endregion

    internal partial class FilterListEditor : Form, ITaskFilterEditor
    {
        GanttViewBase _ganttView;
        UserAdvancedFilters _advancedFilters;
        UserConditionFilters _conditionFilters;

        private IContainer components;

        private BindingSource userFilterBinding;

        private Button btnApply;
        private Button btnClear;
        private Button btnClose;
        private ListBox listBoxFilters;

        public bool ShowApplyButton
        {
            set
            {
                btnApply.Visible = value;
            }
        }

        public UserAdvancedFilters AdvancedFilters
        {
            set
            {
                _advancedFilters = value;
            }
        }

        public UserConditionFilters ConditionFilters
        {
            set
            {
                _conditionFilters = value;
            }
        }

        public FilterListEditor()
        {
            InitializeComponent();
            InitializeUserFilterBinding();
            Localize();
        }

        public void Initialize(GanttViewBase ganttView, BaseTaskFilter filter)
        {
            _ganttView = ganttView;
            this.Font = _ganttView.GetDialogFont();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Current is null when the list is empty, and then Apply does nothing.
            FilterItem curFilterItem = userFilterBinding.Current as FilterItem;
            if (curFilterItem != null)
                ((ICommand)new FilterCommand(_ganttView, curFilterItem.ActionObject)).Execute();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            if (listBoxFilters.SelectedIndex == -1)
                return;

            int index = listBoxFilters.SelectedIndex;
            FilterItem curFilterItem = userFilterBinding.Current as FilterItem;
            // Removal is tried on both lists. The as casts yield null for whichever list the
            // filter does not belong to.
            _advancedFilters.Remove(curFilterItem.ActionObject as AdvancedFilter);
            _conditionFilters.Remove(curFilterItem.ActionObject as ConditionFilter);

            // ResetBindings refreshes the list box after the removal, and then the old index is
            // clamped. Example: removing index 2 of 3 items leaves 2 items, and Math.Min(2, 1)
            // selects index 1. An empty list gives Math.Min(index, -1), which is -1.
            userFilterBinding.ResetBindings(false);
            listBoxFilters.SelectedIndex = Math.Min(index, listBoxFilters.Items.Count - 1);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        //-----------------------------------------------private methods-----------------------------------------------

        private void InitializeUserFilterBinding()
        {
            listBoxFilters.DataSource = userFilterBinding;
        }

        private void userFilterBinding_CurrentChanged(object sender, EventArgs e)
        {
            // Both buttons are enabled only while the binding holds at least one filter.
            btnClear.Enabled =
            btnApply.Enabled = (userFilterBinding.Count > 0) ? true : false;
        }

        private void Localize()
        {
            this.Text = Strings.Filter.Title_FilterList;
            btnApply.Text = Strings.Common.Apply;
            btnClear.Text = Strings.Filter.Clear;
            btnClose.Text = Strings.Filter.Close;
        }
    }
}
