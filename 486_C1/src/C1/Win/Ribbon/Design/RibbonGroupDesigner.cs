/*
 * Component designer for RibbonGroup. It reports the group's sited items as associated components.
 * When a group is attached, it adds two design-only, non-serialized boolean properties, ShowInQat
 * and ShowInQatMenu, which are implemented on this designer rather than on the group. Their
 * getters test whether the group is in the ribbon's Qat item list or menu list. Their setters add
 * the group, or detach, remove and dispose its list entry, so toggling them edits the Qat
 * directly.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;

#pragma warning disable 1591

namespace C1.Win.Ribbon.Design
{
	#region RibbonGroupDesigner
	internal class RibbonGroupDesigner : ComponentDesigner
	{
	    private RibbonGroup _group;

        public override void Initialize(System.ComponentModel.IComponent c)
		{
			_group = c as RibbonGroup;
			base.Initialize(c);
		}

		/// <summary>
		/// Collects only items that have a Site; when none has one, it falls back to the base list
		/// instead of returning an empty one.
		/// </summary>
		public override ICollection AssociatedComponents
		{
			get
			{
				ArrayList ac = null;
				foreach (RibbonItem item in _group.Items)
				{
					if (item.Site != null)
					{
						if (ac == null)
							ac = new ArrayList();
						ac.Add(item);
					}
				}
				return (ac == null) ? base.AssociatedComponents : ac;
			}
		}

		protected override void PreFilterProperties(IDictionary props)
		{
			base.PreFilterProperties(props);

			if (_group != null)
			{
				// The property is created against RibbonGroupDesigner's type, so reads and writes
				// go to this designer's ShowInQat; Hidden visibility keeps it out of generated
				// code.
				props["ShowInQat"] = TypeDescriptor.CreateProperty(
					typeof(RibbonGroupDesigner),
					"ShowInQat",
					typeof(bool),
						new Attribute[]
							{
								CategoryAttribute.Design,
								new Localization.C1DescriptionAttribute(
									"RibbonGroup.ShowInQat",
									"Gets or sets whether the group should appear in the Quick Access Toolbar."),
								DesignOnlyAttribute.Yes,
								new DefaultValueAttribute(false),
								new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)
							});
				props["ShowInQatMenu"] = TypeDescriptor.CreateProperty(
					typeof(RibbonGroupDesigner),
					"ShowInQatMenu",
					typeof(bool),
						new Attribute[]
							{
								CategoryAttribute.Design,
								new Localization.C1DescriptionAttribute(
									"RibbonGroup.ShowInQatMenu",
									"Gets or sets whether the group should appear in the \"Customize QAT\" menu."),
								DesignOnlyAttribute.Yes,
								new DefaultValueAttribute(false),
								new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)
							});
			}
		}

		public bool ShowInQat
		{
			// False whenever the group is not on a ribbon.
			get { return _group.Ribbon != null && _group.Ribbon.Qat.Items.Contains(_group); }
			set
			{
				var r = _group.Ribbon;
				if (r != null)
				{
					var lc = r.Qat.Items;
					// The setter does nothing while the group has no ribbon. Adding is skipped
					// when the group is already listed, so no duplicate is added.
					int n = lc.IndexOf(_group);
					if (value)
					{
						if (n < 0)
							lc.Add(_group);
					}
					else
					{
						if (n >= 0)
						{
							// The entry found for the group is deselected when a client designer
							// exists, then detached, removed and disposed, in that order.
							var it = lc[n];
							var dd = ((IRibbonControl)r).ClientDesigner;
							if (dd != null)
								dd.DeselectQatItem(it);

							it.Detach();
							lc.RemoveAt(n);
							it.Dispose();
						}
					}
				}
			}
		}

		public bool ShowInQatMenu
		{
			get { return _group.Ribbon != null && _group.Ribbon.Qat.MenuItems.Contains(_group); }
			set
			{
				var r = _group.Ribbon;
				if (r != null)
				{
					var lc = r.Qat.MenuItems;
					int n = lc.IndexOf(_group);
					if (value)
					{
						if (n < 0)
							lc.Add(_group);
					}
					else
					{
						if (n >= 0)
						{
							// Same removal as ShowInQat, but without the designer deselection
							// step.
							var it = lc[n];
							it.Detach();
							lc.RemoveAt(n);
							it.Dispose();
						}
					}
				}
			}
		}
	}
	#endregion
}
