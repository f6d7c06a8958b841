/*
 * Keeps a record as its code and raw bytes, built either from a given buffer, marked Internal, or
 * from a reader's current record, each with its own ShapeCollection.
 */
using System;

namespace C1.ZenraFen
{
    class OpaqueRecord
    {
        public readonly BiffCode Code;
		public readonly byte[] Buffer;
        public readonly bool Internal;          // record created internally by ZenraFen
        public readonly ShapeCollection Shapes;

		/// <summary>
		/// The array is stored as given, not copied, so later changes by the caller show up in
		/// Buffer.
		/// </summary>
		internal OpaqueRecord(BiffCode code, byte[] buffer)
		{
			Internal = true;
			Code = code;
            Buffer = buffer;
            Shapes = new ShapeCollection(null);
		}

        public OpaqueRecord(BiffReader br)
        {
            Internal = false;
            Code = br.Code;
            Buffer = br.CopyBuffer();
            Shapes = new ShapeCollection(null);
        }
    }
}
