/*
 * Provides the design-time floating toolbar for a ribbon toggle group. It shows only while the
 * designer's toolbar glyph is tied to this undisposed group and the cursor is over that glyph, and
 * it is placed below the group's handle. The actions menu gains an entry that adds a toggle
 * button, and a button on the toolbar opens the misc settings form. Attach resolves the Items
 * property descriptor that the add action uses for its change notifications.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Design.Floaties;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;

internal class ToggleGroupDesigner : RibbonItemDesigner
{
	private RibbonToggleGroup _component;
	/// <summary>
	/// Remains null until Attach runs.
	/// </summary>
	private PropertyDescriptor pdToggleButtons;
	
	internal ToggleGroupDesigner(RibbonToggleGroup component) : base(component)
	{
		_component = component;
		
		((Element)_component.XRibbonElement).HitTestable = false;
	}
	
	internal override bool CanShowFloatie()
	{
		ToggleGroupGlyph itemsTag = designer.ToolBarGlyph;
		// A null glyph, a disposed group, or a glyph bound to another group keeps the floatie
		// hidden.
		return itemsTag != null
			&& !_component.IsDisposed
			&& itemsTag.CurrentToggleGroup == _component
			&& designer.ContainsOriginalItem(_component)
			&& designer.IsCursorOverGlyph(itemsTag);
	}
	
	internal override Point GetFloatieLocation()
	{
		Rectangle elementRc = designer.GetToggleGroupHandleBounds(_component, false);
		return designer.DesignSurface.PointToScreen(new Point(elementRc.X, elementRc.Y + elementRc.Height));
	}
	
	internal override void CreateFloatie()
	{
		floatie = new PopupFloatie(this);
		floatie.HelpVisibleChanged += new EventHandler(this.OnHelpVisibleChanged);
		BuildMenu(false);
		
		// The separator and the add entry are appended after the menu that BuildMenu creates.
		actionsButton.DropDown.Items.Add(new ToolStripSeparator());
		
		ToolStripMenuItem tsmiAdd = new ToolStripMenuItem();
		tsmiAdd.Image = ImageUtil.RibbonToggleButton;
		tsmiAdd.Click += delegate
		{
			DesignerTransaction tx = designer.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToggleButton);
			RibbonToggleButton tb = new RibbonToggleButton();
			// The new button is initialized with the current Items collection before it is added
			// to that collection.
			tb.InitializeNew(_component.Items);
			
			// If the change is refused, the unused button is disposed and the transaction is
			// cancelled.
			if (!designer.TryNotifyChanging(_component, pdToggleButtons)) { tb.Dispose(); tx.Cancel(); return; }
			_component.Items.Add(tb);
			
			designer.NotifyChanged(_component, pdToggleButtons);
			tx.Commit();
			
			designer.ClearSelection();
		};
		tsmiAdd.Text = DesignStrings.MiscStrings.AddToggleButton;
		actionsButton.DropDown.Items.Add(tsmiAdd);
		
		ToolStripButton btnMisc = new ToolStripButton();
		btnMisc.Image = ImageUtil.FloatieMisc;
		btnMisc.Click += delegate(object sender, EventArgs e)
		{
			designer.DesignerClient.ShowFloatieForm(floatie, sender as ToolStripItem, new FloatieTarget(_component));
		};
		btnMisc.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
		floatie.Items.Add(btnMisc);
	}
	
	internal override void Attach(RibbonDesignSupport support)
	{
		base.Attach(support);
		// Looked up after base.Attach, which the lookup through designer follows.
		pdToggleButtons = designer.FindProperty(_component, "Items");
	}
}
