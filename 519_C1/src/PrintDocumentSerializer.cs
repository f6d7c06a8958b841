/*
 * Writes a C1PrintDocument as a page count, then, for each page, a fragment count followed by each
 * fragment as an object with its type and a null allowed. Reading does not rebuild pages from the
 * counts. It reads each fragment and, when the fragment's Page is set, appends the fragment to
 * that page's fragment list. It then walks the fragment tree and appends each fragment to its
 * RenderObject's fragment list.
 */
using System;

using C1.FenleVel;
using C1.FenleVel.NativeSerialization;
using C1.Util;

#region ** PrintDocument serialization
internal class PrintDocumentSerializer : Serializer2
{
	public PrintDocumentSerializer()
	{
	}

	public static readonly PrintDocumentSerializer Instance = new PrintDocumentSerializer();

	public override void WriteValue(NativeSerializationWriter writer, object o, bool useCreateSerializerFromCache)
	{
		C1PrintDocument doc = (C1PrintDocument)o;

		writer.Write(doc.Pages.Count); // All the pages

		// Serialize all pages
		foreach (C1Page page in doc.Pages)
		{
			writer.Write(page.Fragments.Count); // All the fragments

			foreach (RenderFragment fragment in page.Fragments)
			{
				writer.WriteObject(fragment, true, true);
			}
		}
	}

	public override void ReadValue(NativeReader reader, Type objectType, int objId, ref object o)
	{
		// The document is not created here, so o must already hold the C1PrintDocument to fill.
		C1PrintDocument doc = (C1PrintDocument)o;

		int pageCount = reader.ReadInt32();
		for (int pageNumber = 0; pageNumber < pageCount; pageNumber++)
		{
			int fragCount = reader.ReadInt32();

			for (int fragNumber = 0; fragNumber < fragCount; fragNumber++)
			{
				RenderFragment fragment = (RenderFragment)reader.ReadObject(null, null, null);

				// A fragment whose Page is null is read, which keeps the stream in step, but is
				// not attached to any page or render object.
				if (fragment.Page != null)
				{
					((OwnedCollectionBase)fragment.Page.Fragments).AppendInner(fragment);
					RelinkFragmentPageRecursivelly(fragment); // Link to render objects
				}
			}
		}
	}

	/// <summary>
	/// Appends the fragment to its RenderObject's fragment collection, then does the same for every
	/// descendant, depth first.
	/// </summary>
	private void RelinkFragmentPageRecursivelly(RenderFragment fragment)
	{
		((OwnedCollectionBase)fragment.RenderObject.Fragments).AppendInner(fragment);

		if (fragment.HasChildren)
		{
			foreach (RenderFragment child in fragment.Children)
			{
				RelinkFragmentPageRecursivelly(child);
			}
		}
	}
}
#endregion ** PrintDocument serialization
