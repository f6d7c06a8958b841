/*
 * Writes form fields into a PDF as widget annotations. Each PdfAcrofield wraps one PdfFieldBase,
 * and Write emits the widget dictionary followed by the form XObjects that draw its appearance.
 * Check boxes and radio buttons also get the shared ZapfDingbats font and a radio group parent;
 * push buttons get an image view and their actions. Every cross-reference is an offset from the
 * widget's own object ID, so GetObjectCount must match what Write emits and the views must come in
 * the order the offsets assume. Appearance content is built by redirecting the document's writer
 * to a memory stream, then compressed and wrapped by WriteView or WriteImageView. State shared
 * across fields lives on the document (doc._acrofields._zadbObjID) and on each radio button
 * (_parentID), set by the first field that writes them.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace C1.TorveRex
{
	/// <summary>
	/// Widget for one form field. _rc supplies both the /Rect entry and the width and height of
	/// every appearance BBox.
	/// </summary>
	internal class PdfAcrofield : PdfAnnotation
	{
		/// <summary>
		/// Stays -1 until WriteRadioParent stores the group parent's object ID here for every
		/// button of the group; while it is -1, Write predicts the parent's ID from its own object
		/// ID instead.
		/// </summary>
		internal int _parentID = -1;

		/// <summary>
		/// Field being written. Its runtime type (text, list, combo, push button, check box, radio
		/// button) selects the branches in Write, WriteView and GetTextData.
		/// </summary>
		internal PdfFieldBase _field;

		/// <summary>
		/// PDF font for the field's text. When it is null, FontName falls back to /ZaDb, no text
		/// font resource is added to the views, and FontSize uses the field's own font.
		/// </summary>
		internal PdfFont _font = null;

		// ********************************
		// Construction
		// ********************************
		public PdfAcrofield(PdfFieldBase field, PdfPage page, RectangleF rc) 
			: base(page, rc)
		{			
			_field = field;
		}

		/// <summary>
		/// Reads and writes the wrapped field's name; radio buttons with equal names are treated as
		/// one group.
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
		/// Predicts how many PDF objects Write emits for this field, counting the widget itself. It
		/// must match Write exactly, because Write refers to its later objects by offset from
		/// _objID. For example, a lone check box that is the first radio/check field counts 1 + 4
		/// views + 1 font = 6.
		/// </summary>
		internal int GetObjectCount(TorveRexDocumentBase doc)
		{
			int objCount = 1;
			// Check boxes and radio buttons: the widget plus four appearance views (checked and
			// default, each inactive and active).
			if(_field is PdfRadioCheckBase)
			{
				objCount += 4;
				// Only fields before this one in doc._acrofields are scanned: the font and the
				// group parent are emitted by the first field that needs them.
				int index = doc._acrofields.IndexOf(this);
				bool hasRadio = false;
				bool hasCheck = false;
				for(int i = 0; i < index; i ++ )
				{
					if(doc._acrofields[i]._field is PdfRadioCheckBase)
					{
						hasRadio = true;
					}
					if((doc._acrofields[i]._field is PdfRadioButton) && doc._acrofields[i]._field.Name.Equals(_field.Name))
					{
						hasCheck = true;
						break;
					}
				}
				// No earlier radio/check field exists, so this one writes the shared ZapfDingbats
				// font object, as Write does while _zadbObjID is 0.
				if(!hasRadio) 
				{
					objCount += 1;
				}
				// No earlier radio button shares this name, so this one writes the group parent
				// object (a radio button of a group of more than one: Write gives no other field a parent).
				if(!hasCheck && _field is PdfRadioButton && doc._acrofields.Cast<PdfAcrofield>().Count(af => af._field is PdfRadioButton && af.Name.Equals(_field.Name)) > 1) 
				{
					objCount += 1;
				}
			}
			else if(_field is PdfPushButton)
			{
				// Push buttons: one extra object for the image view when an image is attached, one
				// for the default view, then whatever each action of every event list reports.
				if(((PdfPushButton)_field)._img != null) 
				{
					objCount += 1;
				}
				objCount += 1;
				foreach(List<PdfPushButton.Action> actionList in ((PdfPushButton)_field).Actions)
				{
					foreach(PdfPushButton.Action action in actionList)
					{
						objCount += action.GetObjectCount(doc);
					}
				}
			}
			else
			{
				// Every other field type has a single appearance view after its widget.
				objCount += 1;
			}
			return objCount;
		}

		/// <summary>
		/// Position of this field in the group array, or -1 if absent. Write uses it as the name of
		/// the button's on state, so the parent's /V /n selects kid n.
		/// </summary>
		private int GetIndex(PdfRadioButton[] buttons)
		{
			for(int i = 0; i < buttons.Length; i ++)
			{
				if(_field == buttons[i])
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// buttons is null for a standalone field. When it is set, it lists the radio buttons
		/// sharing this field's name, and the widget is written as a kid: the field-level entries
		/// T, V, DA, DV, Opt, FT and Ff are left to the group parent.
		/// </summary>
		internal void Write(TorveRexDocumentBase doc, PdfRadioButton[] buttons)
		{
			// Opens the widget object. From here on, references to this field's own views, font,
			// parent and actions are _objID plus an offset, so the objects below must be written
			// in exactly the order and number GetObjectCount predicts.
			_objID = doc.BeginObj("Widget (acrofield)");
			doc.BeginDict();
			if(_field is PdfListBox)
			{
				// List boxes record a top index (TI) only when the first visible row, as
				// GetFirstIndex finds it for this height, is past row 0.
				int index = ((PdfListBox)_field).GetFirstIndex(_rc.Height);
				if(index > 0) 
				{
					doc.AddDictEntry("TI", index);
				}
			}
			// 1. General field attributes
			// rectangle
			doc.AddDictEntry("Rect", string.Format("[{0} {1} {2} {3}]", doc.FmtDouble(_rc.Left), doc.FmtDouble(_rc.Top), 
				doc.FmtDouble(_rc.Right), doc.FmtDouble(_rc.Bottom)));
			// subtype
			doc.AddDictEntry("Subtype", "/Widget");
			// tooltip
			if(_field.ToolTip.Length > 0)
			{
                // GetTextData turns the tooltip into one char per encoded byte, so AddDictEntry
                // receives the raw bytes.
                doc.AddDictEntry("TU", GetTextData(_field.ToolTip), true );
			}
			// border attributes
			if((_field is PdfTextFieldBase || _field is PdfPushButton) && !_field.BorderColor.IsEmpty && _field.BorderColor != Color.Transparent)
			{
				// Widths are truncated to int, and anything up to 1 becomes 0.75: BorderWidth 0.5
				// or 1 gives 0.75, and 2.7 gives 2.
				float borderWidth = (int)_field.BorderWidth <= 1 ? 0.75f : (int)_field.BorderWidth;
				switch(_field.BorderStyle)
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
					// FieldBorderStyle.Solid
					default:
						doc.AddDictEntry("BS", string.Format("<</W {0}>>", doc.FmtDouble(borderWidth)));
						break;
				}
			}
			// radio border style
			else if(_field.IsRadio)
			{
				// Radio fields without a drawn border still get an inset border style of width 1.
				doc.AddDictEntry("BS", string.Format("<</S/I/W 1>>"));
			}
			// max length of text
			if(_field is PdfTextBox && ((PdfTextBox)_field).MaxLength > 0)
			{
				doc.AddDictEntry("MaxLen", string.Format("{0}", ((PdfTextBox)_field).MaxLength));
			}
			// Nonzero once the shared ZapfDingbats font object exists. It is read here, before
			// this call may write the font, so all offsets below agree on whether this widget
			// writes it.
			int zaDbIndex = doc._acrofields._zadbObjID;
			//  2. parent
			if(buttons != null)
			{
				// Group kids point at the radio parent. Once WriteRadioParent has run, every
				// button in the group carries the real ID in _parentID.
				int parentObjID = _parentID;
				if(parentObjID == -1)
                {
                    // Until then, the parent is predicted to follow this widget's views. Widget 10
                    // with the font already written gives views 11 to 14 and parent 15; without
                    // it, the font sits at 13 and the parent at 16.
                    parentObjID = _objID + (zaDbIndex > 0 ? 5 : 6);
                }
				doc.AddDictEntry("Parent", doc.FmtReference(parentObjID));
			}
			// 3. additional clauses
			// actions for push buttons
			SortedList al = new SortedList();
			// al collects the additional-actions (/AA) entries. SortedList orders them by key, so
			// they come out sorted rather than in event order.
			if(_field is PdfPushButton)
			{
				bool isFirstAction = false;
				PdfPushButton button = (PdfPushButton)_field;
				// Actions follow the widget, the optional image view and the default view, so the
				// first action object is _objID + 2, or + 3 with an image. Each action advances
				// the counter by its own object count. These offsets hold only if enumerating
				// button.Actions yields the lists in this same order.
				int alObject = _objID + (button._img != null ? 3 : 2);
				// Released
				foreach(PdfPushButton.Action action in button.Actions.Released)
				{
					// Only the first Released action is referenced, as /A. Later Released actions
					// are not referenced here, but the counter still steps over their objects.
					if(!isFirstAction)
					{
						doc.AddDictEntry("A", doc.FmtReference(alObject));
						isFirstAction = true;
					}
					alObject += action.GetObjectCount(doc);
				}
				// Pressed
				foreach(PdfPushButton.Action action in button.Actions.Pressed)
				{
					// Each other event gets one /AA entry pointing at its first action;
					// ContainsKey keeps later actions of the same event from replacing it.
					if(!al.ContainsKey("D"))
					{
						al.Add("D", doc.FmtReference(alObject));
					}
					alObject += action.GetObjectCount(doc);
				}
				// MouseEnter
				foreach(PdfPushButton.Action action in button.Actions.MouseEnter)
				{
					if(!al.ContainsKey("E"))
					{
						al.Add("E", doc.FmtReference(alObject));
					}
					alObject += action.GetObjectCount(doc);
				}
				// MouseLeave
				foreach(PdfPushButton.Action action in button.Actions.MouseLeave)
				{
					if(!al.ContainsKey("X"))
					{
						al.Add("X", doc.FmtReference(alObject));
					}
					alObject += action.GetObjectCount(doc);
				}
				// GotFocus
				foreach(PdfPushButton.Action action in button.Actions.GotFocus)
				{
					if(!al.ContainsKey("Fo"))
					{
						al.Add("Fo", doc.FmtReference(alObject));
					}
					alObject += action.GetObjectCount(doc);
				}
				// LostFocus
				foreach(PdfPushButton.Action action in button.Actions.LostFocus)
				{
					if(!al.ContainsKey("Bl"))
					{
						al.Add("Bl", doc.FmtReference(alObject));
					}
					alObject += action.GetObjectCount(doc);
				}
			}
			// 4. common attributes
			doc.AddDictEntry("F", 4);
			// 6. additional attributes
			if(buttons == null)
			{
                // /I lists the selected option index of a combo or list box, written only when the
                // field's non-empty Text is one of its Items.
                if( !(_field is PdfPushButton) && _field.Text.Length > 0 && _field is PdfComboListBase && ((PdfComboListBase)_field).Items.Count > 0)
				{
                    int index = ((PdfComboListBase)_field).Items.IndexOf( _field.Text );
					if(index >= 0)
					{
						doc.AddDictEntry("I", string.Format("[{0}]", index)); 
					}
				}
				doc.AddDictEntry("T", string.Format("({0})", GetTextData(_field.Name)));
				// Boolean values become the names /Yes or /Off, and text fields with text get
				// their Value as a literal string. Any other case writes no /V.
				if(_field.Value is bool)
				{
					doc.AddDictEntry("V", ((bool)_field.Value) ? "/Yes" : "/Off");
				}
				else if(_field is PdfTextFieldBase && _field.Text.Length > 0)
				{
					doc.AddDictEntry("V", string.Format("({0})", _field.Value.ToString()));
				}
                // An empty or transparent ForeColor falls back to black for the default appearance
                // string.
                Color fontForeColor = _field.ForeColor.IsEmpty || _field.ForeColor == Color.Transparent ? Color.Black : _field.ForeColor;
                // DA combines FontName, FontSize and the colour into the default appearance: Tf
                // selects the font and size, and rg sets the fill colour.
                doc.AddDictEntry("DA", string.Format("({0} {1} Tf {2} rg)", FontName, doc.FmtDouble(FontSize), doc.FmtColor(fontForeColor)));
				// The default value follows the same rules as /V, using DefaultValue and
				// DefaultText.
				if(_field.DefaultValue is bool)
				{
					doc.AddDictEntry("DV", ((bool)_field.DefaultValue) ? "/Yes" : "/Off");
				}
				else if(_field is PdfTextFieldBase && _field.DefaultText.Length > 0)
				{
					doc.AddDictEntry("DV", string.Format("({0})", _field.DefaultValue.ToString()));
				}
				if(_field is PdfComboListBase && ((PdfComboListBase)_field).Items.Count > 0)
				{
					// /Opt is written directly rather than through AddDictEntry because each entry
					// is a pair of encoded strings: the export value (the integer from
					// GetValueForText), then the displayed text.
					doc.Write("/Opt ");
					doc.Write("[");
					for(int i = 0; i < ((PdfComboListBase)_field).Items.Count; i ++)
					{
						string text = ((PdfComboListBase)_field).Items[i];
						int data = (int)((PdfComboListBase)_field).GetValueForText(text);
						doc.Write("[");
						doc.WriteData(TorveRexDocumentBase.TextToBytes(((Int32)data).ToString(), true));
						doc.WriteData(TorveRexDocumentBase.TextToBytes(text, true));
						doc.Write("]");
					}
					doc.Write("]");
				}
				// Field type; types not listed in the switch get no /FT.
				switch(_field.FieldType)
				{
					case PdfFieldType.Text:
						doc.AddDictEntry("FT", "/Tx");
						break;
					case PdfFieldType.PushButton:
					case PdfFieldType.CheckBox:
					case PdfFieldType.RadioButton:
						doc.AddDictEntry("FT", "/Btn");
						break;
					case PdfFieldType.List:
					case PdfFieldType.Combo:
						doc.AddDictEntry("FT", "/Ch");
						break;
				}
			}
			doc.AddDictEntry("Type", "/Annot");
			// 7. action flags
			if(al.Count > 0)
			{
				// /AA is written only when some event other than Released has actions.
				doc.Write( "/AA " );
				doc.BeginDict();
				foreach(object key in al.Keys)
				{
					doc.AddDictEntry(key.ToString(), al[key].ToString());
				}
				doc.EndDict();
			}
			// 8. appearance characteristics
			if(buttons == null)
			{
				// Field flags belong to the field, so kids of a radio group leave them to the
				// parent. IsRadio adds the Radio flag to the field's own options, and no Ff is
				// written when nothing is set.
				PdfAcrofieldFlags opts = _field._options;
				if(_field.IsRadio)
				{
					opts |= PdfAcrofieldFlags.Radio;
				}
				if(opts != PdfAcrofieldFlags.None)
				{
					doc.AddDictEntry("Ff", (int)opts);
				}
			}
			// /MK holds the appearance characteristics that viewers use when rebuilding the
			// widget's look.
			doc.Write( "/MK " );
			doc.BeginDict();
			// record backgroundColor
			if(!_field.BackColor.IsEmpty && _field.BackColor != Color.Transparent)
			{
				doc.AddDictEntry("BG", 
					string.Format("[{0}]", doc.FmtColor(_field.BackColor)));
			}
			else
			{
				// Without a usable BackColor, a one-component gray of 1.0, which is white, is
				// recorded.
				doc.AddDictEntry("BG", string.Format("[{0}]", "1.0"));
			}
			// push button layout style
			if(_field is PdfPushButton && ((PdfPushButton)_field).Image != null && ((PdfPushButton)_field).Layout != ButtonLayout.TextOnly)
			{
				// TP, the caption position, is the numeric value of ButtonLayout, set only when an
				// image is shown.
				doc.AddDictEntry("TP", (int)((PdfPushButton)_field).Layout);
			}
			// caption
            if( _field is PdfPushButton && _field.Text.Length > 0 )
			{
				doc.AddDictEntry("CA", _field.Text, true);
			}
			else if(_field is PdfRadioCheckBase && (_field is PdfCheckBox || ((PdfRadioButton)_field).CheckmarkType != CheckmarkType.Circle))
			{
				// Check boxes, and radio buttons whose mark is not Circle, use their mark
				// character as caption.
				doc.AddDictEntry("CA", string.Format("({0})", GetRadioCheckSymbol(((PdfRadioCheckBase)_field).CheckmarkType)));
			}
			// image
			if(_field is PdfPushButton && ((PdfPushButton)_field)._img != null)
			{
				// The button icon references the image XObject by its _img._objID.
				doc.AddDictEntry("I", doc.FmtReference(((PdfPushButton)_field)._img._objID));
			}
			// rotation
			if(_field.Rotation != 0)
			{
				doc.AddDictEntry("R", doc.FmtDouble(_field.Rotation));
			}
			// border color
			if(!_field.BorderColor.IsEmpty && _field.BorderColor != Color.Transparent)
			{
				// Border colour when set; radio fields without one get black (gray 0.0).
				doc.AddDictEntry("BC", string.Format("[{0}]", doc.FmtColor(_field.BorderColor)));
			}
			// check box border color
			else if(_field.IsRadio)
			{
				doc.AddDictEntry("BC", string.Format("[{0}]", "0.0"));
			}
			doc.EndDict();
			// appearance stream dictionary
			if(_field is PdfRadioCheckBase)
			{
				// Name of the on state: Yes for a standalone check box or radio, or the button's
				// index in its group for a kid.
				string buttonName;
				if(buttons == null)
				{
					buttonName = "Yes";
				}
				else
				{
					int index = GetIndex(buttons);
					buttonName = index.ToString();
				}
				string str = buttonName;
				// Down (D) appearances are the active views and normal (N) the inactive ones. With
				// widget 10 and the font already written, N maps on to 11 and Off to 12, and D
				// maps on to 13 and Off to 14. If this widget writes the font at 13, D shifts to
				// 14 and 15.
				doc.AddDictEntry("AP", string.Format("<</D<</{0} {1} 0 R/Off {2} 0 R>>/N<</{0} {3} 0 R/Off {4} 0 R>>>>", str, 
					_objID + (zaDbIndex > 0 ? 3 : 4), _objID + (zaDbIndex > 0 ? 4 : 5), _objID + 1, _objID + 2));
			}
			else if(_field is PdfPushButton && ((PdfPushButton)_field)._img != null)
			{
				// With an image, object +1 is the image view, so the normal appearance is +2.
				doc.AddDictEntry("AP", string.Format("<</N {0}>>", doc.FmtReference(_objID + 2)));
			}
			else
			{
				doc.AddDictEntry("AP", string.Format("<</N {0}>>", doc.FmtReference(_objID + 1)));
			}
			// value of check box radio when initially rendered
			if(_field is PdfRadioCheckBase)
			{
				// AS starts the widget in its on state only when Value is the boolean true; any
				// other value gives Off.
				bool bVal = _field.Value is bool && (bool)_field.Value;
				string data = bVal ? (buttons != null ? GetIndex(buttons).ToString() : "Yes") : "Off";
				doc.AddDictEntry("AS", string.Format("/{0}", data));
			}
			// end widget
			doc.EndDict();
			doc.EndObj();
			// appearance object, form view
			if(_field is PdfRadioCheckBase)
			{
				// Written in exactly the order the /AP offsets above assume: inactive views first,
				// then the active ones.
				WriteView(doc, false, FieldViewType.Checked); //2
				WriteView(doc, false, FieldViewType.Default); //3
                // Only the first radio/check field writes the shared font, between the two pairs
                // of views.
                if (zaDbIndex == 0) WriteRadioCheckFont(doc); //4
				WriteView(doc, true, FieldViewType.Checked); //5
				WriteView(doc, true, FieldViewType.Default); //6
				// The first button of a group to be written finds _parentID still -1 and writes
				// the parent right after its views. WriteRadioParent then sets _parentID on all
				// buttons, so later kids reference it.
				if(buttons != null && _parentID == -1) 
				{
					WriteRadioParent(doc, buttons);
				}
			}
			else if(_field is PdfPushButton)
			{
				PdfPushButton button = (PdfPushButton)_field;
				if(button._img != null)
				{
					// The image view must come right before the default view, which names it as
					// objID - 1.
					WriteImageView(doc, button);
				}
				// A push button gets a single normal view, drawn pressed or not according to
				// Active.
				WriteView(doc, button.Active, FieldViewType.Default);
				foreach(List<PdfPushButton.Action> actions in button.Actions)
				{
					for(int index = 0; index < actions.Count; index ++)
					{
						// Actions are written after the views, matching the offsets computed
						// above. The last argument is true for every action except the last of its
						// list.
						actions[index].Write(doc, button, (index + 1 < actions.Count));
					}
				}
			}
			else
			{
				// All other fields get one inactive default view at _objID + 1.
				WriteView(doc, false, FieldViewType.Default);
			}
		}

		/// <summary>
		/// Writes the ZapfDingbats Type1 font object used for marks and records its ID on the
		/// document, so later fields reference it instead of writing another.
		/// </summary>
		private void WriteRadioCheckFont(TorveRexDocumentBase doc)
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
		/// Writes the field dictionary that groups the radio buttons of one name. It assigns its
		/// own ID to every button's _parentID, keeps a single checked button, and lists the kids by
		/// predicted object IDs.
		/// </summary>
		private void WriteRadioParent(TorveRexDocumentBase doc, PdfRadioButton[] buttons)
		{
			// radio button parent view
			int radioParentObjID = doc.BeginObj("Radio parent (acroform)");
			// radio parent ID
			int index = -1;
			// set buttons property
			StringBuilder sb;
			bool hasRadio = false;
			PdfRadioButton btn = buttons[0];
			for(int i = 0; i < buttons.Length; i ++)
			{
				// Later buttons in the group use this stored ID instead of predicting it in Write.
				buttons[i]._af._parentID = radioParentObjID;
			    if(!hasRadio && buttons[i].IsRadio)
				{
					hasRadio = true;
				}
				// Only the first checked button stays checked; every later one is cleared, and
				// index keeps the first. With Checked states false, true, true, index is 1 and the
				// third button is unchecked.
				if(index != -1)
				{
					buttons[i].Checked = false;
				}
				else if(buttons[i].Checked)
				{
					index = i;
				}
			}
			doc.BeginDict();
			// The group's name is taken from the first button.
			doc.AddDictEntry("T", string.Format("({0})", btn.Name));
			if(index >= 0)
			{
				// /V names the on state of the checked kid, which is its index, matching the AS
				// and AP names that Write gives kids.
				doc.AddDictEntry("V", string.Format("/{0}", index));
			}
            Color fontForeColor = _field.ForeColor.IsEmpty || _field.ForeColor == Color.Transparent ? Color.Black : _field.ForeColor;
            doc.AddDictEntry("DA", string.Format("{0} {1} Tf {2} rg", FontName, doc.FmtDouble(FontSize), doc.FmtColor(fontForeColor)), true);
			// Builds one (Yes) option per button.
			sb = new StringBuilder();
			sb.Append('[');
			for(int i = 0; i < buttons.Length; i ++)
			{
				sb.Append("(Yes)");
			}
			sb.Append(']');
			doc.AddDictEntry("Opt", sb.ToString());
			doc.AddDictEntry("FT", "/Btn");
			if(hasRadio)
			{
				// 49152 sets the Radio and NoToggleToOff field flags; 49153 also sets ReadOnly
				// when the document's security settings disallow editing content.
				doc.AddDictEntry("Ff", doc.Security.AllowEditContent ? "49152" : "49153");
			}
			// The first kid is the calling widget itself.
			index = _objID;
			sb = new StringBuilder();
			sb.Append('[');
			for(int i = 0; i < buttons.Length; i ++)
			{
				// Example: widget 10 writing parent 16 together with the font gives Kids 10, 17,
				// 22, 27 for four buttons.
				if(i > 0)
				{
					// The second kid is written right after the parent; each later one follows the
					// previous kid's widget by 5 objects (the widget and its four views).
					index = i > 1 ? index + 5 : radioParentObjID + 1;
					sb.Append(' ');
				}
				sb.Append(doc.FmtReference(index));
			}
			sb.Append(']');
			doc.AddDictEntry("Kids", sb.ToString());
			doc.EndDict();
			doc.EndObj();
		}

		/// <summary>
		/// Writes the form XObject that draws a push button's image at its pixel size, centred on
		/// the origin by its Matrix, so the default view can place it with one cm scale and
		/// translation.
		/// </summary>
		private void WriteImageView(TorveRexDocumentBase doc, PdfPushButton button)
		{
			Image img = button._img._image;
			RectangleF rect = new RectangleF(0, 0, img.Width, img.Height);
			// The rectangle starts at 0,0, so rc is simply the image's width by height in whole
			// units.
			Rectangle rc = new Rectangle((int)rect.Left, (int)rect.Top, (int)System.Math.Round((rect.Right - (int)rect.Left)), (int)System.Math.Round((rect.Bottom - (int)rect.Top)));
			// The content stream comes from GetImageData. It is compressed before the dictionary
			// is written because /Length must give the stored size.
			byte[] content = GetImageData(doc as TorveRexDocument, button._imageIndex, img.Width, img.Height, rect);
			// flate decode
			if(doc.Compression != CompressionEnum.None)
			{
				content = TorveRexDocumentBase.CompressData(content, doc.Compression);
			}
			int objID = doc.BeginObj("Image view (acrofield)");
			doc.BeginDict();
			doc.AddDictEntry("Subtype", "/Form");
			doc.AddDictEntry("Length", content.Length);
			if(doc.Compression != CompressionEnum.None)
			{
				doc.AddDictEntry("Filter", "/FlateDecode");
			}
			doc.AddDictEntry("Name", "/FRM");
			// Shifts the image by minus half its size: a 40 by 20 image gets [1 0 0 1 -20 -10].
			doc.AddDictEntry("Matrix", string.Format("[1 0 0 1 {0} {1}]", doc.FmtDouble(-(rc.Left + rc.Right) / 2f), doc.FmtDouble(-(rc.Top + rc.Bottom) / 2f)));
			// The image is exposed as /Im{_imageIndex}, the same name GetImageData's Do operator
			// uses.
			doc.AddDictEntry("Resources", string.Format("<</XObject<</Im{0} {1} 0 R>>/ProcSet[/PDF/ImageC/ImageI]>>", 
				button._imageIndex, button._img._objID));
			doc.AddDictEntry("Type", "/XObject");
			doc.AddDictEntry("BBox", string.Format("[{0} {1} {2} {3}]", doc.FmtDouble(rc.Left), doc.FmtDouble(rc.Top), doc.FmtDouble(rc.Right), doc.FmtDouble(rc.Bottom)));
			doc.AddDictEntry("FormType", 1);
			// content and end widget dictionary
			doc.EndDict();
			doc.WriteStream(objID, content);
			doc.EndObj();
		}

		/// <summary>
		/// Writes one appearance form XObject for the field. It builds the content with GetData,
		/// then the dictionary with a rotation matrix, resources, and a BBox of the widget's size.
		/// </summary>
		private void WriteView(TorveRexDocumentBase doc, bool active, FieldViewType viewType)
		{
			byte[] content = GetData(doc as TorveRexDocument, active, viewType);
			// marshall out the PdfField itself
			int objID = doc.BeginObj("Form view (acrofield)");
			doc.BeginDict();
			doc.AddDictEntry("Subtype", "/Form");
			doc.AddDictEntry("Length", content.Length);
			if(doc.Compression != CompressionEnum.None)
			{
				doc.AddDictEntry("Filter", "/FlateDecode");
			}
			// The Matrix elements come from a GDI+ rotation by Rotation degrees about the point
			// (1, 1); with Rotation 0 it is the identity [1 0 0 1 0 0].
			using(Matrix matrix = new Matrix())
			{
				matrix.RotateAt(_field.Rotation, new PointF(1, 1));
				doc.AddDictEntry("Matrix", string.Format("[{0} {1} {2} {3} {4} {5}]",
					doc.FmtDouble(matrix.Elements[0]), doc.FmtDouble(matrix.Elements[1]),
					doc.FmtDouble(matrix.Elements[2]), doc.FmtDouble(matrix.Elements[3]),
					doc.FmtDouble(matrix.Elements[4]), doc.FmtDouble(matrix.Elements[5])));
			}
			if(_font != null && _field.Text.Length > 0)
			{
				// A push button's default view is written right after its image view, so the image
				// form is objID - 1, exposed as /FRM for the Do in the content.
				if(_field is PdfPushButton && ((PdfPushButton)_field)._img != null)
				{
					doc.AddDictEntry("Resources", string.Format("<</XObject<</FRM {0}>>/Font<</F{1} {2}>>/ProcSet[/PDF/Text]>>", 
						doc.FmtReference(objID - 1),
						doc._fonts.IndexOf(_font), 
						doc.FmtReference(_font._objID)));
				}
				else
				{
					// Text fonts are named F followed by the font's index in doc._fonts.
					doc.AddDictEntry("Resources", string.Format("<</Font<</F{0} {1}>>/ProcSet[/PDF/Text]>>", 
						doc._fonts.IndexOf(_font), 
						doc.FmtReference(_font._objID)));
				}
			}
			else if(_field is PdfPushButton && ((PdfPushButton)_field)._img != null)
			{
				doc.AddDictEntry("Resources", string.Format("<</XObject<</FRM {0}>>/ProcSet[/PDF/Text]>>", 
					doc.FmtReference(objID - 1)));
			}
			else if(_field.IsRadio)
			{
				// IsRadio views are pure path drawing, so they need no font.
				doc.AddDictEntry("Resources", "<</ProcSet[/PDF]>>");
			}
			else if(_field is PdfRadioCheckBase && viewType == FieldViewType.Checked)
			{
                // Checked marks use ZapfDingbats. Before the shared font exists, the first
                // radio/check field's checked view points at _objID + 3, where that field will
                // write it.
                int zaDbObjID = doc._acrofields._zadbObjID != 0 ? doc._acrofields._zadbObjID : _objID + 3;
				doc.AddDictEntry("Resources", string.Format("<</Font<<{0} {1}>>/ProcSet[/PDF/Text]>>",
					FontName, doc.FmtReference(zaDbObjID)));
			}
			else
			{
				doc.AddDictEntry("Resources", "<</ProcSet[/PDF]>>");
			}
			doc.AddDictEntry("Type", "/XObject");
			// BBox is the widget's size with its origin at 0,0; all drawing in GetTextData uses
			// these local coordinates.
			doc.AddDictEntry("BBox", string.Format("[0.0 0.0 {0} {1}]", doc.FmtDouble(_rc.Width), doc.FmtDouble(_rc.Height)));
			doc.AddDictEntry("FormType", 1);

			// content and end widget dictionary
			doc.EndDict();
			doc.WriteStream(objID, content);
			doc.EndObj();
		}

		/// <summary>
		/// Encodes the view's content with the system default code page and compresses it when the
		/// document uses compression, so the length WriteView records matches the stored bytes.
		/// </summary>
		private byte[] GetData(TorveRexDocument doc, bool active, FieldViewType viewType)
		{
			string data = GetTextData(doc, active, viewType);
			byte[] res = Encoding.Default.GetBytes(data);
			if(doc.Compression != CompressionEnum.None)
			{
				res = TorveRexDocumentBase.CompressData(res, doc.Compression);
			}
			return res;
		}

		/// <summary>
		/// Returns /ZaDb when there is no PDF font; a font wrapper without a GDI font uses its
		/// stored base name.
		/// </summary>
		private string FontName
		{
			get
			{
				if(_font == null)
				{
					return "/ZaDb";
				}
				else if(_font._font == null)
				{
					return _font._szBase;
				}
				return _font.GetBaseFontName();
			}
		}

		/// <summary>
		/// Size in points for /DA: the field's own font first, then _font's, and 0 if neither
		/// exists.
		/// </summary>
		private float FontSize
		{
			get
			{
				if(_field == null || _field._font == null)
				{
					if(_font == null)
					{
						return 0;
					}
					return _font._font.Size;
				}
				return _field._font.Size;
			}
		}

		/// <summary>
		/// Encodes text with TextToBytes and widens each byte to one char, so the result carries
		/// the encoded bytes unchanged for dictionary output.
		/// </summary>
		internal string GetTextData(string text)
		{
			StringBuilder sb = new StringBuilder();
			byte[] data = TorveRexDocumentBase.TextToBytes(text, false);
			for(int i = 0; i < data.Length; i ++)
			{
				sb.Append((char)data[i]); 
			}
			return sb.ToString();
		}

		/// <summary>
		/// Builds the content stream of one appearance view as a string. It swaps the document's
		/// writer for one over a memory stream, so every doc.Write below lands in the buffer. The
		/// finally block restores the original writer even if drawing throws.
		/// </summary>
		private string GetTextData(TorveRexDocument doc, bool active, FieldViewType viewType)
		{
			MemoryStream ms = new MemoryStream();
			System.IO.StreamWriter sw = doc._sw;
			doc._sw = new System.IO.StreamWriter(ms);
			// Draw border & check box & radio
			try
			{
				// Border width truncated to whole units.
				int borderWidth = (int)_field.BorderWidth;
				Color fore, back = _field.BackColor;
				// linear is the inset from the widget's edge, growing as the border and padding
				// are stepped over.
				float linear = 0;
				// BackColor
				if(!(_field is PdfPushButton))
				{
					// Active views of fields other than push buttons use a darker background, each
					// channel shifted right by 2: R 200 becomes 50.
					back = active ? Color.FromArgb(back.R >> 2, back.G >> 2, back.B >> 2) : back;
				}
				// check box
				if(_field.IsRadio)
				{
					// Radio appearance: a filled background disc, a thin outline, two gray
					// half-ring strokes and, for the checked view, a dot. Each shape is wrapped in
					// q/Q because DrawCircle and DrawRing move the origin with cm, which would
					// otherwise add up.
					if(!_field.BackColor.IsEmpty && _field.BackColor != Color.Transparent) 
					{
						doc.Write("{0} rg\r\n", doc.FmtColor(back));
					}
					else
					{
						doc.Write("1 g\r\n");
					}
					doc.Write("q\r\n");
					// Disc with a radius of half the smaller side.
					DrawCircle(doc, _rc, 2f, 0);
					doc.Write("f\r\n");
					doc.Write("Q\r\n");
					doc.Write("q\r\n");
					// The same circle, 1 unit smaller, stroked and closed with s.
					DrawCircle(doc, _rc, 2f, 1f);
					doc.Write("s\r\n");
					doc.Write("Q\r\n");
					// Inactive views stroke the first ring in mid gray; active views keep the
					// current stroke colour.
					if(!active) doc.Write("0.501953 G\r\n");
					doc.Write("q\r\n");
					DrawRing(doc, _rc, 2f, 1.5f);
					doc.Write("S\r\n");
					doc.Write("Q\r\n");
					// The second ring is white when active and light gray otherwise.
					if(active) doc.Write("1 G\r\n"); else doc.Write("0.75293 G\r\n");
					doc.Write("q\r\n");
					DrawRing(doc, _rc, 2f, 1.5f);
					doc.Write("S\r\n");
					doc.Write("Q\r\n");
					if(viewType == FieldViewType.Checked)
					{
						if(!_field.ForeColor.IsEmpty && _field.ForeColor != Color.Transparent)
						{
							doc.Write("{0} rg\r\n", doc.FmtColor(_field.ForeColor));
						}
						else
						{
							doc.Write("0 g\r\n");
						}
						doc.Write("q\r\n");
						// Checked dot: radius a quarter of the smaller side minus 1, so a 16 by 16
						// widget gets a dot of radius 3.
						DrawCircle(doc, _rc, 4f, 1f);
						doc.Write("f\r\n");
						doc.Write("Q\r\n");
					}
				}
				// text field
				else
				{
					// background color
					if(!_field.BackColor.IsEmpty && _field.BackColor != Color.Transparent)
					{
						// Fills the whole widget with BackColor, darkened to a quarter per channel
						// for the active view.
						if(active)
						{
							fore = _field.BackColor;
							fore = Color.FromArgb(fore.R >> 2, fore.G >> 2, fore.B >> 2);
							doc.Write("{0} rg\r\n", doc.FmtColor(fore));
						}
						else
						{
							doc.Write("{0} rg\r\n", doc.FmtColor(_field.BackColor));
						}
						doc.Write("{0} {1} {2} {3} re\r\n", 
							doc.FmtDouble(linear), doc.FmtDouble(linear),
							doc.FmtDouble(_rc.Width - 2 * linear), doc.FmtDouble(_rc.Height - 2 * linear));
						doc.Write("f\r\n");
					}
					// linear becomes half the border width, at least 0.5: border 3 gives 1.5, so
					// strokes centred on this inset stay inside the box.
					linear += System.Math.Max(1, borderWidth) / 2f;
					// button draw
					if(active && _field is PdfPushButton)
					{
						// Pressed push buttons get a filled band along the left and top edges in
						// the current fill colour.
						doc.Write("{0} {1} m\r\n", 
							doc.FmtDouble(linear), doc.FmtDouble(linear));
						doc.Write("{0} {1} l\r\n", 
							doc.FmtDouble(linear), doc.FmtDouble(_rc.Height - linear));
						doc.Write("{0} {1} l\r\n", 
							doc.FmtDouble(_rc.Width - linear), doc.FmtDouble(_rc.Height - linear));
						doc.Write("{0} {1} l\r\n", 
							doc.FmtDouble(_rc.Width - 2 * linear), doc.FmtDouble(_rc.Height - 2 * linear));
						doc.Write("{0} {1} l\r\n", 
							doc.FmtDouble(2 * linear), doc.FmtDouble(_rc.Height - 2 * linear));
						doc.Write("{0} {1} l\r\n", 
							doc.FmtDouble(2 * linear), doc.FmtDouble(2 * linear));
						doc.Write("f\r\n");
					}
					// list draw
					if(_field is PdfListBox)
					{
						// List boxes are filled white over the whole area, after and on top of any
						// background colour.
						doc.Write("1 g\r\n");
						doc.Write("{0} {1} {2} {3} re\r\n",
							doc.FmtDouble(0), doc.FmtDouble(0), 
							doc.FmtDouble(_rc.Width), doc.FmtDouble(_rc.Height));
						doc.Write("f\r\n");
					}
					// border color
					if(!_field.BorderColor.IsEmpty && _field.BorderColor != Color.Transparent)
					{
						// bevel
						if(_field.BorderStyle == FieldBorderStyle.Beveled || _field.BorderStyle == FieldBorderStyle.Inset)
						{
							// Beveled and Inset borders draw a lighter band on the left and top,
							// then a darker band on the right and bottom. For Inset, back is
							// white, so the fills are (255-127)/255 ≈ 0.502 and (255-63)/255 ≈
							// 0.753 per channel; Beveled uses white and BackColor less 63.
							back = _field.BackColor;
							if(_field.BorderStyle == FieldBorderStyle.Inset)
							{
								back = Color.White;
								doc.Write("{0} {1} {2} rg\r\n",
									doc.FmtDouble((back.R - 127) / 255f), doc.FmtDouble((back.G - 127) / 255f),
									doc.FmtDouble((back.B - 127) / 255f));
							}
							else
							{
								doc.Write("1 g\r\n");
							}
							doc.Write("{0} {1} m\r\n", 
								doc.FmtDouble(borderWidth), doc.FmtDouble(borderWidth));
							doc.Write("{0} {1} l\r\n", 
								doc.FmtDouble(linear), doc.FmtDouble(_rc.Height - borderWidth));
							doc.Write("{0} {1} l\r\n", 
								doc.FmtDouble(_rc.Width - borderWidth), doc.FmtDouble(_rc.Height - borderWidth));
							doc.Write("{0} {1} l\r\n", 
								doc.FmtDouble(_rc.Width - 2 * borderWidth), doc.FmtDouble(_rc.Height - 2 * borderWidth));
							doc.Write("{0} {1} l\r\n", 
								doc.FmtDouble(2 * borderWidth), doc.FmtDouble(_rc.Height - 2 * borderWidth));
							doc.Write("{0} {1} l\r\n", 
								doc.FmtDouble(2 * borderWidth), doc.FmtDouble(2 * borderWidth));
							doc.Write("f\r\n");
							doc.Write("{0} {1} {2} rg\r\n",
								doc.FmtDouble((back.R - 63) / 255f), doc.FmtDouble((back.G - 63) / 255f),
								doc.FmtDouble((back.B - 63) / 255f));
							doc.Write("{0} {1} m\r\n", 
								doc.FmtDouble(_rc.Width - borderWidth), doc.FmtDouble(_rc.Height - borderWidth));
							doc.Write("{0} {1} l\r\n", 
								doc.FmtDouble(_rc.Width - borderWidth), doc.FmtDouble(borderWidth));
							doc.Write("{0} {1} l\r\n", 
								doc.FmtDouble(borderWidth), doc.FmtDouble(borderWidth));
							doc.Write("{0} {1} l\r\n", 
								doc.FmtDouble(2 * borderWidth), doc.FmtDouble(2 * borderWidth));
							doc.Write("{0} {1} l\r\n", 
								doc.FmtDouble(_rc.Width - 2 * borderWidth), doc.FmtDouble(2 * borderWidth));
							doc.Write("{0} {1} l\r\n", 
								doc.FmtDouble(_rc.Width - 2 * borderWidth), doc.FmtDouble(_rc.Height - 2 * borderWidth));
							doc.Write("f\r\n");
						}
						// Border stroke: a 3-on-3-off dash for Dashed. The width is set only from
						// 2 up, leaving the default of 1 otherwise.
						doc.Write("{0} RG\r\n", doc.FmtColor(_field.BorderColor));
						if(_field.BorderStyle == FieldBorderStyle.Dashed)
						{
							doc.Write("[3 ] 0 d\r\n");
						}
						if(borderWidth >= 2)
						{
							doc.Write("{0} w\r\n", borderWidth);
						}
						if(_field.BorderStyle == FieldBorderStyle.Underline)
						{
							// Underline draws a single line half the border width above the
							// bottom; other styles stroke the inset rectangle.
							doc.Write("{0} {1} m\r\n", 0, doc.FmtDouble(borderWidth / 2f));
							doc.Write("{0} {1} l\r\n", doc.FmtDouble(_rc.Width), doc.FmtDouble(borderWidth / 2f));
						}
						else
						{
							doc.Write("{0} {1} {2} {3} re\r\n", 
								doc.FmtDouble(linear), doc.FmtDouble(linear),
								doc.FmtDouble(_rc.Width - 2 * linear), doc.FmtDouble(_rc.Height - 2 * linear));
						}
						doc.Write("s\r\n");
					}
					// draw text
					if(viewType != FieldViewType.Empty && (!(_field is PdfRadioCheckBase) || viewType == FieldViewType.Checked))
					{
						// Text and marks are drawn only in non-empty views, and for check boxes
						// and radios only in the checked view. linear grows by another half
						// border, reaching the full border width (at least 1).
						linear += System.Math.Max(1, borderWidth) / 2f;
						if(_field is PdfTextFieldBase && _field.Text.Length > 0)
						{
							// Text fields wrap their text in /Tx marked content, the marker for
							// variable text that viewers regenerate.
							doc.Write("/Tx BMC\r\n");
						}
                        if( _field is PdfTextFieldBase || _field is PdfRadioCheckBase || _field is PdfPushButton )
						{
							// The inner rectangle becomes the clip via W n; its q is closed by the
							// Q after the text.
							doc.Write("q\r\n");
							doc.Write("{0} {1} {2} {3} re\r\n", 
								doc.FmtDouble(linear), doc.FmtDouble(linear),
								doc.FmtDouble(_rc.Width - 2 * linear), doc.FmtDouble(_rc.Height - 2 * linear));
						}
						doc.Write("W\r\nn\r\n");
						// draw image
						if(_field is PdfPushButton)
						{
							// Image placement: rate scales the image to fit the space left after
							// any side or top text, less 6.5 times the inset, and cm then moves
							// the centred image form to the middle of that space.
							ButtonLayout layout = ((PdfPushButton)_field).Layout;
							Image image = ((PdfPushButton)_field).Image;
							if(image != null && layout != ButtonLayout.TextOnly)
							{
								bool isLeft = (layout == ButtonLayout.ImageLeftTextRight || layout == ButtonLayout.TextLeftImageRight);
								bool isTop = (layout == ButtonLayout.ImageTopTextBottom || layout == ButtonLayout.TextTopImageBottom);
								// Example: a 100 by 40 ImageOnly button with border 1 has linear 2
								// here; a 20 by 20 pt image gets rate min(87/20, 27/20) = 1.35 and
								// centre (49, 20).
								linear += System.Math.Max(1, borderWidth);
								// Text size is measured only when the text sits beside or above
								// the image; TextOverImage and ImageOnly use the whole box.
								SizeF strSize = (_field.Text.Length > 0 && (isLeft || isTop)) ? doc.MeasureString(_field.Text, _field.Font) : SizeF.Empty;
								float maxWidth = isLeft ? (_rc.Width - strSize.Width) : (_rc.Width);
								float maxHeight = isTop ? (_rc.Height - strSize.Height) : (_rc.Height);
								SizeF pointSize = TorveRexDocument.GetImageSizeInPoints(image);
								float rate = System.Math.Min((maxWidth - 6.5f * linear) / pointSize.Width, 
									(maxHeight - 6.5f * linear) / pointSize.Height);
								if(isLeft)
								{
									// Text left and image right shifts the image clip right by the
									// text width, and the centre moves right by half of it.
									bool isTextLeftImageRight = (layout == ButtonLayout.TextLeftImageRight);
									doc.Write("q\r\n");
									doc.Write("{0} {1} {2} {3} re\r\n", 
										doc.FmtDouble(linear + (isTextLeftImageRight ? strSize.Width : 0)), doc.FmtDouble(linear),
										doc.FmtDouble(maxWidth - 2 * linear - linear / 2), doc.FmtDouble(maxHeight - 2 * linear));
									doc.Write("W\r\nn\r\n");
									doc.Write("{0} 0 0 {1} {2} {3} cm\r\n", doc.FmtDouble(rate), doc.FmtDouble(rate), 
										doc.FmtDouble((_rc.Width + (isTextLeftImageRight ? strSize.Width : -strSize.Width) - linear) / 2), 
										doc.FmtDouble(_rc.Height / 2));
								}
								else if(isTop)
								{
									// With text above or below, the clip leaves room for the text
									// height. The centre shifts up by half the text height for
									// image-top and down for text-top.
									bool isImageTopTextBottom = (layout == ButtonLayout.ImageTopTextBottom);
									doc.Write("q\r\n");
									doc.Write("{0} {1} {2} {3} re\r\n", 
										doc.FmtDouble(linear), doc.FmtDouble(linear + (isImageTopTextBottom ? strSize.Height : 0)),
										doc.FmtDouble(maxWidth - 2 * linear), doc.FmtDouble(maxHeight - 2 * linear - linear / 2));
									doc.Write("W\r\nn\r\n");
									doc.Write("{0} 0 0 {1} {2} {3} cm\r\n", 
										doc.FmtDouble(rate), doc.FmtDouble(rate), 
										doc.FmtDouble(_rc.Width / 2), 
										doc.FmtDouble((_rc.Height + (isImageTopTextBottom ? strSize.Height : -strSize.Height) - linear) / 2));
								}
								else
								{
									doc.Write("q\r\n");
									doc.Write("{0} {1} {2} {3} re\r\n", 
										doc.FmtDouble(linear), doc.FmtDouble(linear),
										doc.FmtDouble(maxWidth - 2 * linear - linear / 2), doc.FmtDouble(maxHeight - 2 * linear));
									doc.Write("W\r\nn\r\n");
									doc.Write("{0} 0 0 {1} {2} {3} cm\r\n", 
										doc.FmtDouble(rate), doc.FmtDouble(rate), 
										doc.FmtDouble((maxWidth - linear) / 2), doc.FmtDouble(maxHeight / 2));
								}
							}
							// Black fill for the text that follows.
							doc.Write("{0} g\r\n", 0);
							if(image != null && layout != ButtonLayout.TextOnly)
							{
								// draw imageForm
								doc.Write("/FRM Do\r\n");
								// Closes the image clip's q.
								doc.Write("Q\r\n");
							}
						}
						// draw text
						if(_field.Text.Length > 0)
						{
							if(_field is PdfListBox)
							{
								int selectedIndex;
								float fontHeight;
								// GetFirstIndex yields the first visible row, the selected row (-1
								// if none) and the row height. Rows step down from the top by row
								// height plus linear after its increment: with height 60, linear 1
								// and rows of 12, rows sit at 45, 31, 17.
								int firstIndex = ((PdfListBox)_field).GetFirstIndex(_rc.Height, out selectedIndex, out fontHeight);
								float startTopX = _rc.Height - linear;
								linear ++;
								if(selectedIndex != -1)
								{
									doc.Write("{0} rg\r\n", doc.FmtColor(((PdfListBox)_field).SelectedColor));
									// The selected row is filled with SelectedColor, and its text
									// is drawn white.
									doc.Write("{0} {1} {2} {3} re\r\n", 
										doc.FmtDouble(linear / 2), 
										doc.FmtDouble(startTopX - (selectedIndex - firstIndex + 1) * (fontHeight + linear)),
										doc.FmtDouble(_rc.Width - linear), doc.FmtDouble(fontHeight));
									doc.Write("f\r\n", 0);
								}
								doc.Write("{0} G\r\n", 0);
								// Every item from the first visible one to the end of Items is
								// drawn; nothing here stops at the bottom of the box.
								for(int i = firstIndex; i < ((PdfListBox)_field).Items.Count; i ++)
								{
									doc.Write("BT\r\n");
									doc.Write("{0} g\r\n", i == selectedIndex ? "1" : "0");
									string s = ((PdfListBox)_field).Items[i];
									RectangleF listRc = new RectangleF(linear, 
										startTopX - (i - firstIndex + 1) * (fontHeight + linear), _rc.Width - 2 * linear, fontHeight);
									// Only the first row selects the font; the text state keeps it
									// for the rows after.
									DrawText(doc, listRc, s != null ? s : string.Empty, i == firstIndex);
									doc.Write("ET\r\n");
								}
							}
							// radio check box
							else if(_field is PdfRadioCheckBase)
							{
								doc.Write("{0} G\r\n", 0);
								doc.Write("BT\r\n");
								if(!_field.ForeColor.IsEmpty && _field.ForeColor != Color.Transparent)
								{
									doc.Write("{0} rg\r\n", doc.FmtColor(_field.ForeColor));
								}
								else
								{
									doc.Write("{0} g\r\n",  0);
								}
								RectangleF rcl = new RectangleF(linear, linear, _rc.Width - 2 * linear, _rc.Height);
								float pointWidth = rcl.Width + 2 * linear;
								float pointHeight = rcl.Height - 2 * linear;
								// The mark's font size is the inner height, and it is centred
								// horizontally when the box is wider than tall: a 20 by 14 box
								// with linear 1 gives size 12 at (5, 3).
								PointF point = new PointF(rcl.X + System.Math.Max((pointWidth - pointHeight) / 2f, 0), rcl.Bottom - pointHeight);
								doc.Write("/ZaDb {0} Tf\r\n", doc.FmtDouble(pointHeight));
								doc.Write("{0} {1} Td\r\n", doc.FmtDouble(point.X), doc.FmtDouble(point.Y));
								doc.Write("{0} TL\r\n", doc.FmtDouble(pointHeight - 0.5f));
								string text = GetRadioCheckSymbol(((PdfRadioCheckBase)_field).CheckmarkType);
								// TextOut subtracts pointHeight again, so its Td is 0 0 and the
								// mark starts at the point set above.
								TextOut(doc, text, new PointF(0, pointHeight), pointHeight, pointHeight);
								doc.Write("ET\r\n");
							}
							// normal text
							else 
							{
								if(_field is PdfTextFieldBase)
								{
									doc.Write("{0} G\r\n", 0);
								}
								doc.Write("BT\r\n");
								if(!_field.ForeColor.IsEmpty && _field.ForeColor != Color.Transparent)
								{
									doc.Write("{0} rg\r\n", doc.FmtColor(_field.ForeColor));
								}
								else
								{
									doc.Write("{0} g\r\n", 0);
								}
								// maxWidth holds the text rectangle's height here: the box height
								// less twice the inset, computed before linear grows by the border
								// width again.
								float maxWidth = _rc.Height - 2 * linear;
								linear += System.Math.Max(1, borderWidth);
								float width = _rc.Width - 2 * linear;
								float x = linear, y = linear;
								// Combo boxes recompute it with the larger inset; text boxes
								// adjust for their border style instead.
								if(_field is PdfComboBox)
								{
									maxWidth = _rc.Height - 2 * linear;
								}
								else if(_field is PdfTextBox)
								{
									// Beveled and Inset text starts one more inset to the right;
									// Underline gains half a border width in height.
									switch(_field.BorderStyle)
									{
										case FieldBorderStyle.Beveled:
										case FieldBorderStyle.Inset:
											x += linear;
											break;
										case FieldBorderStyle.Underline:
											maxWidth += borderWidth / 2f;
											break;
									}
									// Example: height 20 with border 1 gives maxWidth 18 and
									// linear 2, and a solid text box ends at 18 - 1 = 17.
									maxWidth -= linear / 2;
								}
								RectangleF rcText = new RectangleF(x, y, width, maxWidth);
								DrawText(doc, rcText, _field.Text, true);
								doc.Write("ET\r\n");
							}
						}
						// Closes the clip state opened with q above, for the same field types.
						if(_field is PdfTextFieldBase || _field is PdfRadioCheckBase || _field is PdfPushButton)
						{
							doc.Write("Q\r\n");
						}
						if(_field is PdfTextFieldBase && _field.Text.Length > 0)
						{
							doc.Write("EMC\r\n");
						}
					}
				}
				// Flushed before the buffer is read, since StreamWriter holds written text until
				// then.
				doc._sw.Flush();
				// Decoded with the same default encoding that GetData re-encodes with.
				return Encoding.Default.GetString(ms.ToArray());
			}
			finally
			{
				// Closing the temporary writer also closes ms, and the document's writer is put
				// back.
				doc._sw.Close();
				doc._sw = sw;
				ms.Close();
			}
		}

		/// <summary>
		/// Content stream for a push button's image form. It scales the unit image to width by
		/// height and draws /Im{imageIndex}, using the same writer swap as GetTextData.
		/// </summary>
		private byte[] GetImageData(TorveRexDocument doc, int imageIndex, int width, int height, RectangleF rc)
		{
			MemoryStream ms = new MemoryStream();
			System.IO.StreamWriter sw = doc._sw;
			doc._sw = new System.IO.StreamWriter(ms);
			try
			{
				doc.Write("q\r\n");
				doc.Write("q\r\n");
				// With rc at 0,0, a 40 by 20 image gives the cm 40 0 0 20 0 0.
				doc.Write("{0} 0 0 {1} {2} {3} cm\r\n",
					doc.FmtDouble(width),
					doc.FmtDouble(height),
					doc.FmtDouble(rc.Left),
					doc.FmtDouble(rc.Top));
				// The name must match the /Im entry that WriteImageView puts in the form's
				// resources.
				doc.Write("/Im{0} Do\r\n", imageIndex);
				doc.Write("Q\r\n");
				doc.Write("Q\r\n");

				doc._sw.Flush();
				return ms.ToArray();
			}
			finally
			{
				doc._sw.Close();
				doc._sw = sw;
				ms.Close();
			}
		}

		/// <summary>
		/// Appends a circle path with radius min(width, height)/divisor minus degree, as four cubic
		/// Bezier quarters. The cm moves the origin to (width/2, height/2) and stays in force, so
		/// callers wrap it in q/Q.
		/// </summary>
		internal void DrawCircle(TorveRexDocument doc, RectangleF rc, float divisor, float degree)
		{
			float r = System.Math.Min(rc.Width, rc.Height) / divisor - degree;
			// p ≈ 0.5523 r is the usual control-point distance for approximating a quarter circle
			// with one cubic curve; r 8 gives p ≈ 4.42.
			float p = r / 1.8106f;
			doc.Write("1 0 0 1 {0} {1} cm\r\n", doc.FmtDouble(rc.Width / 2f), doc.FmtDouble(rc.Height / 2f));
			doc.Write("{0} 0 m\r\n", doc.FmtDouble(r));
			doc.Write("{0} {1} {1} {0} 0 {0} c\r\n", doc.FmtDouble(r), doc.FmtDouble(p));
			doc.Write("-{1} {0} -{0} {1} -{0} 0 c\r\n", doc.FmtDouble(r), doc.FmtDouble(p));
			doc.Write("-{0} -{1} -{1} -{0} 0 -{0} c\r\n", doc.FmtDouble(r), doc.FmtDouble(p));
			doc.Write("{1} -{0} {0} -{1} {0} 0 c\r\n", doc.FmtDouble(r), doc.FmtDouble(p));
		}

		/// <summary>
		/// Uses the same radius rule as DrawCircle but draws only a half circle: two quarter arcs
		/// from (r,0) through (0,r) to (-r,0).
		/// </summary>
		internal void DrawRing(TorveRexDocument doc, RectangleF rc, float divisor, float degree)
		{
			float r = System.Math.Min(rc.Width, rc.Height) / divisor - degree;
			float p = r / 1.8106f;
			float c = 0.7071f;
			// The cm rotates the arcs by 45 degrees (0.7071 ≈ cos 45°) while moving the origin to
			// the centre, so the half ring covers the upper-left side.
			doc.Write("{0} {0} -{0} {0} {1} {2} cm\r\n", doc.FmtDouble(c), doc.FmtDouble(rc.Width / 2f), doc.FmtDouble(rc.Height / 2f));
			doc.Write("{0} 0 m\r\n", doc.FmtDouble(r));
			doc.Write("{0} {1} {1} {0} 0 {0} c\r\n", doc.FmtDouble(r), doc.FmtDouble(p));
			doc.Write("-{1} {0} -{0} {1} -{0} 0 c\r\n", doc.FmtDouble(r), doc.FmtDouble(p));
		}

		/// <summary>
		/// Lays out text in rc inside an open BT block: it breaks the text into lines, aligns them,
		/// and writes each character with its own Td and Tj. Returns 0 for an empty rectangle or an
		/// ImageOnly button, the index just past the last line drawn when the text ended or ran out
		/// of room, and int.MaxValue if the loop finished without either.
		/// </summary>
		internal int DrawText(TorveRexDocument doc, RectangleF rc, string text, bool drawFont)
		{
			if(rc.Width <= 0 || rc.Height <= 0)
			{
				return 0;
			}
			// Falls back to a 14-point Arial when the field has no font.
			Font font = _field.Font != null ? _field.Font : new Font("Arial", 14);
			if(drawFont)
			{
				doc.SetFont(font);
				doc.Write(doc._cmdFont);
			}
			StringFormat fmt = new StringFormat(StringFormat.GenericDefault);
			fmt.FormatFlags |= StringFormatFlags.NoClip;
			// List rows are top-aligned; other fields are centred vertically unless a push-button
			// layout says otherwise.
			fmt.LineAlignment = _field is PdfListBox ? StringAlignment.Near : StringAlignment.Center;
			if(_field is PdfPushButton)
			{
				switch(((PdfPushButton)_field).Layout)
				{
					case ButtonLayout.ImageLeftTextRight:
						fmt.Alignment = StringAlignment.Far;
						fmt.LineAlignment = StringAlignment.Center;
						break;
					case ButtonLayout.ImageOnly:
						return 0;
					case ButtonLayout.ImageTopTextBottom:
						fmt.Alignment = StringAlignment.Center;
						fmt.LineAlignment = StringAlignment.Far;
						break;
					case ButtonLayout.TextLeftImageRight:
						fmt.Alignment = StringAlignment.Near;
						fmt.LineAlignment = StringAlignment.Center;
						break;
					case ButtonLayout.TextOnly:
					case ButtonLayout.TextOverImage:
						fmt.Alignment = StringAlignment.Center;
						fmt.LineAlignment = StringAlignment.Center;
						break;
					case ButtonLayout.TextTopImageBottom:
						fmt.Alignment = StringAlignment.Center;
						fmt.LineAlignment = StringAlignment.Near;
						break;
				}
			}
			else
			{
				// Non-button fields take their horizontal alignment from the field.
				fmt.Alignment = _field.Alignment;
			}
			// Drawing starts at the top-left corner: with PDF's upward y axis, rc.Bottom (Y +
			// Height) is the top edge.
			PointF pt = new PointF(rc.X, rc.Bottom);
			// Each Point is one line, given as (start index, length) into text.
			Point[] lines = TorveRexDocument.BreakLines(text, font, rc, fmt, 0);
			float lineSpacing = TorveRexDocument.GetLineSpacing(font);
			float plusSpacing;
			if(_font != null && _font._tm.otmTextMetrics.tmHeight > 0)
			{
				int height = _font._tm.otmTextMetrics.tmHeight;
				int ascent = _font._tm.otmTextMetrics.tmAscent;
				int leading = _font._tm.otmTextMetrics.tmExternalLeading;
				// plusSpacing is the part of the line spacing above the baseline: spacing 16 with
				// ascent 12, height 15 and leading 2 gives 16 * 14 / 17 ≈ 13.2. If the font size
				// is more than 4/3 of that, the font size is used instead.
				plusSpacing = lineSpacing * ((ascent + leading) / (float)(height + leading));
				if(font.Size > 4 * plusSpacing / 3)
				{
					plusSpacing = font.Size;
				}
			}
			else 
			{
				// Without text metrics, the baseline sits one font size below the line top.
				plusSpacing = font.Size;
			}
			// begin draw text
			if(fmt.LineAlignment != StringAlignment.Near)
			{
				// Leftover height moves the first line down: all of it for Far, half for Center,
				// and nothing when the lines do not fit.
				float linesHeight = lines.Length * lineSpacing;
				float space = rc.Height - linesHeight;
				if(space > 0)
				{
					switch(fmt.LineAlignment)
					{
						case StringAlignment.Far:
							pt.Y -= space;
							break;
						case StringAlignment.Center:
							pt.Y -= space / 2;
							break;
					}
				}
			}
			float left = pt.X;
			// Stays int.MaxValue unless a line ends the text or overflows.
			int charIndex = int.MaxValue;
			foreach(Point line in lines)
			{
				// isFull means this line reaches the end of the text. isOverflow means the next
				// line's top would fall less than one font size above the box's bottom edge.
				// Either makes this the last line drawn, trimmed by GetTrimmedString to the width.
				bool isFull = (line.X + line.Y >= text.Length);
				bool isOverflow = (pt.Y - lineSpacing < rc.Y + font.Size);
				string s = text.Substring(line.X, line.Y);
				// trim string
				if(isFull || isOverflow)
				{
					s = doc.GetTrimmedString(s, isFull, font, rc.Width, fmt);
				}
				float charWidth = 0;
				SortedList charList = new SortedList();
				// Each character's advance is the width of [c] minus the width of [], which
				// cancels measurement padding: if [] is 10 and [a] is 17, a advances 7. charList
				// maps each character's starting x to the character.
				SizeF baseSize = doc.MeasureString("[]", font);
				float baseWidth = baseSize.Width;
				for(int i = 0; i < s.Length; i ++)
				{
					string ch = s.Substring(i, 1);
					charList.Add(charWidth, s.Substring(i, 1));
					charWidth += doc.MeasureString(string.Format("[{0}]", ch), font).Width - baseWidth;
				}
				// Far and Center alignment shift the line start by the free width, or by half of
				// it.
				if(fmt.Alignment != StringAlignment.Near)
				{
					switch(fmt.Alignment)
					{
						case StringAlignment.Far:
							pt.X += rc.Width - charWidth;
							break;
						case StringAlignment.Center:
							pt.X += (rc.Width - charWidth) / 2;
							break;
					}
				}
				foreach(float key in charList.Keys)
				{
					string str = (string)charList[key];
					// After the first character, Td moves relative to the previous one. x moves by
					// the previous character's advance, and y by plusSpacing, which TextOut then
					// subtracts, so the move is horizontal only.
					if(key > 0)
					{
						pt = new PointF(key - charWidth, plusSpacing);
					}
					charWidth = key;
					TextOut(doc, str, pt, font.Size, plusSpacing);
				}
				// Resets x and steps y down one line for the next line.
				pt.X = left;
				pt.Y -= lineSpacing;
				if(isFull || isOverflow)
				{
					charIndex = line.X + line.Y;
					break;
				}
			}
			return charIndex;
		}

		/// <summary>
		/// Writes one Td move and one Tj show. The point is lowered by baseHeight first, turning a
		/// line-top position into a baseline position.
		/// </summary>
		private void TextOut(TorveRexDocumentBase doc, string text, PointF pt, float fontSize, float baseHeight)
		{
			if(text == null || text.Length == 0)
			{
				return;
			}
			// Tabs become four spaces.
			text = text.Replace("\t", "    ");
			pt.Y -= baseHeight;

			// begin of text string
			string str1 = string.Format("{0} {1} Td\r\n", doc.FmtDouble(pt.X), doc.FmtDouble(pt.Y));
			// end of text string
			string str2 = " Tj\r\n";
			doc.Write(str1);
            if (_field is PdfTextFieldBase || _field is PdfPushButton)
			{
                // Text fields and push buttons show only the first two bytes of the encoded text
                // as one hex string, padded with 00 when there is one byte; DrawText passes a
                // single character per call.
                byte[] bytes = doc.TextToBytes(text);
                doc.Write(string.Format("<{0}{1}>", bytes[0].ToString("X2"), bytes.Length > 1 ? bytes[1].ToString("X2") : "00"));
			}
			else 
			{
				// the mark's character as a string operand of Tj
				doc.WriteData(TorveRexDocumentBase.TextToBytes(text, true));
			}
			doc.Write(str2);
		}

	    /// <summary>
	    /// Maps each CheckmarkType to the single character shown with the /ZaDb font, used both for
	    /// the /CA caption and for the drawn mark.
	    /// </summary>
	    private static string GetRadioCheckSymbol(CheckmarkType type)
		{
			switch(type)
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
			// Unlisted types use the same character as Check.
			return "4";
		}
	}
}
