// Written for the build from its caller (C1RatingItem, 165_C1WPFExtended/src/C1RatingItem.cs, and the RatingMode and
// RatingPrecision enums beside it): the rating control, which stands in no part. Its items are C1RatingItems; a tap on
// an item rates (to the whole item, the half or the exact point, as RatingPrecision says), the pointer over an item
// shows the hover fill, and each item is filled as far as the value reaches it (every item up to the value, or only
// the item the value falls in, as RatingMode says). No template or animation for it stands in any part: the new value
// is shown at once.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace C1.WPF.Extended
{
    public class C1Rating : ItemsControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(C1Rating),
            new PropertyMetadata(0.0, (d, e) => ((C1Rating)d).OnValueChanged((double)e.OldValue, (double)e.NewValue)));
        public static readonly DependencyProperty RatingPrecisionProperty = DependencyProperty.Register("RatingPrecision", typeof(RatingPrecision), typeof(C1Rating),
            new PropertyMetadata(RatingPrecision.Item));
        public static readonly DependencyProperty RatingModeProperty = DependencyProperty.Register("RatingMode", typeof(RatingMode), typeof(C1Rating),
            new PropertyMetadata(RatingMode.Continuous, (d, e) => ((C1Rating)d).UpdateItems()));
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(C1Rating),
            new PropertyMetadata(false));
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(C1Rating),
            new PropertyMetadata(Orientation.Horizontal));
        public static readonly DependencyProperty ToolTipPlacementProperty = DependencyProperty.Register("ToolTipPlacement", typeof(PlacementMode), typeof(C1Rating),
            new PropertyMetadata(PlacementMode.Top));
        public static readonly DependencyProperty ToolTipTemplateProperty = DependencyProperty.Register("ToolTipTemplate", typeof(DataTemplate), typeof(C1Rating),
            new PropertyMetadata(null));

        private double _hoverValue;

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public RatingPrecision RatingPrecision
        {
            get { return (RatingPrecision)GetValue(RatingPrecisionProperty); }
            set { SetValue(RatingPrecisionProperty, value); }
        }

        public RatingMode RatingMode
        {
            get { return (RatingMode)GetValue(RatingModeProperty); }
            set { SetValue(RatingModeProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public PlacementMode ToolTipPlacement
        {
            get { return (PlacementMode)GetValue(ToolTipPlacementProperty); }
            set { SetValue(ToolTipPlacementProperty, value); }
        }

        public DataTemplate ToolTipTemplate
        {
            get { return (DataTemplate)GetValue(ToolTipTemplateProperty); }
            set { SetValue(ToolTipTemplateProperty, value); }
        }

        /// <summary>
        /// Occurs when the rated value changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<double>> ValueChanged;

        /// <summary>
        /// Occurs when an item was clicked (tapped).
        /// </summary>
        public event EventHandler<SourcedEventArgs> ItemClick;

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1RatingItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1RatingItem();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var ratingItem = (C1RatingItem)element;
            ratingItem.Rating = this;
            UpdateItem(ratingItem, Items.Count == 0 ? 0 : ItemContainerGenerator.IndexFromContainer(ratingItem));
        }

        /// <summary>
        /// The value a tap at <paramref name="value"/> (item index plus the fraction across the item) rates, as the
        /// precision rounds it up: to the whole item, to the half, or exact; within 0 and the number of items.
        /// </summary>
        internal static double RoundValue(double value, RatingPrecision precision, int itemCount)
        {
            switch (precision)
            {
                case RatingPrecision.Item:
                    value = Math.Ceiling(value);
                    break;
                case RatingPrecision.Half:
                    value = Math.Ceiling(value * 2) / 2;
                    break;
            }
            return Math.Max(0, Math.Min(itemCount, value));
        }

        /// <summary>
        /// How far the item of <paramref name="index"/> is filled (0 to 1) for <paramref name="value"/>: every item up to
        /// the value (Continuous), or only the item the value falls in (Single).
        /// </summary>
        internal static double GetFillRatio(int index, double value, RatingMode mode)
        {
            var ratio = Math.Max(0, Math.Min(1, value - index));
            if (mode == RatingMode.Single && value > index + 1)
                return 0;
            return ratio;
        }

        internal void UpdateRatedValue(double value)
        {
            Value = RoundValue(value, RatingPrecision, Items.Count);
        }

        internal void UpdateHoverValue(double value)
        {
            _hoverValue = value <= 0 ? 0 : RoundValue(value, RatingPrecision, Items.Count);
            UpdateItems();
        }

        internal void DoAnimation()
        {
            UpdateItems();
        }

        internal void ShowTip(C1RatingItem item)
        {
            if (item._elementToolTip == null || IsReadOnly) return;
            item._elementToolTip.Content = item.ToolTipInternal;
            item._elementToolTip.IsOpen = true;
        }

        internal void HideTip(C1RatingItem item)
        {
            if (item._elementToolTip != null)
                item._elementToolTip.IsOpen = false;
        }

        internal void OnItemClick(SourcedEventArgs e)
        {
            ItemClick?.Invoke(this, e);
        }

        private void OnValueChanged(double oldValue, double newValue)
        {
            UpdateItems();
            ValueChanged?.Invoke(this, new PropertyChangedEventArgs<double> { OldValue = oldValue, NewValue = newValue });
        }

        private void UpdateItems()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                var item = ItemContainerGenerator.ContainerFromIndex(i) as C1RatingItem;
                if (item != null)
                    UpdateItem(item, i);
            }
        }

        private void UpdateItem(C1RatingItem item, int index)
        {
            item.RatedRatio = GetFillRatio(index, Value, RatingMode);
            item.HoverRatio = GetFillRatio(index, _hoverValue, RatingMode);
        }
    }
}
