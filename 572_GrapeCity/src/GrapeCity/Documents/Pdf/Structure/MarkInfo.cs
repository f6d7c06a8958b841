/*
 * Holds the three optional flags of a mark information dictionary as nullable booleans. Read
 * overwrites all three from a dictionary, Reset sets all three to null, and the setters store any
 * value without checks.
 */
using GrapeCity.Documents.Pdf.Spec;

using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Structure
{
    internal class MarkInfo : PdfIndirectSerializableObject
    {
        private bool? _marked;
        private bool? _userProperties;
        private bool? _suspects;

        /// <summary>
        /// Each field takes whatever GetBool returns for its key, so a key absent here replaces any
        /// earlier value rather than keeping it.
        /// </summary>
        internal void Read(IPdfDictHolder pdh)
        {
            _marked = pdh.GetBool("Marked");
            _userProperties = pdh.GetBool("UserProperties");
            _suspects = pdh.GetBool("Suspects");
        }

        internal void Reset()
        {
            _marked = null;
            _userProperties = null;
            _suspects = null;
        }

        #region public
        public bool? Marked
        {
            get
            {
                return _marked;
            }
            set
            {
                _marked = value;
            }
        }

        public bool? UserProperties
        {
            get
            {
                return _userProperties;
            }
            set
            {
                _userProperties = value;
            }
        }

        public bool? Suspects
        {
            get
            {
                return _suspects;
            }
            set
            {
                _suspects = value;
            }
        }
        #endregion
    }
}
