using System;
using Windows.UI;
using Windows.Foundation;
using Windows.UI.Xaml;
#if WINDOWS_UWP
namespace C1.Xaml.Pdf
#else
namespace C1.UWP.Pdf
#endif
{
    internal class PdfComment : PdfAnnotation
    {
        // ** fields
        internal CommentState _state;
        internal DateTime _creation;
        internal DateTime _modified;
        internal Color _backColor;
        internal string _contents;
        internal PdfNoteBase _node;

        // ** ctor
        internal PdfComment(string contents, CommentState state, PdfNoteBase note, PdfPage page, Rect rc)
            : base(page, rc)
        {
            _creation = _modified = DateTime.Now;
            _backColor = Color.FromArgb(255, 255, 255, 0);
            _contents = contents;
            _state = state;
            _node = note;
        }
        internal void Write(TorveRexDocumentBase doc)
        {
            _objID = doc.BeginObj("Comment annotation");
            doc.BeginDict();
            doc.AddDictEntry("Type", "/Annot");
            doc.AddDictEntry("Subtype", "/Text");
            doc.Write("/Rect [{0} {1} {2} {3}]\r\n", doc.FmtDouble(_rc.Left), doc.FmtDouble(_rc.Top), doc.FmtDouble(_rc.Right), doc.FmtDouble(_rc.Bottom));
            doc.Write("/Contents {0}\r\n", HexText(_contents));
            doc.AddDictEntry("C", string.Format("[{0}]", doc.FmtColor(_backColor)));
            doc.Write("/CreationDate (D:{0})\r\n", _creation.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));
            doc.Write("/M (D:{0})\r\n", _modified.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));
            doc.EndDict();
            doc.EndObj();
        }

        // writes text as a UTF-16BE hex string
        private static string HexText(string s)
        {
            var sb = new System.Text.StringBuilder("<FEFF");
            foreach (char c in s ?? string.Empty)
                sb.Append(((int)c).ToString("X4"));
            return sb.Append('>').ToString();
        }
    }
}
