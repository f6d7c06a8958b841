// Written from the callers (443's SSRSAction (open report, toggle item, sort), C1LinkTargetPage; 078's C1LinkTarget):
// the base of the actions a document source executes when a link is followed; an action saves itself through its
// type's props table, as the link targets do.
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.BeldaTor
{
    public abstract partial class BeldaTorAction : IC1Serializable
    {
        /// <summary>The props table base of the actions' own tables.</summary>
        internal abstract class PropsTable<T> : C1PropsTable<T> where T : BeldaTorAction
        {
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

        // every property is read through the props table
        void IC1Serializable.ReadProp(C1ReaderBase reader)
        {
        }
    }
}
