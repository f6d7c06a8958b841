// Written from its callers (BrateTraGroupPanel, GroupDragHelper, GroupPanelContextMenuStrip): the group panel's
// element tree on the framework's view (266's XView): a row of group buttons (GroupElement: the column's caption and a
// clear button), or the panel's text while there is no group (WatermarkTextElement), and the marker that shows where
// a dragged column or group would go.
namespace C1.Win.BrateTra
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Framework;

    internal class GroupPanelElement : StackPanel, IDisposable
    {
        private readonly GroupPanelModel _model;
        private readonly GroupPanelThemeProvider _themeProvider;
        private bool _newGroupMarkerVisible;

        public GroupPanelElement(GroupPanelModel model, GroupPanelThemeProvider themeProvider)
            : base(new Style(), true)
        {
            _model = model;
            _themeProvider = themeProvider;
            _model.GroupUpdated += Model_GroupUpdated;
            _model.PropertyChanged += Model_PropertyChanged;
            UpdateStyles();
            UpdateGroups();
        }

        public event GroupMouseEventHandler GroupMouseDown;
        public event GroupMouseEventHandler GroupMouseMove;
        public event GroupMouseEventHandler GroupMouseUp;

        internal GroupPanelModel Model
        {
            get { return _model; }
        }

        internal bool NewGroupMarkerVisible
        {
            get { return _newGroupMarkerVisible; }
        }

        /// <summary>Rebuilds the group buttons from the model's groups (the panel's text when there is none).</summary>
        public void UpdateGroups()
        {
            Children.Clear();
            var groups = _model.Groups;
            if (groups.Count == 0)
            {
                Children.Add(new WatermarkTextElement(_model.Text));
            }
            else
            {
                var grid = _model.FlexGrid;
                foreach (var group in groups)
                {
                    var column = grid != null ? grid.Cols[group.PropertyName] : null;
                    string caption = column != null && !string.IsNullOrEmpty(column.Caption) ? column.Caption : group.PropertyName;
                    Children.Add(new GroupElement(this, group.PropertyName, caption, _model.ShowClearButton));
                }
            }
            UpdateStyles();
        }

        /// <summary>The index a group dropped at the mouse position takes among the groups.</summary>
        public int GetNewGroupIndex()
        {
            var host = HostControl;
            if (host == null)
                return _model.Groups.Count;
            return GetNewGroupIndex(host.PointToClient(Control.MousePosition).X);
        }

        /// <summary>The index a group dropped at <paramref name="x"/> (in the panel's client coordinates) takes.</summary>
        internal int GetNewGroupIndex(int x)
        {
            int index = 0;
            foreach (Element child in Children)
            {
                if (!(child is GroupElement))
                    continue;
                var bounds = child.GetBounds(null);
                int center = bounds.Left + bounds.Width / 2;
                if (RightToLeft ? x < center : x > center)
                    index++;
            }
            return index;
        }

        public void SetNewGroupMarkerVisibility(bool visible)
        {
            if (_newGroupMarkerVisible == visible)
                return;
            _newGroupMarkerVisible = visible;
            Invalidate();
        }

        public void HideBorder()
        {
            Style.Border = new Thickness(0);
            SetDirty();
        }

        public void ShowBorder()
        {
            Style.Border = new Thickness(1);
            SetDirty();
        }

        /// <summary>Gives the elements the current styles (and the panel's font).</summary>
        public void UpdateStyles()
        {
            var styles = _themeProvider.CurrentTheme;
            var common = styles.Common;
            Style.BackColor = common.BackColor;
            Style.ForeColor = common.ForeColor;
            Style.BorderColor = common.BorderColor;
            Style.BackImage = common.BackImage;
            Style.BackImageScaling = common.BackImageScaling;
            Style.BackImageAlignment = common.BackImageAlignment;
            Style.Padding = common.Padding;
            if (_themeProvider.ControlFont != null)
                Style.Font = _themeProvider.ControlFont;
            foreach (Element child in Children)
            {
                var group = child as GroupElement;
                if (group != null)
                    group.Style.Copy(styles.Group);
            }
            SetDirty();
            Invalidate();
        }

        public override void Render(Graphics g, Rectangle r)
        {
            base.Render(g, r);
            if (!_newGroupMarkerVisible)
                return;
            // the marker: a line before the group the new one would take the place of (after the last one)
            int index = GetNewGroupIndex(), i = 0, x = Bounds.Left + Style.Padding.Left;
            foreach (Element child in Children)
            {
                if (!(child is GroupElement))
                    continue;
                var bounds = child.GetBounds(null);
                x = i < index ? bounds.Right + 1 : x;
                if (i == index)
                {
                    x = bounds.Left - 2;
                    break;
                }
                i++;
            }
            var color = _themeProvider.CurrentTheme.Common.DragMarkerColor;
            using (var pen = new Pen(color.IsEmpty ? SystemColors.Highlight : color, 2))
                g.DrawLine(pen, x, Bounds.Top + 2, x, Bounds.Bottom - 2);
        }

        internal void OnGroupMouseDown(string groupName)
        {
            if (GroupMouseDown != null)
                GroupMouseDown(this, new GroupMouseEventArgs(groupName));
        }

        internal void OnGroupMouseMove(string groupName)
        {
            if (GroupMouseMove != null)
                GroupMouseMove(this, new GroupMouseEventArgs(groupName));
        }

        internal void OnGroupMouseUp(string groupName)
        {
            if (GroupMouseUp != null)
                GroupMouseUp(this, new GroupMouseEventArgs(groupName));
        }

        public void Dispose()
        {
            _model.GroupUpdated -= Model_GroupUpdated;
            _model.PropertyChanged -= Model_PropertyChanged;
        }

        private void Model_GroupUpdated(object sender, GroupUpdatedEventArgs e)
        {
            UpdateGroups();
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateGroups();
        }
    }

    /// <summary>A group's button in the group panel: the column's caption and, when shown, a button that removes the group.</summary>
    internal class GroupElement : StackPanel
    {
        private readonly GroupPanelElement _panel;
        private readonly string _groupName;
        private bool _pressed;

        public GroupElement(GroupPanelElement panel, string groupName, string caption, bool showClearButton)
            : base(new Style(), true)
        {
            _panel = panel;
            _groupName = groupName;
            var text = new TextElement(caption);
            text.HitTestable = false;
            Children.Add(text);
            if (showClearButton)
            {
                var clear = new ButtonElement("\u00d7");
                clear.Click += (s, e) => _panel.Model.RemoveGroup(_groupName);
                Children.Add(clear);
            }
        }

        public string GroupName
        {
            get { return _groupName; }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            _pressed = true;
            _panel.OnGroupMouseDown(_groupName);
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_pressed)
                _panel.OnGroupMouseMove(_groupName);
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!_pressed)
                return;
            _pressed = false;
            _panel.OnGroupMouseUp(_groupName);
        }
    }

    /// <summary>The panel's text, shown while there is no group.</summary>
    internal class WatermarkTextElement : TextElement
    {
        public WatermarkTextElement(string text)
            : base(text)
        {
            HitTestable = false;
        }
    }
}
