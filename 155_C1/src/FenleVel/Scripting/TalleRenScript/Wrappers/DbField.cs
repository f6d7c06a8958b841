using C1.FenleVel;
using C1.TalleRen;
using C1.FenleVel.DataBinding;
using System.Reflection;

namespace C1.FenleVel.Scripting.TalleRenScript.Wrappers
{
    /// <summary>
    /// A field object that is bound to a database field.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
        [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class DbField
    {
        #region fields
        internal C1DataBinding DataBinding;
        internal int FieldIndex;
        #endregion

        #region constructors
        internal DbField(C1DataBinding dataBinding, int fieldIndex)
        {
            DataBinding = dataBinding;
            FieldIndex = fieldIndex;
        }
        #endregion

        #region properties

        /// <summary>
        /// Gets the value of the bound database field.
        /// </summary>
        public object Value
        {
            get
            {
                // The value is read each time it is requested, so it follows the binding's current
                // record rather than a value captured when this object was created.
                return DataBinding.Fields[FieldIndex].Value;
            }
        }
        #endregion
    }
}
