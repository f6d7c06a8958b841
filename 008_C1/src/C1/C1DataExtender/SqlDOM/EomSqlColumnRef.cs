/*
 * Wraps a column reference of a caller-chosen expression type inside an element, so the element
 * can report a display name and be deep-copied. A new instance starts with a TColumnRef from its
 * parameterless constructor, and the property setter refuses null. Clone copies the base element
 * and then clones the embedded reference, so the copy and the original do not share one reference
 * object.
 */
using System;
namespace C1.C1DataExtender.SqlDOM
{
    /// <summary>
    /// Abstract base class for colRef.
    /// </summary>
    internal abstract class EomSqlColumnRef<TColumnRef> : EomColumnRef where TColumnRef : ExpressionBase, new()
    {
        //--------------------------------------------------------------
        #region colRef instantiation and member-wise cloning

        public override EomElement Clone()
        {
            EomSqlColumnRef<TColumnRef> copy = (EomSqlColumnRef<TColumnRef>)
                base.Clone();

            // ExpressionBase.Clone builds on MemberwiseClone, which keeps the runtime type, so the
            // cast back to TColumnRef holds.
            copy._sqlColumnRef = _sqlColumnRef == null
                ? default(TColumnRef)
                : (TColumnRef)_sqlColumnRef.Clone();

            // Return result assignment.
            return copy;
        }
        #endregion

        //--------------------------------------------------------------
        #region Private member list

        // colRef to be embedded in the colRef reference.
        TColumnRef _sqlColumnRef = new TColumnRef();
        #endregion

        //--------------------------------------------------------------
        #region Public properties
        /// <summary>
        /// Gets or sets the colRef element.
        /// </summary>
        public TColumnRef SqlColumnRef
        {
            get
            {
                return _sqlColumnRef;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }
                _sqlColumnRef = value;
            }
        }

        /// <summary>
        /// Yields the embedded reference's alias when it is not blank, otherwise its name, through
        /// GetDisplayName.
        /// </summary>
        public override string ColumnNameTarget
        {
            get {
            TColumnRef local1 = SqlColumnRef;
            return local1.GetDisplayName();
        } }
        #endregion
    }
}
