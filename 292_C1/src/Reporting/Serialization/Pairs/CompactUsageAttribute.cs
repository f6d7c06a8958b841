/*
 * Declares a class-level attribute, hidden from editor browsing, that holds two flags, which
 * IsPersistent and IsCached read back. The one-argument constructor sets only the first flag, so
 * IsCached stays false. The two-argument form sets both.
 */
using System;
using System.ComponentModel;

namespace Reporting.Serialization.Pairs
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    sealed class ClassOptionsAttribute : Attribute
    {
        private bool isPersistent;
        private bool isCached;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ClassOptionsAttribute(bool useCompactVersion)
            : base()
        {
            isPersistent = useCompactVersion;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ClassOptionsAttribute(bool useCompactVersion, bool addConversion)
            : base()
        {
            isPersistent = useCompactVersion;
            isCached = addConversion;
        }

        public bool IsPersistent()
        {
            return isPersistent;
        }
        public bool IsCached()
        {
            return isCached;
        }
    }
}
