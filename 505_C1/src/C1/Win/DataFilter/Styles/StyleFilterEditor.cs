using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Localization;
using C1.Win.TreeView;

namespace C1.Win.DataFilter.Styles
{
    /// <summary>
    /// Represents the style applied to the indeterminate glyph element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorIndeterminateGlyphStyle : BaseItemStyle
    {
        /// <summary>
        /// Glyph styles come in two variants, Hot for hover and Pressed, assigned through the base
        /// item style. Subclasses only choose the concrete types.
        /// </summary>
        internal FilterEditorIndeterminateGlyphStyle()
        {
            Hot = new FilterEditorIndeterminateGlyphHotStyle();
            Pressed = new FilterEditorIndeterminateGlyphPressedStyle();
        }
    }

    /// <summary>
    /// Represents the style applied to the hover indeterminate glyph element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorIndeterminateGlyphHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initialize the instance of the <see cref="FilterEditorIndeterminateGlyphHotStyle"/>.
        /// </summary>
        public FilterEditorIndeterminateGlyphHotStyle() { }
    }

    /// <summary>
    /// Represents the style applied to the pressed indeterminate glyph element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorIndeterminateGlyphPressedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initialize the instance of the <see cref="FilterEditorIndeterminateGlyphPressedStyle"/>.
        /// </summary>
        public FilterEditorIndeterminateGlyphPressedStyle() { }
    }

    /// <summary>
    /// Represents a style of the combination node in a FilterEditor.
    /// </summary>
    public class FilterEditorCombinationNodeStyle : BaseNodeStyle
    {
        /// <summary>
        /// Each child style is created once here and then exposed through a getter whose setter is
        /// internal, so designer code can edit the child styles' contents but cannot replace the
        /// child objects.
        /// </summary>
        internal FilterEditorCombinationNodeStyle()
        {
            CombinationList = new CombinationDropDownListStyle();
            NewExpressionList = new NewExpressionDropDownListStyle();
            RemoveGlyph = new FilterEditorCombinationRemoveGlyphStyle();
            DragGlyph = new FilterEditorCombinationDragGlyphStyle();
            // Combination nodes start with the tree view's default ExpandButtonStyle.PlusMinus, and ResetExpandButtonStyle
            // restores the same value, so a newly created node style is not serialized for this
            // property.
            ExpandButtonStyle = ExpandButtonStyle.PlusMinus;
        }

        /// <summary>
        /// Gets or sets a style of the expand button in a FilterEditor.
        /// </summary>
        [C1Description("Style.ExpandButtonStyle", "The style of expand buttons.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ExpandButtonStyle ExpandButtonStyle
        {
            // The cast assumes the stored value is an ExpandButtonStyle, so the property store has
            // to hold that enum type under this key.
            get { return (ExpandButtonStyle)GetProperty("ExpandButtonStyle"); }
            set { SetProperty(value, "ExpandButtonStyle"); }
        }
        /// <exclude/>
        protected internal bool ShouldSerializeExpandButtonStyle() { return !IsDefaultProperty("ExpandButtonStyle"); }
        /// <exclude/>
        protected internal void ResetExpandButtonStyle() { ResetProperty("ExpandButtonStyle", ExpandButtonStyle.PlusMinus); }

        /// <summary>
        /// Gets a style of the logical operators drop-down list in a FilterEditor.
        /// </summary>
        [C1Description("Style.CombinationList", "Gets a style of the logical operators drop-down list.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CombinationDropDownListStyle CombinationList
        {
            get { return (CombinationDropDownListStyle)GetProperty("CombinationList"); }
            internal set { SetProperty(value, "CombinationList"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeCombinationList() { return !CombinationList.IsDefault; }
        /// <exclude/>
        protected void ResetCombinationList() { CombinationList.Reset(); }

        /// <summary>
        /// Gets a style of the expression types drop-down list in a FilterEditor.
        /// </summary>
        [C1Description("Style.NewExpressionList", "Gets a style of the expression types drop-down list.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NewExpressionDropDownListStyle NewExpressionList
        {
            get { return (NewExpressionDropDownListStyle)GetProperty("NewExpressionList"); }
            internal set { SetProperty(value, "NewExpressionList"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeNewExpressionList() { return !NewExpressionList.IsDefault; }
        /// <exclude/>
        protected void ResetNewExpressionList() { NewExpressionList.Reset(); }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance 
        /// of the remove expression button glyph on the screen.
        /// </summary>
        [C1Description("Style.RemoveGlyph", "Gets style containing display attributes that determine the general appearance of the remove expression button glyph on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterEditorCombinationRemoveGlyphStyle RemoveGlyph
        {
            get { return (FilterEditorCombinationRemoveGlyphStyle)GetProperty("RemoveGlyph"); }
            internal set { SetProperty(value, "RemoveGlyph"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeRemoveGlyph() { return !RemoveGlyph.IsDefault; }
        /// <exclude/>
        protected void ResetRemoveGlyph() { RemoveGlyph.Reset(); }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance 
        /// of the drag expression button glyph on the screen.
        /// </summary>
        [C1Description("Style.DragGlyph", "Gets style containing display attributes that determine the general appearance of the drag expression button glyph on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterEditorCombinationDragGlyphStyle DragGlyph
        {
            get { return (FilterEditorCombinationDragGlyphStyle)GetProperty("DragGlyph"); }
            internal set { SetProperty(value, "DragGlyph"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeDragGlyph() { return !DragGlyph.IsDefault; }
        /// <exclude/>
        protected void ResetDragGlyph() { DragGlyph.Reset(); }

    }
    /// <summary>
    /// Represents the style applied to the remove glyph element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorCombinationRemoveGlyphStyle : BaseItemStyle
    {
        /// <summary>
        /// Combination nodes and operation nodes use separate glyph style types, so their remove
        /// and drag buttons can be themed independently.
        /// </summary>
        internal FilterEditorCombinationRemoveGlyphStyle()
        {
            Hot = new FilterEditorCombinationRemoveGlyphHotStyle();
            Pressed = new FilterEditorCombinationRemoveGlyphPressedStyle();
        }
    }

    /// <summary>
    /// Represents the style applied to the hover remove glyph element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorCombinationRemoveGlyphHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initialize the instance of the <see cref="FilterEditorCombinationRemoveGlyphHotStyle"/>.
        /// </summary>
        public FilterEditorCombinationRemoveGlyphHotStyle() { }
    }

    /// <summary>
    /// Represents the style applied to the pressed remove glyph element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorCombinationRemoveGlyphPressedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initialize the instance of the <see cref="FilterEditorCombinationRemoveGlyphPressedStyle"/>.
        /// </summary>
        public FilterEditorCombinationRemoveGlyphPressedStyle() { }
    }

    /// <summary>
    /// Represents the style applied to the drag glyph element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorCombinationDragGlyphStyle : BaseItemStyle
    {
        internal FilterEditorCombinationDragGlyphStyle()
        {
            Hot = new FilterEditorCombinationDragGlyphHotStyle();
            Pressed = new FilterEditorCombinationDragGlyphPressedStyle();
        }
    }

    /// <summary>
    /// Represents the style applied to the hover drag glyph element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorCombinationDragGlyphHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initialize the instance of the <see cref="FilterEditorCombinationDragGlyphHotStyle"/>.
        /// </summary>
        public FilterEditorCombinationDragGlyphHotStyle() { }
    }

    /// <summary>
    /// Represents the style applied to the pressed drag glyph element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorCombinationDragGlyphPressedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initialize the instance of the <see cref="FilterEditorCombinationDragGlyphPressedStyle"/>.
        /// </summary>
        public FilterEditorCombinationDragGlyphPressedStyle() { }
    }

    /// <summary>
    /// Represents a drop-down list within the custom <see cref="FilterEditor"/> 
    /// that contains logical operators for combining filter expressions.
    /// </summary>
    public class CombinationDropDownListHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// The hover path ends in Hot, a sibling of the Default path that the list style uses,
        /// under the same list branch.
        /// </summary>
        internal CombinationDropDownListHotStyle() { base.Root = @"PriteVel\C1FilterEditor\CombinationNode\CombinationList\Hot"; }
    }

    /// <summary>
    /// Represents a drop-down item within the custom <see cref="FilterEditor"/> 
    /// that contains logical operators for combining filter expressions.
    /// </summary>
    public class CombinationDropDownItemHotStyle : BaseDropDownSubItemStyle
    {
        internal CombinationDropDownItemHotStyle() { base.Root = @"PriteVel\C1FilterEditor\CombinationNode\CombinationList\Items\Hot"; }
    }

    /// <summary>
    /// Represents a drop-down item within the custom <see cref="FilterEditor"/> 
    /// that contains logical operators for combining filter expressions.
    /// </summary>
    public class CombinationDropDownItemStyle : BaseDropDownItemStyle
    {
        /// <summary>
        /// An item style creates its own Hot child, giving list items a hover appearance separate
        /// from the hover appearance of the list.
        /// </summary>
        internal CombinationDropDownItemStyle() { base.Root = @"PriteVel\C1FilterEditor\CombinationNode\CombinationList\Items\Default"; Hot = new CombinationDropDownItemHotStyle(); }
    }

    /// <summary>
    /// Represents a drop-down list within the custom <see cref="FilterEditor"/> 
    /// that contains logical operators for combining filter expressions.
    /// </summary>
    public class CombinationDropDownListStyle : BaseDropDownListStyle
    {
        internal CombinationDropDownListStyle()
        {
            // Each drop-down style sets its own root path before creating its Hot and Items
            // children. These paths put the lists of combination nodes and operation nodes in
            // separate theme branches.
            base.Root = @"PriteVel\C1FilterEditor\CombinationNode\CombinationList\Default";
            Hot = new CombinationDropDownListHotStyle();
            Items = new CombinationDropDownItemStyle();
        }
    }

    /// <summary>
    /// Represents a drop-down list within the custom <see cref="FilterEditor"/> 
    /// that contains the types of expressions to add.
    /// </summary>
    public class NewExpressionDropDownListHotStyle : BaseSubItemStyle
    {
        internal NewExpressionDropDownListHotStyle() { base.Root = @"PriteVel\C1FilterEditor\CombinationNode\AddList\Hot"; }
    }

    /// <summary>
    /// Represents a drop-down item within the custom <see cref="FilterEditor"/> 
    /// that contains the types of expressions to add.
    /// </summary>
    public class NewExpressionDropDownItemHotStyle : BaseDropDownSubItemStyle
    {
        internal NewExpressionDropDownItemHotStyle() { base.Root = @"PriteVel\C1FilterEditor\CombinationNode\AddList\Items\Hot"; }
    }

    /// <summary>
    /// Represents a drop-down item within the custom <see cref="FilterEditor"/> 
    /// that contains the types of expressions to add.
    /// </summary>
    public class NewExpressionDropDownItemStyle : BaseDropDownItemStyle
    {
        internal NewExpressionDropDownItemStyle() { base.Root = @"PriteVel\C1FilterEditor\CombinationNode\AddList\Items\Default"; Hot = new NewExpressionDropDownItemHotStyle(); }
    }

    /// <summary>
    /// Represents a drop-down list within the custom <see cref="FilterEditor"/> 
    /// that contains the types of expressions to add.
    /// </summary>
    public class NewExpressionDropDownListStyle : BaseDropDownListStyle
    {
        internal NewExpressionDropDownListStyle()
        {
            base.Root = @"PriteVel\C1FilterEditor\CombinationNode\AddList\Default";
            Hot = new NewExpressionDropDownListHotStyle();
            Items = new NewExpressionDropDownItemStyle();
        }

    }

    /// <summary>
    /// Represents the style applied to the whole of a <see cref="FilterEditor"/>.
    /// </summary>
    public class FilterEditorCommonStyle : BaseC1FrameworkStyle
    {
        /// <summary>
        /// These assignments set the starting values of the control-wide settings: an empty
        /// background, no connecting lines, an empty line color, dotted lines and a width of 0.
        /// </summary>
        internal FilterEditorCommonStyle()
        {
            // Assigning BackColor here also clears any brush provider, so a new style starts with
            // the plain background color.
            BackColor = Color.Empty;
            ShowLines = false;
            LinesColor = Color.Empty;
            LinesStyle = DashStyle.Dot;
            LinesWidth = 0;
        }

        internal void CopyBackBrushProvider(C1.Framework.BackgroundBrushProvider source)
        {
            // The brush provider state is copied into this style's own provider rather than shared
            // with the source, so later changes to the source do not reach this style.
            BackgroundBrushProviderExtension.Copy(BackBrushProvider, source);
        }

        /// <exclude/>
        [C1Description("Style.BackColor", "Gets or sets the Color used to paint the background.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color BackColor
        {
            get
            {
                // A brush provider, when present, takes precedence over the stored BackColor, so
                // the value returned can differ from the last one assigned through SetProperty.
                if (BackBrushProvider != null)
                {
                    return BackBrushProvider.BackColor;
                }
                return (Color)GetProperty("BackColor");
            }
            set
            {
                // Setting a plain color drops any brush provider first, because the getter reads
                // the provider whenever one is present and would otherwise hide the value stored
                // here.
                BackBrushProvider = null;
                SetProperty(value, "BackColor");
            }
        }
        /// <exclude/>
        protected bool ShouldSerializeBackColor() { return !IsDefaultProperty("BackColor"); }
        /// <exclude/>
        protected void ResetBackColor() { ResetProperty("BackColor", Color.Empty); }

        /// <summary>
        /// Gets or sets a value indicating displays lines or not.
        /// </summary>
        [C1Description("Style.ShowLines", "Gets or sets a value indicating displays lines or not.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool ShowLines
        {
            // The cast to bool requires that ShowLines holds a bool. This holds for the value
            // assigned in the constructor.
            get { return (bool)GetProperty("ShowLines"); }
            set { SetProperty(value, "ShowLines"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeShowLines() { return !IsDefaultProperty("ShowLines"); }
        /// <exclude/>
        protected void ResetShowLines() { ResetProperty("ShowLines", false); }

        /// <summary>
        /// Gets or sets the color of lines.
        /// </summary>
        [C1Description("Style.LinesColor", "Gets or sets a value indicating displays lines or not.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Color LinesColor
        {
            get { return (Color)GetProperty("LinesColor"); }
            set { SetProperty(value, "LinesColor"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeLinesColor() { return !IsDefaultProperty("LinesColor"); }
        /// <exclude/>
        protected void ResetLinesColor() { ResetProperty("LinesColor", Color.Black); }
        
        /// <summary>
        /// Gets or sets the style of dashed lines.
        /// </summary>
        [C1Description("Style.LinesStyle", "Gets or sets the style of dashed lines.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public DashStyle LinesStyle
        {
            get { return (DashStyle)GetProperty("LinesStyle"); }
            set { SetProperty(value, "LinesStyle"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeLinesStyle() { return !LinesStyle.Equals(((FilterEditorCommonStyle)DefaultStyle)?.LinesStyle ?? DashStyle.Dot); }
        /// <exclude/>
        protected void ResetLinesStyle() { LinesStyle = ((FilterEditorCommonStyle)DefaultStyle)?.LinesStyle ?? DashStyle.Dot; }

        /// <summary>
        /// Gets or sets the width of lines.
        /// </summary>
        [C1Description("Style.ShowLines", "Gets or sets the width of lines.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int LinesWidth
        {
            // The cast to int requires that the stored value is boxed as an int. Assigning another
            // numeric type through the store would fail here.
            get { return (int)GetProperty("LinesWidth"); }
            set { SetProperty(value, "LinesWidth"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeLinesWidth() { return !IsDefaultProperty("LinesWidth"); }
        /// <exclude/>
        protected void ResetLinesWidth() { ResetProperty("LinesWidth", 1); }

    }

    /// <summary>
    /// Represents the style applied to the editor element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorEditorStyle : BaseTextElementStyle
    {
        /// <summary>
        /// The editor style creates five state styles: the arrow of the drop-down editor, plus
        /// hover, selected, hover-selected and disabled text states.
        /// </summary>
        internal FilterEditorEditorStyle()
        {
            // The arrow style has its own Hot and Pressed children, separate from the editor's
            // text states.
            Arrow = new FilterEditorArrowStyle();
            Hot = new FilterEditorEditorHotStyle();
            Selected = new FilterEditorEditorSelectedStyle();
            HotSelected = new FilterEditorEditorHotSelectedStyle();
            Disabled = new FilterEditorEditorDisabledStyle();
        }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance 
        /// of the arrow ellement on the screen when the cursor is over it.
        /// </summary>
        [C1Description("FilterEditorEditorStyle.Arrow", "Gets style containing display attributes that determine the general appearance of the arrow ellement on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterEditorArrowStyle Arrow
        {
            get { return (FilterEditorArrowStyle)GetProperty("Arrow"); }
            internal set { SetProperty(value, "Arrow"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeArrow() { return !Arrow.IsDefault; }
        /// <exclude/>
        protected void ResetArrow() { Arrow.Reset(); }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance 
        /// of the element on the screen when the cursor is over it.
        /// </summary>
        [C1Description("Style.Hot", "Gets style containing display attributes that determine the general appearance of the element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterEditorEditorHotStyle Hot
        {
            get { return (FilterEditorEditorHotStyle)GetProperty("Hot"); }
            internal set { SetProperty(value, "Hot"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeHot() { return !Hot.IsDefault; }
        /// <exclude/>
        protected void ResetHot() { Hot.Reset(); }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance 
        /// of the selected element on the screen.
        /// </summary>
        [C1Description("Style.Selected", "Gets style containing display attributes that determine the general appearance of the selected element on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterEditorEditorSelectedStyle Selected
        {
            get { return (FilterEditorEditorSelectedStyle)GetProperty("Selected"); }
            internal set { SetProperty(value, "Selected"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeSelected() { return !Selected.IsDefault; }
        /// <exclude/>
        protected void ResetSelected() { Selected.Reset(); }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance 
        /// of the selected element on the screen when the cursor is over it.
        /// </summary>
        [C1Description("Style.Selected", "Gets style containing display attributes that determine the general appearance of the selected element on the screen when the cursor is over it.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterEditorEditorHotSelectedStyle HotSelected
        {
            get { return (FilterEditorEditorHotSelectedStyle)GetProperty("HotSelected"); }
            internal set { SetProperty(value, "HotSelected"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeHotSelected() { return !HotSelected.IsDefault; }
        /// <exclude/>
        protected void ResetHotSelected() { HotSelected.Reset(); }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance 
        /// of the selected element on the screen when it is disabled state.
        /// </summary>
        [C1Description("Style.Disabled", "Gets style containing display attributes that determine the general appearance of the selected element on the screen when it is disabled state.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterEditorEditorDisabledStyle Disabled
        {
            get { return (FilterEditorEditorDisabledStyle)GetProperty("Disabled"); }
            internal set { SetProperty(value, "Disabled"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeDisabled() { return !Disabled.IsDefault; }
        /// <exclude/>
        protected void ResetDisabled() { Disabled.Reset(); }
    }

    /// <summary>
    /// Represents the style applied to the hover text editor element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorEditorHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initialize the instance of the <see cref="FilterEditorEditorHotStyle"/>.
        /// </summary>
        public FilterEditorEditorHotStyle()
        {
        }
    }

    /// <summary>
    /// Represents the style applied to the selected text editor element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorEditorSelectedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initialize the instance of the <see cref="FilterEditorEditorSelectedStyle"/>.
        /// </summary>
        public FilterEditorEditorSelectedStyle()
        {
        }
    }

    /// <summary>
    /// Represents the style applied to the hover selected text editor element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorEditorHotSelectedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initialize the instance of the <see cref="FilterEditorEditorHotSelectedStyle"/>.
        /// </summary>
        public FilterEditorEditorHotSelectedStyle()
        {
        }
    }

    /// <summary>
    /// Represents the style applied to the disabled text editor element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorEditorDisabledStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initialize the instance of the <see cref="FilterEditorEditorDisabledStyle"/>.
        /// </summary>
        public FilterEditorEditorDisabledStyle()
        {
        }
    }

    /// <summary>
    /// Represents the style applied to the arrow portion of the combobox editor element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorArrowStyle : BaseItemStyle
    {
        internal FilterEditorArrowStyle()
        {
            Hot = new FilterEditorArrowHotStyle();
            Pressed = new FilterEditorArrowPressedStyle();
        }
    }

    /// <summary>
    /// Represents the style applied to the hover arrow portion of the combobox editor element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorArrowHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initialize the instance of the <see cref="FilterEditorArrowHotStyle"/>.
        /// </summary>
        public FilterEditorArrowHotStyle()
        {
        }
    }

    /// <summary>
    /// Represents the style applied to the pressed arrow portion of the combobox editor element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorArrowPressedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initialize the instance of the <see cref="FilterEditorArrowPressedStyle"/>.
        /// </summary>
        public FilterEditorArrowPressedStyle()
        {
        }
    }

    /// <summary>
    /// Represents a style of the operation node in a FilterEditor.
    /// </summary>
    public class FilterEditorOperationNodeStyle : BaseNodeStyle
    {
        /// <summary>
        /// Operation nodes carry a property list and an operation list in place of the combination
        /// and new-expression lists, but they have the same remove and drag glyph layout as
        /// combination nodes.
        /// </summary>
        internal FilterEditorOperationNodeStyle()
        {
            OperationList = new OperationDropDownListStyle();
            PropertyList = new PropertyDropDownListStyle();
            RemoveGlyph = new FilterEditorOperationRemoveGlyphStyle();
            DragGlyph = new FilterEditorOperationDragGlyphStyle();
        }

        /// <summary>
        /// Gets a style of the filter Operation types drop-down list in a FilterEditor.
        /// </summary>
        [C1Description("Style.OperationList", "Gets a style of the filter Operation types drop-down list.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public OperationDropDownListStyle OperationList
        {
            get { return (OperationDropDownListStyle)GetProperty("OperationList"); }
            internal set { SetProperty(value, "OperationList"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeOperationList() { return !OperationList.IsDefault; }
        /// <exclude/>
        protected void ResetOperationList() { OperationList.Reset(); }

        /// <summary>
        /// Gets a style of the data source properties drop-down list in a FilterEditor.
        /// </summary>
        [C1Description("Style.PropertyList", "Gets a style of the data source properties drop-down list.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PropertyDropDownListStyle PropertyList
        {
            get { return (PropertyDropDownListStyle)GetProperty("PropertyList"); }
            internal set { SetProperty(value, "PropertyList"); }
        }
        /// <exclude/>
        protected bool ShouldSerializePropertyList() { return !PropertyList.IsDefault; }
        /// <exclude/>
        protected void ResetPropertyList() { PropertyList.Reset(); }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance 
        /// of the remove expression button glyph on the screen.
        /// </summary>
        [C1Description("Style.RemoveGlyph", "Gets style containing display attributes that determine the general appearance of the remove expression button glyph on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterEditorOperationRemoveGlyphStyle RemoveGlyph
        {
            get { return (FilterEditorOperationRemoveGlyphStyle)GetProperty("RemoveGlyph"); }
            internal set { SetProperty(value, "RemoveGlyph"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeRemoveGlyph() { return !RemoveGlyph.IsDefault; }
        /// <exclude/>
        protected void ResetRemoveGlyph() { RemoveGlyph.Reset(); }

        /// <summary>
        /// Gets style containing display attributes that determine the general appearance 
        /// of the drag expression button glyph on the screen.
        /// </summary>
        [C1Description("Style.DragGlyph", "Gets style containing display attributes that determine the general appearance of the drag expression button glyph on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterEditorOperationDragGlyphStyle DragGlyph
        {
            get { return (FilterEditorOperationDragGlyphStyle)GetProperty("DragGlyph"); }
            internal set { SetProperty(value, "DragGlyph"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeDragGlyph() { return !DragGlyph.IsDefault; }
        /// <exclude/>
        protected void ResetDragGlyph() { DragGlyph.Reset(); }

    }
    /// <summary>
    /// Represents the style applied to the remove glyph element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorOperationRemoveGlyphStyle : BaseItemStyle
    {
        internal FilterEditorOperationRemoveGlyphStyle()
        {
            Hot = new FilterEditorOperationRemoveGlyphHotStyle();
            Pressed = new FilterEditorOperationRemoveGlyphPressedStyle();
        }
    }
    /// <summary>
    /// Represents the style applied to the hover remove glyph element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorOperationRemoveGlyphHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initialize the instance of the <see cref="FilterEditorOperationRemoveGlyphHotStyle"/>.
        /// </summary>
        public FilterEditorOperationRemoveGlyphHotStyle() { }
    }
    /// <summary>
    /// Represents the style applied to the pressed remove glyph element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorOperationRemoveGlyphPressedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initialize the instance of the <see cref="FilterEditorOperationRemoveGlyphPressedStyle"/>.
        /// </summary>
        public FilterEditorOperationRemoveGlyphPressedStyle() { }
    }

    /// <summary>
    /// Represents the style applied to the drag glyph element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorOperationDragGlyphStyle : BaseItemStyle
    {
        internal FilterEditorOperationDragGlyphStyle()
        {
            Hot = new FilterEditorOperationDragGlyphHotStyle();
            Pressed = new FilterEditorOperationDragGlyphPressedStyle();
        }
    }

    /// <summary>
    /// Represents the style applied to the hover drag glyph element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorOperationDragGlyphHotStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initialize the instance of the <see cref="FilterEditorOperationDragGlyphHotStyle"/>.
        /// </summary>
        public FilterEditorOperationDragGlyphHotStyle() { }
    }

    /// <summary>
    /// Represents the style applied to the pressed drag glyph element of the node in a FilterEditor.
    /// </summary>
    public class FilterEditorOperationDragGlyphPressedStyle : BaseSubItemStyle
    {
        /// <summary>
        /// Initialize the instance of the <see cref="FilterEditorOperationDragGlyphPressedStyle"/>.
        /// </summary>
        public FilterEditorOperationDragGlyphPressedStyle() { }
    }

    /// <summary>
    /// Represents a drop-down list within the custom <see cref="FilterEditor"/> 
    /// that contains the data source properties.
    /// </summary>
    public class PropertyDropDownListHotStyle : BaseSubItemStyle
    {
        internal PropertyDropDownListHotStyle() { base.Root = @"PriteVel\C1FilterEditor\OperationNode\PropertyList\Hot"; }
    }

    /// <summary>
    /// Represents a drop-down item within the custom <see cref="FilterEditor"/> 
    /// that contains the data source properties.
    /// </summary>
    public class PropertyDropDownItemHotStyle : BaseDropDownSubItemStyle
    {
        internal PropertyDropDownItemHotStyle() { base.Root = @"PriteVel\C1FilterEditor\OperationNode\PropertyList\Items\Hot"; }
    }

    /// <summary>
    /// Represents a drop-down item within the custom <see cref="FilterEditor"/> 
    /// that contains the data source properties.
    /// </summary>
    public class PropertyDropDownItemStyle : BaseDropDownItemStyle
    {
        internal PropertyDropDownItemStyle() { base.Root = @"PriteVel\C1FilterEditor\OperationNode\PropertyList\Items\Default"; Hot = new PropertyDropDownItemHotStyle(); }
    }

    /// <summary>
    /// Represents a drop-down list within the custom <see cref="FilterEditor"/> 
    /// that contains the data source properties.
    /// </summary>
    public class PropertyDropDownListStyle : BaseDropDownListStyle
    {
        internal PropertyDropDownListStyle()
        {
            // The property list and the operation list use sibling branches under the operation
            // node path, so theming one does not affect the other.
            base.Root = @"PriteVel\C1FilterEditor\OperationNode\PropertyList\Default";
            Hot = new PropertyDropDownListHotStyle();
            Items = new PropertyDropDownItemStyle();
        }
    }

    /// <summary>
    /// Represents a drop-down list within the custom <see cref="FilterEditor"/> 
    /// that contains the filter operations.
    /// </summary>
    public class OperationDropDownListHotStyle : BaseSubItemStyle
    {
        internal OperationDropDownListHotStyle() { base.Root = @"PriteVel\C1FilterEditor\OperationNode\OperationList\Hot"; }
    }

    /// <summary>
    /// Represents a drop-down item within the custom <see cref="FilterEditor"/> 
    /// that contains the filter operations.
    /// </summary>
    public class OperationDropDownItemHotStyle : BaseDropDownSubItemStyle
    {
        internal OperationDropDownItemHotStyle() { base.Root = @"PriteVel\C1FilterEditor\OperationNode\OperationList\Items\Hot"; }
    }

    /// <summary>
    /// Represents a drop-down item within the custom <see cref="FilterEditor"/> 
    /// that contains the filter operations.
    /// </summary>
    public class OperationDropDownItemStyle : BaseDropDownItemStyle
    {
        internal OperationDropDownItemStyle() { base.Root = @"PriteVel\C1FilterEditor\OperationNode\OperationList\Items\Default"; Hot = new OperationDropDownItemHotStyle(); }
    }

    /// <summary>
    /// Represents a drop-down list within the custom <see cref="FilterEditor"/> 
    /// that contains the filter operations.
    /// </summary>
    public class OperationDropDownListStyle : BaseDropDownListStyle
    {
        internal OperationDropDownListStyle()
        {
            base.Root = @"PriteVel\C1FilterEditor\OperationNode\OperationList\Default";
            Hot = new OperationDropDownListHotStyle();
            Items = new OperationDropDownItemStyle();
        }
    }

    /// <summary>
    /// Defines a set of match styles and properties for use in the <see cref="FilterEditor"/>.
    /// </summary>
    public class FilterEditorTheme : BaseTheme
    {
        /// <summary>
        /// The theme registers no styled property infos of its own. Its appearance comes entirely
        /// from the child styles created below, which sit under the theme root set on the next
        /// line.
        /// </summary>
        internal FilterEditorTheme(FilterEditorThemeProvider ts) : base(ts, null, Array.Empty<StyledPropertyInfo>())
        {
            // The root has to be set before the child styles are created so that their relative
            // paths resolve under this theme.
            base.Root = @"PriteVel\C1FilterEditor";
            Common = new FilterEditorCommonStyle();
            CombinationNode = new FilterEditorCombinationNodeStyle();
            OperationNode = new FilterEditorOperationNodeStyle();
            Editor = new FilterEditorEditorStyle();
            CheckBox = new FilterEditorCheckBoxStyle();
        }

        /// <summary>
        /// The cast assumes the provider is the FilterEditorThemeProvider passed to the
        /// constructor. That holds because the constructor is internal and only takes that type.
        /// </summary>
        internal FilterEditorThemeProvider GetThemeProvider()
        {
            return (FilterEditorThemeProvider)base.ThemeProvider;
        }

        /// <summary>
        /// The <see cref="FilterEditorCommonStyle"/> containing display attributes that determine the general appearance of the control on 
        /// the screen.
        /// </summary>
        [C1Description("FilterEditorTheme.Common", "The FilterEditorCommonStyle containing display attributes that determine the general appearance of the control on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterEditorCommonStyle Common
        {
            get { return (FilterEditorCommonStyle)GetProperty("Common"); }
            // Top-level styles have private setters, so each theme keeps the same child instances
            // for its whole lifetime, and only their contents change.
            private set { SetProperty(value, "Common"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeCommon() { return !Common.IsDefault; }
        /// <exclude/>
        protected void ResetCommon() { Common.Reset(); }

        /// <summary>
        /// The <see cref="FilterEditorCombinationNodeStyle"/> containing display attributes that determine the general appearance of the combination nodes 
        /// on the screen.
        /// </summary>
        [C1Description("FilterEditorTheme.CombinationNode", "The FilterEditorCombinationNodeStyle containing display attributes that determine the appearance of a combination node.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterEditorCombinationNodeStyle CombinationNode
        {
            get { return (FilterEditorCombinationNodeStyle)GetProperty("CombinationNode"); }
            private set { SetProperty(value, "CombinationNode"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeCombinationNode() { return !CombinationNode.IsDefault; }
        /// <exclude/>
        protected void ResetCombinationNode() { CombinationNode.Reset(); }

        /// <summary>
        /// The <see cref="FilterEditorOperationNodeStyle"/> containing display attributes that determine the general appearance of the operation nodes 
        /// on the screen.
        /// </summary>
        [C1Description("FilterEditorTheme.OperationNode", "The FilterEditorOperationNodeStyle containing display attributes that determine the appearance of a Operation node.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterEditorOperationNodeStyle OperationNode
        {
            get { return (FilterEditorOperationNodeStyle)GetProperty("OperationNode"); }
            private set { SetProperty(value, "OperationNode"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeOperationNode() { return !OperationNode.IsDefault; }
        /// <exclude/>
        protected void ResetOperationNode() { OperationNode.Reset(); }

        /// <summary>
        /// Gets <see cref="FilterEditorEditorStyle"/> containing display attributes that determine the general appearance of the 
        /// editors on the screen.
        /// </summary>
        [C1Description("DataFilterTheme.Editor", "Gets DataFilterEditorStyle containing display attributes that determine the general appearance of the editors on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterEditorEditorStyle Editor
        {
            get { return (FilterEditorEditorStyle)GetProperty("Editor"); }
            private set { SetProperty(value, "Editor"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeEditor() { return !Editor.IsDefault; }
        /// <exclude/>
        protected void ResetEditor() { Editor.Reset(); }

        /// <summary>
        /// Gets or sets <see cref="FilterEditorCheckBoxStyle"/> containing display attributes that determine 
        /// the general appearance of the  check boxes on the screen.
        /// </summary>
        [C1Description("FilterEditorTheme.CheckBox", "Gets or sets FilterEditorCheckBoxStyle containing display attributes that determine the general appearance of the  check boxes on the screen.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterEditorCheckBoxStyle CheckBox
        {
            get { return (FilterEditorCheckBoxStyle)GetProperty("CheckBox"); }
            private set { SetProperty(value, "CheckBox"); }
        }
        /// <exclude/>
        protected bool ShouldSerializeCheckBox() { return !CheckBox.IsDefault; }
        /// <exclude/>
        protected void ResetCheckBox() { CheckBox.Reset(); }

    }
}
