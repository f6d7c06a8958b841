/*
 * Design-time designer for a ribbon group. It reports the group's sited items as associated
 * components, so the designer host handles them together with the group. It also adds two
 * design-only Boolean properties to the property grid. These properties read and write the
 * designer's own ShowInQat and ShowInQatMenu, which add the group to, or remove it from, the
 * owning ribbon's Quick Access Toolbar item list and its customize-menu list.
 */
using System;
using C1.Win.C1Ribbon.Localization;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1Ribbon.Design
{
	internal class RibbonGroupDesigner : ComponentDesigner
	{
		private RibbonGroup _group;

		public override void Initialize(IComponent c)
		{
			// A soft cast, so the field is null for a non-group component; only
			// PreFilterProperties guards against that.
			_group = c as RibbonGroup;
			base.Initialize(c);
		}

		public override ICollection AssociatedComponents
		{
			get
			{
				ArrayList ret = null;
				foreach (RibbonItem item in _group.Items)
				{
					if (item.Site != null)
					{
						if (ret == null)
							ret = new ArrayList();
						ret.Add(item);
					}
				}
				// Items without a Site are skipped, and when none are sited the base result is
				// returned instead of an empty list.
				return ret != null ? ret : base.AssociatedComponents;
			}
		}

		protected override void PreFilterProperties(IDictionary props)
		{
			base.PreFilterProperties(props);
			if (_group != null)
			{
				// The descriptor is bound to the designer type, so the grid reads and writes this
				// designer's property rather than the group's. Hidden serialization means no code
				// is generated for it.
				props[ "ShowInQat" ] = TypeDescriptor.CreateProperty(
					  typeof( RibbonGroupDesigner ), 
					  "ShowInQat", 
					  typeof( bool ),
					  CategoryAttribute.Design,
					  new C1DescriptionAttribute( "RibbonGroup.ShowInQat", "Gets or sets whether the group should appear in the Quick Access Toolbar." ),
						DesignOnlyAttribute.Yes,
					  new DefaultValueAttribute( false ),
						new DesignerSerializationVisibilityAttribute( DesignerSerializationVisibility.Hidden ) );
				props[ "ShowInQatMenu" ] = TypeDescriptor.CreateProperty(
					  typeof( RibbonGroupDesigner ), 
					  "ShowInQatMenu", 
					  typeof( bool ),
					  CategoryAttribute.Design,
					  new C1DescriptionAttribute( "RibbonGroup.ShowInQatMenu", "Gets or sets whether the group should appear in the \"Customize QAT\" menu." ),
					  DesignOnlyAttribute.Yes,
					  new DefaultValueAttribute( false ),
					  new DesignerSerializationVisibilityAttribute( DesignerSerializationVisibility.Hidden ) );
			}
		}

		public bool ShowInQat
		{
			get
			{
				C1Ribbon r = _group.Ribbon;
				return r != null && r.Qat.Items.Contains( _group );
			}
			set
			{
				C1Ribbon r = _group.Ribbon;
				// A group with no ribbon ignores the setter, and the getter reports false for it.
				if (r == null) return;
				RibbonQatItemCollection qat = r.Qat.Items;
				int i = qat.IndexOf( _group );
				// The setter acts only on a change of state: adding when the group is present, or
				// removing when it is absent, does nothing.
				if (value && i < 0)
				{
					qat.Add( _group );
				}
				else if (!value && i >= 0)
				{
                    RibbonItem item = qat[i];
                    
                    // Removal order: drop the entry from the QAT tracker, cancel its pending work,
                    // take it out of the collection, then dispose it.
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
				C1Ribbon r = _group.Ribbon;
				return r != null && r.Qat.MenuItems.Contains( _group );
			}
			set
			{
				C1Ribbon r = _group.Ribbon;
				if (r == null) return;
				RibbonQatItemCollection coll = r.Qat.MenuItems;
				int i = coll.IndexOf( _group );
				if (value && i < 0)
				{
					coll.Add( _group );
				}
				else if (!value && i >= 0)
				{
                    RibbonItem item = coll[i];
					// Same removal sequence as ShowInQat, without the tracker step.
					item.CancelPendingWork();
					coll.RemoveAt( i );
					item.Dispose();
				}
			}
		}
	}
}
