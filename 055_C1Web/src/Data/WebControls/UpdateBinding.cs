/*
 * Abstract pair mapping a control property, written as "ControlID.Property", to a data field, plus
 * an abstract collection of such pairs. Both take part in ASP.NET view state through
 * IStateManager: a binding saves its two strings as an array, and the collection saves one entry
 * per binding by position. Derived collections decide how bindings are created and copied.
 */
namespace C1.Web.Data.WebControls {
	using System;
	using System.Collections;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// The tracking flag is only reported; SaveViewState returns both strings whether or not
	/// tracking is on.
	/// </summary>
	public abstract class UpdateBinding : IStateManager {
		private bool _tracking;

		private string _controlProperty = "";
		private string _updateField = "";

		public UpdateBinding() {
		}

		public UpdateBinding(string controlProperty, string updateField) {
			_controlProperty = controlProperty;
			_updateField = updateField;
		}

		/// <summary>
		/// Copy constructor for derived types; it copies only the two strings.
		/// </summary>
		internal UpdateBinding(UpdateBinding other) {
			_controlProperty = other._controlProperty;
			_updateField = other._updateField;
		}

		#region IStateManager 成员

		object IStateManager.SaveViewState() {
			object[] state = new object[2];
			state[0] = this._controlProperty;
			state[1] = this._updateField;
			return state;
		}

		void IStateManager.LoadViewState(object savedState) {
			object[] state = savedState as object[];
			if (state == null) {
				return;
			}

			// Missing or non-string entries leave the current value as it is, so a short or
			// malformed array is accepted.
			if (state.Length > 0 && state[0] is string) {
				_controlProperty = (string) state[0];
			}

			if (state.Length > 1 && state[1] is string) {
				_updateField = (string) state[1];
			}
		}

		void IStateManager.TrackViewState() {
			_tracking = true;
		}

		bool IStateManager.IsTrackingViewState {
			get {
				return _tracking;
			}
		}

		#endregion IStateManager 成员

		public override string ToString() {
			// For UpdateField "Name" and ControlProperty "lblName.Text" this gives "Name <-
			// lblName.Text", the text the editor list shows.
			return _updateField + " <- " + _controlProperty;
		}

		public string ControlProperty {
			get {
				return _controlProperty;
			}
			set {
				_controlProperty = value;
			}
		}

		public string UpdateField {
			get {
				return _updateField;
			}
			set {
				_updateField = value;
			}
		}

	}

	/// <summary>
	/// The internal constructor means only this assembly can derive from it; derived types supply
	/// NewBinding and CopyFrom, which the editor uses to create and copy concrete collections.
	/// </summary>
	public abstract class UpdateBindingCollection : CollectionBase, IStateManager {
		private bool _tracking;

		#region 虚拟函数

		protected internal abstract void CopyFrom(UpdateBindingCollection other);
		protected internal abstract UpdateBinding NewBinding();

		#endregion 虚拟函数

		internal UpdateBindingCollection() {
		}

		public void Add(UpdateBinding binding) {
			List.Add(binding);
		}

		public void Insert(int index, UpdateBinding binding) {
			List.Insert(index, binding);
		}

		public int IndexOf(UpdateBinding binding) {
			return List.IndexOf(binding);
		}

		#region IStateManager 成员

		void IStateManager.LoadViewState(object savedState) {
			if (savedState == null) {
				return;
			}

			// The saved state must be an object array; any other type makes this cast throw.
			object[] state = (object[])savedState;

			// State is applied only when the item count matches, and entries are matched to items
			// by position.
			if (state.Length != List.Count) {
				return;
			}

			for (int i = 0; i < state.Length; i++) {
				if (state[i] != null) {
					((IStateManager) List[i]).LoadViewState(state[i]);
				}
			}
		}

		object IStateManager.SaveViewState() {
			bool hasState = false;
			int count = Count;
			object[] states = new object[count];
			for (int i = 0; i < count; i++) {
				states[i] = ((IStateManager)List[i]).SaveViewState();
				if (states[i] != null) {
					hasState = true;
				}
			}
			// Returns null when no item yields state, including when the collection is empty.
			if (!hasState) {
				return null;
			}

			return states;
		}

		void IStateManager.TrackViewState() {
			_tracking = true;
			// Only the items present now are told to track; Add does not do this for items added
			// later.
			for (int i = 0; i < Count; i++) {
				((IStateManager)List[i]).TrackViewState();
			}
		}

		bool IStateManager.IsTrackingViewState {
			get {
				return _tracking;
			}
		}

		#endregion IStateManager 成员
	}
}
