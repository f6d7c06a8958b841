using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using C1.WPF.Core;

[assembly: CLSCompliantAttribute(true)]
namespace C1.WPF.Docking
{
    /// <summary>
    /// This class is the backbone of the C1DockControl.
    /// A group can only contain tab controls or groups.
    /// 
    /// The group is used to organise the tab controls in
    /// a certain order. Such an order can then be used by the
    /// C1DockControlPanel in order to arrange the tab controls.
    /// So the group doesn't really have any graphical aspects,
    /// it just provides an "order" for the dock control.
    /// </summary>
	public class C1DockGroup : ItemsControl
	{
		/// <summary>
		/// Identifies the <see cref="Dock"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DockProperty
			= DependencyProperty.Register("Dock", typeof(Dock), typeof(C1DockGroup),
			new PropertyMetadata(delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
			{
				// Keeps the splitter orientation in step with the dock side before layout is
				// redone.
				var group = (C1DockGroup)s;
				group.Splitter.Orientation = DockEx.GetOrientation(group.Dock);
				C1DockControl.InvalidatePanels(group);
			})
			);

		/// <summary>
		/// Identifies the <see cref="DockModeProperty"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DockModeProperty
			= DependencyProperty.Register("DockMode", typeof(DockMode), typeof(C1DockGroup),
			new PropertyMetadata(delegate(DependencyObject s, DependencyPropertyChangedEventArgs e)
			{
				var group = (C1DockGroup)s;
				var dockControl = C1DockControl.GetRoot(group);
				if (dockControl != null)
				{
					// Raised only when the group sits under a dock control; without one the change
					// causes no relayout here.
					dockControl.OnDockModeChanged(new ItemDockModeChangedEventArgs { Control = group, OldValue = (DockMode)e.OldValue, NewValue = (DockMode)e.NewValue });
					dockControl.InvalidatePanels();
				}
			})
			);

		/// <summary>
		/// Identifies the <see cref="DockWidthProperty"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DockWidthProperty
			= DependencyProperty.Register("DockWidth", typeof(double), typeof(C1DockGroup),
			new PropertyMetadata(400.0));

		/// <summary>
		/// Identifies the <see cref="DockHeightProperty"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DockHeightProperty
			= DependencyProperty.Register("DockHeight", typeof(double), typeof(C1DockGroup),
			new PropertyMetadata(300.0));

        /// <summary>
        /// Each group lays out its children through its own C1DockControlPanel.
        /// </summary>
        internal DockAdapter<C1DockControlPanel> Adapter;
        internal C1DockSplitter Splitter = new C1DockSplitter { Orientation = Orientation.Horizontal };

        /// <summary>
		/// Initializes new instance of the <see cref="C1DockGroup"/> class.
		/// </summary>
		public C1DockGroup()
		{
            Adapter = new DockAdapter<C1DockControlPanel>(new C1DockControlPanel { Control = this }, this);
		}

		/// <summary>
		/// Gets or sets the side of the group that the tool tab control is docked
		/// with respect to the other side (tab controls or groups).
		/// </summary>
		public Dock Dock
		{
			get { return (Dock)GetValue(DockProperty); }
			set { SetValue(DockProperty, value); }
		}

		/// <summary>
		/// Gets or sets the width of its tab controls.
		/// </summary>
		public double DockWidth
		{
			get { return (double)GetValue(DockWidthProperty); }
			set { SetValue(DockWidthProperty, value); }
		}

		/// <summary>
		/// Gets or sets the height of its tab controls.
		/// </summary>
		public double DockHeight
		{
			get { return (double)GetValue(DockHeightProperty); }
			set { SetValue(DockHeightProperty, value); }
		}

		/// <summary>
		/// Gets or sets the behavior state of a dock in its DockControl.
		/// </summary>
		public DockMode DockMode
		{
			get { return (DockMode)GetValue(DockModeProperty); }
			set { SetValue(DockModeProperty, value); }
		}

		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // Every item is checked on any change, so a single item of another type makes the
            // whole change fail.
            foreach (var item in Items)
            {
                if (item is C1DockGroup || item is C1DockTabControl)
				{
				}
                else
                {
                    throw new ArgumentException("Invalid child");
				}
            }

			// A removed tab control is detached from its presenter so the presenter no longer
			// holds it as content.
			if (e.OldItems != null)
			{
				foreach (var item in e.OldItems)
				{
					if (item is C1DockTabControl)
						(item as C1DockTabControl).Adapter.Presenter.Content = null;
				}
			}
            C1DockControl.InvalidatePanels(this);
        }
    }
}
