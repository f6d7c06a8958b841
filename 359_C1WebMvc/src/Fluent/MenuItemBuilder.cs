/*
 * Configures one menu item: its header, separator flag, command parameter and command. Both
 * Command overloads end up editing a single MenuCommand on the item.
 */
namespace C1.Web.Mvc.Fluent
{
    public class MenuItemBuilder : BaseBuilder<MenuItem, MenuItemBuilder>
    {
        public MenuItemBuilder Command(System.Action<MenuCommandBuilder> build)
        {
            // Creates the command only when the item has none, so repeated Command calls edit the
            // same MenuCommand instead of replacing it.
            if (Object.Command == null)
            {
                Object.Command = new MenuCommand();
            }
            build(new MenuCommandBuilder(Object.Command));
            return this;
        }

        public MenuItemBuilder Command(string execute, string canExecute = null)
        {
            // Forwards both strings to the callback overload above, so the null-check and lazy
            // creation of the command apply here too.
            return Command(build => build.ExecuteCommand(execute).CanExecuteCommand(canExecute));
        }

        public MenuItemBuilder(MenuItem obj) : base(obj) { }

        public MenuItemBuilder Header(string value)
        {
            Object.Header = value;
            return this;
        }

        public MenuItemBuilder CommandParameter(object value)
        {
            Object.CommandParameter = value;
            return this;
        }

        public MenuItemBuilder IsSeparator(bool value)
        {
            Object.IsSeparator = value;
            return this;
        }
    }
}
