/*
 * Links a component to the binding context of a control assigned to BindingContextCtrl and to the
 * closing of that control's form. Setting the control moves the BindingContextChanged subscription
 * to it and subscribes to Closed on the form that the control is or sits on. A user control that
 * is not yet on a form is watched for Load instead, and on Load the control is assigned again so
 * its form can be found. The BindingContext property prefers a context set explicitly over the
 * control's own.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Data
{
	/// <summary>
	/// Base component that follows the binding context of a control and its form.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Designer("C1.Data.Design.BaseFormAwareDesigner, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b")]
	public abstract class BaseFormAwareComponent : BaseComponent
	{
		private Control bindingContextCtrl;
		private Form form;
		private BindingContext bindingContext;

		protected override void Dispose(bool disposing)
		{
			// Assigning null removes the handlers the setter added, so the control and its form
			// stop referring to this component.
			BindingContextCtrl = null;
			base.Dispose(disposing);
		}

		protected virtual void OnBindingContextChanged(object sender, EventArgs e)
		{
		}

		protected virtual void OnFormClosed(object sender, EventArgs e)
		{
		}

		private void OnUserControlLoad(object sender, EventArgs e)
		{
			Control control = BindingContextCtrl;
			// Clearing and then reassigning reruns the setter, which looks up ParentForm again now
			// that the control has loaded and can move from Load to the form's Closed.
			BindingContextCtrl = null;
			BindingContextCtrl = control;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public Control BindingContextCtrl
		{
			get
			{
				return bindingContextCtrl;
			}
			set
			{
				// In design mode no events are hooked; only the field changes.
				bool designMode = DesignMode;
				if (!designMode)
				{
					if (bindingContextCtrl != null)
						bindingContextCtrl.BindingContextChanged -= new EventHandler(OnBindingContextChanged);
					if (form != null)
						form.Closed -= new EventHandler(OnFormClosed);
					else
					{
						UserControl oldUserControl = bindingContextCtrl as UserControl;
						if (oldUserControl != null)
							oldUserControl.Load -= new EventHandler(OnUserControlLoad);
					}
				}
				bindingContextCtrl = value;
				if (!designMode)
				{
					form = bindingContextCtrl as Form;
					if (form == null)
					{
						ContainerControl container = bindingContextCtrl as ContainerControl;
						if (container != null)
							form = container.ParentForm;
					}
					if (bindingContextCtrl != null)
						bindingContextCtrl.BindingContextChanged += new EventHandler(OnBindingContextChanged);
					if (form != null)
					{
						form.Closed += new EventHandler(OnFormClosed);
						return;
					}
					UserControl newUserControl = bindingContextCtrl as UserControl;
					if (newUserControl != null)
						newUserControl.Load += new EventHandler(OnUserControlLoad);
				}
			}
		}

		protected bool ShouldSerializeBindingContextCtrl()
		{
			return bindingContextCtrl != null;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public BindingContext BindingContext
		{
			get
			{
				if (bindingContext != null)
					return bindingContext;
				if (bindingContextCtrl != null)
					return bindingContextCtrl.BindingContext;
				return null;
			}
			set
			{
				// Setting a context notifies subclasses with a null sender and null event args.
				bindingContext = value;
				OnBindingContextChanged(null, null);
			}
		}
	}
}
