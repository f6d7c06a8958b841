/*
 * Shared setters for menu controls built on ComboBoxBaseBuilder. Each setter writes one property
 * on a MenuBase control and returns the derived builder type, so chains can continue with the
 * derived class's own methods. Command edits the control's existing command object through a
 * MenuCommandBuilder.
 */
using System.ComponentModel;

namespace C1.Web.Mvc.Fluent
{

    public abstract class MenuBaseBuilder<T, TControl, TBuilder> : ComboBoxBaseBuilder<T, TControl, TBuilder>
        where TControl : MenuBase<T>
        where TBuilder : MenuBaseBuilder<T, TControl, TBuilder>
    {
        /// <summary>
        /// Hidden from IntelliSense, but still forwards to the base setter, so calling it does set
        /// the value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override TBuilder AutoExpandSelection(bool value)
        {
            return base.AutoExpandSelection(value);
        }

        protected MenuBaseBuilder(TControl component) : base(component) { }
        public TBuilder Header(string value)
        {
            Object.Header = value;
            // The cast works because derived builders such as MenuBuilder name themselves as
            // TBuilder.
            return this as TBuilder;
        }

        public TBuilder Command(System.Action<MenuCommandBuilder> build)
        {
            // Object.Command is passed as it stands; unlike MenuItemBuilder.Command, no
            // MenuCommand is created here when it is null.
            build(new MenuCommandBuilder(Object.Command));
            return this as TBuilder;
        }

        /// <summary>
        /// CommandPath and CommandParameterPath are stored as plain strings and are not checked
        /// against the item type here.
        /// </summary>
        public TBuilder CommandPath(string value)
        {
            Object.CommandPath = value;
            return this as TBuilder;
        }

        public TBuilder CommandParameterPath(string value)
        {
            Object.CommandParameterPath = value;
            return this as TBuilder;
        }

        public TBuilder OnClientItemClicked(string value)
        {
            Object.OnClientItemClicked = value;
            return this as TBuilder;
        }

        public TBuilder Owner(string value)
        {
            Object.Owner = value;
            return this as TBuilder;
        }

        public TBuilder IsButton(bool value)
        {
            Object.IsButton = value;
            return this as TBuilder;
        }

        public TBuilder OpenOnHover(bool value)
        {
            Object.OpenOnHover = value;
            return this as TBuilder;
        }

        public TBuilder SubItemsPath(string value)
        {
            Object.SubItemsPath = value;
            return this as TBuilder;
        }

        public TBuilder CloseOnLeave(bool value)
        {
            Object.CloseOnLeave = value;
            return this as TBuilder;
        }

    }
}
