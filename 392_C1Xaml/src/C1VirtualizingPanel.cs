using System.Collections.Specialized;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Xaml
{
    /// <summary>
    /// Virtual panel for generic items.
    /// </summary>
    public class C1VirtualizingPanel : Panel
    {
        private C1ItemsControl _control;

        /// <summary>
        /// Initializes a new instance of the C1VirtualizingPanel class.
        /// </summary>
        public C1VirtualizingPanel()
        {
        }

        /// <summary>
        /// Gets a reference to the C1ItemsControl (or a derived type) that owns this C1VirtualizingPanel.
        /// </summary>
        public C1ItemsControl Owner
        {
            get
            {
                // The owner is resolved once and cached. Later calls return the same control even
                // if the panel moves to another owner.
                if (_control == null)
                {
                    _control = C1ItemsControl.GetItemsOwner(this);
                } // associate the ItemsControl with the panel.
                return _control;
            }
        }

        /// <summary>
        /// Gets the C1ItemContainerGenerator for the C1ItemsControl that owns this virtualizing
        ///     panel.
        /// </summary>
        public C1ItemContainerGenerator ItemContainerGenerator
        {
            get
            {
                // Returns null while the panel has no owning items control yet.
                if (Owner == null)
                    return null;
                return Owner.ItemContainerGenerator;
            }
        }

        /// <summary>
        /// Derived classes can override this to remove the children from the panel.
        /// </summary>
        protected virtual void OnClearChildren()
        {
        }

        /// <summary>
        /// Derived classes should override this in order to handle container generation.
        /// This method is called from NotifyItemsChanged.
        /// </summary>
        /// <param name="sender">the object that raised this event</param>
        /// <param name="args">The event args</param>
        protected virtual void OnItemsChanged(object sender, C1ItemsChangedEventArgs args)
        {
        }

        /// <summary>
        /// Adds a new UIElement child to the Children UIElementCollection
        /// </summary>
        /// <param name="child">The child of the panel to add UIElementCollection</param>
        protected void AddInternalChild(UIElement child)
        {
            this.Children.Add(child);
        }

        /// <summary>
        /// Removes a range of elements from the Children UIElementCollection
        /// </summary>
        /// <param name="i">index to start</param>
        /// <param name="p">count (ignored)</param>
        protected void RemoveInternalChildRange(int i, int p)
        {
            // Only one child is removed, at index i; p is never read.
            this.Children.RemoveAt(i);
        }

        /// <summary>
        /// Mirrors a collection change into the panel's children and the derived class, then into
        /// the generator. The generator is notified last, so container lookups above still see the
        /// state from before the change.
        /// </summary>
        internal void NotifyItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            DependencyObject container;


            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    this.OnItemsChanged(this, new C1ItemsChangedEventArgs
                    {
                        Action = (int)NotifyCollectionChangedAction.Add,
                        ItemCount = 1,
                        Position = new GeneratorPosition(e.NewStartingIndex, 0)
                    });
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // ItemContainerGenerator is not null-checked here, so a Remove or Replace
                    // before an owner exists throws.
                    container = ItemContainerGenerator.ContainerFromIndex(e.OldStartingIndex);
                    if (container != null && container is UIElement)
                    {
                        this.Children.Remove((UIElement)container);
                    }

                    this.OnItemsChanged(this, new C1ItemsChangedEventArgs
                    {
                        Action = (int)NotifyCollectionChangedAction.Remove,
                        ItemCount = 1,
                        Position = new GeneratorPosition(e.OldStartingIndex, 0)
                    });
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // For Replace the old container is found by the new starting index, because a
                    // replace keeps the item's position.
                    container = ItemContainerGenerator.ContainerFromIndex(e.NewStartingIndex);
                    if (container != null && container is UIElement)
                    {
                        this.Children.Remove((UIElement)container);
                    }

                    this.OnItemsChanged(this, new C1ItemsChangedEventArgs
                    {
                        Action = (int)NotifyCollectionChangedAction.Replace,
                        ItemCount = 1,
                        Position = new GeneratorPosition(e.NewStartingIndex, 0)
                    });
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset clears every child, because the event carries no indices to remove
                    // them one by one.
                    this.Children.Clear();

                    this.OnItemsChanged(this, new C1ItemsChangedEventArgs()
                    {
                        Action = (int)NotifyCollectionChangedAction.Reset,
                    });
                    break;
            }

            // Sync Generator
            if (ItemContainerGenerator != null)
            {
                ItemContainerGenerator.NotifyItemsChanged(e);
            }
        }
    }
}
