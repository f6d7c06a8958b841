/*
 * Supplies a modal design-time editor for a quick-access toolbar's item list. EditValue opens
 * QatItemsEditorForm on the RibbonQat being edited. When the user clicks OK, it replaces the
 * toolbar's items with the dialog's list and then refreshes item visibility and ribbon state.
 */
namespace C1.Win.Ribbon.Design
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Security.Permissions;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	#region QatItemsUITypeEditor

	internal class QatItemsUITypeEditor : UITypeEditor
	{
		public QatItemsUITypeEditor()
		 : base()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		[PermissionSet(SecurityAction.Demand,
				Name = "FullTrust")]
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}

		[PermissionSet(SecurityAction.Demand,
				Name = "FullTrust")]
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// If there is no context or provider, or the edited instance is not a RibbonQat, the
			// value is handed back unchanged and no dialog appears.
			if (context == null || provider == null)
				return value;

			RibbonQat qat = context.Instance as RibbonQat;
			if (qat == null)
				return value;

			QatItemsEditorForm dlg = new QatItemsEditorForm(qat, false);

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				ArrayList items = dlg.QatList;

				// dispose all old not deleted items.
				qat.Items.ClearAndDisposeItemsDirect();

				// Only entries that are a RibbonItem or a RibbonGroup are added; any other type in
				// the dialog's list is skipped silently.
				for (int i = 0; i < items.Count; i++)
				{
					RibbonItem item = items[i] as RibbonItem;
					if (item != null)
					{
						qat.Items.Add(item);
					}
					else
					{
						RibbonGroup g = items[i] as RibbonGroup;
						if (g != null)
							qat.Items.Add(g);
					}
				}

				// UpdateState runs only when UpdateQatItemsVisibility reports a change, but glyphs
				// are reset after every accepted edit.
				if (qat.UpdateQatItemsVisibility(false))
					qat.Ribbon.UpdateState(true);

				qat.Ribbon.ResetGlyphs();
			}
			dlg.Dispose();

			// The same value object is returned, because the edit takes effect by changing
			// qat.Items in place.
			return value;
		}
	}

	#endregion QatItemsUITypeEditor
}
