using System;
using System.ComponentModel;
using App.Attributes;
using App.Serialization;
using Reporting.Serialization.Pairs;

namespace C1.FenleVelClient
{
    /// <summary>
    /// The base class for property containers holding the shape information.
    /// </summary>
    [ClassOptions(true)]
    [Singleton]
    internal abstract class ShapeProps : ILayoutChangeTarget
    {
        /// <summary>
        /// Base value for flags; not used by the members shown in this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int BaseFlag = 1;

        /// <summary>
        /// Constructs instance of <b>ShapeProps</b>.
        /// </summary>
        public ShapeProps()
        {
        }

        internal virtual void ApplyItem(ObjectWriter writer)
        {
        }

        /// <summary>
        /// The stream is a run of items, each preceded by a true boolean; a false boolean ends the
        /// run. Derived classes read one item per call in ReadItem.
        /// </summary>
        internal virtual void ReadAll(ReaderBase reader)
        {
            while (reader.ReadBool())
            {
                ReadItem(reader);
            }
        }

        internal virtual void ReadItem(ReaderBase reader)
        {
        }

        /// <summary>
        /// Checks that the coordinate is of one of the supported types.
        /// </summary>
        /// <param name="length">The coordinate to check.</param>
        /// <param name="types">The supported types.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void CheckCoordinateType(LengthBase length, Type[] types)
        {
            // Passes as soon as the length is an instance of any listed type, including
            // subclasses. An empty type list always throws.
            foreach (Type type in types)
            {
                // A null length is not an instance of any type, so null is rejected too.
                if (type.IsInstanceOfType(length))
                    return;
            }
            throw new Exception("The coordinate of specified type is not supported.");
        }

        /// <summary>
        /// Copies the properties from another object.
        /// </summary>
        /// <param name="source">The object to copy from.</param>
        public virtual void CopyFrom(ShapeProps source)
        {
        }

        /// <summary>
        /// The explicit interface members route writing and reading to the virtual methods, so
        /// subclasses override ApplyItem and ReadAll instead.
        /// </summary>
        void ILayoutChangeTarget.a(ObjectWriter writer)
        {
            ApplyItem(writer);
        }

        void ILayoutChangeTarget.a(ReaderBase reader)
        {
            ReadAll(reader);
        }
    }
}
