/*
 * Supplies the design-time pieces for commands and context menus. CategoryEditor shows a drop-down
 * list of the distinct categories already used by the commands in the edited command's holder.
 * C1ContextMenuDesigner supplies two action lists: its own, with a VisualStyle property and an
 * Edit Menu verb, and a shared command list. It also adds an About verb to the inherited verbs.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Security.Permissions;
using C1.Win.CalviNix.Design.Design;
using C1.Win.CalviNix.Localization.Design.Properties;
using C1.Util;

namespace C1.Win.CalviNix.Design
{
	#region CategoryEditor
    /// <summary>
    /// Offers a drop-down only when there is an instance to edit; without one, the base style is
    /// used.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
	internal class CategoryEditor : UITypeEditor
	{
		/// <summary>
		/// Fetched at the start of EditValue and cleared at its end, so each edit asks the provider
		/// again; OnListBoxClick uses it to close the drop-down on the first click.
		/// </summary>
		private IWindowsFormsEditorService _wfes;

		public CategoryEditor() : base() { }

		public void OnListBoxClick(object sender, EventArgs e)
		{
			_wfes.CloseDropDown();
		}

        [ReflectionPermission(SecurityAction.LinkDemand)]
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if ( context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle(context);
		}

        [ReflectionPermission(SecurityAction.LinkDemand)]
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if ( context == null || context.Instance == null || provider == null ) return null;
			if (_wfes == null)
			{
				_wfes = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
				if ( _wfes == null )
					return null;
			}

			ListBox listBox = new ListBox();
			listBox.Click += new EventHandler(this.OnListBoxClick);
			CalviNix nix = context.Instance as CalviNix;
			if (nix == null)
			{
				// With several components selected, the instance arrives as an object[], and the
				// first element supplies the holder.
				object[] instances = context.Instance as object[];
				if (instances != null && instances.Length > 0)
					nix = instances[0] as CalviNix;
			}
			if (nix == null) return null;
			CalviNixHolder holder = nix.Owner;
			if (holder == null) return null;

			foreach (CalviNix cmd in holder.Commands)
			{
				string category = cmd.Category;
				// Skips null and empty categories and keeps only the first occurrence; for
				// example, "File", "Edit", "File", "" gives the list File, Edit.
				if (category != null && category.Length > 0 && !listBox.Items.Contains(category))
				{
					listBox.Items.Add(category);
				}
			}

			int nIndex = listBox.Items.IndexOf(value);
			// A value not in the list leaves nothing selected.
			if (nIndex >= 0 && nIndex < listBox.Items.Count)
				listBox.SelectedIndex = nIndex;
			_wfes.DropDownControl(listBox);

			object result = listBox.SelectedItem;
			_wfes.CloseDropDown();
			_wfes = null;
			listBox.Dispose();

			// Dismissing the drop-down without picking anything returns the original value
			// unchanged.
			if (result == null)
				return value;
			return result;
		}
	}
	#endregion
	#region C1ContextMenuDesigner
	internal class C1ContextMenuDesigner : CalviNixMenuDesigner
	{
		DesignerActionListCollection _actionLists;
		DesignerVerbCollection _verbs;

		#region Constructor
		public C1ContextMenuDesigner()
			: base()
		{
		}
		#endregion

		#region ActionLists
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// Built on first access and cached; the designer's own list comes first, then the
				// shared command list.
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(new C1ContextMenuActionList(this));

					_actionLists.Add(new CommandDesignerActionList(Component));
				}
				return _actionLists;
			}
		}
		#endregion

		#region Designer Verbs
		public override DesignerVerbCollection Verbs
		{
			get
			{
				if (_verbs == null)
				{
					_verbs = new DesignerVerbCollection();
					// Inherited verbs come first, followed by the About verb.
					_verbs.AddRange(base.Verbs);
					_verbs.Add(new CommandAboutVerb(Component));
				}
				return _verbs;
			}
		}
		#endregion
	}

    internal class C1ContextMenuActionList : DesignerActionList
    {
        #region ** fields
        private C1ContextMenu _menu;
        private C1ContextMenuDesigner _designer;
        #endregion
        public C1ContextMenuActionList(C1ContextMenuDesigner designer)
            : base(designer.Component)
        {
            _menu = (C1ContextMenu)designer.Component;
            _designer = designer;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // The property item binds by name to this class's VisualStyle property; the method
            // item binds by name to EditMenu.
            return new DesignerActionItemCollection
				{
					new DesignerActionPropertyItem("VisualStyle", CommandStrings.Strings.DsgnHolderVisualStyleName, "Appearance",
						CommandStrings.Strings.DsgnHolderVisualStyleDesc),
					new DesignerActionMethodItem(this, "EditMenu", CommandStrings.Strings.DsgnVerbEditMenu, "Verbs", CommandStrings.Strings.DsgnVerbEditMenu, false),
				};
        }

        private object GetProperty(string propertyName)
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(_menu)[propertyName];
            if (pd != null)
                return pd.GetValue(_menu);
            return null;
        }


        private void SetProperty(string propertyName, object value)
        {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(_menu)[propertyName];
            if (pd != null)
                pd.SetValue(_menu, value);
        }

        public void EditMenu()
        {
            BarDesignHelper.EditMenu(_menu);
        }

        // VisualStyle
        public VisualStyle VisualStyle
        {
            get { return (VisualStyle)GetProperty("VisualStyle"); }
            // Written through the property descriptor, and only when the value actually changes.
            set { if (value != this.VisualStyle) SetProperty("VisualStyle", value); }
        }
    }
    #endregion
}
