/*
 * Collects a document's form fields, resolves their pages, fonts and images, then writes them
 * along with the AcroForm dictionary that lists them. Resolve fills in each field's page index,
 * default font, chosen PDF font and default name. Write then emits each field, handing radio
 * buttons that share a name their whole group, and finally emits the AcroForm object whose Fields
 * array references the written objects. Both methods work through the owning document's font list,
 * current font and page list.
 */
using System;
using System.Text;
using System.Drawing;
using System.Collections;
using C1.Util.Licensing;

namespace C1.TorveRex
{
    #region PdfAcrofieldCollection
    internal class PdfAcrofieldCollection : ArrayList
    {
        /// <summary>
        /// Owning document; supplies the pages, fonts, images and object-writing calls used below.
        /// </summary>
        internal TorveRexDocumentBase _doc;
        internal int _zadbObjID = 0;
        /// <summary>
        /// Object number of the AcroForm dictionary, assigned when Write emits it.
        /// </summary>
        internal int _objID = 0;

        internal PdfAcrofieldCollection(TorveRexDocumentBase doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Typed view over the base list; getting an item throws an invalid cast if a non-field
        /// object was stored.
        /// </summary>
        public new PdfAcrofield this[int index]
        {
            get
            {
                return (PdfAcrofield)base[index];
            }

            set
            {
                base[index] = value;
            }
        }

        /// <summary>
        /// Returns the first field whose name equals the given one, or null when none matches.
        /// </summary>
        public PdfAcrofield this[string name]
        {
            get
            {
                foreach (PdfAcrofield a in this)
                {
                    if (a.Name.Equals(name))
                        return a;
                }
                return null;
            }
        }

        /// <summary>
        /// A field object is matched against the field wrapped by each entry, so callers can find
        /// an entry by its field; any other value, or a field no entry wraps, falls back to the
        /// base list's equality search.
        /// </summary>
        public override int IndexOf(object value)
        {
            PdfFieldBase fb = value as PdfFieldBase;
            if (fb != null)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    PdfFieldBase fb1 = this[i]._field;
                    if (fb1 != null && fb1.Equals(fb))
                        return i;
                }
            }
            return base.IndexOf(value);

        }

        /// <summary>
        /// Entries with null names are skipped, and -1 is returned when no name matches.
        /// </summary>
        public int IndexOf(string fieldName)
        {
            for (int i = 0; i < Count; i++)
            {
                string s = this[i].Name;
                if (s != null && s.Equals(fieldName))
                    return i;
            }
            return -1;
        }

        internal void Write()
        {
            if (Count == 0)
                return;
            // Radio buttons are grouped by name and written after all other fields; the sorted
            // list orders the groups by name.
            SortedList sl = new SortedList();
            ArrayList al;
            foreach (PdfAcrofield af in this)
            {
                if (af._field is PdfRadioButton)
                {
                    if (sl.ContainsKey(af.Name))
                        al = (ArrayList)sl[af.Name];
                    else
                    {
                        al = new ArrayList();
                        sl.Add(af.Name, al);
                    }
                    al.Add(af);
                }
                else
                    af.Write(_doc, null);
            }
            foreach (string s in sl.Keys)
            {
                al = (ArrayList)sl[s];
                PdfRadioButton[] rb = new PdfRadioButton[al.Count];
                for (int i = 0; i < al.Count; i++)
                {
                    rb[i] = ((PdfAcrofield)al[i])._field as PdfRadioButton;
                    // Each button is linked back to its entry so that group members can refer to
                    // one another while they are written.
                    rb[i]._af = al[i] as PdfAcrofield;
                }
                for (int i = 0; i < al.Count; i++)
                    ((PdfAcrofield)al[i]).Write(_doc, al.Count > 1 ? rb : null);
            }

            _objID = _doc.BeginObj("Acroform");
            _doc.BeginDict();
            {
                StringBuilder sb = new StringBuilder();
                ArrayList alPident = new ArrayList();
                // Each field is listed by its own object number unless it has a parent, in which
                // case only the parent is listed, and only once; three entries with parent 12 add
                // a single reference to 12.
                foreach (PdfAcrofield af in this)
                {
                    int i = af._objID;
                    if (af._parentID != -1)
                    {
                        if (alPident.Contains(af._parentID)) continue;
                        else
                        {
                            alPident.Add(af._parentID);
                            i = af._parentID;
                        }
                    }
                    if (sb.Length > 0)
                        sb.Append(" ");
                    sb.AppendFormat(_doc.FmtReference(i));
                }
                _doc.AddDictEntry("Fields", "[" + sb.ToString() + "]");
                bool hasSig = false;
                if (hasSig)
                    _doc.AddDictEntry("SigFlags", "3");
                _doc.EndDict();
                _doc.EndObj();
            }
        }

