using System;
using System.Collections;
using System.Collections.Generic;


namespace C1.Win.RenvaLin
{
    partial class TaskCollection
    {
        // when current task is modified, verify  whether current task can be applied to filters
        internal void ApplyFilters()
        {
            // Every registered filter re-evaluates every task, so a task can gain or lose
            // membership in several filters in one pass.
            foreach (BaseTaskFilter filter in _ganttView.Filters)
            {
                IList<TaskInfo> taskInfosOfTasks = this._taskInfoMap.Values;

                for (int i = 0; i < taskInfosOfTasks.Count; i++)
                {
                    // Verify records the outcome in the task's RegisteredFilters list through
                    // UpdateVerifyResult; the returned bool is not used here.
                    filter.Verify(taskInfosOfTasks[i]);
                }
            }
        }

        // verify all tasks to reflect if the filter being applied is an unnecessary filter
        internal void RemoveFilters(BaseTaskFilter filter)
        {
            // Only tasks that currently list this filter are touched; the others keep their state.
            IList<TaskInfo> taskInfosOfTasks = this._taskInfoMap.Values;

            for (int i = 0; i < taskInfosOfTasks.Count; i++)
            {
                TaskInfo taskInfo = taskInfosOfTasks[i];
                if (taskInfo.RegisteredFilters.Contains(filter))
                {
                    taskInfo.RegisteredFilters.Remove(filter);
                    // A task is shown again only once no filter still lists it, so removing one of
                    // two matching filters leaves visibility unchanged.
                    if (taskInfo.RegisteredFilters.Count == 0)
                        taskInfo.TimeSpanItem.Visible = true;
                }
            }
        }
    }

    /// <summary>
    /// The task filter that is applied with advanced conditions.
    /// </summary>
    public class AdvancedFilter : BaseTaskFilter
    {
        /// <summary>
        /// Initializes a new instance of the AdvancedFilter.
        /// </summary>
        public AdvancedFilter()
            : base(null)
        {
            this.Conditions = new List<ConditionTaskFilter>();
        }

        /// <summary>
        /// Initializes a new instance of the AdvancedFilter.
        /// </summary>
        /// <param name="name">The name of the filter.</param>
        /// <param name="conditions">The list of conditions of the filter.</param>
        public AdvancedFilter(string name, List<ConditionTaskFilter> conditions): this()
        {
            Name = name;
            // The list is stored as given, so later changes to the caller's list also change this
            // filter's conditions.
            this.Conditions = conditions;
        }

        /// <summary>
        /// Gets a list of conditions of the filter.
        /// </summary>
        public List<ConditionTaskFilter> Conditions
        {
            get;
            private set;
        }

        /// <summary>
        /// Clones a new instance of AdvancedFilter with a copy of its values.
        /// </summary>
        /// <returns>An instance of cloned filter.</returns>
        public override BaseTaskFilter Clone()
        {
            // The memberwise clone from the base shares the Conditions list, so it is replaced
            // right after with per-condition clones.
            AdvancedFilter clonedFilter = base.Clone() as AdvancedFilter;
            // Each condition is cloned, so editing the copy's rows leaves this filter unchanged;
            // ConvertAll throws if Conditions is null.
            clonedFilter.Conditions = Conditions.ConvertAll(condition => condition.Clone() as ConditionTaskFilter);
            return clonedFilter;
        }

        /// <summary>
        /// Conditions are folded strictly left to right with no precedence: A or B and C is
        /// evaluated as (A or B) and C. For example, true, false, false gives (true or false) =
        /// true, then true and false = false.
        /// </summary>
        internal override bool Verify(BaseTaskFilter.TaskInfo taskInfo)
        {
            // With no conditions the result stays false, so an empty filter matches no task.
            bool newResult = false;
            if (Conditions.Count > 0)
            {
                ConditionTaskFilter condition0 = Conditions[0];
                // The first condition's CombinationOperator is ignored; it only starts the chain.
                bool newConditionResult = condition0.Verify(taskInfo);

                for (int index = 1; index < Conditions.Count; index++)
                {
                    ConditionTaskFilter condition = Conditions[index];
                    // An operator value other than And or Or leaves the running result unchanged.
                    switch (condition.CombinationOperator)
                    {
                        case CombinationOperator.And:
                            newConditionResult = condition.VerifyAnd(taskInfo, newConditionResult);
                            break;
                        case CombinationOperator.Or:
                            // Short-circuits: once the running result is true, the condition after
                            // Or is not evaluated.
                            newConditionResult = !newConditionResult ? condition.VerifyOr(taskInfo, newConditionResult) : newConditionResult;
                            break;
                    }
                }
                newResult = newConditionResult ? true : false;
            }

            // Returns the match result and also adds this filter to, or removes it from, the
            // task's registered list.
            return UpdateVerifyResult(taskInfo, newResult);
        }

        /// <summary>
        /// Replaces the name and the condition list as a whole; the commands rely on this to swap
        /// old and new lists for undo.
        /// </summary>
        internal void UpdateFilterAction(string newName, List<ConditionTaskFilter> newConditions)
        {
            Name = newName;
            Conditions = newConditions;
        }
    }


    partial class ConditionTaskFilter
    {
        //-----------------------------------------------This partial class implements predefined methods that are used on the verfication-----------------------------------------------

        internal bool VerifyAnd(BaseTaskFilter.TaskInfo taskInfo, bool result)
        {
            // Skips evaluating this condition when the running result is already false.
            return !result ? false : Verify(taskInfo);
        }

        internal bool VerifyOr(BaseTaskFilter.TaskInfo taskInfo, bool result)
        {
            // Skips evaluating this condition when the running result is already true.
            return result ? true : Verify(taskInfo);
        }
    }
}
