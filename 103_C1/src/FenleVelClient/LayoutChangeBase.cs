/*
 * Base for layout changes that can be copied and natively serialized. Clone creates a fresh
 * instance of the runtime type and copies state into it through AssignFrom, while the explicit
 * interface methods forward to the virtual NS_ methods that subclasses override.
 */
using System;
using System.ComponentModel;
using System.Reflection;

using C1.FenleVelClient;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Extensibility;

namespace C1.FenleVelClient
{
    [C1ClassSerialization(true)]
    [Obfuscation(Exclude = true, ApplyToMembers = false), SmartAssembly.Attributes.DoNotObfuscate]
    internal abstract class LayoutChangeBase : ICloneable, IC1NativeSerializable
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;

        protected LayoutChangeBase()
        {}


        internal virtual void NS_Serialize(C1WriterBase writer)
        {}

        internal virtual void NS_Deserialize(C1ReaderBase reader)
        {
            // Each property the reader yields is handed to NS_DeserializeProp; subclasses override
            // that method to handle their own properties, since the base version ignores them.
            while (reader.ReadProp())
            {
                NS_DeserializeProp(reader);
            }
        }

        internal virtual void NS_DeserializeProp(C1ReaderBase reader)
        {}


        internal virtual void SetDocument(C1PrintDocument doc)
        {}

        internal virtual void GetFonts(C1PrintDocument.UniqueFonts fonts)
        {}


        // ICloneable
        public virtual void AssignFrom(LayoutChangeBase source)
        {}

        public LayoutChangeBase Clone()
        {
            // Every subclass needs a parameterless constructor, public or not; without one this
            // lookup yields null and the Invoke call below throws.
            ConstructorInfo constructor = GetType().GetConstructor(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, Utils.EmptyTypeArray, null);
            LayoutChangeBase copy = (LayoutChangeBase)constructor.Invoke(null);
            // The base AssignFrom copies nothing, so each subclass must override it to carry its
            // own fields into the copy.
            copy.AssignFrom(this);
            return copy;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        void IC1NativeSerializable.Serialize(C1WriterBase writer)
        {
            NS_Serialize(writer);
        }

        void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
        {
            NS_Deserialize(reader);
        }
    }
}
