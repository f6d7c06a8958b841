/*
 * Lets a designer run a UITypeEditor outside the property grid by acting as the editor's type
 * descriptor context, service provider and editor service at once. The context answers requests
 * for itself and forwards every other service request to the designed component's site. It reports
 * changes against the designer's component and the target property. EditValue is the one-shot
 * entry point, while the three-argument constructor instead adds a designer verb that opens the
 * collection editor of the target property. Drop-down requests do nothing, so only modal editors
 * can show UI through it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace C1.Win.TouchToolKit.Design
{
	/// <summary>
	/// Implements ITypeDescriptorContext, IServiceProvider, and IWindowsFormsEditorService 
	/// interfaces for use in Design-Time activation of a property editor.
	/// <remarks>
	/// The service context should not be used outside the perview of the </remarks>
	/// designer where it is created.
	///</summary>
	internal class EditorServiceContext : IWindowsFormsEditorService, System.ComponentModel.ITypeDescriptorContext, System.IServiceProvider
	{
		private IComponentChangeService _componentChangeSvc;
		private ComponentDesigner _designer;
		private PropertyDescriptor _targetProperty;

		internal EditorServiceContext(ComponentDesigner designer)
		{
			_designer = designer;
		}

		/// <summary>
		/// When no property is given, the component's default property is used only if its type
		/// implements ICollection; otherwise the target stays null.
		/// </summary>
		internal EditorServiceContext(ComponentDesigner designer, PropertyDescriptor prop)
		{
			_designer = designer;
			_targetProperty = prop;

			// If we can find a default property and that property is a collection,
			//use that property as the TargetProperty
			if (prop == null)
			{
				PropertyDescriptor defaultProp;
				defaultProp = TypeDescriptor.GetDefaultProperty(designer.Component);
				if (defaultProp != null && typeof(ICollection).IsAssignableFrom(defaultProp.PropertyType))
				{
					_targetProperty = defaultProp;
				}
			}

		}

		internal EditorServiceContext(ComponentDesigner designer, PropertyDescriptor prop, string newVerbText)
			: this(designer, prop)
		{
			_designer.Verbs.Add(new DesignerVerb(newVerbText, new EventHandler(OnEditItems)));

		}

		/// <summary>
		/// Looks up the property on objectToChange and runs its UITypeEditor with this context. The
		/// value is written back only when the editor returns a different reference. A
		/// CheckoutException from the write is swallowed, and the editor's value is returned either
		/// way. The context still names the designer's component as its instance.
		/// </summary>
		public static object EditValue(ComponentDesigner designer, object objectToChange, string propertyName)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(objectToChange);
			PropertyDescriptor prop = props[propertyName];
			EditorServiceContext context = new EditorServiceContext(designer, prop);
			UITypeEditor editor = prop.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
			object value = prop.GetValue(objectToChange);
			object newValue = editor.EditValue(context, context, value);
			if (newValue != value)
			{
				try
				{
					prop.SetValue(objectToChange, newValue);
				}
				catch (CheckoutException)
				{
				}
			}
			return newValue;
		}

		private void OnEditItems(object sender, EventArgs e)
		{
			object targetProp = _targetProperty.GetValue(_designer.Component);
			if (targetProp != null)
			{
				CollectionEditor editor = TypeDescriptor.GetEditor(targetProp, typeof(UITypeEditor)) as CollectionEditor;
				if (editor != null)
				{
					editor.EditValue(this, this, targetProp);
				}
			}
		}

		#region ITypeDescriptorContext Interface

		void ITypeDescriptorContext.OnComponentChanged()
		{
			ChangeService.OnComponentChanged(
				_designer.Component, _targetProperty, null, null);
		}

		bool ITypeDescriptorContext.OnComponentChanging()
		{
			try
			{
				ChangeService.OnComponentChanging(
					_designer.Component, _targetProperty);
			}
			catch (CheckoutException checkoutException)
			{
				// A cancelled checkout tells the editor to abandon the change; any other checkout
				// failure propagates.
				if (checkoutException == CheckoutException.Canceled)
				{
					return false;
				}
				throw;
			}
			return true;
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(ITypeDescriptorContext) || serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}
			else if (_designer.Component.Site != null)
			{
				return _designer.Component.Site.GetService(serviceType);
			}
			return null;
		}

		void IWindowsFormsEditorService.CloseDropDown()
		{
			return;
		}

		void IWindowsFormsEditorService.DropDownControl(System.Windows.Forms.Control control)
		{
			return;
		}
		
		/// <summary>
		/// Prefers the host's IUIService to show the dialog. Otherwise the component serves as
		/// owner only if it is an IWin32Window; if not, the cast yields null.
		/// </summary>
		System.Windows.Forms.DialogResult IWindowsFormsEditorService.ShowDialog(System.Windows.Forms.Form dialog)
		{
			IUIService uiService = (IUIService)((IServiceProvider)this).GetService(typeof(IUIService));
			if (uiService != null)
			{
				return uiService.ShowDialog(dialog);
			}
			return dialog.ShowDialog(_designer.Component as System.Windows.Forms.IWin32Window);
		}

		IComponentChangeService ChangeService
		{
			get
			{
				// Resolved through this provider on first use and cached. It is null when the
				// component has no site or the site lacks the service.
				if (_componentChangeSvc == null)
				{
					_componentChangeSvc = (IComponentChangeService)((IServiceProvider)this).GetService(typeof(IComponentChangeService));
				}
				return _componentChangeSvc;
			}
		}

		IContainer System.ComponentModel.ITypeDescriptorContext.Container
		{
			get
			{
				if (_designer.Component.Site != null)
				{
					return _designer.Component.Site.Container;
				}
				return null;
			}
		}

		object System.ComponentModel.ITypeDescriptorContext.Instance
		{
			get { return _designer.Component; }
		}

		PropertyDescriptor System.ComponentModel.ITypeDescriptorContext.PropertyDescriptor
		{
			get { return _targetProperty; }
		}
		#endregion
	}
}
