using System;
using C1.Win.BeldaTor.Serialization;
#if (UseImports)
using C1.Win.ImportServices;
#endif
using PNTR = System.IntPtr;

namespace C1.Win.BeldaTor
{
	public class C1LinkTargetPage : C1LinkTargetBase
	{
		private BeldaTorAction _documentAction;
		private int _pageIndex;
		private C1.Win.Interop.Rect _pageBounds;

		internal C1LinkTargetPage()
		{
		}

		public C1LinkTargetPage(BeldaTorAction documentAction, int pageIndex, C1.Win.Interop.Rect pageBounds)
		{
			_documentAction = documentAction;
			_pageIndex = pageIndex;
			_pageBounds = pageBounds;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		public override bool Equals(object obj)
		{
			C1LinkTargetPage other = obj as C1LinkTargetPage;
			return other != null && base.Equals(other)
				&& _pageIndex == other._pageIndex && _pageBounds == other._pageBounds;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode() ^ _pageIndex ^ _pageBounds.GetHashCode();
		}

		// properties

		public override BeldaTorAction DocumentAction { get { return _documentAction; } }
		public int PageIndex { get { return _pageIndex; } }
		public C1.Win.Interop.Rect PageBounds { get { return _pageBounds; } }

		// serialization

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : PropsTable<C1LinkTargetPage>
		{
			private const string c_DocumentAction = "DA";
			private const string c_PageIndex = "P";
			private const string c_PageBounds = "B";

			public PropsTable()
			{
				RegisterProp(c_DocumentAction,
					delegate(C1WriterBase w, C1LinkTargetPage o)
					{
						if (o._documentAction != null)
							w.WriteObject(c_DocumentAction, o._documentAction, false, true);
					},
					delegate(C1ReaderBase r, C1LinkTargetPage o) { o._documentAction = (BeldaTorAction)r.ReadObject(null, null); });
				
				RegisterProp(c_PageIndex,
					delegate(C1WriterBase w, C1LinkTargetPage o) { w.WriteInt(c_PageIndex, o._pageIndex); },
					delegate(C1ReaderBase r, C1LinkTargetPage o) { o._pageIndex = r.ReadInt(); });
				
				RegisterProp(c_PageBounds,
					delegate(C1WriterBase w, C1LinkTargetPage o) { w.WriteRect(c_PageBounds, o._pageBounds); },
					delegate(C1ReaderBase r, C1LinkTargetPage o) { o._pageBounds = r.ReadRect(); });
			}
		}
	}
}
