/*
 * Enumerates an InternalView by position, reading Count on every MoveNext, so rows added or
 * removed meanwhile move the end; Current indexes the view directly.
 */
using System.Collections;

namespace C1.Data
{
	class InternalViewEnumerator : IEnumerator
	{
		private InternalView internalView;
		private int indexView = -1;
		
		internal InternalViewEnumerator(InternalView internalView)
		{
			this.internalView = internalView;
			this.indexView = -1;
		}

		public bool MoveNext()
		{
			bool ret = ++indexView < internalView.Count;
			return (ret);
		}
		
		public void Reset()
		{
			indexView = -1;
		}
		
        object IEnumerator.Current 
        {
			get {return internalView[indexView];}
		}	
	}
}
