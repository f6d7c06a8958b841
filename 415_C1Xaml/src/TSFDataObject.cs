/*
 * Exposes one Unicode text string to native callers through the COM IDataObject interface, as a
 * block of global memory. The constructor fixes the single format the object answers for, SetText
 * stores the string, and GetData or GetDataHere copy the current string into a new unmanaged block
 * each time they are asked. The object keeps the pointer to the latest block in _hGlobal, frees it
 * when a newer copy replaces it, and frees the last one in the finalizer. QueryGetData lets a
 * caller check a format request before asking for the data.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace C1.Xaml
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class TSFDataObject : IDataObject
    {
        private const int CF_UNICODETEXT = 13;

        /// <summary>
        /// HRESULT codes in the OLE data-transfer range; the methods below throw or return
        /// DV_E_TYMED, DV_E_CLIPFORMAT and DV_E_DVASPECT from this set.
        /// </summary>
        private const int DV_E_FORMATETC = unchecked((int)0x80040064);
        private const int DV_E_DVTARGETDEVICE = unchecked((int)0x80040065);
        private const int DV_E_STGMEDIUM = unchecked((int)0x80040066);
        private const int DV_E_STATDATA = unchecked((int)0x80040067);
        private const int DV_E_LINDEX = unchecked((int)0x80040068);
        private const int DV_E_TYMED = unchecked((int)0x80040069);
        private const int DV_E_CLIPFORMAT = unchecked((int)0x8004006A);
        private const int DV_E_DVASPECT = unchecked((int)0x8004006B);
        private const int DV_E_DVTARGETDEVICE_SIZE = unchecked((int)0x8004006C);
        private const int DV_E_NOIVIEWOBJECT = unchecked((int)0x8004006D);

        /// <summary>
        /// Template that incoming FORMATETC requests are compared against; set once in the
        /// constructor and never changed.
        /// </summary>
        System.Runtime.InteropServices.ComTypes.FORMATETC _formatEtc;
        string _text;
        /// <summary>
        /// Unmanaged copy of _text most recently handed out, or zero before the first request;
        /// owned by this object.
        /// </summary>
        IntPtr _hGlobal;

        public TSFDataObject()
        {
            _formatEtc = new System.Runtime.InteropServices.ComTypes.FORMATETC();
            _formatEtc.cfFormat = CF_UNICODETEXT;
            _formatEtc.dwAspect = System.Runtime.InteropServices.ComTypes.DVASPECT.DVASPECT_CONTENT;
            _formatEtc.ptd = IntPtr.Zero;
            _formatEtc.tymed = System.Runtime.InteropServices.ComTypes.TYMED.TYMED_HGLOBAL;
            // -1 asks for all of the data rather than one piece of it.
            _formatEtc.lindex = -1;
            _text = string.Empty;
            _hGlobal = IntPtr.Zero;
        }

        /// <summary>
        /// Runs on the garbage collector's thread and releases the last block that GetDataHere
        /// allocated, so a caller holding that pointer must be done with it before this object is
        /// collected.
        /// </summary>
        ~TSFDataObject()
        {
            SetText(string.Empty);
            if (_hGlobal != IntPtr.Zero)
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(_hGlobal);
                _hGlobal = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Only replaces the managed string; a block already handed out keeps the old text until
        /// the next GetData or GetDataHere call.
        /// </summary>
        public void SetText(string p)
        {
            _text = p;
        }

        #region IDataObject
        /// <summary>
        /// Accepts any request whose clipboard format matches and forces the medium to HGLOBAL
        /// before GetDataHere fills it.
        /// </summary>
        public void GetData(ref System.Runtime.InteropServices.ComTypes.FORMATETC format, out System.Runtime.InteropServices.ComTypes.STGMEDIUM medium)
        {
            if (format.cfFormat == _formatEtc.cfFormat)
            {
                medium = new System.Runtime.InteropServices.ComTypes.STGMEDIUM();
                // Setting pUnkForRelease to this object, which keeps the pointer in
                // _hGlobal, means the block's lifetime stays with this object.
                medium.pUnkForRelease = this;
                medium.tymed = System.Runtime.InteropServices.ComTypes.TYMED.TYMED_HGLOBAL;
                GetDataHere(ref format, ref medium);
            }
            else throw new System.Runtime.InteropServices.COMException("TSFDataObject: Not supported Format.", unchecked((int)0x80070057)); // E_INVALIDARG
        }

        public void GetDataHere(ref System.Runtime.InteropServices.ComTypes.FORMATETC format, ref System.Runtime.InteropServices.ComTypes.STGMEDIUM medium)
        {
            if (format.cfFormat == _formatEtc.cfFormat)
            {
                // A mask test, so a request for HGLOBAL combined with ISTREAM still passes here
                // and gets an HGLOBAL.
                if ((format.tymed & System.Runtime.InteropServices.ComTypes.TYMED.TYMED_HGLOBAL) == System.Runtime.InteropServices.ComTypes.TYMED.TYMED_HGLOBAL)
                {
                    if (_hGlobal != IntPtr.Zero)
                    {
                        System.Runtime.InteropServices.Marshal.FreeHGlobal(_hGlobal);
                    }
                    // Allocates UTF-16 text plus a terminating null, so "abc" takes 8 bytes; the
                    // new pointer replaces the freed one in _hGlobal.
                    medium.unionmember = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(_text);
                    _hGlobal = medium.unionmember;
                }
                else throw new System.Runtime.InteropServices.COMException("TSFDataObject: Invalid TYMED.", unchecked(DV_E_TYMED));
            }
            else throw new System.Runtime.InteropServices.COMException("TSFDataObject: Invalid Clip Format.", unchecked(DV_E_CLIPFORMAT));
        }

        public int QueryGetData(ref System.Runtime.InteropServices.ComTypes.FORMATETC format)
        {
            if (format.dwAspect != System.Runtime.InteropServices.ComTypes.DVASPECT.DVASPECT_CONTENT)
                return unchecked(DV_E_DVASPECT);

            bool retVal = false;

            if(format.cfFormat == _formatEtc.cfFormat)
            {
                // Every requested medium must be offered: a request for HGLOBAL combined with
                // ISTREAM masks to HGLOBAL alone, which differs from the request and yields
                // DV_E_TYMED. When the clipboard format differs, retVal stays false and the same
                // code is returned.
                retVal = (_formatEtc.tymed & format.tymed) == format.tymed;
            }
            if (retVal)
                return 0; // S_OK
            else
                return unchecked(DV_E_TYMED);
        }

        public int GetCanonicalFormatEtc(ref System.Runtime.InteropServices.ComTypes.FORMATETC formatIn, out System.Runtime.InteropServices.ComTypes.FORMATETC formatOut)
        {
            // The output is a zeroed structure; the status code tells the caller to use the format
            // it passed in instead.
            formatOut = new System.Runtime.InteropServices.ComTypes.FORMATETC();
            formatOut.ptd = IntPtr.Zero;
            return 0x40130;  // DATA_S_SAMEFORMATETC
        }

        public void SetData(ref System.Runtime.InteropServices.ComTypes.FORMATETC formatIn, ref System.Runtime.InteropServices.ComTypes.STGMEDIUM medium, bool release)
        {
            throw new NotImplementedException();
        }

        public System.Runtime.InteropServices.ComTypes.IEnumFORMATETC EnumFormatEtc(System.Runtime.InteropServices.ComTypes.DATADIR direction)
        {
            throw new NotImplementedException();
        }

        public int DAdvise(ref System.Runtime.InteropServices.ComTypes.FORMATETC pFormatetc, System.Runtime.InteropServices.ComTypes.ADVF advf, System.Runtime.InteropServices.ComTypes.IAdviseSink adviseSink, out int connection)
        {
            throw new NotImplementedException();
        }

        public void DUnadvise(int connection)
        {
            throw new NotImplementedException();
        }

        public int EnumDAdvise(out IEnumSTATDATA enumAdvise)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
