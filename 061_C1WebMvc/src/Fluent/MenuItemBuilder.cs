using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a fluent API for configuring <see cref="MenuItem"/>.
    /// </summary>
    public class MenuItemBuilder : BaseBuilder<MenuItem, MenuItemBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemBuilder"/> class.
        /// </summary>
        /// <param name="obj">Control object</param>
        public MenuItemBuilder(MenuItem obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Sets the item header.
        /// </summary>
        /// <param name="value">Header string</param>
        /// <returns>The current <see cref="MenuItemBuilder"/></returns>
        public MenuItemBuilder Header(string value)
        {
            this.Object.Header = value;
            return this;
        }

        /// <summary>
        /// Sets the command parameter.
        /// </summary>
        /// <param name="value">Command parameter object</param>
        /// <returns>The current <see cref="MenuItemBuilder"/></returns>
        public MenuItemBuilder CommandParameter(object value)
        {
            // The object is stored as given, with no copy or conversion here.
            this.Object.CommandParameter = value;
            return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is a separator.
        /// </summary>
        /// <param name="value">Separator boolean value</param>
        /// <returns>The current <see cref="MenuItemBuilder"/></returns>
        public MenuItemBuilder IsSeparator(bool value)
        {
            this.Object.IsSeparator = value;
            return this;
        }

        /// <summary>
        /// Gets or sets the command associated with the item.
        /// </summary>
        /// <param name="build">The action used to configure command building.</param>
        /// <returns>The current <see cref="MenuItemBuilder"/></returns>
        public MenuItemBuilder Command(Action<MenuCommandBuilder> build)
        {
            // A command is created only when none exists. Repeated Command calls therefore
            // configure the same MenuCommand, and settings from earlier calls carry over.
            if (this.Object.Command == null)
            {
                this.Object.Command = new MenuCommand();
            }

            // The build action runs after the command exists, so the builder never wraps null.
            build(new MenuCommandBuilder(this.Object.Command));

            return this;
        }

        /// <summary>
        /// Gets or sets the command associated with the item.
        /// </summary>
        /// <param name="execute">Represent the command behavior</param>
        /// <param name="canExecute">Determines whether the command can be executed</param>
        /// <returns>The current <see cref="MenuItemBuilder"/></returns>
        public MenuItemBuilder Command(string execute, string canExecute = null)
        {
            // canExecute is always forwarded to CanExecuteCommand, even when it is left as null.
            return this.Command(build => build.ExecuteCommand(execute).CanExecuteCommand(canExecute));
        }        
    }
}
