using C1.Win.RenvaLin;
using System;
using System.ComponentModel;
using System.Xml;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// Gets completed tasks.
    /// </summary>
    public class CompletedTasksFilter : BaseTaskFilter
    {
        /// <summary>
        /// Apply filter.
        /// </summary>
        /// <param name="task">The <see cref="BaseTask"/> to filter.</param>
        /// <returns>
        /// Returns a boolean value that indicates whether the specified task meets the filtering criteria.
        /// </returns>
        public override bool ApplyFilter(BaseTask task)
        {

            // PercentComplete is treated as a fraction, so 1 means fully done; this and
            // IncompleteTasksFilter split every task between them.
            return task.PercentComplete >= 1;
        }

        internal override string NodeName
        {
            get
            {
                return "completedTasks";
            }
        }

        public override object Clone()
        {
            // Clone keeps the ID so copies match the original filter.
            return new CompletedTasksFilter() { ID = ID };
        }

    }

    /// <summary>
    /// Gets incomplete tasks.
    /// </summary>
    public class IncompleteTasksFilter : BaseTaskFilter
    {
        /// <summary>
        /// Apply filter.
        /// </summary>
        /// <param name="task">The <see cref="BaseTask"/> to filter.</param>
        /// <returns>
        /// Returns a boolean value that indicates whether the specified task meets the filtering criteria.
        /// </returns>
        public override bool ApplyFilter(BaseTask task)
        {
            return task.PercentComplete < 1;
        }

        internal override string NodeName
        {
            get
            {
                return "incompleteTasks";
            }
        }

        public override object Clone()
        {
            return new IncompleteTasksFilter() { ID = ID };
        }
    }

    /// <summary>
    /// Gets milestone tasks.
    /// </summary>
    public class MilestoneTasksFilter : BaseTaskFilter
    {
        /// <summary>
        /// Apply filter.
        /// </summary>
        /// <param name="task">The <see cref="BaseTask"/> to filter.</param>
        /// <returns>
        /// Returns a boolean value that indicates whether the specified task meets the filtering criteria.
        /// </returns>
        public override bool ApplyFilter(BaseTask task)
        {
            BarType barType = task.IdentifyBarType();
            // Duration-only milestones count as milestones too, so this overlaps
            // DurationOnlyTasksFilter only through the bar-type check.
            if (barType == BarType.Milestone || barType == BarType.DurationOnlyMilestone)
                return true;
            return false;
        }

        public override object Clone()
        {
            return new MilestoneTasksFilter() { ID = ID };
        }

        internal override string NodeName
        {
            get
            {
                return "milestoneTasks";
            }
        }
    }

    /// <summary>
    /// Gets summary tasks (except rollup tasks).
    /// </summary>
    public class SummaryTasksFilter : BaseTaskFilter
    {
        /// <summary>
        /// Apply filter.
        /// </summary>
        /// <param name="task">The <see cref="BaseTask"/> to filter.</param>
        /// <returns>
        /// Returns a boolean value that indicates whether the specified task meets the filtering criteria.
        /// </returns>
        public override bool ApplyFilter(BaseTask task)
        {
            // GroupTask2 instances are excluded even when Summary is set.
            if (task is GroupTask2)
                return false;
            return task.Summary;
        }

        public override object Clone()
        {
            return new SummaryTasksFilter() { ID = ID };
        }

        internal override string NodeName
        {
            get
            {
                return "summaryTasks";
            }
        }
    }

    /// <summary>
    /// Gets duration-only tasks.
    /// </summary>
    public class DurationOnlyTasksFilter : BaseTaskFilter
    {
        /// <summary>
        /// Apply filter.
        /// </summary>
        /// <param name="task">The <see cref="BaseTask"/> to filter.</param>
        /// <returns>
        /// Returns a boolean value that indicates whether the specified task meets the filtering criteria.
        /// </returns>
        public override bool ApplyFilter(BaseTask task)
        {
            // Only the plain DurationOnly bar type passes; DurationOnlyMilestone is left to
            // MilestoneTasksFilter.
            return task.IdentifyBarType() == BarType.DurationOnly;
        }

        public override object Clone()
        {
            return new DurationOnlyTasksFilter() { ID = ID };
        }

        internal override string NodeName
        {
            get
            {
                return "durationOnly";
            }
        }
    }

}

