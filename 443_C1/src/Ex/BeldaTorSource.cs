// Written from the callers (443's Parameter.DocumentSource finds the source that owns its collection; 446's XAML
// version keeps the same shape): the base of the document sources, here only the parameters a source owns. The rest
// of the source (generating, the long operations, the pages) is unwritten.
using System.ComponentModel;

namespace C1.Win.BeldaTor
{
    public abstract partial class BeldaTorSource : Component
    {
        readonly ParameterCollection _parameters;

        protected BeldaTorSource()
        {
            _parameters = CreateParametersCollection();
        }

        /// <summary>The parameters of the source's document; each parameter's DocumentSource is this source.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ParameterCollection Parameters
        {
            get { return _parameters; }
        }

        protected virtual ParameterCollection CreateParametersCollection()
        {
            var parameters = new ParameterCollection();
            parameters.Owner = this;
            return parameters;
        }
    }
}
