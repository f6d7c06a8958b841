/*
 * Turns one interactive form field into PDF objects: a widget annotation dictionary, then its
 * appearance streams, and for some field kinds a shared ZapfDingbats font, an image form, a
 * radio-group parent and button actions. Write emits the widget first and then the follow-on
 * objects in a fixed order. It refers to those objects ahead of time by adding offsets to its own
 * object number, so GetObjectCount, the offsets in Write and the write order must stay in step.
 * GetTextData and GetImageData swap the document writer for a memory buffer, so drawing helpers
 * such as DrawCircle, DrawRing, DrawText and TextOut write content-stream operators into it;
 * GetData and WriteView then compress and wrap that content. State shared across fields lives on
 * the document: the field list, the font's object number and each radio button's parent number.
 */
using C1.C1Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace C1.Silverlight.Pdf
{
    /// <summary>
    /// Widget annotation for one form field; on top of the base annotation it holds the field
    /// model, an optional PDF font and a link to a radio-group parent object.
    /// </summary>
    internal class PdfAcrofield : PdfAnnotation
    {
        /// <summary>
        /// Object number of the radio-group parent dictionary, or -1 until WriteRadioParent stores
        /// it on every button of the group; Write treats -1 as meaning this widget must write the
        /// parent itself.
        /// </summary>
        internal int _parentID;

        /// <summary>
        /// Field model whose runtime type decides which dictionary entries and appearance objects
        /// are written.
        /// </summary>
        internal PdfFieldBase _field;
        /// <summary>
        /// PDF font used for text appearances and for Tf in DA strings; when null, FontName falls
        /// back to /ZaDb.
        /// </summary>
        internal PdfFont _font;

        public PdfAcrofield(PdfFieldBase field, PdfPage page, Rect rc) : base(page, rc)
        {
            // -1 means that no radio-group parent is known yet.
            _parentID = -1;
            _field = field;
        }

        internal string Name
        {
            get { return _field.Name; }
            set { _field.Name = value; }
        }

        /// <summary>
        /// Returns how many consecutive PDF objects Write emits for this field, so object numbers
        /// can be reserved in advance; each branch must count the same objects as Write, or every
        /// later reference shifts.
        /// </summary>
        internal int GetObjectCount(TorveRexDocumentBase doc)
        {
            // One object for the widget dictionary itself.
            int n = 1;
            if (_field is PdfRadioCheckBase)
            {
                // Four appearance streams: the checked and unchecked views, each in a normal and a
                // pressed form.
                n += 4;
                // Only fields earlier in the document list are examined, so the counts agree with
                // Write only when fields are written in list order.
                int index = doc._acrofields.IndexOf(this), i;

                var existsZapfDing = false;
                for (i = 0; i < index; i++)
                {
                    if (doc._acrofields[i]._field is PdfRadioCheckBase)
                    {
                        existsZapfDing = true;
                        break;
                    }
                }
                // Only the first radio or check field writes the shared ZaDb font object; for
                // example, a check box at list index 0 counts 6 objects and a later one counts 5.
                if (!existsZapfDing)
                    n++;
                var existsSibling = false;
                for (i = 0; i < index; i++)
                {
                    if (doc._acrofields[i]._field is PdfRadioButton && doc._acrofields[i]._field.Name.Equals(_field.Name))
                    {
                        existsSibling = true;
                        break;
                    }
                }
                // The first radio button with a given name also writes the group's parent; such a
                // button counts 1 + 4 + 1 + 1 = 7 when it is also the first radio or check field.
                if (!existsSibling && _field is PdfRadioButton)
                    n++;
            }
            else if (_field is PdfPushButton)
            {
                // An image adds the image form object that WriteImageView writes just before the
                // normal view.
                if (((PdfPushButton)_field)._img != null)
                {
                    n++;
                }
                // The normal appearance view.
                n++;
                // Each action reports its own object count, which may be more than one.
                foreach (List<PdfPushButton.Action> trigger in ((PdfPushButton)_field).Actions)
                {
                    foreach (PdfPushButton.Action act in trigger)
                    {
                        n += act.GetObjectCount(doc);
                    }
                }
            }
            else
                n++;
            return n;
        }

        /// <summary>
        /// Gives the position of this field in the group by reference equality, or -1 when it is
        /// not there; that position becomes the radio button's on-state name.
        /// </summary>
        private int GetIndex(PdfRadioButton[] buttons)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                if (_field == buttons[i])
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Writes the widget dictionary and then the objects it points to by offset from its own
        /// number. For radio and check fields the order is: checked view, unchecked view, the ZaDb
        /// font (first such field only), pressed checked view, pressed unchecked view, and the
        /// group parent while _parentID is still -1. When buttons is non-null, field-level entries
        /// such as T, V, DA, FT, Opt and Ff are skipped here and the widget points to a parent
        /// instead.
        /// </summary>
        internal void Write(TorveRexDocumentBase doc, PdfRadioButton[] buttons)
        {
            // The number returned here is the base for every offset used below.
            _objID = doc.BeginObj("Widget (acrofield)");
            doc.BeginDict();
            if (_field is PdfListBox)
            {
                // For list boxes, TI is the index of the first item to show given the widget
                // height; 0 is left out.
                int ti = ((PdfListBox)_field).GetFirstIndex(doc as TorveRexDocument, _rc.Height);
                if (ti > 0)
                {
                    doc.AddDictEntry("TI", ti);
                }
            }
            // Rect lists the left, top, right and bottom values of _rc in that order.
            doc.AddDictEntry("Rect", string.Format("[{0} {1} {2} {3}]", doc.FmtDouble(_rc.Left), doc.FmtDouble(_rc.Top),
                doc.FmtDouble(_rc.Right), doc.FmtDouble(_rc.Bottom)));
            doc.AddDictEntry("Subtype", "/Widget");
            // TU carries the tooltip and is left out when the tooltip is empty.
            if (_field.ToolTip.Length > 0)
                doc.AddDictEntry("TU", _field.ToolTip, true);

            float borderWidth;
            // Border style entries go only on text and push-button fields that have a visible
            // border color; radio buttons without them get a fixed inset style of width 1.
            if (((_field is PdfTextFieldBase) || (_field is PdfPushButton)) && _field.BorderColor.A > 0)
            {
                // Widths of 0 or 1 become 0.75 and larger ones are kept as whole numbers; for
                // example, a width of 3 writes W 3.
                borderWidth = ((int)_field.BorderWidth <= 1 ? .75f : (int)_field.BorderWidth);
                switch (_field.BorderStyle)
                {
                    case FieldBorderStyle.Dashed:
                        // Dashed and beveled styles both carry a dash array of 3; only the style
                        // name differs.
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
            else if (_field.IsRadio)
                doc.AddDictEntry("BS", string.Format("<</S/I/W 1>>"));
            // MaxLen is written only for a positive limit.
            if (_field is PdfTextBox && ((PdfTextBox)_field).MaxLength > 0)
                doc.AddDictEntry("MaxLen", string.Format("{0}", ((PdfTextBox)_field).MaxLength));

            // Offsets of the pressed views and the parent depend on whether the shared font was
            // already written; when it was, nothing sits at _objID + 3, so each offset shifts down
            // by one. The test reads the value before this call's own WriteRadioCheckFont can set
            // it.
            var normalIndex = doc._acrofields._zadbObjID > 0 ? 3 : 4;
            var onIndex = doc._acrofields._zadbObjID > 0 ? 4 : 5;
            var offIndex = doc._acrofields._zadbObjID > 0 ? 5 : 6;

            // Group members point to their parent: either the number an earlier WriteRadioParent
            // recorded, or the number the parent gets when this widget writes it after its views.
            if (buttons != null)
            {
                int parentID = _parentID;
                // Example: for the first button of the first group with _objID 40, offIndex is 6,
                // so the parent is 46, after views 41 and 42, font 43 and pressed views 44 and 45.
                if (parentID == -1)
                    parentID = _objID + offIndex;
                
                doc.AddDictEntry("Parent", doc.FmtReference(parentID));
            }

            // Collects additional-action entries keyed by trigger name; they are written later
            // under AA.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            if (_field is PdfPushButton)
            {
                bool useAA = false;
                PdfPushButton pb = (PdfPushButton)_field;
                // The first action object follows the widget and its views: +2 after the normal
                // view, or +3 when an image view comes first. The numbers line up only if
                // pb.Actions enumerates Released, Pressed, MouseEnter, MouseLeave, GotFocus and
                // LostFocus in this same order, because Write emits the actions by enumerating it.
                int id = _objID + (pb._img == null ? 2 : 3);
                foreach (PdfPushButton.Action act in pb.Actions.Released)
                {
                    // Only the first released action is referenced from A; id still moves past
                    // every action so the next trigger starts at the right number.
                    if (!useAA)
                    {
                        doc.AddDictEntry("A", doc.FmtReference(id));
                        useAA = true;
                    }
                    id += act.GetObjectCount(doc);
                }
                foreach (PdfPushButton.Action act in pb.Actions.Pressed)
                {
                    // Each trigger entry points to its first action only; ContainsKey keeps that
                    // first number while id keeps moving forward.
                    if (!dict.ContainsKey("D"))
                        dict.Add("D", doc.FmtReference(id));
                    id += act.GetObjectCount(doc);
                }
                // The remaining triggers follow the same pattern: the first action is referenced
                // and id moves past all of them.
                foreach (PdfPushButton.Action act in pb.Actions.MouseEnter)
                {
                    if (!dict.ContainsKey("E"))
                        dict.Add("E", doc.FmtReference(id));
                    id += act.GetObjectCount(doc);
                }
                foreach (PdfPushButton.Action act in pb.Actions.MouseLeave)
                {
                    if (!dict.ContainsKey("X"))
                        dict.Add("X", doc.FmtReference(id));
                    id += act.GetObjectCount(doc);
                }
                foreach (PdfPushButton.Action act in pb.Actions.GotFocus)
                {
                    if (!dict.ContainsKey("Fo"))
                        dict.Add("Fo", doc.FmtReference(id));
                    id += act.GetObjectCount(doc);
                }
                foreach (PdfPushButton.Action act in pb.Actions.LostFocus)
                {
                    if (!dict.ContainsKey("Bl"))
                        dict.Add("Bl", doc.FmtReference(id));
                    id += act.GetObjectCount(doc);
                }
            }

            bool staticForm = false;

            // The annotation flag F is chosen by visibility; any other visibility value writes no
            // F entry.
            switch (_field.Visibility)
            {
                case FieldVisibility.Visible:
                    doc.AddDictEntry("F", staticForm ? "132" : "4");
                    break;
                case FieldVisibility.Hidden:
                    doc.AddDictEntry("F", staticForm ? "134" : "6");
                    break;
                case FieldVisibility.HiddenPrintable:
                    doc.AddDictEntry("F", "36");
                    break;
            }

            // Field-level entries are written on the widget only when it is not a member of a
            // radio group.
            if (buttons == null)
            {
                if (!(_field is PdfPushButton) && _field.Text.Length > 0 && _field is PdfComboListBase &&
                   ((PdfComboListBase)_field).Items.Count > 0)
                {
                    int i = ((PdfComboListBase)_field).Items.IndexOf(_field.Text);
                    if (i >= 0)
                    {
                        doc.AddDictEntry("I", string.Format("[{0}]", i));
                    }
                }
                // Q is written only for non-left alignment: center gives 1 and any other value
                // gives 2.
                if (_field is PdfTextBox && ((PdfTextBox)_field).Alignment != HorizontalAlignment.Left)
                {
                    doc.AddDictEntry("Q", ((PdfTextBox)_field).Alignment == HorizontalAlignment.Center ? "1" : "2");
                }
                // T is the field name; the value entries after it write 1 plus the item index for
                // choice fields, so text that is not an item gives 0.
                doc.AddDictEntry("T", _field.Name, true);
                // The bool check comes first, so check boxes write their current state here under
                // V. DefaultValue may add a DV entry below.
                if (_field.Value is bool)
                    doc.AddDictEntry("V", (bool)_field.Value ? "/Yes" : "/Off");
                else if (_field is PdfComboListBase && _field.Text.Length > 0)
                    doc.AddDictEntry("V", string.Format("{0}", 1 + ((PdfComboListBase)_field).Items.IndexOf(_field.Text)), true);
                else if (_field is PdfTextFieldBase && _field.Text.Length > 0)
                    doc.AddDictEntry("V", _field.Value.ToString(), true);
                if (!staticForm)
                {
                    // A transparent fore color falls back to opaque black; DA has the form name
                    // size Tf color rg, built from FontName and FontSize.
                    var color = _field.ForeColor.A != 0 ? _field.ForeColor : Color.FromArgb(255, 0, 0, 0);
                    doc.AddDictEntry("DA", string.Format("{0} {1} Tf {2} rg", FontName,
                        doc.FmtDouble(FontSize), doc.FmtColor(color)),
                        true);
                }
                // DV mirrors V: check boxes write /Yes or /Off, and text fields write their
                // default only when it is non-empty.
                if (_field.DefaultValue is bool)
                    doc.AddDictEntry("DV", (bool)_field.DefaultValue ? "/Yes" : "/Off");
                else if (_field is PdfTextFieldBase && _field.DefaultText.Length > 0)
                    doc.AddDictEntry("DV", _field.DefaultValue.ToString(), true);

                // Opt pairs each item's export value, cast to int and written as a string, with
                // its display text; it goes straight to the output rather than through
                // AddDictEntry.
                if (_field is PdfComboListBase && ((PdfComboListBase)_field).Items.Count > 0)
                {
                    doc.Write("/Opt ");
                    doc.Write("[");
                    for (int i = 0; i < ((PdfComboListBase)_field).Items.Count; i++)
                    {
                        var text = ((PdfComboListBase)_field).Items[i];
                        var value = (int)((PdfComboListBase)_field).GetValueForText(text);
                        doc.Write("[");
                        doc.WriteData(TorveRexDocumentBase.ToBytes(value.ToString(), true));
                        doc.WriteString(text, true);
                        doc.Write("]");
                    }
                    doc.Write("]");
                }

                // FT groups field types into text, button, choice and signature; any other type
                // writes no FT.
                switch (_field.FieldType)
                {
                    case PdfFieldType.Text:
                        doc.AddDictEntry("FT", "/Tx");
                        break;
                    case PdfFieldType.CheckBox:
                    case PdfFieldType.PushButton:
                    case PdfFieldType.RadioButton:
                        doc.AddDictEntry("FT", "/Btn");
                        break;
                    case PdfFieldType.Combo:
                    case PdfFieldType.List:
                        doc.AddDictEntry("FT", "/Ch");
                        break;
                    case PdfFieldType.Signature:
                        doc.AddDictEntry("FT", "/Sig");
                        break;
                }
            }
            doc.AddDictEntry("Type", "/Annot");
            // AA keys are sorted so the sub-dictionary always comes out in the same order, for
            // example Bl, D, E, Fo, X.
            if (dict.Count > 0)
            {
                doc.Write("/AA ");
                doc.BeginDict();
                List<string> keys = new List<string>(dict.Keys);
                keys.Sort();
                foreach (string key in keys)
                {
                    doc.AddDictEntry(key.ToString(), dict[key].ToString());
                }
                doc.EndDict();
            }

            // Ff starts from the field's own flags, adds the radio flag for radio buttons and the
            // read-only flag when the security settings forbid editing; nothing is written when no
            // flag is set.
            if (buttons == null)
            {
                var options = _field._options;
                if (_field.IsRadio)
                    options |= PdfAcrofieldFlags.Radio;
                if (!doc.Security.AllowEditContent)
                    options |= PdfAcrofieldFlags.ReadOnly;
                if (options != PdfAcrofieldFlags.NoOptions)
                    doc.AddDictEntry("Ff", (int)options);
            }

            // MK holds appearance characteristics; BG falls back to [1.0] when the background is
            // transparent.
            doc.Write("/MK ");
            doc.BeginDict();
            doc.AddDictEntry("BG", (_field.BackColor.A > 0 ? string.Format("[{0}]", doc.FmtColor(_field.BackColor)) : string.Format("[{0}]", "1.0")));
            // TP records the push-button layout as its enum value, but only when an image is
            // shown.
            if (_field is PdfPushButton && ((PdfPushButton)_field).Image != null && ((PdfPushButton)_field).Layout != ButtonLayout.TextOnly)
                doc.AddDictEntry("TP", (int)((PdfPushButton)_field).Layout);
            // CA is the caption: push-button text, or the check symbol for check boxes and for
            // radio buttons whose mark is not a circle.
            if (_field is PdfPushButton && _field.Text.Length > 0)
                doc.AddDictEntry("CA", _field.Text, true);
            else if (_field is PdfRadioCheckBase)
            {
                if (_field is PdfCheckBox || ((PdfRadioButton)_field).CheckmarkType != CheckmarkType.Circle)
                    doc.AddDictEntry("CA", GetRadioCheckSymbol(((PdfRadioCheckBase)_field).CheckmarkType), true);
            }
            if (_field is PdfPushButton && ((PdfPushButton)_field)._img != null)
                doc.AddDictEntry("I", doc.FmtReference(((PdfPushButton)_field)._img._objID));
            if (_field.Rotation != 0f)
                doc.AddDictEntry("R", doc.FmtDouble(_field.Rotation));
            // BC falls back to [0.0] for radio buttons; other fields without a border color write
            // no BC.
            if (_field.BorderColor.A != 0)
                doc.AddDictEntry("BC", string.Format("[{0}]", doc.FmtColor(_field.BorderColor)));
            else if (_field.IsRadio)
                doc.AddDictEntry("BC", string.Format("[{0}]", "0.0"));
            doc.EndDict();

            // AP maps state names to views written after this dictionary: N uses _objID + 1 for
            // the on state and + 2 for Off, and D uses normalIndex and onIndex. The on state is
            // Yes for a check box and the button's group index for a radio, such as /2 for the
            // third button.
            if (_field is PdfRadioCheckBase)
            {
                var stateName = buttons == null ? "Yes" : GetIndex(buttons).ToString();
                doc.AddDictEntry("AP", string.Format("<</D<</{0} {1} 0 R/Off {2} 0 R>>/N<</{0} {3} 0 R/Off {4} 0 R>>>>",
                    stateName, _objID + normalIndex, _objID + onIndex, _objID + 1, _objID + 2));
            }
            else if ((_field is PdfPushButton) && ((PdfPushButton)_field)._img != null)
                doc.AddDictEntry("AP", string.Format("<</N {0}>>", doc.FmtReference(_objID + 2)));
            else
                doc.AddDictEntry("AP", string.Format("<</N {0}>>", doc.FmtReference(_objID + 1)));

            // AS is on only when Value is a true bool, using the same state name as AP; anything
            // else writes /Off.
            if (_field is PdfRadioCheckBase)
            {
                bool isOn = _field.Value is bool && (bool)_field.Value;
                var state = isOn ? (buttons != null ? GetIndex(buttons).ToString() : "Yes") : "Off";
                doc.AddDictEntry("AS", string.Format("/{0}", state));
            }
            doc.EndDict();
            doc.EndObj();

            // The calls below must keep this order, because the offsets above assume it; moving
            // one shifts every referenced number.
            if (_field is PdfRadioCheckBase)
            {
                WriteView(doc, false, FieldViewType.Checked);
                WriteView(doc, false, FieldViewType.Default);
                // Only the first radio or check field writes the font, between the two pairs of
                // views, which matches the extra object in GetObjectCount.
                if (doc._acrofields._zadbObjID == 0)
                    WriteRadioCheckFont(doc);

                WriteView(doc, true, FieldViewType.Checked);
                WriteView(doc, true, FieldViewType.Default);
                // The parent is written once per group, by the first member reached while
                // _parentID is -1; WriteRadioParent then stores the parent number on every member.
                if (buttons != null)
                {
                    if (_parentID == -1)
                        WriteRadioParent(doc, buttons);
                }
            }
            else if (_field is PdfPushButton)
            {
                PdfPushButton pb = (PdfPushButton)_field;

                // The image view must come right before the normal view, which refers to it as id
                // - 1.
                if (pb._img != null)
                    WriteImageView(doc, pb);
                WriteView(doc, pb.Active, FieldViewType.Default);

                // Actions are written in trigger order; the last argument tells each action
                // whether another follows in the same trigger.
                foreach (List<PdfPushButton.Action> trigger in pb.Actions)
                {
                    for (int i = 0; i < trigger.Count; i++)
                    {
                        trigger[i].Write(doc, pb, i + 1 < trigger.Count);
                    }
                }
            }
            else
                WriteView(doc, false, FieldViewType.Default);
        }

        /// <summary>
        /// Writes the ZapfDingbats font dictionary and stores its object number on the document's
        /// field list, where later fields and WriteView read it.
        /// </summary>
        void WriteRadioCheckFont(TorveRexDocumentBase doc)
        {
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
        /// Writes the radio-group parent: name, selected value, DA, one Opt entry per button, flags
        /// and the list of kid widgets. It also leaves at most one button checked and records the
        /// parent number on every button, so later Write calls reuse it instead of writing another
        /// parent.
        /// </summary>
        private void WriteRadioParent(TorveRexDocumentBase doc, PdfRadioButton[] buttons)
        {
            int parentID = doc.BeginObj("Radio parent (acroform)");
            // on stays -1 when no button is checked, and V is then left out.
            int on = -1;
            var therepresentRb = buttons[0];

            StringBuilder str;
            // Every button after the first checked one is unchecked; for example, with buttons 1
            // and 3 checked, V becomes /1 and button 3 is cleared.
            for (var i = 0; i < buttons.Length; i++)
            {
                buttons[i]._af._parentID = parentID;
                if (on != -1)
                    buttons[i].Checked = false;
                else if (buttons[i].Checked)
                    on = i;
            }

            //write parent
            doc.BeginDict();
            // The group takes the name of its first button.
            doc.AddDictEntry("T", therepresentRb.Name, true);
            if (on >= 0)
                doc.AddDictEntry("V", string.Format("/{0}", on));
            Color fontColor = _field.ForeColor.A > 0 ? _field.ForeColor : Color.FromArgb(255, 0, 0, 0);
            doc.AddDictEntry("DA", string.Format("{0} {1} Tf {2} rg", FontName, doc.FmtDouble(FontSize), doc.FmtColor(fontColor)),
                true);
            str = new StringBuilder();
            str.Append('[');
            for (int i = 0; i < buttons.Length; i++)
            {
                // Every button gets the same export value, Yes; the state names are the group
                // indices used in AP and V.
                str.Append("(Yes)");
            }
            str.Append(']');

            doc.AddDictEntry("Opt", str.ToString());
            doc.AddDictEntry("FT", "/Btn");
            // The two values differ only in the lowest bit, which is added when the security
            // settings forbid editing.
            doc.AddDictEntry("Ff", (doc.Security.AllowEditContent ? 49152 : 49153).ToString());
            // Kid numbers are computed, not looked up: the first kid is this widget, the second
            // comes right after the parent, and each later one is 5 further on, since later
            // members write only a widget and four views. This holds only when this widget is
            // buttons[0] and the others are written right after the parent in array order; for
            // example, _objID 40 and parent 46 give Kids 40, 47, 52, 57 for four buttons.
            int id = _objID;
            str = new StringBuilder();
            str.Append('[');
            for (int i = 0; i < buttons.Length; i++)
            {
                if (i > 0)
                {
                    id = i > 1 ? id + 5 : parentID + 1;
                    str.Append(' ');
                }
                str.Append(doc.FmtReference(id));
            }
            str.Append(']');
            doc.AddDictEntry("Kids", str.ToString());
            doc.EndDict();
            doc.EndObj();
        }

        /// <summary>
        /// Writes the form XObject that wraps a push button's image, centered on its own origin so
        /// the normal view can place it with a single scale and translate.
        /// </summary>
        private void WriteImageView(TorveRexDocumentBase doc, PdfFieldBase field)
        {
            int idx = -1;
            PdfImage image = null;
            if (field is PdfPushButton)
            {
                idx = ((PdfPushButton)field)._imageIndex;
                image = ((PdfPushButton)field)._img;
            }
            // The bounding box is the image size at the origin, in whole units.
            var rc = new Rect(0, 0, image.Width, image.Height);
            var bBox = new Rect((int)rc.Left, (int)rc.Top, (int)Math.Round(rc.Right - (int)rc.Left),
                 (int)Math.Round(rc.Bottom - (int)rc.Top));


            // The content only paints the image XObject scaled to its size; it is compressed when
            // the document uses compression, which matches the FlateDecode filter below.
            byte[] buffer = this.GetImageData(doc as TorveRexDocument, 
                idx, image.Width, image.Height, rc);
            if (doc.Compression != CompressionLevel.None)
            {
                using (var ms = new MemoryStream())
                {
                    using (var stream = new C1ZStreamWriter(ms))
                    {
                        stream.Write(buffer, 0, buffer.Length);
                        stream.Flush();
                        buffer = ms.ToArray();
                    }
                }
            }

            int id = doc.BeginObj("Image view (acrofield)");
            doc.BeginDict();
            doc.AddDictEntry("Subtype", "/Form");
            // Length comes from the security settings' GetStreamLength for the final buffer, so
            // compression must happen before the dictionary is written.
            doc.AddDictEntry("Length", doc.Security.GetStreamLength(buffer));
            if (doc.Compression != CompressionLevel.None)
                doc.AddDictEntry("Filter", "/FlateDecode");
            doc.AddDictEntry("Name", "/FRM");
            // The matrix moves the box so its center sits at the origin; a 100 by 50 image is
            // translated by -50 and -25.
            doc.AddDictEntry("Matrix", string.Format("[1 0 0 1 {0} {1}]",
                doc.FmtDouble(-(bBox.Left + bBox.Right) / 2), doc.FmtDouble(-(bBox.Top + bBox.Bottom) / 2)));
            // The image is named Im plus its image index, the same name GetImageData paints.
            doc.AddDictEntry("Resources", string.Format("<</XObject<</Im{0} {1} 0 R>>/ProcSet[/PDF/ImageC/ImageI]>>", idx, image._objID));
            doc.AddDictEntry("Type", "/XObject");
            doc.AddDictEntry("BBox", string.Format("[{0} {1} {2} {3}]",
                doc.FmtDouble(bBox.Left), doc.FmtDouble(bBox.Top),
                doc.FmtDouble(bBox.Right), doc.FmtDouble(bBox.Bottom)));
            doc.AddDictEntry("FormType", 1);
            doc.EndDict();
            doc.WriteStream(id, buffer);
            doc.EndObj();
        }

        /// <summary>
        /// Wraps one appearance content stream in a form XObject sized to the widget, with a
        /// rotation matrix and the resources the stream uses.
        /// </summary>
        private void WriteView(TorveRexDocumentBase doc, bool active, FieldViewType viewType)
        {
            byte[] buffer = this.GetData(doc as TorveRexDocument, active, viewType);
            int id = doc.BeginObj("Form view (acrofield)");
            doc.BeginDict();
            doc.AddDictEntry("Subtype", "/Form");
            doc.AddDictEntry("Length", doc.Security.GetStreamLength(buffer));
            if (doc.Compression != CompressionLevel.None)
                doc.AddDictEntry("Filter", "/FlateDecode");

            {
                // This rotation turns around the point (1, 1), not the origin; the translation
                // terms keep that point fixed. At 0 degrees the matrix is the identity, and at 90
                // degrees it is 0 1 -1 0 2 0.
                double radian = _field.Rotation * Math.PI / 180d;
                double ss = Math.Sin(radian);
                double cs = Math.Cos(radian);
                double x = 1, y = 1;
                doc.AddDictEntry("Matrix", string.Format("[{0} {1} {2} {3} {4} {5}]", doc.FmtDouble(cs), doc.FmtDouble(ss), doc.FmtDouble(-ss), doc.FmtDouble(cs),
                    doc.FmtDouble(x * (1 - cs) + y * ss), doc.FmtDouble(y * (1 - cs) - x * ss)));
            }
            // Resources follow what the stream draws: the field font when there is text, the image
            // form FRM (the object just before this one) for image buttons, nothing extra for
            // radios, and the ZaDb font for a checked check box that has no font or no text.
            if (_font != null && _field.Text.Length > 0)
            {
                if (_field is PdfPushButton && ((PdfPushButton)_field)._img != null)
                {
                    doc.AddDictEntry("Resources", string.Format("<</XObject<</FRM {0}>>/Font<</F{1} {2}>>/ProcSet[/PDF/Text]>>",
                        doc.FmtReference(id - 1), doc._fonts.IndexOf(_font), doc.FmtReference(_font._objID)));
                }
                else
                {
                    doc.AddDictEntry("Resources", string.Format("<</Font<</F{0} {1}>>/ProcSet[/PDF/Text]>>",
                        doc._fonts.IndexOf(_font), doc.FmtReference(_font._objID)));
                }
            }
            else if (_field is PdfPushButton && ((PdfPushButton)_field)._img != null)
            {
                doc.AddDictEntry("Resources", string.Format("<</XObject<</FRM {0}>>/ProcSet[/PDF/Text]>>",
                        doc.FmtReference(id - 1)));
            }
            else if (_field.IsRadio)
                doc.AddDictEntry("Resources", "<</ProcSet[/PDF]>>");
            else if (_field is PdfRadioCheckBase && viewType == FieldViewType.Checked)
            {
                // Before the font is written, its number is predicted as _objID + 3, which is
                // where Write puts it, between the unchecked and pressed views.
                int objID = doc._acrofields._zadbObjID != 0 ? doc._acrofields._zadbObjID : _objID + 2 + 1;
                doc.AddDictEntry("Resources", string.Format("<</Font<<{0} {1}>>/ProcSet[/PDF/Text]>>", FontName, doc.FmtReference(objID)));
            }
            else
                doc.AddDictEntry("Resources", "<</ProcSet[/PDF]>>");
            doc.AddDictEntry("Type", "/XObject");
            // BBox is the widget width and height measured from the origin.
            doc.AddDictEntry("BBox", string.Format("[0.0 0.0 {0} {1}]",
                doc.FmtDouble(_rc.Width), doc.FmtDouble(_rc.Height)));
            doc.AddDictEntry("FormType", 1);

            doc.EndDict();
            doc.WriteStream(id, buffer);
            doc.EndObj();
        }

        /// <summary>
        /// Builds the content operators as text, turns them into bytes and compresses them when the
        /// document uses compression; WriteView adds the matching filter.
        /// </summary>
        byte[] GetData(TorveRexDocument doc, bool active, FieldViewType viewType)
        {
            var str = GetTextData(doc, active, viewType);
            var buffer = C1.Util.FontSubSet.GetDefaultBytes(str);

            if (doc.Compression != CompressionLevel.None)
            {
                using (var ms = new MemoryStream())
                {
                    using (var stream = new C1ZStreamWriter(ms))
                    {
                        stream.Write(buffer, 0, buffer.Length);
                        stream.Flush();
                        buffer = ms.ToArray();
                    }
                }
            }
            return buffer;
        }

        /// <summary>
        /// Name used for Tf in DA strings; /ZaDb when no PDF font is attached.
        /// </summary>
        string FontName
        {
            get { return _font == null ? "/ZaDb" : _font.GetBaseFontName(); }
        }

        /// <summary>
        /// Prefers the field's own font size, falls back to the attached PDF font, and returns 0
        /// when neither exists.
        /// </summary>
        double FontSize
        {
            get
            {
                if (_field == null || _field._font == null)
                    return _font == null ? 0 : _font.Font.Size;
                else
                    return _field._font.Size;
            }
        }

        /// <summary>
        /// Builds a string with one char per byte of the text's PDF encoding, so the string length
        /// equals the byte count.
        /// </summary>
        internal static string GetTextData(string text)
        {
            var str = new StringBuilder();
            var chars = TorveRexDocumentBase.ToBytes(text, false);
            foreach (byte cc in chars)
            {
                str.Append((char)cc);
            }
            return str.ToString();
        }

        /// <summary>
        /// Renders one appearance as content-stream text. The document writer is swapped for a
        /// memory stream, so every doc.Write here and in the drawing helpers lands in the buffer;
        /// the finally block puts the previous writer back even on failure, and later output
        /// depends on that. active selects the pressed look; viewType Empty stops after the frame
        /// and Checked adds the marks.
        /// </summary>
        string GetTextData(TorveRexDocument doc, bool active, FieldViewType viewType)
        {
            var ms = new MemoryStream();
            var orgStream = doc._sw;
            doc._sw = new StreamWriter(ms);

            try
            {
                // The border width in whole units, also used as line width and bevel size below.
                float twDef = (int)_field.BorderWidth;
                Color backColor = _field.BackColor;
                float border = 0;
                // Pressed non-button fields darken the background to a quarter of each channel, so
                // 200 becomes 50; only the radio branch uses this value.
                if (!(_field is PdfPushButton)) 
                backColor = active ? Color.FromArgb(255, (byte)(backColor.R >> 2), (byte)(backColor.G >> 2), (byte)(backColor.B >> 2)) : backColor;
                // Radio: a filled background circle, an outline circle, two half rings in
                // different grays, and in the checked view a filled inner dot.
                if (_field.IsRadio)
                {
                    if (_field.BackColor.A > 0)
                        doc.Write("{0} rg\r\n", doc.FmtColor(backColor));
                    else
                        doc.Write("1 g\r\n");
                    doc.Write("q\r\n");
                    // Each shape sits inside q and Q, so the line width and centering matrix that
                    // DrawCircle and DrawRing set do not carry over to the next shape.
                    DrawCircle(doc, _rc, 2, 0, _field.BorderWidth);
                    doc.Write("f\r\n");
                    doc.Write("Q\r\n");
                    if (_field.BorderColor.A > 0)
                        doc.Write("{0} RG\r\n", doc.FmtColor(_field.BorderColor));
                    else if ((int)_field.BorderWidth == 0)
                    {
                        // With no border color and zero width, the outline is stroked white.
                        doc.Write("1 G\r\n");
                    }
                    doc.Write("q\r\n");
                    DrawCircle(doc, _rc, 2, 1, _field.BorderWidth);
                    doc.Write("s\r\n");
                    doc.Write("Q\r\n");
                    // Unpressed views stroke the first half ring darker than the second; pressed
                    // views keep the current stroke color for it and use white for the second.
                    if (!active)
                        doc.Write("0.501953 G\r\n");
                    doc.Write("q\r\n");
                    DrawRing(doc, _rc, 2, _field.BorderWidth);
                    doc.Write("S\r\n");
                    doc.Write("Q\r\n");
                    if (active)
                        doc.Write("1 G\r\n");
                    else
                        doc.Write("0.75293 G\r\n");
                    doc.Write("q\r\n");
                    DrawRing(doc, _rc, -2, _field.BorderWidth);
                    doc.Write("S\r\n");
                    doc.Write("Q\r\n");
                    if (viewType == FieldViewType.Checked)
                    {
                        if (_field.ForeColor.A > 0)
                            doc.Write("{0} rg\r\n", doc.FmtColor(_field.ForeColor));
                        else
                            doc.Write("0 g\r\n");
                        doc.Write("q\r\n");
                        // The inner dot's radius is a quarter of the smaller side minus 1, so 3
                        // for a 16-point box.
                        DrawCircle(doc, _rc, 4, 1, _field.BorderWidth);
                        doc.Write("f\r\n");
                        doc.Write("Q\r\n");
                    }
                }
                else
                {
                    // Other fields: fill the whole rectangle with the background, darkened to a
                    // quarter when pressed, then draw the border and then the contents.
                    if (_field.BackColor.A > 0)
                    {
                        if (active)
                        {
                            var bd = _field.BackColor;
                            bd = Color.FromArgb(255, (byte)(bd.R >> 2), (byte)(bd.G >> 2), (byte)(bd.B >> 2));
                            doc.Write("{0} rg\r\n", doc.FmtColor(bd));
                        }
                        else
                            doc.Write("{0} rg\r\n", doc.FmtColor(_field.BackColor));
                        doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(border), doc.FmtDouble(border), doc.FmtDouble(_rc.Width - 2 * border), doc.FmtDouble(_rc.Height - 2 * border));
                        doc.Write("f\r\n");
                    }

                    // border is now half the line width, at least 0.5; a width of 3 gives 1.5, so
                    // a rectangle inset by it and stroked at that width stays inside the box.
                    border += Math.Max(1, twDef) / 2;

                    // Pressed push buttons get a band along the left and top edges, between one
                    // and two border widths in, filled with the current fill color.
                    if ((active) && (_field is PdfPushButton))
                    {
                        doc.Write("{0} {1} m\r\n", doc.FmtDouble(border), doc.FmtDouble(border));
                        doc.Write("{0} {1} l\r\n", doc.FmtDouble(border), doc.FmtDouble(_rc.Height - border));
                        doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - border), doc.FmtDouble(_rc.Height - border));
                        doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - 2 * border), doc.FmtDouble(_rc.Height - 2 * border));
                        doc.Write("{0} {1} l\r\n", doc.FmtDouble(2 * border), doc.FmtDouble(_rc.Height - 2 * border));
                        doc.Write("{0} {1} l\r\n", doc.FmtDouble(2 * border), doc.FmtDouble(2 * border));
                        doc.Write("f\r\n");
                    }

                    if (_field.BorderColor.A != 0)
                    {
                        // Beveled and inset borders add two filled bands, one along the left and
                        // top and one along the right and bottom, each twDef wide and colored from
                        // white or the background.
                        if ((_field.BorderStyle == FieldBorderStyle.Beveled) || (_field.BorderStyle == FieldBorderStyle.Inset))
                        {
                            var bd = _field.BackColor;

                            if (_field.BorderStyle == FieldBorderStyle.Inset)
                            {
                                bd = Color.FromArgb(255, 255, 255, 255);
                                // Inset: the left and top band is white reduced by 127 per
                                // channel, about half gray.
                                doc.Write("{0} {1} {2} rg\r\n", 
                                    doc.FmtDouble((bd.R - 127) / 255.0f),
                                    doc.FmtDouble((bd.G - 127) / 255.0f),
                                    doc.FmtDouble((bd.B - 127) / 255.0f));                                
                            }
                            else
                                doc.Write("1 g\r\n");
                            doc.Write("{0} {1} m\r\n", doc.FmtDouble(twDef), doc.FmtDouble(twDef));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(border), doc.FmtDouble(_rc.Height - twDef));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - twDef), doc.FmtDouble(_rc.Height -
                                twDef));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - 2 * twDef), doc.FmtDouble(_rc.Height - 2 * twDef));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(2 * twDef), doc.FmtDouble(_rc.Height - 2 * twDef));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(2 * twDef), doc.FmtDouble(2 * twDef));
                            doc.Write("f\r\n");

                            // The right and bottom band is the base color reduced by 63 per
                            // channel, about 0.75 when the base is white.
                            doc.Write("{0} {1} {2} rg\r\n", 
                                doc.FmtDouble((bd.R - 63) / 255.0f), 
                                doc.FmtDouble((bd.G - 63) / 255.0f), 
                                doc.FmtDouble((bd.B - 63) / 255.0f));
                            doc.Write("{0} {1} m\r\n", doc.FmtDouble(_rc.Width - twDef), doc.FmtDouble(_rc.Height - twDef));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - twDef), doc.FmtDouble(twDef));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(twDef), doc.FmtDouble(twDef));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(2 * twDef), doc.FmtDouble(2 * twDef));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - 2 * twDef), doc.FmtDouble(2 * twDef));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width - 2 * twDef), doc.FmtDouble(_rc.Height - 2 * twDef));
                            doc.Write("f\r\n");
                        }
                        doc.Write("{0} RG\r\n", doc.FmtColor(_field.BorderColor));

                        if (_field.BorderStyle == FieldBorderStyle.Dashed)
                            doc.Write("[3 ] 0 d\r\n");
                        // Widths below 2 keep the default line width.
                        if (twDef >= 2)
                            doc.Write("{0} w\r\n", twDef);
                        // Underline draws a single line across the full width at half the border
                        // width; other styles stroke the rectangle inset by border.
                        if (_field.BorderStyle == FieldBorderStyle.Underline)
                        {
                            doc.Write("{0} {1} m\r\n", 0, doc.FmtDouble(twDef / 2));
                            doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width), doc.FmtDouble(twDef / 2));
                        }
                        else
                            doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(border), doc.FmtDouble(border), doc.FmtDouble(_rc.Width - 2 * border), doc.FmtDouble(_rc.Height - 2 * border));
                        doc.Write("s\r\n");
                    }

                    // Empty views stop after the frame; other views clip to the inner area and
                    // draw the contents.
                    if (viewType != FieldViewType.Empty)
                    {
                        // border grows to the full line width, at least 1.
                        border += Math.Max(1, twDef) / 2;
                        // Text field content is wrapped in /Tx BMC and EMC.
                        if ((_field is PdfTextFieldBase) && (_field.Text.Length > 0))
                            doc.Write("/Tx BMC\r\n");
                        // The clip rectangle is pushed in its own q, which the Q near the end
                        // closes under the same test; other field kinds get W n without it.
                        if (((_field is PdfTextFieldBase) || (_field is PdfRadioCheckBase) ||
                            (_field is PdfPushButton)))
                        {
                            doc.Write("q\r\n");
                            doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(border), doc.FmtDouble(border), doc.FmtDouble(_rc.Width - 2 * border), doc.FmtDouble(_rc.Height - 2 * border));
                        }
                        doc.Write("W\r\n");
                        doc.Write("n\r\n");
                        //draw button
                        if (_field is PdfPushButton)
                        {
                            var layout = ((PdfPushButton)_field).Layout;
                            WriteableBitmap img = ((PdfPushButton)_field).Image;
                            if ((img != null) && (layout != ButtonLayout.TextOnly))
                            {
                                Font f = _font == null ? _field.Font : _font.Font;
                                string format;
                                bool isVertical, captionFirst = true;
                                var rc = new Rect(_rc.X, _rc.Y, _rc.Width, _rc.Height);
                                bool isHorizontal = (layout == ButtonLayout.ImageLeftTextRight || layout == ButtonLayout.TextLeftImageRight);
                                isVertical = (layout == ButtonLayout.ImageTopTextBottom || layout == ButtonLayout.TextTopImageBottom);
                                // Padding around the image grows with the border style; with
                                // border 1 a solid border gives 8 and a beveled one 16.
                                double offset = 6 + border * 2;
                                switch (_field.BorderStyle)
                                {
                                    case FieldBorderStyle.Beveled:
                                        offset += 6 + border * 2;
                                        break;
                                    case FieldBorderStyle.Dashed:
                                        offset += border * 2;
                                        break;
                                    case FieldBorderStyle.Inset:
                                        offset += 4 + border * 2;
                                        break;
                                    case FieldBorderStyle.Underline:
                                        offset += 2 + border;
                                        break;
                                }
                                // Text is measured only when image and text sit side by side or
                                // stacked, and its width or height is taken from the image area.
                                Size sz = _field.Text.Length > 0 && (isHorizontal || isVertical) ? doc.MeasureString(_field.Text, f) : Size.Empty;
                                double fw = isHorizontal ? rc.Width - sz.Width : rc.Width;
                                double fh = isVertical ? rc.Height - sz.Height : rc.Height;
                                Size szImg = TorveRexDocument.GetImageSizeInPoints(img);
                                // The scale fits the image into the remaining area minus the
                                // padding, using at least 1 point of room; a 100 by 40 image-only
                                // button with a 32-point square image and padding 8 gets
                                // min(92/32, 32/32) = 1.
                                double factor = Math.Min(Math.Max(1, fw - offset) / szImg.Width, Math.Max(1, fh - offset) / szImg.Height);
                                // Each layout clips to its image area and then moves the origin,
                                // with the scale, to the center of that area; since the image form
                                // is centered on its own origin, the image lands in the middle.
                                if (isHorizontal)
                                {
                                    bool left = layout == ButtonLayout.TextLeftImageRight;
                                    format = left ? "{0} {1} {2} {3} re\r\n" : "{0} {1} {2} {3} re\r\n";
                                    doc.Write("q\r\n");
                                    doc.Write(format, 
                                        doc.FmtDouble(border + (left ? sz.Width : 0)), 
                                        doc.FmtDouble(border), 
                                        doc.FmtDouble(fw - border * 2 - border / 2), 
                                        doc.FmtDouble(fh - 2 * border));
                                    doc.Write("W\r\nn\r\n");
                                    format = "{0} 0 0 {1} {2} {3} cm\r\n";
                                    doc.Write(format, doc.FmtDouble(factor), doc.FmtDouble(factor),
                                        doc.FmtDouble((rc.Width + (left ?
                                        sz.Width : -sz.Width) - border) / 2),
                                        doc.FmtDouble(rc.Height / 2));
                                }
                                else if (isVertical)
                                {
                                    bool top = layout == ButtonLayout.ImageTopTextBottom;
                                    format = top ? "{0} {1} {2} {3} re\r\n" : "{0} {1} {2} {3} re\r\n";
                                    doc.Write("q\r\n");
                                    doc.Write(format, doc.FmtDouble(border), doc.FmtDouble(border + (top ? sz.Height : 0)),
                                        doc.FmtDouble(fw - 2 * border), doc.FmtDouble(fh - 2 * border - border / 2));
                                    doc.Write("W\r\nn\r\n");
                                    format = "{0} 0 0 {1} {2} {3} cm\r\n";
                                    doc.Write(format, doc.FmtDouble(factor), doc.FmtDouble(factor),
                                        doc.FmtDouble(rc.Width / 2),
                                        doc.FmtDouble((rc.Height + (top ?
                                        sz.Height : -sz.Height) - border) / 2));
                                }
                                else
                                {
                                    format = captionFirst ? "{0} {1} {2} {3} re\r\n" : "{0} {1} {2} {3} re\r\n";
                                    doc.Write("q\r\n");
                                    doc.Write(format, doc.FmtDouble(border), doc.FmtDouble(border),
                                        doc.FmtDouble(fw - 2 * border - border / 2), doc.FmtDouble(fh - border * 2));
                                    doc.Write("W\r\nn\r\n");
                                    format = "{0} 0 0 {1} {2} {3} cm\r\n";
                                    doc.Write(format, doc.FmtDouble(factor), doc.FmtDouble(factor),
                                        doc.FmtDouble((fw - border) / 2),
                                        doc.FmtDouble(fh / 2));
                                }
                            }
                            // Black fill for the image and caption; the Q after the image closes
                            // the q its layout branch opened.
                            doc.Write("{0} g\r\n", 0);
                            if ((img != null) && (layout != ButtonLayout.TextOnly))
                            {
                                doc.Write("/FRM Do\r\n");
                                doc.Write("Q\r\n");
                            }
                        }

                        if (_field.Text.Length > 0)
                        {
                            if (_field is PdfListBox)
                            {
                                // For list boxes, GetFirstIndex gives the first visible item, the
                                // index to highlight (or -1) and the row height; rows are laid out
                                // from the top, each row height plus border apart.
                                var numItemsFirstInRect = ((PdfListBox)_field).GetFirstIndex(doc, _rc.Height, out int lastIndex, out float sumHeight);
                                var y = _rc.Height - border;
                                border += 1;
                                // The highlighted row is filled with SelectedColor and its text
                                // drawn white; with a 100-point box, border 1 (so y is 99 and
                                // border becomes 2), 12-point rows and the second visible row
                                // highlighted, its rectangle starts at 99 - 2 × 14 = 71.
                                if (lastIndex != -1)
                                {
                                    doc.Write("{0} rg\r\n", doc.FmtColor(((PdfListBox)_field).SelectedColor));
                                    doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(border / 2), doc.FmtDouble(y - (lastIndex - numItemsFirstInRect + 1) * (sumHeight + border)), doc.FmtDouble(_rc.Width - border), doc.FmtDouble(sumHeight));
                                    doc.Write("f\r\n", 0);
                                }
                                doc.Write("{0} G\r\n", 0);
                                for (int i = numItemsFirstInRect; i < ((PdfListBox)_field).Items.Count; i++)
                                {
                                    doc.Write("BT\r\n");
                                    doc.Write("{0} g\r\n", i == lastIndex ? "1" : "0");
                                    var text = ((PdfListBox)_field).Items[i];
                                    Rect rcInner = new Rect(border, y - (i - numItemsFirstInRect + 1) * (sumHeight + border), _rc.Width - 2 * border,
                                         sumHeight);
                                    if (i != lastIndex)
                                    {
                                        var fc = _field.ForeColor;
                                        if (fc.A != 0)
                                            doc.Write("{0} rg\r\n", doc.FmtColor(_field.ForeColor));
                                    }
                                    // Each row is its own BT and ET pair; the font is set only for
                                    // the first row, since the text font is part of the graphics
                                    // state and carries over.
                                    DrawText(doc, rcInner, text != null ? text : string.Empty, i == numItemsFirstInRect);
                                    doc.Write("ET\r\n");
                                }
                            }
                            else if (_field is PdfRadioCheckBase)
                            {
                                doc.Write("{0} G\r\n", 0);
                                // Radio and check text draws the mark only in the checked view,
                                // using the ZaDb character from GetRadioCheckSymbol.
                                if (viewType == FieldViewType.Checked)
                                {
                                    doc.Write("BT\r\n");
                                    var fc = _field.ForeColor;
                                    if (fc.A != 0)
                                        doc.Write("{0} rg\r\n", doc.FmtColor(_field.ForeColor));
                                    else
                                        doc.Write("{0} g\r\n", 0);
                                    // The mark is sized to the inner height and centered
                                    // horizontally; in a 20 by 20 box with border 2 it is 16
                                    // points tall at (4, 6).
                                    var rcInner = new Rect(border, border, _rc.Width - 2 * border,
                                        _rc.Height);
                                    double width = rcInner.Width + 2 * border;
                                    double height = rcInner.Height - 2 * border;
                                    Point pos = new Point(rcInner.X + Math.Max((width - height) / 2, 0), rcInner.Bottom - height);
                                    Point sz = new Point(0, height);
                                    doc.Write("/ZaDb {0} Tf\r\n", doc.FmtDouble(height));
                                    doc.Write("{0} {1} Td\r\n", doc.FmtDouble(pos.X), doc.FmtDouble(pos.Y));
                                    doc.Write("{0} TL\r\n", doc.FmtDouble(height - 0.5));
                                    var chk = GetRadioCheckSymbol(((PdfRadioCheckBase)_field).CheckmarkType);
                                    // sz.Y equals the height that TextOut subtracts, so the mark
                                    // stays exactly at pos.
                                    this.TextOut(doc, chk, sz, height, height);
                                    doc.Write("ET\r\n");
                                }

                            }
                            else
                            {
                                if (_field is PdfTextFieldBase)
                                    doc.Write("{0} G\r\n", 0);

                                doc.Write("BT\r\n");
                                var fc = _field.ForeColor;
                                if (fc.A != 0)
                                    doc.Write("{0} rg\r\n", doc.FmtColor(_field.ForeColor));
                                else
                                    doc.Write("{0} g\r\n", 0);
                                // Text fields, combos and captions: the text area is inset by the
                                // border once more, at least 1, and then adjusted for each kind.
                                var height = _rc.Height - 2 * border;
                                border += Math.Max(1, twDef);
                                var width = _rc.Width - 2 * border;
                                double x = border, y = border;
                                // Combo boxes recompute the height with the larger inset.
                                if (_field is PdfComboBox)
                                {
                                    height = _rc.Height - 2 * border;
                                }
                                else if (_field is PdfTextBox)
                                {
                                    // Beveled and inset text boxes shift right by one more border
                                    // width; underline gains half the line width.
                                    switch (_field.BorderStyle)
                                    {
                                        case FieldBorderStyle.Beveled:
                                        case FieldBorderStyle.Inset:
                                            x += border;
                                            break;
                                        case FieldBorderStyle.Underline:
                                            height += twDef / 2;
                                            break;
                                    }
                                    height -= border / 2;
                                }

                                var rcInner = new Rect(x, y, width, height);
                                var value = _field.Text;
                                // Passwords show one asterisk per character.
                                if ((_field is PdfTextBox) && ((PdfTextBox)_field).IsPassword)
                                {
                                    value = new string('*', value.Length);
                                }
                                DrawText(doc, rcInner, value, true);
                                doc.Write("ET\r\n");
                            }

                        }

                        // Closes the clip q opened above under the same test.
                        if ((_field is PdfTextFieldBase) || (_field is PdfRadioCheckBase) || (_field is PdfPushButton))
                        {
                            doc.Write("Q\r\n");
                        }
                        if ((_field is PdfTextFieldBase) && (_field.Text.Length > 0))
                            doc.Write("EMC\r\n");
                    }
                }
                doc._sw.Flush();
                // Bytes are turned back into a string with FontSubSet's default conversion;
                // GetData turns the string back into bytes with the matching byte conversion.
                var str = C1.Util.FontSubSet.GetDefaultString(ms.ToArray());
                return str;
            }
            finally
            {
                doc._sw.Close();
                doc._sw = orgStream;
                ms.Close();
            }
        }

        /// <summary>
        /// Builds the image form's content: scale the unit image to width by height at the
        /// rectangle's corner and paint it, with the writer swapped as in GetTextData.
        /// </summary>
        byte[] GetImageData(TorveRexDocument doc, int imageIndex, int width, int height, Rect rc)
        {
            byte[] result;
            var ms = new MemoryStream();
            var strm = doc._sw;
            doc._sw = new StreamWriter(ms);
            try
            {
                doc.Write("q\r\n");
                doc.Write("q\r\n");
                doc.Write("{0} 0 0 {1} {2} {3} cm\r\n", doc.FmtDouble(width), doc.FmtDouble(height),
                                doc.FmtDouble(rc.Left), doc.FmtDouble(rc.Top));
                doc.Write("/Im{0} Do\r\n", imageIndex);
                doc.Write("Q\r\n");
                doc.Write("Q\r\n");


                doc._sw.Flush();
                result = ms.ToArray();
            }
            finally
            {
                doc._sw.Close();
                doc._sw = strm;
                ms.Close();
            }
            return result;
        }

        /// <summary>
        /// Appends a circle path centered at half the rectangle's width and height. The radius is
        /// the smaller side divided by divider, minus degree, and four Bézier segments join the
        /// axis points using control points rw / 1.8106 along the tangents. A non-thin border sets
        /// the line width first; for example, a 20-point box with divider 2 and degree 1 gives
        /// radius 9.
        /// </summary>
        internal void DrawCircle(TorveRexDocument doc, Rect rc, float divider, float degree, FieldBorderWidth fbw)
        {
            double rw = (double)Math.Min(rc.Width, rc.Height) / (double)divider - (double)degree;
            double rh = rw / 1.8106;
            if (fbw != FieldBorderWidth.Thin)
            {
                doc.Write("{0} w\r\n", (int)fbw);
            }
            doc.Write("1 0 0 1 {0} {1} cm\r\n", doc.FmtDouble(rc.Width / 2), doc.FmtDouble(rc.Height / 2));
            doc.Write("{0} 0 m\r\n", doc.FmtDouble(rw));
            doc.Write("{0} {1} {1} {0} 0 {0} c\r\n", doc.FmtDouble(rw), doc.FmtDouble(rh));
            doc.Write("-{1} {0} -{0} {1} -{0} 0 c\r\n", doc.FmtDouble(rw), doc.FmtDouble(rh));
            doc.Write("-{0} -{1} -{1} -{0} 0 -{0} c\r\n", doc.FmtDouble(rw), doc.FmtDouble(rh));
            doc.Write("{1} -{0} {0} -{1} {0} 0 c\r\n", doc.FmtDouble(rw), doc.FmtDouble(rh));
        }

        /// <summary>
        /// Appends a half circle turned 45 degrees around the box center. A positive divider draws
        /// one half; a negative one makes the radius negative and draws the opposite half. The
        /// inset ddegree is 1.5 for thin borders, otherwise the width plus 0.5, so a thin 20-point
        /// box gives radius 8.5 for divider 2 and -8.5 for divider -2.
        /// </summary>
        internal void DrawRing(TorveRexDocument doc, Rect rc, float divider, FieldBorderWidth fbw)
        {
            float ddegree = 1.5f;
            if (fbw != FieldBorderWidth.Thin)
            {
                doc.Write("{0} w\r\n", (int)fbw);
                ddegree = 0.5f + (int)fbw;
            }

            // sign is +1 or -1; a divider of 0 would make it NaN.
            var sign = divider / Math.Abs(divider);
            var absdegree = (float)(sign * ddegree);
            double rw = (double)Math.Min(rc.Width, rc.Height) / divider - absdegree;
            double rh = rw / 1.8106;
            float c = 0.7071f;
            doc.Write("{0} {0} {1} {0} {2} {3} cm\r\n", doc.FmtDouble(c), doc.FmtDouble(-c), doc.FmtDouble(rc.Width / 2), doc.FmtDouble(rc.Height / 2));
            doc.Write("{0} 0 m\r\n", doc.FmtDouble(rw));
            doc.Write("{0} {1} {1} {0} 0 {0} c\r\n", doc.FmtDouble(rw), doc.FmtDouble(rh));
            doc.Write("{3} {0} {1} {2} {1} 0 c\r\n", doc.FmtDouble(rw), doc.FmtDouble(-rw), doc.FmtDouble(rh), doc.FmtDouble(
                -rh));
        }

        /// <summary>
        /// Lays out text in rc and emits one Td and Tj pair per character inside the caller's BT.
        /// Returns 0 for an empty rectangle or an image-only button; otherwise returns the index
        /// just past the last line drawn when the text ends or the next line would overflow, and
        /// Int32.MaxValue when neither happens.
        /// </summary>
        internal int DrawText(TorveRexDocument doc, Rect rc, string text, bool drawFont)
        {
            if (rc.Width <= 0 || rc.Height <= 0)
                return 0;

            // Without a field font, layout falls back to Arial 14; when the attached PDF font has
            // a Font, that one is used for drawing.
            Font f = (_field.Font != null) ? _field.Font : new Font("Arial", 14);
            Font actualFont = this._font != null ? (this._font.Font != null ? this._font.Font : f) : f;

            if (drawFont)
            {
                doc.SetFont(actualFont);
                doc.Write(doc._cmdFont);
            }

            StringFormat sf = new StringFormat();
            // List items align to the top and other fields center vertically; push buttons place
            // the caption opposite the image according to the layout.
            sf.LineAlignment = (_field is PdfListBox ? VerticalAlignment.Top : VerticalAlignment.Center);
            if (_field is PdfPushButton)
            {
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
                    case ButtonLayout.TextTopImageBottom:
                        sf.Alignment = HorizontalAlignment.Center;
                        sf.LineAlignment = VerticalAlignment.Top;
                        break;
                    case ButtonLayout.TextOnly:
                    case ButtonLayout.TextOverImage:
                        sf.Alignment = HorizontalAlignment.Center;
                        sf.LineAlignment = VerticalAlignment.Center;
                        break;
                }
            }
            else
                sf.Alignment = (_field is PdfTextBox ? ((PdfTextBox)_field).Alignment : HorizontalAlignment.Left);

            // start begins at the top-left corner, since rc.Bottom is the larger y in PDF's upward
            // y axis.
            Point start = new Point(rc.X, rc.Bottom);
            var lineSpacing = doc.GetLineSpacing(_field.Font);
            // BreakLines returns one point per line: X is the line's first character index and Y
            // its length.
            Point[] arr = doc.BreakLines(text, _field.Font, rc, sf, 0);
            double fontSize;
            // The baseline offset scales the line spacing by (ascent + leading) / (height +
            // leading), unless the actual font size is more than 4/3 of that; spacing 16 with
            // ascent 900, height 1100 and leading 100 gives 13.33.
            if (_font != null && _font.Height > 0)
            {
                int height = _font.Height, ascent = _font.Ascent, externalLeading = _font.ExternalLeading;
                fontSize = lineSpacing * (ascent + externalLeading) / (height + externalLeading);
                if (actualFont.Size > 4 * fontSize / 3)
                    fontSize = actualFont.Size;
            }
            else
                fontSize = actualFont.Size;
            // Center and bottom alignment move the start down by half or all of the spare height;
            // a 20-point box with one 16-point line moves down 2 when centered. Text taller than
            // the box stays at the top.
            if (sf.LineAlignment != VerticalAlignment.Top)
            {
                // accumulate height of displayed text ( taking into account '\n' )
                var actualHeight = arr.Length * lineSpacing;
                var diff = rc.Height - actualHeight;
                if (diff > 0)
                {
                    switch (sf.LineAlignment)
                    {
                        case VerticalAlignment.Bottom:
                            start.Y -= diff;
                            break;
                        case VerticalAlignment.Center:
                            start.Y -= diff / 2;
                            break;
                    }
                }
            }
            double x = start.X;
            double y = start.Y;
            // first is false only for the first line; later lines close the text object and open a
            // new one, which resets the text position so start can be absolute again.
            bool first = false;
            int endIndex = Int32.MaxValue;
            foreach (Point pt in arr)
            {
                if (first)
                {
                    doc.Write("ET\r\n");
                    doc.Write("BT\r\n");
                    if (drawFont)
                        doc.Write(doc._cmdFont);
                }
                first = true;
                // finish marks the line that holds the end of the text; overflow marks a line
                // after which another would fall below rc.Y plus the font size. Either one trims
                // this line and ends the loop.
                bool finish = pt.X + pt.Y >= text.Length;
                bool overflow = (y - lineSpacing < rc.Y + actualFont.Size);
                string str = text.Substring((int)pt.X, (int)pt.Y);
                if (finish || overflow)
                {
                    str = doc.GetTrimmedString(str, finish, f, (int)rc.Width, sf);
                }

                float lastx = 0, x1 = 0;
                Dictionary<float, string> dict = new Dictionary<float, string>();
                // Character advances are measured as the width of [c] minus the width of [], so
                // the dictionary maps each character to its x offset in the line, and lastx ends
                // as the line width.
                Size size = doc.MeasureString("[]", f);
                double size1 = size.Width;
                for (int i = 0; i < str.Length; i++)
                {
                    string single = str.Substring(i, 1);
                    dict.Add(lastx, str.Substring(i, 1));
                    size = doc.MeasureString(string.Format("[{0}]", single), f);
                    lastx += (float)(size.Width - size1);
                }
                // Right alignment shifts the line by the spare width and center alignment by half
                // of it.
                if (sf.Alignment != HorizontalAlignment.Left)
                {
                    switch (sf.Alignment)
                    {
                        case HorizontalAlignment.Right:
                            start.X += rc.Width - lastx;
                            break;
                        case HorizontalAlignment.Center:
                            start.X += (rc.Width - lastx) / 2;
                            break;
                    }
                }

                List<float> list = new List<float>(dict.Keys);
                list.Sort();
                // The first character is placed from start, less fontSize in y; each later one
                // moves by its advance from the previous one, and the fontSize in start.Y cancels
                // TextOut's subtraction so y stays put. For ab with a 6-point a, this writes a Td
                // at start and then 6 0 Td.
                foreach (object o in list)
                {
                    //render text
                    float fx = (float)o;
                    string t = (string)dict[fx];

                    if (fx > 0)
                        start = new Point(fx - lastx, fontSize);
                    lastx = fx;
                    TextOut(doc, t, start, actualFont.Size, (float)fontSize);
                }
                // The next line starts one line spacing lower, at the line's starting x.
                y -= lineSpacing;
                start.X = x;
                start.Y = y;
                if (finish || overflow)
                {
                    // The index just past the last line drawn.
                    endIndex = (int)pt.X + (int)pt.Y;
                    break;
                }
            }

            return endIndex;
        }

        /// <summary>
        /// Writes one positioned show-text operation: tabs become four spaces and no-break spaces
        /// become plain spaces, then Td moves by pt with baseHeight taken off y. Text and
        /// push-button fields write a two-byte hex code from the first bytes of the encoded text,
        /// padding a single byte with 00; other fields write the default-encoded bytes as they are.
        /// </summary>
        private void TextOut(TorveRexDocumentBase doc, string text, Point pt, double fontSize, double baseHeight)
        {
            // Null or empty text writes nothing, not even the Td.
            if (text == null || text.Length == 0)
                return;
            text = text.Replace("\t", "    ");
            text = text.Replace('\u00A0', ' ');
            pt.Y -= baseHeight;
            string strpos = string.Format("{0} {1} Td\r\n", doc.FmtDouble(pt.X), doc.FmtDouble(pt.Y));
            string str2 = " Tj\r\n";
            doc.Write(strpos);
            byte[] buffer;
            if (_field is PdfTextFieldBase || _field is PdfPushButton)
            {
                buffer = doc.TextToBytes(text);
                doc.Write(string.Format("<{0}{1}>", buffer[0].ToString("X2"), buffer.Length > 1 ? buffer[1].ToString("X2") : "00"));
            }
            else
            {
                buffer = C1.Util.FontSubSet.GetDefaultBytes(text);
                doc.WriteData(buffer);
            }
            doc.Write(str2);
        }

        /// <summary>
        /// Maps a checkmark type to the single character drawn for it with the ZaDb font; any
        /// unlisted type gets the same character as Check.
        /// </summary>
        static string GetRadioCheckSymbol(CheckmarkType type)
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
            }
            return "4";
        }
    }
}
