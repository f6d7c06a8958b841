using System.Collections;
using System.Collections.Generic;
using System.Linq;
#if WINDOWS_UWP
using C1.UWP.Core;
using Windows.UI.Xaml;
using 控制 = Windows.UI.Xaml.Controls;
using 窗体=Windows.UI.Xaml;
using 窗体应用程序 = Windows.UI.Xaml.Application;
using 窗体元素 = Windows.UI.Xaml.FrameworkElement;
namespace C1.UWP.Grid
#else
using C1.WPF.Core;
using System.Windows;
using 控制 = System.Windows.Controls;
using 窗体 = System.Windows;
using 窗体应用程序 = System.Windows.Application;
using 窗体元素 = System.Windows.FrameworkElement;
namespace C1.WPF.Grid
#endif
{
    /// <summary>
    /// 指定将数据绑定到<see cref="控制.ComboBox"/>的值映射
    /// </summary>
    public class GridDataMap : DependencyObject
    {
        #region Public

        /// <summary>
        /// 获取或设置数据映射的数据源
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        /// <summary>
        /// 标识 <see cref="ItemsSource"/> DependencyProperty
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
#if WINDOWS_UWP
          DependencyPropertyEx.Register<GridDataMap, IEnumerable>(p => p.ItemsSource, null);
#else
          DependencyPropertyEx.Register<GridDataMap, IEnumerable>(nameof(ItemsSource), null);
#endif

        /// <summary>
        /// 获取或设置ItemsSource值的路径
        /// </summary>
        public string SelectedValuePath
        {
            get { return (string)GetValue(SelectedValuePathProperty); }
            set { SetValue(SelectedValuePathProperty, value); }
        }
        /// <summary>
        /// 标识 <see cref="SelectedValuePath"/> DependencyProperty
        /// </summary>
        public static readonly DependencyProperty SelectedValuePathProperty =
#if WINDOWS_UWP
            DependencyPropertyEx.Register<GridDataMap, string>(p => p.SelectedValuePath, "");
#else
            DependencyPropertyEx.Register<GridDataMap, string>(nameof(SelectedValuePath), "");
#endif

        /// <summary>
        /// 获取或设置ItemsSource显示部分的路径
        /// </summary>
        public string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }
        /// <summary>
        /// 标识 <see cref="DisplayMemberPath"/> DependencyProperty
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty =
#if WINDOWS_UWP
    DependencyPropertyEx.Register<GridDataMap, string>(p => p.DisplayMemberPath, "");
#else
    DependencyPropertyEx.Register<GridDataMap, string>(nameof(DisplayMemberPath), "");
#endif

        #endregion Public

        /// <summary>
        /// 获取传入值对应的显示
        /// </summary>
        /// <param name="value">要获取的显示值的键</param>
        /// <returns>对应项显示值</returns>
        public object GetDisplayValue(object value)
        {
            if (value != null)
            {
                // Each item's SelectedValuePath value is compared with Equals on the stored
                // value's type, so a key of 1 as an int never matches an item key of 1 as a long;
                // the first match in source order wins.
                var item = ItemsSource.Cast<object>().FirstOrDefault(i => i != null && object.Equals(i.GetPropertyValue<object>(SelectedValuePath), value));

                if (item != null)
                {
                    return item.GetPropertyValue<object>(DisplayMemberPath);
                }
            }

            // A null key or a key with no matching item yields null, leaving the caller to fall
            // back to the raw value.
            return null;
        }

        /// <summary>
        /// 获取传入值对应的键
        /// </summary>
        /// <param name="value">要获取的键的显示</param>
        /// <returns>对应键的值</returns>
        public object GetKeyValue(object value)
        {
            if (value != null)
            {
                // This is the reverse lookup of GetDisplayValue, so duplicate display texts
                // resolve to the key of the first such item.
                var item = ItemsSource.Cast<object>().FirstOrDefault(i => i != null && object.Equals(i.GetPropertyValue<object>(DisplayMemberPath), value));

                if (item != null)
                {
                    return item.GetPropertyValue<object>(SelectedValuePath);
                }
            }

            // When nothing matches, the input text comes back unchanged rather than null, so a
            // value not in the map still reaches the cell as it was typed.
            return value;
        }

        internal IEnumerable<object> GetDisplayValues()
        {
            // This is lazy and reads ItemsSource each time it is enumerated, so it reflects the
            // current source, and unlike the lookups it does not skip null items.
            return ItemsSource.Cast<object>().Select(i => i.GetPropertyValue<object>(DisplayMemberPath));
        }

        internal IEnumerable<object> GetKeyValues()
        {
            // Yields keys in the same order as GetDisplayValues, so the two sequences can be
            // paired by index.
            return ItemsSource.Cast<object>().Select(i => i.GetPropertyValue<object>(SelectedValuePath));
        }
    }
}
