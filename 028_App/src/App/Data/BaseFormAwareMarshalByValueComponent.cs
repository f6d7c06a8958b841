/*
 * Gives a design-time component a BindingContext that it either holds itself or borrows from a
 * host control. Setting BindingContextCtrl moves the BindingContextChanged subscription from the
 * old control to the new one, except in design mode, so derived classes can react by overriding
 * OnBindingContextChanged. Dispose clears the control through that same setter, and the
 * BindingContext getter prefers a directly set context over the control's.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;




namespace C1.Data
{
	#region designable objects
	// Designable base of C1DataSet. BaseFormAwareMarshalByValueComponent implements BindingContext and AboutBox functions for design-time usage.
	/// <include file='Doc/BaseFormAwareMarshalByValueComponent.xml' path='doc/class[@name="BaseFormAwareMarshalByValueComponent"]/*'/>
	[
	DesignerAttribute("C1.Data.Design.BaseFormAwareDesigner, C1.Data.Design.2, Version=2.0.20141.273, Culture=neutral, PublicKeyToken=900b028620cd3a1b"),
	EditorBrowsable(EditorBrowsableState.Never)
	]
	public abstract class BaseFormAwareMarshalByValueComponent : MarshalByValueComponent
	{
		/// <include file='Doc/BaseFormAwareMarshalByValueComponent.xml' path='doc/ShowAboutBox/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ShowAboutBox()
		{
			C1.Util.Licensing.LicenseDisplay.Display(this);
		}

		// standard way to dispose
		/// <include file='Doc/BaseFormAwareMarshalByValueComponent.xml' path='doc/Dispose/*'/>
		protected override void Dispose(bool disposing)
		{
			// Assigning null goes through the setter, which unhooks the handler from the current
			// control outside design mode, so the control keeps no reference back to this disposed
			// component.
			BindingContextCtrl = null;
			base.Dispose(disposing);
		}

		/// <include file='Doc/BaseFormAwareMarshalByValueComponent.xml' path='doc/OnBindingContextChanged/*'/>
		protected virtual void OnBindingContextChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Host control whose BindingContext is used when none has been set directly.
		/// </summary>
		private Control _bindingContextCtrl;

		/// <include file='Doc/BaseFormAwareMarshalByValueComponent.xml' path='doc/BindingContextCtrl/*'/>
		#region standard member
		[Browsable(false)]
		public Control BindingContextCtrl
		{
			get { return _bindingContextCtrl; }
			set
			{
				bool designing = DesignMode;

				// unregister from from old form
				if (!designing && _bindingContextCtrl != null)
					_bindingContextCtrl.BindingContextChanged -= new EventHandler(OnBindingContextChanged);

				_bindingContextCtrl = value;

				// register to form for binding context changing if not designtime
				if (!designing && _bindingContextCtrl != null)
					_bindingContextCtrl.BindingContextChanged += new EventHandler(OnBindingContextChanged);
			}
		}
		#endregion
		#region standard member - serialization
		/// <include file='Doc/BaseFormAwareMarshalByValueComponent.xml' path='doc/ShouldSerializeBindingContextCtrl/*'/>
		protected bool ShouldSerializeBindingContextCtrl()
		{
			// Makes the designer persist the control reference only when one is assigned.
			return (_bindingContextCtrl != null);
		}
		#endregion

		private BindingContext _bindingContext;

		/// <include file='Doc/BaseFormAwareMarshalByValueComponent.xml' path='doc/BindingContext/*'/>
		#region standard member
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BindingContext BindingContext
		{
			get
			{
				// A directly set context wins, so setting BindingContext back to null falls back
				// to the control's context again, and with neither set the result is null.
				if (_bindingContext != null)
					return _bindingContext;
				else if (_bindingContextCtrl != null)
					return _bindingContextCtrl.BindingContext;
				else
					return null;
			}
			set
			{
				_bindingContext = value;
				// Overrides receive a null sender and null args here, unlike the control's event,
				// so they must not rely on either.
				OnBindingContextChanged(null, null);
			}
		}
		#endregion
	}
	#endregion
}
