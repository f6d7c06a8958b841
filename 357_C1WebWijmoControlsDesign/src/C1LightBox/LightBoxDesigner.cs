using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Web.UI;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Web.Wijmo.Controls.Design.Localization;

using C1.Web.Wijmo.Controls.C1LightBox;

namespace C1.Web.Wijmo.Controls.Design.C1LightBox
{
	/// <summary>
	/// Provides design-time support for the <see cref="C1.Web.Wijmo.Controls.C1LightBox.C1LightBox"/> component.
	/// </summary>
	[System.Web.UI.Design.SupportsPreviewControlAttribute(true)]
	public class C1LightBoxDesigner : C1ControlDesinger
	{
		/// <summary>
		/// The <see cref="C1.Web.Wijmo.Controls.C1LightBox.C1LightBox"/> instance assotiated with this designer.
		/// </summary>
		private C1.Web.Wijmo.Controls.C1LightBox.C1LightBox _lightbox;

        internal DesignerActionUIService _designerActionUISvc = null;
		/// <summary>
		/// Initializes a new instance of the <see cref="C1LightBoxDesigner"/> class.
		/// </summary>
		public C1LightBoxDesigner()
		{
		}

		/// <summary>
		/// Returns the html string to be displayed at design-time.
		/// </summary>
		/// <returns>The html string to be displayed at design-time.</returns>
		public override string GetDesignTimeHtml()
		{
			// Mobile mode gets a fixed gray notice instead of a rendered preview, so the base
			// rendering path is never reached for mobile controls.
			if (_lightbox.WijmoControlMode == WijmoControlMode.Mobile)
				return string.Format("<span style=\"color:white;background-color:gray;\">{0}</span>", "Design time is not supported in mobile mode.");

			return base.GetDesignTimeHtml();
		}

		/// <summary>
		/// Determines whether the control supports resizing.
		/// </summary>
		/// <value>Returns true.</value>
		public override bool AllowResize
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether to use the preview mode of
		/// the change control.
		/// </summary>
		protected override bool UsePreviewControl
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Initializes the designer.
		/// </summary>
		/// <param name="component">The instance of the C1LightBox component that is being designed by this designer.</param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			// The cast assumes the designer is only attached to a lightbox; any other component
			// throws InvalidCastException here.
			this._lightbox = (C1.Web.Wijmo.Controls.C1LightBox.C1LightBox)component;

			// The control requires the reference to Page
			if (_lightbox.Page == null)
			{
				// Rendering needs a Page, so the root designer's page is borrowed when the control
				// has none; if the root component is not a Page the control stays without one.
				if (this.RootDesigner != null)
				{
					System.Web.UI.Page page = this.RootDesigner.Component as System.Web.UI.Page;
					if (page != null)
						_lightbox.Page = page;
				}
			}

            // May be null when the host offers no smart-tag UI service, so callers must check
            // before using it.
            this._designerActionUISvc = 
                GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
		}

		/// <summary>
		/// Shows the control editor form.
		/// </summary>
		/// <param name="control">The control with which the editor form is associated.</param>
		/// <param name="editorForm">The editor form which belongs to the control.</param>
		/// <returns>True or false based on whether the showing operation is successful.</returns>
		public bool ShowControlEditorForm(object control, Form editorForm)
		{
			DialogResult res;

			// A sited control is edited inside a designer transaction so OK can be committed and
			// anything else cancelled; an unsited control just shows the dialog modally with no
			// undo support.
			IServiceProvider provider = ((IComponent)control).Site;
			if (provider != null)
			{
				// Starts a designer transaction
				DesignerTransaction transaction = ((IDesignerHost)provider.GetService(typeof(IDesignerHost))).CreateTransaction(C1Localizer.GetString("C1LightBox.EditControl"));
				using (transaction)
				{
					// The change service is fetched unchecked and is dereferenced on the OK path
					// even when the UI service is missing.
					IUIService service = (IUIService)provider.GetService(typeof(IUIService));
					IComponentChangeService service2 = (IComponentChangeService)provider.GetService(typeof(IComponentChangeService));
					if (service != null)
					{
						// Announcing the change before the dialog opens lets the host record the
						// pre-edit state for undo.
						service2.OnComponentChanging(control, null);
						res = service.ShowDialog(editorForm);
					}
					else
						res = DialogResult.None;

					// Only OK commits; Cancel, None or any other result rolls the transaction
					// back.
					if (res == DialogResult.OK)
					{
						// Makes changes to the controls
						service2.OnComponentChanged(control, null, null, null);

						// Commits the transaction
						transaction.Commit();
					}
					else
						transaction.Cancel();
				}
			}
			else
				res = editorForm.ShowDialog();
			// Disposes the form
			editorForm.Dispose();
			// Clearing the parameter affects only this local copy; the caller's reference is
			// untouched.
			editorForm = null;

			return (res == DialogResult.OK);
		}

