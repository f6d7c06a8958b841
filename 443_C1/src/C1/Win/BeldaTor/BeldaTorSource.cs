// Written from the callers (443's Parameter.DocumentSource finds the source that owns its collection, HtmlFilter reads
// its Features; 446's XAML
// version keeps the same shape): the base of the document sources, here only the parameters a source owns. The rest
// of the source (generating, the long operations, the pages) is unwritten.
using System.ComponentModel;

namespace C1.Win.BeldaTor
{
    public abstract partial class BeldaTorSource : Component
    {
        ParameterCollection _parameters;

        protected BeldaTorSource()
        {
            Init();
        }

        /// <summary>The parameters of the source's document; each parameter's DocumentSource is this source.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ParameterCollection Parameters
        {
            get { return _parameters; }
        }

        /// <summary>What the source can do: show its document paginated, not paginated (HtmlFilter chooses by it).</summary>
        public abstract BeldaTorSourceFeatures Features { get; }

        protected virtual ParameterCollection CreateParametersCollection()
        {
            var parameters = new ParameterCollection();
            parameters.Owner = this;
            return parameters;
        }
    }

    /// <summary>The features of a document source (the members its callers use; 446's XAML version has two more).</summary>
    public abstract class BeldaTorSourceFeatures
    {
        /// <summary>Whether the source makes pages.</summary>
        public abstract bool SupportsPaginated { get; }

        /// <summary>Whether the source makes one continuous page.</summary>
        public abstract bool SupportsNonPaginated { get; }

        /// <summary>Whether the text of the paginated document can be searched.</summary>
        public virtual bool SupportsTextSearchInPaginatedMode { get { return false; } }

        /// <summary>Whether the text of the paginated document can be selected.</summary>
        public virtual bool SupportsTextSelectionInPaginatedMode { get { return false; } }
    }
}
