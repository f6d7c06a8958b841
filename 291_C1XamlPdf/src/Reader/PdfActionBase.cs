/*
 * Builds action objects from parsed PDF action dictionaries through a static registry keyed by
 * action type name. Parse reads /S, strips its leading '/', and calls the matching factory. It
 * returns null when /S is missing, is not a string, or names a type that is not registered.
 */
using System.Collections.Generic;

namespace C1.Xaml.Pdf.Reader
{
    internal abstract class PdfActionBase
    {
        /// <summary>
        /// Only GoTo and URI are registered, so no other action type is created.
        /// </summary>
        private static readonly Dictionary<string, CreateActionDelegate> s_ActionTypes;
        private delegate PdfActionBase CreateActionDelegate(PdfParser parser, Dictionary<string, object> dict);

        static PdfActionBase()
        {
            s_ActionTypes = new Dictionary<string, CreateActionDelegate>();
            s_ActionTypes.Add("GoTo", (p, d) => new PdfActionGoTo(p, d));
            s_ActionTypes.Add("URI" , (p, d) => new PdfActionUri (p, d));
        }

        public PdfActionBase(PdfParser parser, Dictionary<string, object> dict)
        {
        }

        private PdfActions _next;
        public PdfActions Next
        {
            get { return _next; }
            set { _next = value; }
        }

        /// <summary>
        /// For example, an /S value of "/GoTo" looks up "GoTo" and returns a PdfActionGoTo.
        /// </summary>
        public static PdfActionBase Parse(PdfParser parser, Dictionary<string, object> dict)
        {
            object type;
            if (!dict.TryGetValue("/S", out type))
                return null;
            string typeStr = type as string;
            if (string.IsNullOrEmpty(typeStr))
                return null;
            CreateActionDelegate creater;
            if (!s_ActionTypes.TryGetValue(typeStr.Substring(1), out creater))
                return null;
            return creater.Invoke(parser, dict);
        }
    }

    internal class PdfActions : List<PdfActionBase>
    {
    }
}
