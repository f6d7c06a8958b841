// Written from its callers: the interface of the ribbon's and the status bar's designers, through which the
// collection editors and item designers reach the design surface, stood in no part. Its members are those the
// status bar's and the ribbon's designers implement (486_C1).
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.Ribbon.Design
{
	internal interface IRibbonClientDesigner
	{
		bool Initialized { get; }
		bool UndoInProgress { get; }
		IComponentChangeService ChangeService { get; }
		IDesignerHost DesignerHost { get; }
		ISelectionService SelectionService { get; }
		bool Changing(Component component, PropertyDescriptor pd);
		void Changed(Component component, PropertyDescriptor pd);
		void ResetGlyphsIfNotHovered();
		void DeselectQatItem(object item);
		void SelectComponent(Component component);
		void SmartClear(RibbonGroup group);
		void SmartClear(RibbonTab tab);
		void SmartClear(RibbonContextualTabGroup tabGroup);
		void ClearFloatieOwners();
		void RemoveFloatieOwner(object element);
		void AddQatFloatieOwner(RibbonQat qat);
		void AddConfigToolBarFloatieOwner(RibbonConfigToolBar configToolBar);
		void AddTopToolBarFloatieOwner(RibbonTopToolBar topToolBar);
		void AddBottomToolBarFloatieOwner(RibbonBottomToolBar bottomToolBar);
		void AddAppMenuFloatieOwner(RibbonApplicationMenu appMenu);
		void AddStatusBarPaneFloatieOwner(bool isRightPane);
		void AddTabGroupFloatieOwner(RibbonContextualTabGroup tabGroup);
		void AddTabFloatieOwner(RibbonTab tab);
		void AddGroupFloatieOwner(RibbonGroup group);
		void AddItemFloatieOwner(RibbonItem item);
	}
}
