using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using C1.MisaVia;
#if !NOT_WINFORMS
using C1.Win.MisaVia.UI;
#endif

namespace C1.Win.MisaVia
{
	/// <summary>
	/// Represents the group item in non-virtual mode.
	/// </summary>
	public class ScheduleGroupItem
	{
	    private MisaVia _scheduler;
	    private BaseObject _baseObject;

		private bool _isChecked = true;
	    private string _name;
        private string _displayName;

        private bool _isSelected;
        private Color _color = Color.Empty;
	    private bool _autoColor = true;
	    private object _obj;

        internal ScheduleGroupItem(MisaVia schedule, BaseObject baseObject)
        {
	        _scheduler = schedule;
	        _baseObject = baseObject;

	        if (_baseObject != null)
	        {
                Name = _baseObject.Text;
                DisplayName = _baseObject.MenuCaption;
	        }
	        else
	        {
                Name = DisplayName = _scheduler.EmptyGroupName;
	        }
            if (string.IsNullOrEmpty(DisplayName))
                DisplayName = Name;

	        IsChecked = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ScheduleGroupItem"/> is selected explicitly.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            internal set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    if (_isSelected)
                    {
                        if (Scheduler.SelectedGroupItem != null)
                            Scheduler.SelectedGroupItem.IsSelected = false;
                        Scheduler.SelectedGroupItem = this;
                    }
                }
            }
        }

	    /// <summary>
	    /// Gets scheduler instance.
	    /// </summary>
	    public MisaVia Scheduler
	    {
	        get { return _scheduler; }
	    }

	    /// <summary>
        /// Gets the owner of group item.
	    /// </summary>
		public BaseObject Owner
		{
			get { return _baseObject; }
		}

        /// <summary>
        /// Gets name of the group item.
        /// </summary>
        public string Name
        {
            get { return _name; }
            private set { _name = value; }
        }

		/// <summary>
        /// Gets or sets display name of the group item.
		/// </summary>
        public string DisplayName
		{
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Gets or sets color of the group item in color scheme.
        /// </summary>
        public Color PaletteColor
        {
            get 
            { 
                CalculateColor();
                return _color; 
            }
            set
            {
	            if (_color != value)
	            {
                    _color = value;
	                _autoColor = false;
	            }
            }
        }
		
        /// <summary>
		/// Gets or sets whether events of the group belongs to the view.
        /// </summary>
		public bool IsChecked
		{
			get { return _isChecked; }
			set
			{
				if (_isChecked != value)
				{
					_isChecked = value;
					var oldVisibleGroups = _scheduler.VisibleGroupItems;
                    if (_isChecked)
                    {
                        var groupItems = _scheduler.GroupItems;
                        int groupItemIndex = groupItems.IndexOf(this);

                        if (oldVisibleGroups.Count < _scheduler.GroupPageSize || groupItemIndex >= groupItems.IndexOf(oldVisibleGroups[0]) || groupItemIndex < groupItems.IndexOf(oldVisibleGroups[oldVisibleGroups.Count - 1]))
                            _scheduler.PageGroupItems(0, null);
                    }
                    else
                    {
                        if (oldVisibleGroups.Contains(this))
                            _scheduler.PageGroupItems(0, null);
                    }
					_scheduler.RefreshView();
				}
			}
		}

        /// <summary>
        /// Gets and sets user value.
        /// </summary>
        public object Tag
        {
            get { return _obj; }
            set { _obj = value; }
        }

		public override string ToString()
		{
            return DisplayName;
		}

	    internal void Detach()
	    {
	        if (_baseObject != null)
	        {
	            _baseObject = null;
	        }
            _scheduler = null;
        }

        private void CalculateColor()
	    {
            bool recalculate = true;
	        if (!_color.IsEmpty)
	        {
	            if (Scheduler.Theme.Palettes.Contains(_color))
	                recalculate = false;
	        }
            if (recalculate)
            {
                if (_baseObject != null)
                {
                    Color keyColor = _baseObject.Color;
	                if (!ColorUtil.IsZeroColor(keyColor) && keyColor != Color.Transparent)
	                {
	                    int red = keyColor.R;
	                    int green = keyColor.G;
	                    int blue = keyColor.B;
	                    long minSum = -1000;
	                    Color resultKeyColor = Color.Empty;
	                    foreach (Palette palette in Scheduler.Theme.Palettes)
	                    {
	                        Color paletteKeyColor = palette.KeyColor;
                            long sum = (red - paletteKeyColor.R) * (red - paletteKeyColor.R) +
                                (green - paletteKeyColor.G) * (green - paletteKeyColor.G) +
                                (blue - paletteKeyColor.B) * (blue - paletteKeyColor.B);
                            if (minSum < 0 || sum < minSum)
                            {
                                minSum = sum;
                                resultKeyColor = paletteKeyColor;
                            }
	                    }
                        _color = resultKeyColor;
                        _autoColor = false;
                        return;
	                }
                }
                _autoColor = true;
            }
            if (_autoColor)
            {
                var index = Scheduler.GroupItems.IndexOf(this);
                if (index > 0 && !Scheduler.ShowEmptyGroupItem)
                    index--;
                index %= Scheduler.Theme.Palettes.Count;
                _color = ((Collection<Palette>)Scheduler.Theme.Palettes)[index].KeyColor;
            }
        }
    }

    /// <summary>
    /// Represents the collection of group items.
    /// </summary>
    public class ScheduleGroupItemCollection : C1ObservableCollection<ScheduleGroupItem>
    {
		/// <summary>
		/// Gets group item by index.
		/// </summary>
        public new ScheduleGroupItem this[int index]
        {
            get { return index < Count ? base[index] : null; }
        }
 
		/// <summary>
		/// Gets group item by calendar info object.
		/// </summary>
		public ScheduleGroupItem this[object owner]
		{
			get
			{
				foreach (var ext in Items)
					if ((object)ext.Owner == owner)
						return ext;
				return null;
			}
		}
    }
}
