using System;
using System.ComponentModel;
using System.Collections.Generic;
using C1.Win.RenvaLin.Localization;
using System.Linq;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// Represents the combination operator of two compound conditions.
    /// </summary>
    public enum CombinationOperator
    {
        /// <summary>
        /// The And operator.
        /// </summary>
        And,

        /// <summary>
        /// The Or operator.
        /// </summary>
        Or
    }

    /// <summary>
    /// Represents a field (column) of tasks.
    /// </summary>
    public enum FilterField
    {
        /// <summary>
        /// No particular field.
        /// </summary>
        None,

        /// <summary>
        /// A task constraint date filter field.
        /// </summary>
        ConstraintDate,

        /// <summary>
        /// A task constraint type filter field.
        /// </summary>
        ConstraintType,

        /// <summary>
        /// A task deadline filter field.
        /// </summary>
        Deadline,

        /// <summary>
        /// A task duration filter field.
        /// </summary>
        Duration,

        /// <summary>
        /// A task duration (without deadline and elapsed period ) filter field.
        /// </summary>
        DurationOnly,

        /// <summary>
        /// A duration unit filter field.
        /// </summary>
        DurationUnits,

        /// <summary>
        /// A task finish date filter field.
        /// </summary>
        Finish,

        /// <summary>
        /// A milestone filter field.
        /// </summary>
        Milestone,

        /// <summary>
        /// A task scheduling mode filter field.
        /// </summary>
        Mode,

        /// <summary>
        /// A task name filter field.
        /// </summary>
        Name,

        /// <summary>
        /// A task note filter field.
        /// </summary>
        Notes,

        /// <summary>
        /// A task outline level filter field.
        /// </summary>
        OutlineLevel,

        /// <summary>
        /// A task percent complete filter field.
        /// </summary>
        PercentComplete,

        /// <summary>
        /// A task resource name filter field.
        /// </summary>
        ResourceNames,

        /// <summary>
        /// A task start date filter field.
        /// </summary>
        Start,

        /// <summary>
        /// A summary task filter field.
        /// </summary>
        Summary,

        /// <summary>
        /// A custom field filter field.
        /// </summary>
        Custom
    };

    /// <summary>
    /// Represents an advanced filter that is translated from its condition like Ms-Project.
    /// </summary>
    public abstract class TestOperator
    {
        /// <summary>
        /// Name doubles as the display text in the grid and as the identity ValidateCondition
        /// compares against.
        /// </summary>
        private string _name;

        /// <summary>
        /// Initializes a new instance of the TestOperator.
        /// </summary>
        /// <param name="name">The name of the test operator.</param>
        protected TestOperator(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Gets the name of the test operator.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }
    }

    /// <summary>
    /// Represents a base test operator that handles IComparable objects.
    /// </summary>
    public abstract class BaseTestOperator : TestOperator
    {
        internal BaseTestOperator(string name) : base(name)
        {
        }

        /// <summary>
        /// Both arguments must be non-null; the implementations call s.CompareTo(t) directly.
        /// </summary>
        internal abstract bool Test(IComparable s, IComparable t);
    }

    /// <summary>
    /// Represents a conditional test operator that handles value of a string.
    /// </summary>
    public abstract class StringTestOperator : TestOperator
    {
        internal StringTestOperator(string name) : base(name)
        {
        }

        /// <summary>
        /// Implementations handle null arguments themselves rather than throwing.
        /// </summary>
        internal abstract bool Filter(string s, string t);
    }

    /// <summary>
    /// Represent a test operator of Equal.
    /// </summary>
    public class IsEqualToOperator : BaseTestOperator
    {
        internal IsEqualToOperator(string name) : base(name)
        {
        }

        internal override bool Test(IComparable s, IComparable t)
        {
            // Equality relies on CompareTo, so s and t must be comparable types; mismatched types
            // typically throw ArgumentException.
            return s.CompareTo(t) == 0;
        }
    }

    /// Represent a test operator of Does Not Equal.
    public class IsNotEqualToOperator : BaseTestOperator
    {
        internal IsNotEqualToOperator(string name) : base(name)
        {
        }

        internal override bool Test(IComparable s, IComparable t)
        {
            return s.CompareTo(t) != 0;
        }
    }

    /// <summary>
    /// Represent a test operator of Is Greater Than.
    /// </summary>
    public class IsGreaterThanOperator : BaseTestOperator
    {
        internal IsGreaterThanOperator(string name) : base(name)
        {
        }

        internal override bool Test(IComparable s, IComparable t)
        {
            return s.CompareTo(t) > 0;
        }
    }

    /// <summary>
    /// Represent a test operator of Is Greater Than Or Equal To.
    /// </summary>
    public class IsGreaterThanOrEqualToOperator : BaseTestOperator
    {
        internal IsGreaterThanOrEqualToOperator(string name) : base(name)
        {
        }

        internal override bool Test(IComparable s, IComparable t)
        {
            return s.CompareTo(t) >= 0;
        }
    }

    /// <summary>
    /// Represent a test operator of Is Less Than.
    /// </summary>
    public class IsLessThanOperator : BaseTestOperator
    {
        internal IsLessThanOperator(string name)
            : base(name)
        {
        }

        internal override bool Test(IComparable s, IComparable t)
        {
            return s.CompareTo(t) < 0;
        }
    }

    /// <summary>
    /// Represent a test operator of Is Less Than Or Equal To.
    /// </summary>
    public class IsLessThanOrEqualToOperator : BaseTestOperator
    {
        internal IsLessThanOrEqualToOperator(string name) : base(name)
        {
        }

        internal override bool Test(IComparable s, IComparable t)
        {
            return s.CompareTo(t) <= 0;
        }
    }

    /// <summary>
    /// Represent a test operator of Is Within.
    /// </summary>
    public class IsWithinOperator : BaseTestOperator
    {
        internal IsWithinOperator(string name) : base(name)
        {
        }

        internal override bool Test(IComparable s, IComparable t)
        {
            // Evaluated with the same comparison as the greater-than-or-equal operator.
            return s.CompareTo(t) >= 0;
        }
    }

    /// <summary>
    /// Represent a test operator of Is Not Within.
    /// </summary>
    public class IsNotWithinOperator : BaseTestOperator
    {

        internal IsNotWithinOperator(string name) : base(name)
        {
        }

        internal override bool Test(IComparable s, IComparable t)
        {
            // Evaluated with the same comparison as the less-than operator.
            return s.CompareTo(t) < 0;
        }
    }

    /// <summary>
    /// Represent a test operator of Contain.
    /// </summary>
    public class ContainsOperator : StringTestOperator
    {
        internal ContainsOperator(string name) : base(name)
        {
        }

        /// <summary>
        /// A null s or t never matches; matching ignores case under the current culture, so
        /// "Design" contains "sign".
        /// </summary>
        internal override bool Filter(string s, string t)
        {
            if (s != null)
            {
                if (t != null)
                    return s.IndexOf(t, StringComparison.CurrentCultureIgnoreCase) != -1;
                else
                    return false;
            }

            return false;
        }
    }

    /// <summary>
    /// Represent a test operator of Does Not Contain.
    /// </summary>
    public class DoesNotContainOperator : StringTestOperator
    {
        internal DoesNotContainOperator(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Exact complement of Contains for the null cases: a null s or t always counts as not
        /// containing.
        /// </summary>
        internal override bool Filter(string s, string t)
        {
            if (s != null)
            {
                if (t != null)
                    return s.IndexOf(t, StringComparison.CurrentCultureIgnoreCase) == -1;
                else
                    return true;
            }

            return true;
        }
    }

    /// <summary>
    /// Represent a test operator of Contains Exactly.
    /// </summary>
    public class ContainsExactlyOperator : StringTestOperator
    {
        internal ContainsExactlyOperator(string name) : base(name)
        {
        }

        /// <summary>
        /// Whole-string comparison ignoring case, so "Review" matches "review" but not "Review 2".
        /// </summary>
        internal override bool Filter(string s, string t)
        {
            if (s != null)
            {
                if (t != null)
                    return string.Compare(s, t, true) == 0;
                else
                    return false;
            }

            return false;
        }
    }

    /// <summary>
    /// Represent a collection of supported test operators.
    /// </summary>
    public static class TestOperators
    {
        /// <summary>
        /// No particular test operator.
        /// </summary>
        public static TestOperator None = null;

        /// <summary>
        /// Represent a test operator of Equal.
        /// </summary>
        public static BaseTestOperator Equal = new IsEqualToOperator(Strings.Operator.IsEqualToOperator);

        /// <summary>
        /// Represent a test operator of Does Not Equal.
        /// </summary>
        public static BaseTestOperator DoesNotEqual = new IsNotEqualToOperator(Strings.Operator.IsNotEqualToOperator);

        /// <summary>
        /// Represent a test operator of Is Greater Than.
        /// </summary>
        public static BaseTestOperator IsGreaterThan = new IsGreaterThanOperator(Strings.Operator.IsGreaterThanOperator);

        /// <summary>
        /// Represent a test operator of Is Greater Than Or Equal To.
        /// </summary>
        public static BaseTestOperator IsGreaterThanOrEqualTo = new IsGreaterThanOrEqualToOperator(Strings.Operator.IsGreaterThanOrEqualToOperator);

        /// <summary>
        /// Represent a test operator of Is Less Than.
        /// </summary>
        public static BaseTestOperator IsLessThan = new IsLessThanOperator(Strings.Operator.IsLessThanOperator);

        /// <summary>
        /// Represent a test operator of Is Less Than Or Equal To.
        /// </summary>
        public static BaseTestOperator IsLessThanOrEqualTo = new IsLessThanOrEqualToOperator(Strings.Operator.IsLessThanOrEqualToOperator);

        /// <summary>
        /// Represent a test operator of Is Within.
        /// </summary>
        public static BaseTestOperator IsWithin = new IsWithinOperator(Strings.Operator.IsWithinOperator);

        /// <summary>
        /// Represent a test operator of Is Not Within.
        /// </summary>
        public static BaseTestOperator IsNotWithin = new IsNotWithinOperator(Strings.Operator.IsNotWithinOperator);

        /// <summary>
        /// Represent a test operator of Contain.
        /// </summary>
        public static StringTestOperator Contain = new ContainsOperator(Strings.Operator.ContainsOperator);

        /// <summary>
        /// Represent a test operator of Does Not Contain.
        /// </summary>
        public static StringTestOperator DoesNotContain = new DoesNotContainOperator(Strings.Operator.DoesNotContainOperator);

        /// <summary>
        /// Represent a test operator of Contains Exactly.
        /// </summary>
        public static StringTestOperator ContainExactly = new ContainsExactlyOperator(Strings.Operator.ContainsExactlyOperator);
    }

    /// <summary>
    /// Represents the base class of task filters. Any filter applied to RenvaLin should be subclass of this class.
    /// </summary>
    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public abstract partial class BaseTaskFilter
    {
        /// <summary>
        /// Initializes a new instance of the BaseTaskFilter.
        /// </summary>
        /// <param name="name">The name of the task filter.</param>
        protected BaseTaskFilter(string name)
        {
            // Name may be null; AdvancedFilter's parameterless constructor passes null.
            _name = name;
        }

        /// <summary>
        /// Gets the name of the filter.
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Clones a new instance of BaseTaskFilter with a copy of its values.
        /// </summary>
        /// <returns>An instance of cloned filter.</returns>
        public virtual BaseTaskFilter Clone()
        {
            // Shallow copy: reference fields are shared with the original, so subclasses must
            // replace any mutable members themselves.
            return this.MemberwiseClone() as BaseTaskFilter;
        }

        internal abstract bool Verify(TaskInfo taskInfo);

        /// <summary>
        /// Keeps the registration list free of duplicates: a match adds this filter once and a miss
        /// removes it. Returns the match result itself.
        /// </summary>
        internal bool UpdateVerifyResult(TaskInfo taskInfo, bool newResult)
        {
            // The list is mutated in place; RemoveFilters and the visibility logic read this same
            // list.
            IList<BaseTaskFilter> filters = taskInfo.RegisteredFilters;
            bool result = true;

            if (newResult && !filters.Contains(this))
                filters.Add(this);
            if (!newResult)
            {
                if (filters.Contains(this))
                    filters.Remove(this);
                result = false;
            }

            return result;
        }
    }

    // partial classes that encapsule some methods for filtration
    partial class BaseTaskFilter
    {
        //-----------------------------------------------This partial class implements the predefined none filter-----------------------------------------------
        
        // the filter object singleton that filters all tasks to display
        static BaseTaskFilter _filterAll = new AllTaskFilter();

        // gets the filter that filters all tasks as default value
        internal static BaseTaskFilter FilterAll
        {
            get
            {
                return _filterAll;
            }
        }

        /// <summary>
        /// The filter that filters all tasks.
        /// </summary>
        private class AllTaskFilter : BaseTaskFilter
        {
            internal AllTaskFilter()
                : base(Strings.Filter.NoFilter)
            {
            }

            /// <summary>
            /// Accepts every task, which is what lets it serve as the no-filter default.
            /// </summary>
            internal override bool Verify(TaskInfo taskInfo)
            {
                return true;
            }
        }

        //-----------------------------------------------This partial class implements some commonly used methods for TaskFilter-----------------------------------------------

        /// <summary>
        /// The class that records some task information that are relevant to applying filters.
        /// </summary>
        protected internal class TaskInfo
        {
            /// <summary>
            /// Initializes a new instance of the TaskInfo for the specified item.
            /// </summary>
            /// <param name="item">The specified item of GanttView to be filtered.</param>
            public TaskInfo(BaseScheduleItem item)
            {
                // RegisteredFilters starts empty, which RemoveFilters treats as "no filter hides
                // this task".
                TimeSpanItem = item;
                // A new list per task, so registrations are never shared between tasks.
                RegisteredFilters = new List<BaseTaskFilter>();
            }

            /// <summary>
            /// Gets the item of GanttView that is being filtered.
            /// </summary>
            public BaseScheduleItem TimeSpanItem { get; private set; }

            internal IList<BaseTaskFilter> RegisteredFilters { get; private set; }
        }
    }
}
