using System;
using System.Linq;
using System.Collections.Generic;
using C1.Win.BrateTra.Util;
using System.ComponentModel;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Represents the a validation rule to compare two values.
    /// </summary>
    public class CompareRule : ValidationRule
    {
        /// <summary>
        /// A property to compare with the current property.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(null)]
        [C1Description("RCC.OtherProperty", "A property to compare with the current property.")]
        public string OtherProperty { get; set; }

        /// <summary>
        /// Validates the current value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <returns>A value that indicates validation result.</returns>
        public override EditorValidationFailedReason Validate(object value)
        {
            // get owner column
            var col = ParentCollection?.Column?.parentCollection as ColumnCollection;
            // Any missing piece of context (column, collection, grid, edit handler, edited row)
            // makes the rule fail, not pass.
            if (col == null) return EditorValidationFailedReason.Compare;

            // try to find other property column
            BrateTraBase grid;
            // OtherProperty must name a column in the same grid.
            if (!col.Contains(OtherProperty))
                return EditorValidationFailedReason.Compare;

            // get edit handler
            grid = col.Grid;
            if (grid == null) return EditorValidationFailedReason.Compare;
            var eh = grid.EditHandler;
            if (eh == null) return EditorValidationFailedReason.Compare;

            // get row being edited
            int dataIndex = eh.editRow;
            // -1 means no row is being edited, so there is no value to compare with.
            if (dataIndex == -1) return EditorValidationFailedReason.Compare;

            // get other property value
            var other = grid.GetData(dataIndex, OtherProperty);

            // compare values
            if (other != null)
            {
                // The edited value is coerced to the other value's runtime type before comparing,
                // so "5" matches the number 5.
                var value1 = Types.Coerce(value, other.GetType());
                if (Types.Compare(value1, other) == 0) return EditorValidationFailedReason.None;
            }
            else
            {
                // When the other cell is null, only a null or empty value counts as matching.
                var s = value != null ? value.ToString() : null;
                if (string.IsNullOrEmpty(s)) return EditorValidationFailedReason.None;
            }

            // not equal
            return EditorValidationFailedReason.Compare;
        }
    }

    /// <summary>
    /// Represents the validation rule that the value be the minimum and maximum values.
    /// </summary>
    public class RangeRule : ValidationRule
    {
        /// <summary>
        /// The minimum allowed field value.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(null)]
        [C1Description("RCC.Minimum", "The minimum allowed field value.")]
        public object Minimum { get; set; }

        /// <summary>
        /// The maximum allowed field value.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(null)]
        [C1Description("RCC.Maximum", "The maximum allowed field value.")]
        public object Maximum { get; set; }

        /// <summary>
        /// Validates the current value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <returns>A value that indicates validation result.</returns>
        public override EditorValidationFailedReason Validate(object value)
        {
            // The rule applies only when both bounds are set; if either is missing, every value
            // passes.
            var min = Minimum;
            if (min == null) return EditorValidationFailedReason.None;

            var max = Maximum;
            if (max == null) return EditorValidationFailedReason.None;

            // The value is coerced to the Minimum's type. Maximum is expected to be comparable
            // with that type.
            var val = Types.Coerce(value, min.GetType());
            // A value that cannot be coerced fails the range check.
            if (val == null) return EditorValidationFailedReason.Range;

            // The range includes both ends: with Minimum 1 and Maximum 10, both 1 and 10 pass.
            if ((Types.Compare(min, val) <= 0) && (0 <= Types.Compare(max, val)))
                return EditorValidationFailedReason.None;

            return EditorValidationFailedReason.Range;
        }
    }

    /// <summary>
    /// Represents the a validation rule that requires a value to be inserted into a field.
    /// </summary>
    public class RequiredRule : ValidationRule
    {
        /// <summary>
        /// An value that indicates whether an empty string is allowed.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RCC.AllowEmptyStrings", "An value that indicates whether an empty string is allowed.")]
        [DefaultValue(false)]
        public bool AllowEmptyStrings { get; set; }

        /// <summary>
        /// Validates the current value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <returns>A value that indicates validation result.</returns>
        public override EditorValidationFailedReason Validate(object value)
        {
            // With empty strings allowed, every value passes, null included.
            if (AllowEmptyStrings) return EditorValidationFailedReason.None;
            // Null and any value whose ToString is empty are both treated as missing.
            var s = value != null ? value.ToString() : null;
            if (string.IsNullOrEmpty(s))
                return EditorValidationFailedReason.Required;
            return EditorValidationFailedReason.None;
        }
    }

    /// <summary>
    /// Represents the a validation rule requires a length be within a specified range.
    /// </summary>
    public class StringLengthRule : ValidationRule
    {
        /// <summary>
        /// The minimum length of a string in the editor.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RCC.MinimumLength", "The minimum length of a string in the editor.")]
        [DefaultValue(0)]
        public int MinimumLength { get; set; }

        /// <summary>
        /// The maximum length of a string in the editor.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RCC.MaximumLength", "The maximum length of a string in the editor.")]
        [DefaultValue(Int32.MaxValue)]
        public int MaximumLength { get; set; } = Int32.MaxValue;

        /// <summary>
        /// Validates the current value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <returns>A value that indicates validation result.</returns>
        public override EditorValidationFailedReason Validate(object value)
        {
            // Null counts as length 0, so with MinimumLength 0 it passes. Non-string values are
            // measured by their ToString text.
            var length = value != null ? value.ToString().Length : 0;
            // Both limits are inclusive: with 2..5, "ab" and "abcde" pass.
            if (MinimumLength <= length && length <= MaximumLength)
                return EditorValidationFailedReason.None;
            return EditorValidationFailedReason.StringLength;
        }
    }

    /// <summary>
    /// Represents the validation rule to be applied when validating.
    /// </summary>
    public abstract class ValidationRule
    {
        /// <summary>
        /// The constructor is internal, so new rule kinds can only be defined in this assembly.
        /// </summary>
        internal ValidationRule()
        { }

        /// <summary>
        /// An error message to associate with a validation control if validation fails.
        /// </summary>
        [C1Category("Behavior")]
        [DefaultValue(null)]
        [C1Description("RCC.ErrorMessage", "An error message to associate with a validation control if validation fails.")]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Validates the current value.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <returns>A value that indicates validation result.</returns>
        public abstract EditorValidationFailedReason Validate(object value);

        /// <summary>
        /// Set by the collection when a rule is added or inserted, and cleared when it is removed.
        /// CompareRule uses it to find its column and grid.
        /// </summary>
        internal ValidationRuleCollection ParentCollection { get; set; }
    }

    /// <summary>
    /// Represents the collection of <see cref="ValidationRule"/> instances.
    /// </summary>
    public class ValidationRuleCollection : IList<ValidationRule>
    {
        List<ValidationRule> _list = new List<ValidationRule>();

        internal ValidationRuleCollection(Column column)
        {
            Column = column;
        }

        /// <summary>
        /// Gets or sets the <see cref="ValidationRule"/> object at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the <see cref="ValidationRule"/> object to get or set.</param>
        /// <returns>The <see cref="ValidationRule"/> object at the specified index.</returns>
        public ValidationRule this[int index]
        {
            get
            {
                return _list[index];
            }
            set
            {
                var old = _list[index];
                if (old != null) old.ParentCollection = null;
                if (value != null) value.ParentCollection = this;
                _list[index] = value;
            }
        }

        /// <summary>
        /// Gets the number of <see cref="ValidationRule"/> objects in the collection.
        /// </summary>
        /// <returns>The number of <see cref="ValidationRule"/> objects in the collection.</returns>
        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>
        /// Indicates whether the collection is read only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Adds a <see cref="ValidationRule"/> object to the collection.
        /// </summary>
        /// <param name="item">The <see cref="ValidationRule"/> object to add to the collection.</param>
        public void Add(ValidationRule item)
        {
            // A rule added here takes this collection as its parent. A null item is still stored.
            if (item != null) item.ParentCollection = this;
            _list.Add(item);
        }

        /// <summary>
        /// Adds the elements of the collection to this <see cref="ValidationRule"/>.
        /// </summary>
        /// <param name="collection">The collection whose elements should be added to this <see cref="ValidationRule"/>.</param>
        public void AddRange(IEnumerable<ValidationRule> collection)
        {
            foreach (var rule in collection)
            {
                Add(rule);
            }
        }

        /// <summary>
        /// Removes all <see cref="ValidationRule"/> objects from the collection.
        /// </summary>
        public void Clear()
        {
            _list.Clear();
        }

        /// <summary>
        /// Verifies that a particular <see cref="ValidationRule"/> object belongs to the collection.
        /// </summary>
        /// <param name="item">The <see cref="ValidationRule"/> object to verify.</param>
        /// <returns>true if item belongs to the collection; otherwise, false.</returns>
        public bool Contains(ValidationRule item)
        {
            return _list.Contains(item);
        }

        /// <summary>
        /// Copies the entire collection to a compatible one-dimensional array, starting at the specified index of the target array.
        /// </summary>
        /// <param name="array">The one-dimensional array that is the destination of the elements copied from the collection. 
        /// The array must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        public void CopyTo(ValidationRule[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Searches for the specified <see cref="ValidationRule"/> object and returns 
        /// the zero-based index of the first occurrence within the collection.
        /// </summary>
        /// <param name="item">The <see cref="ValidationRule"/> object to locate in the collection.</param>
        /// <returns>If found, the zero-based index of the <see cref="ValidationRule"/> within the collection;
        /// otherwise, –1.</returns>
        public int IndexOf(ValidationRule item)
        {
            return _list.IndexOf(item);
        }

        /// <summary>
        /// Inserts a <see cref="ValidationRule"/> object into the collection at the specified location.
        /// </summary>
        /// <param name="index">The zero-based index where you want to insert the <see cref="ValidationRule"/>.</param>
        /// <param name="item">The <see cref="ValidationRule"/> object to insert.</param>
        public void Insert(int index, ValidationRule item)
        {
            if (item != null) item.ParentCollection = this;
            _list.Insert(index, item);
        }

        public IEnumerator<ValidationRule> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Removes the first occurrence of a specific <see cref="ValidationRule"/> object from the collection.
        /// </summary>
        /// <param name="item">The <see cref="ValidationRule"/> object to remove from the collection.</param>
        /// <returns>true if item was successfully removed; otherwise, false.
        /// This method also returns false if item does not occur in the collection.</returns>
        public bool Remove(ValidationRule item)
        {
            // The parent is cleared even when the item is not in this list.
            if (item != null) item.ParentCollection = null;
            return _list.Remove(item);
        }

        /// <summary>
        /// Removes the <see cref="ValidationRule"/> object at the specified index from the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the <see cref="ValidationRule"/> object to remove.</param>
        public void RemoveAt(int index)
        {
            // Reads the rule through the indexer first, so a bad index throws before anything is
            // changed.
            var rule = this[index];
            if (rule != null) rule.ParentCollection = null;
            _list.RemoveAt(index);
        }

        /// <summary>
        /// Gets the relative Column.
        /// </summary>
        internal Column Column { get; }
    }
}
