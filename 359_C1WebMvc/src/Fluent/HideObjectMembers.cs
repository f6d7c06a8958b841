using System;
using System.ComponentModel;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Hides the members inherited from <see cref="object"/> from the editor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class HideObjectMembers
    {
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Equals(object obj)
        {
            // Each override only forwards to the base implementation; it exists so the
            // EditorBrowsable attribute can hide the member from fluent call chains.
            return base.Equals(obj);
        }

        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Gets the type of the current instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Type GetType()
        {
            // The new modifier hides object.GetType rather than overriding it, so a call through
            // an object-typed reference still reaches the original method.
            return base.GetType();
        }
    }
}
