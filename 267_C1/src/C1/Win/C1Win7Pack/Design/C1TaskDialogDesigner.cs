/*
 * Provides design-time support for a C1TaskDialog: a smart-tag panel that exposes some of the
 * dialog's properties and commands, plus the designer itself serving as service provider,
 * type-descriptor context and Windows Forms editor service. That last role lets the collection
 * editors open straight from the panel, outside a property grid. The panel's setters write through
 * TypeDescriptor property descriptors rather than assigning the property directly. Before it opens
 * a collection editor, each edit command stores the edited property's descriptor in a shared
 * field. The context members then report that descriptor to the change service.
 */
using System;
using System.ComponentModel.Design;
using C1.Win.C1Win7Pack.Design;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1Win7Pack.Localization;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace C1.Win.C1Win7Pack.Design
{
	internal class C1TaskDialogDesigner : ComponentDesigner, IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
	{
		#region fields

		/// <summary>
		/// The component being designed, set in Initialize; the action list, the commands and every
		/// interface member dereference it, so it must be set before any of them run.
		/// </summary>
		private C1TaskDialog _taskDialog;
		/// <summary>
		/// Built lazily on the first ActionLists read and reused afterwards.
		/// </summary>
		private DesignerActionListCollection _actions;
		/// <summary>
		/// Descriptor of the collection property most recently opened in an editor; it is exposed
		/// as the context's PropertyDescriptor and passed to the change service, and it keeps its
		/// value after the editor closes.
		/// </summary>
		private PropertyDescriptor _pd;

		#endregion

		#region methods

		/// <summary>
		/// The cast comes before base.Initialize and throws InvalidCastException for any component
		/// that is not a C1TaskDialog.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			_taskDialog = (C1TaskDialog)component;

			base.Initialize(component);
		}

		#endregion

		#region properties

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// Only the first read allocates; later reads return the same collection holding
				// the single TaskDialogActionList.
				if (_actions == null)
				{
					_actions = new DesignerActionListCollection();
					_actions.Add(new TaskDialogActionList(this));
				}
				return _actions;
			}
		}

		#endregion

		/// <summary>
		/// Smart-tag list whose property items are bound by name to the public properties declared
		/// here, and whose method items are bound by name to the public methods here; each method
		/// forwards to a private designer method.
		/// </summary>
		internal class TaskDialogActionList : DesignerActionList
		{
			private C1TaskDialogDesigner _designer;
			private C1TaskDialog _taskDialog;

			public TaskDialogActionList(C1TaskDialogDesigner owner)
				: base(owner.Component)
			{
				_designer = owner;
				_taskDialog = owner.Component as C1TaskDialog;
			}

			internal C1TaskDialog TaskDialog
			{
				get
				{
					return _taskDialog;
				}
			}

			/// <summary>
			/// Items appear in array order, grouped under the "Action", "Settings" and
			/// "Information" categories; the true argument also publishes ShowDialog and the two
			/// edit commands as designer verbs, while ShowAboutBox is panel-only.
			/// </summary>
			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection items = new DesignerActionItemCollection();
				foreach (DesignerActionItem item in new DesignerActionItem[]
				{
					new DesignerActionMethodItem(this, nameof(ShowDialog), DesignStrings.Action.ShowDialog, "Action", true),
					new DesignerActionPropertyItem("WindowTitle", DesignStrings.Action.WindowTitle, "Settings"),
					new DesignerActionPropertyItem("MainCommonIcon", DesignStrings.Action.MainIcon, "Settings"),
					new DesignerActionPropertyItem("MainInstruction", DesignStrings.Action.MainInstruction, "Settings"),
					new DesignerActionPropertyItem("Content", DesignStrings.Action.Content, "Settings"),
					new DesignerActionMethodItem(this, "EditCustomButtons", DesignStrings.Action.EditCustomButtons, "Settings", true),
					new DesignerActionPropertyItem("UseCommandLinks", DesignStrings.Action.UseCommandLinks, "Settings"),
					new DesignerActionPropertyItem("CommonButtons", DesignStrings.Action.CommonButtons, "Settings"),
					new DesignerActionMethodItem(this, "EditRadioButtons", DesignStrings.Action.EditRadioButtons, "Settings", true),
					new DesignerActionPropertyItem("CheckBoxText", DesignStrings.Action.CheckBoxText, "Settings"),
					new DesignerActionPropertyItem("FooterCommonIcon", DesignStrings.Action.FooterIcon, "Settings"),
					new DesignerActionPropertyItem("FooterText", DesignStrings.Action.FooterText, "Settings"),

                    new DesignerActionMethodItem(this, nameof(ShowAboutBox), DesignStrings.Action.AboutC1TaskDialog, "Information")
				})
					items.Add(item);
				return items;
			}

			/// <summary>
			/// The nested class can reach the designer's private members, so the panel command
			/// simply forwards.
			/// </summary>
			public void ShowDialog()
			{
				_designer.ShowDialog();
			}

			#region general properties

			public string WindowTitle
			{
				get
				{
					return _taskDialog.WindowTitle;
				}
				set
				{
					// Find with ignoreCase false needs the exact property name; if no descriptor
					// is found the value is silently dropped, and setting through the descriptor
					// rather than the property keeps the change visible to the designer.
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_taskDialog).Find("WindowTitle", false);
					if (pd != null)
					{
						pd.SetValue(_taskDialog, value);
					}
				}
			}

			public TaskDialogCommonIcon MainCommonIcon
			{
				get
				{
					return _taskDialog.MainCommonIcon;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_taskDialog).Find("MainCommonIcon", false);
					if (pd != null)
					{
						pd.SetValue(_taskDialog, value);
					}
				}
			}

			/// <summary>
			/// This attribute only affects how the smart-tag panel edits the value; the same editor
			/// attribute is repeated on Content and FooterText.
			/// </summary>
			[Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
			public string MainInstruction
			{
				get
				{
					return _taskDialog.MainInstruction;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_taskDialog).Find("MainInstruction", false);
					if (pd != null)
					{
						pd.SetValue(_taskDialog, value);
					}
				}
			}

			[Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
			public string Content
			{
				get
				{
					return _taskDialog.Content;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_taskDialog).Find("Content", false);
					if (pd != null)
					{
						pd.SetValue(_taskDialog, value);
					}
				}
			}

			public void EditRadioButtons()
			{
				_designer.EditRadioButtons();
			}

			public void EditCustomButtons()
			{
				_designer.EditCustomButtons();
			}

			public bool UseCommandLinks
			{
				get
				{
					return _taskDialog.UseCommandLinks;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_taskDialog).Find("UseCommandLinks", false);
					if (pd != null)
					{
						pd.SetValue(_taskDialog, value);
					}
				}
			}

			[Editor(typeof(FlagsUITypeEditor), typeof(UITypeEditor))]
			public TaskDialogCommonButtons CommonButtons
			{
				get
				{
					return _taskDialog.CommonButtons;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_taskDialog).Find("CommonButtons", false);
					if (pd != null)
					{
						pd.SetValue(_taskDialog, value);
					}
				}
			}

			public string CheckBoxText
			{
				get
				{
					return _taskDialog.CheckBoxText;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_taskDialog).Find("CheckBoxText", false);
					if (pd != null)
					{
						pd.SetValue(_taskDialog, value);
					}
				}
			}

			public TaskDialogCommonIcon FooterCommonIcon
			{
				get
				{
					return _taskDialog.FooterCommonIcon;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_taskDialog).Find("FooterCommonIcon", false);
					if (pd != null)
					{
						pd.SetValue(_taskDialog, value);
					}
				}
			}

			[Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
			public string FooterText
			{
				get
				{
					return _taskDialog.FooterText;
				}
				set
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(_taskDialog).Find("FooterText", false);
					if (pd != null)
					{
						pd.SetValue(_taskDialog, value);
					}
				}
			}

			#endregion

			public void ShowAboutBox()
			{
				_designer.ShowAboutBox();
			}
		}

		#region Helpers

		/// <summary>
		/// The panel is hidden first; on an unsupported platform an information box is shown
		/// instead of the dialog, and otherwise the live component is shown with Show(false).
		/// </summary>
		private void ShowDialog()
		{
			this.HideUI();
			if (!C1TaskDialog.IsPlatformSupported)
			{
				MessageBox.Show(DesignStrings.Misc.RequiredVistaOrNewer, "C1TaskDialog", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
		    _taskDialog.Show(false);
		}

		/// <summary>
		/// _pd must be set before EditValue, because the editor receives this designer as its
		/// context and reads PropertyDescriptor and calls OnComponentChanging during the edit; the
		/// collection object itself is passed, so items are edited in place.
		/// </summary>
		private void EditRadioButtons()
		{
			this.HideUI();
			_pd = TypeDescriptor.GetProperties(_taskDialog).Find("RadioButtons", false);
			if (_pd != null)
			{
				CollectionEditor ce = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				ce.EditValue(this, this, _taskDialog.RadioButtons);
			}
		}

		private void EditCustomButtons()
		{
			this.HideUI();
			_pd = TypeDescriptor.GetProperties(_taskDialog).Find("CustomButtons", false);
			if (_pd != null)
			{
				CollectionEditor ce = _pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor;
				ce.EditValue(this, this, _taskDialog.CustomButtons);
			}
		}

		private void ShowAboutBox()
		{
			this.HideUI();
			_taskDialog.ShowAboutBox();
		}

		/// <summary>
		/// Closes the smart-tag panel for this component so the panel does not stay open behind a
		/// modal window; it does nothing when the host offers no DesignerActionUIService.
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
		/// Reports through the host's IUIService; without that service the exception is silently
		/// dropped.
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
		/// Requests for the editor service are answered with this designer, so a collection
		/// editor's form is shown through ShowDialog below; everything else goes to the component's
		/// site, and an unsited component gets null.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}
			ISite site = _taskDialog.Site;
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
				ISite site = _taskDialog.Site;
				if (site == null)
				{
					return null;
				}
				return site.Container; 
			}
		}

		/// <summary>
		/// Always the task dialog itself, so editor change notifications name the dialog as the
		/// changed component.
		/// </summary>
		object ITypeDescriptorContext.Instance
		{
			get { return _taskDialog; }
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get { return _pd; }
		}

		/// <summary>
		/// Returns true only when a change service exists and accepts the change; an
		/// InvalidOperationException from it is shown to the user and turned into false, telling
		/// the editor the change may not proceed.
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
					ccs.OnComponentChanging(_taskDialog, _pd);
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
				// Old and new values are passed as null; only the component and the edited
				// property are reported.
				ccs.OnComponentChanged(_taskDialog, _pd, null, null);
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
		/// Shown modally without an owner window; the dialog's result is returned unchanged to the
		/// editor.
		/// </summary>
		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			return dialog.ShowDialog();
		}

		#endregion
	}
}
