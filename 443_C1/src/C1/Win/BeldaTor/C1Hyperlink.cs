using System;
using C1.Win.BeldaTor.Serialization;
#if (UseImports)
using C1.Win.ImportServices;
#endif
using PNTR = System.IntPtr;

namespace C1.Win.BeldaTor
{
	public class C1Hyperlink
	{
		internal const C1HyperlinkStateEnum c_DefState = C1HyperlinkStateEnum.Normal;

		private string _statusText;
		private C1LinkTargetBase _linkTarget;
		private object _tag;
		private C1HyperlinkStateEnum _state;

		// constructors

		public C1Hyperlink()
		{
		}

		public C1Hyperlink(C1LinkTargetBase linkTarget)
		{
			_linkTarget = linkTarget;
		}

		public C1Hyperlink(C1LinkTargetBase linkTarget, string statusText)
		{
			_linkTarget = linkTarget;
			_statusText = statusText;
		}

		public C1Hyperlink(C1LinkTargetBase linkTarget, string statusText, object tag)
		{
			_linkTarget = linkTarget;
			_statusText = statusText;
			_tag = tag;
		}

		// methods

		public void AssignFrom(C1Hyperlink source)
		{
			_statusText = source._statusText;
			_linkTarget = source._linkTarget;
			_tag = source._tag;
			_state = source._state;
		}

		public C1Hyperlink Clone()
		{
			C1Hyperlink result = new C1Hyperlink();
			result.AssignFrom(this);
			return result;
		}

		// properties

		public string StatusText { get { return _statusText; } set { _statusText = value; } }
		public C1LinkTargetBase LinkTarget { get { return _linkTarget; } set { _linkTarget = value; } }
		public object Tag { get { return _tag; } set { _tag = value; } }
		internal C1HyperlinkStateEnum State { get { return _state; } set { _state = value; } }
	}
}
