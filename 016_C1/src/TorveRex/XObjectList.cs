/*
 * Holds a PDF writer's image XObjects in order and writes them as the /XObject resource
 * dictionary.
 */
using System.Collections;

namespace C1.TorveRex
{
	// collection of xobjects
	internal class XObjectList : ArrayList
	{
		internal PdfWriter _doc;
		internal XObjectList( PdfWriter doc )
		{
			_doc = doc;
		}

		[System.Runtime.CompilerServices.IndexerName("xobject")]
		public PdfXObject this[int index]
		{
			get{ return (PdfXObject)base[index]; }
			set{ base[index] = value; }
		}

		// draw the XObject dictionary
		internal void WriteXObjects()
		{
			// An empty list writes nothing at all.
			if( Count > 0 )
			{
				_doc.Write("/XObject <<");
				foreach( PdfXObject xo in this )
					_doc.Write(" /I{0} {1} 0 R", IndexOf(xo), xo._objectId );
				_doc.Write(" >>\r\n");
			}
		}
	}
}
