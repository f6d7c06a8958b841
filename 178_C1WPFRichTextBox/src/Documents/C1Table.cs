#if WINDOWS_UWP
using C1.Xaml;
#else
using C1.WPF.Core;
#endif
using System;
using System.Collections.Generic;
using System.Linq;
#if WINDOWS_UWP
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Markup;
#else
using System.Windows;
using System.Windows.Markup;
#endif
using System.Collections.ObjectModel;

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
    /// <summary>
    /// Child elements declared in markup are added through RowGroups, which is a view over
    /// Children.
    /// </summary>
#if WINDOWS_UWP
    [Windows.UI.Xaml.Markup.ContentProperty(Name = "RowGroups")]
#else
    [ContentProperty("RowGroups")]
#endif
    public class C1Table : C1Block
    {
        public static readonly StyleProperty ColumnsProperty = new StyleProperty(null, false);
        public static readonly StyleProperty BorderSpacingProperty = new StyleProperty(new Size(2, 2), true);
        public static readonly StyleProperty BorderCollapseProperty = new StyleProperty(false, true);
        public static readonly StyleProperty TableAlignmentProperty = new StyleProperty(C1TextAlignment.Left, false);


        /// <summary>
        /// Gets or sets the table Alignment. The default value is <see cref="C1TextAlignment.Left"/>.
        /// </summary>
        public C1TextAlignment TableAlignment
        {
            get
            {
                return GetValue<C1TextAlignment>(TableAlignmentProperty);
            }
            set
            {
                SetValue(TableAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Changes to the column list are recorded as undoable text changes. Undo and redo each
        /// restore a whole saved list, and first reset every percent width to an equal share. For
        /// example, three columns get Floor(100 / 3) = 33% each. Pixel and Auto widths are left as
        /// they are.
        /// </summary>
        public C1Table()
        {
            var list = new C1ObservableCollection<C1TableColumn>();
            InternalSetValue(ColumnsProperty, list);
            // CollectionChanging creates this event and CollectionChanged raises it, so the two
            // handlers share it and must run in that order.
            C1TextChangedEventArgs e = null;
            list.CollectionChanging += (s, e1) =>
            {
                var oldColumns = list.ToList();
                // This starts as the pre-change list. When undo runs it is replaced, so redo
                // restores the list that undo removed.
                var currentColumns = list.ToList();
                e = new C1TextChangedEventArgs(this, ColumnsProperty, p =>
                {
                    // An empty list falls back to Auto, which avoids dividing by zero.
                    var n = oldColumns.Count > 0 ? new C1Length(Math.Floor(100.0 / oldColumns.Count), C1LengthUnitType.Percent) : C1Length.Auto;
                    foreach (var c in oldColumns)
                    {
                        if (c.Width.IsPercent)
                        {
                            c.Width = n;
                        }
                    }
                    // The list is captured before the reset, while it still holds the columns that
                    // redo must put back.
                    currentColumns = list.ToList();
                    list.ResetItems(oldColumns);
                }, p =>
                {
                    var n = currentColumns.Count > 0 ? new C1Length(Math.Floor(100.0 / currentColumns.Count), C1LengthUnitType.Percent) : C1Length.Auto;
                    foreach (var c in currentColumns)
                    {
                        if (c.Width.IsPercent)
                        {
                            c.Width = n;
                        }
                    }
                    list.ResetItems(currentColumns);
                });
                OnTextChanging(e);
            };
            list.CollectionChanged += (s, e2) =>
            {
                OnTextChanged(e);
            };
        }

        /// <summary>
        /// Each call returns a new wrapper over Children. Items added through it land in the
        /// table's own children.
        /// </summary>
        public ProxyCollection<C1TableRowGroup> RowGroups
        {
            get
            {
                return new ProxyCollection<C1TableRowGroup>(Children);
            }
        }

        /// <summary>
        /// A type is accepted if the check passes for a row group, a row or a cell.
        /// </summary>
        public override bool IsValidChild(Type type)
        {
            return typeof(C1TableRowGroup).IsValidChild(type) ||
                typeof(C1TableRow).IsValidChild(type) ||
                typeof(C1TableCell).IsValidChild(type);
        }

        internal void Add(C1TableRowGroup rowGroup)
        {
            Children.Add(rowGroup);
        }

        /// <summary>
        /// Gets the columns array.
        /// </summary>
        public Collection<C1TableColumn> Columns
        {
            get
            {
                return GetValue<Collection<C1TableColumn>>(ColumnsProperty);
            }
        }

        /// <summary>
        /// Gets or sets horizontal and vertical border spacing for this table.
        /// The default value is {2.0 2.0}.
        /// </summary>
        public Size BorderSpacing
        {
            get
            {
                return GetValue<Size>(BorderSpacingProperty);
            }
            set
            {
                SetValue(BorderSpacingProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether borders are collapsed.
        /// The default value is <c>false</c>.
        /// </summary>
        public bool BorderCollapse
        {
            get
            {
                return GetValue<bool>(BorderCollapseProperty);
            }
            set
            {
                SetValue(BorderCollapseProperty, value);
            }
        }

        bool _isSelected;
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool IsSelected
        {
            [SmartAssembly.Attributes.DoNotObfuscate]
            get { return this._isSelected; }
            [SmartAssembly.Attributes.DoNotObfuscate]
            set { this._isSelected = value; }
        }

        /// <summary>
        /// Yields the rows of all row groups in document order. The cast throws if a row group
        /// holds anything other than a row.
        /// </summary>
        internal IEnumerable<C1TableRow> Rows
        {
            get
            {
                foreach (var rowGroup in RowGroups)
                {
                    foreach (var row in rowGroup.Children)
                    {
                        yield return (C1TableRow)row;
                    }
                }
            }
        }

        /// <summary>
        /// The index counts rows across all groups. With groups of 2 and 3 rows, index 3 is the
        /// second row of the second group. A negative or too-large index gives null.
        /// </summary>
        internal C1TableRow GetRow(int index)
        {
            var rowGroup = RowGroups;
            var rowStartIndex = 0;
            var rowEndIndex = 0;
            for (var i = 0; i < rowGroup.Count; i++)
            {
                var row = rowGroup[i];
                rowEndIndex = rowStartIndex + row.Children.Count;
                if (index >= rowStartIndex && index < rowEndIndex)
                {
                    return row.Children[index - rowStartIndex] as C1TableRow;
                }
                else
                {
                    rowStartIndex = rowEndIndex;
                }
            }
            return null;
        }
    }
}
