/*
 * Shows a grid of the panel's accelerator-capable components so the user can check their keyboard
 * accelerators, and writes edited texts back to those components on OK. The constructor loads the
 * accelerators already used elsewhere on the form into _accelerators, builds a DataTable with one
 * row per component, and binds it to the grid. UpdateTableStatus reruns after every edit or button
 * action: it derives each row's Accelerator cell from its Text, flags duplicates and enables the
 * buttons. Clear All, Add Missing and Fix Duplicates only change the Text cells of the table, and
 * _btnOK_Click is the one place that copies those texts onto the components.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.GaldaZoPanel;

namespace C1.Win.GaldaZoPanel.Design
{
    partial class AcceleratorForm : Form
    {
        private GaldaZoPanel _panel;
        private DataTable _dt;
        /// <summary>
        /// Accelerators taken by controls elsewhere on the form, mapped to their owning component;
        /// it is only read after the constructor and seeds every fresh table of used keys.
        /// </summary>
        private InputUtil.AcceleratorTable _accelerators;
        /// <summary>
        /// Column names of _dt; TEXT is also the property name that _btnOK_Click looks up on each
        /// component.
        /// </summary>
        private const string ORDER = "Order";
        private const string COMPONENT = "Component";
        private const string TYPE = "Type";
        private const string TEXT = "Text";
        private const string ACCELERATOR = "Accelerator";

        public AcceleratorForm(GaldaZoPanel panel)
        {
            // Set before InitializeComponent so the layout it creates is built with the message
            // box font.
            this.Font = SystemFonts.MessageBoxFont;
            InitializeComponent();

            // Localize strings
            _btnClear.Text = Localization.Strings.AcceleratorForm.ClearAll;
            _btnFix.Text = Localization.Strings.AcceleratorForm.FixDuplicates;
            _btnOK.Text = Localization.Strings.AcceleratorForm.OK;
            _btnCancel.Text = Localization.Strings.AcceleratorForm.Cancel;
            label1.Text = Localization.Strings.AcceleratorForm.ComponentsAndAccelerators;
            _btnAddMissing.Text = Localization.Strings.AcceleratorForm.AddMissing;
            _lblUsed.Text = Localization.Strings.AcceleratorForm.AcceleratorsInUse;
            this.Text = Localization.Strings.AcceleratorForm.CheckAccelerators;

            _panel = panel;
            _accelerators = InputUtil.GetFormAccelerators(panel, true);
            ShowAcceleratorsInUse();

            // The table is filled and checked before it is bound, so the grid builds its columns
            // from this schema and the loop below can configure them by name.
            _dt = CreateDataTable();
            UpdateTableStatus();
            dataGridView1.DataSource = _dt;
            dataGridView1.CellEndEdit += new DataGridViewCellEventHandler(dataGridView1_CellEndEdit);

            foreach (DataGridViewColumn col in dataGridView1.Columns)
            {
                if (col.Name == ORDER)
                {
                    col.ReadOnly = true;
                    col.HeaderText = Localization.Strings.Misc.Order;
                    col.DefaultSellaRex.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    col.Width = 50;
                }
                else if (col.Name == COMPONENT)
                {
                    col.ReadOnly = true;
                    col.HeaderText = Localization.Strings.Misc.Component;
                    col.Width = 107;
                }
                else if (col.Name == TYPE)
                {
                    col.ReadOnly = true;
                    col.HeaderText = Localization.Strings.Misc.Type;
                    col.Width = 107;
                }
                else if (col.Name == TEXT)
                {
                    // Text is the only column left editable; the user edits accelerators by
                    // changing the ampersand in this text.
                    col.HeaderText = Localization.Strings.Misc.Text;
                    col.Width = 199;
                }
                else if (col.Name == ACCELERATOR)
                {
                    col.ReadOnly = true;
                    col.HeaderText = Localization.Strings.Misc.Accelerator;
                    col.DefaultSellaRex.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    col.Width = 75;
                }
            }
        }

        private DataTable CreateDataTable()
        {
            DataTable dt = new DataTable();
            DataColumnCollection cols = dt.Columns;
            cols.Add(ORDER, typeof(int));
            cols.Add(COMPONENT, typeof(Component));
            cols.Add(TYPE, typeof(string));
            cols.Add(TEXT, typeof(string));
            cols.Add(ACCELERATOR, typeof(string));
            
            InputUtil.AcceleratorTable used = new InputUtil.AcceleratorTable();
            foreach (char c in _accelerators.Keys)
            {
                used[c] = _accelerators[c];
            }

            int n = 0;
            // Only sited components that implement ISupportAccelerator get a row, and Order
            // numbers those rows from 1. The Accelerator cell starts empty and is filled by
            // UpdateTableStatus.
            foreach (InputComponent ic in _panel.Items)
            {
                if (ic is ISupportAccelerator && ic.Site != null)
                {
                    n++;
                    dt.Rows.Add(new object[] { n, ic, ic.GetType().Name, ic.Text, string.Empty });
                }
            }
            return dt;
        }

        private void UpdateTableStatus()
        {
            // Rows are checked in table order against the form's accelerators, and each row that
            // gets a key claims it for the rows after it. For example, if the form already uses S,
            // rows "&Save" and "&Send" both get an error naming the form's owner. If N is free,
            // "&Name" keeps N and a later "&Number" gets an error naming the Name row.
            InputUtil.AcceleratorTable used = new InputUtil.AcceleratorTable();
            foreach (char c in _accelerators.Keys)
            {
                used[c] = _accelerators[c];
            }

            // Count missing and duplicates
            int missing = 0;
            int dupsempty = 0;
            foreach (DataRow dr in _dt.Rows)
            {
                char ch = InputUtil.GetAccelerator(dr[TEXT] as string);
                string error = null;
                // A null character means the text has no accelerator, so the row counts as missing
                // and gets no error.
                if (ch == '\0')
                {
                    missing++;
                }
                else
                {
                    Component owner;
                    if (used.TryGetValue(ch, out owner))
                    {
                        dupsempty++;
                        Control c1 = owner as Control;
                        if (c1 != null)
                        {
                            error = string.Format(Localization.Strings.Misc.InUseByXY, c1.Name, c1.Text);
                        }
                        else
                        {
                            InputComponent ic = owner as InputComponent;
                            if (ic != null)
                            {
                                error = string.Format(Localization.Strings.Misc.InUseByXY, ic.Site != null ? ic.Site.Name : ic.GetType().Name, ic.Text);
                            }
                            else
                            {
                                error = string.Format(Localization.Strings.Misc.InUseByX, owner);
                            }
                        }
                    }
                    else
                    {
                        used[ch] = dr[COMPONENT] as Component;
                    }
                }

                // Every row's error is rewritten here, which clears errors from earlier passes
                // whose cause is gone.
                dr[ACCELERATOR] = (ch != '\0') ? ch.ToString() : string.Empty;
                dr.SetColumnError(ACCELERATOR, error);
            }

            _btnAddMissing.Enabled = missing > 0;
            _btnFix.Enabled = dupsempty > 0;
            // Clear All is enabled when at least one row has an accelerator, whether or not it is
            // a duplicate.
            _btnClear.Enabled = (_dt.Rows.Count - missing) > 0;
        }

        private void RemoveAccelerator(DataRow dr)
        {
            dr[TEXT] = InputUtil.RemoveAccelerator(dr[TEXT] as string);
            dr[ACCELERATOR] = string.Empty;
            dr.SetColumnError(ACCELERATOR, null);
        }

        private void AddAccelerator(DataRow dr, InputUtil.AcceleratorTable used)
        {
            string text = dr[TEXT] as string;
            // InputHtmlLabel rows are passed true for preferFirstWord; all other rows pass false.
            bool preferFirstWord = dr[COMPONENT] is InputHtmlLabel;
            // InputUtil.AddAccelerator picks a key for the text using used as the set of taken
            // keys; a new key is recorded in used so that later rows in the same loop avoid it.
            text = InputUtil.AddAccelerator(text, preferFirstWord, used);
            dr[TEXT] = text;

            char ch = InputUtil.GetAccelerator(text);
            if (ch != '\0')
            {
                dr[ACCELERATOR] = ch.ToString();
                used[ch] = dr[COMPONENT] as Component;
            }
            else
            {
                // No key could be added, so the row is flagged; the UpdateTableStatus call that
                // follows each button handler recomputes this error from the text.
                dr.SetColumnError(ACCELERATOR, Localization.Strings.Misc.NoMoreKeysAvailable);
            }
        }

        private void AddAcceleratorToList(DataRow dr, InputUtil.AcceleratorTable used)
        {
            // Rows with an error are skipped, so a duplicate does not take its key again; the row
            // that claimed the key first has no error and is the one recorded.
            if (string.IsNullOrEmpty(dr.GetColumnError(ACCELERATOR)))
            {
                string s = dr[ACCELERATOR] as string;
                if (!string.IsNullOrEmpty(s))
                {
                    used[s[0]] = dr[COMPONENT] as Component;
                }
            }
        }

        /// <summary>
        /// Builds the keys that new accelerators must avoid: the form's accelerators plus each
        /// row's accelerator that has no error.
        /// </summary>
        private InputUtil.AcceleratorTable GetUsedAcceleratorList()
        {
            InputUtil.AcceleratorTable used = new InputUtil.AcceleratorTable();
            foreach (char c in _accelerators.Keys)
            {
                used[c] = _accelerators[c];
            }

            foreach (DataRow dr in _dt.Rows)
            {
                AddAcceleratorToList(dr, used);
            }
            return used;
        }

        private void ShowAcceleratorsInUse()
        {
            // Builds the label text, such as the prefix followed by "A, B", or the none item when
            // the form uses no accelerators.
            StringBuilder sb = new StringBuilder();
            sb.Append(Localization.Strings.Misc.AcceleratorsInUse);
            int n = 0;
            foreach (char c in _accelerators.Keys)
            {
                if (n > 0)
                {
                    sb.AppendFormat(", ");
                }
                sb.AppendFormat("{0}", c);
                n++;
            }
            if (n == 0)
            {
                sb.Append(Localization.Strings.Misc.NoneItem);
            }
            _lblUsed.Text = sb.ToString();
        }

        // Events

        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // An edit to a Text cell can add, remove or duplicate a key, so the whole table is
            // checked again.
            UpdateTableStatus();
        }

        private void _btnClear_Click(object sender, EventArgs e)
        {
            foreach (DataRow dr in _dt.Rows)
            {
                RemoveAccelerator(dr);
            }

            UpdateTableStatus();
        }

        private void _btnFix_Click(object sender, EventArgs e)
        {
            InputUtil.AcceleratorTable used = GetUsedAcceleratorList();
            foreach (DataRow dr in _dt.Rows)
            {
                // Only rows flagged as duplicates get a new key: their old accelerator is removed
                // first, then a free one is added.
                if (!string.IsNullOrEmpty(dr.GetColumnError(ACCELERATOR)))
                {
                    RemoveAccelerator(dr);
                    AddAccelerator(dr, used);
                }
            }

            UpdateTableStatus();
        }

        private void _btnAddMissing_Click(object sender, EventArgs e)
        {
            InputUtil.AcceleratorTable used = GetUsedAcceleratorList();
            foreach (DataRow dr in _dt.Rows)
            {
                // Rows whose Accelerator cell is empty are exactly those whose text has no
                // accelerator, as UpdateTableStatus left them.
                if (string.IsNullOrEmpty(dr[ACCELERATOR] as string))
                {
                    AddAccelerator(dr, used);
                }
            }

            UpdateTableStatus();
        }

        private void _btnOK_Click(object sender, EventArgs e)
        {
            foreach (DataRow dr in _dt.Rows)
            {
                InputComponent ic = dr[COMPONENT] as InputComponent;
                // The text is set through the component's property descriptor rather than by
                // direct assignment, so the change goes through the component model. Every row is
                // written, including rows that did not change.
                PropertyDescriptor pd = TypeDescriptor.GetProperties(ic).Find(TEXT, false);
                if (pd != null)
                {
                    pd.SetValue(ic, dr[TEXT] as string);
                }
            }

            // Setting DialogResult closes the modal dialog with OK after all texts have been
            // written.
            DialogResult = DialogResult.OK;
        }

        private void _btnCancel_Click(object sender, EventArgs e)
        {
            // _btnCancel is also the form's CancelButton and has its own DialogResult set to
            // Cancel, so this closes the dialog without changing the components.
            DialogResult = DialogResult.Cancel;
        }
    }
}
