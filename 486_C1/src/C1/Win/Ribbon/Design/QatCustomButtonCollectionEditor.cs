/*
 * Customizes the designer collection editor for the Quick Access Toolbar's custom buttons. New
 * entries are created as RibbonButton objects and initialized with no owning collection. List
 * entries get a readable label, and the dialog gets a localized caption. Committing the list,
 * sizing the dialog and the grid menu come from RibbonBaseCollectionEditor.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;

#pragma warning disable 1591

namespace C1.Win.Ribbon.Design
{
	#region QatCustomButtonCollectionEditor
	internal class QatCustomButtonCollectionEditor : RibbonBaseCollectionEditor
	{
		public QatCustomButtonCollectionEditor(Type type)
			: base(type)
		{
		}

		protected override object CreateInstance(Type itemType)
		{
		  // The cast throws for any item type that is not a RibbonButton; a null result is
		  // returned uninitialized.
		  RibbonButton instance = (RibbonButton)base.CreateInstance(itemType);

			instance?.InitializeNew(null);

			return instance;
		}

		protected override string GetDisplayText(object value)
		{
			RibbonItem item = value as RibbonItem;
			if (item != null)
			{
				string text = item.GetCollectionEditorDisplayText();

				// When the item supplies no text of its own, the label is cut from the runtime
				// type's full name, starting seven characters past its last dot, and is shown as
				// "Name [rest]" when the item has a Name.
				if (String.IsNullOrEmpty(text))
				{
					text = item.GetType().ToString();
					text = text.Substring(text.LastIndexOf('.') + 7);

					if (!String.IsNullOrEmpty(item.Name))
						text = String.Format("{0} [{1}]", item.Name, text);
				}
				return text;
			}

			return base.GetDisplayText(value);
		}

		protected override CollectionForm CreateCollectionForm()
		{
			var form = base.CreateCollectionForm();
			form.Text = Localization.DesignStrings.MiscStrings.QatMenuCustomButtonsCE;
			return form;
		}
	}
	#endregion
}
