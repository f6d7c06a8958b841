/*
 * Edits a split container's panel collection. It creates only C1SplitterPanel items, gives each
 * new panel a numbered localized caption, and lists panels as Name [Text]. SetItems wraps the base
 * write-back in BeginUpdate and EndUpdate on the PanelCollection, so the items are applied as one
 * batch.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.C1SplitContainer.Localization.Strings;

namespace C1.Win.C1SplitContainer.Design
{
    public class PanelCollectionEditor : BaseCollectionEditor
	{
        public PanelCollectionEditor(Type type)
			: base(type)
        {
		}

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(C1SplitterPanel) };
        }

        protected override object CreateInstance(Type itemType)
        {
			object instance = base.CreateInstance(itemType);
			C1SplitterPanel p = (C1SplitterPanel)instance;
			if (p != null && Context != null)
			{
				C1SplitContainer splits = Context.Instance as C1SplitContainer;
				if (splits != null)
				{
					// The number is the current panel count plus one. Adding to a container with 2
					// panels passes 3 to the PanelName format.
					p.Text = string.Format(DesignStrings.PanelName, splits.Panels.Count + 1);
				}
			}
			return instance;
		}

		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				C1SplitterPanel p = (C1SplitterPanel)value;
				return string.Format("{0} [{1}]", p.Name, p.Text);
			}
			return base.GetDisplayText(value);
		}

		#region Overrides (for performance reasons)

		protected override object SetItems(object editValue, object[] value)
		{
			object retValue = null;
			PanelCollection panels = editValue as PanelCollection;
			if (panels == null)
			{
				retValue = base.SetItems(editValue, value);
			}
			else
			{
				// The finally block ensures EndUpdate runs even if the base SetItems throws.
				panels.BeginUpdate();
				try
				{
					retValue = base.SetItems(editValue, value);
				}
				finally
				{
					panels.EndUpdate();
				}
			}
			return retValue;
		}

		#endregion
	}
}
