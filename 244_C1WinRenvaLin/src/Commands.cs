/*
 * Wraps filter changes as undoable commands, each an Execute and UnExecute pair. FilterCommand and
 * ClearFilterCommand change which filter the owning control applies through its Behavior. The two
 * ChangeUser commands add a filter to a user list or remove it. The ChangeAdvancedFilter and
 * ChangeConditionFilter commands swap a filter's name and settings between stored old and new
 * values. Those two re-run a FilterCommand when the edited filter is the owner's active one, so
 * the view is verified again. Old values are read in the constructors, so a command has to be
 * built before the filter is changed.
 */
using System.Collections.Generic;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// Represents a command that applies a filter.
    /// </summary>
    public class FilterCommand : ICommand
    {
        BaseTaskFilter _filter, _oldFilter;
        RenvaLin _owner;

        /// <summary>
        /// Initializes a new instance of the FilterCommand.
        /// </summary>
        /// <param name="owner">The RenvaLin control who owns the filter.</param>
        /// <param name="filter">The task filter.</param>
        public FilterCommand(RenvaLin owner, BaseTaskFilter filter)
        {
            _owner = owner;
            // Read at construction, not in Execute, so undo restores the filter that was active
            // when the command was created, even if Execute runs later.
            _oldFilter = owner.ActiveFilter;
            _filter = filter;
        }

        #region ICommand Members

        void ICommand.Execute()
        {
            // The filter is applied first, then focus and selection are refreshed, so they act on
            // the task visibility the new filter produced.
            _owner.Behavior.ApplyFilter(_filter);
            _owner.FocusTask();
            _owner.TaskSelected();
        }

        void ICommand.UnExecute()
        {
            // Undo runs the same three steps with the captured previous filter.
            _owner.Behavior.ApplyFilter(_oldFilter);
            _owner.FocusTask();
            _owner.TaskSelected();
        }

        #endregion
    }

    /// <summary>
    /// Represents a command that clears a filter.
    /// </summary>
    public class ClearFilterCommand : ICommand
    {
        RenvaLin _owner;

        /// <summary>
        /// Initializes a new instance of the ClearFilterCommand.
        /// </summary>
        /// <param name="owner">The RenvaLin control who owns the filter.</param>
        public ClearFilterCommand(RenvaLin owner)
        {
            _owner = owner;
        }

        #region ICommand Members

        void ICommand.Execute()
        {
            _owner.Behavior.ClearFilter();
        }

        void ICommand.UnExecute()
        {
            // Undo re-applies whatever filter the owner reports as active at the time of the undo.
            _owner.Behavior.ApplyFilter(_owner.ActiveFilter);
        }

        #endregion
    }

    internal class ChangeUserAdvancedFilterCommand : ICommand
    {
        UserAdvancedFilters _items;
        BaseTaskFilter _filter;

        public ChangeUserAdvancedFilterCommand(UserAdvancedFilters items, BaseTaskFilter filter)
        {
            _items = items;
            _filter = filter;
        }

        #region ICommand Members

        void ICommand.Execute()
        {
            // Execute adds the filter. UnExecute removes it through an AdvancedFilter cast, and
            // that cast yields null for a filter of any other type.
            _items.Add(_filter);
        }

        void ICommand.UnExecute()
        {
            _items.Remove(_filter as AdvancedFilter);
        }

        #endregion
    }

    internal class ChangeUserConditionFilterCommand : ICommand
    {
        UserConditionFilters _items;
        BaseTaskFilter _filter;

        public ChangeUserConditionFilterCommand(UserConditionFilters items, BaseTaskFilter filter)
        {
            _items = items;
            _filter = filter;
        }

        void ICommand.Execute()
        {
            _items.Add(_filter);
        }

        void ICommand.UnExecute()
        {
            // Mirrors the advanced-filter command, but casts to ConditionFilter for the removal.
            _items.Remove(_filter as ConditionFilter);
        }
    }

    internal class ChangeAdvancedFilterCommand : ICommand
    {
        RenvaLin _owner;
        AdvancedFilter _filter;

        string _newName, _oldName;
        List<ConditionTaskFilter> _newConditions, _oldConditions;

        public ChangeAdvancedFilterCommand(RenvaLin owner, AdvancedFilter filter, string newName, List<ConditionTaskFilter> newConditions)
        {
            _owner = owner;
            _filter = filter;

            _oldName = filter.Name;
            // Keeps the list reference itself. UpdateFilterAction assigns a new list to Conditions
            // rather than editing the old one in place, so this list still holds the old
            // conditions when undo runs.
            _oldConditions = filter.Conditions;
            _newName = newName;
            _newConditions = newConditions;
        }

        void ICommand.Execute()
        {
            _filter.UpdateFilterAction(_newName, _newConditions);
            // Only an active filter is re-applied, so tasks are verified against the new
            // conditions. An inactive filter just keeps its changed settings. The nested
            // FilterCommand captures this same filter as its previous one.
            if (_owner.ActiveFilter == _filter)
                ((ICommand)new FilterCommand(_owner, _filter)).Execute();
        }

        void ICommand.UnExecute()
        {
            _filter.UpdateFilterAction(_oldName, _oldConditions);
            if (_owner.ActiveFilter == _filter)
                ((ICommand)new FilterCommand(_owner, _filter)).Execute();
        }
    }

    internal class ChangeConditionFilterCommand : ICommand
    {
        RenvaLin _owner;
        ConditionFilter _filter;

        string _newName, _oldName;
        FilterField _newField, _oldField;
        BaseTestOperator _newOperator, _oldOperator;
        object _newValue, _oldValue;

        public ChangeConditionFilterCommand(RenvaLin owner, ConditionFilter filter, string name, FilterField field, BaseTestOperator @operator, object value)
        {
            _owner = owner;
            _filter = filter;

            _oldName = filter.Name;
            _oldField = filter.FilterField;
            _oldOperator = filter.TestOperator;
            _oldValue = filter.FilterValue;

            _newName = name;
            _newField = field;
            _newOperator = @operator;
            _newValue = value;
        }

        void ICommand.Execute()
        {
            _filter.UpdateFilterAction(_newName, _newField, _newOperator, _newValue, null);
            // Same pattern as the advanced command: the stored values are written back, and tasks
            // are re-verified only while this filter is active.
            if (_owner.ActiveFilter == _filter)
                ((ICommand)new FilterCommand(_owner, _filter)).Execute();
        }

        void ICommand.UnExecute()
        {
            _filter.UpdateFilterAction(_oldName, _oldField, _oldOperator, _oldValue, null);
            if (_owner.ActiveFilter == _filter)
                ((ICommand)new FilterCommand(_owner, _filter)).Execute();
        }
    }
}
