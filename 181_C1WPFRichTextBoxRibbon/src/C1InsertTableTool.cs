/*
 * Provides a ribbon drop-down that puts a table into a C1RichTextBox, either as an empty grid of
 * the chosen size or by converting the selected text. The constructor builds a nested ViewModel
 * that holds two commands plus the Rows, Columns, IsEnabled and title values, and sets that view
 * model as the drop-down's Content. Each time the drop-down opens, a handler checks whether the
 * selection touches table elements and sets IsEnabled, Rows and Columns to match. The insert
 * command then refuses zero rows or columns. Both commands close the drop-down, make their edits
 * inside a DocumentHistoryGroup on the box's DocumentHistory, and return focus to the box.
 */
using C1.WPF.Ribbon;
using C1.WPF.RichTextBox.Documents;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// <see cref="C1Tool"/> that represents a tool for inserting <see cref="C1Table"/>.
    /// </summary>
    public class C1InsertTableTool : C1DropDownTool, IUpdateableTool
    {
        /// <summary>
        /// Created once in the constructor; the commands, the drop-down handler and UpdateLabel all
        /// work on this one instance.
        /// </summary>
        private ViewModel _viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1InsertTableTool"/> class.
        /// </summary>
        public C1InsertTableTool()
            : base()
        {
            DefaultStyleKey = typeof(C1InsertTableTool);

            _viewModel = new ViewModel();
            _viewModel.ConvertTextCommand = new C1.WPF.Core.DelegateCommand(p =>
            {
                // The drop-down closes before the null check, so it closes even when no
                // C1RichTextBox is attached.
                IsDropDownOpen = false;
                if (RichTextBox == null) return;

                // The conversion and the caret move below run inside this group, which is disposed
                // when the using block ends.
                var hg = new Documents.DocumentHistoryGroup(RichTextBox.DocumentHistory);

                using (hg)
                {
                    var table = RichTextBox.Selection.ConvertTextToTable();
                    if (table != null)
                    {
                        // If conversion made a table, the caret goes to the start of its first
                        // C1Run in subtree order; with no table or no run, the selection stays as
                        // ConvertTextToTable left it.
                        var run = table.EnumerateSubtree().OfType<C1Run>().FirstOrDefault();
                        if (run != null)
                        {
                            RichTextBox.Selection = new C1TextRange(run.ContentStart);
                        }
                    }
                }

                // Focus returns to the editor after the group is disposed, whether or not a table
                // was made.
                RichTextBox.Focus();
            });
            _viewModel.InsertTableCommand = new C1.WPF.Core.DelegateCommand(p =>
            {
                IsDropDownOpen = false;
                // Rows and Columns are 0 when the drop-down handler found the selection in or
                // across a table, so the command does nothing there; a 3 by 2 choice passes and
                // builds 3 rows of 2 cells.
                if (RichTextBox == null || _viewModel.Rows < 1 || _viewModel.Columns < 1) return;

                var hg = new Documents.DocumentHistoryGroup(RichTextBox.DocumentHistory);

                using (hg)
                {
                    // The selected content is removed first, so the table goes in at the collapsed
                    // selection start.
                    RichTextBox.Selection.Delete(true, false);
                    var table = RichTextBox.Selection.Start.InsertTable(_viewModel.Rows, _viewModel.Columns);
                    // First() requires the inserted table to hold at least one C1Run; the caret
                    // lands at the start of that run.
                    RichTextBox.Selection = new C1TextRange(table.EnumerateSubtree().OfType<C1Run>().First().ContentStart);
                }

                RichTextBox.Focus();
            });

            Content = _viewModel;
            IsDropDownOpenChanged += C1InsertTableTool_IsDropDownOpenChanged;
            UpdateLabel();
        }

        /// <inheritdoc />
        public override void UpdateLabel()
        {
            // The view-model titles are written only once _viewModel exists; before that, this
            // override sets only Label and Description.
            Label = Ribbon.Resources.Resources.Table_Title;
            Description = Ribbon.Resources.Resources.Tools_InsertTable;

            if (_viewModel != null)
            {
                _viewModel.ConvertTextTitle = Ribbon.Resources.Resources.Tools_InsertTable_ConvertText;
                _viewModel.SelectedTableTitle = Ribbon.Resources.Resources.Table_Title;
            }
        }

        private void C1InsertTableTool_IsDropDownOpenChanged(object sender, EventArgs e)
        {
            // Only opening matters; closing leaves the view-model state as it was.
            if (!IsDropDownOpen) return;

            var isAllowed = true;

            // An empty selection skips both checks below, so insertion stays enabled for a bare
            // caret.
            if (RichTextBox != null && !RichTextBox.Selection.IsEmpty)
            {
                // Walks the selection one offset at a time, including the end position, and stops
                // at the first table, row group, row or cell element.
                for (C1TextPointer p = RichTextBox.Selection.Start, end = RichTextBox.Selection.End; p <= end; p = p.GetPositionAtOffset(1))
                {
                    if (p.Element is C1Table || p.Element is C1TableRowGroup || p.Element is C1TableRow || p.Element is C1TableCell)
                    {
                        isAllowed = false;
                        break;
                    }
                }

                if (isAllowed)
                {
                    // A selection that crosses no table element can still start inside a table's
                    // text, so the ancestors of its start element are also searched for a C1Table.
                    isAllowed = RichTextBox.Selection.Start.Element.GetClosestParent(el => el is C1Table) == null;
                }
            }

            _viewModel.IsEnabled = isAllowed;
            if (!isAllowed)
            {
                // Rows and Columns are reset on each opening: 0 when blocked, which the insert
                // command rejects, and 1 otherwise as the starting size.
                _viewModel.Rows = _viewModel.Columns = 0;
            }
            else
            {
                _viewModel.Rows = _viewModel.Columns = 1;
            }
        }

        #region IUpdateableTool

        /// <summary>
        /// Required by IUpdateableTool but left empty; this tool refreshes its state when the
        /// drop-down opens.
        /// </summary>
        public void Update()
        {
        }

        #endregion

        /// <summary>
        /// Gets a <see cref="C1RichTextBox"/> value.
        /// </summary>
        public C1RichTextBox RichTextBox => (C1RichTextBox)GetValue(RichTextBoxTool.RichTextBoxProperty);

        /// <summary>
        /// The view model of <see cref="C1InsertTableTool"/> component.
        /// </summary>
        public class ViewModel : DependencyObject
        {
            /// <summary>
            /// These are dependency properties, so WPF bindings see changes. Rows and Columns
            /// default to 0 and IsEnabled to true until the drop-down handler sets them.
            /// </summary>
            internal static readonly DependencyProperty RowsProperty = DependencyProperty.Register("Rows", typeof(int), typeof(ViewModel), new PropertyMetadata(0));
            internal static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns", typeof(int), typeof(ViewModel), new PropertyMetadata(0));
            internal static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(ViewModel), new PropertyMetadata(true));
            /// <summary>
            /// The titles start as null and are filled from resources by UpdateLabel.
            /// </summary>
            private static readonly DependencyProperty ConvertTextTitleProperty = DependencyProperty.Register("ConvertTextTitle", typeof(string), typeof(ViewModel), new PropertyMetadata(null));
            private static readonly DependencyProperty SelectedTableTitleProperty = DependencyProperty.Register("SelectedTableTitle", typeof(string), typeof(ViewModel), new PropertyMetadata(null));


            /// <summary>
            /// Gets or sets command to insert new <see cref="C1Table"/>.
            /// </summary>
            public ICommand InsertTableCommand { get; set; }
            /// <summary>
            /// Gets or sets command to convert the selected text to <see cref="C1Table"/>.
            /// </summary>
            public ICommand ConvertTextCommand { get; set; }

            /// <summary>
            /// Gets or sets Rows in the <see cref="C1Table"/>.
            /// </summary>
            public int Rows
            {
                get { return (int)GetValue(RowsProperty); }
                set { SetValue(RowsProperty, value); }
            }
            /// <summary>
            /// Gets or sets Columns in the <see cref="C1Table"/>.
            /// </summary>
            public int Columns
            {
                get { return (int)GetValue(ColumnsProperty); }
                set { SetValue(ColumnsProperty, value); }
            }

            /// <summary>
            /// Gets or sets value indicating whether the <see cref="ViewModel"/> is enabled.
            /// </summary>
            public bool IsEnabled
            {
                get { return (bool)GetValue(IsEnabledProperty); }
                set { SetValue(IsEnabledProperty, value); }
            }

            public string ConvertTextTitle
            {
                get { return (string)GetValue(ConvertTextTitleProperty); }
                set { SetValue(ConvertTextTitleProperty, value); }
            }

            public string SelectedTableTitle
            {
                get { return (string)GetValue(SelectedTableTitleProperty); }
                set { SetValue(SelectedTableTitleProperty, value); }
            }
        }

    }
}
