/*
 * Abstract component base that follows a Windows Forms control's binding context. Assigning a
 * control subscribes a virtual handler, which subclasses override, to that control's
 * BindingContextChanged event, but only outside design mode. The BindingContext property returns
 * an explicitly set context first and otherwise falls back to the control's own context.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Util.Licensing;

namespace C1.Data
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Designer("C1.Data.Design.BaseFormAwareDesigner, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b")]
	public abstract class BaseFormAwareMarshalByValueComponent : System.ComponentModel.MarshalByValueComponent
	{
		protected BaseFormAwareMarshalByValueComponent()
		{
		}

		#region IComponent Members
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ShowAboutBox() 
		{ 
			AboutForm.GetProLicenseAttribute(this);
		} 
		#endregion
	
		protected override void Dispose(bool disposing)
		{
			// Going through the setter rather than the field removes the event subscription, so
			// the control stops holding a reference to this component.
			BindingContextCtrl = null;
			base.Dispose(disposing);
		}

        private Control _bindingContextCtrl;
		[Browsable(false)]
		public Control BindingContextCtrl
		{ 
		   get { return _bindingContextCtrl; }
		   set 
		   {
		       // DesignMode is read once, so the unsubscribe and the subscribe steps of one
		       // assignment use the same decision.
		       bool bDesMode = DesignMode;
               if (!bDesMode && _bindingContextCtrl != null)
               {
		           // A new delegate can remove the old subscription because delegate equality
		           // compares target and method.
		           _bindingContextCtrl.BindingContextChanged -= new EventHandler(OnBindingContextChanged);
               }
		       _bindingContextCtrl = value;
		       if (!bDesMode && _bindingContextCtrl != null)
		       {
                   _bindingContextCtrl.BindingContextChanged += new EventHandler(OnBindingContextChanged);
		       }
		   }
		}

        protected virtual void OnBindingContextChanged(object sender, EventArgs e)
        {
        }

		/// <summary>
		/// The designer serializes BindingContextCtrl only when a control is assigned.
		/// </summary>
		protected bool ShouldSerializeBindingContextCtrl()
		{
			return _bindingContextCtrl != null;
		}

        private BindingContext _BindingContext;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BindingContext BindingContext 
		{ 
		   get 
		   {
		       // An explicitly set context wins; setting it back to null makes the getter fall
		       // back to the control's context.
		       if (_BindingContext != null)
		           return _BindingContext;
               if (_bindingContextCtrl != null)
		           return _bindingContextCtrl.BindingContext;
		       return null;
		   }
           set
           { 
               _BindingContext = value; 
               // Overrides are called here with null sender and null args, so they must tolerate
               // both.
               OnBindingContextChanged(null, null); 
           }
		}
	}
}
