// The ITextStoreACP2 methods that 415_C1Xaml's TextStore.cs lacks (the interface's vtable holds them between the
// ones it implements): the store holds plain text only, with one attribute (the input scope) over the whole
// document. Written from the interface (textstor.h).
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace C1.Xaml
{
    public partial class TextStore
    {
        const Int32 E_NOTIMPL = unchecked((int)0x80004001);

        /// <summary>Embedded objects are refused (QueryInsertEmbedded answers false).</summary>
        public void InsertEmbedded(int flags, int start, int end, object obj, out NativeMethods.TS_TEXTCHANGE change)
        {
            throw new COMException("TextStore: Embedded objects are not supported.", TS_E_FORMAT);
        }

        /// <summary>Embedded objects are refused (QueryInsertEmbedded answers false).</summary>
        public void InsertEmbeddedAtSelection(NativeMethods.InsertAtSelectionFlags flags, object obj, out int start, out int end, out NativeMethods.TS_TEXTCHANGE change)
        {
            throw new COMException("TextStore: Embedded objects are not supported.", TS_E_FORMAT);
        }

        /// <summary>
        /// No attribute starts or ends inside the document (the input scope covers all of it): nothing is prepared
        /// for RetrieveRequestedAttrs.
        /// </summary>
        public void RequestAttrsTransitioningAtPosition(int position, int count, Guid[] filterAttributes, NativeMethods.AttributeFlags flags)
        {
            if (position < 0 || position > TextLength)
            {
                throw new COMException("TextStore: Position out of range.", TS_E_INVALIDPOS);
            }
            _preparedattributes = new ArrayList();
        }

        /// <summary>No attribute transition lies between start and halt: the search ends at halt.</summary>
        public void FindNextAttrTransition(int start, int halt, int count, Guid[] filterAttributes, NativeMethods.AttributeFlags flags, out int acpNext, out bool found, out int foundOffset)
        {
            if (start < 0 || start > TextLength)
            {
                throw new COMException("TextStore: Position out of range.", TS_E_INVALIDPOS);
            }
            acpNext = halt < 0 || halt > TextLength ? TextLength : halt;
            found = false;
            foundOffset = 0;
        }

        /// <summary>Positions from screen points are not supported.</summary>
        public void GetACPFromPoint(int viewCookie, IntPtr point, int flags, out int offset)
        {
            throw new COMException("TextStore: GetACPFromPoint is not implemented.", E_NOTIMPL);
        }
    }
}
