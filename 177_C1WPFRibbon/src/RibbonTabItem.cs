using C1.CodeGeneration;
using C1.WPF.Core;
using C1.WPF.TabControl;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.WPF.Ribbon
{
    /// <summary>
    /// Represents the ribbon tab item which contains a named <see cref="RibbonGroup"/> collection.
    /// </summary>
    [C1ControlAttribute(SetDefaultStyleKey = false)]
    [System.Windows.Markup.ContentProperty("Groups")]
    public class RibbonTabItem : C1TabItem
    {
        [C1DependencyProperty]
        private ObservableCollection<RibbonGroup> _groups;

        #region public
        /// <summary>
        /// Gets a value indicating whether this <see cref="RibbonTabItem"/> control is a first tab in TabControl.
        /// </summary>
        public C1TabItemShape TabShape
        {
            get
            {
                return base.TabShape;
            }
            internal set
            {
                base.TabShape = value;
            }
        }
        #endregion //public

        #region internal
        private void Groups_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The panel is created in InitializeModel, so this cast only yields null if Content
            // has since been replaced.
            var content = Content as RibbonPanel;
            //clear existing children
            content.Children.Clear();
            //clear old bindings
            List<object> groupsToRemove = new List<object>();
            foreach (var child in content.Children)
            {
                if (Groups.Contains<object>(child) == false)
                {
                    groupsToRemove.Add(child);
                }
            }
            foreach (var child in groupsToRemove)
            {
                content.Children.Remove(child as UIElement);
            }
            //add new children
            C1Ribbon owner = TabControlParent as C1Ribbon;
            // Groups are re-added in collection order, which also sets the shrink order in
            // RibbonPanel. Each group's PopupStyle is bound to the owning ribbon.
            foreach (RibbonGroup g in Groups)
            {
                BindingEx.SetBinding(g, RibbonGroup.PopupStyleProperty, owner, "PopupStyle", BindingMode.Default, null, false);
                if (!content.Children.Contains(g))
                {
                    // A UIElement can have only one logical parent, so a group still held by an
                    // ItemsControl is taken out of it before being added to the panel.
                    var parent = g.Parent as ItemsControl;
                    if (parent != null) parent.Items.Remove(g);
                    content.Children.Add(g);
                }
            }
        }

        #endregion

        #region ControlModel

        /// <summary>
        /// Identifies the <see cref="Groups"/> dependency property.
        /// </summary>
		public static readonly DependencyProperty GroupsProperty =
            DependencyPropertyEx.Register("Groups", (ObservableCollection<RibbonGroup>)null, null, (RibbonTabItem c, ObservableCollection<RibbonGroup> o, ObservableCollection<RibbonGroup> n) =>
            {
                if (o != null) o.CollectionChanged -= c.Groups_CollectionChanged;
                if (n != null)
                {
                    n.CollectionChanged += c.Groups_CollectionChanged;
                    if (c.Content is RibbonPanel)
                        c.Groups_CollectionChanged(n, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }, null, false);

        /// <summary>
        /// Gets or sets a <see cref="RibbonGroup"/> collection of this <see cref="RibbonTabItem"/>.
        /// </summary>
        public ObservableCollection<RibbonGroup> Groups
        {
            get
            {
                return (ObservableCollection<RibbonGroup>)GetValue(GroupsProperty);
            }
            set
            {
                SetValue(GroupsProperty, value);
            }
        }
        #endregion ControlModel

        #region ControlModel
        private bool IsUIInitialized { get; set; }

		public RibbonTabItem()
		{
			Util.Licensing.LicenseHelper.Validate(typeof(RibbonTabItem), this);

            InitializeModel();
		}

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            IsUIInitialized = true;
        }

        /// <summary>	
        /// Releases the unmanaged resources used by the <see cref="RibbonTabItem"/> and optionally releases the managed resources.	
        /// </summary>	
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>	
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing && IsUIInitialized)
                {
                    IsUIInitialized = false;
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeModel()
        {
            // Each tab gets its own Groups collection. The CollectionChanged handler is moved
            // to any collection later assigned to Groups.
            base.SetValue(GroupsProperty, new ObservableCollection<RibbonGroup>());

            // The RibbonPanel becomes the tab content, and Groups_CollectionChanged fills it.
            Content = new RibbonPanel();
        }
        #endregion ControlModel
    }

}
