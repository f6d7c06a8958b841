/*
 * Builds a wrapper that pairs an event descriptor with the delegate currently attached to that
 * event on a component, or returns null when no attached handler can be found.
 */
namespace C1.Win.CalviNix
{
	/// <summary>
	/// <para>Represents a tab control that provides overlaying pages accessible via tabs.</para>
	/// </summary>
	[System.ComponentModel.Designer(typeof(C1.Win.CalviNix.Design.C1DockingTabDesigner))]
	[System.ComponentModel.DesignerCategory("Form")]
	[System.ComponentModel.ToolboxItem(true)]
	[System.Drawing.ToolboxBitmap(typeof(C1.Win.CalviNix.C1DockingTab), "C1DockingTab.png")]
	[System.ComponentModel.LicenseProvider]
	[C1.Win.CalviNix.Localization.C1Description("C1DockingTab", "Represents a tab control that provides overlaying pages accessible via tabs.")]
	public partial class C1DockingTab : System.Windows.Forms.Control, System.ComponentModel.ISupportInitialize, C1.Win.CalviNix.IC1StyledControl, C1.Win.CalviNix.er, C1.Win.CalviNix.he, C1.Win.CalviNix.Docking.Drawing.IDockingTab, C1.Win.CalviNix.Docking.Drawing.ITabScrollButtons, C1.Win.CalviNix.Docking.Drawing.IFontOwner, C1.Win.CalviNix.hv, C1.Win.C1SuperTooltip.ISupportSuperTooltip, C1.Win.C1Themes.Shared.IC1ThemeControl, C1.Win.CalviNix.lg
	{
		
		private partial class mr
		{
			private partial class ms
			{
				/// <summary>
				/// Every lookup stage can come up empty, and any missing piece ends the method with
				/// null instead of an exception, so callers must check the result.
				/// </summary>
				public static mr.ms e(object component, System.ComponentModel.EventDescriptor eventDescriptor)
				{
					System.ComponentModel.EventHandlerList handlers = mr.ms.b(component);
					if (handlers == null)
					{
						return null;
					}
					// The key is derived from the event's name, and without a key the handler list
					// cannot be indexed.
					object key = mr.d(component, eventDescriptor.Name);
					if (key == null)
					{
						return null;
					}
					// EventHandlerList yields null for a key that has no delegate attached, which
					// the next check handles.
					System.Delegate handler = handlers[key];
					if (handler == null)
					{
						return null;
					}
					// Reached only when the list, the key and the delegate are all present.
					return new C1DockingTab.mr.ms(eventDescriptor, handler);
				}
			}
		}
	}
}
