/*
 * Builds the row shown for a group node in the filter editor. The row holds a drag button, a
 * drop-down of combination values, a small add drop-down listing node types, and a remove button.
 * SetFilterGroup stores the FilterGroup that the combination handler writes the chosen value back
 * into, so it has to be called before the user can change the combination. Picking an entry in the
 * add list raises ItemAdded, and a listener then calls GetNewExpressionType to turn that entry
 * into a NodeType.
 */
using C1.DataCollection;
using C1.Framework;
using C1.Win.DataFilter;
using static C1.Win.DataFilter.Localization.RtStrings;
using C1.Win.DataFilter.Model;
using C1.Win.DataFilter.Styles;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

internal class CombinationNodePanel : EditorItemPanel
{
    private FilterGroup _upperNode;
    private readonly OperationSelector _combination;
    private readonly OperationSelector _newItemList;
    public event EventHandler ItemAdded;
    public CombinationNodePanel()
    {
        base.BuildDragButton();
        _combination = new OperationSelector();

        // Value holds the exact enum name and Text its localized label. The handlers parse Value
        // back with Enum.Parse, so it must stay an enum name.
        IEnumerable<LocalizedItem> combinationTypes = Enum.GetNames(typeof(FilterCombination)).Select(x =>
        {
            return new LocalizedItem()
            {
                Value = x,
                Text = RuntimeStrings.GetString(x)
            };
        });

        _combination.SetItems(combinationTypes);
        // This subscription comes after SetItems, so nothing raised while the list is filled
        // reaches a handler that would dereference the still-null _upperNode.
        _combination.ItemChanged += new EventHandler(combinationList_ValueChanged);
        AddChild(_combination, DockStyle.Left);

        // Only a back image is shown, since ShowValue is false. ApplyTheme assigns that image. The
        // button is 18x18, scaled for DPI, with a 6-pixel left margin.
        _newItemList = new OperationSelector()
        {
            Style = new Style()
            {
                BackImageAlignment = ImageAlignment.CenterCenter,
                BackImageScaling = ImageScaling.Clip,
                HorizontalAlignment = Alignment.Center,
                VerticalAlignment = Alignment.Center,
                Margins = new Thickness(6, 0, 0, 0),
                Hot = new Style()
                {
                    Margins = new Thickness(6, 0, 0, 0),
                    BackImageAlignment = ImageAlignment.CenterCenter,
                    BackImageScaling = ImageScaling.Clip,
                    HorizontalAlignment = Alignment.Center,
                    VerticalAlignment = Alignment.Center,
                }
            },
            Size = DpiScaling.ScaleSize(new Size(18, 18)),
            ShowValue = false
        };

        _newItemList.ItemChanged += new EventHandler(_newItemList_ValueChanged);
        _newItemList.SetItems(Enum.GetNames(typeof(NodeType)).Select(x =>
        {
            return new LocalizedItem()
            {
                Value = x,
                Text = RuntimeStrings.GetString(x)
            };
        }));
        AddChild(_newItemList, DockStyle.Left);
        BuildRemoveButton();
    }

    private void _newItemList_ValueChanged(object sender, EventArgs e)
    {
        // A cleared selection raises nothing, which keeps GetNewExpressionType from being reached
        // with a null SelectedItem.
        if (_newItemList.SelectedItem != null)
        {
            OnExpressionAdded();
        }
    }

    private void combinationList_ValueChanged(object sender, EventArgs e)
    {
        // The value always comes from Enum.GetNames(FilterCombination), so the parse matches. It
        // needs _upperNode to be set by SetFilterGroup.
        _upperNode.NodeType = (FilterCombination)Enum.Parse(typeof(FilterCombination), _combination.SelectedItem.Value);
    }

    public override void ApplyTheme(FilterEditorTheme theme)
    {
        theme.CombinationNode.ApplyToStyle(Style);
        _combination.ApplyDropDownStyle(theme.CombinationNode.CombinationList);

        FilterNodePresenter parent = OwnerElement;
        NewExpressionDropDownListStyle listStyle = theme.CombinationNode.NewExpressionList;
        _newItemList.ApplyDropDownStyle(listStyle);

        // OwnerElement is null until the panel sits under a FilterNodePresenter. In that case the
        // add images are not assigned.
        if (parent != null)
        {
            _newItemList.Style.BackImage = parent.GetImage(Glyphs.AddExpression, Color.Transparent, Color.Transparent, listStyle.ForeColor, GlyphSize.Small);
            _newItemList.Style.Hot.BackImage = parent.GetImage(Glyphs.AddExpression, Color.Transparent, Color.Transparent, listStyle.Hot.ForeColor, GlyphSize.Small);
        }
    }

    protected override BaseItemStyle GetRemoveGlyphStyle()
    {
        // Called from the base UpdateStyle while the remove button is drawn. That code reads the
        // glyph colors directly, so this must return a non-null style.
        return OwnerElement.EditorTheme.CombinationNode.RemoveGlyph;
    }

    protected override BaseItemStyle GetDragGlyphStyle()
    {
        return OwnerElement.EditorTheme.CombinationNode.DragGlyph;
    }

    public void SetFilterGroup(FilterGroup model)
    {
        // The group is stored before selecting. If SelectByValue raises ItemChanged, the handler
        // then already has a group to write into.
        _upperNode = model;
        _combination.SelectByValue(_upperNode.NodeType.ToString());
    }

    protected void OnExpressionAdded()
    {
        ItemAdded?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Requires a selected item, as is true inside an ItemAdded handler. The name parsed comes from
    /// Enum.GetNames(NodeType).
    /// </summary>
    public NodeType GetNewExpressionType()
    {
        return (NodeType)Enum.Parse(typeof(NodeType), _newItemList.SelectedItem.Value);
    }
}
