/*
 * Builds the smart-tag menu for the combo box designer, assembling a fresh item collection each
 * time the menu is asked for. If the designer has a DataSourceID, the menu starts with the
 * DataTextField and DataValueField property entries; otherwise it starts with an Edit Items
 * command. Edit Columns and the base class's sorted items are added after either one. The property
 * getters read through the designer, while the setters go through TypeDescriptor on the designer's
 * component. The two method entries find EditItems and EditColumns by name, and those forward to
 * the designer's BuildItems and BuildColumns.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI.Design;
using C1.Web.UI.Controls.C1ComboBox;
using SR = C1.Web.UI.Design.Localization.C1Localizer;

namespace C1.Web.UI.Design
{
	public class C1ComboBoxActionList : BaseDesignerActionList
	{
		#region fields

		internal IComponent _component;
		private readonly C1ComboBoxDesigner _designer;

		#endregion
		#region members

		protected bool IsDataBound
		{
			get
			{
				// A null or empty DataSourceID both count as unbound, so the menu then shows Edit
				// Items instead of the field pickers.
				return !string.IsNullOrEmpty(_designer.DataSourceID);
			}
		}

		protected virtual DesignerActionItemCollection ActionItems
		{
			get
			{
				DesignerActionItemCollection actionItems = new DesignerActionItemCollection();

				if (IsDataBound)
				{
					CopyActionItemsTo(DataBindingActionItems, actionItems);
				}
				else
				{
					// The member name "EditItems" must match the method below exactly, because the
					// entry finds the method by this string. The final true also lists the entry
					// as a designer verb.
					actionItems.Add(new DesignerActionMethodItem(this, "EditItems", SR.GetString("C1ComboBox.SmartTag.EditItems"), string.Empty, SR.GetString("C1ComboBox.SmartTag.EditItemsDescription"), true));
				}

				actionItems.Add(new DesignerActionMethodItem(this, "EditColumns", SR.GetString("C1ComboBox.SmartTag.EditColumns"), string.Empty, SR.GetString("C1ComboBox.SmartTag.EditColumnsDescription"), true));
				// This calls the base implementation on purpose. Calling this class's override
				// here would come back into ActionItems and recurse without end.
				CopyActionItemsTo(base.GetSortedActionItems(), actionItems);
				return actionItems;
			}
		}

		protected virtual DesignerActionItemCollection DataBindingActionItems
		{
			get
			{
				DesignerActionItemCollection items = new DesignerActionItemCollection();

				items.Add(new DesignerActionPropertyItem("DataTextField", SR.GetString("C1ComboBox.SmartTag.DataTextField"), "Data", SR.GetString("C1ComboBox.SmartTag.DataTextFieldDescription")));
				items.Add(new DesignerActionPropertyItem("DataValueField", SR.GetString("C1ComboBox.SmartTag.DataValueField"), "Data", SR.GetString("C1ComboBox.SmartTag.DataValueFieldDescription")));

				return items;
			}
		}

		/// <summary>
		/// The attached editor type is used when the property is edited from the property grid or
		/// the smart tag.
		/// </summary>
		[Editor(typeof(DataFieldEditor), typeof(UITypeEditor))]
		public string DataTextField
		{
			get
			{
				return _designer.DataTextField;
			}
			set
			{
				SetPropertyValue("DataTextField", value);
			}
		}
		[Editor(typeof(DataFieldEditor), typeof(UITypeEditor))]
		public string DataValueField
		{
			get
			{
				return _designer.DataValueField;
			}
			set
			{
				SetPropertyValue("DataValueField", value);
			}
		}
		#endregion
		#region logic

		public C1ComboBoxActionList(C1ComboBoxDesigner designer, IComponent component) : base(designer)
		{
			this._component = component;
			this._designer = designer;
		}

		internal void EditItems()
		{
			_designer.BuildItems();
		}

		internal void EditColumns()
		{
			_designer.BuildColumns();
		}

		/// <summary>
		/// The menu is rebuilt on every request, so a change to DataSourceID shows up the next time
		/// the smart tag opens.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			return ActionItems;
		}

		private static void CopyActionItemsTo(DesignerActionItemCollection sourceCollection, DesignerActionItemCollection targetCollection)
		{
			foreach (DesignerActionItem item in sourceCollection)
			{
				targetCollection.Add(item);
			}
		}
		/// <summary>
		/// The property collection's indexer returns null for an unknown name, so propertyName must
		/// be the name of a public property on the designed component.
		/// </summary>
		protected void SetPropertyValue(string propertyName, string value)
		{
			TypeDescriptor.GetProperties(_designer.Component)[propertyName].SetValue(_designer.Component, value);
		}
		#endregion

	}
}
