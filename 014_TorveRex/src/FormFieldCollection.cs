/*
 * Holds the form field widgets of one TorveRex document and looks them up by name or by field.
 * PrepareFields resolves each widget's page index, gives fields default fonts and names, and
 * registers button and signature images with the document. FinalizeFields writes every widget,
 * with radio buttons grouped by name, then writes the Acroform object listing the top-level field
 * references.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using C1.TorveRex;

internal class FormFieldCollection : List<FieldWidget>
{

#region ** fields
	internal TorveRexDocumentBase Document;
	internal int ObjectIndex;
	/// <summary>
	/// Object id returned by _StartObject when FinalizeFields writes the Acroform object; left
	/// unchanged when the collection is empty.
	/// </summary>
	internal int AcroformObjectId;
#endregion

#region ** ctor
	internal FormFieldCollection(TorveRexDocumentBase doc)
	{
		Document = doc;
	}
#endregion

#region ** object model
	/// <summary>
	/// Linear scan that returns the first widget whose FieldName equals name, or null when none
	/// matches.
	/// </summary>
	[System.Runtime.CompilerServices.IndexerName("d")]
	public FieldWidget this[string name]
	{
		get
		{
			foreach (FieldWidget field in this)
			{
				if (field.FieldName.Equals(name))
				{
					return field;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Gets index of the specified field in <see cref="FormFieldCollection"/>.
	/// </summary>
	/// <param name="field">PdfFieldBase object.</param>
	/// <returns>Index of the specified PDF field in the collection. -1 if not found. </returns>
	public int IndexOfField(PdfFieldBase field)
	{
		if (field != null)
		{
			for (int i = 0; i < this.Count; i++)
			{
				PdfFieldBase b = this[i].FormField;
				if (b != null && b.Equals(field))
				{
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Widgets with a null FieldName are skipped; the first match wins, and -1 means no match.
	/// </summary>
	public int IndexOfName(string name)
	{
		for (int i = 0; i < this.Count; i++)
		{
			string n = this[i].FieldName;
			if (n != null && n.Equals(name))
			{
				return i;
			}
		}
		return -1;
	}
#endregion

#region ** private helpers
	internal void FinalizeFields()
	{
		// An empty collection writes neither widgets nor an Acroform object.
		if (this.Count == 0)
			return;

		// Radio buttons are held back and grouped by FieldName, and the groups are written in key
		// sort order. All other fields are written immediately, in collection order.
		SortedList<string, List<FieldWidget>> sl = new SortedList<string, List<FieldWidget>>();
		foreach (FieldWidget field in this)
		{
			if (field.FormField is PdfRadioButton)
			{
				List<FieldWidget> lax;
				if (sl.ContainsKey(field.FieldName))
				{
					lax = sl[field.FieldName];
				}
				else
				{
					lax = new List<FieldWidget>();
					sl.Add(field.FieldName, lax);
				}

				lax.Add(field);
				continue;
			}

			field.WriteWidget(Document, null);
		}

		foreach (string name in sl.Keys)
		{
			List<FieldWidget> lax = sl[name];
			// Every radio in a group gets its Widget set before any member is written. For
			// example, three radios named "Color" each receive the same three-element array, while
			// a lone radio receives null.
			PdfRadioButton[] rbs = new PdfRadioButton[lax.Count];
			for (int i = 0; i < lax.Count; i++)
			{
				rbs[i] = lax[i].FormField as PdfRadioButton;
				rbs[i].Widget = lax[i];
			}

			for (int i = 0; i < lax.Count; i++)
			{
				lax[i].WriteWidget(Document, lax.Count > 1 ? rbs : null);
			}
		}

		// The Acroform object is started only after all WriteWidget calls, so the _objectRef and
		// ParentRef values read below are the ones left by writing.
		AcroformObjectId = Document._StartObject("Acroform");
		Document._StartDictionary();
		bool hasSignatures = false;

		// Keeps the parent references already listed, so widgets sharing a parent add a single
		// entry. For example, two widgets with ParentRef 12 list 12 once, and the second is
		// skipped.
		List<int> wl = new List<int>(this.Count);
		StringBuilder sb = new StringBuilder();
		foreach (FieldWidget field in this)
		{
			if (field.FormField is PdfSignature && ((PdfSignature)field.FormField).Certificate != null)
			{
				hasSignatures = true;
			}

			int fr = field._objectRef;
			if (field.ParentRef != -1)
			{
				if (wl.Contains(field.ParentRef))
					continue;
				wl.Add(field.ParentRef);
				fr = field.ParentRef;
			}

			if (sb.Length > 0)
				sb.Append(" ");
			sb.AppendFormat(Document._GetIndirectReference(fr).ToString());
		}
		Document._AddKeyValue("Fields", "[" + sb.ToString() + "]");

		// SigFlags 3 sets the PDF SignaturesExist and AppendOnly bits. It is written only when
		// some signature field carries a Certificate.
		if (hasSignatures)
		{
			Document._AddKeyValue("SigFlags", "3");
		}

		Document._EndDictionary();

		Document._EndObject();
	}

	internal void PrepareFields()
	{
		int nf = 0, ns = 0;

		foreach (FontResource i in Document._pageFormat)
		{
			i._resetFlag = true;
		}

		foreach (FieldWidget i in this)
		{
			// A widget whose page is not in Document.Pages gets page index -1.
			if (Document.Pages.Contains(i._page))
			{
				i._pageIndex = Document.Pages.IndexOf(i._page);
			}
			else
			{
				i._pageIndex = -1;
			}

			System.Drawing.Font f = null;
			// Text fields and push buttons without a font get Helvetica 12, bold for buttons,
			// stored back on the field. A signature gets a font only when it has text; otherwise
			// it skips the font block.
			if (i.FormField is PdfTextFieldBase)
			{
				f = i.FormField.Font;
				if (f == null)
				{
					f = i.FormField.Font = new System.Drawing.Font("Helvetica", 12);
				}
			}
			else if (i.FormField is PdfPushButton)
			{
				f = i.FormField.Font;
				if (f == null)
					f = i.FormField.Font = new System.Drawing.Font("Helvetica", 12, FontStyle.Bold);

				Image img = ((PdfPushButton)i.FormField).Image;
				if (img != null)
				{
					PdfPushButton pb = (PdfPushButton)i.FormField;
					// A new image resource is added when none is cached or the cached one is no
					// longer in Document._images; otherwise the existing _imgRef is reused.
					if (pb._imgObj == null || Document._images.IndexOf(pb._imgObj) == -1)
					{
						ImageResource imgObj = new ImageResource(img);
						pb._imgRef = Document._AddImage(imgObj);
						pb._imgObj = imgObj;
					}
				}
			}
			else if (i.FormField is PdfSignature)
			{
				f = i.FormField.Font;
				if (f == null && !string.IsNullOrEmpty(i.FormField.Text))
					f = i.FormField.Font = new System.Drawing.Font("Helvetica", 12, FontStyle.Regular);

				Image img = ((PdfSignature)i.FormField).Image;
				if (img != null)
				{
					PdfSignature sig = (PdfSignature)i.FormField;
					if (sig._imgObj == null || Document._images.IndexOf(sig._imgObj) == -1)
					{
						ImageResource imgObj = new ImageResource(img);
						sig._imgRef = Document._AddImage(imgObj);
						sig._imgObj = imgObj;
					}
				}
			}

			if (f != null)
			{
				// Collects every character the field may show. For example, a combo with text "A"
				// and items "B" and "C" gives "ABC", and a text box adds '*'.
				StringBuilder sb = new StringBuilder(i.FormField.Text);

				if (i.FormField is PdfTextBox)
					sb.Append('*');
				if (i.FormField is PdfComboListBase)
				{
					foreach (string item in (i.FormField as PdfComboListBase).Items)
						sb.Append(item);
				}

				string str = sb.ToString();
				#region set pdf spec properties
				Document._SetPdfFormat(f, str);
				i.FontRef = Document._pageFormat[Document._currentForm];

				if (i.FontRef._reqMeasure != null && !string.IsNullOrEmpty(str))
				{
					i.FontRef._FixReqMeasures(str, Document._hdc, false);
					i.FontRef._fixed = true;
				}
				i.FontRef._textFlag = true;
				#endregion
			}

			// Counters advance for every field, named or not, with signatures and other fields
			// counted separately. For example, named "A", then an unnamed field, then an unnamed
			// signature gives "Field2" and "Signature1".
			if (i.FieldName == string.Empty)
			{
				if (i.FormField is PdfSignature)
				{
					i.FormField._name = string.Format("Signature{0}", ns + 1);
				}
				else
				{
					i.FormField._name = string.Format("Field{0}", nf + 1);
				}
			}

			if (i.FormField is PdfSignature)
				ns++;
			else
				nf++;
		}
	}
#endregion

}
