using System.Collections;
using System.Collections.Generic;
using System.Linq;
#if WINFORMS
using C1.Win.BeldaTor.Serialization;
#else
using C1.Xaml.Document.Serialization;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Represents an action which renders a report.
    /// </summary>
#if WINFORMS
    public class RenderReportAction : C1.Win.BeldaTor.BeldaTorAction
#else
    public class RenderReportAction : Document.BeldaTorAction
#endif
    {
#if WINFORMS
        private class PropsTable : C1.Win.BeldaTor.BeldaTorAction.PropsTable<RenderReportAction>
#else
        private class PropsTable : Document.BeldaTorAction.PropsTable<RenderReportAction>
#endif
        {
            private const string c_ReportTemplate = "RT";
            private const string c_ParameterValues = "PV";

            public PropsTable()
                : base()
            {
                // An empty or null template is left out of the output, so both read back the same
                // way, matching how Equals treats them.
                RegisterProp(c_ReportTemplate, (w, o) => { w.WriteBytesIfNotEmpty(c_ReportTemplate, o._reportTemplate); },
                    (r, o) => { o._reportTemplate = r.ReadBytes(); });

                RegisterProp(c_ParameterValues,
                    (w, o) => { w.WriteDictionary(c_ParameterValues, (IDictionary)o._parameterValues); },
                    (r, o) => { o._parameterValues = (Dictionary<string, object>)r.ReadDictionary((IDictionary)o._parameterValues, typeof(Dictionary<string, object>)); });
            }
        }

        /// <summary>
        /// One table is shared by all instances; it holds only the read and write delegates, not
        /// per-action state.
        /// </summary>
        private static readonly RenderReportAction.PropsTable s_PropsTable = new RenderReportAction.PropsTable();

        static RenderReportAction()
        {
            RegisterType(typeof(RenderReportAction), "FRRRA", 101);
        }

        /// <summary>
        /// Used when restoring an action; the fields are then filled by the props table readers.
        /// </summary>
        internal RenderReportAction()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderReportAction"/> class.
        /// </summary>
        public RenderReportAction(byte[] reportTemplate, Dictionary<string, object> parameterValues)
        {
            // The array and dictionary are kept as passed, so later changes by the caller show
            // through the properties and affect Equals.
            _reportTemplate = reportTemplate;
            _parameterValues = parameterValues;
        }

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        private byte[] _reportTemplate;
        private Dictionary<string, object> _parameterValues;

        /// <summary>
        /// Gets the report template to render.
        /// </summary>
        public byte[] ReportTemplate
        {
            get { return _reportTemplate; }
        }

        /// <summary>
        /// Gets the report parameters.
        /// </summary>
        public Dictionary<string, object> ParameterValues
        {
            get { return _parameterValues; }
        }

        /// <summary>
        /// Returns a value indicating whether this actiok is equal to the specified object.
        /// </summary>
        /// <param name="obj">An object to compare to this instance.</param>
        /// <returns>True if obj is equal to this instance otherwise false.</returns>
        public override bool Equals(object obj)
        {
            var another = obj as RenderReportAction;

            if (another == null)
                return false;

            // A null template and an empty one both count as length zero, so they compare equal.
            var thisCount = _reportTemplate == null ? 0 : _reportTemplate.Length;
            var anotherCount = another._reportTemplate == null ? 0 : another._reportTemplate.Length;

            if (thisCount != anotherCount)
                return false;

            // Lengths already match here, so a null on one side can only face an empty array on
            // the other, which is equal.
            if (_reportTemplate != null && another._reportTemplate != null)
            {
                if (!_reportTemplate.SequenceEqual(another._reportTemplate))
                    return false;
            }

            // As with the template, a null dictionary equals an empty one.
            thisCount = _parameterValues == null ? 0 : _parameterValues.Count;
            anotherCount = another._parameterValues == null ? 0 : another._parameterValues.Count;

            if (thisCount != anotherCount)
                return false;

            if (_parameterValues != null && another._parameterValues != null)
            {
                // With equal counts, finding every key of this dictionary in the other means both
                // hold the same key set; entry order plays no part.
                foreach (var pair in _parameterValues)
                {
                    object anotherValue;
                    if (!another._parameterValues.TryGetValue(pair.Key, out anotherValue))
                        return false;

                    // Values are compared with AreObjectsEqual, not by reference.
#if WINFORMS
                    if (!C1.Win.BeldaTor.Utils.AreObjectsEqual(pair.Value, anotherValue))
#else
                    if (!Document.Utils.AreObjectsEqual(pair.Value, anotherValue))
#endif
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Provides a hash-code for a particular <see cref="RenderReportAction"/>.
        /// </summary>
        public override int GetHashCode()
        {
            int hc = 0;

            if (_parameterValues != null)
                hc ^= _parameterValues.Count;
            if (_reportTemplate != null)
                foreach (var b in _reportTemplate)
                    hc = unchecked(hc * 31 + b);

            return hc;
        }
    }
}
