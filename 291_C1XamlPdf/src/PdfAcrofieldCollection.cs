using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.Pdf
{
    // Represents an Acroform PDF field resource.
    // This class is used internally by the PdfDocument class.
    internal class PdfAcrofieldCollection : List<PdfAcrofield>
    {
        internal TorveRexDocumentBase _doc;
        internal int _zadbObjID, _objID;

        // Needs document to get items and write.
        internal PdfAcrofieldCollection(TorveRexDocumentBase doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Returns acrofield with specified name.
        /// </summary>
        /// <param name="name">Field name.</param>
        public PdfAcrofield this[string name]
        {
            get
            {
                // Returns the first field whose Name matches exactly, or null if none matches.
                foreach (PdfAcrofield af in this)
                    if (af.Name.Equals(name))
                        return af;
                return null;
            }
        }

        /// <summary>
        /// Searches for the specified field and returns the zero-based index of its appearance in the collection.
        /// </summary>
        /// <param name="field">Field to look for.</param>
        /// <returns>Zero-based index of the first occurrence of the field within the entire collection, if found.</returns>
        public int IndexOf(PdfFieldBase field)
        {
            // A null field is never found and gives -1. Otherwise each entry's wrapped field is
            // compared with Equals.
            if (field != null)
            {
                for (int i = 0; i < Count; i++)
                {
                    var fld = this[i]._field;
                    if (fld != null && fld.Equals(field)) return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Searches for the specified field name and returns the zero-based index of its appearance in the collection.
        /// </summary>
        /// <param name="fieldName">Field name to look for.</param>
        /// <returns>Zero-based index of the first occurrence of the field name within the entire collection, if found.</returns>
        public int IndexOf(string fieldName)
        {
            for (int i = 0; i < Count; i++)
            {
                var fname = this[i].Name;
                if (fname != null && fname.Equals(fieldName)) return i;
            }

            return -1;
        }

        internal void Write()
        {
            if (Count == 0)
                return;

            // Radio buttons with the same Name form one group. Groups are written after all other
            // fields, in the key order of the SortedList.
            SortedList<string, List<PdfAcrofield>> radioGroup = new SortedList<string, List<PdfAcrofield>>();
            foreach (var af in this)
            {
                if (af._field is PdfRadioButton)
                {
                    List<PdfAcrofield> list;
                    if (radioGroup.ContainsKey(af.Name))
                        list = radioGroup[af.Name];
                    else
                    {
                        list = new List<PdfAcrofield>();
                        radioGroup.Add(af.Name, list);
                    }
                    list.Add(af);
                }
                else
                    af.Write(_doc, null);
            }
            foreach (var name in radioGroup.Keys)
            {
                List<PdfAcrofield> list = radioGroup[name];
                PdfRadioButton[] rbs = new PdfRadioButton[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    rbs[i] = list[i]._field as PdfRadioButton;
                    // Every member gets its back link before any member is written, because each
                    // Write receives the whole sibling array. A single button gets null instead of
                    // an array.
                    rbs[i]._af = list[i];
                }

                for (int j = 0; j < list.Count; j++)
                {
                    list[j].Write(_doc, list.Count > 1 ? rbs : null);
                }
            }

            _objID = _doc.BeginObj("Acroform");
            _doc.BeginDict();

            // we might have unsigned signatures
            bool hasSigs = false;
            var done = new List<int>();
            StringBuilder refs = new StringBuilder();
            // Runs after every field has been written above, so each object ID and parent ID is
            // read only after that Write has run.
            foreach (PdfAcrofield af in this)
            {
                int id = af._objID;

                // we only reference top-level widgets,
                // (there will always be one) so Adobe
                // reader can navigate through widget
                // lineage to discover the fields
                if (af._parentID != -1)
                {
                    if (done.Contains(af._parentID))
                        continue;
                    done.Add(af._parentID);
                    id = af._parentID;
                }

                if (refs.Length > 0)
                    refs.Append(" ");
                refs.AppendFormat(_doc.FmtReference(id));
            }
            _doc.AddDictEntry("Fields", "[" + refs.ToString() + "]");
            if (hasSigs)
                _doc.AddDictEntry("SigFlags", "3");
            _doc.EndDict();
            _doc.EndObj();
        }

        internal void Resolve()
        {
            int iff = 0;
            // Closes every font already in the document before any field fonts are set up below.
            foreach (var f in _doc._fonts)
                f._closed = true;

            foreach (var af in this)
            {
                // A field whose page is not in the document gets page index -1.
                if (_doc.Pages.Contains(af._page))
                    af._pageIndex = _doc.Pages.IndexOf(af._page);
                else
                    af._pageIndex = -1;

                Font af_font = null;
                if (af._field is PdfTextFieldBase)
                {
                    af_font = af._field.Font;
                    if (af_font == null)
                        af_font = af._field.Font = new Font("Helvetica", 12);
                }
                else if (af._field is PdfPushButton)
                {
                    af_font = af._field.Font;
                    if (af_font == null)
                        af_font = af._field.Font = new Font("Helvetica", 12, PdfFontStyle.Bold);

                    WriteableBitmap image = ((PdfPushButton)af._field).Image;
                    if (image != null)
                    {
                        PdfPushButton pb = (PdfPushButton)af._field;
                        // The image is added to the document only once, even if Resolve runs more
                        // than once.
                        if (pb._img == null)
                        {
                            PdfImage img = new PdfImage(image);

                            pb._imageIndex = _doc.AddImage(img);
                            pb._img = img;
                        }
                    }
                }

                if (af_font != null)
                {
                    // The field text, a '*' for text boxes, and the items of combo and list boxes
                    // are registered with the font, so it covers every character these fields may
                    // show.
                    StringBuilder sb = new StringBuilder(af._field.Text);
                    if (af._field is PdfTextBox)
                        sb.Append('*');
                    if (af._field is PdfComboListBase)
                    {
                        foreach (string s in ((PdfComboListBase)af._field).Items)
                            sb.Append(s);
                    }
                    string s_for_af = sb.ToString();

                    _doc.SetOneFont(af_font, s_for_af);

                    af._font = _doc._fonts[_doc._currentFont];
                    if (af._font._fss != null && !string.IsNullOrEmpty(s_for_af))
                    {
                        af._font.GetBytes(s_for_af, _doc.EmbedTrueTypeFonts, false);
                        af._font._dbcs = true;
                    }
                    af._font._used = true;
                }

                if (af.Name == string.Empty)
                    af._field._fieldName = string.Format("Field{0}", 1 + iff);
                iff++;
            }
        }
    }
}
