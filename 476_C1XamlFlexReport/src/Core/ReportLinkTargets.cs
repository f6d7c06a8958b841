// Written from their caller (TalleRenSerializer's alias table, which names them so that a saved report definition
// can name them): the report's link targets, a bookmark in the report, a URL and a script run when the link is
// followed. They stand in no part. Each keeps the one value its kind needs and saves it under the serializer.
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>A link target of a report: one text value, saved with the link.</summary>
    public abstract class ReportLinkTargetBase : C1LinkTargetBase, IC1Serializable
    {
        private string _value;

        internal string Value { get { return _value; } set { _value = value; } }

        internal abstract string PropName { get; }

#if WINFORMS
        // the library's link targets are saved through a props table: this kind's one value under its name
        private sealed class Props : PropsTable<ReportLinkTargetBase>
        {
            public Props(string name)
            {
                RegisterProp(name, (w, o) => w.WriteIfNotNullOrEmpty(name, o._value), (r, o) => o._value = r.ReadString());
            }
        }

        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, Props> s_props = new System.Collections.Concurrent.ConcurrentDictionary<string, Props>();

        internal override IC1PropsTable GetPropsTable()
        {
            return s_props.GetOrAdd(PropName, n => new Props(n));
        }
#endif

        void IC1Serializable.Serialize(C1WriterBase writer) { writer.WriteIfNotNullOrEmpty(PropName, _value); }

        void IC1Serializable.Deserialize(C1ReaderBase reader)
        {
            while (reader.ReadProp())
                if (reader.PropName == PropName)
                    _value = reader.ReadString();
        }

        void IC1Serializable.ReadProp(C1ReaderBase reader) { }
    }

    /// <summary>A bookmark in the report.</summary>
    public class ReportLinkTargetBookmark : ReportLinkTargetBase
    {
        internal override string PropName { get { return "Bookmark"; } }
    }

    /// <summary>A URL.</summary>
    public class ReportLinkTargetUrl : ReportLinkTargetBase
    {
        internal override string PropName { get { return "Url"; } }
#if WINFORMS

        /// <summary>The URL as a script value (a hyperlink's address).</summary>
        public ScriptStringValue Url { get; internal set; }
#endif
    }

    /// <summary>A script run when the link is followed.</summary>
    public class ReportLinkTargetScript : ReportLinkTargetBase
    {
        internal override string PropName { get { return "Script"; } }
    }
}
