/*
 * Design-time dialog that lists a panel's accelerator-capable items in a grid, shows the
 * accelerator each item's text carries, and flags keys that clash with keys already used on the
 * form or by an earlier row. The constructor reads the form's existing accelerators once into
 * _accelerators, builds _dt from the panel items and binds it to the grid. Each edit or button
 * action changes row text and then calls UpdateTableStatus, which recomputes the Accelerator
 * column, the row errors and which buttons are enabled. Components are changed only on OK, which
 * writes each row's text back through property descriptors.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Localization = C1.Win.GaldaZoPanel.Localization;

namespace C1.Win.GaldaZoPanel.Design
{
    partial class AcceleratorForm : Form
    {
        private GaldaZoPanel _panel;
        private DataTable _dt;
        /// <summary>
        /// Accelerators found on the form when the dialog opened. UpdateTableStatus and
        /// GetUsedAcceleratorList copy this table and never add rows' keys to it, so each pass
        /// starts from the form's keys alone.
        /// </summary>
        private InputUtil.AcceleratorTable _accelerators;

        /// <summary>
        /// Column names of _dt. The grid generates its columns from the table, so the constructor
        /// finds grid columns by these same names, and TEXT is also the component property written
        /// back on OK.
        /// </summary>
        private const string ORDER = "Order";
        private const string COMPONENT = "Component";
        private const string TYPE = "Type";
        private const string TEXT = "Text";
        private const string ACCELERATOR = "Accelerator";

        public AcceleratorForm(GaldaZoPanel panel)
        {
            Font = SystemFonts.MessageBoxFont;

            InitializeComponent();

            // fill in localized strings
            _btnClear.Text = Localization.DesignStrings.AcceleratorForm.ClearAll;
            _btnFix.Text = Localization.DesignStrings.AcceleratorForm.FixDuplicates;
            _btnOK.Text = Localization.DesignStrings.AcceleratorForm.OK;
            _btnCancel.Text = Localization.DesignStrings.AcceleratorForm.Cancel;
            label1.Text = Localization.DesignStrings.AcceleratorForm.ComponentsAndAccelerators;
            _btnAddMissing.Text = Localization.DesignStrings.AcceleratorForm.AddMissing;
            _lblUsed.Text = Localization.DesignStrings.AcceleratorForm.AcceleratorsInUse;

            Text = Localization.DesignStrings.AcceleratorForm.CheckAccelerators;

            _panel = panel;

            // get the accelerators already in use
            _accelerators = InputUtil.GetFormAccelerators(panel, true);
            ShowAcceleratorsInUse();

            _dt = CreateDataTable();
            // Must follow the assignment of _accelerators, because UpdateTableStatus seeds its
            // conflict table from it.
            UpdateTableStatus();

            // hook up data source
            dataGridView1.DataSource = _dt;
            // Re-runs the status check after the user edits a Text cell, so the Accelerator column
            // and the errors follow the edit.
            dataGridView1.CellEndEdit += new DataGridViewCellEventHandler(dataGridView1_CellEndEdit);

            // set column widths
            foreach (DataGridViewColumn column in dataGridView1.Columns)
            {
                // Only the Text column stays editable; Accelerator is read-only because
                // UpdateTableStatus derives it from the text.
                if (column.Name == ORDER)
                {
                    column.ReadOnly = true;
                    column.HeaderText = Localization.DesignStrings.Misc.Order;
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    column.Width = 50;
                }
                else if (column.Name == COMPONENT)
                {
                    column.ReadOnly = true;
                    column.HeaderText = Localization.DesignStrings.Misc.Component;
                    column.Width = 107;
                }
                else if (column.Name == TYPE)
                {
                    column.ReadOnly = true;
                    column.HeaderText = Localization.DesignStrings.Misc.Type;
                    column.Width = 107;
                }
                else if (column.Name == TEXT)
                {
                    column.HeaderText = Localization.DesignStrings.Misc.Text;
                    column.Width = 199;
                }
                else if (column.Name == ACCELERATOR)
                {
                    column.ReadOnly = true;
                    column.HeaderText = Localization.DesignStrings.Misc.Accelerator;
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    column.Width = 75;
                }
            }
        }

        // initialize internal data table
        private DataTable CreateDataTable()
        {
            // Order counts only the items that are included, starting at 1: if the second panel
            // item lacks ISupportAccelerator, the third item gets Order 2. The Component column
            // holds the item itself so later handlers can reach it.
            DataTable dt = new DataTable();

            // add columns
            DataColumnCollection columns = dt.Columns;
            columns.Add(ORDER, typeof(int));
            columns.Add(COMPONENT, typeof(System.ComponentModel.Component));
            columns.Add(TYPE, typeof(string));
            columns.Add(TEXT, typeof(string));
            columns.Add(ACCELERATOR, typeof(string));

            int nOrder = 0;

            // iterate items
            foreach (InputComponent component in _panel.Items)
            {
                // only use components that can take an accelerator
                if (component is ISupportAccelerator && component.Site != null)
                {
                    nOrder++;
                    // The Accelerator cell starts empty and is filled by the UpdateTableStatus
                    // call that follows.
                    dt.Rows.Add(new object[] { nOrder, component, component.GetType().Name, component.Text, string.Empty });
                }
            }

            return dt;
        }

        // update the status of the data table
        private void UpdateTableStatus()
        {
            // copy the accelerator table
            InputUtil.AcceleratorTable used = new InputUtil.AcceleratorTable();
            // Works on a copy so that keys claimed by rows in this pass do not leak into
            // _accelerators.
            foreach (char ch in _accelerators.Keys)
            {
                used[ch] = _accelerators[ch];
            }

            int nNoAccelerators = 0;
            int nDuplicates = 0;

            // Rows are checked top to bottom. The first row with a key records itself in used, and
            // any later row with the same key gets an error naming that owner. Example: for rows
            // "&Name" and "&Notes" with N not used on the form, row one claims N and row two is
            // counted as a duplicate.
            foreach (DataRow row in _dt.Rows)
            {
                char acc = InputUtil.GetAccelerator(row[TEXT] as string);
                string strError = null;

                // A (char)0 result means the text carries no accelerator. Such rows are counted so
                // that Add Missing can be enabled.
                if (acc == (char)0)
                {
                    nNoAccelerators++;
                }
                else
                {
                    Component usedBy;
                    if (used.TryGetValue(acc, out usedBy))
                    {
                        // detect conflicts
                        nDuplicates++;

                        // The owner is named by Name and Text for a control, by site name (or type
                        // name when unsited) and Text for an input component, and otherwise by
                        // formatting the object itself.
                        Control control = usedBy as Control;
                        if (control != null)
                        {
                            strError = string.Format(Localization.DesignStrings.Misc.InUseByXY, control.Name, control.Text);
                        }
                        else
                        {
                            InputComponent component = usedBy as InputComponent;
                            if (component != null)
                            {
                                strError = string.Format(Localization.DesignStrings.Misc.InUseByXY, (component.Site != null) ? component.Site.Name : component.GetType().Name, component.Text);
                            }
                            else
                            {
                                strError = string.Format(Localization.DesignStrings.Misc.InUseByX, usedBy);
                            }
                        }
                    }
                    else
                    {
                        // add accelerator to table
                        used[acc] = row[COMPONENT] as Component;
                    }
                }

                row[ACCELERATOR] = (acc != (char)0) ? acc.ToString() : string.Empty;
                // Passing null clears an earlier error, so a row repaired by an edit loses its
                // mark. Fix Duplicates selects the rows to rework by this error.
                row.SetColumnError(ACCELERATOR, strError);
            }

            // enable buttons based on conflicts
            _btnAddMissing.Enabled = (nNoAccelerators > 0);
            _btnFix.Enabled = (nDuplicates > 0);
            // Clear is enabled when at least one row has an accelerator.
            _btnClear.Enabled = (_dt.Rows.Count - nNoAccelerators > 0);
        }

        // remove an accelerator from the specified row
        private void RemoveAccelerator(DataRow dr)
        {
            // Null text is treated as empty. The error is cleared so that the row is not treated
            // as a duplicate again before the next status pass.
            dr[TEXT] = InputUtil.RemoveAccelerator((dr[TEXT] as string) ?? string.Empty);
            dr[ACCELERATOR] = string.Empty;
            dr.SetColumnError(ACCELERATOR, null);
        }

        // add an accelerator to the specified row
        private void AddAccelerator(DataRow dr, InputUtil.AcceleratorTable used)
        {
            string strText = dr[TEXT] as string;
            // HtmlLabel rows are passed as multiline to InputUtil.AddAccelerator.
            bool multiline = ((dr[COMPONENT] as InputHtmlLabel) != null);

            strText = InputUtil.AddAccelerator(strText, multiline, used);
            dr[TEXT] = strText;
            char acc = InputUtil.GetAccelerator(strText);
            if (acc != (char)0)
            {
                dr[ACCELERATOR] = acc.ToString();
                // Recording the new key in used keeps later rows in the same pass from picking it
                // again.
                used[acc] = dr[COMPONENT] as Component;
            }
            else
            {
                dr.SetColumnError(ACCELERATOR, Localization.DesignStrings.Misc.NoMoreKeysAvailable);
            }
        }

        // add an accelerator to our list of used accelerators
        private void AddAcceleratorToList(DataRow dr, InputUtil.AcceleratorTable used)
        {
            // Flagged rows are skipped, so a contested key stays with the row that claimed it
            // first, and the flagged rows are free to receive new keys.
            if (string.IsNullOrEmpty(dr.GetColumnError(ACCELERATOR)))
            {
                // found an accelerator for this row
                string strAcc = dr[ACCELERATOR] as string;
                if (!string.IsNullOrEmpty(strAcc))
                {
                    used[strAcc[0]] = dr[COMPONENT] as Component;
                }
            }
        }

        // get a list of used accelerators
        private InputUtil.AcceleratorTable GetUsedAcceleratorList()
        {
            // Starts from the form's keys, as UpdateTableStatus does, then adds each row's current
            // key unless the row is flagged.
            InputUtil.AcceleratorTable used = new InputUtil.AcceleratorTable();
            foreach (char ch in _accelerators.Keys)
            {
                used[ch] = _accelerators[ch];
            }

            foreach (DataRow dr in _dt.Rows)
            {
                AddAcceleratorToList(dr, used);
            }
            return used;
        }

        // display the list of accelerators in use
        private void ShowAcceleratorsInUse()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Localization.DesignStrings.Misc.AcceleratorsInUse);
            int nCount = 0;
            // Keys are joined with ", ", giving for example "A, F, S" after the localized prefix.
            // An empty table shows the localized none text instead.
            foreach (char ch in _accelerators.Keys)
            {
                if (nCount > 0)
                {
                    sb.AppendFormat(", ");
                }
                sb.AppendFormat("{0}", ch);
                nCount++;
            }
            if (nCount == 0)
            {
                sb.Append(Localization.DesignStrings.Misc.NoneItem);
            }
            _lblUsed.Text = sb.ToString();
        }

        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            UpdateTableStatus();
        }

        // click handler for Clear button
        private void _btnClear_Click(object sender, EventArgs e)
        {
            foreach (DataRow dr in _dt.Rows)
            {
                RemoveAccelerator(dr);
            }
            UpdateTableStatus();
        }

        // click handler for Fix duplicates button
        private void _btnFix_Click(object sender, EventArgs e)
        {
            // used is built before the loop so that new keys avoid the keys held by the form and
            // by clean rows. AddAccelerator then adds each new key, so two rows flagged for the
            // same key end up with different keys.
            InputUtil.AcceleratorTable used = GetUsedAcceleratorList();
            foreach (DataRow dr in _dt.Rows)
            {
                // fix duplicates
                if (!string.IsNullOrEmpty(dr.GetColumnError(ACCELERATOR)))
                {
                    RemoveAccelerator(dr);
                    AddAccelerator(dr, used);
                }
            }
            UpdateTableStatus();
        }

        // click handler for Add missing button
        private void _btnAddMissing_Click(object sender, EventArgs e)
        {
            InputUtil.AcceleratorTable used = GetUsedAcceleratorList();

            foreach (DataRow dr in _dt.Rows)
            {
                // apply accelerators needed
                string strAcc = dr[ACCELERATOR] as string;
                // Relies on the Accelerator column being current from the last UpdateTableStatus
                // call.
                if (string.IsNullOrEmpty(strAcc))
                {
                    AddAccelerator(dr, used);
                }
            }
            UpdateTableStatus();
        }

        // click handler for OK button
        private void _btnOK_Click(object sender, EventArgs e)
        {
            // Every row's text is written back, including rows the user did not change.
            foreach (DataRow dr in _dt.Rows)
            {
                // put new text back into component
                InputComponent component = dr[COMPONENT] as InputComponent;

                // use property descriptor to work with design-time
                // transaction (required for undo support)
                System.ComponentModel.PropertyDescriptor pdText = 
                    TypeDescriptor.GetProperties(component).Find(TEXT, false);
                // Components without a Text property are left untouched.
                if (pdText != null)
                {
                    pdText.SetValue(component, (dr[TEXT] as string) ?? string.Empty);
                }
            }
            // Setting DialogResult closes the form when it is shown modally.
            DialogResult = DialogResult.OK;
        }

        // click handler for Cancel button
        private void _btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