        internal void Resolve()
        {
            int cnt = 0;
            foreach (PdfFont f in _doc._fonts)
                f._closed = true;
            foreach (PdfAcrofield af in this)
            {
                // Fields placed on a page that is not in the document get -1.
                if (_doc.Pages.Contains(af._page))
                    af._pageIndex = _doc.Pages.IndexOf(af._page);
                else
                    af._pageIndex = -1;

                System.Drawing.Font fn = null;
                // Text fields and push buttons without a font get 12-point Helvetica, bold for
                // push buttons.
                if (af._field is PdfTextFieldBase)
                {
                    fn = af._field.Font;
                    if (fn == null)
                        fn = af._field.Font = new Font("Helvetica", 12, FontStyle.Regular);
                }
                else if (af._field is PdfPushButton)
                {
                    fn = af._field.Font;
                    if (fn == null)
                        fn = af._field.Font = new Font("Helvetica", 12, FontStyle.Bold);
                    Image img = ((PdfPushButton)af._field).Image;
                    if (img != null)
                    {
                        PdfPushButton pb = (PdfPushButton)af._field;
                        // The image is added to the document only once; later calls find the
                        // stored PDF image and reuse it.
                        if (pb._img == null)
                        {
                            PdfImage pdfImg = new PdfImage(img);
                            pb._imageIndex = _doc.AddImage(pdfImg);
                            pb._img = pdfImg;
                        }

                    }
                }
                if (fn != null)
                {
                    // The sample text is the field's text plus every item of a combo or list
                    // field, so the chosen font should cover all of them.
                    StringBuilder sb = new StringBuilder(af._field.Text);
                    if (af._field is PdfComboListBase)
                    {
                        foreach (string s in ((PdfComboListBase)af._field).Items)
                            sb.Append(s);
                    }

                    _doc.SetFont(fn);
                    int bfont = _doc._currentFont;
                    int min = 0;
                    String str = sb.ToString();
                    // Picks the font whose metrics cover the most characters of the whole sample,
                    // skipping EUDC fonts and keeping the SetFont result when no font covers any.
                    // With 10 characters, a font covering 6 is kept until one covering all 10 is
                    // found, which ends the search.
                    foreach (TextBlock tb in _doc.GetFontBlocks(str, false))
                    {
                        string s = tb.Text;
                        // This assignment leaves the document's current font set to the last block
                        // examined.
                        _doc._currentFont = tb.FontIndex;
                        PdfFont bb = (PdfFont)_doc._fonts[_doc._currentFont];
                        if (bb is PdfFontEUDC)
                            continue;
                        if (bb._fss != null && !string.IsNullOrEmpty(s))
                        {
                            int count = bb._fss.GetCountMetrics(str);
                            if (count > min)
                            {
                                bfont = _doc._currentFont;
                                if (count == str.Length)
                                    break;
                                min = count;
                            }
                        }
                    }
                    af._font = (PdfFont)_doc._fonts[bfont];
                    if (af._font._fss != null && !string.IsNullOrEmpty(str))
                    {
                        // Passes the whole sample and the document's embed flag to the chosen
                        // font's subset data.
                        af._font._fss.GetBytes(str, _doc.EmbedTrueTypeFonts);

                        af._font._fss._dbcs = true;

                    }

                    af._font._used = true;
                }
                // Default names use the field's position among all fields, so an unnamed third
                // field becomes Field3.
                if (af.Name == String.Empty)
                    af._field._fieldName = String.Format("Field{0}", 1 + cnt);
                cnt++;
            }
        }
    }
    #endregion
}
