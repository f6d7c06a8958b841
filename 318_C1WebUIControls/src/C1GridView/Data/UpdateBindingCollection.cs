/*
 * Abstract list of UpdateBinding items that forwards view-state calls to each item by position.
 * Subclasses supply new bindings and copying through ICreateable.
 */
using System.Collections;
using System.Web.UI;

namespace C1.Web.UI.Controls.C1GridView.Data
{
	public abstract class UpdateBindingCollection : CollectionBase, IStateManager, ICreateable
	{
		protected abstract void CopyFrom(UpdateBindingCollection other);
		protected abstract UpdateBinding NewBinding();

		internal UpdateBindingCollection()
		{
		}

		public void Add(UpdateBinding binding)
		{
			List.Add(binding);
		}

		public void Insert(int index, UpdateBinding binding)
		{
			List.Insert(index, binding);
		}

		public int IndexOf(UpdateBinding binding)
		{
			return List.IndexOf(binding);
		}

		void IStateManager.LoadViewState(object savedState)
		{
			if (savedState == null) return;
			object[] array = (object[])savedState;
			// Saved state is ignored when its count differs from the current item count, since
			// items are matched by index; null slots are skipped.
			if (array.Length != List.Count) return;
			for (int i = 0; i < array.Length; i++)
				if (array[i] != null)
					((IStateManager)List[i]).LoadViewState(array[i]);
		}

		object IStateManager.SaveViewState()
		{
			bool hasData = false;
			int n = Count;
			object[] array = new object[n];
			for (int i = 0; i < n; i++)
			{
				array[i] = ((IStateManager)List[i]).SaveViewState();
				if (array[i] != null) hasData = true;
			}
			// Returns null when no item saved anything, so an empty collection saves nothing.
			if (!hasData) return null;
			return array;
		}

		private bool _isTrackingViewState;

		void IStateManager.TrackViewState()
		{
			_isTrackingViewState = true;
			// Every item present at this point starts tracking too.
			for (int i = 0; i < Count; i++)
				((IStateManager)List[i]).TrackViewState();
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return _isTrackingViewState; }
		}

		/// <summary>
		/// Creates one binding of the subclass's type through NewBinding.
		/// </summary>
		object ICreateable.CreateInstance()
		{
			return NewBinding();
		}

		void ICreateable.CopyFrom(object other)
		{
			this.CopyFrom((UpdateBindingCollection)other);
		}
	}
}
