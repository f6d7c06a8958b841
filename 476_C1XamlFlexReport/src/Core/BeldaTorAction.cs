// Written from its callers: the document library's base of the actions a document source executes when a link
// is followed (the report's script and render-report actions derive from it). It belongs to the document library
// (C1.Xaml.Document), whose project (572_GrapeCity) builds the older document source of 446 (with CustomAction)
// and not this class; it stands here until that project builds the newer source. Only the members the callers use.
using System;
using System.Collections.Generic;
#if WINFORMS
using C1.Win.BeldaTor.Serialization;
#else
using C1.Xaml.Document.Serialization;
#endif

#if WINFORMS
namespace C1.Win.BeldaTor
#else
namespace C1.Xaml.Document
#endif
{
    /// <summary>An action a document source executes, saved with the link that starts it.</summary>
    public abstract class BeldaTorAction : IC1Serializable
    {
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        /// <summary>Registers an action type under its short name (the name saved in links).</summary>
        protected static void RegisterType(Type type, string alias, int id)
        {
            lock (s_Types)
                s_Types[alias] = type;
        }

        /// <summary>The registered action type of a short name (null if none).</summary>
        internal static Type FindType(string alias)
        {
            lock (s_Types)
                return s_Types.TryGetValue(alias, out var t) ? t : null;
        }

        internal abstract IC1PropsTable GetPropsTable();

        void IC1Serializable.Serialize(C1WriterBase writer)
        {
            GetPropsTable().Serialize(writer, this);
        }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            GetPropsTable().Deserialize(reader, this);
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
            // an unknown property is left unread, as the report objects do
        }

        /// <summary>The properties an action saves (none at this level).</summary>
        internal class PropsTable<T> : C1PropsTable<T> where T : BeldaTorAction
        {
        }
    }
}

#if WINFORMS
namespace C1.Win.BeldaTor
#else
namespace C1.Xaml.Document
#endif
{
    /// <summary>The owner of a named object collection (document library; see the note at the top).</summary>
    public interface INamedObjectCollectionOwner
    {
    }
}
