/*
 * Design-time designer for any ribbon item. It gathers the sited children from the item's Items,
 * MenuItems and OwnerEdit collections as associated components. For items that already expose
 * ShowInQat, it adds property-grid properties bound to this designer: CanBeAddedToQat, which
 * forwards to the item, and ShowInQat and ShowInQatMenu, which edit the owning ribbon's Quick
 * Access Toolbar collections. The designer works only when the item's owner is the ribbon itself.
 */
using System;
using C1.Win.C1Ribbon.Localization;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace C1.Win.C1Ribbon.Design
{
	internal class RibbonItemDesigner : ComponentDesigner
	{
		private RibbonItem _item;

		public override void Initialize(IComponent c)
		{
			// A direct cast, so initializing with a component that is not a RibbonItem throws
			// InvalidCastException.
			_item = (RibbonItem)c;
			base.Initialize (c);
		}

		public override ICollection AssociatedComponents
		{
			get
			{
				ArrayList ret = null;
				RibbonItem item = _item;
                // Font combo boxes and color pickers skip their Items collection, but their
                // MenuItems and OwnerEdit children are still gathered.
                if (!(item is RibbonFontComboBox || item is RibbonColorPicker))
                {
                    // The three collections are scanned in order Items, MenuItems, OwnerEdit. Any
                    // collection may be null, the list is created on the first sited child, and
                    // unsited children are skipped.
                    RibbonItemCollectionBase coll = item.GetItemCollection(ElementKind.Items);
                    if (coll != null)
                    {
                        foreach (RibbonItem component in coll)
                        {
                            if (component.Site != null)
                            {
                                if (ret == null)
                                    ret = new ArrayList();
                                ret.Add(component);
                            }
                        }
                    }
                }
                {
                    RibbonItemCollectionBase coll = item.GetItemCollection(ElementKind.MenuItems);
                    if (coll != null)
                    {
                        foreach (RibbonItem component in coll)
                        {
                            if (component.Site != null)
                            {
                                if (ret == null)
                                    ret = new ArrayList();
                                ret.Add(component);
                            }
                        }
                    }
                }
                {
                    RibbonItemCollectionBase coll = item.GetItemCollection(ElementKind.OwnerEdit);
                    if (coll != null)
                    {
                        foreach (RibbonItem component in coll)
                        {
                            if (component.Site != null)
                            {
                                if (ret == null)
                                    ret = new ArrayList();
                                ret.Add(component);
                            }
                        }
                    }
                }
                // When no child is sited, the base associated components are returned instead of
                // an empty list.
                return ret != null ? ret : base.AssociatedComponents;
			}
		}

		protected override void PostFilterProperties(IDictionary props)
		{
			base.PostFilterProperties (props);
			// The QAT properties are added only for items whose descriptors already include
			// ShowInQat; other items keep their properties unchanged.
			if (props[ "ShowInQat" ] != null)
			{
				// Unlike the two properties below, this one is neither design-only nor hidden from
				// serialization, and its default is true.
				props[ "CanBeAddedToQat" ] = TypeDescriptor.CreateProperty(
					typeof( RibbonItemDesigner ), 
					"CanBeAddedToQat", 
					typeof( bool ),
					CategoryAttribute.Behavior,
					new C1DescriptionAttribute( "RibbonItem.CanBeAddedToQat", "Indicates whether the user can add this RibbonItem to the Quick Access Toolbar at runtime." ),
					DesignOnlyAttribute.No,
					new DefaultValueAttribute( true ) );
				props[ "ShowInQat" ] = TypeDescriptor.CreateProperty(
					typeof( RibbonItemDesigner ), 
					"ShowInQat", 
					typeof( bool ),
					CategoryAttribute.Design,
					new C1DescriptionAttribute( "RibbonItem.ShowInQat", "Gets or sets whether the item should appear in the Quick Access Toolbar." ),
					DesignOnlyAttribute.Yes,
					new DefaultValueAttribute( false ),
					new DesignerSerializationVisibilityAttribute( DesignerSerializationVisibility.Hidden ) );
				// Separators receive ShowInQat but never ShowInQatMenu.
				if (!(_item is RibbonSeparator))
				{
					props[ "ShowInQatMenu" ] = TypeDescriptor.CreateProperty(
						typeof( RibbonItemDesigner ), 
						"ShowInQatMenu", 
						typeof( bool ),
						CategoryAttribute.Design,
						new C1DescriptionAttribute( "RibbonItem.ShowInQatMenu", "Gets or sets whether the item should appear in the \"Customize QAT\" menu." ),
						DesignOnlyAttribute.Yes,
						new DefaultValueAttribute( false ),
						new DesignerSerializationVisibilityAttribute( DesignerSerializationVisibility.Hidden ) );
				}
			}
		}

		public bool CanBeAddedToQat
		{
			get 
			{
				// Reads and writes pass straight through to the item's own CanBeAddedToQat.
				return _item.CanBeAddedToQat; 
			}
			set 
			{
				_item.CanBeAddedToQat = value; 
			}
		}

		public bool ShowInQat
		{
			get
			{
				// The owner must be the C1Ribbon itself; any other owner makes the getter false
				// and the setter a no-op.
				C1Ribbon r = _item.Owner as C1Ribbon;
				return r != null && r.Qat.Items.Contains( _item );
			}
			set
			{
				C1Ribbon r = _item.Owner as C1Ribbon;
				if (r == null) return;
				RibbonQatItemCollection qat = r.Qat.Items;
				int i = qat.IndexOf( _item );
				// Acts only on a change: adding an item already present, or removing one that is
				// absent, does nothing.
				if (value && i < 0)
				{
					qat.Add( _item );
				}
				else if (!value && i >= 0)
				{
                    RibbonItem item = qat[i];

                    // The ribbon is cast to RibbonQatHost to get the tracker, and the entry is
                    // removed from the tracker before its pending work is cancelled, it is taken
                    // out of the collection, and it is disposed.
                    QatTracker sel = ((RibbonQatHost)r).GetQatTracker();
                    if (sel != null)
                    {
                        sel.Remove(item);
                    }
					item.CancelPendingWork();
					qat.RemoveAt( i );
					item.Dispose();
				}
			}
		}

		public bool ShowInQatMenu
		{
			get
			{
				C1Ribbon r = _item.Owner as C1Ribbon;
				return r != null && r.Qat.MenuItems.Contains( _item );
			}
			set
			{
				C1Ribbon r = _item.Owner as C1Ribbon;
				if (r == null) return;
				RibbonQatItemCollection coll = r.Qat.MenuItems;
				int i = coll.IndexOf( _item );
				if (value && i < 0)
				{
					coll.Add( _item );
				}
				else if (!value && i >= 0)
				{
                    // The menu list has no tracker, so only cancellation, removal and disposal
                    // run, in that order.
                    RibbonItem item = coll[i];
					item.CancelPendingWork();
					coll.RemoveAt( i );
					item.Dispose();
				}
			}
		}
	}
}
