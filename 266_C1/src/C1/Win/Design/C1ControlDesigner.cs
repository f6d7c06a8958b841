using System;
using System.Windows.Forms.Design;

namespace C1.Win.Design
{
    /// <summary>
    /// Defines shared functionality for all C1 controls.
    /// </summary>
    public abstract class C1ControlDesigner : ControlDesigner, IAboutBoxProvider
    {
        #region IAboutBoxProvider Members

        /// <summary>
        /// Shows the about box.
        /// </summary>
        public abstract void ShowAboutBox();

        #endregion

        #region ** fields

        private System.ComponentModel.Design.DesignerActionListCollection _collection;

        #endregion

        #region ** override methods

        /// <summary>
        /// Gets the design-time action list collection for the associated component.
        /// </summary>
        public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
        {
            get
            {
                // The list is built once, so the About action is added a single time however often
                // the host reads this property.
                if (_collection == null)
                {
                    _collection = base.ActionLists;
                    _collection.Add(new ShowAboutBoxDesignerActionList(this));
                }
                return _collection;
            }
        }

        /// <summary>
        /// Initializes the designer with the specified component.
        /// </summary>
        /// <param name="component">The object to be associated with the designer.</param>
        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            // For read-only inherited components, both services are left null, and the change
            // helpers below must not be used.
            if (this.InheritanceAttribute != System.ComponentModel.InheritanceAttribute.InheritedReadOnly)
            {
                System.ComponentModel.Design.ISelectionService selService = this.GetService(typeof(System.ComponentModel.Design.ISelectionService)) as System.ComponentModel.Design.ISelectionService;
                if (selService != null)
                    this.SelectionService = selService;

                System.ComponentModel.Design.IComponentChangeService _changeSvc = this.GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) as System.ComponentModel.Design.IComponentChangeService;
                if (_changeSvc != null)
                    this.ComponentChangeService = _changeSvc;
            }
        }

        #endregion

        #region ** properties

        /// <summary>
        /// Gets the selection service.
        /// </summary>
        protected System.ComponentModel.Design.ISelectionService SelectionService { get; private set; }

        /// <summary>
        /// Gets the component change service.
        /// </summary>
        protected System.ComponentModel.Design.IComponentChangeService ComponentChangeService { get; private set; }

        #endregion

        #region ** methods

        /// <summary>
        /// Invokes a property editor for the associated component.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        protected void InvokePropertyEditor(string propertyName)
        {
            this.InvokePropertyEditor(this.Control, propertyName);
        }

        /// <summary>
        /// Invokes a property editor for the specified instance.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="propertyName">The property name.</param>
        protected void InvokePropertyEditor(object instance, string propertyName)
        {
            PropertyEditorHelper.InvokePropertyEditor(this, instance, propertyName);
        }

        /// <summary>
        /// Gets the descriptor of the specified property.
        /// </summary>
        /// <param name="object">The object.</param>
        /// <param name="propertyName">The property name.</param>
        protected System.ComponentModel.PropertyDescriptor GetProperty(object @object, string propertyName)
        {
            // The indexer returns null for an unknown property name.
            return System.ComponentModel.TypeDescriptor.GetProperties(@object)[propertyName];
        }

        /// <summary>
        /// Gets the value of specified property.
        /// </summary>
        /// <typeparam name="T">The type of the property.</typeparam>
        /// <param name="propertyName">The property name.</param>
        /// <returns>Value of specified property.</returns>
        public T GetPropertyValue<T>(string propertyName) where T : Type
        {
            // The property must exist on the component, because an unknown name gives a null
            // descriptor before GetValue is called.
            return (T)System.ComponentModel.TypeDescriptor.GetProperties(this.Component)[propertyName].GetValue(this.Component);
        }

        /// <summary>
        /// Gets the value of specified property.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <returns>Value of specified property.</returns>
        public object GetPropertyValue(string propertyName)
        {
            return System.ComponentModel.TypeDescriptor.GetProperties(this.Component)[propertyName].GetValue(this.Component);
        }

        /// <summary>
        /// Sets the specified property to a new value. 
        /// The entire operation is encapsulated within a transaction that can be undone.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <param name="propertyName">The property name.</param>
        /// <param name="transactionName">The transaction name.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when the specified transactionName is null or empty.</exception>
        public void SetPropertyValue(object value, string propertyName, string transactionName)
        {
            // A name is required because the host shows it as the undo entry for this change.
            if (string.IsNullOrEmpty(transactionName))
                throw new ArgumentNullException("transactionName");
            System.ComponentModel.Design.IDesignerHost host = (System.ComponentModel.Design.IDesignerHost)this.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
            // The descriptor is looked up on the component's type, not on the instance.
            PropertyEditorHelper tempObject = new PropertyEditorHelper(this,
                System.ComponentModel.TypeDescriptor.GetProperties(this.Component.GetType())[propertyName]);

            // If SetValue throws, the transaction is disposed without Commit, and the host cancels
            // it.
            using (System.ComponentModel.Design.DesignerTransaction transaction = host.CreateTransaction(transactionName))
            {
                tempObject.SetValue(value);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Sets the specified property to a new value. 
        /// The entire operation is encapsulated within a transaction that can be undone.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="value">The value.</param>
        /// <param name="propertyName">The property name.</param>
        /// <param name="transactionName">The transaction name.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when the specified transactionName is null or empty.</exception>
        public void SetPropertyValue(object instance, object value, string propertyName, string transactionName)
        {
            if (string.IsNullOrEmpty(transactionName))
                throw new ArgumentNullException("transactionName");

            System.ComponentModel.Design.IDesignerHost host = (System.ComponentModel.Design.IDesignerHost)this.GetService(typeof(System.ComponentModel.Design.IDesignerHost));

            // Everything inside one transaction becomes a single undo step in the designer.
            using (System.ComponentModel.Design.DesignerTransaction transaction = host.CreateTransaction(transactionName))
            {
                var property = GetProperty(instance, propertyName);
                // Changing must come before the change, so the host can record the old value for
                // undo; Changed follows it.
                RaiseComponentChanging(instance, property);
                property.SetValue(instance, value);
                RaiseComponentChanged(instance, property);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Broadcasts the ComponentChanging event. 
        /// This notifies all Visual Studio designers except the one originating the event that a change is about to be made to a designer in another document.
        /// </summary>
        /// <param name="component">The component to be changed.</param>
        /// <param name="member">The member that is about to be changed.</param>
        protected void RaiseComponentChanging(object component, System.ComponentModel.MemberDescriptor member)
        {
            // This needs ComponentChangeService, which is only set in Initialize for components
            // that are not read-only inherited.
            this.ComponentChangeService.OnComponentChanging(component, member);
        }

        /// <summary>
        /// Broadcasts the ComponentChanged event. 
        /// This notifies all Visual Studio designers except the one originating the event that a change has just been made to a designer in another document.
        /// </summary>
        /// <param name="component">The component that was changed.</param>
        /// <param name="member">The member that was changed.</param>
        protected void RaiseComponentChanged(object component, System.ComponentModel.MemberDescriptor member)
        {
            // Old and new values are passed as null, so listeners only learn which member changed.
            this.ComponentChangeService.OnComponentChanged(component, member, null, null);
        }
        #endregion
    }
}
