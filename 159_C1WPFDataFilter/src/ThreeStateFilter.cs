using C1.DataCollection;
using System;
using System.Collections.Generic;

namespace C1.WPF.DataFilter
{
    /// <summary>
    /// Represents a filter that allows the user to set three states of the data collection item properties.
    /// </summary>
    public class ThreeStateFilter : Filter
    {
        /// <summary>
        /// Three-state by default, so IsNullChecked takes part in IsNullExpression until
        /// IsThreeState is turned off.
        /// </summary>
        private bool _isThreeState = true;
        private bool _isTrueChecked;
        private bool _isFalseChecked;
        private bool _isNullChecked;
        private string _trueLabel;
        private string _falseLabel;
        private string _nullLabel;
        private string _selectAllLabel;

        /// <summary>
        /// <para>Gets or sets a value that represents a current state of <see cref="ThreeStateFilter"/> in a checked state.</para>
        /// </summary>
        /// <remarks>
        /// <para>Default value is <b>false</b>.</para>
        /// </remarks>
        public bool IsTrueChecked
        {
            get
            {
                return _isTrueChecked;
            }
            set
            {
                // Recomputed on every assignment, even one that repeats the current value. It is
                // true while the filter is not attached and false once it is.
                HasDetachedChanges = !(AttachedState == AttachedFilterState.Attached);
                SetField(ref _isTrueChecked, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a value that represents a current state of <see cref="ThreeStateFilter"/> in an unchecked state.</para>
        /// </summary>
        /// <remarks>
        /// <para>Default value is <b>false</b>.</para>
        /// </remarks>
        public bool IsFalseChecked
        {
            get
            {
                return _isFalseChecked;
            }
            set
            {
                HasDetachedChanges = !(AttachedState == AttachedFilterState.Attached);
                SetField(ref _isFalseChecked, value);
            }
        }

        /// <summary>
        /// True when the checks select nothing to filter by. In three-state mode that means all
        /// three are equal, either all checked or all clear. In two-state mode only the true and
        /// false checks are compared, and IsNullChecked is ignored. For example, two-state with
        /// both checked produces no expression.
        /// </summary>
        private bool IsNullExpression => IsThreeState && IsTrueChecked == IsFalseChecked && IsFalseChecked == IsNullChecked || !IsThreeState && IsTrueChecked == IsFalseChecked;

        /// <inheritdoc/>
        public override bool IsApplied => !IsNullExpression;

        /// <summary>
        /// <para>Gets or sets a value that represents a current state of <see cref="ThreeStateFilter"/> in an indeterminate state.</para>
        /// </summary>
        /// <remarks>
        /// <para>Default value is <b>false</b>.</para>
        /// </remarks>
        public bool IsNullChecked
        {
            get
            {
                return _isNullChecked;
            }
            set
            {
                HasDetachedChanges = !(AttachedState == AttachedFilterState.Attached);
                SetField(ref _isNullChecked, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether <see cref="ThreeStateFilter"/> allows user to set a third state.</para>
        /// </summary>
        /// <remarks>
        /// <para>Default value is <b>true</b>.</para>
        /// </remarks>
        public bool IsThreeState
        {
            get
            {
                return _isThreeState;
            }
            set
            {
                SetField(ref _isThreeState, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a label for the <see cref="ThreeStateFilter"/>.</para>
        /// </summary>
        public string SelectAllLabel
        {
            get
            {
                return _selectAllLabel;
            }
            set
            {
                SetField(ref _selectAllLabel, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a label for the <see cref="ThreeStateFilter"/> in a checked state.</para>
        /// </summary>
        public string TrueLabel
        {
            get
            {
                return _trueLabel;
            }
            set
            {
                SetField(ref _trueLabel, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a label for the <see cref="ThreeStateFilter"/> in an unchecked state.</para>
        /// </summary>
        public string FalseLabel
        {
            get
            {
                return _falseLabel;
            }
            set
            {
                SetField(ref _falseLabel, value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a label for the <see cref="ThreeStateFilter"/> in an indeterminate state.</para>
        /// </summary>
        public string NullLabel
        {
            get
            {
                return _nullLabel;
            }
            set
            {
                SetField(ref _nullLabel, value);
            }
        }

        /// <summary>
        /// <para>Gets a current expression for the instance of the <see cref="ThreeStateFilter"/>.</para>
        /// </summary>
        /// <remarks>
        /// <para>It is a <see cref="DataCollection.OperationExpression"/> type that will have <see cref="DataCollection.OperationExpression.FilterOperation"/> property assigned to <see cref="DataCollection.FilterOperation.In"/>, <see cref="DataCollection.OperationExpression.PropertyName"/> provided by the filter and <see cref="DataCollection.OperationExpression.Value"/> that represent an array of data collection items marked as filter.</para>
        /// </remarks>
        public override Expression Expression
        {
            get
            {
                if (!IsNullExpression)
                {
                    // Checked states are listed in the order true, false, null. With true and null
                    // checked, the result is In with [true, null].
                    List<object> states = new List<object>();
                    if (IsTrueChecked)
                    {
                        states.Add(true);
                    }

                    if (IsFalseChecked)
                    {
                        states.Add(false);
                    }

                    if (IsNullChecked)
                    {
                        states.Add(null);
                    }

                    OperationExpression expression = new OperationExpression()
                    {
                        FilterOperation = FilterOperation.In,
                        PropertyName = PropertyName,
                        Value = states.ToArray()
                    };
                    return expression;
                }
                // Null here means no filter at all, unlike ConditionalFilter, whose getter returns
                // an empty combination instead.
                return null;
            }
            set
            {
                // In restores each check from membership of that state in the array. Any other
                // operation, or a value that is not an OperationExpression, resets all three
                // checks.
                if (value is OperationExpression operationExpression)
                {
                    if (operationExpression.FilterOperation == FilterOperation.In)
                    {
                        object[] states = operationExpression.Value as object[];
                        IsTrueChecked = states.IndexOf(true) >= 0;
                        IsFalseChecked = states.IndexOf(false) >= 0;
                        IsNullChecked = states.IndexOf(null) >= 0;
                    }
                    else if (operationExpression.FilterOperation == FilterOperation.Equal)
                    {
                        // An EqualTo value that is not a bool, including null, selects the null
                        // state only.
                        bool? state = operationExpression.Value is bool ? (bool)operationExpression.Value : null;
                        IsTrueChecked = state == true;
                        IsFalseChecked = state == false;
                        IsNullChecked = state == null;
                    }
                    else
                    {
                        Reset();
                    }
                }
                else
                {
                    Reset();
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreeStateFilter"/> class. Initializes a new instance of the <see cref="Filter"/> class. Allows to setup property name and auto-generating state of this filter.
        /// </summary>
        public ThreeStateFilter() : base(string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreeStateFilter"/> class.
        /// </summary>
        /// <param name="propertyName">The name of the data collection item property that this filter represents.</param>
        /// <param name="isAutoGenerated">Determines is this filter can be removed by the user or not.</param>
        public ThreeStateFilter(string propertyName = "", bool isAutoGenerated = false) : base(propertyName, isAutoGenerated)
        {
        }

        /// <summary>
        /// Raises ValueChanged without touching any state and hands applyFilter to the handlers.
        /// </summary>
        internal void Apply(bool applyFilter)
        {
            OnValueChanged(new ValueChangedEventArgs() { ApplyFilter = applyFilter });
        }

        /// <summary>
        /// Sets all values of the <see cref="ThreeStateFilter"/> to null.
        /// </summary>
        public override void Reset(bool applyFilter = false)
        {
            // Clearing all three makes IsNullExpression true, so Expression becomes null. Each
            // assignment also recomputes HasDetachedChanges.
            IsTrueChecked = false;
            IsFalseChecked = false;
            IsNullChecked = false;

            OnValueChanged(new ValueChangedEventArgs() { ApplyFilter = applyFilter });
        }
    }
}
