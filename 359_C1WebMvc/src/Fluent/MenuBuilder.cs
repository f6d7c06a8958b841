/*
 * Configures a Menu control whose items are object. MenuItems collects the items from a callback
 * and binds them, and Command turns two strings into a call to the inherited Command callback.
 */
using System.Collections.Generic;

namespace C1.Web.Mvc.Fluent
{
    public class MenuBuilder : MenuBaseBuilder<object, Menu, MenuBuilder>
    {
        public MenuBuilder(Menu control) : base(control) { }

        public MenuBuilder MenuItems(System.Action<MenuItemFactory> build)
        {
            // Each call starts a new list, and Bind receives only the items added in this
            // callback. Its result is returned, so the chain continues from whatever Bind gives
            // back.
            var items = new List<MenuItem>();
            build(new MenuItemFactory(items));
            return this.Bind(items);
        }

        public MenuBuilder Command(string execute, string canExecute = null)
        {
            // Both strings are passed to the MenuCommandBuilder unchanged, so the default null
            // canExecute is passed on as null.
            return Command(build => build.ExecuteCommand(execute).CanExecuteCommand(canExecute));
        }
    }
}
