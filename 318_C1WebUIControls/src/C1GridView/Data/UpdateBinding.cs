/*
 * Pairs a control property with the data field it updates, and saves both strings in view state.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Controls.C1GridView.Data
{
	/// <summary>
	/// Represents an individual update from a control.
	/// </summary>
	public abstract class UpdateBinding : IStateManager
	{
		private string _controlProperty = "";
		private string _updateField = "";

		public UpdateBinding()
		{
		}

		public UpdateBinding(string controlProperty, string updateField)
		{
			_controlProperty = controlProperty;
			_updateField = updateField;
		}

		internal UpdateBinding(UpdateBinding other)
		{
			_controlProperty = other._controlProperty;
			_updateField = other._updateField;
		}

		object IStateManager.SaveViewState()
		{
			// State is a two-item array: control property first, update field second.
			return new object[] { _controlProperty, _updateField };
		}

		void IStateManager.LoadViewState(object state)
		{
			object[] array = state as object[];
			if (array == null) return;
			// Each value is restored only if present and a string, so a short or mixed array
			// leaves the rest as it was.
			if (array.Length > 0 && array[0] is string) _controlProperty = (string)array[0];
			if (array.Length > 1 && array[1] is string) _updateField = (string)array[1];
		}

		private bool _isTrackingViewState;

		/// <summary>
		/// Only sets the flag; saving does not depend on it.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			_isTrackingViewState = true;
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return _isTrackingViewState; }
		}

		public override string ToString()
		{
			// Example: update field Price and control property Text give "Price <- Text".
			return _updateField + " <- " + _controlProperty;
		}

		public string ControlProperty
		{
			get { return _controlProperty; }
			set { _controlProperty = value; }
		}

		public string UpdateField
		{
			get { return _updateField; }
			set { _updateField = value; }
		}
	}
}
