using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Web.Wijmo.Controls.Design.Localization;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace C1.Web.Wijmo.Controls.Design.C1ComboBox
{
	/// <summary>
	/// Designer action list for the C1ComboBox control.
	/// </summary>
	public class C1ComboBoxActionList : DesignerActionListBase
    {
        #region Fileds

        internal IComponent _component;
        private readonly C1ComboBoxDesigner _designer;
        #endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ComboBoxActionList"/> class.
		/// </summary>      
        public C1ComboBoxActionList(C1ComboBoxDesigner designer, IComponent component)
			: base(designer)
		{
			_designer = designer;
			_component = component;			
		}

		#endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the control is data-bound.
        /// </summary>
        protected bool IsDataBound
        {
            // The control counts as data-bound only when DataSourceID is non-empty. DataSource set
            // in code is not detected here.
            get { return !string.IsNullOrEmpty(_designer.DataSourceID); }
        }
        #endregion

        #region ActionLists

        /// <summary>
        /// Gets the action item collection.
        /// </summary>
        protected virtual DesignerActionItemCollection ActionItems
        {
            get
            {
                // Order in the smart tag: the data field pickers or the Edit Items verb come
                // first, then Edit Columns, then the base items.
                DesignerActionItemCollection items = new DesignerActionItemCollection();
                // Build one designer action item collection from parent and child items
                if (IsDataBound)
                {
                    // Manual item editing is offered only when there is no data source, since
                    // bound items come from the data.
                    CopyActionItemsTo(DataBindingActionItems, items);
                }
                else
                {
                    // Add verbs
                    items.Add(new DesignerActionMethodItem(this, "EditItems", C1Localizer.GetString("C1ComboBox.SmartTag.EditItems"), string.Empty, C1Localizer.GetString("C1ComboBox.SmartTag.EditItemsDescription"), true));
                }

                items.Add(new DesignerActionMethodItem(this, "EditColumns", C1Localizer.GetString("C1ComboBox.SmartTag.EditColumns"), string.Empty, C1Localizer.GetString("C1ComboBox.SmartTag.EditColumnsDescription"), true));

                // Calls base.GetSortedActionItems explicitly, because calling the override here
                // would recurse back into ActionItems.
                CopyActionItemsTo(base.GetSortedActionItems(), items);
                return items;
            }
        }

        /// <summary>
        /// Gets the action item collection.
        /// </summary>
        protected virtual DesignerActionItemCollection DataBindingActionItems
        {
            get
            {
                return new DesignerActionItemCollection()
                       {
					new DesignerActionPropertyItem("DataTextField", C1Localizer.GetString("C1ComboBox.SmartTag.DataTextField"), "Data", C1Localizer.GetString("C1ComboBox.SmartTag.DataTextFieldDescription")),
					new DesignerActionPropertyItem("DataValueField", C1Localizer.GetString("C1ComboBox.SmartTag.DataValueField"), "Data", C1Localizer.GetString("C1ComboBox.SmartTag.DataValueFieldDescription"))
                       };
            }
        }

		#endregion

		#region Action items

		/// <summary>
		/// Gets or sets the DataTextField property.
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
                // Setting the value through the property descriptor, instead of directly on the
                // designer, lets the change be recorded for undo and persisted to markup.
                SetPropertyValue(@"DataTextField", value);
			}
		}

		/// <summary>
		/// Gets or sets the DataValueField property.
		/// </summary>
        [Editor(typeof(DataFieldEditor), typeof(UITypeEditor))]
        public string DataValueField
		{
			get
			{
				return _designer.DataValueField;
			}
			set
			{
                SetPropertyValue(@"DataValueField", value);
			}
		}

		#endregion

        #region Public methods

        /// <summary>
        /// Returns the collection of DesignerAction objects.
        /// </summary>
        /// <returns></returns>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            return ActionItems;
        }

		/// <summary>
		/// Invokes the ItemsCollectionEditor.
		/// </summary>
		internal void EditItems()
		{
			_designer.BuildItems();
		}

		/// <summary>
		/// Invokes the ColumnssCollectionEditor.
		/// </summary>
		internal void EditColumns()
		{
			_designer.BuildColumns();
		}

        #endregion
			
        #region Private methods

        private static void CopyActionItemsTo(DesignerActionItemCollection sourceCollection, DesignerActionItemCollection targetCollection)
        {
            foreach (DesignerActionItem item in sourceCollection)
            {
                targetCollection.Add(item);
            }
        }

        /// <summary>
        /// Sets the property.
        /// </summary>
        protected void SetPropertyValue(string propertyName, string value)
        {
            // Get the property by name.
            PropertyDescriptor prop = TypeDescriptor.GetProperties(_designer.Component)[propertyName];
            // Modify the property.
            prop.SetValue(_designer.Component, value);
        }

        #endregion
    }
}
