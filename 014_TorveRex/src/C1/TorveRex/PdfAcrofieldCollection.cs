using System;
using System.Collections;
using System.Text;
using System.Drawing;

namespace C1.TorveRex
{
	internal class PdfAcrofieldCollection : ArrayList
	{
		internal TorveRexDocumentBase _doc;
		internal int _zadbObjID;
		internal int _objID;

		internal PdfAcrofieldCollection(TorveRexDocumentBase doc)
		{
			_doc = doc;
		}

		public new PdfAcrofield this[int index]
		{
			get { return (PdfAcrofield)base[index]; }
			set { base[index] = value; }
		}

		public PdfAcrofield this[string name]
		{
			get
			{
				foreach (PdfAcrofield af in this)
				{
					if (af.Name.Equals(name))
						return (PdfAcrofield)af;
				}
				return null;
			}
		}

		/// <summary>
		/// Locates a PdfAcrofield in this collection and returns the zero-based
		/// index of the first occurrence.
		/// </summary>
		/// <param name="value">The <see cref="PdfAcrofield"/> to locate in the collection</param>
		/// <returns>
		/// The zero-based index of the first occurrence of <paramref name="value"/> (considering an entire
		/// collection), if found;
		/// otherwise, -1.  
		/// </returns>
		public override int IndexOf(object value)
		{
			// A value that is not a field, or matches no field, falls back to the list's own
			// lookup.
			PdfFieldBase f = value as PdfFieldBase;
			if (f != null)
			{
				for (int i = 0; i < this.Count; i++)
				{
					PdfFieldBase f2 = this[i]._field;
					if (f2 != null && f2.Equals(f))
						return i;
				}
			}

			return base.IndexOf(value);
		}

		/// <summary>
		/// Returns the zero-based index of the field with the specified name.
		/// </summary>
		/// <param name="fieldName">The field name to locate in the collection.</param>
		/// <returns>
		/// The zero-based index of the first occurrence of a field having the specified name 
		/// (considering an entire collection), if found;
		/// otherwise, -1.  
		/// </returns>
		public int IndexOf(string fieldName)
		{
			for (int i = 0; i < this.Count; i++)
			{
				string name = this[i].Name;
				if (name != null && name.Equals(fieldName))
					return i;
			}

			return -1;
		}

		internal void Write()
		{
			//write the acro fields
			if (Count == 0)
				return;
			// Radio buttons are collected per name and written after every other field, one group
			// at a time in sorted name order.
			SortedList srtByName = new SortedList();

			//write regular fields and segregate radio buttons by name
			foreach (PdfAcrofield af in this)
			{
				if (af._field is PdfRadioButton)
				{
					ArrayList al;
					if (srtByName.ContainsKey(af.Name))
						al = (ArrayList)srtByName[af.Name];
					else
					{
						al = new ArrayList();
						srtByName.Add(af.Name, al);
					}

					al.Add(af);
				}
				else
				{
					af.Write(_doc, null);
				}
			}

			//write radio buttons
			foreach (string nm in srtByName.Keys)
			{
				ArrayList af = (ArrayList)srtByName[nm];
				PdfRadioButton[] r = new PdfRadioButton[af.Count];
				for (int j = 0; j < af.Count; j++)
				{
					//set the _af field for all
					r[j] = ((PdfAcrofield)af[j])._field as PdfRadioButton;
					// Each button in a group gets its _af set before any of them is written,
					// because each write receives the whole group array.
					r[j]._af = af[j] as PdfAcrofield; //finalization step for radioButton
				}
				// A button alone under its name is written with null instead of a one-element
				// group.
				for (int j = 0; j < af.Count; j++)
				{
					((PdfAcrofield)af[j]).Write(_doc, af.Count > 1 ? r : null);
				}
			}

			//write the Acroform
			_objID = _doc.BeginObj("Acroform");
			_doc.BeginDict();

			//arrange Fields in order
			ArrayList lstFieldObjIDs = new ArrayList();
			StringBuilder arrFields = new StringBuilder();
			foreach (PdfAcrofield af in this)
			{
				// This uses the _objID and _parentID values set by the writes above, so the fields
				// must be written before this form dictionary.
				int fieldObjID = af._objID;

				//for radio buttons use the parentID
				if (af._parentID != -1)
				{
					// Buttons of one group share a parent ID, so only the first one adds the
					// parent reference and the group appears once in Fields.
					if (lstFieldObjIDs.Contains(af._parentID))
						continue;
					else
					{
						lstFieldObjIDs.Add(af._parentID);
						//add parent field ID
						fieldObjID = af._parentID;
					}
				}

				if (arrFields.Length > 0)
					arrFields.Append(" ");
				arrFields.AppendFormat(_doc.FmtReference(fieldObjID), new object[0]);
			}

			_doc.AddDictEntry("Fields", "[" + arrFields.ToString() + "]");
			_doc.EndDict();
			_doc.EndObj();
		}


		/// <summary>
		/// Resolve fields, add images and build pdf string.
		/// </summary>
		internal void Resolve() 
		{
			// zcount counts every field, not just the unnamed ones, so an unnamed third field
			// becomes Field_3 even if the first two have names.
			int zcount = 0;

			foreach (PdfFont f in _doc._fonts) {
				f._closed = true;
 			}

			// A field whose page is not in the document's Pages gets page index -1.
			foreach (PdfAcrofield af in this)
			{
				//get page index.
				if (_doc.Pages.Contains(af._page))
					af._pageIndex = _doc.Pages.IndexOf(af._page);
				else
					af._pageIndex = -1;
 
				System.Drawing.Font tmpFnt = null;

					//use font for textbox and combobox
					if (af._field is PdfTextFieldBase)
					{
						// A text field with no font gets 12 pt regular Helvetica; a push button
						// gets bold.
						tmpFnt = af._field.Font;
						if (tmpFnt == null)
						{
							//set default font for text based fields
							tmpFnt = af._field.Font = new Font("Helvetica", 12, FontStyle.Regular);
						}
					}
					else if (af._field is PdfPushButton)
					{
						//set default font for push button.
						tmpFnt = af._field.Font;
						if (tmpFnt == null)
						{
							tmpFnt = af._field.Font = new Font("Helvetica", 12, FontStyle.Bold);
						}

						//add images for push button
						Image img = ((PdfPushButton)af._field).Image;
						if (img != null)
						{
							PdfPushButton pb = (PdfPushButton)af._field;

							PdfImage openImg = new PdfImage(img);
							pb._imageIndex = _doc.AddImage(openImg);
							pb._img = openImg;
						}
					}
				//add font entry to page resources
				if (tmpFnt != null)
				{
					_doc.SetFont(tmpFnt);
					af._font = _doc._fonts[_doc._currentFont];

					if (af._font._fss != null)
					{
						// The field text, plus every item of a combo or list field, is passed to
						// the font's GetBytes with the document's embed setting.
						af._font._fss.GetBytes(af._field.Text, null, _doc.EmbedTrueTypeFonts);
						if (af._field is PdfComboListBase)
						{
							//also add all item strings
							foreach (string s in ((PdfComboListBase)af._field).Items)
							{
								af._font._fss.GetBytes(s, null, _doc.EmbedTrueTypeFonts);
							}
						}
						//set the _dbcs flag to true for the font used by the field
						af._font._fss._dbcs = true;
					}
					af._font._used = true;
				}

				//set field name if empty
				if (af.Name == string.Empty)
				{
					af._field._fieldName = string.Format("Field_{0}", zcount + 1);
				}
				
				zcount++;
			}
		}
	}
}
