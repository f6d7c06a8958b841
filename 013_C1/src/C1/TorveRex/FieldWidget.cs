/*
 * Writes one PDF form-field widget annotation and the objects that depend on it: appearance form
 * streams, a shared ZapfDingbats font, an image form, a radio-group parent and push-button
 * actions. CountObjects predicts how many object ids the widget will use. WriteAnnotation writes
 * the widget dictionary first and its dependent objects right after it, and refers to them by
 * fixed offsets from its own object id, so the counts, the offsets and the write order must agree.
 * Appearance streams are built by pointing the document's writer at a memory stream, drawing with
 * PDF operators, and then compressing the bytes when flate mode is on. The members of a radio
 * group share one parent object, and its id is stored on each member's widget.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Text;
using C1.C1Zip;

namespace C1.TorveRex
{
    /// <summary>
    /// rect and start are used here but declared in the base class. start is set in
    /// WriteAnnotation, and every dependent object id is derived from it.
    /// </summary>
    internal class FieldWidget : AnnotationBase
    {
        /// <summary>
        /// Object id of the radio-group parent. -1 means no parent has been written yet.
        /// WriteRadioParent sets it on every member of the group, so later members only refer to
        /// the parent and never write one of their own.
        /// </summary>
        internal int ParentObjectId = -1;
        /// <summary>
        /// The field's runtime type decides which dictionary keys, appearance streams and extra
        /// objects are written.
        /// </summary>
        internal PdfFieldBase Field;
        /// <summary>
        /// Font used for the field text and its /F resource. When it is null, GetFont falls back to
        /// /ZaDb and DrawTextLines falls back to the field's own font.
        /// </summary>
        internal GdiFontBase FontRef;

        /// <summary>
        /// The page and rectangle go to the base class, and the field is kept for writing.
        /// </summary>
        public FieldWidget(PdfFieldBase field, PdfPage parent, RectangleF rect) : base(parent, rect)
        {
            this.Field = field;
        }

        /// <summary>
        /// Gets the name of the form field represented by this widget.
        /// </summary>
        internal string GetFieldName()
        {
            return Field.Name;
        }

        /// <summary>
        /// Sets the name of the form field represented by this widget.
        /// </summary>
        internal void SetFieldName(string value)
        {
            Field.Name = value;
        }

        /// <summary>
        /// Returns how many PDF object ids this widget will use, in the order WriteAnnotation
        /// writes them. The widget dictionary counts as one. A radio or check box adds four
        /// appearance streams. It adds one more for the shared font when no earlier widget in
        /// doc.pages is a radio or check box, and one for the group parent when it is the first
        /// radio button with its name. Example: the first radio button in both the document and its
        /// group gives 1+4+1+1 = 7, and a later member of that group gives 5.
        /// </summary>
        internal int CountObjects(TorveRexDocumentBase doc)
        {
            int count = 1;

            if (Field is PdfRadioCheckBase)
            {
                count += 4;
                // Only widgets earlier in doc.pages are scanned, because the font and the parent
                // are written by whichever widget comes first, assuming widgets are written in
                // this list order.
                int i = doc.pages.IndexOf(this), j;
                bool hasOtherRadioCheck = false, otherRadioButton = false;
                for (j = 0; j < i; j++)
                {
                    if (doc.pages[j].Field is PdfRadioCheckBase)
                        hasOtherRadioCheck = true;
                    if (doc.pages[j].Field is PdfRadioButton && doc.pages[j].Field.Name.Equals(Field.Name))
                    {
                        otherRadioButton = true;
                        // A radio button with the same name is itself a radio/check, so
                        // hasOtherRadioCheck is already true when the loop stops here.
                        break;
                    }
                }
                if (!hasOtherRadioCheck)
                    count += 1;
                if (!otherRadioButton && Field is PdfRadioButton)
                    count += 1;
            }
            else if (Field is PdfPushButton)
            {
                // Push button: one object for the image form when an image is present, one for the
                // appearance stream, and whatever each action reports through GetLength.
                if (((PdfPushButton)Field).arc_field != null)
                    count++;
                count++;
                foreach (List<PdfPushButton.Action> alist in ((PdfPushButton)Field).Actions)
                    foreach (PdfPushButton.Action a in alist)
                        count += a.GetLength(doc);
            }
            else if (Field is PdfSignature)
            {
                // Signature: an optional image form, the appearance stream, and one object for the
                // signature view when a certificate is set.
                if (((PdfSignature)Field).image != null)
                    count++;
                count++;
                if (((PdfSignature)Field).Certificate != null)
                    count++;
            }
            else
            {
                // Any other field has only its appearance stream besides the widget.
                count++;
            }
 
            return count;
        }

        /// <summary>
        /// Finds this widget's field in the radio group by reference and returns its position, or
        /// -1 when it is absent. The position becomes the name of the field's on state in /AP, /AS
        /// and the parent's /V.
        /// </summary>
        private int FindField(PdfRadioButton[] fields)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                if (Field == fields[i])
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Writes the widget dictionary, then its dependent objects. When radios is null, the
        /// field's own keys (T, V, DA, FT, Ff and others) go on this widget. When a group array is
        /// given, those keys go on the group parent and this widget only gets /Parent. Ids of
        /// objects written later are computed as this.start plus an offset. These offsets match the
        /// write order at the end of this method and the total from CountObjects.
        /// </summary>
        internal void WriteAnnotation(TorveRexDocumentBase doc, PdfRadioButton[] radios)
        {
            // field dictionary
            this.start = doc.Start("Widget (acrofield)");

            // start field dictionary 
            doc.StartDictionary();

            // For a list box, /TI is the index that GetItemIndexAt returns for the widget height.
            // It is written only when it is above zero, since zero is the first row anyway.
            if (Field is PdfListBox)
            {
                // calculates index of the top visible item
                int visibleitems = ((PdfListBox)Field).GetItemIndexAt(this.rect.Height);
                if (visibleitems > 0)
                    // adds top index
                    doc.WriteName("TI", visibleitems);
            }

            // sets some attributes
            doc.WriteName("Rect", string.Format("[{0} {1} {2} {3}]", doc.FormatNumber(rect.Left), doc.FormatNumber(rect.Top), doc.FormatNumber(rect.Right), doc.FormatNumber(rect.Bottom)));
            // Subtype /Widget, together with the /Type /Annot written further down, makes this
            // dictionary a widget annotation. Key order inside the dictionary does not matter.
            doc.WriteName("Subtype", "/Widget");
            // /TU is written only for a non-empty tooltip. ToolTip is read through Length, so it
            // must not be null.
            if (Field.ToolTip.Length > 0)
                doc.WriteName("TU", Field.ToolTip, true);

            // if field is a text-box or a push button
            if ((Field is PdfTextFieldBase || Field is PdfPushButton))
            {
                // and has a border 
                if (!Field.BorderColor.IsEmpty && Field.BorderColor != Color.Transparent)
                {
                    // calculate the border width
                    float w = (((int)Field.BorderWidth) <= 1 ? 0.75f : (int)Field.BorderWidth);

                    // set border style
                    switch (Field.BorderStyle)
                    {
                        // w is the integer border width, except that widths of 0 or 1 become 0.75;
                        // for example, width 2 gives /W 2. Dashed and Beveled both carry a 3-unit
                        // dash array and differ only in the /S style letter.
                        case FieldBorderStyle.Dashed:
                            doc.WriteName("BS", string.Format("<</D[3.0]/S/D/W {0}>>", doc.FormatNumber(w)));
                            break;

                        case FieldBorderStyle.Beveled:
                            doc.WriteName("BS", string.Format("<</D[3.0]/S/B/W {0}>>", doc.FormatNumber(w)));
                            break;

                        case FieldBorderStyle.Inset:
                            doc.WriteName("BS", string.Format("<</S/I/W {0}>>", doc.FormatNumber(w)));
                            break;

                        case FieldBorderStyle.Underline:
                            doc.WriteName("BS", string.Format("<</S/U/W {0}>>", doc.FormatNumber(w)));
                            break;

                        // Solid, and any style not listed, writes only the width, which leaves the
                        // PDF default solid style in effect.
                        case FieldBorderStyle.Solid:
                        default:
                            doc.WriteName("BS", string.Format("<</W {0}>>", doc.FormatNumber(w)));
                            break;
                    }
                }
            }
            // radio buttons use a fixed inset border style
            if (Field.IsRadio)
                doc.WriteName("BS", "<</S/I/W 1>>");

            // if field is a text-box with maximum length set it
            if ((Field is PdfTextBox) && ((PdfTextBox)Field).MaxLength > 0)
                doc.WriteName("MaxLen", string.Format("{0}", ((PdfTextBox)Field).MaxLength));

            // object id of the shared ZapfDingbats font, zero if not written yet
            int zapfFont = doc.pages.zapfdingbats;

            // if there is a radio-buttons and not a the parent field
            if (radios != null)
            {
                // The first group member to be written predicts its parent's id. Its four
                // appearance streams follow the widget, and so does the font when zapfFont is
                // still zero. Example: start 40 with no font yet gives views 41-42, font 43, views
                // 44-45 and parent 46. If the font already exists, the parent is 45.
                int parent = this.ParentObjectId;
                if (parent == -1)
                    parent = this.start + (zapfFont > 0 ? 5 : 6);
                // setter reference to a parent, the other fields requred by the radio-buttons
                doc.WriteName("Parent", doc.Reference(parent));
            }

            // dictionary for future "AA" key
            SortedList AA = new SortedList();

            // if field is a push-button
            if (Field is PdfPushButton)
            {
                bool released = false;
                // Action objects follow the widget, the optional image form and the appearance
                // stream, so the first action is at this.start + 3 with an image and this.start +
                // 2 without one. Each loop below moves start past every action's GetLength. The
                // first action of each list supplies the reference: /A for Released, and the AA
                // entries D, E, X, Fo and Bl for the other lists. These ids hold only if
                // enumerating Actions at the end of this method yields the lists in this same
                // order.
                PdfPushButton push = (PdfPushButton)Field;
                // calculate first event handlers location
                int start = this.start + (push.arc_field != null ? 3 : 2);

                // if there a release action
                foreach (PdfPushButton.Action a in push.Actions.Released)
                {
                    // for the first action adds ref form the "A" key 
                    if (!released)
                    {
                        doc.WriteName("A", doc.Reference(start));
                        released = true;
                    }
                    // Later actions in a list are not referenced from the widget. start still
                    // moves past them so that the next list's first action gets the right id.
                    start += a.GetLength(doc);
                }
                // if there is a press action
                foreach (PdfPushButton.Action a in push.Actions.Pressed)
                {
                    // for the first actions add ref from "AA" key 
                    if (!AA.ContainsKey("D"))
                        AA.Add("D", doc.Reference(start));
                    start += a.GetLength(doc);
                }

                // if there is a mouse enter action
                foreach (PdfPushButton.Action a in push.Actions.MouseEnter)
                {
                    // for the first actions add ref from the "AA" key 
                    if (!AA.ContainsKey("E"))
                        AA.Add("E", doc.Reference(start));
                    start += a.GetLength(doc);
                }

                // if there is a mouse leave action
                foreach (PdfPushButton.Action a in push.Actions.MouseLeave)
                {
                    // for the first actions add ref from the "AA" key 
                    if (!AA.ContainsKey("X"))
                        AA.Add("X", doc.Reference(start));
                    start += a.GetLength(doc);
                }

                // if there is ga getting focus action
                foreach (PdfPushButton.Action a in push.Actions.GotFocus)
                {
                    // for the first actions add ref from the "AA" key 
                    if (!AA.ContainsKey("Fo"))
                        AA.Add("Fo", doc.Reference(start));
                    start += a.GetLength(doc);
                }
                // if there is a loosing focus action
                foreach (PdfPushButton.Action a in push.Actions.LostFocus)
                {
                    // for the first actions add ref from the "AA" key 
                    if (!AA.ContainsKey("Bl"))
                        AA.Add("Bl", doc.Reference(start));
                    start += a.GetLength(doc);
                }
            }

            // where should the field be displayed
            bool hasCert = Field is PdfSignature && ((PdfSignature)Field).Certificate != null;
            // These are PDF annotation flags. 4 is Print, so a visible field prints. Hidden adds
            // 2, the Hidden flag. HiddenPrintable writes 36, which is Print plus NoView. A
            // certificate adds 128, Locked, to the first two cases. Any other visibility value
            // writes no /F.
            switch (Field.Visibility)
            {
                case FieldVisibility.Visible:
                    doc.WriteName("F", hasCert ? "132": "4");
                    break;
                case FieldVisibility.Hidden:
                    doc.WriteName("F", hasCert ? "134" : "6");
                    break;
                case FieldVisibility.HiddenPrintable:
                    doc.WriteName("F", "36");
                    break;
            }

            // if the field is a first (but not only one) radio field
            if (radios == null)
            {
                // if a combo-box have a text then set index of selected item by the "I" key
                if (!(Field is PdfPushButton) && Field.Text.Length > 0 && (Field is PdfComboListBase) && ((PdfComboListBase)Field).Items.Count > 0)
                {
                    // /I lists the selected index only when the field text equals an item exactly.
                    // Text that is not in the list writes no /I.
                    int index = ((PdfComboListBase)Field).Items.IndexOf(Field.Text);
                    if (index >= 0)
                        doc.WriteName("I", string.Format("[{0}]", index));
                }

                // if the field is a text box and alignment is not left then set it by the "Q" field
                if ((Field is PdfTextBox) && ((PdfTextBox)Field).Alignment != StringAlignment.Near)
                    doc.WriteName("Q", ((PdfTextBox)Field).Alignment == StringAlignment.Center ? "1" : "2");

                // write the field name
                doc.WriteName("T", string.Format("({0})", TorveRexDocumentBase.EscapedString(Field.Name)));

                // if the field has a value 
                if (Field.Value is bool)
                    doc.WriteName("V", (bool)Field.Value ? "/Yes" : "/Off");
                else if ((Field is PdfTextFieldBase) && Field.Text.Length > 0)
                    doc.WriteName("V", string.Format("({0})", TorveRexDocumentBase.EscapedString(Field.Value.ToString())));
                else if (hasCert)
                    doc.WriteName("V", string.Format("{0} 0 R", this.start + (((PdfSignature)Field).image != null ? 3 : 2)));

                // write some drawing primitives to be used for field lines (border)
                if (!hasCert)
                {
                    // The default appearance names the font from GetFont, the size from
                    // GetFontSize and the text colour, which is black when ForeColor is empty or
                    // transparent. A signature with a certificate gets no DA.
                    Color c = (!Field.ForeColor.IsEmpty && Field.ForeColor != Color.Transparent) ? Field.ForeColor : Color.Black;
                    doc.WriteName("DA", string.Format("({0} {1} Tf {2} rg)", this.GetFont(), doc.FormatNumber(this.GetFontSize()), doc.FormatNumber(c)));
                }

                // if field has a default value then set it with "DV" key
                if (Field.DefaultValue is bool)
                    doc.WriteName("DV", (bool)Field.DefaultValue ? "/Yes" : "/Off");
                else if ((Field is PdfTextFieldBase) && Field.DefaultText.Length > 0)
                    doc.WriteName("DV", string.Format("({0})", TorveRexDocumentBase.EscapedString(Field.DefaultValue.ToString())));

                // field has items then set it with the "Opt" key
                if ((Field is PdfComboListBase) && ((PdfComboListBase)Field).Items.Count > 0)
                {
                    // /Opt is an array of [export display] pairs. The export string is the item's
                    // data number and the display string is the item text, and both are written
                    // through AsciiString.
                    doc.Write("/Opt ");
                    doc.Write("[");
                    for (int i = 0; i < ((PdfComboListBase)Field).Items.Count; i++)
                    {
                        string item = ((PdfComboListBase)Field).Items[i];
                        int data = (int)((PdfComboListBase)Field).GetItemData(item);
                        doc.Write("[");
                        doc.WriteStringData(TorveRexDocumentBase.AsciiString(data.ToString(), true));
                        doc.WriteStringData(TorveRexDocumentBase.AsciiString(item, true));
                        doc.Write("]");
                    }
                    doc.Write("]");
                }

                // determinate type of the PdfField
                switch (Field.FieldType)
                {
                    // Maps the field kind to the PDF field type: /Tx for text, /Btn for every
                    // button kind, /Ch for list and combo boxes, and /Sig for signatures. Any
                    // other kind writes no FT.
                    case FieldKind.Text2:
                        doc.WriteName("FT", "/Tx");
                        break;

                    case FieldKind.CheckBox:
                    case FieldKind.RadioButton:
                    case FieldKind.PushButton:
                        doc.WriteName("FT", "/Btn");
                        break;

                    case FieldKind.ListBox:
                    case FieldKind.ComboBox:
                        doc.WriteName("FT", "/Ch");
                        break;

                    case FieldKind.Signature:
                        doc.WriteName("FT", "/Sig");
                        break;
                }
            }

            // it is a field dictionary an annotation
            doc.WriteName("Type", "/Annot");

            // field has more than one item then sets the reference
            if (AA.Count > 0)
            {
                // The AA dictionary is written from the SortedList, so its keys come out in sorted
                // order, not in the order they were added.
                doc.Write("/AA ");
                doc.StartDictionary();
                foreach (object key in AA.Keys)
                    doc.WriteName(key.ToString(), AA[key].ToString());
                doc.EndDictionary();
            }

            if (radios == null)
            {
                // ff - field flags
                FieldFlags ff = Field.Flags;
                // a def special flag for radio-buttons
                if (Field.IsRadio)
                    ff |= FieldFlags.Radio;
                // When the document's security forbids editing content, a field that carries its
                // own keys is marked read-only. Ff is left out entirely when no flag is set.
                if (!doc.Security.AllowEditContent)
                    ff |= FieldFlags.ReadOnly;
                if (ff != 0)
                    doc.WriteName("Ff", (int)ff);
            }
            // appearance
            doc.Write("/MK "); // appearance directionary

            // In the /MK dictionary, BG defaults to [1.0], a single gray component meaning white.
            // BC gets a black default only for radio buttons.
            doc.StartDictionary();

            // back color a default white
            if (!Field.BackColor.IsEmpty && Field.BackColor != Color.Transparent)
                doc.WriteName("BG", string.Format("[{0}]", doc.FormatNumber(Field.BackColor)));
            else
                doc.WriteName("BG", string.Format("[{0}]", "1.0"));

            // /TP takes the integer value of the layout enum. It is written only when the button
            // has an image and is not text-only.
            if (Field is PdfPushButton && ((PdfPushButton)Field).Image != null && ((PdfPushButton)Field).Layout != ButtonLayout.TextOnly)
                doc.WriteName("TP", (int)((PdfPushButton)Field).Layout);

            if (Field is PdfPushButton && Field.Text.Length > 0)
                doc.WriteName("CA", Field.Text, true);
            else if (Field is PdfRadioCheckBase)
            {
                // A check box, or a radio button whose mark is not a circle, gets the ZapfDingbats
                // character from MapSymbol as its /CA caption. A radio button with a circle mark
                // gets no /CA.
                if (Field is PdfCheckBox || ((PdfRadioButton)Field).CheckmarkType != CheckmarkType.Circle)
                    doc.WriteName("CA", string.Format("({0})", FieldWidget.MapSymbol(((PdfRadioCheckBase)Field).CheckmarkType)));
            }

            // icon reference
            if (Field is PdfPushButton && ((PdfPushButton)Field).arc_field != null)
                doc.WriteName("I", doc.Reference(((PdfPushButton)Field).arc_field.start));
            else if (Field is PdfSignature && ((PdfSignature)Field).image != null)
                doc.WriteName("I", doc.Reference(((PdfSignature)Field).image.start));

            // rotation
            if (Field.Rotation != 0)
                doc.WriteName("R", doc.FormatNumber(Field.Rotation));

            // border color a default balck
            if (!Field.BorderColor.IsEmpty && Field.BorderColor != Color.Transparent)
                doc.WriteName("BC", string.Format("[{0}]", doc.FormatNumber(Field.BorderColor)));
            else if (Field.IsRadio)
                 doc.WriteName("BC", string.Format("[{0}]", "0.0"));

            doc.EndDictionary();

            if (Field is PdfRadioCheckBase)
            {
                // appearance state
                string val;

                // A standalone field names its on state "Yes". A group member uses its index in
                // the group, which gives each member a distinct on state.
                if (radios == null)
                    val = "Yes";
                else
                {
                    int index = this.FindField(radios);
                    val = index.ToString();
                }
                // /N refers to the first two streams written, which have the unchecked look. /D
                // refers to the last two, which use the darkened pressed look and come after the
                // font object when this widget writes it. Example: start 40 with no font yet gives
                // N On 41 and Off 42, and D On 44 and Off 45.
                doc.WriteName("AP", string.Format("<</D<</{0} {1} 0 R/Off {2} 0 R>>/N<</{0} {3} 0 R/Off {4} 0 R>>>>", val, this.start + (zapfFont > 0 ? 3 : 4), this.start + (zapfFont > 0 ? 4 : 5), this.start + 1, this.start + 2));
            }
            else if (Field is PdfPushButton && ((PdfPushButton)Field).arc_field != null)
                doc.WriteName("AP", string.Format("<</N {0}>>", doc.Reference(this.start + 2)));
            else if (Field is PdfSignature && ((PdfSignature)Field).image != null)
                doc.WriteName("AP", string.Format("<</N {0}>>", doc.Reference(this.start + 2)));
            else
                doc.WriteName("AP", string.Format("<</N {0}>>", doc.Reference(this.start + 1)));

            // /AS picks the on-state name when Value is boolean true, and Off otherwise, using the
            // same names as /AP.
            if (Field is PdfRadioCheckBase)
            {
                bool ch = Field.Value is bool && (bool)Field.Value;
                string val = ch ? (radios != null ? this.FindField(radios).ToString() : "Yes") : "Off";
                doc.WriteName("AS", string.Format("/{0}", val));
            }

            // dictionary end
            doc.EndDictionary();

            // close Dictionary
            doc.Close();

            // object pass
            if (Field is PdfRadioCheckBase)
            {
                // This write order fixes the ids used above: N On, N Off, the optional font, D On,
                // D Off, then the group parent. The first On stream is written while zapfdingbats
                // is still zero, so it refers to the font by its predicted id, this.start + 3.
                this.WriteViewObject(doc, false, AppearanceKind.On);
                this.WriteViewObject(doc, false, AppearanceKind.Off);
                if (zapfFont == 0)
                    this.WriteFontObject(doc);
                this.WriteViewObject(doc, true, AppearanceKind.On);
                this.WriteViewObject(doc, true, AppearanceKind.Off);
                // Only the member whose ParentObjectId is still -1 writes the parent.
                // WriteRadioParent then stores that id on every member of the group.
                if (radios != null && ParentObjectId == -1)
                    this.WriteRadioParent(doc, radios);
            }
            else if (Field is PdfPushButton)
            {
                PdfPushButton button = (PdfPushButton)Field;
                if (button.arc_field != null)
                    this.WriteImageView(doc, button);
                // The button's Active state is passed as the checked flag, which darkens the
                // background and adds the pressed band in GetCustomView.
                this.WriteViewObject(doc, button.Active, AppearanceKind.Off);
                // Each action is told whether another action follows it in the same list.
                foreach (List<PdfPushButton.Action> alist in button.Actions)
                    for (int i = 0; i < alist.Count; i++)
                        alist[i].Write(doc, button, i + 1 < alist.Count);
            }
            else if (Field is PdfSignature)
            {
                // Signature objects are written in the order CountObjects counts them: image form,
                // appearance stream, then the signature view at this.start + 2 or this.start + 3,
                // which is where /V points.
                PdfSignature signature = (PdfSignature)Field;
                if (signature.image != null)
                    this.WriteImageView(doc, signature);
                this.WriteViewObject(doc, false, AppearanceKind.Off);
                if (hasCert)
                    ((PdfSignature)Field).WriteSignatureView(doc);
            }
            else
                this.WriteViewObject(doc, false, AppearanceKind.Off);
        }

        /// <summary>
        /// Writes the Type1 ZapfDingbats font and stores its id in doc.pages.zapfdingbats. Later
        /// widgets see a nonzero id, skip this object and point their resources at it.
        /// </summary>
        private void WriteFontObject(TorveRexDocumentBase doc)
        {
            doc.pages.zapfdingbats = doc.Start("Radio check font (acroform)");

            doc.StartDictionary();
            doc.WriteName("Subtype", "/Type1");
            doc.WriteName("Name", "/ZaDb");
            doc.WriteName("BaseFont", "/ZapfDingbats");
            doc.WriteName("Type", "/Font");
            doc.EndDictionary();
            doc.Close();
        }

        /// <summary>
        /// Creates the parrent object for a group of radio-buttons
        /// </summary>
        /// <param name="fields">fields in the group</param>
        private void WriteRadioParent(TorveRexDocumentBase doc, PdfRadioButton[] fields)
        {
            // Only the first checked member keeps Checked, and every member after it is unchecked,
            // so /V names at most one index. Example: members 1 and 3 checked gives val 1, member
            // 3 cleared, and /V /1. The parent id is also stored on each member's widget before
            // the dictionary is written.
            int start = doc.Start("Radio parent (acroform)");

            int val = -1;
            // flag if the group contains any radio (circle) button
            bool hasRadioButton = false;
            StringBuilder sb;
            PdfRadioButton first = fields[0];
            int i;

            // loop through all fields in the group
            for (i = 0; i < fields.Length; i++)
            {
                // store this object as a field parent
                fields[i].Widget.ParentObjectId = start;

                // chek if current field is a radio button
                if (!hasRadioButton && fields[i].IsRadio)
                    hasRadioButton = true;

                // if radio check has a selected item store it id "val" else unselect it (clear shecked flag)
                if (val != -1)
                    fields[i].Checked = false;
                else if (fields[i].Checked == true)
                    val = i;
            }

            // group parant start
            doc.StartDictionary();

            // add parent name
            doc.WriteName("T", string.Format("({0})", TorveRexDocumentBase.EscapedString(first.Name)));

            // it a item is selected store it
            if (val >= 0)
                doc.WriteName("V", string.Format("/{0}", val));

            // specify default appeareance string with color
            Color c = (!Field.ForeColor.IsEmpty && Field.ForeColor != Color.Transparent) ? Field.ForeColor : Color.Black;
            // The colour falls back to black in the same way as the widget's own DA in
            // WriteAnnotation.
            doc.WriteName("DA", string.Format("{0} {1} Tf {2} rg", this.GetFont(), doc.FormatNumber(this.GetFontSize()), doc.FormatNumber(c)), true);

            // /Opt holds one (Yes) entry per member, so every index-named on state has the same
            // export string.
            sb = new StringBuilder();
            sb.Append('[');
            for (i = 0; i < fields.Length; i++)
                sb.Append("(Yes)");
            sb.Append(']');
            doc.WriteName("Opt", sb.ToString());

            // The group is a button field. When any member is a radio, Ff 49152 sets the Radio and
            // NoToggleToOff flags, and 49153 also adds ReadOnly when editing content is not
            // allowed.
            doc.WriteName("FT", "/Btn");

            // for radio button group set a special flag
            if (hasRadioButton)
                doc.WriteName("Ff", doc.Security.AllowEditContent ? "49152": "49153");

            // loop thourhg the fields
            // make a referene to a root kids list and to its siblings
            int field_start = this.start;
            sb = new StringBuilder();
            sb.Append('[');
            for (i = 0; i < fields.Length; i++)
            {
                if (i > 0)
                {
                    // Kids assumes the group members are written back to back. Member 0 is this
                    // widget, member 1 starts right after the parent object, and each later member
                    // starts 5 objects after the previous one.
                    // Example: parent 50 with four radio members gives this.start, 51, 56, 61.
                    field_start = i > 1 ? field_start + 5 : start + 1;
                    sb.Append(' ');
                }
                sb.Append(doc.Reference(field_start));
            }
            sb.Append(']');
            doc.WriteName("Kids", sb.ToString());

            doc.EndDictionary();

            doc.Close();
        }


        /// <summary>
        /// Writes a form XObject that draws the button or signature image at its pixel size, with a
        /// Matrix that moves the image centre to the origin. GetCustomView later places this form
        /// with a cm at the point where the image should be centred and calls it as /FRM.
        /// </summary>
        private void WriteImageView(TorveRexDocumentBase doc, PdfFieldBase field)
        {
            int num = -1;
            ButtonImage image = null;
            if (field is PdfPushButton)
            {
                num = ((PdfPushButton)field).arc_field_num;
                image = ((PdfPushButton)field).arc_field;
            }
            else if (field is PdfSignature)
            {
                num = ((PdfSignature)field).image_col;
                image = ((PdfSignature)field).image;
            }
            // find size and pos of the point image
            Image pic = image.pic;
            RectangleF r = new RectangleF(0, 0, pic.Width, pic.Height);
            // r1 is the integer pixel rectangle. For a 64x48 picture, BBox is [0 0 64 48] and
            // Matrix is [1 0 0 1 -32 -24].
            Rectangle r1 = new Rectangle((int)r.Left, (int)r.Top, (int)Math.Round(r.Right - (int)r.Left), (int)Math.Round(r.Bottom - (int)r.Top));

            // generates the content of the icon object 
            byte[] tmp = this.GetPicView(doc as TorveRexDocument, num, pic.Width, pic.Height, r);
            // When flate mode is on, the content is compressed with ZipFormatter before Length is
            // written. Length therefore counts the compressed bytes, and /FlateDecode is added to
            // match.
            if (doc.Compression != PdfFlateMode.Off)
            {
                MemoryStream ms = new MemoryStream();
                ZipFormatter zm = new ZipFormatter(ms);
                zm.Write(tmp, 0, tmp.Length);
                zm.Close();

                tmp = ms.ToArray();
            }

            int start_img_p = doc.Start("Image view (acrofield)");

            doc.StartDictionary();
            doc.WriteName("Subtype", "/Form");
            doc.WriteName("Length", (int)tmp.Length);
            if (doc.Compression != PdfFlateMode.Off)
                doc.WriteName("Filter", "/FlateDecode");
            doc.WriteName("Name", "/FRM");
            doc.WriteName("Matrix", string.Format("[1 0 0 1 {0} {1}]", doc.FormatNumber(-(r1.Left + r1.Right) / 2f), doc.FormatNumber(-(r1.Top + r1.Bottom) / 2f)));
            doc.WriteName("Resources", string.Format("<</XObject<</Im{0} {1} 0 R>>/ProcSet[/PDF/ImageC/ImageI]>>", num, image.start));
            doc.WriteName("Type", "/XObject");
            doc.WriteName("BBox", string.Format("[{0} {1} {2} {3}]", doc.FormatNumber(r1.Left), doc.FormatNumber(r1.Top), doc.FormatNumber(r1.Right), doc.FormatNumber(r1.Bottom)));
            doc.WriteName("FormType", 1);
            doc.EndDictionary();

            doc.WriteData(start_img_p, tmp);

            doc.Close();
        }

        /// <summary>
        /// Writes one appearance form XObject. Its stream comes from GetViewData, its Matrix from
        /// rotating by Field.Rotation about (1,1) (the identity when Rotation is zero), its
        /// resources depend on the field type, and its BBox covers the widget size.
        /// </summary>
        private void WriteViewObject(TorveRexDocumentBase doc, bool checed, AppearanceKind part)
        {
            using (Matrix m = new Matrix())
            {
                m.RotateAt(Field.Rotation, new PointF(1, 1));

                // geberates a stream with primitives for a custom view
                byte[] tmp = this.GetViewData(doc as TorveRexDocument, checed, part);
                int start_v = doc.Start("Form view (acrofield)");

                // stream dictionary
                doc.StartDictionary();
                doc.WriteName("Subtype", "/Form");
                doc.WriteName("Length", (int)tmp.Length);
                if (doc.Compression != PdfFlateMode.Off)
                    doc.WriteName("Filter", "/FlateDecode");
                doc.WriteName("Matrix", string.Format("[{0} {1} {2} {3} {4} {5}]", doc.FormatNumber(m.Elements[0]), doc.FormatNumber(m.Elements[1]),
                                                                             doc.FormatNumber(m.Elements[2]), doc.FormatNumber(m.Elements[3]),
                                                                             doc.FormatNumber(m.Elements[4]), doc.FormatNumber(m.Elements[5])));

                // With a font and non-empty text, the font is exposed as /F followed by its index
                // in doc.fonts. Push buttons with an image and signatures with an image also
                // expose /FRM as start_v - 1, the image form written just before this stream.
                if (FontRef != null && Field.Text.Length > 0)
                {
                    if (Field is PdfPushButton && ((PdfPushButton)Field).arc_field != null)
                        doc.WriteName("Resources", string.Format("<</XObject<</FRM {0}>>/Font<</F{1} {2}>>/ProcSet[/PDF/Text]>>", doc.Reference(start_v - 1), doc.fonts.IndexOf(FontRef), doc.Reference(FontRef.start)));
                    else if (Field is PdfSignature && ((PdfSignature)Field).image != null)
                        doc.WriteName("Resources", string.Format("<</XObject<</FRM {0}>>/Font<</F{1} {2}>>/ProcSet[/PDF/Text]>>", doc.Reference(start_v - 1), doc.fonts.IndexOf(FontRef), doc.Reference(FontRef.start)));
                    else
                        doc.WriteName("Resources", string.Format("<</Font<</F{0} {1}>>/ProcSet[/PDF/Text]>>", doc.fonts.IndexOf(FontRef), doc.Reference(FontRef.start)));
                }
                else if (Field is PdfPushButton && ((PdfPushButton)Field).arc_field != null)
                    doc.WriteName("Resources", string.Format("<</XObject<</FRM {0}>>/ProcSet[/PDF/Text]>>", doc.Reference(start_v - 1)));
                else if (Field is PdfSignature && ((PdfSignature)Field).image != null)
                    doc.WriteName("Resources", string.Format("<</XObject<</FRM {0}>>/ProcSet[/PDF/Text]>>", doc.Reference(start_v - 1)));
                else if (Field.IsRadio)
                    doc.WriteName("Resources", "<</ProcSet[/PDF]>>");
                else if (Field is PdfRadioCheckBase && part == AppearanceKind.On)
                {
                    // A check box's On stream draws a ZapfDingbats glyph. Before the shared font
                    // exists, its id is predicted as this.start + 3, which is where
                    // WriteAnnotation writes it, right after the first two streams.
                    int zapfFont = doc.pages.zapfdingbats;
                    int obj2 = (zapfFont != 0) ? zapfFont : (this.start + 3);
                    doc.WriteName("Resources", string.Format("<</Font<<{0} {1}>>/ProcSet[/PDF/Text]>>", this.GetFont(), doc.Reference(obj2)));
                }
                else
                    doc.WriteName("Resources", "<</ProcSet[/PDF]>>");

                doc.WriteName("Type", "/XObject");
                doc.WriteName("BBox", string.Format("[0.0 0.0 {0} {1}]", doc.FormatNumber(this.rect.Width), doc.FormatNumber(this.rect.Height)));
                doc.WriteName("FormType", 1);
                doc.EndDictionary();

                // write a data processed by the previous step
                doc.WriteData(start_v, tmp);

                // close dictionary
                doc.Close();
            }
        }

        /// <summary>
        /// Draws a custom view and returns it as encoded (and compressed if required) stream data
        /// </summary>
        private byte[] GetViewData(TorveRexDocument doc, bool checed, AppearanceKind part)
        {
            // Encoding.Default turns the content into bytes, the same encoding GetCustomView used
            // to turn its buffer into this string.
            string content = this.GetCustomView(doc, checed, part);
            byte[] data = Encoding.Default.GetBytes(content);
            if (doc.Compression != PdfFlateMode.Off)
            {
                MemoryStream ms = new MemoryStream();
                ZipFormatter zm = new ZipFormatter(ms);
                zm.Write(data, 0, data.Length);
                zm.Close();

                data = ms.ToArray();
            }
            return data;
        }

        /// <summary>
        /// Name of the font resource used by the field
        /// </summary>
        private string GetFont()
        {
            // Returns /ZaDb when there is no font reference, the stored name when the reference
            // has no GDI font, and otherwise the name from GetName.
            if (FontRef == null)
                return "/ZaDb";
            if (FontRef.of == null)
                return FontRef.name;
            return FontRef.GetName();
        }

        /// <summary>
        /// Size of the font used by the field
        /// </summary>
        private float GetFontSize()
        {
            // Uses the field's own font size first, then the size of the referenced GDI font, and
            // returns 0 when neither exists.
            if (Field == null || Field.font == null)
            {
                if (FontRef == null || FontRef.of == null)
                    return 0;
                return FontRef.of.Size;
            }
            return Field.font.Size;
        }

        internal static string EncodeLiteral(string text)
        {
            // Each byte from AsciiString becomes one char, so the result has one char per output
            // byte.
            StringBuilder sb = new StringBuilder();
            foreach (byte b in TorveRexDocumentBase.AsciiString(text, false))
                sb.Append((char)b);
            return sb.ToString();
        }

        #region generate drawning content
        /// <summary>
        /// Draws a custom view and returns it as a string
        /// </summary>
        /// <param name="doc">Document used to write and measure</param>
        /// <returns>Drawned object</returns>
        /// <param name="checed">If true draws in checked mode</param>
        /// <param name="part">Part to be drawn</param>
        private string GetCustomView(TorveRexDocument doc, bool checed, AppearanceKind part)
        {
            // doc.Write writes to doc.sw, so swapping in a writer over a MemoryStream captures
            // every operator below. The finally block closes that writer and puts the original
            // back even when drawing throws.
            MemoryStream ms = new MemoryStream();
            StreamWriter w_old = doc.sw;
            doc.sw = new StreamWriter(ms);
            try
            {
                // border is the integer value of the width enum. For checked, non-push fields,
                // back is darkened by shifting each channel right by 2; for example, (200,160,80)
                // becomes (50,40,20).
                float border = (int)Field.BorderWidth;
                Color back = Field.BackColor;
                float offset = 0;
                if (!(Field is PdfPushButton))
                    back = checed ? Color.FromArgb(back.R >> 2, back.G >> 2, back.B >> 2) : back;

                // The radio look is a filled background circle, a stroked border circle, and two
                // half-circle arcs whose gray levels differ between checked and unchecked. The On
                // part adds a smaller filled dot in ForeColor. Each shape sits inside q/Q, so the
                // cm and line width set by the Draw helpers do not carry over to the next shape.
                if (Field.IsRadio)
                {
                    #region generates stream for radio-buttons

                    // draw background
                    if (!Field.BackColor.IsEmpty && Field.BackColor != Color.Transparent)
                        doc.Write("{0} rg\r\n", doc.FormatNumber(back));
                    else
                        doc.Write("1 g\r\n");

                    doc.Write("q\r\n");
                    // With offset 2 and option 0, the radius is half the smaller side; for
                    // example, 8 for a 20x16 widget.
                    this.DrawCircleBorder(doc, this.rect, 2, 0, Field.BorderWidth);

                    doc.Write("f\r\n");
                    doc.Write("Q\r\n");

                    // draws the edge
                    if (!Field.BorderColor.IsEmpty && Field.BorderColor != Color.Transparent)
                        doc.Write("{0} RG\r\n", doc.FormatNumber(Field.BorderColor));
                    else if ((int)Field.BorderWidth == 0)
                        doc.Write("1 G\r\n");
                    doc.Write("q\r\n");
                    // Option 1 makes the stroked border circle one unit smaller in radius than the
                    // filled background.
                    this.DrawCircleBorder(doc, this.rect, 2, 1, Field.BorderWidth);
                    doc.Write("s\r\n");
                    doc.Write("Q\r\n");

                    // draws 
                    if (!checed)
                        doc.Write("0.501953 G\r\n");

                    doc.Write("q\r\n");
                    // Unchecked, the first arc is stroked in gray 0.501953; checked, it keeps the
                    // stroke colour set for the border. The second arc is white when checked and
                    // 0.75293 gray when not.
                    this.DrawDiamondBorder(doc, this.rect, 2, 1.5f);
                    doc.Write("S\r\n");
                    doc.Write("Q\r\n");

                    if (checed)
                        doc.Write("1 G\r\n");
                    else
                        doc.Write("0.75293 G\r\n");
                    doc.Write("q\r\n");
                    this.DrawDiamondBorder(doc, this.rect, 2, 1.5f);
                    doc.Write("S\r\n");
                    doc.Write("Q\r\n");

                    if (part == AppearanceKind.On)
                    {
                        // draws a point image
                        if (!Field.ForeColor.IsEmpty && Field.ForeColor != Color.Transparent)
                            doc.Write("{0} rg\r\n", doc.FormatNumber(Field.ForeColor));
                        else
                            doc.Write("0 g\r\n");
                        doc.Write("q\r\n");
                        // The dot's radius is a quarter of the smaller side minus one; for
                        // example, 4 for a 20x20 widget.
                        this.DrawCircleBorder(doc, this.rect, 4, 1, Field.BorderWidth);
                        doc.Write("f\r\n");
                        doc.Write("Q\r\n");
                    }
                    #endregion
                }
                else
                {
                    #region generates stream for non-radio fields
                    // generates stream for a back color
                    if (!Field.BackColor.IsEmpty && Field.BackColor != Color.Transparent)
                    {
                        // The background fills the whole widget at offset 0. When checked, it uses
                        // the same darkened colour as back.
                        if (checed)
                        {
                            Color c = Field.BackColor;
                            c = Color.FromArgb(c.R >> 2, c.G >> 2, c.B >> 2);
                            doc.Write("{0} rg\r\n", doc.FormatNumber(c));
                        }
                        else
                            doc.Write("{0} rg\r\n", doc.FormatNumber(Field.BackColor));

                        doc.Write("{0} {1} {2} {3} re\r\n", doc.FormatNumber(offset), doc.FormatNumber(offset), doc.FormatNumber(this.rect.Width - 2 * offset), doc.FormatNumber(this.rect.Height - 2 * offset));
                        doc.Write("f\r\n");
                    }

                    // for push button in checked mode draw it with 4 points primitives 
                    offset += Math.Max(1, border) / 2;
                    // offset is now half the stroke width and at least 0.5; for example, border 3
                    // gives 1.5. A pressed push button also gets a filled L-shaped band along its
                    // left and top edges.
                    if (checed && Field is PdfPushButton)
                    {
                        doc.Write("{0} {1} m\r\n", doc.FormatNumber(offset), doc.FormatNumber(offset));
                        doc.Write("{0} {1} l\r\n", doc.FormatNumber(offset), doc.FormatNumber(this.rect.Height - offset));
                        doc.Write("{0} {1} l\r\n", doc.FormatNumber(this.rect.Width - offset), doc.FormatNumber(this.rect.Height - offset));
                        doc.Write("{0} {1} l\r\n", doc.FormatNumber(this.rect.Width - 2 * offset), doc.FormatNumber(this.rect.Height - 2 * offset));
                        doc.Write("{0} {1} l\r\n", doc.FormatNumber(2 * offset), doc.FormatNumber(this.rect.Height - 2 * offset));
                        doc.Write("{0} {1} l\r\n", doc.FormatNumber(2 * offset), doc.FormatNumber(2 * offset));
                        doc.Write("f\r\n");
                    }

                    // for list box fills it with white color
                    if (Field is PdfListBox)
                    {
                        // A list box is then painted white over the whole widget, on top of any
                        // background colour.
                        doc.Write("1 g\r\n");
                        doc.Write("{0} {1} {2} {3} re\r\n", doc.FormatNumber(0), doc.FormatNumber(0), doc.FormatNumber(this.rect.Width), doc.FormatNumber(this.rect.Height));
                        doc.Write("f\r\n");
                    }

                    // if a border color is set then it draws the primitives with this color
                    if (!Field.BorderColor.IsEmpty && Field.BorderColor != Color.Transparent)
                    {
                        // Beveled and Inset draw two filled bands inside the border. The first is
                        // along the left and top, in white for Beveled or in white less 127 per
                        // channel (about 0.5 gray) for Inset. The second is along the right and
                        // bottom, in the base colour less 63 per channel: the background colour
                        // for Beveled, and white for Inset.
                        if (Field.BorderStyle == FieldBorderStyle.Beveled || Field.BorderStyle == FieldBorderStyle.Inset)
                        {
                            Color c = Field.BackColor;
                            if (Field.BorderStyle == FieldBorderStyle.Inset)
                            {
                                c = Color.White;
                                doc.Write("{0} {1} {2} rg\r\n", doc.FormatNumber((c.R - 127) / 255F), doc.FormatNumber((c.G - 127) / 255F), doc.FormatNumber((c.B - 127) / 255F));
                            }
                            else
                            {
                                doc.Write("1 g\r\n");
                            }

                            doc.Write("{0} {1} m\r\n", doc.FormatNumber(border), doc.FormatNumber(border));
                            doc.Write("{0} {1} l\r\n", doc.FormatNumber(offset), doc.FormatNumber(this.rect.Height - border));
                            doc.Write("{0} {1} l\r\n", doc.FormatNumber(this.rect.Width - border), doc.FormatNumber(this.rect.Height - border));
                            doc.Write("{0} {1} l\r\n", doc.FormatNumber(this.rect.Width - 2 * border), doc.FormatNumber(this.rect.Height - 2 * border));
                            doc.Write("{0} {1} l\r\n", doc.FormatNumber(2 * border), doc.FormatNumber(this.rect.Height - 2 * border));
                            doc.Write("{0} {1} l\r\n", doc.FormatNumber(2 * border), doc.FormatNumber(2 * border));
                            doc.Write("f\r\n");

                            doc.Write("{0} {1} {2} rg\r\n", doc.FormatNumber((c.R - 63) / 255F), doc.FormatNumber((c.G - 63) / 255F), doc.FormatNumber((c.B - 63) / 255F));
                            doc.Write("{0} {1} m\r\n", doc.FormatNumber(this.rect.Width - border), doc.FormatNumber(this.rect.Height - border));
                            doc.Write("{0} {1} l\r\n", doc.FormatNumber(this.rect.Width - border), doc.FormatNumber(border));
                            doc.Write("{0} {1} l\r\n", doc.FormatNumber(border), doc.FormatNumber(border));
                            doc.Write("{0} {1} l\r\n", doc.FormatNumber(2 * border), doc.FormatNumber(2 * border));
                            doc.Write("{0} {1} l\r\n", doc.FormatNumber(this.rect.Width - 2 * border), doc.FormatNumber(2 * border));
                            doc.Write("{0} {1} l\r\n", doc.FormatNumber(this.rect.Width - 2 * border), doc.FormatNumber(this.rect.Height - 2 * border));
                            doc.Write("f\r\n");
                        }
                        doc.Write("{0} RG\r\n", doc.FormatNumber(Field.BorderColor));

                        if (Field.BorderStyle == FieldBorderStyle.Dashed)
                            doc.Write("[3 ] 0 d\r\n");

                        // The line width is set only for borders of 2 or more. Below that, the PDF
                        // default width of 1 applies.
                        if (border >= 2)
                            doc.Write("{0} w\r\n", border);

                        // Underline strokes only a bottom line at half the border width. Every
                        // other style strokes the rectangle inset by offset.
                        if (Field.BorderStyle == FieldBorderStyle.Underline)
                        {
                            doc.Write("{0} {1} m\r\n", 0, doc.FormatNumber(border / 2));
                            doc.Write("{0} {1} l\r\n", doc.FormatNumber(this.rect.Width), doc.FormatNumber(border / 2));
                        }
                        else
                            doc.Write("{0} {1} {2} {3} re\r\n", doc.FormatNumber(offset), doc.FormatNumber(offset), doc.FormatNumber(this.rect.Width - 2 * offset), doc.FormatNumber(this.rect.Height - 2 * offset));

                        doc.Write("s\r\n");
                    }

                    // generates stream foreground content
                    if (part != AppearanceKind.None)
                    {
                        // The foreground is drawn for every part except None, but radio and check
                        // boxes draw it only in their On part, so their Off stream shows the box
                        // alone. offset grows again by half the border; for example, border 1 now
                        // gives 1.0.
                        if (!(Field is PdfRadioCheckBase) || part == AppearanceKind.On)
                        {
                            offset += Math.Max(1, border) / 2;

                            // Text fields with text wrap their content in /Tx BMC ... EMC, the
                            // marked-content section PDF uses for variable-text appearances.
                            if ((Field is PdfTextFieldBase) && Field.Text.Length > 0)
                                doc.Write("/Tx BMC\r\n");

                            if ((Field is PdfTextFieldBase) || (Field is PdfRadioCheckBase || Field is PdfPushButton))
                            {
                                // Text, radio/check and push-button content is clipped to the area
                                // inside the border, within a q that the Q near the end closes.
                                doc.Write("q\r\n");
                                doc.Write("{0} {1} {2} {3} re\r\n", doc.FormatNumber(offset), doc.FormatNumber(offset), doc.FormatNumber(this.rect.Width - 2 * offset), doc.FormatNumber(this.rect.Height - 2 * offset));
                            }


                            doc.Write("W\r\nn\r\n");

                            if (Field is PdfPushButton)
                            {
                                // The image gets the widget area minus the measured text on
                                // whichever side or bottom the layout gives to text. sc fits the
                                // image into that area after a margin of 6.5 times offset.
                                // Example: a 100x40 image-only button with border 1 and a 32x32
                                // image size has offset 2, sc = min(87/32, 27/32) = 0.84375, and
                                // is centred at (49, 20).
                                ButtonLayout layout = ((PdfPushButton)Field).Layout;
                                Image pic = ((PdfPushButton)Field).Image;
                                if (pic != null && layout != ButtonLayout.TextOnly)
                                {
                                    Font fnt = FontRef == null ? Field.Font : FontRef.of;
                                    bool isTextRight = layout == ButtonLayout.ImageLeftTextRight || layout == ButtonLayout.TextLeftImageRight;
                                    bool isTextBottom = layout == ButtonLayout.ImageTopTextBottom || layout == ButtonLayout.TextTopImageBottom;

                                    offset += Math.Max(1, border);
                                    SizeF tm = Field.Text.Length > 0 && (isTextRight || isTextBottom) ? doc.MeasureString(Field.Text, fnt) : SizeF.Empty;
                                    float cx = (isTextRight) ? this.rect.Width - tm.Width : this.rect.Width;
                                    float cy = (isTextBottom) ? this.rect.Height - tm.Height : this.rect.Height;
                                    SizeF sz = TorveRexDocument.GetImageSize(pic);
                                    float sc = Math.Min((cx - 6.5F * offset) / sz.Width, (cy - 6.5F * offset) / sz.Height);
                                    // The text goes on the right for ImageLeftTextRight and on the
                                    // left for TextLeftImageRight. For the latter, the image clip
                                    // starts after the text width and the image centre moves right
                                    // by half that width.
                                    if (isTextRight)
                                    {
                                        bool richtext = layout == ButtonLayout.TextLeftImageRight;

                                        doc.Write("q\r\n");
                                        doc.Write("{0} {1} {2} {3} re\r\n", doc.FormatNumber(offset + (richtext ? tm.Width : 0)), doc.FormatNumber(offset), doc.FormatNumber(cx - 2 * offset - offset / 2), doc.FormatNumber(cy - 2 * offset));
                                        doc.Write("W\r\nn\r\n");
                                        doc.Write("{0} 0 0 {1} {2} {3} cm\r\n", doc.FormatNumber(sc), doc.FormatNumber(sc), doc.FormatNumber((this.rect.Width + (richtext ? tm.Width : -tm.Width) - offset) / 2), doc.FormatNumber(this.rect.Height / 2));
                                    }
                                    else if (isTextBottom)
                                    {
                                        // For ImageTopTextBottom, the image clip starts above the
                                        // text height and the image centre moves up by half of it.
                                        // TextTopImageBottom moves it down instead.
                                        bool richtext = layout == ButtonLayout.ImageTopTextBottom;

                                        doc.Write("q\r\n");
                                        doc.Write("{0} {1} {2} {3} re\r\n", doc.FormatNumber(offset), doc.FormatNumber(offset + (richtext ? tm.Height : 0)), doc.FormatNumber(cx - 2 * offset), doc.FormatNumber(cy - 2 * offset - offset / 2));
                                        doc.Write("W\r\nn\r\n");
                                        doc.Write("{0} 0 0 {1} {2} {3} cm\r\n", doc.FormatNumber(sc), doc.FormatNumber(sc), doc.FormatNumber(this.rect.Width / 2), doc.FormatNumber((this.rect.Height + (richtext ? tm.Height : -tm.Height) - offset) / 2));
                                    }
                                    else
                                    {
                                        doc.Write("q\r\n");
                                        doc.Write("{0} {1} {2} {3} re\r\n", doc.FormatNumber(offset), doc.FormatNumber(offset), doc.FormatNumber(cx - 2 * offset - offset / 2), doc.FormatNumber(cy - 2 * offset));
                                        doc.Write("W\r\nn\r\n");
                                        doc.Write("{0} 0 0 {1} {2} {3} cm\r\n", doc.FormatNumber(sc), doc.FormatNumber(sc), doc.FormatNumber((cx - offset) / 2), doc.FormatNumber(cy / 2));
                                    }
                                }


                                // The fill colour is reset to black. The Q after /FRM Do closes
                                // the q opened for the image clip.
                                doc.Write("{0} g\r\n", 0);
                                if (pic != null && layout != ButtonLayout.TextOnly)
                                {
                                    doc.Write("/FRM Do\r\n");
                                    doc.Write("Q\r\n");
                                }
                            }
                            else if (Field is PdfSignature)
                            {
                                // The signature image is scaled to fit the widget less the border
                                // width, keeping its aspect ratio, and is centred. The image form
                                // already has its centre at the origin, which is why a translation
                                // to the widget centre is enough.
                                Image pic = ((PdfSignature)Field).Image;
                                if (pic != null)
                                {
                                    Size sz = pic.Size;
                                    float sc = Math.Min((this.rect.Width - border) / sz.Width, (this.rect.Height - border) / sz.Height);
                                    doc.Write("q\r\n");
                                    doc.Write("{0} 0 0 {1} {2} {3} cm\r\n", doc.FormatNumber(sc), doc.FormatNumber(sc), doc.FormatNumber(this.rect.Width / 2), doc.FormatNumber(this.rect.Height / 2));
                                    doc.Write("{0} g\r\n", 0);
                                    doc.Write("/FRM Do\r\n");
                                    doc.Write("Q\r\n");
                                }
                            }

                            if (Field.Text.Length > 0)
                            {
                                if (Field is PdfListBox)
                                {
                                    int index;
                                    float height;
                                    // Calculates the first visible item, the selected item and the item height
                                    int first = ((PdfListBox)Field).GetItemIndexAt(this.rect.Height, out index, out height);
                                    // Calculates Y coordinateof the first visible item
                                    float start = this.rect.Height - offset;

                                    offset += 1;

                                    // Draws highlight area for a selected item
                                    if (index != -1)
                                    {
                                        // Example: height 12, offset 2 after the increment and
                                        // start 38. With first 0 and index 1, the highlight bottom
                                        // is 38 - 2*14 = 10.
                                        doc.Write("{0} rg\r\n", doc.FormatNumber(((PdfListBox)Field).SelectedColor));
                                        doc.Write("{0} {1} {2} {3} re\r\n", doc.FormatNumber(offset / 2), doc.FormatNumber(start - (index - first + 1) * (height + offset)), doc.FormatNumber(this.rect.Width - offset), doc.FormatNumber(height));
                                        doc.Write("f\r\n");
                                    }

                                    doc.Write("{0} G\r\n", 0);
                                    // Draws visible items
                                    for (int i = first; i < ((PdfListBox)Field).Items.Count; i++)
                                    {
                                        // Items are drawn from first to the end of the list, each
                                        // in its own BT/ET. Only the first call to DrawTextLines
                                        // selects the font, because the text font set by Tf stays
                                        // in effect across BT/ET.
                                        doc.Write("BT\r\n");
                                        // The selected item is drawn in white over its highlight.
                                        // The other items use ForeColor when it is set, and black
                                        // otherwise.
                                        doc.Write("{0} g\r\n", i == index ? "1" : "0");
                                        string item = ((PdfListBox)Field).Items[i];
                                        RectangleF r = new RectangleF(offset, start - (i - first + 1) * (height + offset), this.rect.Width - 2 * offset, height);
                                        if (i != index && !Field.ForeColor.IsEmpty && Field.ForeColor != Color.Transparent)
                                            doc.Write("{0} rg\r\n", doc.FormatNumber(Field.ForeColor));
                                        this.DrawTextLines(doc, r, item ?? string.Empty, i == first);
                                        doc.Write("ET\r\n");
                                    }
                                }
                                else if (Field is PdfRadioCheckBase)
                                {
                                    doc.Write("{0} G\r\n", 0); // outline color
                                    doc.Write("BT\r\n");
                                    // text color
                                    if (!Field.ForeColor.IsEmpty && Field.ForeColor != Color.Transparent)
                                        doc.Write("{0} rg\r\n", doc.FormatNumber(Field.ForeColor));
                                    else
                                        doc.Write("{0} g\r\n", 0);
                                    // calculate text rectangle
                                    RectangleF r = new RectangleF(offset, offset, this.rect.Width - 2 * offset, this.rect.Height);
                                    // Example: a 14x14 check box with border 1 has offset 1, so r
                                    // is (1,1,12,14), fontheight 14 and fontsize 12, and the glyph
                                    // starts at Td 2 3. ShowText then adds Td 0 0, because it
                                    // subtracts fontsize from the y it is given.
                                    float fontheight = r.Width + 2 * offset;
                                    float fontsize = r.Height - 2 * offset;
                                    PointF start = new PointF(r.X + Math.Max((fontheight - fontsize) / 2, 0), r.Bottom - fontsize);
                                    doc.Write("/ZaDb {0} Tf\r\n", doc.FormatNumber(fontsize));
                                    doc.Write("{0} {1} Td\r\n", doc.FormatNumber(start.X), doc.FormatNumber(start.Y));
                                    doc.Write("{0} TL\r\n", doc.FormatNumber(fontsize - 0.5F));
                                    // The glyph comes from MapSymbol and is drawn with /ZaDb, the
                                    // name the On stream's resources give to the font.
                                    string symbol = MapSymbol(((PdfRadioCheckBase)Field).CheckmarkType);
                                    this.ShowText(doc, symbol, new PointF(0, fontsize), fontsize, fontsize);
                                    doc.Write("ET\r\n");
                                }
                                else
                                {
                                    if (Field is PdfTextFieldBase)
                                    {
                                        doc.Write("{0} G\r\n", 0);
                                    }

                                    doc.Write("BT\r\n");

                                    // tex color
                                    if (!Field.ForeColor.IsEmpty && Field.ForeColor != Color.Transparent)
                                        doc.Write("{0} rg\r\n", doc.FormatNumber(Field.ForeColor));
                                    else
                                        doc.Write("{0} g\r\n", 0);

                                    // text rect
                                    float height = this.rect.Height - 2 * offset;
                                    // The height was taken before offset grows by the full border,
                                    // while the width and margins use the larger offset. Example:
                                    // a 100x20 solid text box with border 1 arrives with offset 1,
                                    // so height is 18, offset becomes 2 and width 96. The text-box
                                    // adjustment then brings height to 17, giving r = (2,2,96,17).
                                    // A combo box instead recomputes height as 20 - 4 = 16.
                                    offset += Math.Max(1, border);
                                    float width = this.rect.Width - 2 * offset;
                                    float xMargin = offset;
                                    float yMargin = offset;
                                    if (Field is PdfComboBox)
                                        height = this.rect.Height - 2 * offset;
                                    else if (Field is PdfTextBox)
                                    {
                                        // Beveled and Inset double the left margin. Underline adds
                                        // half the border back to the height.
                                        switch (Field.BorderStyle)
                                        {
                                            case FieldBorderStyle.Beveled:
                                            case FieldBorderStyle.Inset:
                                                xMargin += offset;
                                                break;
                                            case FieldBorderStyle.Underline:
                                                height += border / 2;
                                                break;
                                        }
                                        height -= offset / 2;
                                    }
                                    RectangleF r = new RectangleF(xMargin, yMargin, width, height);

                                    string text = Field.Text;
                                    // A password box shows one asterisk per character in place of
                                    // the text.
                                    if (Field is PdfTextBox && ((PdfTextBox)Field).IsPassword)
                                        text = new string('*', text.Length);
                                    this.DrawTextLines(doc, r, text, true);

                                    doc.Write("ET\r\n");
                                }
                            }

                            // Closes the clip group opened for these same field types, then ends
                            // the /Tx marked content if it was opened.
                            if (Field is PdfTextFieldBase || Field is PdfRadioCheckBase || Field is PdfPushButton)
                            {
                                doc.Write("Q\r\n");
                            }
                            if ((Field is PdfTextFieldBase) && Field.Text.Length > 0)
                                doc.Write("EMC\r\n");
                        }
                    }
                    #endregion
                }
                // The writer is flushed before the buffer is read, so that no buffered operators
                // are left out of the returned string.
                doc.sw.Flush();
                return Encoding.Default.GetString(ms.ToArray());
            }
            finally
            {
                doc.sw.Close();
                doc.sw = w_old;
                ms.Close();
            }
        }
        /// <summary>
        /// creates an array of bytes an image
        /// </summary>
        /// <param name="doc">Document used to write the content</param>
        /// <param name="imagenum">Number of the image</param>
        /// <param name="source_x">width of the canvas for drawning</param>
        /// <param name="source_y">Height of the canvas for drawning</param>
        /// <param name="rect">Rect (in the rect cordinates) to draw an image</param>
        /// <returns></returns>
        private byte[] GetPicView(TorveRexDocument doc, int imagenum, int source_x, int source_y, RectangleF rect)
        {
            // Uses the same writer swap as GetCustomView. The cm scales the image's unit square to
            // source_x by source_y and moves it to the top-left of rect, then /Im{imagenum} is
            // painted. A 64x48 picture at the origin is therefore scaled by 64 and 48 with no
            // offset.
            MemoryStream ms = new MemoryStream();
            StreamWriter w_old = doc.sw;
            doc.sw = new StreamWriter(ms);
            try
            {
                doc.Write("q\r\n");
                doc.Write("q\r\n");
                doc.Write("{0} 0 0 {1} {2} {3} cm\r\n", doc.FormatNumber(source_x), doc.FormatNumber(source_y), doc.FormatNumber((double)rect.Left), doc.FormatNumber((double)rect.Top));
                doc.Write("/Im{0} Do\r\n", imagenum);
                doc.Write("Q\r\n");
                doc.Write("Q\r\n");

                doc.sw.Flush();
                return ms.ToArray();
            }
            finally
            {
                doc.sw.Close();
                doc.sw = w_old;
                ms.Close();
            }
        }

        /// <summary>
        /// Appends a closed circle path centred on rect, with radius b = min(width, height) /
        /// offset - option, made of four cubic curves whose control points sit k = b / 1.8106 from
        /// the axis points. Example: 20x16 with offset 2 and option 0 gives b 8 and k about 4.418.
        /// The line width is set to the integer border only when it is nonzero. The caller wraps
        /// the call in q/Q because the cm and the line width stay in effect.
        /// </summary>
        internal void DrawCircleBorder(TorveRexDocument doc, RectangleF rect, float offset, float option, FieldBorderWidth border)
        {
            float b = Math.Min(rect.Width, rect.Height) / offset - option;
            float k = b / 1.8106f;

            if ((int)border != 0)
                doc.Write("{0} w\r\n", (int)border);

            // Only rect's size is used. The cm moves the origin to the middle of the form's own
            // space, not to the widget's position on the page.
            doc.Write("1 0 0 1 {0} {1} cm\r\n", doc.FormatNumber(rect.Width / 2), doc.FormatNumber(rect.Height / 2));
            doc.Write("{0} 0 m\r\n", doc.FormatNumber(b));
            doc.Write("{0} {1} {1} {0} 0 {0} c\r\n", doc.FormatNumber(b), doc.FormatNumber(k));
            doc.Write("-{1} {0} -{0} {1} -{0} 0 c\r\n", doc.FormatNumber(b), doc.FormatNumber(k));
            doc.Write("-{0} -{1} -{1} -{0} 0 -{0} c\r\n", doc.FormatNumber(b), doc.FormatNumber(k));
            doc.Write("{1} -{0} {0} -{1} {0} 0 c\r\n", doc.FormatNumber(b), doc.FormatNumber(k));
        }

        /// <summary>
        /// Uses the same radius rule as DrawCircleBorder but appends only two of the four curves, a
        /// half circle. They are drawn after a cm that combines the 0.7071 matrix with a move to
        /// the centre of rect, and no line width is set here. With offset 2 and option 1.5, a 20x20
        /// widget gives b 8.5.
        /// </summary>
        internal void DrawDiamondBorder(TorveRexDocument doc, RectangleF rect, float offset, float option)
        {
            float b = Math.Min(rect.Width, rect.Height) / offset - option;
            float k = b / 1.8106f;
            float val = 0.7071f;

            doc.Write("{0} {0} -{0} {0} {1} {2} cm\r\n", doc.FormatNumber(val), doc.FormatNumber(rect.Width / 2), doc.FormatNumber(rect.Height / 2));
            doc.Write("{0} 0 m\r\n", doc.FormatNumber(b));
            doc.Write("{0} {1} {1} {0} 0 {0} c\r\n", doc.FormatNumber(b), doc.FormatNumber(k));
            doc.Write("-{1} {0} -{0} {1} -{0} 0 c\r\n", doc.FormatNumber(b), doc.FormatNumber(k));
        }

        /// <summary>
        /// Splits text into lines that fit r, aligns them, and writes each character with its own
        /// Td and Tj. Returns 0 for an empty rectangle or an image-only button. Otherwise it
        /// returns the character index just past the line where drawing stopped, which for the last
        /// line is the end of the text. int.MaxValue is returned only when there are no lines.
        /// </summary>
        internal int DrawTextLines(TorveRexDocument doc, RectangleF r, string text, bool usesFont)
        {
            if (r.Width <= 0 || r.Height <= 0)
                return 0;

            // normal is used to measure and trim characters. font comes from FontRef when present;
            // it supplies the size and, when usesFont is true, is selected by writing doc.ft after
            // SetFont.
            Font normal = Field.Font != null ? Field.Font : new Font("Arial", 14);
            Font font = FontRef != null ? FontRef.of : normal;
            if (usesFont)
            {
                doc.SetFont(font);
                doc.Write(doc.ft);
            }

            // no wrap and no clip, so PdfFields could use unwrapped and unclipped text
            StringFormat sf = new StringFormat(StringFormat.GenericDefault);
            sf.FormatFlags = sf.FormatFlags | StringFormatFlags.NoClip;

            // vertivcle alignment
            sf.LineAlignment = ((Field is PdfListBox) ? StringAlignment.Near : StringAlignment.Center);

            // horizontal alignment
            if (Field is PdfPushButton)
            {
                // Push-button text sits opposite the image: on the right for ImageLeftTextRight,
                // at the bottom for ImageTopTextBottom, and so on. TextOverImage is centred like
                // TextOnly. ImageOnly draws no text and returns 0.
                switch (((PdfPushButton)Field).Layout)
                {
                    case ButtonLayout.ImageLeftTextRight:
                        sf.Alignment = StringAlignment.Far;
                        sf.LineAlignment = StringAlignment.Center;
                        break;
                    case ButtonLayout.ImageOnly:
                        return 0;
                    case ButtonLayout.ImageTopTextBottom:
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Far;
                        break;

                    case ButtonLayout.TextLeftImageRight:
                        sf.Alignment = StringAlignment.Near;
                        sf.LineAlignment = StringAlignment.Center;
                        break;
                    case ButtonLayout.TextOnly:
                    case ButtonLayout.TextOverImage:
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;
                        break;

                    case ButtonLayout.TextTopImageBottom:
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Near;
                        break;
                }
            }
            else if (Field is PdfSignature)
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
            }
            else
            {
                sf.Alignment = (Field is PdfTextBox) ? ((PdfTextBox)Field).Alignment : StringAlignment.Near;
            }

            // y-position of the drawning first line
            PointF position = new PointF(r.X, r.Bottom);

            // calculate the line space
            float linespace = TorveRexDocument.GetLineSpace(Field.Font);
            // Each line comes back as a Point: X is its start index in text and Y is its length,
            // as the Substring call below uses them.
            Point[] lines = TorveRexDocument.SplitTextByLines(text, Field.Font, r, sf, 0, linespace);
            float fieldtextsize = 0;
            // fieldtextsize is how far ShowText drops the baseline. With font metrics, it is
            // linespace scaled by (winAscent + winDescent) / (unitsPerEm + winDescent), and
            // font.Size replaces it when font.Size is above four thirds of it. Example: linespace
            // 16 with metrics 1000, 900 and 200 gives 16 * 1100 / 1200 ≈ 14.67, which a 12-point
            // font keeps.
            if (FontRef != null && FontRef.reader.metrics.unitsPerEm > 0)
            {
                int unitsPerEm, winAscent, winDescent;
                unitsPerEm = FontRef.reader.metrics.unitsPerEm;
                winAscent = FontRef.reader.metrics.winAscent;
                winDescent = FontRef.reader.metrics.winDescent;
                fieldtextsize = (float)(linespace * ((winAscent + winDescent) / (float)(unitsPerEm + winDescent)));
                if (font.Size > 4F * fieldtextsize / 3F)
                    fieldtextsize = font.Size;

            }
            else
            {
                fieldtextsize = font.Size;
            }

            // Alighns multiline text
            if (sf.LineAlignment != StringAlignment.Near)
            {
                // Example: r.Height 40 with two lines of linespace 12 leaves 16 spare. Center
                // moves the first line down 8 from r.Bottom and Far moves it down 16. When the
                // lines overflow, position stays at r.Bottom.
                float width = lines.Length * linespace;
                float extraspace = r.Height - width;
                if (extraspace > 0)
                {
                    switch (sf.LineAlignment)
                    {
                        case StringAlignment.Far:
                            position.Y -= extraspace;
                            break;
                        case StringAlignment.Center:
                            position.Y -= extraspace / 2;
                            break;
                    }
                }
            }

            float startx = position.X;
            float starty = position.Y;
            bool isstart = false;

            // Text size
            int length = int.MaxValue;

            // draws separate lines
            foreach (Point line in lines)
            {
                // Each line after the first gets a fresh BT, so its first Td is again measured
                // from the form origin, and the font is reselected when this call owns it.
                if (isstart)
                {
                    doc.Write("ET\r\n");
                    doc.Write("BT\r\n");
                    if (usesFont)
                        doc.Write(doc.ft);
                }
                isstart = true;

                // if the line is last and the end-of-text didn't reach or the line is not last and not fully displayed then trims comments and adds "..."
                bool isEndNotFitFlag = line.X + line.Y >= text.Length;
                // isEndNotFitFlag is true on the line that reaches the end of text, so the loop
                // always stops at the last line. isAreaNotFitFlag is true when another line would
                // fall below r.Y plus the font size.
                bool isAreaNotFitFlag = position.Y - linespace < r.Y + font.Size;
                string linetext = text.Substring(line.X, line.Y);
                if (isEndNotFitFlag || isAreaNotFitFlag)
                    linetext = doc.TrimText(linetext, isEndNotFitFlag, normal, r.Width, sf);

                // by letters
                float len = 0;
                SortedList list = new SortedList();
            
                // Each character's advance is the width of "[c]" minus the width of "[]", which
                // cancels any fixed extra width MeasureString returns for a string. list maps each
                // character's running x offset to the character, in increasing order.
                SizeF bounds = doc.MeasureString("[]", normal);
                float bounds_width = bounds.Width;
                
                for (int j = 0; j < linetext.Length; j++)
                {
                    string charToFind = linetext.Substring(j, 1);
                    list.Add(len, linetext.Substring(j, 1));
                    len += doc.MeasureString(string.Format("[{0}]", charToFind), normal).Width - bounds_width;

                }

                if (sf.Alignment != StringAlignment.Near)
                {
                    switch (sf.Alignment)
                    {
                        case StringAlignment.Far:
                            position.X += r.Width - len;
                            break;
                        case StringAlignment.Center:
                            position.X += (r.Width - len) / 2;
                            break;
                    }
                }

                // The first character is placed at the absolute position. Each later character
                // moves by a Td equal to the gap from the previous one, because Td is relative to
                // the previous start point. Passing fieldtextsize as y makes ShowText's
                // subtraction give 0. Example: "ab" with offsets 0 and 6 writes Td x, y -
                // fieldtextsize for "a", then Td 6 0 for "b".
                foreach (float pos in list.Keys)
                {
                    string s = (string)list[pos];
                    
                    if (pos > 0)
                    {
                        position = new PointF(pos - len, fieldtextsize);
                    }

                    len = pos;
                    this.ShowText(doc, s, position, font.Size, fieldtextsize);
                }

                // The next line starts linespace lower, back at the original x.
                starty -= linespace;
                position.X = startx;
                position.Y = starty;

                // stop drawning, the end-of-text has been trimmed and added "..."

                if (isEndNotFitFlag || isAreaNotFitFlag)
                {
                    length = line.X + line.Y;
                    break;
                }
            }
            return length;
        }

        /// <summary>
        /// Writes one Td to (position.X, position.Y - textsize), then the text as a Tj operand.
        /// Empty or null text writes nothing.
        /// </summary>
        private void ShowText(TorveRexDocumentBase doc, string text, PointF position, float fontsize, float textsize)
        {
            if (text == null || text.Length == 0)
                return;

            // Tabs become four spaces before drawing.
            text = text.Replace("\t", "    ");
            position.Y -= textsize;

            string t = string.Format("{0} {1} Td\r\n", doc.FormatNumber(position.X), doc.FormatNumber(position.Y));
            string e = " Tj\r\n";

            doc.Write(t);
            byte[] b;
            // For text, signature and push-button fields, the text goes through
            // ConvertStringToChars, and its first two bytes are written as a hex string, which
            // covers the single characters DrawTextLines passes in. Other fields write their
            // encoded bytes through WriteData.
            if ((Field is PdfTextFieldBase) || (Field is PdfSignature) || (Field is PdfPushButton))
            {
                b = doc.ConvertStringToChars(text);
                // Some letters are represented as 1-byte codes only - add extra byte
                doc.Write(string.Format("<{0}{1}>", b[0].ToString("X2"), b.Length > 1?b[1].ToString("X2"):"00"));
            }
            else
            {					
                b = Encoding.Default.GetBytes(text);
                doc.WriteData(b);
            }
            doc.Write(e);
        }

        /// <summary>
        /// Maps each check-mark style to the ZapfDingbats character that draws it. Any value not
        /// listed falls back to the check mark.
        /// </summary>
        private static string MapSymbol(CheckmarkType symbol)
        {
            switch (symbol)
            {
                case CheckmarkType.Check:
                    return "4";
                case CheckmarkType.Circle:
                    return "l";
                case CheckmarkType.Cross:
                    return "8";
                case CheckmarkType.Diamond:
                    return "u";
                case CheckmarkType.Square:
                    return "n";
                case CheckmarkType.Star:
                    return "H";
                default:
                    return "4";
            }
        }
        #endregion
    }
}
