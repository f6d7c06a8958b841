using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

#nullable enable

namespace C1.Win.Design.Client.Designers.Generic
{
    /// <summary>
    /// Provides a context that can be used to extract additional information
    /// about the environment from which type converter initiates a call.
    /// </summary>
    internal class TypeDescriptorContext : IC1TypeDescriptorContext
    {
        private readonly object _component;
        private readonly IComponent _ownerComponent;
        private readonly IComponent _changedComponent;
        private readonly PropertyDescriptor _changedMember;

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeDescriptorContext"/> class.
        /// </summary>
        /// <param name="component">The value of the <see cref="Instance"/> property.</param>
        /// <param name="ownerComponent">
        /// The value returned by the <see cref="Owner"/> property.
        /// This value must not be <see langword="null"/>.
        /// </param>
        /// <param name="propertyDescriptor">
        /// The value returned by the <see cref="PropertyDescriptor"/> property.
        /// This value must not be <see langword="null"/>.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// One of the <paramref name="ownerComponent"/>, <paramref name="component"/> or
        /// <paramref name="propertyDescriptor"/> parameters is <see langword="null"/>.
        /// </exception>
        public TypeDescriptorContext(
            object component,
            IComponent ownerComponent,
            PropertyDescriptor propertyDescriptor)
        {
            // Owner is checked before Instance and the descriptor, so when several arguments are
            // null the exception names ownerComponent.
            _ownerComponent = ownerComponent ?? throw new ArgumentNullException(nameof(ownerComponent));
            _component = component ?? throw new ArgumentNullException(nameof(component));
            PropertyDescriptor = propertyDescriptor ?? throw new ArgumentNullException(nameof(propertyDescriptor));

            // When the instance is itself a component, change notifications name it and this
            // property; otherwise they name the owner with no member, so the whole owner counts as
            // changed.
            if (_component is IComponent imitatedComponent)
            {
                _changedComponent = imitatedComponent;
                _changedMember = PropertyDescriptor;
            }
            else
            {
                _changedComponent = _ownerComponent;
                // A null member in a change notification means the change is not tied to one
                // property of the owner.
                _changedMember = null!;
            }
        }

        /// <summary>
        /// Gets the container representing this <see cref="ITypeDescriptorContext"/>.
        /// </summary>
        /// <returns>
        /// An <see cref="IContainer"/> representing the design-time data model,
        /// or <see langword="null"/> if there is no container or the
        /// <see cref="Owner"/> object is not sited.
        /// </returns>
        public IContainer? Container => _ownerComponent.Site?.Container;

        /// <summary>
        /// Gets the object that is connected with this type descriptor request.
        /// </summary>
        /// <returns>The object that invokes the method on the <see cref="TypeConverter"/>.</returns>
        public object Instance => _component;

        /// <summary>
        /// Gets the component that is being inspected.
        /// </summary>
        /// <returns>The component that is being inspected.</returns>
        public IComponent Owner => _ownerComponent;

        /// <summary>
        /// Gets the <see cref="PropertyDescriptor"/> related to this context.
        /// </summary>
        /// <returns>
        /// The <see cref="PropertyDescriptor"/> which describes the relevant
        /// property on the object, or <see langword="null"/> if there is no
        /// current property.
        /// </returns>
        public PropertyDescriptor PropertyDescriptor { get; }

        /// <summary>
        /// Gets the service specified by <paramref name="serviceType"/>.
        /// </summary>
        /// <returns>
        /// A service implemented by the object, or <see langword="null"/>
        /// if the service cannot be found.
        /// </returns>
        public object? GetService(Type serviceType)
        {
            // this man pretends to be IWindowsFormsEditorService in case if someone is going to
            // get the editor service and host the result control within dropdown;
            if (serviceType == typeof(ITypeDescriptorContext) ||
                serviceType == typeof(IWindowsFormsEditorService))
                return this;

            // Any other service comes from the owner's site; an unsited owner yields null for
            // every request except the two answered above.
            return _ownerComponent.Site?.GetService(serviceType);
        }

        /// <summary>
        /// Raises the ComponentChanged event.
        /// </summary>
        public void OnComponentChanged()
        {
            ((IServiceProvider)this).GetRequiredService<IComponentChangeService>()
                .OnComponentChanged(_changedComponent, _changedMember, oldValue: null, newValue: null);
        }

        /// <summary>
        /// Raises the ComponentChanging event.
        /// </summary>
        /// <returns>
        /// This method returns <see langword="true"/> if this object can be changed;
        /// otherwise, <see langword="false"/>.
        /// </returns>
        public bool OnComponentChanging()
        {
            // GetRequiredService fails when the owner's site supplies no change service, so this
            // needs a sited owner.
            IComponentChangeService changeService = ((IServiceProvider)this).GetRequiredService<IComponentChangeService>();
            try
            {
                changeService.OnComponentChanging(_changedComponent, _changedMember);
            }
            catch (CheckoutException e) when (e == CheckoutException.Canceled)
            {
                // Only the shared Canceled instance means the user declined the checkout; any
                // other CheckoutException propagates to the caller.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Closes a previously-opened drop-down list area.
        /// </summary>
        public void CloseDropDown()
        {
        }

        /// <summary>
        /// Displays the specified <see cref="Control"/> as a modeless drop-down
        /// list beneath a value field on a Properties window.
        /// </summary>
        /// <param name="control">The <see cref="Control"/> to display as a drop-down list.</param>
        public void DropDownControl(Control control)
        {
        }

        /// <summary>
        /// Shows the specified dialog box.
        /// </summary>
        /// <param name="dialog">The dialog box to show.</param>
        /// <returns>One of the <see cref="DialogResult"/> values.</returns>
        public DialogResult ShowDialog(Form dialog)
        {
            // The designer's UI service is preferred so the dialog gets the host's parenting and
            // styling; without one, the form is shown directly.
            if(((IServiceProvider)this).TryGetService(out IUIService? uiService))
                return uiService.ShowDialog(dialog);

            // The cast gives null when the owner is not a window, and the dialog is then shown
            // with no explicit owner.
            return dialog.ShowDialog(_ownerComponent as IWin32Window);
        }
    }
}
