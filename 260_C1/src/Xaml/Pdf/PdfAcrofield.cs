/*
 * Writes the PDF objects for one interactive form field: a widget annotation dictionary and its
 * appearance form XObjects. Check boxes and radio buttons also get a ZapfDingbats font object,
 * written once per document, and radio groups get a parent field object. Other objects are
 * referenced by fixed offsets from the widget's own object number, not looked up. So
 * GetObjectCount, the offset arithmetic in Write, and the order of BeginObj calls at the end of
 * Write must stay in step. Appearance content comes from GetTextData, which redirects the
 * document's writer into a memory buffer and draws with DrawCircle, DrawRing, DrawText and
 * TextOut.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;
using C1.Util;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.Storage;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using C1.Zip;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Represents a representation of <see cref="PdfFieldBase"/>.
    /// </summary>
    internal class PdfAcrofield : PdfAnnotation
    {
        /// <summary>
        /// Object number of the radio group's parent field. It stays -1 until WriteRadioParent
        /// runs, which sets it on every button of the group. Later buttons then write a Parent
        /// reference to it and skip writing another parent.
        /// </summary>
        internal int _parentID;
        internal PdfFieldBase _field;
        /// <summary>
        /// Font used for text appearances and for the DA string. When null, FontName falls back to
        /// the ZapfDingbats resource name and FontSize to the field's own font.
        /// </summary>
        internal PdfFont _font;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfAcrofield"/> class.
        /// </summary>
        /// <param name="field">Forms field.</param>
        /// <param name="page">Container page.</param>
        /// <param name="rc">Coordinates.</param>
        public PdfAcrofield(PdfFieldBase field, PdfPage page, Rect rc)
            : base(page, rc)
        {
            // -1 marks "no parent written yet". Write and GetObjectCount both rely on this to
            // decide which button of a group emits the parent object.
            _parentID = -1;
            _field = field;
        }

        /// <summary>
        /// Passes straight through to the wrapped field, so renaming here renames the field itself.
        /// Radio grouping compares these names.
        /// </summary>
        internal string Name
        {
            get
            {
                return _field.Name;
            }
            set
            {
                _field.Name = value;
            }
        }
        
        /// <summary>
        /// Predicts how many PDF objects Write will emit for this field, so object numbers of later
        /// fields can be known before they are written. The branches must mirror Write exactly, or
        /// every reference computed as an offset will point at the wrong object.
        /// </summary>
        internal int GetObjectCount(TorveRexDocumentBase doc)
        {
            int count = 1; // widget
            if (_field is PdfRadioCheckBase)
            {
                // Four appearance streams: checked and unchecked, each in an inactive and an
                // active version.
                count += 4;
                int index = doc._acrofields.IndexOf(this);
                bool check = false;
                bool radio = false;
                // Scans only the fields before this one. `check` means an earlier radio/check
                // field has already caused the shared ZapfDingbats font to be written. `radio`
                // means an earlier radio button with the same name has already written the group
                // parent.
                for (int i = 0; i < index; i++)
                {
                    if (doc._acrofields[i]._field is PdfRadioCheckBase)
                    {
                        check = true;
                    }
                    if (doc._acrofields[i]._field is PdfRadioButton && doc._acrofields[i]._field.Name.Equals(_field.Name))
                    {
                        radio = true;
                        break;
                    }
                }
                if (!check)
                {
                    // No earlier radio/check field, so this one writes the font object itself.
                    // Write makes the same decision by testing _zadbObjID == 0.
                    count += 1; // zubat font
                }
                if (!radio && _field is PdfRadioButton)
                {
                    // First button of its group by name: it also writes the group's parent field
                    // object.
                    count += 1; // radio parent
                }
            }
            else if (_field is PdfPushButton)
            {
                if (((PdfPushButton)_field)._img != null)
                {
                    // Extra form XObject wrapping the button image, emitted by WriteImageView
                    // before the normal view.
                    count += 1;
                }
                count += 1; // normal

                // Each action contributes its own object count. Write uses the same counts to step
                // a running object number through the action lists.
                foreach (List<PdfPushButton.Action> array in ((PdfPushButton)_field).Actions)
                {
                    foreach (var item in array)
                    {
                        count += item.GetObjectCount(doc);
                    }
                }
            }
            else
            {
                count += 1; // normal
            }
            return count;
        }

        /// <summary>
        /// Returns this field's position in the radio group, or -1 when it is not among the
        /// buttons. The position becomes the button's "on" appearance state name, so the third
        /// button's on state is /2.
        /// </summary>
        private int GetIndex(PdfRadioButton[] buttons)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                if (_field == buttons[i])
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Emits the widget annotation object, then its dependent objects in a fixed order.
        /// `buttons` is non-null only for radio buttons in a group. In that case field-level
        /// entries (T, V, DA, DV, Opt, FT, Ff) are left to the parent object written by
        /// WriteRadioParent.
        /// </summary>
        internal void Write(TorveRexDocumentBase doc, PdfRadioButton[] buttons)
        {
            // The number returned here is the base from which all later references for this field
            // are computed.
            _objID = doc.BeginObj("Widget (acrofield)");
            doc.BeginDict();

            if (_field is PdfListBox)
            {
                // TI is the list box's top index: the first item visible in the widget's height.
                // It is written only when scrolling past item 0 is needed.
                int index = ((PdfListBox)_field).GetFirstIndex(doc as TorveRexDocument, _rc.Height);
                if (index > 0)
                {
                    doc.AddDictEntry("TI", index);
                }
            }

            // Rect is written as left, top, right, bottom of the annotation rectangle.
            doc.AddDictEntry("Rect", string.Format("[{0} {1} {2} {3}]",
                doc.FmtDouble(_rc.Left), doc.FmtDouble(_rc.Top), doc.FmtDouble(_rc.Right), doc.FmtDouble(_rc.Bottom)));
            doc.AddDictEntry("Subtype", "/Widget");
            if (_field.ToolTip.Length > 0)
            {
                doc.AddDictEntry("TU", _field.ToolTip, true);
            }

            if (_field is PdfTextFieldBase || _field is PdfPushButton)
            {
                Color bc = _field.BorderColor;
                if (bc.A > 0)
                {
                    // Widths of 0 or 1 become a thin 0.75-point border, and wider ones keep their
                    // integer value. For example, BorderWidth 3 gives "/W 3" while 1 gives "/W
                    // 0.75".
                    float borderWidth = (int)_field.BorderWidth <= 1 ? 0.75f : (int)_field.BorderWidth;
                    FieldBorderStyle style = _field.BorderStyle;
                    // Border style dictionary, using the PDF style codes: /D dashed with a 3-unit
                    // dash array, /B beveled, /I inset, /U underline. A plain width-only entry
                    // covers every other style.
                    switch (style)
                    {
                        case FieldBorderStyle.Dashed:
                            doc.AddDictEntry("BS", string.Format("<</D[3.0]/S/D/W {0}>>", doc.FmtDouble(borderWidth)));
                            break;
                        case FieldBorderStyle.Beveled:
                            doc.AddDictEntry("BS", string.Format("<</D[3.0]/S/B/W {0}>>", doc.FmtDouble(borderWidth)));
                            break;
                        case FieldBorderStyle.Inset:
                            doc.AddDictEntry("BS", string.Format("<</S/I/W {0}>>", doc.FmtDouble(borderWidth)));
                            break;
                        case FieldBorderStyle.Underline:
                            doc.AddDictEntry("BS", string.Format("<</S/U/W {0}>>", doc.FmtDouble(borderWidth)));
                            break;
                        default:
                            doc.AddDictEntry("BS", string.Format("<</W {0}>>", doc.FmtDouble(borderWidth)));
                            break;
                    }
                }
            }
            if (_field.IsRadio)
            {
                // Radio buttons always declare an inset 1-point border, whatever their border
                // settings.
                doc.AddDictEntry("BS", string.Format("<</S/I/W 1>>"));
            }

            if (_field is PdfTextBox && ((PdfTextBox)_field).MaxLength > 0)
            {
                // MaxLen limits how many characters a viewer lets the user type into the text box.
                doc.AddDictEntry("MaxLen", string.Format("{0}", ((PdfTextBox)_field).MaxLength));
            }

            // Taken before this field might write the font object, so it still reads 0 for the
            // first radio/check field in the document.
            int zapfIndex = doc._acrofields._zadbObjID;
            if (buttons != null)
            {
                int parent = _parentID;
                if (parent == -1)
                {
                    // The parent follows the widget, its four views and, when not yet written, the
                    // font. Example: widget 40 with no font yet gives parent 46 (views 41, 42, 44,
                    // 45 and font 43). With the font already present it gives 45.
                    parent = _objID + (zapfIndex > 0 ? 5 : 6);
                }
                doc.AddDictEntry("Parent", doc.FmtReference(parent));
            }

            // Collects additional-action references keyed by PDF trigger name. They are written as
            // the /AA dictionary further down.
            Dictionary<string, string> events = new Dictionary<string, string>();
            if (_field is PdfPushButton)
            {
                bool link = false;
                PdfPushButton btn = (PdfPushButton)_field;
                // Action objects follow the widget, the optional image view and the normal view,
                // so the first one sits at +2, or +3 with an image. The running offset below
                // assumes btn.Actions enumerates its lists in the same order as these six loops.
                int childI = _objID + (btn._img != null ? 3 : 2);
                // release:
                foreach (PdfPushButton.Action row in btn.Actions.Released)
                {
                    if (!link)
                    {
                        // The mouse-release trigger is the widget's main action (/A). Only the
                        // first action of the list is referenced, and any others are reached from
                        // it.
                        doc.AddDictEntry("A", doc.FmtReference(childI));
                        link = true;
                    }
                    childI += row.GetObjectCount(doc);
                }
                // pressed:
                foreach (PdfPushButton.Action row in btn.Actions.Pressed)
                {
                    if (!events.ContainsKey("D"))
                    {
                        // Each trigger records only the reference to its list's first action. The
                        // counter still advances over all of them, so the next list's first object
                        // number comes out right.
                        events.Add("D", doc.FmtReference(childI));
                    }
                    childI += row.GetObjectCount(doc);
                }
                // mouseEnter:
                foreach (PdfPushButton.Action row in btn.Actions.MouseEnter)
                {
                    if (!events.ContainsKey("E"))
                    {
                        // E is the mouse-enter trigger.
                        events.Add("E", doc.FmtReference(childI));
                    }
                    childI += row.GetObjectCount(doc);
                }
                // mouseLeave:
                foreach (PdfPushButton.Action row in btn.Actions.MouseLeave)
                {
                    if (!events.ContainsKey("X"))
                    {
                        // X is the mouse-exit trigger.
                        events.Add("X", doc.FmtReference(childI));
                    }
                    childI += row.GetObjectCount(doc);
                }
                // gotFocus:
                foreach (PdfPushButton.Action row in btn.Actions.GotFocus)
                {
                    if (!events.ContainsKey("Fo"))
                    {
                        // Fo is the focus-gained trigger.
                        events.Add("Fo", doc.FmtReference(childI));
                    }
                    childI += row.GetObjectCount(doc);
                }
                // lostFocus:
                foreach (PdfPushButton.Action row in btn.Actions.LostFocus)
                {
                    if (!events.ContainsKey("Bl"))
                    {
                        // Bl is the focus-lost (blur) trigger.
                        events.Add("Bl", doc.FmtReference(childI));
                    }
                    childI += row.GetObjectCount(doc);
                }
            }
            bool highPrecision = false;
            // Annotation flag bits: 4 is Print, 6 adds Hidden, and 36 is Print plus NoView. A
            // visibility value not listed here writes no F entry.
            switch (_field.Visibility)
            {
                case FieldVisibility.Visible:
                    doc.AddDictEntry("F", highPrecision ? "132" : "4");
                    break;
                case FieldVisibility.Hidden:
                    doc.AddDictEntry("F", highPrecision ? "134" : "6");
                    break;
                case FieldVisibility.HiddenPrintable:
                    doc.AddDictEntry("F", "36");
                    break;
            }

            // Field-level entries, written only for fields that are not part of a radio group.
            // Grouped radio buttons get these from their parent object instead.
            if (buttons == null)
            {
                // Index:
                if (!(_field is PdfPushButton) && _field.Text.Length > 0 &&
                    _field is PdfComboListBase && ((PdfComboListBase)_field).Items.Count > 0)
                {
                    int index = ((PdfComboListBase)_field).Items.IndexOf(_field.Text);
                    if (index >= 0)
                    {
                        doc.AddDictEntry("I", string.Format("[{0}]", index));
                    }
                }

                // Alignment:
                if (_field is PdfTextBox && ((PdfTextBox)_field).Alignment != HorizontalAlignment.Left)
                {
                    // Q is the text quadding: 1 centers and 2 right-aligns. Left alignment is the
                    // default and is not written.
                    doc.AddDictEntry("Q", ((PdfTextBox)_field).Alignment == HorizontalAlignment.Center ? "1" : "2");
                }

                // Name:
                doc.AddDictEntry("T", _field.Name, true);

                // V:
                if (_field.Value is bool)
                {
                    // A bool value is written under V here as the on/off state name. The
                    // DefaultValue block below may add a DV entry.
                    doc.AddDictEntry("V", (bool)_field.Value ? "/Yes" : "/Off");
                }
                else if (_field is PdfComboListBase && _field.Text.Length > 0)
                {
                    // The value is the 1-based position of the text in Items. Text that is not in
                    // the list yields IndexOf -1 and so the value "0".
                    doc.AddDictEntry("V", string.Format("{0}", 1 + ((PdfComboListBase)_field).Items.IndexOf(_field.Text)), true);
                }
                else if (_field is PdfTextFieldBase && _field.Text.Length > 0)
                {
                    doc.AddDictEntry("V", _field.Value.ToString(), true); ;
                }
                if (!highPrecision)
                {
                    Color fc = _field.ForeColor;
                    // Builds the default appearance string "font size Tf color rg". A fully
                    // transparent fore color is replaced by opaque black so the text stays
                    // visible.
                    Color defaultColor = fc.A != 0 ? _field.ForeColor : ColorUtil.FromArgb((byte)0xff, (byte)0x00, (byte)0x00, (byte)0x00);
                    doc.AddDictEntry("DA", string.Format("{0} {1} Tf {2} rg",
                        FontName, doc.FmtDouble(FontSize), doc.FmtColor(defaultColor)), true);
                }

                // DV:
                if (_field.DefaultValue is bool)
                {
                    // Same on/off naming as V, for the value the field resets to.
                    doc.AddDictEntry("DV", (bool)_field.DefaultValue ? "/Yes" : "/Off");
                }
                else if (_field is PdfTextFieldBase && _field.DefaultText.Length > 0)
                {
                    doc.AddDictEntry("DV", _field.DefaultValue.ToString(), true);
                }

                // Opt:
                if (_field is PdfComboListBase && ((PdfComboListBase)_field).Items.Count > 0)
                {
                    // Opt lists each item as a pair of export value and display text. It is
                    // written directly rather than through AddDictEntry because it is a nested
                    // array.
                    doc.Write("/Opt ");
                    doc.Write("[");
                    for (int i = 0; i < ((PdfComboListBase)_field).Items.Count; i++)
                    {
                        string text = ((PdfComboListBase)_field).Items[i];
                        // Each item's export value comes from GetValueForText and is cast to int
                        // before being written.
                        int value = (int)((PdfComboListBase)_field).GetValueForText(text);
                        doc.Write("[");
                        doc.WriteData(TorveRexDocumentBase.ToBytes(value.ToString(), true));
                        doc.WriteString(text, true);
                        doc.Write("]");
                    }
                    doc.Write("]");
                }
                
                // FT:
                switch (_field.FieldType)
                {
                    // Text fields map to /Tx, list and combo boxes to /Ch, and all three button
                    // kinds to /Btn. Any field type not listed gets no FT entry.
                    case PdfFieldType.Text:
                        doc.AddDictEntry("FT", "/Tx");
                        break;
                    case PdfFieldType.List:
                    case PdfFieldType.Combo:
                        doc.AddDictEntry("FT", "/Ch");
                        break;
                    case PdfFieldType.PushButton:
                    case PdfFieldType.CheckBox:
                    case PdfFieldType.RadioButton:
                        doc.AddDictEntry("FT", "/Btn");
                        break;
                    case PdfFieldType.Signature:
                        doc.AddDictEntry("FT", "/Sig");
                        break;
                }
            }
            doc.AddDictEntry("Type", "/Annot");

            // AA:
            if (events.Count > 0)
            {
                doc.Write("/AA ");
                doc.BeginDict();
                // Keys are sorted so the /AA entries always come out in the same order, whatever
                // order the triggers were added in.
                List<string> keys = new List<string>(events.Keys);
                keys.Sort();
                foreach (var key in keys)
                {
                    doc.AddDictEntry(key.ToString(), events[key].ToString());
                }
                doc.EndDict();
            }
            // Ff:
            if (buttons == null)
            {
                // Ff combines the field's own flags with the radio flag and, when document
                // security forbids editing content, the read-only flag. Nothing is written when
                // the result is empty.
                PdfAcrofieldFlags options = _field._options;
                if (_field.IsRadio)
                {
                    options |= PdfAcrofieldFlags.Radio;
                }
                if (!doc.Security.AllowEditContent)
                {
                    options |= PdfAcrofieldFlags.ReadOnly;
                }
                if (options != PdfAcrofieldFlags.None)
                {
                    doc.AddDictEntry("Ff", (int)options);
                }
            }

            // MK:
            doc.Write("/MK ");
            // MK holds the appearance characteristics a viewer uses when it rebuilds the widget's
            // look.
            doc.BeginDict();
            {
                Color bc = _field.BackColor;
                if (bc.A != 0)
                {
                    doc.AddDictEntry("BG", string.Format("[{0}]", doc.FmtColor(_field.BackColor)));
                }
                else
                {
                    // A transparent back color becomes a one-component white background.
                    doc.AddDictEntry("BG", string.Format("[{0}]", "1.0"));
                }
                if (_field is PdfPushButton && ((PdfPushButton)_field).Image != null && ((PdfPushButton)_field).Layout != ButtonLayout.TextOnly)
                {
                    // TP is the caption/icon layout, written as the ButtonLayout value. It is only
                    // written when there is an image and the layout shows it.
                    doc.AddDictEntry("TP", (short)((PdfPushButton)_field).Layout);
                }

                if (_field is PdfPushButton && _field.Text.Length > 0)
                {
                    // Push buttons use their text as the caption.
                    doc.AddDictEntry("CA", _field.Text, true);
                }
                else if (_field is PdfRadioCheckBase && (_field is PdfCheckBox || ((PdfRadioButton)_field).CheckmarkType != CheckmarkType.Circle))
                {
                    // Check boxes, and radio buttons with a non-circle mark, use the ZapfDingbats
                    // character of their checkmark as the caption.
                    doc.AddDictEntry("CA", GetRadioCheckSymbol(((PdfRadioCheckBase)_field).CheckmarkType), true);
                }

                if (_field is PdfPushButton && ((PdfPushButton)_field)._img != null)
                {
                    // The icon refers to the button's image object, which must already have an
                    // object number when this runs.
                    doc.AddDictEntry("I", doc.FmtReference(((PdfPushButton)_field)._img._objID));
                }
                if (_field.Rotation != 0)
                {
                    doc.AddDictEntry("R", doc.FmtDouble((double) _field.Rotation));
                }
                if (_field.BorderColor.A != 0)
                {
                    doc.AddDictEntry("BC", string.Format("[{0}]", doc.FmtColor(_field.BorderColor)));
                }
                else if (_field.IsRadio)
                {
                    // Radio buttons without a border color still get a black border entry.
                    doc.AddDictEntry("BC", string.Format("[{0}]", "0.0"));
                }
                doc.EndDict();
            }

            // AP:
            if (_field is PdfRadioCheckBase)
            {
                // Stand-alone check boxes use "Yes" as the on state. Grouped radio buttons use
                // their group index, so each button of the group has a distinct on state.
                string on;
                if (buttons == null)
                {
                    on = "Yes";
                }
                else
                {
                    int index = GetIndex(buttons);
                    on = index.ToString();
                }
                // D holds the down (active) appearances and N the normal ones. Example with the
                // font already written and widget 40: N on 41, N off 42, D on 43, D off 44.
                // Without it, the font takes 43 and D becomes 44 and 45.
                doc.AddDictEntry("AP", string.Format("<</D<</{0} {1} 0 R/Off {2} 0 R>>/N<</{0} {3} 0 R/Off {4} 0 R>>>>", on,
                    _objID + (zapfIndex > 0 ? 3 : 4),
                    _objID + (zapfIndex > 0 ? 4 : 5),
                    _objID + 1, _objID + 2));
            }
            else if (_field is PdfPushButton && ((PdfPushButton)_field)._img != null)
            {
                // With an image, the normal appearance is the view written after the image view,
                // at +2.
                doc.AddDictEntry("AP", string.Format("<</N {0}>>", doc.FmtReference(_objID + 2)));
            }
            else
            {
                // For all other fields the normal appearance is the single view written right
                // after the widget.
                doc.AddDictEntry("AP", string.Format("<</N {0}>>", doc.FmtReference(_objID + 1)));
            }
            if (_field is PdfRadioCheckBase)
            {
                // AS picks the current appearance state. It is on only when Value is a bool that
                // is true, and then it uses the same name as the on entry in AP.
                bool ison = _field.Value is bool && (bool)_field.Value;
                string value;
                if (!ison)
                {
                    value = "Off";
                }
                else if (buttons == null)
                {
                    value = "Yes";
                }
                else
                {
                    int index = GetIndex(buttons);
                    value = index.ToString();
                }
                doc.AddDictEntry("AS", string.Format("/{0}", value));
            }
            doc.EndDict();
            doc.EndObj();

            // The object order below is what the offsets in GetObjectCount and the AP, Parent and
            // Resources entries assume. Reordering these calls breaks those references.
            if (_field is PdfRadioCheckBase)
            {
                WriteView(doc, false, FieldViewType.Checked);
                WriteView(doc, false, FieldViewType.Default);
                if (zapfIndex == 0)
                {
                    // The font goes between the inactive and active views, at +3. This is why the
                    // active views shift to +4 and +5 for the first radio/check field in the
                    // document.
                    WriteRadioCheckFont(doc);
                }
                WriteView(doc, true, FieldViewType.Checked);
                WriteView(doc, true, FieldViewType.Default);

                if (buttons != null && _parentID == -1)
                {
                    // Only the group's first written button emits the parent. WriteRadioParent
                    // then stores its number in every button's _parentID.
                    WriteRadioParent(doc, buttons);
                }
            }
            else if (_field is PdfPushButton)
            {
                PdfPushButton btn = (PdfPushButton)_field;
                if (btn._img != null)
                {
                    // Written before the normal view, because that view refers to it as object
                    // n-1.
                    WriteImageView(doc, btn);
                }

                WriteView(doc, btn.Active, FieldViewType.Default);
                foreach (List<PdfPushButton.Action> t in btn.Actions)
                {
                    for (int i = 0; i < t.Count; i++)
                    {
                        // The flag tells each action whether another action follows it in the same
                        // list.
                        t[i].Write(doc, btn, i + 1 < t.Count);
                    }
                }
            }
            else
            {
                WriteView(doc, false, FieldViewType.Default);
            }
        }

        private void WriteRadioCheckFont(TorveRexDocumentBase doc)
        {
            // Records the font's object number on the document so later fields reuse this one
            // object instead of writing another.
            doc._acrofields._zadbObjID = doc.BeginObj("Radio check font (acroform)");
            doc.BeginDict();
            doc.AddDictEntry("Subtype", "/Type1");
            doc.AddDictEntry("Name", "/ZaDb");
            doc.AddDictEntry("BaseFont", "/ZapfDingbats");
            doc.AddDictEntry("Type", "/Font");
            doc.EndDict();
            doc.EndObj();
        }

        /// <summary>
        /// Writes the radio group's parent field, which carries the group name, value, options and
        /// kid list. It must be written right after the first button's own objects, because the kid
        /// numbers are derived from that position.
        /// </summary>
        private void WriteRadioParent(TorveRexDocumentBase doc, PdfRadioButton[] buttons)
        {
            int parentID = doc.BeginObj("Radio parent (acroform)");
            int index = -1;
            PdfRadioButton btn = buttons[0];
            for (int i = 0; i < buttons.Length; i++)
            {
                // Every button of the group learns the parent's number. This makes later buttons
                // write a Parent reference and skip writing another parent.
                buttons[i]._af._parentID = parentID;
                if (index != -1)
                {
                    // Only the first checked button keeps its state; any checked button after it
                    // is unchecked. Example: with buttons 1 and 3 checked, the index is 1 and
                    // button 3 is cleared.
                    buttons[i].Checked = false;
                }
                else if (buttons[i].Checked)
                {
                    index = i;
                }
            }
            doc.BeginDict();
            doc.AddDictEntry("T", btn.Name, true);
            if (index >= 0)
            {
                // V names the on state of the checked button, which is its group index. With no
                // checked button, V is left out.
                doc.AddDictEntry("V", string.Format("/{0}", index));
            }
            Color fc = _field.ForeColor;
            Color defaultColor = fc.A > 0 ? _field.ForeColor : ColorUtil.FromArgb((byte)0xff, (byte)0x00, (byte)0x00, (byte)0x00);
            doc.AddDictEntry("DA", string.Format("{0} {1} Tf {2} rg",
                        FontName, doc.FmtDouble(FontSize), doc.FmtColor(defaultColor)), true);
            StringBuilder sb = new StringBuilder();
            sb.Append('[');
            for(int i = 0; i < buttons.Length; i++)
            {
                // One "(Yes)" option per button, so the group has as many Opt entries as kids.
                sb.Append("(Yes)");
            }
            sb.Append(']');
            doc.AddDictEntry("Opt", sb.ToString());
            doc.AddDictEntry("FT", "/Btn");
            // 0xC000 sets the radio and no-toggle-to-off flag bits, and 0xC001 also sets read-only
            // when editing is not allowed.
            doc.AddDictEntry("Ff", (doc.Security.AllowEditContent ? 0xC000 : 0xC001).ToString());
            int childI = _objID;
            sb = new StringBuilder();
            sb.Append('[');
            for (int i = 0; i < buttons.Length; i++)
            {
                if (i > 0)
                {
                    // Kid numbers: the first kid is this widget. The second is the object right
                    // after the parent. Each later one is 5 further on, since a later button
                    // writes a widget and four views but no font or parent. Example: widget 40,
                    // parent 46 gives kids 40, 47, 52, 57.
                    childI = i > 1 ? childI + 5 : parentID + 1;
                    sb.Append(' ');
                }
                sb.Append(doc.FmtReference(childI));
            }
            sb.Append(']');
            doc.AddDictEntry("Kids", sb.ToString());

            doc.EndDict();

            doc.EndObj();
        }

        /// <summary>
        /// Wraps the push button's image in its own form XObject whose origin is the image centre.
        /// WriteView's content can then place the image by translating to the point where the
        /// centre should go.
        /// </summary>
        private void WriteImageView(TorveRexDocumentBase doc, PdfFieldBase field )
        {
            int imageIndex = -1;
            PdfImage image = null;
            if (field is PdfPushButton)
            {
                imageIndex = ((PdfPushButton)field)._imageIndex;
                image = ((PdfPushButton)field)._img;
            }
            Rect rc = new Rect(0, 0, image.Width, image.Height);
            // The box has an integer origin and a rounded size. Since rc starts at 0,0 it is
            // simply 0,0 by the image's width and height.
            Rect clipRect = new Rect((int)rc.Left, (int)rc.Top, (int)Math.Round(rc.Right - (int)rc.Left), (int)Math.Round(rc.Bottom - (int)rc.Top));

            byte[] textData = GetImageData(doc as TorveRexDocument, imageIndex, image.Width, image.Height, rc);
            // Compressed with the zip stream writer when document compression is on, matching the
            // /FlateDecode filter written below.
            if (doc.Compression != PdfDocumentCompression.None)
            {
                using (MemoryStream s = new MemoryStream())
                {
                    using (C1ZStreamWriter zs = new C1ZStreamWriter(s))
                    {
                        zs.Write(textData, 0, textData.Length);
                        zs.Flush();
                        textData = s.ToArray();
                    }
                }
            }

            int n = doc.BeginObj("Image view (acrofield)");
            doc.BeginDict();
            doc.AddDictEntry("Subtype", "/Form");
            doc.AddDictEntry("Length", doc.Security.GetStreamLength(textData));
            if (doc.Compression != PdfDocumentCompression.None)
            {
                doc.AddDictEntry("Filter", "/FlateDecode");
            }
            doc.AddDictEntry("Name", "/FRM");
            // Shifts the form so the image centre lands at the origin. Example: a 64×32 image
            // gives the matrix [1 0 0 1 -32 -16].
            doc.AddDictEntry("Matrix", string.Format("[1 0 0 1 {0} {1}]",
                 doc.FmtDouble(-(clipRect.Left + clipRect.Right) / 2.0),
                 doc.FmtDouble(-(clipRect.Top + clipRect.Bottom) / 2.0)));
            // The image is exposed as /Im followed by its index. This must match the name the
            // content stream draws with in GetImageData.
            doc.AddDictEntry("Resources", string.Format("<</XObject<</Im{0} {1} 0 R>>/ProcSet[/PDF/ImageC/ImageI]>>", imageIndex, image._objID));
            doc.AddDictEntry("Type", "/XObject");
            doc.AddDictEntry("BBox", string.Format("[{0} {1} {2} {3}]",
                doc.FmtDouble(clipRect.Left), doc.FmtDouble(clipRect.Top), doc.FmtDouble(clipRect.Right), doc.FmtDouble(clipRect.Bottom)));
            doc.AddDictEntry("FormType", 1);
            doc.EndDict();
            doc.WriteStream(n, textData);
            doc.EndObj();
        }

        /// <summary>
        /// Writes one appearance form XObject sized to the widget. Its content comes from GetData
        /// for the given active flag and view type.
        /// </summary>
        private void WriteView(TorveRexDocumentBase doc, bool active, FieldViewType viewType)
        {
            byte[] textData = GetData(doc as TorveRexDocument, active, viewType);

            int n = doc.BeginObj("Form view (acrofield)");
            doc.BeginDict();
            doc.AddDictEntry("Subtype", "/Form");
            doc.AddDictEntry("Length", doc.Security.GetStreamLength(textData));
            if (doc.Compression != PdfDocumentCompression.None)
            {
                doc.AddDictEntry("Filter", "/FlateDecode");
            }

            // The matrix rotates by the field's rotation around the point (1, 1). For 0° it is the
            // identity. For 90° it becomes [0 1 -1 0 2 0], which leaves (1, 1) in place.
            double radian = _field.Rotation * Math.PI / 180d;
            double sin = Math.Sin(radian);
            double cos = Math.Cos(radian);
            const int matrixA = 1;
            const int matrixD = 1;
            doc.AddDictEntry("Matrix", string.Format("[{0} {1} {2} {3} {4} {5}]",
                doc.FmtDouble(cos), doc.FmtDouble(sin), doc.FmtDouble(-sin), doc.FmtDouble(cos),
                doc.FmtDouble(matrixA * (1 - cos) + matrixD * sin), doc.FmtDouble(matrixD * (1 - cos) - matrixA * sin)));

            // Resources must declare every name the content uses. These are the text font, and
            // /FRM for the image form written just before this view (object n-1).
            if (_font != null && _field.Text.Length > 0)
            {
                if (_field is PdfPushButton && ((PdfPushButton)_field)._img != null)
                {
                    doc.AddDictEntry("Resources",
                        string.Format("<</XObject<</FRM {0}>>/Font<</F{1} {2}>>/ProcSet[/PDF/Text]>>",
                        doc.FmtReference(n - 1), doc._fonts.IndexOf(_font), doc.FmtReference(_font._objID)));
                }
                else
                {
                    doc.AddDictEntry("Resources", string.Format("<</Font<</F{0} {1}>>/ProcSet[/PDF/Text]>>",
                        doc._fonts.IndexOf(_font), doc.FmtReference(_font._objID)));
                }
            }
            else if (_field is PdfPushButton && ((PdfPushButton)_field)._img != null)
            {
                doc.AddDictEntry("Resources",
                    string.Format("<</XObject<</FRM {0}>>/ProcSet[/PDF/Text]>>",
                    doc.FmtReference(n - 1)));
            }
            else if (_field.IsRadio)
            {
                doc.AddDictEntry("Resources", "<</ProcSet[/PDF]>>");
            }
            else if (_field is PdfRadioCheckBase && viewType == FieldViewType.Checked)
            {
                // For the first radio/check field the font is not written yet when its first
                // checked view is built, so it points ahead to +3. That is where Write emits the
                // font next.
                int fontIndex = doc._acrofields._zadbObjID != 0 ? doc._acrofields._zadbObjID : _objID + 3;
                doc.AddDictEntry("Resources", string.Format("<</Font<<{0} {1}>>/ProcSet[/PDF/Text]>>", FontName, doc.FmtReference(fontIndex)));
            }
            else
            {
                doc.AddDictEntry("Resources", "<</ProcSet[/PDF]>>");
            }

            doc.AddDictEntry("Type", "/XObject");
            // The box spans the widget's width and height from the origin, so drawing outside it
            // is clipped.
            doc.AddDictEntry("BBox", string.Format("[0.0 0.0 {0} {1}]", doc.FmtDouble(_rc.Width), doc.FmtDouble(_rc.Height)));
            doc.AddDictEntry("FormType", 1);
            doc.EndDict();
            doc.WriteStream(n, textData);
            doc.EndObj();
        }

        /// <summary>
        /// Renders the appearance content and returns it as bytes, compressed with the zip writer
        /// when the document uses compression.
        /// </summary>
        private byte[] GetData(TorveRexDocument doc, bool active, FieldViewType viewType)
        {
            string content = GetTextData(doc, active, viewType);
            byte[] b = FontSubSet.GetDefaultBytes(content);

            if (doc.Compression != PdfDocumentCompression.None)
            {
                using (MemoryStream s = new MemoryStream())
                {
                    using (C1ZStreamWriter zs = new C1ZStreamWriter(s))
                    {
                        zs.Write(b, 0, b.Length);
                        zs.Flush();
                        b = s.ToArray();
                    }
                }
            }
            return b;
        }

        /// <summary>
        /// Resource name used in DA strings and check box font resources: ZapfDingbats when no text
        /// font is set, otherwise the text font's base name.
        /// </summary>
        private string FontName
        {
            get
            {
                if (_font == null)
                {
                    return "/ZaDb";
                }
                return _font.GetBaseFontName();
            }
        }

        /// <summary>
        /// Prefers the field's own font size, then the text font's size, and finally 0.
        /// </summary>
        private double FontSize
        {
            get
            {
                if (_field == null || _field._font == null)
                {
                    if (_font == null)
                    {
                        return 0.0;
                    }
                    return _font.Font.Size;
                }
                return _field._font.Size;
            }
        }

        /// <summary>
        /// Converts text with ToBytes and turns each resulting byte into one char, giving a string
        /// with one character per byte.
        /// </summary>
        internal static string GetTextData(string text)
        {
            StringBuilder sb = new StringBuilder();
            byte[] ba = TorveRexDocumentBase.ToBytes(text, false);
            foreach (byte b in ba)
            {
                sb.Append((char)b);
            }
            return sb.ToString();
        }

        private string GetTextData(TorveRexDocument doc, bool active, FieldViewType viewType)
        {
            // doc.Write writes into doc._sw, so swapping in a memory-backed writer captures the
            // drawing operators. The finally block must put the old writer back, or later objects
            // would be written into the discarded buffer.
            MemoryStream ms = new MemoryStream();
            StreamWriter oldSw = doc._sw;
            doc._sw = new StreamWriter(ms);

            // Border width is truncated to an integer before any geometry is computed.
            float borderWidth = (int)_field.BorderWidth;
            Color backColor = _field.BackColor;
            float offset = 0;
            if (!(_field is PdfPushButton))
            {
                // For the active look of non-button fields, each color channel is divided by 4 to
                // darken it. For example, (200, 100, 40) becomes (50, 25, 10).
                backColor = active ? ColorUtil.FromArgb((byte)0xff, (byte)(backColor.R >> 2), (byte)(backColor.G >> 2), (byte)(backColor.B >> 2)) : backColor;
            }

            FieldBorderStyle style = _field.BorderStyle;

            try
            {
                #region radiobutton's view
                // Radio buttons are drawn as a filled disc, an outer circle, two half rings for a
                // sunken look, and, when checked, an inner dot. Each shape sits in its own q/Q
                // pair because DrawCircle and DrawRing move the origin with cm.
                if (_field.IsRadio)
                {
                    // bg
                    var tb = _field.BackColor;
                    if (tb.A > 0)
                    {
                        doc.Write("{0} rg\r\n", doc.FmtColor(backColor));
                    }
                    else
                    {
                        // With a transparent back color the disc is filled white.
                        doc.Write("1 g\r\n");
                    }
                    doc.Write("q\r\n");
                    DrawCircle(doc, _rc, 2, 0, _field.BorderWidth);
                    doc.Write("f\r\n");
                    doc.Write("Q\r\n");

                    // border
                    Color bt = _field.BorderColor;
                    if (bt.A > 0)
                    {
                        doc.Write("{0} RG\r\n", doc.FmtColor(_field.BorderColor));
                    }
                    else if ((int)_field.BorderWidth == 0)
                    {
                        doc.Write("1 G\r\n");
                    }
                    doc.Write("q\r\n");
                    // The outer circle is stroked with the border color. With no border color and
                    // zero width it is stroked white instead.
                    DrawCircle(doc, _rc, 2, 1, _field.BorderWidth);
                    doc.Write("s\r\n");
                    doc.Write("Q\r\n");

                    // The two half rings give a bevel: one side dark gray (when inactive) and the
                    // opposite side light gray or white. A negative divisor in DrawRing draws the
                    // opposite half.
                    if (!active)
                    {
                        doc.Write("0.501953 G\r\n");
                    }
                    doc.Write("q\r\n");
                    DrawRing(doc, _rc, 2, _field.BorderWidth);
                    doc.Write("S\r\n");
                    doc.Write("Q\r\n");

                    if (active)
                    {
                        doc.Write("1 G\r\n");
                    }
                    else
                    {
                        doc.Write("0.75293 G\r\n");
                    }
                    doc.Write("q\r\n");
                    DrawRing(doc, _rc, -2, _field.BorderWidth);
                    doc.Write("S\r\n");
                    doc.Write("Q\r\n");

                    if (viewType == FieldViewType.Checked)
                    {
                        var fc = _field.ForeColor;
                        if (fc.A > 0)
                        {
                            doc.Write("{0} rg\r\n", doc.FmtColor(_field.ForeColor));
                        }
                        else
                        {
                            doc.Write("0 g\r\n");
                        }

                        doc.Write("q\r\n");
                        // Inner dot: radius is a quarter of the smaller side minus 1. For a
                        // 20-point button that is 4 points.
                        DrawCircle(doc, _rc, 4, 1, _field.BorderWidth);
                        doc.Write("f\r\n");
                        doc.Write("Q\r\n");
                    }
                }
                #endregion
                else
                {
                    #region non radiobutton's view

                    // paint background
                    var cb = _field.BackColor;
                    if (cb.A > 0)
                    {
                        // The active look uses the same quarter-intensity darkening as above.
                        if (active)
                        {
                            var bb = _field.BackColor;
                            var tc = ColorUtil.FromArgb((byte)0xff, (byte)(bb.R >> 2), (byte)(bb.G >> 2), (byte)(bb.B >> 2));
                            doc.Write("{0} rg\r\n", doc.FmtColor(tc));
                        }
                        else
                        {
                            doc.Write("{0} rg\r\n", doc.FmtColor(_field.BackColor));
                        }
                        doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(offset), doc.FmtDouble(offset), doc.FmtDouble(_rc.Width - 2 * offset), doc.FmtDouble(_rc.Height - 2 * offset));
                        doc.Write("f\r\n");
                    }

                    // Offset moves half a border width inward, since strokes are centred on their
                    // path. Example: border width 2 gives offset 1, and width 0 or 1 gives 0.5.
                    offset += Math.Max(1, borderWidth) / 2;

                    // paint form in active mode
                    if (active && _field is PdfPushButton)
                    {
                        // Active push buttons get a filled band along the left and top edges,
                        // tracing an inner and an outer corner, to look pressed.
                        doc.Write("{0} {1} m\r\n", doc.FmtDouble(offset), doc.FmtDouble(offset));
                        doc.Write("{0} {1} l\r\n", doc.FmtDouble(offset), doc.FmtDouble(_rc.Height - offset));
                        doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - offset), doc.FmtDouble(_rc.Height - offset));
                        doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - 2 * offset), doc.FmtDouble(_rc.Height - 2 * offset));
                        doc.Write("{0} {1} l\r\n", doc.FmtDouble(2 * offset), doc.FmtDouble(_rc.Height - 2 * offset));
                        doc.Write("{0} {1} l\r\n", doc.FmtDouble(2 * offset), doc.FmtDouble(2 * offset));
                        doc.Write("f\r\n");
                    }

                    // paint border
                    if (_field.BorderColor.A != 0)
                    {
                        // Beveled and inset borders draw a light polygon along the left and top,
                        // then a darker one along the right and bottom, before the outline is
                        // stroked.
                        if (style == FieldBorderStyle.Beveled || style == FieldBorderStyle.Inset)
                        {
                            var dc = _field.BackColor;
                            if (style == FieldBorderStyle.Inset)
                            {
                                dc = ColorUtil.FromArgb((byte)0xff, (byte)0xff, (byte)0xff, (byte)0xff);
                                // Inset uses white as the base, so the light side is (255-127)/255
                                // ≈ 0.5 gray and the dark side (255-63)/255 ≈ 0.75 gray.
                                doc.Write("{0} {1} {2} rg\r\n", doc.FmtDouble((dc.R - 127) / 255f), doc.FmtDouble((dc.G - 127) / 255f), doc.FmtDouble((dc.B - 127) / 255f));
                            }
                            else
                            {
                                doc.Write("1 g\r\n");
                            }
                            doc.Write("{0} {1} m\r\n", doc.FmtDouble(borderWidth), doc.FmtDouble(borderWidth));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(offset), doc.FmtDouble(_rc.Height - borderWidth));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - borderWidth), doc.FmtDouble(_rc.Height - borderWidth));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - 2 * borderWidth), doc.FmtDouble(_rc.Height - 2 * borderWidth));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(2 * borderWidth), doc.FmtDouble(_rc.Height - 2 * borderWidth));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(2 * borderWidth), doc.FmtDouble(2 * borderWidth));
                            doc.Write("f\r\n");
                            // The second polygon uses the base color minus 63 per channel.
                            doc.Write("{0} {1} {2} rg\r\n", doc.FmtDouble((dc.R - 63) / 255f), doc.FmtDouble((dc.G - 63) / 255f), doc.FmtDouble((dc.B - 63) / 255f));
                            doc.Write("{0} {1} m\r\n", doc.FmtDouble(_rc.Width - borderWidth), doc.FmtDouble(_rc.Height - borderWidth));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - borderWidth), doc.FmtDouble(borderWidth));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(borderWidth), doc.FmtDouble(borderWidth));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(2 * borderWidth), doc.FmtDouble(2 * borderWidth));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - 2 * borderWidth), doc.FmtDouble(2 * borderWidth));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - 2 * borderWidth), doc.FmtDouble(_rc.Height - 2 * borderWidth));
                            doc.Write("f\r\n");
                        }
                        doc.Write("{0} RG\r\n", doc.FmtColor(_field.BorderColor));

                        if (style == FieldBorderStyle.Dashed)
                        {
                            doc.Write("[3 ] 0 d\r\n");
                        }
                        // Widths below 2 keep the default line width.
                        if (borderWidth >= 2)
                        {
                            doc.Write("{0} w\r\n", borderWidth);
                        }

                        if (style == FieldBorderStyle.Underline)
                        {
                            // Underline style strokes only a line along the bottom edge, half a
                            // border width up.
                            doc.Write("{0} {1} m\r\n", 0, doc.FmtDouble(borderWidth / 2));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width), doc.FmtDouble(borderWidth / 2));
                        }
                        else
                        {
                            doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(offset), doc.FmtDouble(offset), doc.FmtDouble(_rc.Width - 2 * offset), doc.FmtDouble(_rc.Height - 2 * offset));
                        }
                        doc.Write("s\r\n");
                    }

                    // draw contents:
                    if (viewType != FieldViewType.Empty)
                    {
                        // Contents move in by another half border width, so they start a full
                        // border width from the edge. Example: width 2 gives offset 2.
                        offset += Math.Max(1, borderWidth) / 2;
                        if (_field is PdfTextFieldBase && _field.Text.Length > 0)
                        {
                            // Text field content is marked /Tx BMC ... EMC, which marks the
                            // variable-text region in field appearances.
                            doc.Write("/Tx BMC\r\n");
                        }
                        if (_field is PdfTextFieldBase || _field is PdfRadioCheckBase || _field is PdfPushButton)
                        {
                            doc.Write("q\r\n");
                            // Contents are clipped to the inset rectangle, and the matching Q
                            // comes after the text.
                            doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(offset), doc.FmtDouble(offset), doc.FmtDouble(_rc.Width - 2 * offset), doc.FmtDouble(_rc.Height - 2 * offset));
                        }
                        doc.Write("W\r\nn\r\n");

                        if (_field is PdfPushButton)
                        {
                            ButtonLayout layout = ((PdfPushButton)_field).Layout;
                            WriteableBitmap bitmap = ((PdfPushButton)_field).Image;
                            // When the layout shows the image, the drawing space is scaled and
                            // moved so that /FRM, centred on the origin by WriteImageView, lands
                            // in the free area beside the text.
                            if (bitmap != null && layout != ButtonLayout.TextOnly)
                            {
                                Font pf = _font != null ? _font.Font : _field.Font;
                                bool horizTransform = layout == ButtonLayout.ImageLeftTextRight || layout == ButtonLayout.TextLeftImageRight;
                                bool vertTransform = layout == ButtonLayout.ImageTopTextBottom || layout == ButtonLayout.TextTopImageBottom;
                                // Padding grows with the border style so the image keeps clear of
                                // thicker or decorated borders.
                                float padding = 6 + 2 * offset;
                                switch (_field.BorderStyle)
                                {
                                    case FieldBorderStyle.Beveled:
                                        padding += 6 + 2 * offset;
                                        break;
                                    case FieldBorderStyle.Dashed:
                                        padding += 2 * offset;
                                        break;
                                    case FieldBorderStyle.Inset:
                                        padding += 4 + 2 * offset;
                                        break;
                                    case FieldBorderStyle.Underline:
                                        padding += 2 + offset;
                                        break;
                                }
                                // Text size is only measured when the text sits beside or above
                                // the image. Otherwise the image gets the whole widget.
                                Windows.Foundation.Size textSize = (_field.Text.Length > 0 && (horizTransform || vertTransform)) ? doc.MeasureString(_field.Text, pf) : Windows.Foundation.Size.Empty;
                                double w = horizTransform ? _rc.Width - textSize.Width : _rc.Width;
                                double h = vertTransform ? _rc.Height - textSize.Height : _rc.Height;
                                Windows.Foundation.Size size = TorveRexDocument.GetImageSizeInPoints(bitmap);
                                // The scale is the smaller of the width and height ratios, so the
                                // image fits both ways. Example: a 100×40 widget with padding 8
                                // and a 64×64 image gives min(92/64, 32/64) = 0.5.
                                double multiplier = Math.Min(Math.Max(1, w - padding) / size.Width, Math.Max(1, h - padding) / size.Height);

                                if (horizTransform)
                                {
                                    bool isTextRight = layout == ButtonLayout.TextLeftImageRight;
                                    #region horizontal transformation
                                    doc.Write("q\r\n");
                                    doc.Write("{0} {1} {2} {3} re\r\n",
                                        doc.FmtDouble(offset + (isTextRight ? textSize.Width : 0)),
                                        doc.FmtDouble(offset),
                                        doc.FmtDouble(w - 2 * offset - offset / 2),
                                        doc.FmtDouble(h - 2 * offset));
                                    doc.Write("W\r\nn\r\n");
                                    // Translates to the centre of the part of the widget not used
                                    // by the text. The text sits left when the image is on the
                                    // right, and the other way round.
                                    doc.Write("{0} 0 0 {1} {2} {3} cm\r\n", doc.FmtDouble(multiplier), doc.FmtDouble(multiplier),
                                        doc.FmtDouble((_rc.Width + (isTextRight ? textSize.Width : -textSize.Width) - offset) / 2), doc.FmtDouble(_rc.Height / 2));
                                    #endregion
                                }
                                else if (vertTransform)
                                {
                                    bool isTextBottom = layout == ButtonLayout.ImageTopTextBottom;
                                    #region vertical transformation
                                    doc.Write("q\r\n");
                                    doc.Write("{0} {1} {2} {3} re\r\n",
                                        doc.FmtDouble(offset),
                                        doc.FmtDouble(offset + (isTextBottom ? textSize.Height : 0)),
                                        doc.FmtDouble(w - 2 * offset),
                                        doc.FmtDouble(h - 2 * offset - offset / 2));
                                    doc.Write("W\r\nn\r\n");
                                    doc.Write("{0} 0 0 {1} {2} {3} cm\r\n", doc.FmtDouble(multiplier), doc.FmtDouble(multiplier),
                                        doc.FmtDouble(_rc.Width / 2), doc.FmtDouble((_rc.Height + (isTextBottom ? textSize.Height : -textSize.Height) - offset) / 2));
                                    #endregion
                                }
                                else
                                {
                                    #region image only
                                    doc.Write("q\r\n");
                                    doc.Write("{0} {1} {2} {3} re\r\n",
                                        doc.FmtDouble(offset),
                                        doc.FmtDouble(offset),
                                        doc.FmtDouble(w - 2 * offset - offset / 2),
                                        doc.FmtDouble(h - 2 * offset));
                                    doc.Write("W\r\nn\r\n");
                                    // Image only: scaled and centred in the widget.
                                    doc.Write("{0} 0 0 {1} {2} {3} cm\r\n", doc.FmtDouble(multiplier), doc.FmtDouble(multiplier),
                                        doc.FmtDouble((w - offset) / 2), doc.FmtDouble(h / 2));
                                    #endregion
                                }
                            }

                            doc.Write("{0} g\r\n", 0);

                            if (bitmap != null && layout != ButtonLayout.TextOnly)
                            {
                                // Draws the image form, then closes the q opened for its clip and
                                // transform.
                                doc.Write("/FRM Do\r\n");
                                doc.Write("Q\r\n");
                            }
                        }

                        if (_field.Text.Length > 0)
                        {
                            if (_field is PdfListBox)
                            {
                                int z;
                                float h;
                                // Gets the first visible item, the selected index z (-1 if none)
                                // and the row height h. Rows are laid out downward from the top,
                                // each h plus offset high.
                                int listIndex = ((PdfListBox)_field).GetFirstIndex(doc, _rc.Height, out z, out h);
                                double top = _rc.Height - offset;
                                offset++;
                                if (z != -1)
                                {
                                    doc.Write("{0} rg\r\n", doc.FmtColor(((PdfListBox)_field).SelectedColor));
                                    // Highlight rectangle for the selected row. Example: top 98,
                                    // offset 2 and h 12 put the first row at y 84 and the second
                                    // at 70.
                                    doc.Write("{0} {1} {2} {3} re\r\n",
                                        doc.FmtDouble(offset / 2),
                                        doc.FmtDouble(top - (z - listIndex + 1) * (h + offset)),
                                        doc.FmtDouble(_rc.Width - offset),
                                        doc.FmtDouble(h));
                                    doc.Write("f\r\n", 0);
                                }
                                doc.Write("{0} G\r\n", 0);
                                for (int i = listIndex; i < ((PdfListBox)_field).Items.Count; i++)
                                {
                                    doc.Write("BT\r\n");
                                    // The selected row's text is white so it shows on the
                                    // highlight. Other rows use black, or the fore color when it
                                    // is not transparent.
                                    doc.Write("{0} g\r\n", i == z ? "1" : "0");

                                    string text = ((PdfListBox)_field).Items[i];
                                    Windows.Foundation.Rect textRect = new Windows.Foundation.Rect(offset, top - (i - listIndex + 1) * (h + offset), _rc.Width - 2 * offset, h);
                                    if (i != z)
                                    {
                                        var ff = _field.ForeColor;
                                        if (ff.A != 0)
                                        {
                                            doc.Write("{0} rg\r\n", doc.FmtColor(_field.ForeColor));
                                        }
                                    }
                                    // The font operator is only emitted for the first visible row.
                                    DrawText(doc, textRect, text != null ? text : string.Empty, i == listIndex);
                                    doc.Write("ET\r\n");
                                }
                            }
                            else if (_field is PdfRadioCheckBase)
                            {
                                doc.Write("{0} G\r\n", 0);
                                if (viewType == FieldViewType.Checked)
                                {
                                    doc.Write("BT\r\n");

                                    var ff = _field.ForeColor;
                                    if (ff.A != 0)
                                    {
                                        doc.Write("{0} rg\r\n", doc.FmtColor(_field.ForeColor));
                                    }
                                    else
                                    {
                                        doc.Write("{0} g\r\n",0);
                                    }
                                    
                                    // Example for a 20×20 check box with border width 1: offset 1,
                                    // glyph size height = 18, and start point (2, 3). That is x =
                                    // 1 + (20-18)/2, and y = lr.Bottom 21 minus 18.
                                    Windows.Foundation.Rect lr = new Windows.Foundation.Rect(offset, offset, _rc.Width - 2 * offset, _rc.Height);
                                    double width = lr.Width;
                                    double height = lr.Height;
                                    double fontSize = width + 2 * offset;
                                    height -= 2 * offset;
                                    Windows.Foundation.Point pos = new Windows.Foundation.Point(lr.X + Math.Max((fontSize - height) / 2, 0), lr.Bottom - height);
                                    Windows.Foundation.Point sc = new Windows.Foundation.Point(0, height);
                                    doc.Write("/ZaDb {0} Tf\r\n", doc.FmtDouble(height));
                                    doc.Write("{0} {1} Td\r\n", doc.FmtDouble(pos.X), doc.FmtDouble(pos.Y));
                                    doc.Write("{0} TL\r\n", doc.FmtDouble(height - .5));
                                    string symbol = GetRadioCheckSymbol(((PdfRadioCheckBase)_field).CheckmarkType);
                                    // The point (0, height) cancels the height that TextOut
                                    // subtracts, so the glyph is drawn at the Td position just
                                    // set.
                                    TextOut(doc, symbol, sc, height, height);
                                    doc.Write("ET\r\n");
                                }
                            }
                            else
                            {
                                if (_field is PdfTextFieldBase)
                                {
                                    doc.Write("{0} G\r\n", 0);
                                }

                                doc.Write("BT\r\n");

                                var ff = _field.ForeColor;
                                if (ff.A != 0)
                                {
                                    doc.Write("{0} rg\r\n", doc.FmtColor(_field.ForeColor));
                                }
                                else
                                {
                                    doc.Write("{0} g\r\n", 0);
                                }

                                // Text box area example: widget 100×30 with border 1 reaches this
                                // point with offset 1. That gives top 28, then offset 2, width 96,
                                // and after the top -= offset/2 step a text box box of (2, 2, 96,
                                // 27).
                                double top = _rc.Height - 2 * offset;
                                offset += Math.Max(1, borderWidth);
                                double width = _rc.Width - 2 * offset;
                                float x = offset;
                                float y = offset;
                                if (_field is PdfComboBox)
                                {
                                    // Combo boxes recompute the height with the enlarged offset,
                                    // so they lose another border width at the top.
                                    top = _rc.Height - 2 * offset;
                                }
                                else if (_field is PdfTextBox)
                                {
                                    switch (style)
                                    {
                                        case FieldBorderStyle.Beveled:
                                        case FieldBorderStyle.Inset:
                                            x += offset;
                                            break;
                                        case FieldBorderStyle.Underline:
                                            // Underline borders leave the top free, so the text
                                            // area gains half a border width.
                                            top += borderWidth / 2;
                                            break;
                                    }
                                    top -= offset / 2;
                                }
                                Windows.Foundation.Rect textRect = new Windows.Foundation.Rect(x, y, width, top);
                                string text = _field.Text;
                                if (_field is PdfTextBox && ((PdfTextBox)_field).IsPassword)
                                {
                                    // Password boxes draw one '*' per character and never the real
                                    // text.
                                    text = new string('*', text.Length);
                                }
                                DrawText(doc, textRect, text, true);
                                doc.Write("ET\r\n");
                            }
                        }
                        // Closes the q opened for the content clip. The type test must match the
                        // one that opened it, or the q/Q pairs become unbalanced.
                        if (_field is PdfTextFieldBase || _field is PdfRadioCheckBase || _field is PdfPushButton)
                        {
                            doc.Write("Q\r\n");
                        }
                        if (_field is PdfTextFieldBase && _field.Text.Length > 0)
                        {
                            doc.Write("EMC\r\n");
                        }
                    }
                    #endregion
                }

                doc._sw.Flush();
                // The buffered bytes are turned back into a string here. GetData converts that
                // string to bytes again with the matching FontSubSet call.
                string s = FontSubSet.GetDefaultString(ms.ToArray());
                return s;
            }
            finally
            {
                doc._sw.Dispose();
                doc._sw = oldSw;
                ms.Dispose();
            }
        }

        /// <summary>
        /// Builds the content of the image form: it scales the image XObject, drawn in a unit
        /// square, to width×height at rc's corner. It uses the same writer redirection as
        /// GetTextData.
        /// </summary>
        private byte[] GetImageData(TorveRexDocument doc, int imageIndex, int width, int height, Windows.Foundation.Rect rc)
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter oldSw = doc._sw;
            doc._sw = new StreamWriter(ms);
            try
            {
                doc.Write("q\r\n");
                doc.Write("q\r\n");
                // Example: a 64×32 image gives "64 0 0 32 0 0 cm" before "/Im… Do".
                doc.Write("{0} 0 0 {1} {2} {3} cm\r\n", doc.FmtDouble(width), doc.FmtDouble(height), doc.FmtDouble(rc.Left), doc.FmtDouble(rc.Top));
                doc.Write("/Im{0} Do\r\n", imageIndex);
                doc.Write("Q\r\n");
                doc.Write("Q\r\n");
                doc._sw.Flush();
                return ms.ToArray();
            }
            finally
            {
                doc._sw.Dispose();
                doc._sw = oldSw;
                ms.Dispose();
            }
        }

        /// <summary>
        /// Draws a full circle of four cubic Bezier curves, centred on the rectangle after a cm
        /// translation. Callers must wrap it in q/Q. The radius is the smaller side divided by
        /// `divisor`, minus `degree`. Example: a 20-point button with divisor 2 and degree 0 gives
        /// radius 10.
        /// </summary>
        internal void DrawCircle(TorveRexDocument doc, Windows.Foundation.Rect rc, float divisor, float degree, FieldBorderWidth fbw)
        {
            double r = Math.Min(rc.Width, rc.Height) / divisor - degree;
            // r / 1.8106 ≈ 0.5523·r, the usual control-point distance for approximating a quarter
            // circle with a cubic Bezier. For r = 10 that is about 5.52.
            double n = r / 1.8106f;
            if (fbw != 0)
            {
                doc.Write("{0} w\r\n", (int)fbw);
            }
            doc.Write("1 0 0 1 {0} {1} cm\r\n", doc.FmtDouble(rc.Width / 2), doc.FmtDouble(rc.Height / 2));
            doc.Write("{0} 0 m\r\n", doc.FmtDouble(r));
            doc.Write("{0} {1} {1} {0} 0 {0} c\r\n", doc.FmtDouble(r), doc.FmtDouble(n));
            doc.Write("-{1} {0} -{0} {1} -{0} 0 c\r\n", doc.FmtDouble(r), doc.FmtDouble(n));
            doc.Write("-{0} -{1} -{1} -{0} 0 -{0} c\r\n", doc.FmtDouble(r), doc.FmtDouble(n));
            doc.Write("{1} -{0} {0} -{1} {0} 0 c\r\n", doc.FmtDouble(r), doc.FmtDouble(n));
        }

        /// <summary>
        /// Draws half a circle, rotated 45° around the rectangle centre. A positive divisor gives
        /// one half and a negative divisor the opposite half, which is how the two bevel rings are
        /// drawn. The radius is pulled inward by the ring's line width.
        /// </summary>
        internal void DrawRing(TorveRexDocument doc, Windows.Foundation.Rect rc, float divisor, FieldBorderWidth fbw)
        {
            float width = 1.5f;
            if (fbw != 0)
            {
                doc.Write("{0} w\r\n", (int)fbw);
                width = 0.5f + (int)fbw;
            }
            // The shift carries the divisor's sign, so both halves shrink inward. Example: a
            // 20-point button with no border width: divisor 2 gives r = 10 - 1.5 = 8.5, and
            // divisor -2 gives r = -10 + 1.5 = -8.5.
            float shift = divisor / Math.Abs(divisor) * width;
            double r = Math.Min(rc.Width, rc.Height) / divisor - shift;
            double n = r / 1.8106f;
            float value = 0.7071f;
            // 0.7071 is cos 45°, so this matrix rotates by -45° and moves the origin to the
            // centre.
            doc.Write("{0} {0} {1} {0} {2} {3} cm\r\n", doc.FmtDouble(value), doc.FmtDouble(-value), doc.FmtDouble(rc.Width / 2), doc.FmtDouble(rc.Height / 2));
            doc.Write("{0} 0 m\r\n", doc.FmtDouble(r));
            doc.Write("{0} {1} {1} {0} 0 {0} c\r\n", doc.FmtDouble(r), doc.FmtDouble(n));
            doc.Write("{3} {0} {1} {2} {1} 0 c\r\n", doc.FmtDouble(r), doc.FmtDouble(-r), doc.FmtDouble(n), doc.FmtDouble(-n));
        }

        // ret - index of printed character:
        internal int DrawText(TorveRexDocument doc, Windows.Foundation.Rect rc, string text, bool drawFont)
        {
            // Lays text out inside rc: it breaks it into lines, aligns them, and writes each
            // character with its own Td move. Nothing is drawn for an empty rectangle or an
            // image-only button, and 0 is returned.
            if (rc.Width <= 0 || rc.Height <= 0)
            {
                return 0;
            }

            // Without a field font, 14-point Arial is used for measuring and trimming.
            Font defaultFont = _field.Font != null ? _field.Font : new Font("Arial", 14);
            Font pdff = _font != null ? _font.Font != null ? _font.Font : defaultFont : defaultFont;
            if (drawFont)
            {
                doc.SetFont(pdff);
                doc.Write(doc._cmdFont);
            }

            StringFormat sf = new StringFormat
            {
                LineAlignment = _field is PdfListBox ? VerticalAlignment.Top : VerticalAlignment.Center,
            };
            // Push button text is aligned away from the image. For example, with the image on the
            // left the text is right-aligned and vertically centred.
            if (_field is PdfPushButton)
            {
                // horizontal
                switch (((PdfPushButton)_field).Layout)
                {
                    case ButtonLayout.ImageLeftTextRight:
                        sf.Alignment = HorizontalAlignment.Right;
                        sf.LineAlignment = VerticalAlignment.Center;
                        break;
                    case ButtonLayout.ImageOnly:
                        return 0;
                    case ButtonLayout.ImageTopTextBottom:
                        sf.Alignment = HorizontalAlignment.Center;
                        sf.LineAlignment = VerticalAlignment.Bottom;
                        break;
                    case ButtonLayout.TextLeftImageRight:
                        sf.Alignment = HorizontalAlignment.Left;
                        sf.LineAlignment = VerticalAlignment.Center;
                        break;
                    case ButtonLayout.TextOnly:
                    case ButtonLayout.TextOverImage:
                        sf.Alignment = HorizontalAlignment.Center;
                        sf.LineAlignment = VerticalAlignment.Center;
                        break;
                    case ButtonLayout.TextTopImageBottom:
                        sf.Alignment = HorizontalAlignment.Center;
                        sf.LineAlignment = VerticalAlignment.Top;
                        break;
                }
            }
            else
            {
                sf.Alignment = _field is PdfTextBox ? ((PdfTextBox)_field).Alignment : HorizontalAlignment.Left;
            }
            // Starts at the top-left corner. Lines then move down by lineSpacing.
            Windows.Foundation.Point pt = new Windows.Foundation.Point(rc.X, rc.Bottom);
            float lineSpacing = doc.GetLineSpacing(_field.Font);
            // Each point gives a line as start index (X) and length (Y) within text.
            Windows.Foundation.Point[] bt = doc.BreakLines(text, _field.Font, rc, sf, 0);

            // estimate left bottom position:
            double fontSize;
            if (_font != null && _font.Height > 0)
            {
                int height = _font.Height;
                int ascent = _font.Ascent;
                int line = _font.ExternalLeading;
                // Estimated baseline drop: line spacing scaled by ascent over height, both plus
                // external leading. Example: spacing 16, ascent 800, height 1000 and no leading
                // give 12.8. A font size above 4/3 of that (over 17.07) is used instead.
                fontSize = lineSpacing * ((float)(ascent + line) / (float)(height + line));
                if (pdff.Size > (4 * fontSize) / 3)
                {
                    fontSize = pdff.Size;
                }
            }
            else
            {
                fontSize = pdff.Size;
            }

            if (sf.LineAlignment != VerticalAlignment.Top)
            {
                float textHeight = bt.Length * lineSpacing;
                // Only leftover space moves the text. Example: height 40 with 2 lines of 12 leaves
                // 16, so centred text starts 8 lower.
                double freeSpace = rc.Height - textHeight;
                if (freeSpace > 0.0)
                {
                    switch (sf.LineAlignment)
                    {
                        case VerticalAlignment.Bottom:
                            pt.Y = pt.Y - freeSpace;
                            break;
                        case VerticalAlignment.Center:
                            pt.Y = pt.Y - freeSpace / 2.0;
                            break;
                    }
                }
            }

            double textX = pt.X;
            double textY = pt.Y;
            bool isFirst = false;
            int retIndex = Int32.MaxValue;
            foreach (Windows.Foundation.Point item in bt)
            {
                if (isFirst)
                {
                    // Every line after the first starts a new text object. That resets the text
                    // position, so its first Td is again relative to the origin, and the font
                    // command is repeated.
                    doc.Write("ET\r\n");
                    doc.Write("BT\r\n");
                    if (drawFont)
                    {
                        doc.Write(doc._cmdFont);
                    }
                }
                isFirst = true;

                // A line is the last one drawn if it reaches the end of the text, or if the next
                // line would fall below rc's bottom plus one font size. Example: bottom 2, size
                // 10, spacing 12 and pt.Y 20 give 8 < 12, so it is the last line.
                bool atEnd = (item.X + item.Y) >= text.Length;
                bool atBottom = (pt.Y - lineSpacing) < (rc.Y + (double)pdff.Size);

                string subtext = text.Substring((int)item.X, (int)item.Y);
                if (atEnd || atBottom)
                {
                    // The last visible line is trimmed to fit the width.
                    subtext = doc.GetTrimmedString(subtext, atEnd, defaultFont, (int)rc.Width, sf);
                }

                float x = 0;
                Dictionary<float, string> lines = new Dictionary<float, string>();
                // Each character's advance is measured as the width of "[c]" minus the width of
                // "[]". The map holds every character's x position, and x ends as the total line
                // width.
                Windows.Foundation.Size sbstr = doc.MeasureString("[]", defaultFont);
                double plus = sbstr.Width;
                for (int k = 0; k < subtext.Length; k++)
                {
                    string s = subtext.Substring(k, 1);
                    lines.Add(x, subtext.Substring(k, 1));
                    x += (float)(doc.MeasureString(string.Format("[{0}]", s), defaultFont).Width - plus);
                }
                if (sf.Alignment != HorizontalAlignment.Left)
                {
                    switch (sf.Alignment)
                    {
                        case HorizontalAlignment.Right:
                            // Right and centre alignment shift the start by the unused width: the
                            // whole of it, or half.
                            pt.X = pt.X + rc.Width - x;
                            break;
                        case HorizontalAlignment.Center:
                            pt.X = pt.X + (rc.Width - x) / 2.0;
                            break;
                    }
                }
                List<float> keys = new List<float>(lines.Keys);
                keys.Sort();
                foreach (float oldX in keys)
                {
                    float key = (float)oldX;
                    string value = lines[key];
                    if (key > 0)
                    {
                        // After the first character, each Td moves relative to the previous one:
                        // dx is the gap between their x positions, and dy is fontSize, which
                        // TextOut subtracts again. Example: widths 7 and 6 for "ab" give "Td x
                        // y-fontSize", then a, then "7 0 Td", then b.
                        pt = new Windows.Foundation.Point(key - x, fontSize);
                    }
                    x = key;
                    TextOut(doc, value, pt, pdff.Size, (float)fontSize);
                }
                // The next line starts lineSpacing below the previous unadjusted start, back at
                // the left edge.
                textY -= lineSpacing;
                pt.X = textX;
                pt.Y = textY;

                if (atEnd || atBottom)
                {
                    // Returns the index just past the last drawn text. If the loop ends without
                    // reaching that condition, the initial int.MaxValue is returned.
                    retIndex = (int)(item.X + item.Y);
                    break;
                }
            }
            return retIndex;
        }

        /// <summary>
        /// Writes one Td move and one Tj show. The y value has baseHeight subtracted, so callers
        /// pass the drop from the top to the baseline. Empty or null text writes nothing.
        /// </summary>
        private void TextOut(TorveRexDocumentBase doc, string text, Windows.Foundation.Point pt, double fontSize, double baseHeight)
        {
            if (text == null || text.Length == 0)
            {
                return;
            }
            // Tabs become four spaces and non-breaking spaces become plain spaces before encoding.
            text = text.Replace("\t", "    ");
            text = text.Replace('\u00A0', ' ');

            pt.Y -= baseHeight;
            string f = string.Format("{0} {1} Td\r\n", doc.FmtDouble(pt.X), doc.FmtDouble(pt.Y));

            string final = " Tj\r\n";
            doc.Write(f);

            byte[] b;
            if (_field is PdfTextFieldBase || _field is PdfPushButton)
            {
                b = doc.TextToBytes(text);
                // Text and button fields encode through the document's font. Only the first two
                // bytes are written as a hex string, which fits DrawText calling this once per
                // character.
                doc.Write(string.Format("<{0}{1}>", b[0].ToString("X2"), b.Length > 1 ? b[1].ToString("X2") : "00"));
            }
            else
            {
                // Check boxes write the symbol using the default byte encoding.
                b = FontSubSet.GetDefaultBytes(text);
                doc.WriteData(b);
            }
            doc.Write(final);
        }

        /// <summary>
        /// Maps each checkmark type to its ZapfDingbats character. Unknown types fall back to the
        /// same character as Check.
        /// </summary>
        private static string GetRadioCheckSymbol(CheckmarkType type)
        {
            switch (type)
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
    }
}
