#if !ASPNET
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.Win.DataFilter.Styles;
using C1.Framework;
using System.Windows.Forms;
using System.Drawing;
using C1.DataCollection;
using C1.Win.DataFilter.Model;

namespace C1.Win.DataFilter.View
{
    internal class CombinationNodeView : NodeView
    {
        private CombinationFilterNodeModel _model;
        private readonly DropDownListElement _filterCombination;
        private readonly DropDownListElement _add;

        #region [Constructors]
        public CombinationNodeView()
        {
            InitDragButton();

            _filterCombination = new DropDownListElement();
            IEnumerable<DropDownListItem> comb = Enum.GetNames(typeof(FilterCombination)).Select(x => new DropDownListItem() { Value = x, DisplayText = Localization.RtStrings.RuntimeStrings.GetString(x) });
            _filterCombination.AddItems(comb);
            _filterCombination.SelectedItemChanged += FilterCombination_SelectedItemChanged;

            AddChild(_filterCombination, DockStyle.Left);

            _add = new DropDownListElement
            {
                Style = new Style
                {
                    BackImageAlignment = ImageAlignment.Center,
                    BackImageScaling = ImageScaling.None,

                    HorizontalAlignment = Alignment.Center,
                    VerticalAlignment = Alignment.Center,

                    Margins = new Thickness(6, 0, 0, 0),

                    Hot = new Style
                    {
                        Margins = new Thickness(6, 0, 0, 0),

                        BackImageAlignment = ImageAlignment.Center,
                        BackImageScaling = ImageScaling.None,

                        HorizontalAlignment = Alignment.Center,
                        VerticalAlignment = Alignment.Center,
                    }
                },
                Size = HDPIService.ScaleSize(new Size(18, 18)),
                ShowText = false
            };
            _add.SelectedItemChanged += Add_SelectedItemChanged;

            _add.AddItems(Enum.GetNames(typeof(NodeType)).Select(x => new DropDownListItem() { Value = x, DisplayText = Localization.RtStrings.RuntimeStrings.GetString(x) }));

            AddChild(_add, DockStyle.Left);

            InitCloseButton();
        }
        #endregion
        void Add_SelectedItemChanged(object sender, EventArgs e)
        {
            if (_add.SelectedItem != null)
            {
                OnItemAdded();
            }
        }

        void FilterCombination_SelectedItemChanged(object sender, EventArgs e)
        {
            _model.FilterCombination = (FilterCombination)Enum.Parse(typeof(FilterCombination), _filterCombination.SelectedItem.Value);
        }

        public override void ApplyStyle(FilterEditorTheme theme)
        {
            theme.CombinationNode.ApplyToStyle(Style);
            _filterCombination.ApplyStyle(theme.CombinationNode.CombinationList);

            FilterEditorNodeView owner = OwnerView;
            NewExpressionDropDownListStyle addStyle = theme.CombinationNode.NewExpressionList;

            _add.ApplyStyle(addStyle);

            if (owner != null) 
            {
                _add.Style.BackImage = owner.GetImage(Glyphs.AddExpression, Color.Transparent, Color.Transparent, addStyle.ForeColor, GlyphSize.Small);
                _add.Style.Hot.BackImage = owner.GetImage(Glyphs.AddExpression, Color.Transparent, Color.Transparent, addStyle.Hot.ForeColor, GlyphSize.Small);
            }
        }

        protected override BaseItemStyle GetRemoveGlyphStyle()
        {
            return OwnerView.Theme.CombinationNode.RemoveGlyph;
        }
        protected override BaseItemStyle GetDragGlyphStyle()
        {
            return OwnerView.Theme.CombinationNode.DragGlyph;
        }

        public void SetModel(CombinationFilterNodeModel model)
        {
            _model = model;
            _filterCombination.SetSelectedItem(model.FilterCombination.ToString());
        }


        public event EventHandler ItemAdded;
        protected void OnItemAdded()
        {
            if (ItemAdded != null)
            {
                ItemAdded(this, EventArgs.Empty);
            }
        }

        public NodeType GetSelectedType()
        {
            return (NodeType)Enum.Parse(typeof(NodeType), _add.SelectedItem.Value);
        }

    }
}
#endif
