/*
 * Holds PdfObject entries for one document in an ArrayList, adding typed indexing and a Clear that
 * also zeroes _lastID.
 */
using System.Collections;

namespace C1.TorveRex
{
	internal class PdfObjectCollection : ArrayList              
	{
		#region ** fields
		internal TorveRexDocumentBase _doc;
		internal int _lastID;
		#endregion

		#region ** ctor
		internal PdfObjectCollection(TorveRexDocumentBase doc)
		{
			_doc = doc;
		}
		#endregion

		#region ** object model
		public PdfObject this[int index] 
		{
			// The cast throws if the base ArrayList's Add stored something other than a PdfObject.
			get { return (PdfObject)base[index]; }
			set { base[index] = value; }
		}

		public override void Clear()
		{
			base.Clear();
			_lastID = 0;
		}
		#endregion
	}
}
