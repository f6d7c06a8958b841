/*
 * Edits the condition list of a column's condition filter as a vertical, scrollable stack of
 * condition editor items followed by a plus button. Initialize must run first: it binds the grid
 * and column, builds the add button, and copies each of the filter's conditions into a parallel
 * pair of lists, Conditions and Items, kept at matching indexes. Users add rows with the plus
 * button and remove them through each item's events, and both lists and the panel children change
 * together. ApplyChanges writes the edited values back and replaces the filter's conditions with
 * the active ones. Styling comes from the grid's themed style and color sets, and hotkey display
 * swaps the plus icon variant.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Shared.Themes;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Filter editor for a condition filter.
	/// </summary>
	[ToolboxItem(false)]
	public class GridConditionFilterEditor : ScrollBarPanel, IC1ColumnFilterEditor
    {
        #region Fields

        /// <summary>
        /// Filter being edited; it is only rewritten in ApplyChanges, so edits can be dropped
        /// without touching it.
        /// </summary>
        private ConditionFilter _conditionFilter;

        /// <summary>
        /// Value type used by every editor item; resolved once from the column in Initialize.
        /// </summary>
        private Type _type;
        private Column _column;
        private string _format;

        private BrateTraBase _grid;
        private AddConditionButton _addButton;
        /// <summary>
        /// Panel holding the editor items in order with the add button always as its last child, so
        /// item i is child i.
        /// </summary>
        private ColumnPanel _conditionsPanel;

        /// <summary>
        /// Parallel to Conditions: Items[i] edits Conditions[i], and every add or remove touches
        /// both at the same index.
        /// </summary>
        internal List<ConditionEditorItem> Items { get; }
        internal List<Condition> Conditions { get; }

        private HotkeyPrefix _hotkeyPrefix = HotkeyPrefix.Hide;
        /// <summary>
        /// Cached result of GetMinimumWidth, returned unchanged while there are no items.
        /// </summary>
        private int _minimumWidth = 100;

        /// <summary>
        /// Two icon variants for the add button, one plain and one showing the mnemonic; only one
        /// is a child of the button at a time.
        /// </summary>
        private IconElement _plusIconElement;
        private IconElement _plusIconMnemonicElement;

        #endregion

        #region Initialization
        /// <summary>
        /// Initializes a new instance of the <see cref="GridConditionFilterEditor"/> class.
        /// </summary>
        public GridConditionFilterEditor()
        {
            Items = new List<ConditionEditorItem>();
            Conditions = new List<Condition>();

            Style = new Style();

            // The panel and this control end up sharing the same Style instance, because the
            // assignment inside the argument replaces the one set just above.
            _conditionsPanel = new ColumnPanel(Style = new Style());
            ContentElement = _conditionsPanel;

            _conditionsPanel.AutoWidth = true;

            ScrollBars = ScrollBars.Vertical;
            ContentElement.HitTestable = true;
        }
        #endregion

        #region Implementing of IC1ColumnFilterEditor
        /// <summary>
        /// Must be called before any other member that touches the add button, the column or the
        /// grid, since those are all set here.
        /// </summary>
        void IC1ColumnFilterEditor.Initialize(BrateTraBase grid, int columnIndex, IC1ColumnFilter filter)
        {
            _grid = grid;

            _column = grid.Cols[columnIndex];
            _type = ColumnFilterHelper.GetTypeForFilter(_column);
            _format = _column.Format;
            // Casting with as gives null for another filter type, and the next line would then
            // throw.
            _conditionFilter = filter as ConditionFilter;

            _conditionFilter.Grid = grid;
            _conditionFilter.ColumnIndex = columnIndex;

            RightToLeft = grid.RightToLeft == System.Windows.Forms.RightToLeft.Yes;

            // The add button's own children are cleared so that it shows only the plus icon added
            // below.
            _addButton = new AddConditionButton("", grid) { Wide = false, RightToLeft = grid.RightToLeft == System.Windows.Forms.RightToLeft.Yes, HotkeyPrefix = _hotkeyPrefix };
            _addButton.Children.Clear();
            C1PathIcon icon = new C1PathIcon("", new Size(11, 11), Color.Black, C1IconTemplate.AddConditionIcon) { ViewBox = new Rectangle(0, 0, 12, 12), AllowSmoothing = true };
            C1PathIcon plusIconMnemonic = new C1PathIcon("", new Size(11, 11), Color.Black, C1IconTemplate.AddConditionIconMnemonic) { ViewBox = new Rectangle(0, 0, 12, 12), AllowSmoothing = true };

            _plusIconElement = IconElement.CreateElement(icon);
            _plusIconElement.AutoHeight = true;
            _plusIconElement.AutoWidth = true;
            _plusIconMnemonicElement = IconElement.CreateElement(plusIconMnemonic);
            _plusIconMnemonicElement.AutoHeight = true;
            _plusIconMnemonicElement.AutoWidth = true;
            // Picks the icon matching the current hotkey mode; the HotkeyPrefix setter swaps them
            // later.
            if (_hotkeyPrefix == HotkeyPrefix.Show)
            {
                _addButton.Children.Add(_plusIconMnemonicElement);
            }
            else
            {
                _addButton.Children.Add(_plusIconElement);
            }
            _addButton.AutoWidth = true;
            _addButton.AutoHeight = true;
            _addButton.Click += AddConditonButton_Click;
            _conditionsPanel.Children.Add(_addButton);


            // Guarantees at least one row, so Items[0] exists below and the user always sees an
            // editor.
            if (_conditionFilter.Conditions.Count == 0)
            {
                _conditionFilter.Conditions.Add(new Condition((ConditionFilter)filter));
            }
            for (int i = 0; i < _conditionFilter.Conditions.Count; i++)
            {
                // Each entry is built from the filter and one of its conditions, so edits land in
                // these entries and reach the filter only through ApplyChanges.
                Conditions.Add(new Condition(_conditionFilter, _conditionFilter.Conditions[i]));
                ConditionEditorItem editor = AddEditorItem(i, Conditions[i]);
                Items.Add(editor);
            }

            // The first row has no preceding condition to join, so its And/Or operation panel is
            // hidden.
            Items[0].ShowOperationAndPanel = false;

            Invalidate(true);
        }

        void IC1ColumnFilterEditor.ApplyChanges()
        {
            // The list is rebuilt from scratch in the editor's order, so rows left as inactive
            // simply disappear from the filter.
            _conditionFilter.Conditions.Clear();
            for (int i = 0; i < Conditions.Count; i++)
            {
                ApplyCondition(Conditions[i], Items[i]);
                // Only active conditions are kept; for example, with rows [active, inactive,
                // active] the filter ends with the first and third.
                if (Conditions[i].IsActive)
                {
                    _conditionFilter.Conditions.Add(Conditions[i]);
                }
            }
            // Keeps the filter from ever ending with an empty condition list, matching the one-row
            // guarantee in Initialize.
            if (_conditionFilter.Conditions.Count == 0)
            {
                _conditionFilter.Conditions.Add(new Condition(_conditionFilter));
            }
        }

        private void ApplyCondition(Condition condition, ConditionEditorItem editor)
        {
            condition.Operator = editor.Operator;
            // With no operator, any value typed in the editor is discarded rather than stored as a
            // parameter.
            if (condition.Operator == ConditionOperator.NoCondition)
            {
                condition.Parameter = null;
            }
            else
            {
                condition.Parameter = editor.Editor.GetValue();
            }
            condition.IsAnd = editor.IsAnd;
        }

        bool IC1ColumnFilterEditor.KeepFormOpen
        {
            get
            {
                // The hosting form stays open while any item's operation drop-down is open.
                return Items.Any(editor => editor.IsOperationOpened);
            }
        }
        #endregion

        #region Layout
        /// <summary>
        /// Update the layout of children, causing the control to be resized accordingly.
        /// </summary>
        /// <param name="g">Device context for graphics operations.</param>
        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                // Item width is the padded content width, less the scroll bar and the padding on
                // its side when the bar shows.
                int contentWidth = Style.DeflateWidth(Width);
                if (ScrollBarVertical.Visible)
                {
                    contentWidth -= ScrollBarVertical.Width + (RightToLeft ? Style.Padding.Right : Style.Padding.Left);
                }
                foreach (ConditionEditorItem editor in Items)
                {
                    editor.Width = contentWidth;
                }
                // Runs only when the layout is marked dirty, so item widths are set before the
                // base class places them.
                base.Layout(g);
            }
        }

        internal int GetMinimumWidth()
        {
            if (Items?.Count == 0)
            {
                return _minimumWidth;
            }

            // Width comes from the first item's minimum, plus this control's padding and the
            // scroll bar width; it is cached for later calls.
            _minimumWidth = Style.InflateWidth(Items[0].MinimumItemWidth) + ScrollBarVertical.Width;
            return _minimumWidth;
        }

        #endregion Layout

        #region Event
        /// <summary>
        /// Called when the value of the <see cref="ScrollablePanel.ScrollPosition"/> property changes.
        /// </summary>
        public override void OnScrollPositionChanged(EventArgs e)
        {
            // Each item is told about scrolling so its drop-downs can follow the new position.
            foreach (ConditionEditorItem editor in Items)
            {
                editor.OnDropDownScrollPositionChanged();
            }
        }
        #endregion Event

        #region Private methods

        /// <summary>
        /// Creates one row for the condition, lets grid handlers supply a custom value control
        /// through the customize event, and inserts the row above the add button.
        /// </summary>
        private ConditionEditorItem AddEditorItem(int itemIndex, Condition condition)
        {
            var editor = new ConditionEditorItem(_grid);
            var e = new CustomizeFilterEditorEventArgs(_column, _type);
            _column.Grid.OnCustomizeFilterEditor(e);
            editor.InitStyle(_grid);
            editor.Initialize(e.Control, _type, _format);
            editor.InitializeFrom(condition, _type);
            editor.FilterConditionIsRemoving += EditorItem_FilterConditionIsRemoving;
            editor.FilterConditionRemoved += EditorItem_FilterConditionRemoved;
            editor.SetHotkeyPrefix(HotkeyPrefix);
            editor.RightToLeft = this.RightToLeft;
            _conditionsPanel.Children.Insert(_conditionsPanel.Children.Count - 1, editor); // inser item just before addButton
            // Conditions already holds the new entry here, so the first row gets no remove button,
            // and from the second row on every row shows one.
            editor.IsRemoveButtonVisible = Conditions.Count > 1;
            if (itemIndex > 0)
            {
                // Adding a second row turns on the first row's remove button, which was hidden
                // while it was alone.
                Items[0].IsRemoveButtonVisible = Conditions.Count > 1;
            }
            editor.ApplyStyle(_grid.ThemedStyleSet, _grid.ThemedColorSet);
            return editor;
        }

        private void EditorItem_FilterConditionRemoved(object sender, ConditionRemovedEventArgs e)
        {
            // The item's position gives the matching Conditions index and panel child index, since
            // all three are kept aligned.
            int index = Items.IndexOf(e.Editor);
            Items[index].FilterConditionIsRemoving -= EditorItem_FilterConditionIsRemoving;
            Items[index].FilterConditionRemoved -= EditorItem_FilterConditionRemoved;
            Items.RemoveAt(index);
            Conditions.RemoveAt(index);
            // If the first row was removed, the new first row must hide its And/Or panel; a lone
            // remaining row also loses its remove button.
            Items[0].ShowOperationAndPanel = false;
            Items[0].IsRemoveButtonVisible = Conditions.Count > 1;
            _conditionsPanel.Children.RemoveAt(index);
        }

        private void EditorItem_FilterConditionIsRemoving(object sender, CancelEventArgs e)
        {
            // For last item IsRemoveButtonVisible = false.  
            // But here we explicitly hold the last remaining item false so that it never occurs.
            if (Items.Count == 1)
            {
                // Cancelling keeps at least one row, so Items[0] is always valid for the code
                // above.
                e.Cancel = true;
            }
        }

        private void AddConditonButton_Click(object sender, EventArgs e)
        {
            Condition condition = new Condition(_conditionFilter);
            Conditions.Add(condition);
            // The new pair goes at the end of both lists, and the editor row lands just above the
            // add button.
            Items.Add(AddEditorItem(Conditions.Count, condition));
            // Layout runs before scrolling so the add button's new position is known when it is
            // brought into view.
            Layout();
            ScrollablePanel.ScrollIntoView(_addButton);
        }

        /// <summary>
        /// Returns true when a mnemonic element handled the key; the '+' key always goes to the add
        /// button.
        /// </summary>
        internal bool FindMnemonics(char charCode)
        {
            IMnemonicElement elementWithMnemonic = null;

            if (charCode == '+')
            {
                return _addButton.HandleMnemonic();
            }

            // First look the mnemonic among items in focus
            var focused = Items.FirstOrDefault(x => x.Focused);
            if (focused != null)
            {
                elementWithMnemonic = Element.FindMnemonic(focused, charCode);
                if (elementWithMnemonic != null)
                {
                    return elementWithMnemonic.HandleMnemonic();
                }
            }

            // Otherwise look the mnemonic among the all items. We will not look through items that are overviewed 
            // to avoid mnemonics processing for items that are out of visible output.
            int view = -ScrollablePanel.ScrollPosition.Y;
            foreach (var editor in Items)
            {
                // The first row hides its operation panel, so this pass never reaches it and it is
                // searched only while focused.
                if (editor.Top >= view && editor.ShowOperationAndPanel)
                {
                    elementWithMnemonic = Element.FindMnemonic(editor, charCode);
                    if (elementWithMnemonic != null)
                    {
                        return elementWithMnemonic.HandleMnemonic();
                    }
                }
            }
            return false;
        }

        internal HotkeyPrefix HotkeyPrefix
        {
            get
            {
                return _hotkeyPrefix;
            }
            set
            {
                // Returns early on no change, so icons and items are not rebuilt needlessly.
                if (_hotkeyPrefix == value)
                {
                    return;
                }

                _hotkeyPrefix = value;
                foreach (ConditionEditorItem editorItem in Items)
                {
                    editorItem.SetHotkeyPrefix(value);
                }

                _addButton.Children.Clear();
                if (_hotkeyPrefix == HotkeyPrefix.Show)
                {
                    // The outgoing icon's style is copied to the incoming one, so a themed style
                    // set on either icon carries over.
                    _plusIconMnemonicElement.Style = _plusIconElement.Style;
                    _addButton.Children.Add(_plusIconMnemonicElement);
                }
                else
                {
                    _plusIconElement.Style = _plusIconMnemonicElement.Style;
                    _addButton.Children.Add(_plusIconElement);
                }
            }
        }

        #endregion

        /// <summary>
        /// Updates a element style if needed.
        /// </summary>
        /// <param name="ds">
        /// Dynamic style which corresponds a Style subsystem of grid theme.
        /// </param>
        /// <param name="targetElement">
        /// Target element that will be renderred with the given dynamic style.
        /// </param>
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            // Four dynamic style names take colors from the grid's color set; any other name falls
            // back to the base class.
            if (ds.Name == "ListArea")
            {
                var layoutStyle = _grid.ThemedColorSet.GetStyle(ds.Name);
                ds.BackBrushProvider = layoutStyle.BackBrushProvider;
                ds.ForeColor = layoutStyle.ForeColor;
                return true;
            }
            else if (ds.Name == "ConditionArea")
            {
                var layoutStyle = _grid.ThemedColorSet.GetStyle(ds.Name);
                ds.BackBrushProvider = layoutStyle.BackBrushProvider;
                ds.BorderBrush = layoutStyle.BorderBrush;
                ds.ForeColor = layoutStyle.ForeColor;
                ds.Border = layoutStyle.Border;
                return true;
            }
            else if (ds.Name == "RadioButtonDefault" || ds.Name == "RadioButtonChecked")
            {
                Style styles;
                // Both radio button names share this branch, and the element's checked state, not
                // the requested name, picks the style.
                if (((CheckButtonElement)(targetElement as MnemonicRadioButtonElement)).Checked)
                {
                    styles = _grid.ThemedColorSet.GetStyle("RadioButtonChecked");
                }
                else
                {
                    styles = _grid.ThemedColorSet.GetStyle("RadioButtonDefault");
                }
                ds.BackBrushProvider = styles.BackBrushProvider;
                ds.BorderBrush = styles.BorderBrush;
                ds.ForeColor = styles.ForeColor;
                return true;
            }
            else if (ds.Name == "TextLabel")
            {
                Style styles = _grid.ThemedColorSet.GetStyle(ds.Name);
                ds.ForeColor = styles.ForeColor;
                return true;
            }

            return base.UpdateStyle(ds, targetElement);
        }

        internal BrateTraBase Grid => _grid;

        /// <summary>
        /// A clone of the themed list area style receives geometry from the color set and DPI
        /// scaling, then the add button and each item are restyled.
        /// </summary>
        internal void ApplyStyle(StyleSet styleSet, ColorSet colorSet)
        {
            if (Style == null)
            {
                Style = new Style();
            }

            Style dest = styleSet.GetConditionUIStyle("ListArea").Clone();
            Style source = colorSet.GetStyle("ListArea");
            UpdateGeometry(dest, source);

            Style = dest;
            ScaleToDeviceDPI(Style);

            _addButton.SetThemedStyleSet(styleSet, colorSet, dest.Padding);
            foreach (var item in Items)
            {
                item.ApplyStyle(styleSet, _grid.ThemedColorSet);
            }
        }

        /// <summary>
        /// Values are copied only when they differ from defaults: empty padding, margins or
        /// corners, and a border of thickness 1, keep the destination's values.
        /// </summary>
        private void UpdateGeometry(Style dest, Style source)
        {
            if (source.Padding != Thickness.Empty)
            {
                dest.Padding = source.Padding;
            }
            if (source.Margins != Thickness.Empty)
            {
                dest.Margins = source.Margins;
            }
            if (source.Corners != Corners.Empty)
            {
                dest.Corners = source.Corners;
            }
            if (source.Border != new Thickness(1))
            {
                dest.Border = source.Border;
            }
        }

        internal void ApplyTheme(object theme)
        {
            if (theme == null)
            {
                return;
            }

            var themeCustomizer = new ThemeAdapter(theme);

            if (ContentElement == null)
            {
                return;
            }

            // Existing scroll bar part styles are disposed before the theme's scroll bar styles
            // replace them.
            ScrollBarVertical.Children.Cast<Element>().ToList().ForEach(x => x.Style?.Dispose());

            var ss = new ScrollBarElementStyles();
            ss.StoreScrollBarElementStyles(theme, @"BaseThemeProperties\ScrollBars");
            ss.ApplyScrollBarElementStyles(ScrollBarVertical, false);

            // The theme also reaches each item's value editor control.
            foreach (ConditionEditorItem editor in Items)
            {
                themeCustomizer.ApplyThemeToControlTree(editor.Editor.Control);
            }
        }
    }
}
