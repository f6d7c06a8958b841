/*
 * Provides design-time support for a C1TaskbarButton: a smart-tag panel for its app ID, thumbnail
 * settings and jump-list settings, plus collection editors for thumbnail buttons, jump items and
 * jump tasks. Thumbnail and JumpList are sub-objects, so the panel setters wrap the nested
 * descriptor's SetValue in OnComponentChanging/OnComponentChanged calls. Those calls use the
 * button's own Thumbnail or JumpList descriptor, so the host records the change against the
 * button. Each edit command first stores two shared fields: the descriptor of the collection and
 * the sub-object that owns it. The designer, acting as type-descriptor context, reports both, so
 * the editor's change notifications name that sub-object.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using C1.Win.C1Win7Pack.Design;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Win7Pack.Localization;
using System.Drawing.Design;

namespace C1.Win.C1Win7Pack.Design
{
	internal class C1TaskbarButtonDesigner : ComponentDesigner, IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
	{
		#region fields

		/// <summary>
		/// The component being designed, set in Initialize and read by every command, setter and
		/// interface member.
		/// </summary>
		private C1TaskbarButton _taskbarButton;
		/// <summary>
		/// Created on the first ActionLists read and reused afterwards.
		/// </summary>
		private DesignerActionListCollection _actions;
		/// <summary>
		/// Descriptor of the collection last opened in an editor (Items, Tasks or Buttons); it is
		/// read through the context and kept after the editor closes.
		/// </summary>
		private PropertyDescriptor _pd;
		/// <summary>
		/// Sub-object owning the collection in _pd, either the JumpList or the Thumbnail; it stays
		/// null until an edit command has run and is the context's Instance.
		/// </summary>
		private object _instance;

		#endregion

		#region methods

		/// <summary>
		/// The cast throws InvalidCastException for any component that is not a C1TaskbarButton,
		/// before the base designer is initialized.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			_taskbarButton = (C1TaskbarButton)component;

			base.Initialize(component);
		}

		#endregion

		#region properties

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actions == null)
				{
					_actions = new DesignerActionListCollection();
					_actions.Add(new TaskbarManagerActionList(this));
				}
				return _actions;
			}
		}

		#endregion

		/// <summary>
		/// Smart-tag list whose property and method items bind by name to the public members below;
		/// the setters that reach into Thumbnail or JumpList raise change notifications themselves.
		/// </summary>
		internal class TaskbarManagerActionList : DesignerActionList
		{
			private C1TaskbarButtonDesigner _designer;
			private C1TaskbarButton _taskbarButton;

			public TaskbarManagerActionList(C1TaskbarButtonDesigner owner)
				: base(owner.Component)
			{
				_designer = owner;
				_taskbarButton = owner.Component as C1TaskbarButton;
			}

			/// <summary>
			/// Items appear in array order under the "Data", "Thumbnail", "JumpList" and
			/// "Information" categories; the three edit commands are also published as designer
			/// verbs, while the about box is panel-only.
			/// </summary>
			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection items = new DesignerActionItemCollection();
				foreach (DesignerActionItem item in new DesignerActionItem[]
				{
					new DesignerActionPropertyItem("WindowAppID", DesignStrings.Action.WindowAppID, "Data"),

					new DesignerActionPropertyItem("Tooltip", DesignStrings.Action.Tooltip, "Thumbnail"),
					new DesignerActionPropertyItem("ClipControl", DesignStrings.Action.ClipControl, "Thumbnail"),
					new DesignerActionPropertyItem("ImageList", DesignStrings.Action.ImageList, "Thumbnail"),
					new DesignerActionMethodItem(this, "EditThumbButtons", DesignStrings.Action.EditThumbnailButtons, "Thumbnail", true),

					new DesignerActionPropertyItem("KnownCategory", DesignStrings.Action.KnownCategory, "JumpList"),
					new DesignerActionMethodItem(this, "EditJumpItems", DesignStrings.Action.EditJumpItems, "JumpList", true),
					new DesignerActionMethodItem(this, "EditJumpTasks", DesignStrings.Action.EditJumpTasks, "JumpList", true),

                    new DesignerActionMethodItem(this, nameof(ShowAboutBox), DesignStrings.Action.AboutC1TaskbarButton, "Information")
				})
					items.Add(item);
				return items;
			}

			#region Data properties

			public string WindowAppID
			{
				get
				{
					return _taskbarButton.WindowAppID;
				}
				set
				{
					// The string indexer looks the name up case-sensitively; a missing descriptor
					// drops the value silently.
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_taskbarButton)["WindowAppID"];
					if (pd != null)
					{
						pd.SetValue(_taskbarButton, value);
					}
				}
			}

			#endregion

			#region Thumbnail properties

			public string Tooltip
			{
				get
				{
					return _taskbarButton.Thumbnail.Tooltip;
				}
				set
				{
					// The Tooltip belongs to the Thumbnail object, so the change is announced on
					// the button through its Thumbnail descriptor, letting the host record a
					// change to the button; if the change service, either descriptor or permission
					// to change is missing, nothing is set, and a refused OnComponentChanging is
					// shown as an error.
					IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
					PropertyDescriptor pdThumbnail = TypeDescriptor.GetProperties(_taskbarButton)["Thumbnail"];
					PropertyDescriptor pdTooltip = TypeDescriptor.GetProperties(_taskbarButton.Thumbnail)["Tooltip"];
					if (ccs != null && pdThumbnail != null && pdTooltip != null)
					{
						try
						{
							ccs.OnComponentChanging(_taskbarButton, pdThumbnail);
						}
						catch (InvalidOperationException ex)
						{
							_designer.DisplayError(ex);
							return;
						}
						// Set between the changing and changed notifications; changing this order
						// would announce a change that has already happened.
						pdTooltip.SetValue(_taskbarButton.Thumbnail, value);
						ccs.OnComponentChanged(_taskbarButton, pdThumbnail, null, null);
					}
				}
			}

			public Control ClipControl
			{
				get
				{
					return _taskbarButton.Thumbnail.ClipControl;
				}
				set
				{
					// Same notify, set, notify sequence as Tooltip, applied to the thumbnail's
					// ClipControl.
					IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
					PropertyDescriptor pdThumbnail = TypeDescriptor.GetProperties(_taskbarButton)["Thumbnail"];
					PropertyDescriptor pdClipControl = TypeDescriptor.GetProperties(_taskbarButton.Thumbnail)["ClipControl"];
					if (ccs != null && pdThumbnail != null && pdClipControl != null)
					{
						try
						{
							ccs.OnComponentChanging(_taskbarButton, pdThumbnail);
						}
						catch (InvalidOperationException ex)
						{
							_designer.DisplayError(ex);
							return;
						}
						pdClipControl.SetValue(_taskbarButton.Thumbnail, value);
						ccs.OnComponentChanged(_taskbarButton, pdThumbnail, null, null);
					}
				}
			}

			public ImageList ImageList
			{
				get
				{
					return _taskbarButton.Thumbnail.ImageList;
				}
				set
				{
					// Same sequence as Tooltip, applied to the thumbnail's ImageList.
					IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
					PropertyDescriptor pdThumbnail = TypeDescriptor.GetProperties(_taskbarButton)["Thumbnail"];
					PropertyDescriptor pdImageList = TypeDescriptor.GetProperties(_taskbarButton.Thumbnail)["ImageList"];
					if (ccs != null && pdThumbnail != null && pdImageList != null)
					{
						try
						{
							ccs.OnComponentChanging(_taskbarButton, pdThumbnail);
						}
						catch (InvalidOperationException ex)
						{
							_designer.DisplayError(ex);
							return;
						}
						pdImageList.SetValue(_taskbarButton.Thumbnail, value);
						ccs.OnComponentChanged(_taskbarButton, pdThumbnail, null, null);
					}
				}
			}

			public void EditThumbButtons()
			{
				_designer.EditThumbButtons();
			}

			#endregion

			#region JumpList properties

			public JumpListKnownCategory KnownCategory
			{
				get
				{
					return _taskbarButton.JumpList.KnownCategory;
				}
				set
				{
					// Same pattern as the thumbnail setters, but the change is announced through
					// the button's JumpList descriptor because KnownCategory lives on the JumpList
					// object.
					IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
					PropertyDescriptor pdJumpList = TypeDescriptor.GetProperties(_taskbarButton)["JumpList"];
					PropertyDescriptor pdKnownCategory = TypeDescriptor.GetProperties(_taskbarButton.JumpList)["KnownCategory"];
					if (ccs != null && pdJumpList != null && pdKnownCategory != null)
					{
						try
						{
							ccs.OnComponentChanging(_taskbarButton, pdJumpList);
						}
						catch (InvalidOperationException ex)
						{
							_designer.DisplayError(ex);
							return;
						}
						pdKnownCategory.SetValue(_taskbarButton.JumpList, value);
						ccs.OnComponentChanged(_taskbarButton, pdJumpList, null, null);
					}
				}
			}

			public void EditJumpItems()
			{
				_designer.EditJumpItems();
			}

			public void EditJumpTasks()
			{
				_designer.EditJumpTasks();
			}

			#endregion

           		/// <summary>
           		/// Forwards to the designer, which hides the panel before opening the about box.
           		/// </summary>
           		public void ShowAboutBox()
            	{
					_designer.ShowAboutBox();
            	}
        }

		#region Methods for invoke from the outside of designer

		/// <summary>
		/// Both _pd and _instance are set before EditValue so the context reports the JumpList and
		/// its Items descriptor while the editor runs; the live collection is passed and edited in
		/// place.
		/// </summary>
		private void EditJumpItems()
		{
			this.HideUI();
			_pd = TypeDescriptor.GetProperties(_taskbarButton.JumpList).Find("Items", false);
			if (_pd != null)
			{
				_instance = _taskbarButton.JumpList;
				CollectionEditor ce = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				ce.EditValue(this, this, _taskbarButton.JumpList.Items);
			}
		}

		/// <summary>
		/// Same as EditJumpItems, but for the JumpList's Tasks collection.
		/// </summary>
		private void EditJumpTasks()
		{
			this.HideUI();
			_pd = TypeDescriptor.GetProperties(_taskbarButton.JumpList).Find("Tasks", false);
			if (_pd != null)
			{
				_instance = _taskbarButton.JumpList;
				CollectionEditor ce = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				ce.EditValue(this, this, _taskbarButton.JumpList.Tasks);
			}
		}

		/// <summary>
		/// Same setup, with the Thumbnail as the instance and its Buttons collection as the edited
		/// value.
		/// </summary>
		private void EditThumbButtons()
		{
			this.HideUI();
			_pd = TypeDescriptor.GetProperties(_taskbarButton.Thumbnail).Find("Buttons", false);
			if (_pd != null)
			{
				_instance = _taskbarButton.Thumbnail;
				CollectionEditor ce = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				ce.EditValue(this, this, _taskbarButton.Thumbnail.Buttons);
			}
		}

		#endregion
		
		#region Helpers

		private void ShowAboutBox()
		{
			this.HideUI();
			_taskbarButton.ShowAboutBox();
		}

		/// <summary>
		/// Closes this component's smart-tag panel before a modal window opens; it does nothing
		/// without a DesignerActionUIService.
		/// </summary>
		private void HideUI()
		{
			DesignerActionUIService svc = (DesignerActionUIService)this.GetService(typeof(DesignerActionUIService));
			if (svc != null)
			{
				svc.HideUI(this.Component);
			}
		}

		/// <summary>
		/// Shown through the host's IUIService; the exception is silently dropped when that service
		/// is absent.
		/// </summary>
		private void DisplayError(Exception ex)
		{
			IUIService uiService;

			uiService = (IUIService)GetService(typeof(IUIService));
			if (uiService != null)
			{
				uiService.ShowError(ex);
			}
		}

		#endregion

        #region IServiceProvider Members

        /// <summary>
        /// Answers requests for the editor service with this designer, so collection editor forms
        /// are shown through ShowDialog below; other requests go to the button's site, or yield
        /// null when it is unsited.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}
			ISite site = _taskbarButton.Site;
			if (site != null)
			{
				return site.GetService(serviceType);
			}
			return null;
		}

        #endregion

        #region ITypeDescriptorContext Members

        IContainer ITypeDescriptorContext.Container
        {
            get
            {
                ISite site = _taskbarButton.Site;
                if (site == null)
				{
                    return null;
				}
                return site.Container;
            }
        }

        /// <summary>
        /// Unlike the owning button, this reports the sub-object last set by an edit command, so
        /// editors see the JumpList or Thumbnail as the object that owns the edited property.
        /// </summary>
        object ITypeDescriptorContext.Instance
        {
            get { return _instance; }
        }

        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get { return _pd; }
        }

        /// <summary>
        /// Announces the change on _instance with _pd; it returns true only when a change service
        /// accepts it, and a refusal by InvalidOperationException is shown to the user and turned
        /// into false.
        /// </summary>
        bool ITypeDescriptorContext.OnComponentChanging()
        {
            IComponentChangeService ccs;
            bool result = false;

            ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            if (ccs != null)
            {
                try
                {
                    ccs.OnComponentChanging(_instance, _pd);
                    result = true;
                }
                catch (InvalidOperationException ex)
                {
                    DisplayError(ex);
                }
            }
            return result;
        }

        void ITypeDescriptorContext.OnComponentChanged()
        {
            IComponentChangeService ccs;
            ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            if (ccs != null)
            {
                // Reports the same instance and descriptor as OnComponentChanging, passing null
                // for the old and new values.
                ccs.OnComponentChanged(_instance, _pd, null, null);
            }
        }

        #endregion

        #region IWindowsFormsEditorService Members

        /// <summary>
        /// Drop-down requests are ignored; only modal dialogs are supported by this editor service.
        /// </summary>
        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
        }

        /// <summary>
        /// Opens the editor's form modally with no owner window and returns its result unchanged.
        /// </summary>
        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            return dialog.ShowDialog();
        }

        #endregion
    }
}
