// Written from its caller (C1WebBrowserBase.LoadFromString; no part holds it): the URL moniker through which the
// web browser's document loads an HTML string as if from the base URL, so relative references resolve against it.
// It hands the document a stream of the string (BindToStorage) and the base URL as its display name; the other
// moniker members are not asked for by a document load and say so (E_NOTIMPL).
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace C1.Win.NormeRel.Internal.HTML
{
	[ComVisible(true)]
	internal class LoadHTMLMoniker : IMoniker
	{
		private const int E_NOTIMPL = unchecked((int)0x80004001);
		private string _html;
		private string _url;

		[DllImport("ole32.dll")]
		private static extern int CreateStreamOnHGlobal(IntPtr hGlobal, bool deleteOnRelease, out IStream stream);

		/// <summary>Sets the HTML the document reads and the URL it is read from.</summary>
		public void InitLoader(string html, string url)
		{
			_html = html;
			_url = url;
		}

		private IStream CreateStream()
		{
			byte[] bytes = System.Text.Encoding.Unicode.GetBytes(_html ?? string.Empty);
			IStream stream;
			Marshal.ThrowExceptionForHR(CreateStreamOnHGlobal(IntPtr.Zero, true, out stream));
			stream.Write(bytes, bytes.Length, IntPtr.Zero);
			stream.Seek(0, 0, IntPtr.Zero);
			return stream;
		}

		public void BindToStorage(IBindCtx pbc, IMoniker pmkToLeft, ref Guid riid, out object ppvObj)
		{
			ppvObj = CreateStream();
		}

		public void GetDisplayName(IBindCtx pbc, IMoniker pmkToLeft, out string ppszDisplayName)
		{
			ppszDisplayName = _url;
		}

		public void GetClassID(out Guid pClassID)
		{
			pClassID = Guid.Empty;
		}

		public int IsDirty()
		{
			return 1; // S_FALSE
		}

		public void Load(IStream pStm)
		{
			throw new COMException(null, E_NOTIMPL);
		}

		public void Save(IStream pStm, bool fClearDirty)
		{
			throw new COMException(null, E_NOTIMPL);
		}

		public void GetSizeMax(out long pcbSize)
		{
			pcbSize = (_html ?? string.Empty).Length * 2;
		}

		public void BindToObject(IBindCtx pbc, IMoniker pmkToLeft, ref Guid riidResult, out object ppvResult)
		{
			throw new COMException(null, E_NOTIMPL);
		}

		public void Reduce(IBindCtx pbc, int dwReduceHowFar, ref IMoniker ppmkToLeft, out IMoniker ppmkReduced)
		{
			ppmkReduced = this;
		}

		public void ComposeWith(IMoniker pmkRight, bool fOnlyIfNotGeneric, out IMoniker ppmkComposite)
		{
			throw new COMException(null, E_NOTIMPL);
		}

		public void Enum(bool fForward, out IEnumMoniker ppenumMoniker)
		{
			ppenumMoniker = null;
		}

		public int IsEqual(IMoniker pmkOtherMoniker)
		{
			return pmkOtherMoniker == this ? 0 : 1;
		}

		public void Hash(out int pdwHash)
		{
			pdwHash = (_url ?? string.Empty).GetHashCode();
		}

		public int IsRunning(IBindCtx pbc, IMoniker pmkToLeft, IMoniker pmkNewlyRunning)
		{
			return 1; // S_FALSE
		}

		public void GetTimeOfLastChange(IBindCtx pbc, IMoniker pmkToLeft, out System.Runtime.InteropServices.ComTypes.FILETIME pFileTime)
		{
			pFileTime = new System.Runtime.InteropServices.ComTypes.FILETIME();
		}

		public void Inverse(out IMoniker ppmk)
		{
			throw new COMException(null, E_NOTIMPL);
		}

		public void CommonPrefixWith(IMoniker pmkOther, out IMoniker ppmkPrefix)
		{
			throw new COMException(null, E_NOTIMPL);
		}

		public void RelativePathTo(IMoniker pmkOther, out IMoniker ppmkRelPath)
		{
			throw new COMException(null, E_NOTIMPL);
		}

		public int IsSystemMoniker(out int pdwMksys)
		{
			pdwMksys = 0;
			return 1; // S_FALSE
		}

		public void ParseDisplayName(IBindCtx pbc, IMoniker pmkToLeft, string pszDisplayName, out int pchEaten, out IMoniker ppmkOut)
		{
			throw new COMException(null, E_NOTIMPL);
		}
	}
}
