using System;
#if WINFORMS
using C1.Win.FlexReport.ScriptEngine;
#else
using C1.Xaml.FlexReport.ScriptEngine;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Abstract class that represents field of data source and field of calculated field.
    /// </summary>
    public abstract class DataField : IReadonlyScriptValue
    {
        /// <summary>
        /// Gets the field name.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Gets a value indicating whether the field is a calculated field.
        /// </summary>
        public abstract bool Calculated { get; }

        /// <summary>
        /// Gets the field type.
        /// </summary>
        public abstract Type Type { get; }

        #region IScriptValue members

        /// <summary>
        /// Gets the field value.
        /// </summary>
        public abstract object Value { get; }

        #endregion IScriptValue members
        #region IReadonlyScriptValue members

        /// <summary>
        /// Lets the script engine read the field through the read-only interface by returning
        /// Value.
        /// </summary>
        object IReadonlyScriptValue.GetValue()
        {
            return this.Value;
        }

        #endregion IReadonlyScriptValue members
    }
}