#region DateRangeFilter
namespace C1.Win.RenvaLin
{
  /// <summary>
  /// Gets filtered tasks that are between the specified dates.
  /// </summary>
  [TypeConverter(typeof(DateRangeFilterConverter))]
  public class DateRangeFilter : BaseTaskFilter
  {
    private System.DateTime _startRange;
    private System.DateTime _endRange;
    private DateRangeFilterEditor _editor;

    /// <summary>
    /// The parameterless constructor leaves both dates at DateTime.MinValue until they are loaded
    /// or set.
    /// </summary>
    internal DateRangeFilter() 
    {
    }

    /// <summary>
    /// Creates a filter instance.
    /// </summary>
    /// <param name="startRange">Specifies the filter start date.</param>
    /// <param name="endRange">Specifies the filter end date.</param>
    public DateRangeFilter(System.DateTime startRange, System.DateTime endRange)
    {
      _startRange = startRange;
      _endRange = endRange;
    }

    /// <summary>
    /// Gets or sets the filter start date.
    /// </summary>
    public System.DateTime StartRange
    {
      get
      {
        return _startRange;
      }
      set
      {
        _startRange = value;
      }
    }

    /// <summary>
    /// Gets or sets the filter end date.
    /// </summary>
    public System.DateTime EndRange
    {
      get
      {
        return _endRange;
      }
      set
      { 
        _endRange = value;
      }
    }

    internal override string NodeName
    {
      get
      {
        return "dateRange";
      }
    }

    /// <summary>
    /// Apply filter.
    /// </summary>
    /// <param name="task">The <see cref="BaseTask"/> to filter.</param>
    /// <returns>
    /// Returns a boolean value that indicates whether the specified task meets the filtering criteria.
    /// </returns>
    public override bool ApplyFilter(BaseTask task)
    {
      DateTime? start = task.GetBoundaryStart();
      // Both range ends are inclusive. A task passes if its start or its finish falls inside, so
      // one that spans the whole range without either end inside is rejected.
      if (start.HasValue && start.Value >= this.StartRange && start.Value <= this.EndRange)
        return true;
      DateTime? finish = task.GetBoundaryFinish();
      if (finish.HasValue && finish.Value >= this.StartRange && finish.Value <= this.EndRange)
        return true;
      return false;
    }

    internal override ITaskFilterEditor GetEditor()
    {
      if (_editor == null)
      {
        // The editor is created on first use and reused, so one filter instance shares one editor.
        _editor = new DateRangeFilterEditor();
      }
      return _editor;
    }

    /// <summary>
    /// Creates a deep copy of the <see cref="BaseTaskFilter"/> instance.
    /// </summary>
    public override object Clone()
    {
      // The editor is not copied; the clone creates its own when asked.
      return new DateRangeFilter(StartRange, EndRange) { ID = ID };
    }

    internal override void SaveAttributes(System.Xml.XmlWriter writer)
    {
      base.SaveAttributes(writer);
      XmlAttributeHelper.WriteAttribute(writer, "startRange", StartRange);
      XmlAttributeHelper.WriteAttribute(writer, "endRange", EndRange);
    }

    internal override void LoadAttributes(System.Xml.XmlNode node)
    {
      base.LoadAttributes(node);
      // Dates are read after the base ID so the attribute order matches SaveAttributes.
      StartRange = XmlAttributeHelper.ReadDateTime(node, "startRange").GetValueOrDefault();
      EndRange = XmlAttributeHelper.ReadDateTime(node, "endRange").GetValueOrDefault();
    }
  }
}
#endregion
