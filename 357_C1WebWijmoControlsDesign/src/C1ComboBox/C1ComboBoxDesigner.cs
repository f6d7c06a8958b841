using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using C1.Web.Wijmo.Controls.Base;
using C1.Web.Wijmo.Controls.C1ComboBox;
using C1.Web.Wijmo.Controls.Design.Localization;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace C1.Web.Wijmo.Controls.Design.C1ComboBox
{
	/// <summary>
	/// Drop-down editor that lists the data fields of the combo box's data source, so that a field
	/// can be picked from the smart tag.
	/// </summary>
	internal class DataFieldEditor : UITypeEditor
	{
        private IServiceProvider _serviceProvider;

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			DataWrapper dataWrap;
            DataFieldConverter converter;
            _serviceProvider = provider;

			dataWrap = new DataWrapper();
            dataWrap.Value = value;
			converter = new DataFieldConverter();

            // The editor is reached only through the smart-tag action list, so the designed
            // component is taken from it. Any other context instance leaves component null, and
            // the TypeDescriptorContext built below then throws as soon as its Site is read.
            C1ComboBoxActionList list = context.Instance as C1ComboBoxActionList;
            IComponent component = null;
            if (list != null)
            {
                component = list._component;
            }
            TypeConverter.StandardValuesCollection dataFields = converter.GetStandardValues(new TypeDescriptorContext(component));
			dataWrap.ListBox = new ListBox();
			dataWrap.ListBox.BorderStyle = BorderStyle.None;

			foreach(object o in dataFields)
			{
				dataWrap.ListBox.Items.Add(o);
			}
			// Preselects the current field. If the value is not in the list, nothing is selected.
			dataWrap.ListBox.SelectedValue = dataWrap.Value;

			dataWrap.EditorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// The handler is attached after SelectedValue is set, so the preselection neither
			// closes the drop-down nor overwrites Value.
			dataWrap.ListBox.SelectedIndexChanged += dataWrap.SelectionChanged;

			// Blocks until SelectionChanged closes the drop-down or the user dismisses it. On
			// dismissal Value keeps the original value.
			dataWrap.EditorService.DropDownControl(dataWrap.ListBox);

			return base.EditValue(context, provider, dataWrap.Value);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Holds the state shared between EditValue and the selection handler while the drop-down
		/// is open.
		/// </summary>
		class DataWrapper
		{
			public object Value;
			public IWindowsFormsEditorService EditorService;
			public ListBox ListBox;

			public void SelectionChanged(object sender, EventArgs e)
			{
				// Text is the selected field name, which becomes the new property value.
				Value = ListBox.Text;
				EditorService.CloseDropDown();
			}
		}
	}

	/// <summary>
	/// Minimal context that exposes a component and its site services to a TypeConverter. It has no
	/// property descriptor, and its change notifications do nothing.
	/// </summary>
	internal class TypeDescriptorContext : ITypeDescriptorContext, IServiceProvider
	{
		private readonly IComponent _component;

		public TypeDescriptorContext(IComponent component)
		{
			_component = component;
		}

		public IContainer Container
		{
			get
			{
				// A component that is not sited has no container, so null is returned rather than
				// throwing.
				ISite site = _component.Site;
				return ((site != null) ? site.Container : null);
			}
		}

		public object Instance
		{
			get
			{
				return _component;
			}
		}

		public PropertyDescriptor PropertyDescriptor
		{
			get
			{
				return null;
			}
		}

		public object GetService(Type serviceType)
		{
			return ((_component.Site != null) ? _component.Site.GetService(serviceType) : null);
		}

		public void OnComponentChanged()
		{
		}

		public bool OnComponentChanging()
		{
			// Always allows the change. No change service is consulted.
			return true;
		}
	}

    /// <summary>
    /// The designer class for a <see cref="C1.Web.Wijmo.Controls.C1ComboBox.C1ComboBox"/> control.
    /// </summary>
    [SupportsPreviewControl(true)]
    public class C1ComboBoxDesigner : C1DataBoundControlDesigner
    {
        #region Nested delegates/types

        /// <summary>
        /// Runs an editor dialog and returns true only when the user accepted the changes.
        /// </summary>
        internal delegate bool EditMethod();

        #endregion

        #region Fileds

        private C1.Web.Wijmo.Controls.C1ComboBox.C1ComboBox _control;
        private TemplateGroupCollection _templateGroups;
        
        #endregion

        #region C1ComboBox properties

        /// <summary>
        /// This property describes a column which should be displayed in a text box
        /// portion of a C1ComboBox.
        /// </summary>
        public string DataTextField
        {
            get
            {
                return _control.DataTextField;
            }
            set
            {
                _control.DataTextField = value;
            }
        }

        /// <summary>
        /// This property describes a column which will be looked for when choosing
        /// an item.
        /// </summary>
        /// <remarks>
        /// DataValueField isn't be used if the DataTextField property is not defined.
        /// </remarks>
        public string DataValueField
        {
            get
            {
                return _control.DataValueField;
            }
            set
            {
                _control.DataValueField = value;
            }
        }

        #endregion

        /// <summary>
        /// Indicates whether the control use the preview mode.
        /// </summary>
        protected override bool UsePreviewControl
        {
            get
            {
                return true;
            }
        }

        #region Designer actions

        /// <summary>
        /// Standard designer property. Querying for this property tells
        /// VS about your smart tag.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                DesignerActionListCollection lists = new DesignerActionListCollection();
                lists.AddRange(base.ActionLists);
                lists.Add(new C1ComboBoxActionList(this, this.Component));
                return lists;
            }
        }

        #endregion

        #region Template related code

        /// <summary>
        /// Gets the template groups as specified in the overridden designer
        /// class.
        /// </summary>
        public override TemplateGroupCollection TemplateGroups
        {
            get
            {
                // The items template group is appended to the base groups. Because _templateGroups
                // is rebuilt on every read, repeated reads do not carry over entries from earlier
                // calls.
                TemplateGroupCollection groups = base.TemplateGroups;

                _templateGroups = new TemplateGroupCollection();
                AddCommonTemplateGroup(_templateGroups, "ItemsTemplate", "Items");

                groups.AddRange(_templateGroups);
                return groups;
            }
        }
        
        /// <summary>
        /// Adds items or headers template groups.
        /// </summary>
        /// <param name="templateGroups"></param>
        /// <param name="templateName">Template name.</param>
		/// <param name="templatePrefix"> Template Prefix.</param>
        protected virtual void AddCommonTemplateGroup(TemplateGroupCollection templateGroups, string templateName, string templatePrefix)
        {
            // Each group holds one definition bound to the component property "{prefix}Template".
            // For example, the prefix "Items" targets ItemsTemplate.
            TemplateGroup group = new TemplateGroup(templateName);
            // Self template.
            TemplateDefinition definition = new TemplateDefinition(this, templateName,
                this.Component, string.Format("{0}Template", templatePrefix));
            definition.SupportsDataBinding = true;

            group.AddTemplateDefinition(definition);
            templateGroups.Add(group);
        }

        #endregion

        /// <summary>
        /// Called by the designer host to initialize the designer.
        /// </summary>
        /// <remarks>
        /// This method is called before the Load event is fired and exists primarily
        /// to attach the designer to a control.
        /// </remarks>
        /// <param name="component">The control being designed</param>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // Every C1ComboBox property accessor and editor in this designer relies on this cast
            // succeeding.
            _control = (C1.Web.Wijmo.Controls.C1ComboBox.C1ComboBox)component;

            // Use Template Editing
            SetViewFlags(ViewFlags.TemplateEditing, true);
        }

        /// <summary>
        /// Invokes the ItemsCollectionEditor.
        /// </summary>
        internal void BuildItems()
        {
            InvokeItemsCollectionEditor(new EditMethod(EditItems));
        }

        /// <summary>
        /// Runs an editor inside one undoable designer transaction, wrapped in changing and changed
        /// notifications so that undo and serialization see the edit. It returns false if the edit
        /// is canceled or a checkout is canceled.
        /// </summary>
        internal bool InvokeItemsCollectionEditor(EditMethod m)
        {
            // Component.Site is dereferenced directly, so the component must be sited here.
            using (DesignerTransaction transaction = ((IDesignerHost)Component.Site.GetService(typeof(IDesignerHost))).CreateTransaction(C1Localizer.GetString("C1ComboBox.ItemsCollectionEditor")))
            {
                IComponentChangeService changeService = (IComponentChangeService)Component.Site.GetService(typeof(IComponentChangeService));
                if (changeService != null)
                {
                    try
                    {
                        changeService.OnComponentChanging(Component, null);
                    }
                    catch (CheckoutException exception)
                    {
                        // A canceled source-control checkout aborts quietly. Any other checkout
                        // failure is rethrown.
                        if (exception == CheckoutException.Canceled)
                        {
                            return false;
                        }
                        throw exception;
                    }
                }
                // A rejected dialog cancels the transaction, which discards the changes as one
                // unit, and OnComponentChanged is never raised.
                if (!m())
                {
                    transaction.Cancel();
                    return false;
                }
                if (changeService != null)
                {
                    changeService.OnComponentChanged(this.Component, null, null, null);
                }
                transaction.Commit();
            }
            return true;
        }

        private bool EditItems()
        {
            C1ComboBoxDesignerForm editor = new C1ComboBoxDesignerForm(_control);
            return editor.ShowDialog() == DialogResult.OK;
        }

        /// <summary>
        /// Extended version of the GetDesignTimeHtml method that catches
        /// exceptions and displays the exception message as HTML.
        /// </summary>
        /// <returns></returns>
        public override string GetDesignTimeHtml()
        {
            // Mobile mode is checked before the base rendering runs, and a fixed placeholder is
            // shown instead.
            if (this._control.WijmoControlMode == WijmoControlMode.Mobile)
            {
                return string.Format(@"<span style=""color:white;background-color:gray;"">{0}</span>", "Design time is not supported in mobile mode.");
            }

            try
            {
                return base.GetDesignTimeHtml();
            }
            catch (Exception ex)
            {
                // Rendering failures appear as error HTML on the design surface instead of
                // propagating to the designer host.
                return GetErrorDesignTimeHtml(ex);
            }
        }

        private bool EditColumns()
        {
            C1ComboBoxColumnsForm editor = new C1ComboBoxColumnsForm(_control);
            return editor.ShowDialog() == DialogResult.OK;
        }

        /// <summary>
        /// Invokes the ColumnsEditor to build the C1ComboBox columns.
        /// </summary>
        internal void BuildColumns()
        {
            // Columns share the same transactional path as items, and only the dialog differs.
            InvokeItemsCollectionEditor(new EditMethod(EditColumns));
        }
    }
}
