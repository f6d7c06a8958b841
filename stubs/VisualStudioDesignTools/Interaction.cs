// Stand-in for the context menus of Visual Studio's newer XAML designer (Microsoft.VisualStudio.DesignTools.
// Extensibility.Interaction), which no registry serves: the feature that adds items to the context menu of the
// selected element, its groups (a drop-down or inline), its actions and the data an action is run with (the editing
// context and the selection). Called members only, written from the XAML schedule's design tools (258_C1). The
// designer shows Items and, when a person picks an action, runs it (Invoke) with the current selection.
using System;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Interaction
{
    /// <summary>The selected elements of the design surface; the primary one is the one the menu is for.</summary>
    public class Selection
    {
        public Selection(ModelItem primarySelection)
        {
            PrimarySelection = primarySelection;
        }

        public ModelItem PrimarySelection { get; private set; }
    }

    /// <summary>What an action is run with.</summary>
    public class MenuActionEventArgs : EventArgs
    {
        public MenuActionEventArgs(EditingContext context, Selection selection)
        {
            Context = context;
            Selection = selection;
        }

        public EditingContext Context { get; private set; }

        public Selection Selection { get; private set; }
    }

    /// <summary>An entry of a context menu.</summary>
    public abstract class MenuBase
    {
        /// <summary>Gets or sets the entry's name (its identity; the text shown is DisplayName).</summary>
        public string Name { get; set; }

        public string DisplayName { get; set; }
    }

    /// <summary>A group of entries, shown as a drop-down (a submenu) or inline.</summary>
    public class MenuGroup : MenuBase
    {
        public MenuGroup(string groupName)
            : this(groupName, groupName)
        {
        }

        public MenuGroup(string groupName, string displayName)
        {
            Name = groupName;
            DisplayName = displayName;
            Items = new Collection<MenuBase>();
        }

        public bool HasDropDown { get; set; }

        public Collection<MenuBase> Items { get; private set; }
    }

    /// <summary>An action of a context menu, run through its Execute event.</summary>
    public class MenuAction : MenuBase
    {
        public MenuAction(string displayName)
        {
            DisplayName = displayName;
        }

        public event EventHandler<MenuActionEventArgs> Execute;

        /// <summary>Runs the action, as the designer does when a person picks it.</summary>
        public void Invoke(MenuActionEventArgs args)
        {
            var handler = Execute;
            if (handler != null)
                handler(this, args);
        }
    }

    /// <summary>The feature that adds entries to the context menu of the primary selection.</summary>
    public abstract class PrimarySelectionContextMenuProvider
    {
        private readonly Collection<MenuBase> _items = new Collection<MenuBase>();

        public Collection<MenuBase> Items
        {
            get { return _items; }
        }
    }
}
