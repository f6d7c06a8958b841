// Stand-in for the suggested actions of Visual Studio's newer XAML designer (Microsoft.VisualStudio.DesignTools.
// Extensibility.Actions), which no registry serves: the provider whose panel (the smart tag) the designer shows for
// a selected element, its groups of actions (property editors, links, commands) and their tokens. Called members
// only, written from the rich text box's design tools (475_C1). The designer sets the provider's ModelItem, calls
// Initialize and shows Groups; a link runs its action, a command is executed with its parameter.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace Microsoft.VisualStudio.DesignTools.Extensibility.Actions
{
    /// <summary>Identifies a group or an action; providers offset theirs from the designer's bases.</summary>
    public sealed class ActionToken
    {
        public ActionToken(int value)
        {
            Value = value;
        }

        public int Value { get; private set; }
    }

    /// <summary>The designer's token bases.</summary>
    public static class SuggestedActionProviderTokens
    {
        public static readonly ActionToken Token_Group_Specific = new ActionToken(0x1000);
        public static readonly ActionToken Token_Property_Content = new ActionToken(0x2000);
    }

    /// <summary>An entry of a suggested-action panel.</summary>
    public abstract class SuggestedAction
    {
        public ActionToken Token { get; protected set; }

        public string DisplayName { get; protected set; }
    }

    /// <summary>An editor of one property of the selected element.</summary>
    public class PropertyAction : SuggestedAction
    {
        public PropertyAction(ActionToken token, string propertyName)
        {
            Token = token;
            PropertyName = DisplayName = propertyName;
        }

        public string PropertyName { get; private set; }
    }

    /// <summary>A link that runs an action.</summary>
    public class LinkAction : SuggestedAction
    {
        private readonly Action _action;

        public LinkAction(string displayName, Action action)
        {
            DisplayName = displayName;
            _action = action;
        }

        public void Invoke()
        {
            _action();
        }
    }

    /// <summary>A command executed with a parameter (the selected element).</summary>
    public class CommandAction : SuggestedAction
    {
        public CommandAction(string displayName, ICommand command, object parameter)
        {
            DisplayName = displayName;
            Command = command;
            Parameter = parameter;
        }

        public ICommand Command { get; private set; }

        public object Parameter { get; private set; }

        public void Execute()
        {
            if (Command.CanExecute(Parameter))
                Command.Execute(Parameter);
        }
    }

    /// <summary>A group of actions of a panel.</summary>
    public class ActionGroup
    {
        public ActionGroup(ActionToken token, params SuggestedAction[] actions)
        {
            Token = token;
            Actions = actions;
        }

        public ActionToken Token { get; private set; }

        public IList<SuggestedAction> Actions { get; private set; }
    }

    /// <summary>The feature that makes the suggested-action panel of an element.</summary>
    public abstract class SuggestedActionProvider
    {
        private readonly List<ActionGroup> _groups = new List<ActionGroup>();

        /// <summary>Gets or sets the element the panel is for; the designer sets it before Initialize.</summary>
        public ModelItem ModelItem { get; set; }

        public virtual string Header
        {
            get { return null; }
        }

        /// <summary>Gets or sets whether the panel shows the element's name above its groups.</summary>
        protected bool ShowNameProperty { get; set; }

        public IList<ActionGroup> Groups
        {
            get { return _groups; }
        }

        /// <summary>Builds the panel's groups (again: the groups made before are dropped).</summary>
        public virtual void Initialize()
        {
            _groups.Clear();
        }

        protected void AddGroup(ActionGroup group)
        {
            _groups.Add(group);
        }
    }
}