		/// <summary>
		/// Opens the <see cref="C1LightBoxDesignerForm"/> object to set the Items property.
		/// </summary>
		public void OpenBuilder()
		{
			//backup the original items array
			List<C1LightBoxItem> originalItems = new List<C1LightBoxItem>();
			// Only the item references are copied, so property edits made on existing items in the
			// editor are not undone by the restore below.
			foreach (C1LightBoxItem item in this._lightbox.Items)
			{
				originalItems.Add(item);
			}

			C1LightBoxDesignerForm designerForm = new C1LightBoxDesignerForm(this._lightbox);

			if (this.ShowControlEditorForm(this._lightbox, designerForm))
			{
				// Updates the design-time HTML of the control
				this.UpdateDesignTimeHtml();
			}
			else
			{
				//reset the items array
				this._lightbox.Items.Clear();
				// Restoring the same instances in their original order undoes items that were
				// added, removed or reordered in the editor.
				foreach (C1LightBoxItem item in originalItems)
				{
					this._lightbox.Items.Add(item);
				}

			}
		}

		/// <summary>
		/// Provides access to a list of designer action list objects supported by this designer.
		/// </summary>
		/// <value>The designer action list objects.</value>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection col = new DesignerActionListCollection();
				// Base actions come first, so the lightbox entries follow them in the panel.
				col.AddRange(base.ActionLists);
				// Add my custom action list
				col.Add(new C1LightBoxActionList(this));

				return col;
			}
		}

		/// <summary>
		/// Gets the design-time html when the control script is empty.
		/// </summary>
		/// <returns>The placeholder html.</returns>
		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("VelteNor LightBox Control");
		}

		/// <summary>
		/// Gets the design-time html when occurs an error.
		/// </summary>
		/// <param name="e">The error that occurred.</param>
		/// <returns>The placeholder html with the error message.</returns>
		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml(e.Message);
		}
	}

	/// <summary>
	/// Smart-tag entries for the lightbox; the setters go through SetProperty rather than assigning
	/// the control directly, while the getters read the control.
	/// </summary>
	internal class C1LightBoxActionList : DesignerActionListBase
	{
		private C1.Web.Wijmo.Controls.C1LightBox.C1LightBox _lightbox;

		public C1LightBoxActionList(C1LightBoxDesigner designer)
			: base(designer)
		{
			// A designer whose component is not a lightbox leaves this null, and every getter
			// would then throw.
			this._lightbox = designer.Component as C1.Web.Wijmo.Controls.C1LightBox.C1LightBox;
		}

		public int MaxWidth
		{
			get
			{
				return this._lightbox.MaxWidth;
			}
			set
			{
				this.SetProperty("MaxWidth", value);
			}
		}

		public int MaxHeight
		{
			get
			{
				return this._lightbox.MaxHeight;
			}
			set
			{
				this.SetProperty("MaxHeight", value);
			}
		}

		public bool AutoSize
		{
			get
			{
				return this._lightbox.AutoSize;
			}
			set
			{
				this.SetProperty("AutoSize", value);
			}
		}

		public TextPosition TextPosition
		{
			get
			{
				return this._lightbox.TextPosition;
			}
			set
			{
				this.SetProperty("TextPosition", value);
			}
		}

		public CtrlButtons CtrlButtons
		{
			get
			{
				return this._lightbox.CtrlButtons;
			}
			set
			{
				this.SetProperty("CtrlButtons", value);
			}
		}

		public DialogButtons DialogButtons
		{
			get
			{
				return this._lightbox.DialogButtons;
			}
			set
			{
				this.SetProperty("DialogButtons", value);
			}
		}

		/// <summary>
		/// Opens PropertyBuilder for the Items property.
		/// </summary>
		public void OpenBuilder()
		{
			((C1LightBoxDesigner)this.Designer).OpenBuilder();
		}

		/// <summary>
		/// Gets a collection of System.ComponentModel.Design.DesignerActionItem objects
		/// to support in the SmartTag panel.
		/// </summary>
		/// <returns>A System.ComponentModel.Design.DesignerActionItemCollection.</returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();

			items.Add(new DesignerActionPropertyItem("MaxWidth", C1Localizer.GetString("C1LightBox.SmartTag.MaxWidth"), "Display"));
			items.Add(new DesignerActionPropertyItem("MaxHeight", C1Localizer.GetString("C1LightBox.SmartTag.MaxHeight"), "Display"));
			items.Add(new DesignerActionPropertyItem("AutoSize", C1Localizer.GetString("C1LightBox.SmartTag.AutoSize"), "Display"));

			items.Add(new DesignerActionPropertyItem("TextPosition", C1Localizer.GetString("C1LightBox.SmartTag.TextPosition"), "Display"));
			items.Add(new DesignerActionPropertyItem("CtrlButtons", C1Localizer.GetString("C1LightBox.SmartTag.CtrlButtons"), "Display"));
			items.Add(new DesignerActionPropertyItem("DialogButtons", C1Localizer.GetString("C1LightBox.SmartTag.DialogButtons"), "Display"));

			// The final true lists this entry in the panel and as a designer verb as well.
			items.Add(new DesignerActionMethodItem(this, "OpenBuilder", C1Localizer.GetString("C1LightBox.SmartTag.OpenBuilder"), "", C1Localizer.GetString("C1LightBox.SmartTag.OpenBuilder"), true));

			// Shared base entries are added after the lightbox ones, so they appear last.
			this.AddBaseSortedActionItems(items);

			return items;
		}

	}
}
