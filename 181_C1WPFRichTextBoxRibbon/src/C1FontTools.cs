using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Globalization;
using C1.WPF.Ribbon;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Toggles increasing the font bold
    /// </summary>
    public class C1BoldTool : RichTextBoxToggleButtonTool<FontWeight?>
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1BoldTool()
        {
            DefaultStyleKey = typeof(C1BoldTool);
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Font_Bold;
            Description = Ribbon.Resources.Resources.Font_Bold;
        }

        /// <inheritdoc/>
        protected override void SetValue(C1TextRange range, FontWeight? value)
        {
            range.FontWeight = value;
        }

        /// <inheritdoc/>
        protected override FontWeight? GetValue(C1TextRange range)
        {
            return range.FontWeight;
        }

        /// <inheritdoc/>
        protected override FontWeight? CheckedValue => FontWeights.Bold;

        /// <inheritdoc/>
        protected override FontWeight? UnCheckedValue => FontWeights.Normal;

        /// <inheritdoc/>
        public override void Update()
        {
            if (RichTextBox != null)
            {
                // Checked only when every edit range reports Bold. A range with a null or other
                // weight makes the whole selection unchecked. With no edit ranges at all, All
                // returns true, so the tool shows as checked.
                IsChecked = RichTextBox.EditRanges.All(r => FontWeights.Bold.Equals(r.FontWeight));
            }
        }
    }

    /// <summary>
    /// Tool for setting boarders using given brush and thickness
    /// </summary>
    public class C1BorderMenuTool : RichTextBoxMenuTool, IUpdateableTool
    {

        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1BorderMenuTool()
        {
            DefaultStyleKey = typeof(C1BorderMenuTool);
            UpdateLabel();

            // Menu order follows insertion order. The separators split single sides, whole-box
            // sets and inside lines into groups.
            Tools.Add(new C1BottomBorderTool());
            Tools.Add(new C1TopBorderTool());
            Tools.Add(new C1LeftBorderTool());
            Tools.Add(new C1RightBorderTool());
            Tools.Add(new C1ToolSeparator());
            Tools.Add(new C1NoneBorderTool());
            Tools.Add(new C1AllBordersTool());
            Tools.Add(new C1OutsideBordersTool());
            Tools.Add(new C1InsideBordersTool());
            Tools.Add(new C1ToolSeparator());
            Tools.Add(new C1InsideHorizontalBordersTool());
            Tools.Add(new C1InsideVerticalBordersTool());
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_BorderTool;
            Description = Ribbon.Resources.Resources.Tools_BorderTool;

            // Child labels are refreshed too, so a resource change reaches every entry in the
            // menu, not just the menu button.
            foreach (var child in Tools)
            {
                if (child is C1Tool ribbonTool)
                {
                    ribbonTool.UpdateLabel();
                }
            }
        }
        /// <summary>
        /// C1RichTextBox to use for the command to execute
        /// </summary>
        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxTool.RichTextBoxProperty); }
        }

        #region IUpdateable Members

        /// <inheritdoc/>
        public void Update()
        {
        }
        #endregion
    }

    /// <summary>
    /// Base tool for setting border
    /// </summary>
    public abstract class BorderToolBase : RichTextBoxButtonTool
    {
        /// <summary>
        /// Identifies the BorderToolBase.Brush dependency property 
        /// </summary>
        public static readonly DependencyProperty BrushProperty = DependencyProperty.Register(
            "Brush",
            typeof(Brush),
            typeof(BorderToolBase),
            new PropertyMetadata(new SolidColorBrush(Colors.Black)));

        /// <summary>
        /// Identifies the BorderToolBase.Thickness dependency property 
        /// </summary>
        public static readonly DependencyProperty ThicknessProperty = DependencyProperty.Register(
            "Thickness",
            typeof(double),
            typeof(BorderToolBase),
            new PropertyMetadata(1.0));

        /// <summary>
        /// Gets or sets the Brush
        /// </summary>
        public Brush Brush
        {
            get { return (Brush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the thickness
        /// </summary>
        public double Thickness
        {
            get { return (double)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }

        /// <summary>
        /// Applies or removes borders on the current selection as one undo step and returns focus
        /// to the editor. A null editor does nothing. C1BorderFlags.None clears every side. Any
        /// other set acts as a toggle: if every requested side is already visible, the sides are
        /// removed with thickness 0; otherwise they are applied at the given thickness.
        /// </summary>
        internal static void ToggleBorders(C1RichTextBox rtb, C1BorderFlags flags, Brush brush, double thickness)
        {
            if (rtb != null)
            {

                // Grouping the history makes a single undo revert the whole border change, not
                // each side separately.
                using (new DocumentHistoryGroup(rtb.DocumentHistory))
                {
                    var selection = rtb.Selection;
                    if (flags == C1BorderFlags.None)
                    {
                        // The None tool ignores the brush width and zeroes all sides, so it never
                        // toggles borders back on.
                        rtb.Selection.SetBorders(C1BorderFlags.All, brush, 0);
                    }
                    else
                    {
                        // For example, with Top and Bottom visible, pressing Top removes it
                        // (thickness 0). Pressing All draws all sides at the given thickness,
                        // because Left and Right are missing.
                        rtb.Selection.SetBorders(flags, brush, Contains(selection.GetVisibleBorders(), flags) ? 0 : thickness);
                    }
                    rtb.Focus();
                }
            }
        }

        /// <summary>
        /// True only when every bit of flags2 is also set in flags. None never counts as contained,
        /// because (flags &amp; 0) == 0 would otherwise match any border state.
        /// </summary>
        private static bool Contains(C1BorderFlags flags, C1BorderFlags flags2)
        {
            return flags2 != C1BorderFlags.None && (flags & flags2) == flags2;
        }


        #region Constructors

        /// <summary>
        /// Create a new instance
        /// </summary>
        protected BorderToolBase()
        {

        }

        #endregion
    }

    /// <summary>
    /// Tool for setting bottom borders using given brush and thickness
    /// </summary>
    public class C1BottomBorderTool : BorderToolBase
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1BottomBorderTool()
        {
            DefaultStyleKey = typeof(C1BottomBorderTool);
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_BorderTool_BottomBorder;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            ToggleBorders(RichTextBox, C1BorderFlags.Bottom, Brush, Thickness);
        }
    }

    /// <summary>
    /// Tool for setting top borders using given brush and thickness
    /// </summary>
    public class C1TopBorderTool : BorderToolBase
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1TopBorderTool()
        {
            DefaultStyleKey = typeof(C1TopBorderTool);
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_BorderTool_TopBorder;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            ToggleBorders(RichTextBox, C1BorderFlags.Top, Brush, Thickness);
        }
    }

    /// <summary>
    /// Tool for setting left borders using given brush and thickness
    /// </summary>
    public class C1LeftBorderTool : BorderToolBase
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1LeftBorderTool()
        {
            DefaultStyleKey = typeof(C1LeftBorderTool);
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_BorderTool_LeftBorder;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            ToggleBorders(RichTextBox, C1BorderFlags.Left, Brush, Thickness);
        }
    }

    /// <summary>
    /// Tool for setting right borders using given brush and thickness
    /// </summary>
    public class C1RightBorderTool : BorderToolBase
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1RightBorderTool()
        {
            DefaultStyleKey = typeof(C1RightBorderTool);
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_BorderTool_RightBorder;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            ToggleBorders(RichTextBox, C1BorderFlags.Right, Brush, Thickness);
        }
    }

    /// <summary>
    /// Tool for setting None borders using given brush and thickness
    /// </summary>
    public class C1NoneBorderTool : BorderToolBase
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1NoneBorderTool()
        {
            DefaultStyleKey = typeof(C1NoneBorderTool);
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_BorderTool_NoBorder;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            ToggleBorders(RichTextBox, C1BorderFlags.None, Brush, Thickness);
        }
    }

    /// <summary>
    /// Tool for setting All borders using given brush and thickness
    /// </summary>
    public class C1AllBordersTool : BorderToolBase
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1AllBordersTool()
        {
            DefaultStyleKey = typeof(C1AllBordersTool);
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_BorderTool_AllBorders;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            ToggleBorders(RichTextBox, C1BorderFlags.All, Brush, Thickness);
        }
    }

    /// <summary>
    /// Tool for setting outside borders using given brush and thickness
    /// </summary>
    public class C1OutsideBordersTool : BorderToolBase
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1OutsideBordersTool()
        {
            DefaultStyleKey = typeof(C1OutsideBordersTool);
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_BorderTool_OutsideBorders;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            ToggleBorders(RichTextBox, C1BorderFlags.Outside, Brush, Thickness);
        }
    }

    /// <summary>
    /// Tool for setting inside borders using given brush and thickness
    /// </summary>
    public class C1InsideBordersTool : BorderToolBase
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1InsideBordersTool()
        {
            DefaultStyleKey = typeof(C1InsideBordersTool);
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_BorderTool_InsideBorders;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            ToggleBorders(RichTextBox, C1BorderFlags.Inside, Brush, Thickness);
        }
    }

    /// <summary>
    /// Tool for setting inside borders using given brush and thickness
    /// </summary>
    public class C1InsideHorizontalBordersTool : BorderToolBase
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1InsideHorizontalBordersTool()
        {
            DefaultStyleKey = typeof(C1InsideHorizontalBordersTool);
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_BorderTool_InsideHorizontalBorders;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            ToggleBorders(RichTextBox, C1BorderFlags.Horizontal, Brush, Thickness);
        }
    }


    /// <summary>
    /// Tool for setting inside borders using given brush and thickness
    /// </summary>
    public class C1InsideVerticalBordersTool : BorderToolBase
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1InsideVerticalBordersTool()
        {
            DefaultStyleKey = typeof(C1InsideVerticalBordersTool);
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_BorderTool_InsideVerticalBorders;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            ToggleBorders(RichTextBox, C1BorderFlags.Vertical, Brush, Thickness);
        }
    }

    /// <summary>
    /// Toggles creating a marked list
    /// </summary>
    public class C1BulletsTool : RichTextBoxListTool
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1BulletsTool()
        {
            DefaultStyleKey = typeof(C1BulletsTool);
            // Disc markers are set before any list is created, so this tool always makes bulleted
            // rather than numbered lists.
            MarkerStyle = Documents.TextMarkerStyle.Disc;
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Paragraph_Bullets;
            Description = Ribbon.Resources.Resources.Paragraph_Bullets;
        }
    }

    /// <summary>
    /// Toggles the alignment of text in the document Center
    /// </summary>
    public class C1CenterAlignTool : RichTextBoxToggleButtonTool<C1TextAlignment?>
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1CenterAlignTool()
        {
            DefaultStyleKey = typeof(C1CenterAlignTool);
            UpdateLabel();
            // Makes Update treat a selected table by its table alignment.
            IsAlignTool = true;
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Paragraph_AlignTextCenter;
            Description = Ribbon.Resources.Resources.Paragraph_AlignTextCenter;
        }

        /// <inheritdoc/>
        protected override void SetValue(C1TextRange range, C1TextAlignment? value)
        {
            // When a whole table is selected, alignment goes to the table, not to its text.
            // value.Value requires a non-null value; CheckedValue and UnCheckedValue are both
            // non-null.
            if (range.Table != null && range.Table.IsSelected)
            {
                range.Table.TableAlignment = value.Value;
            }
            else
            {
                range.TextAlignment = value;
            }
        }

        /// <inheritdoc/>
        protected override C1TextAlignment? GetValue(C1TextRange range)
        {
            // Must mirror SetValue, so that the value read back matches what was written for the
            // same selection.
            if (range.Table != null && range.Table.IsSelected)
            {
                return range.Table.TableAlignment;
            }
            else
            {
                return range.TextAlignment;
            }
        }

        /// <inheritdoc/>
        protected override C1TextAlignment? CheckedValue => C1TextAlignment.Center;

        /// <inheritdoc/>
        protected override C1TextAlignment? UnCheckedValue => C1TextAlignment.Left;

        /// <inheritdoc/>
        public override void Update()
        {
            if (RichTextBox != null)
            {
                var table = RichTextBox.Selection.Table;
                // Table alignment decides the checked state only for a selected table while
                // IsAlignTool is set. Otherwise every edit range must be centred.
                if (table != null && table.IsSelected && IsAlignTool)
                {
                    IsChecked = C1TextAlignment.Center.Equals(RichTextBox.Selection.Table.TableAlignment);
                }
                else
                {
                    IsChecked = RichTextBox.EditRanges.All(r => C1TextAlignment.Center.Equals(r.TextAlignment));
                }
            }
        }
    }

    /// <summary>
    /// Tool for changing case for selected text
    /// </summary>
    public class C1ChangeCaseTool : RichTextBoxMenuTool
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1ChangeCaseTool()
        {
            DefaultStyleKey = typeof(C1ChangeCaseTool);
            UpdateLabel();

            Tools.Add(new C1LowerCaseTool());
            Tools.Add(new C1UpperCaseTool());
            Tools.Add(new C1CapitalizeEachWordTool());
            Tools.Add(new C1ToggleCaseTool());
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Font_ChangeCase;
            Description = Ribbon.Resources.Resources.Font_ChangeCase;

            // Child labels are refreshed along with the menu's own label, so every case option
            // picks up current resources.
            foreach (var child in Tools)
            {
                if (child is C1Tool ribbonTool)
                {
                    ribbonTool.UpdateLabel();
                }
            }
        }

        /// <summary>
        /// Runs the case action on each exact edit range inside one history group, so one undo
        /// reverts the whole change. rtb is dereferenced immediately, so callers must pass a
        /// non-null editor.
        /// </summary>
        internal static void ChangeCase(C1RichTextBox rtb, Action<C1TextRange> action)
        {
            using(new DocumentHistoryGroup(rtb.DocumentHistory))
            {
                // The start and length are captured before any range is rewritten, so the same
                // span can be selected again afterwards.
                var selStart = rtb.SelectionStart;
                var selLen = rtb.SelectionLength;
                foreach (var range in rtb.Selection.ExactEditRanges)
                {
                    action(range);
                }

                rtb.Focus();
                // Restores the span saved before the edits, after focus has returned to the
                // editor.
                rtb.Select(selStart, selLen);
            }
        }

        /// <summary>
        /// C1RichTextBox to use for the command to execute
        /// </summary>
        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxTool.RichTextBoxProperty); }
        }
    }

    /// <summary>
    /// Transforms the selected text to lower case
    /// </summary>
    public class C1LowerCaseTool : RichTextBoxButtonTool
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1LowerCaseTool()
        {
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Font_ChangeCase_LowerCase;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            // The range passed to Do is ignored. The case change always runs over the editor's
            // whole current selection.
            C1ChangeCaseTool.ChangeCase(RichTextBox, r => r.ToLowercase());
        }
    }

    /// <summary>
    /// Transforms the selected text to upper case
    /// </summary>
    public class C1UpperCaseTool : RichTextBoxButtonTool
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1UpperCaseTool()
        {
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Font_ChangeCase_UpperCase;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            C1ChangeCaseTool.ChangeCase(RichTextBox, r => r.ToUppercase());
        }
    }

    /// <summary>
    /// Transforms the selected text words are capitalized
    /// </summary>
    public class C1CapitalizeEachWordTool : RichTextBoxButtonTool
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1CapitalizeEachWordTool()
        {
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Font_ChangeCase_CapitalizeEachWord;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            C1ChangeCaseTool.ChangeCase(RichTextBox, r => r.CapitalizeWords());
        }
    }

    /// <summary>
    /// Transforms the selected text so the words are all upper case if they are all lower case or all lower case if they are all upper case.
    /// </summary>
    public class C1ToggleCaseTool : RichTextBoxButtonTool
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1ToggleCaseTool()
        {
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Font_ChangeCase_ToggleCase;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            C1ChangeCaseTool.ChangeCase(RichTextBox, r => r.ToggleCase());
        }
    }

    /// <summary>
    /// Copies the selection to the clipboard and ends selection mode.
    /// </summary>
    public class C1CopyTool : RichTextBoxButtonTool
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1CopyTool()
        {
            DefaultStyleKey = typeof(C1CopyTool);
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_Copy;
            Description = Ribbon.Resources.Resources.Tools_Copy;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            RichTextBox.ClipboardCopy();
        }
    }

    /// <summary>
    /// Copies the selection to the clipboard and removes it from the control.
    /// </summary>
    public class C1CutTool : RichTextBoxButtonTool
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1CutTool()
        {
            DefaultStyleKey = typeof(C1CutTool);
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_Cut;
            Description = Ribbon.Resources.Resources.Tools_Cut;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            // In a read-only editor the tool falls back to copy, so the text is placed on the
            // clipboard and the document is never changed.
            if(RichTextBox.IsReadOnly)
            {
                RichTextBox.ClipboardCopy();
            }
            else
            {
                RichTextBox.ClipboardCut();
            }
        }
    }

    /// <summary>
    /// Decreases the text size of the selected text by 2 points
    /// </summary>
    public class C1DecreaseFontSizeTool : RichTextBoxButtonTool
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1DecreaseFontSizeTool()
        {
            DefaultStyleKey = typeof(C1DecreaseFontSizeTool);
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Font_ShrinkFont;
            Description = Ribbon.Resources.Resources.Font_ShrinkFont;
        }

        /// <inheritdoc/>
        protected override void Do(C1TextRange range)
        {
            // Runs are trimmed first, so the emptiness test below sees only runs that are really
            // inside the range. A range with no runs changes nothing.
            range.TrimRuns();

            if (!range.Runs.Any())
            {
                return;
            }

            var list = new List<C1ListItem>();
            foreach (var run in range.Runs)
            {
                if (run.IsEditableComposite)
                {
                    // Each editable run shrinks by 2 from its own current size, e.g. 12 becomes 10
                    // and 11 becomes 9.
                    run.FontSize -= 2;
                    // A list item with several selected runs is collected only once, so its own
                    // size is lowered by 2 only once.
                    if (run.GetTopParent(e => e is C1ListItem) is C1ListItem li && !list.Contains(li))
                    {

                        // A list item counts only when the selection covers it to its content end.
                        // If the range ends inside the item and runs remain after the range end,
                        // the item keeps its size. For example, selecting "ab" in an item reading
                        // "abc" leaves the run "c" outside, so the item is skipped.
                        if (!range.Contains(li.ContentEnd) && new C1TextRange(range.End, li.ContentEnd).Runs.Any())
                        {
                            continue;
                        }
                        list.Add(li);
                    }
                }
            }

            // When no list item is fully covered, only the runs change and the list is not
            // refreshed.
            if (list.Count == 0)
                return;

            foreach (var listItem in list)
            {
                if (listItem.Children.Count > 0)
                {
                    foreach (var element in listItem.Children)
                    {
                        // Each child's current size is written back onto the child before the
                        // item's own size is lowered below.
                        element.FontSize = element.FontSize;
                    }
                }

                listItem.FontSize -= 2;
            }

            // Refreshes the list once, after all item sizes have changed.
            range.RefreshList();
        }
    }

    /// <summary>
    /// Shows a dialog to replace the selected text or select and replace subsequent findings
    /// </summary>
    public class C1FindAndReplaceTool : C1DropDownTool, IUpdateableTool
    {
        private C1RichTextBox _oldRichTextBox;
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1FindAndReplaceTool()
        {
            DefaultStyleKey = typeof(C1FindAndReplaceTool);
            UpdateLabel();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Tools_FindAndReplace;
            Description = Ribbon.Resources.Resources.Tools_FindAndReplace;
        }

        #region IUpdateable

        public void Update()
        {
            // The view model is rebuilt only when the bound editor changes. Repeated updates
            // against the same editor keep the existing drop-down content.
            if(_oldRichTextBox != RichTextBox)
            {
                Content = new ViewModel
                {
                    DropDown = this,
                    RichTextBox = RichTextBox
                };
                // The editor is remembered only after the new content is set. A null editor is
                // also remembered, so switching back to a real editor rebuilds the content.
                _oldRichTextBox = RichTextBox;
            }
        }

        #endregion

        /// <summary>
        /// C1RichTextBox to use for the command to execute
        /// </summary>
        public C1RichTextBox RichTextBox
        {
            get { return (C1RichTextBox)GetValue(RichTextBoxTool.RichTextBoxProperty); }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // block all shortcuts for menu
        }

        public class ViewModel
        {
            public C1DropDownTool DropDown { get; set; }
            public C1RichTextBox RichTextBox { get; set; }
        }
    }

    /// <summary>
    /// Sets the color for text color
    /// </summary>
    public class C1FontColorTool : RichTextBoxColorTool
    {
        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1FontColorTool()
        {
            DefaultStyleKey = typeof(C1FontColorTool);
            UpdateLabel();
            // Red is the starting colour, applied until another brush is picked.
            Brush = System.Windows.Media.Brushes.Red;
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Font_FontColor;
            Description = Ribbon.Resources.Resources.Font_FontColor;
        }

        /// <inheritdoc/>
        protected override void SetValue(C1TextRange range, Brush brush)
        {
            range.Foreground = brush;
        }
    }

    /// <summary>
    /// Toggles font family for selected
    /// </summary>
    public class C1FontFamilyTool : RichTextBoxSelectTool<FontFamily>
    {
        private class FontFamilyStringConverter : TypeConverter
        {
            /// <summary>
            /// Maps each converted result back to the source value that produced it. The map is
            /// never cleared and grows by one entry per distinct result.
            /// </summary>
            private Dictionary<object, object> _cache = new Dictionary<object, object>();

            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                // A null value, or a conversion that yields null, converts to null and is not
                // cached.
                if (value != null)
                {
                    var result = new C1.WPF.Core.FontFamilyConverter().Convert(value, destinationType, null, null);
                    if (result != null)
                    {
                        // The cache is keyed by the result, so a later ConvertFrom on that same
                        // result returns the original source object, not a newly built one.
                        _cache[result] = value;
                        return result;
                    }
                }
                return null;
            }

            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                // Only results produced earlier by ConvertTo convert back. Any other value returns
                // null.
                _cache.TryGetValue(value, out var result);
                return result;
            }
        }

        /// <summary>
        /// Create a new instance
        /// </summary>
        public C1FontFamilyTool()
        {
            DefaultStyleKey = typeof(C1FontFamilyTool);
            UpdateLabel();

            // source
            var fonts = new System.Collections.ObjectModel.ObservableCollection<FontFamily>();
            foreach (var family in Fonts.SystemFontFamilies)
            {
                GlyphTypeface glyph = null;
                // A family is kept when none of its typefaces yields a glyph typeface, or when the
                // first one that does is not a symbol font. Any stops at the first success, so
                // only that typeface's Symbol flag is checked.
                if(!family.GetTypefaces().Any(t => t.TryGetGlyphTypeface(out glyph))
                    // exclude symbol fonts
                    || glyph == null || !glyph.Symbol)
                {
                    fonts.Add(family);
                }
            }


            // Fonts found in the application base directory are added without the symbol filter. A
            // family with the same name as a system family then appears twice.
            foreach (var font in Fonts.GetFontFamilies(AppDomain.CurrentDomain.BaseDirectory))
            {
                fonts.Add(font);
            }

            ICollectionView view = System.Windows.Data.CollectionViewSource.GetDefaultView(fonts);
            // The list is sorted ascending by each family's Source name, across system and local
            // fonts together.
            view.SortDescriptions.Add(new SortDescription { PropertyName = "Source" });
            ItemsSource = view;
            // The converter keeps the cache that lets display values map back to the same
            // FontFamily objects held in the list.
            ItemConverter = new FontFamilyStringConverter();
        }

        /// <summary>
        /// Update label
        /// </summary>
        public override void UpdateLabel()
        {
            Description = Ribbon.Resources.Resources.Font_Font;
        }

        /// <summary>
        /// Gets of sets a default font
        /// </summary>
        public FontFamily DefaultFont { get; set; }

        #region Methods

        /// <inheritdoc/>
        protected override FontFamily GetValue(C1TextRange range)
        {
            return range.FontFamily;
        }

        /// <inheritdoc/>
        protected override void SetValue(C1TextRange range, FontFamily value)
        {
            range.FontFamily = value;
        }

        protected override void SelectValue(FontFamily value)
        {
            // Selects the given family object itself. It shows as selected only if that object is
            // among the listed items.
            SelectedItem = value;
        }

        #endregion
    }
}
