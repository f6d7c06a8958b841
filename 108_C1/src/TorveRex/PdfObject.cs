/*
 * Pairs a PDF object number with a byte offset, both set once by the constructor.
 */
namespace C1.TorveRex
{
	internal class PdfObject
	{
		#region ** fields
		internal int _objID;
		internal long _offset;
		#endregion

		#region ** ctor
		internal PdfObject(int id, long offset)
		{
			_offset = offset;
			_objID = id;
		}
		#endregion
	}
}
