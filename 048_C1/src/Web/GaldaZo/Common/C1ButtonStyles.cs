// Written from their callers (C1WebInputDesignerAutoFormat, C1WebInputDesignerAutoFormatSchemes and C1WebInputBase):
// no part holds the styles of the editors' spin buttons and custom button. Each holds one C1ButtonStyle for each
// state of its buttons (normal, hover, pressed), kept in the view state of its owner (the control or an autoformat).
using System.ComponentModel;
using System.Web.UI;

namespace C1.Web.GaldaZo.Common
{
	/// <summary>
	/// Button styles for each state of a set of buttons, with their view state.
	/// </summary>
	public abstract class C1ButtonStateStyles : IStateManager
	{
		private readonly C1ButtonStyle[] _styles;
		private bool _isTrackingViewState;

		protected C1ButtonStateStyles(object owner, int count)
		{
			_styles = new C1ButtonStyle[count];
			for (int i = 0; i < count; i++)
				_styles[i] = new C1ButtonStyle(owner);
		}

		protected C1ButtonStyle this[int index]
		{
			get { return _styles[index]; }
		}

		/// <summary>
		/// Copies every state's style from another set of the same kind.
		/// </summary>
		internal void ApplyStyle(C1ButtonStateStyles styles)
		{
			for (int i = 0; i < _styles.Length; i++)
				_styles[i].ApplyStyle(styles._styles[i]);
		}

		public override string ToString()
		{
			foreach (C1ButtonStyle style in _styles)
				if (!style.IsAllPropertiesHasDefaultValues())
					return "has data";
			return "";
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return _isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			_isTrackingViewState = true;
			foreach (IStateManager style in _styles)
				style.TrackViewState();
		}

		object IStateManager.SaveViewState()
		{
			object[] states = new object[_styles.Length];
			for (int i = 0; i < _styles.Length; i++)
				states[i] = ((IStateManager)_styles[i]).SaveViewState();
			return states;
		}

		void IStateManager.LoadViewState(object state)
		{
			object[] states = state as object[];
			if (states == null)
				return;
			for (int i = 0; i < _styles.Length && i < states.Length; i++)
				((IStateManager)_styles[i]).LoadViewState(states[i]);
		}
	}

	/// <summary>
	/// Styles of the up and down (spin) buttons of an input editor.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class C1SpinButtonsStyle : C1ButtonStateStyles
	{
		public C1SpinButtonsStyle(object owner) : base(owner, 6)
		{
		}

		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public C1ButtonStyle ButtonStyleUp { get { return this[0]; } }

		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public C1ButtonStyle ButtonStyleUpHover { get { return this[1]; } }

		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public C1ButtonStyle ButtonStyleUpPressed { get { return this[2]; } }

		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public C1ButtonStyle ButtonStyleDown { get { return this[3]; } }

		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public C1ButtonStyle ButtonStyleDownHover { get { return this[4]; } }

		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public C1ButtonStyle ButtonStyleDownPressed { get { return this[5]; } }
	}

	/// <summary>
	/// Styles of the custom button of an input editor.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class C1CustomButtonStyle : C1ButtonStateStyles
	{
		public C1CustomButtonStyle(object owner) : base(owner, 3)
		{
		}

		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public C1ButtonStyle ButtonStyle { get { return this[0]; } }

		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public C1ButtonStyle ButtonStyleHover { get { return this[1]; } }

		[NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty)]
		public C1ButtonStyle ButtonStylePressed { get { return this[2]; } }
	}
}
