/*
 * Holds a document's form fields and turns them into the PDF AcroForm. Resolve prepares each
 * field: it sets the field's page index, chooses or defaults a font, and registers the characters
 * that font must cover. It also adds push-button and signature images to the document and names
 * any unnamed field. Write outputs each field, collecting radio buttons by name so that each group
 * is written together, and then writes the AcroForm dictionary that lists the fields by object
 * reference. PdfAnnotation keeps the rectangle, page and object id of an annotation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;

namespace C1.TorveRex
{
	class PdfAcrofieldCollection : ArrayList
	{
		internal TorveRexDocumentBase _doc;

		internal PdfAcrofieldCollection(TorveRexDocumentBase doc)
		{
			_doc = doc;
		}

		new public PdfAcrofield this[int index]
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
		/// Returns the first field whose Name equals the argument, or null if none matches. A null
		/// Name throws here, while IndexOf(string) skips it.
		/// </summary>
		public PdfAcrofield this[string name]
		{
			get
			{
				foreach (PdfAcrofield af in this)
				{
					if (af.Name.Equals(name))
						return af;
				}

				return null;
			}
		}

		/// <summary>
		/// When given a field object, finds the acrofield that wraps it by comparing _field. Any
		/// other value falls back to ArrayList's own search.
		/// </summary>
		public override int IndexOf(object value)
		{
			PdfFieldBase f1 = value as PdfFieldBase;
			if (f1 != null)
			{
				for (int i = 0; i < this.Count; i++)
				{
					PdfFieldBase f2 = this[i]._field;
					if (f2 != null && f2.Equals(f1))
						return i;
				}
			}

			return base.IndexOf(value);
		}

		public int IndexOf(string fieldName)
		{
			for (int i = 0; i < this.Count; i++)
			{
				string s = this[i].Name;
				if (s != null && s.Equals(fieldName))
					return i;
			}

			return -1;
		}

		internal int _zadbObjID;
		internal int _objID;

		/// <summary>
		/// The Fields array built below reads _objID and _parentID, so the fields are written
		/// first. Other fields are written at once, while radio buttons are held back to be written
		/// as groups.
		/// </summary>
		internal void Write()
		{
			if (this.Count == 0)
				return;

			// Keyed by field name, so buttons that share a name form one group. For example, three
			// buttons named "Size" become one group of three, and groups are written in sorted key
			// order.
			SortedList radiogroups = null;
			foreach (PdfAcrofield af in this)
			{
				if (af._field is PdfRadioButton)
				{
					if (radiogroups == null)
						radiogroups = new SortedList();
					ArrayList group;
					if (radiogroups.ContainsKey(af.Name))
						group = (ArrayList)radiogroups[af.Name];
					else
					{
						group = new ArrayList();
						radiogroups.Add(af.Name, group);
					}
					group.Add(af);
				}
				else
					af.Write(_doc, null);
			}

			if (radiogroups != null)
			{
				foreach (string key in radiogroups.Keys)
				{
					ArrayList group = (ArrayList)radiogroups[key];
					PdfRadioButton[] fields = new PdfRadioButton[group.Count];
					for (int i = 0; i < group.Count; i++)
					{
						// Each button gets a back reference to its acrofield. Every member of a
						// group of two or more receives the whole array, while a lone button
						// receives null.
						fields[i] = ((PdfAcrofield)group[i])._field as PdfRadioButton;
						fields[i]._af = group[i] as PdfAcrofield;
					}

					for (int i = 0; i < group.Count; i++)
						((PdfAcrofield)group[i]).Write(_doc, group.Count > 1 ? fields : null);
				}
			}

			_objID = _doc.BeginObj("Acroform");
			_doc.BeginDict();
			{
				bool ds = false;
				ArrayList zadbReferences = new ArrayList();
				StringBuilder sb = new StringBuilder();
				foreach (PdfAcrofield af in this)
				{
					if (af._field is PdfSignature && ((PdfSignature)af._field).Certificate != null)
						ds = true;

					int objID = af._objID;
					// Fields that share a parent add only the parent's reference, and only once. A
					// three-button radio group therefore adds one entry.
					if (af._parentID != -1)
					{
						if (zadbReferences.Contains(af._parentID))
							continue;
						zadbReferences.Add(af._parentID);

						objID = af._parentID;
					}

					if (sb.Length > 0)
						sb.Append(" ");
					sb.AppendFormat(_doc.FmtReference(objID));
				}
				_doc.AddDictEntry("Fields", "[" + sb.ToString() + "]");
				// Set only when some signature field carries a certificate.
				if (ds)
					_doc.AddDictEntry("SigFlags", "3");
			}
			_doc.EndDict();
			_doc.EndObj();
		}

		internal void Resolve()
		{
			int fieldNo = 0, sigNo = 0;

			// Every existing font is marked closed before the fields choose their fonts below.
			foreach (PdfFont font in _doc._fonts)
				font._closed = true;

			foreach (PdfAcrofield af in this)
			{
				// resolve pages
				if (_doc.Pages.Contains(af._page))
					af._pageIndex = _doc.Pages.IndexOf(af._page);
				else
					af._pageIndex = -1;

				// resolve fonts
				Font font = null;
				// Text fields default to Helvetica 12 and push buttons to Helvetica 12 bold. A
				// signature gets the default font only when it has text.
				if (af._field is PdfTextFieldBase)
				{
					font = af._field.Font;
					if (font == null)
						font = af._field.Font = new Font("Helvetica", 12f, FontStyle.Regular);
				}
				else if (af._field is PdfPushButton)
				{
					font = af._field.Font;
					if (font == null)
						font = af._field.Font = new Font("Helvetica", 12f, FontStyle.Bold);

					// resolve images (bug 50490)
					Image img = ((PdfPushButton)af._field).Image;
					if (img != null)
					{
						PdfPushButton pb = (PdfPushButton)af._field;
						if (pb._img == null)
						{
							PdfImage pimg = new PdfImage(img);
							pb._imageIndex = _doc.AddImage(pimg);
							pb._img = pimg;
						}
					}
				}
				else if (af._field is PdfSignature)
				{
					font = af._field.Font;
					if (font == null && !string.IsNullOrEmpty(af._field.Text))
						font = af._field.Font = new Font("Helvetica", 12f, FontStyle.Regular);

					// resolve images (bug 47822)
					Image img = ((PdfSignature)af._field).Image;
					if (img != null)
					{
						PdfSignature sig = (PdfSignature)af._field;
						// The image is created again when it was never made or is no longer in the
						// document's image list.
						if (sig._img == null || _doc._images.IndexOf(sig._img) == -1)
						{
							PdfImage pimg = new PdfImage(img);
							sig._imageIndex = _doc.AddImage(pimg);
							sig._img = pimg;
						}
					}
				}

				if (font != null)
				{
					// The text given to SetOneFont is the field text, plus "*" for a text box and
					// every item of a combo or list box. This makes the chosen font cover
					// characters that can be shown later.
					StringBuilder sb = new StringBuilder(af._field.Text);
					if (af._field is PdfTextBox)
						sb.Append("*");
					if (af._field is PdfComboListBase)
					{
						foreach (string s in ((PdfComboListBase)af._field).Items)
							sb.Append(s);
					}

					string text = sb.ToString();
					_doc.SetOneFont(font, text);
					af._font = _doc._fonts[_doc._currentFont];

					if (af._font._fss != null && !string.IsNullOrEmpty(text))
					{
						af._font.GetBytes(text, _doc.EmbedTrueTypeFonts, false);
						af._font._dbcs = true;
					}
					af._font._used = true;
				}

				// make sure each field has a name (bug 17824)
				if (af.Name == string.Empty)
				{
					if (af._field is PdfSignature)
						af._field._fieldName = string.Format("Signature{0}", sigNo + 1);
					else
						af._field._fieldName = string.Format("Field{0}", fieldNo + 1);
				}
				
				if (af._field is PdfSignature)
					sigNo++;
				else
					fieldNo++;
			}
		}
	}

	/// <summary>
	/// The private parameterless constructor leaves only the page-and-rectangle constructor, which
	/// starts _pageIndex at -1.
	/// </summary>
	abstract class PdfAnnotation
	{
		// internal data

		internal int _objID;
		internal RectangleF _rc;
		internal PdfPage _page;
		internal int _pageIndex;

		// not allowed to create instances of this class directly
		private PdfAnnotation() { }

		// basic annotation constructor sets rectangle and page
		internal PdfAnnotation(PdfPage page, RectangleF rc)
		{
			_page = page;
			_pageIndex = -1;
			_rc = rc;
		}
	}
}
