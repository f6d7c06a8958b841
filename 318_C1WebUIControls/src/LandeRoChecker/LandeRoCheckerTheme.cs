/*
 * Groups seven cell styles, for text, text input and button states, into one themable component
 * that saves, restores and tracks view state as a unit. Each style is created lazily by its
 * property getter and starts tracking at once if tracking has already begun. StateSimpler_GetField
 * maps an index to a style, to its backing field or to its property name. The state, reset, copy
 * and merge routines all walk the styles by that index up to StateSimpler_GetFieldsCount. Copy and
 * merge read the matching styles from another theme by property name through reflection.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Controls.LandeRoChecker
{
	using C1.Web.UI.Localization;

	/// <summary>
	/// Keeps its own StateBag next to the styles. The state array it saves puts that bag in slot 0
	/// and each style in the slot after its index.
	/// </summary>
	[ToolboxItem(false)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[PersistenceMode(PersistenceMode.InnerProperty)]
	[Themeable(true)]
	class LandeRoCheckerTheme : Component, IStateManager, IC1Style
	{
		/// <summary>
		/// Created on first use; see ViewState.
		/// </summary>
		private StateBag _ViewState;
		/// <summary>
		/// Set by TrackViewState. Styles created after that point begin tracking as soon as they
		/// are built.
		/// </summary>
		private bool isTrackingViewState;

		/// <summary>
		/// Backing fields stay null until their property is read. Null fields are skipped when
		/// saving and tracking.
		/// </summary>
		private ExtendedItemStyle _TextElementsStyle;
        private ExtendedItemStyle _TextInputElementsStyle;
        private ExtendedItemStyle _TextInputElementsDisabledStyle;
        private ExtendedItemStyle _ButtonsStyle;
        private ExtendedItemStyle _ButtonsHotStyle;
        private ExtendedItemStyle _ButtonsPressedStyle;
        private ExtendedItemStyle _ButtonsDisabledStyle;	
        

		[C1Category("Appearance")]
        [Themeable(true)]
		[C1Description("C1WebSpellChecker.TextElementsStyle", "TextElements Style.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[Bindable(false)]
		public ExtendedItemStyle TextElementsStyle
		{
			// A style created after tracking has started calls TrackViewState at once, so later
			// changes to it are recorded.
			get 
			{
				if (_TextElementsStyle == null) 
				{
					_TextElementsStyle = new ExtendedItemStyle();
					if (IsTrackingViewState)
					{
						((IStateManager) _TextElementsStyle).TrackViewState();
					}
				}
				return _TextElementsStyle;
			}
		}


		[C1Category("Appearance")]
        [Themeable(true)]
		[C1Description("C1WebSpellChecker.TextInputElementsStyle", "TextInputElements Style.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[Bindable(false)]
		public ExtendedItemStyle TextInputElementsStyle
		{
			// Same lazy pattern as TextElementsStyle.
			get 
			{
				if (_TextInputElementsStyle == null) 
				{
					_TextInputElementsStyle = new ExtendedItemStyle();
					if (IsTrackingViewState)
					{
						((IStateManager) _TextInputElementsStyle).TrackViewState();
					}
				}
				return _TextInputElementsStyle;
			}
		}


		[C1Category("Appearance")]
        [Themeable(true)]
		[C1Description("C1WebSpellChecker.TextInputElementsDisabledStyle", "TextInputElementsDisabled Style.")]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[Bindable(false)]
		public ExtendedItemStyle TextInputElementsDisabledStyle
		{
			get 
			{
				if (_TextInputElementsDisabledStyle == null) 
				{
					_TextInputElementsDisabledStyle = new ExtendedItemStyle();
					if (IsTrackingViewState)
					{
						((IStateManager) _TextInputElementsDisabledStyle).TrackViewState();
					}
				}
				return _TextInputElementsDisabledStyle;
			}
		}


        [Themeable(true)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[Bindable(false)]
		public ExtendedItemStyle ButtonsStyle
		{
			// Same lazy pattern as TextElementsStyle.
			get 
			{
				if (_ButtonsStyle == null) 
				{
					_ButtonsStyle = new ExtendedItemStyle();
					if (IsTrackingViewState)
					{
						((IStateManager) _ButtonsStyle).TrackViewState();
					}
				}
				return _ButtonsStyle;
			}
		}
	

        [Themeable(true)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[Bindable(false)]
		public ExtendedItemStyle ButtonsHotStyle
		{
			get 
			{
				if (_ButtonsHotStyle == null) 
				{
					_ButtonsHotStyle = new ExtendedItemStyle();
					if (IsTrackingViewState)
					{
						((IStateManager) _ButtonsHotStyle).TrackViewState();
					}
				}
				return _ButtonsHotStyle;
			}
		}
	

        [Themeable(true)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[Bindable(false)]
		public ExtendedItemStyle ButtonsPressedStyle
		{
			get 
			{
				if (_ButtonsPressedStyle == null) 
				{
					_ButtonsPressedStyle = new ExtendedItemStyle();
					if (IsTrackingViewState)
					{
						((IStateManager) _ButtonsPressedStyle).TrackViewState();
					}
				}
				return _ButtonsPressedStyle;
			}
		}
		
        [Themeable(true)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[Bindable(false)]
		public ExtendedItemStyle ButtonsDisabledStyle
		{
			get 
			{
				if (_ButtonsDisabledStyle == null) 
				{
					_ButtonsDisabledStyle = new ExtendedItemStyle();
					if (IsTrackingViewState)
					{
						((IStateManager) _ButtonsDisabledStyle).TrackViewState();
					}
				}
				return _ButtonsDisabledStyle;
			}
		}

        #region State Management

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal StateBag ViewState
		{
			get 
			{
				if (_ViewState == null) 
				{
					// If tracking has already begun, TrackViewState on this component runs again.
					// The bag is assigned by then, so the call does not recurse; it starts
					// tracking the new bag and any styles already created.
					_ViewState = new StateBag(false);
					if (isTrackingViewState)
					{
						((IStateManager) this).TrackViewState();
					}
				}
				return _ViewState;
			}
		}

		private bool IsTrackingViewState 
		{
			get 
			{
				return isTrackingViewState;
			}
		}

		bool IStateManager.IsTrackingViewState 
		{
			get 
			{
				return isTrackingViewState;
			}
		}

		/// <summary>
		/// Reads the array that SaveViewState builds. Slot 0 goes to the bag, and slot i+1 goes to
		/// the style at index i, which is created if needed. A null slot is skipped, and a shorter
		/// array ends the loop early: a three-slot array restores only the bag and styles 0 and 1.
		/// </summary>
		void IStateManager.LoadViewState(object state) 
		{
			if (state != null) 
			{
				object[] myState = (object[]) state;
				int stateLength = myState.Length;
				if (stateLength > 0 && myState[0] != null) 
				{
					((IStateManager) ViewState).LoadViewState(myState[0]);
				}
				int count = StateSimpler_GetFieldsCount();
				for (int i = 0; i < count; i++) 
				{
					if (stateLength > i + 1) 
					{
						if (myState[i + 1] != null) 
						{
							object field = StateSimpler_GetField(i, true);
							((IStateManager)field).LoadViewState(myState[i + 1]);
						}
					} 
					else 
					{
						return;
					}
				}
			}
		}
		
		/// <summary>
		/// Slots for styles that were never created stay null, so loading leaves those styles
		/// untouched.
		/// </summary>
		object IStateManager.SaveViewState() 
		{
			int count = StateSimpler_GetFieldsCount();
			object[] myState = new object[count + 1];
			myState[0] = ((IStateManager) ViewState).SaveViewState();
			for (int i = 0; i < count; i++) 
			{
				object field = StateSimpler_GetField(i, false);
				if (field != null) 
				{
					myState[i + 1] = ((IStateManager)field).SaveViewState();
				}
			}
			return myState;
		}
		
		/// <summary>
		/// Tracks the bag and only the styles already created. Styles created later start tracking
		/// in their own getters.
		/// </summary>
		void IStateManager.TrackViewState() 
		{
			((IStateManager) ViewState).TrackViewState();
			int count = StateSimpler_GetFieldsCount();
			for (int i = 0; i < count; i++) 
			{
				object field = StateSimpler_GetField(i, false);
				if (field != null) 
				{
					((IStateManager)field).TrackViewState();
				}
			}
			isTrackingViewState = true;
		}
		#endregion
		
		#region IC1Style Members
		/// <summary>
		/// Reads the styles through their properties, so a reset also creates any style not yet
		/// made.
		/// </summary>
		public void Reset() 
		{
			int count = StateSimpler_GetFieldsCount();
			for (int i = 0; i < count; i++) 
			{
				object field = StateSimpler_GetField(i, true);
				if (field is Style) 
				{
					((Style)field).Reset();
				} 
				else if (field is IC1Style) 
				{
					((IC1Style)field).Reset();
				}
			}
		}

		/// <summary>
		/// The argument must be a Component, or the cast throws. For each style, the property with
		/// the same name is read from the other theme by reflection and copied in. A result that is
		/// not a Style is skipped, and a missing property makes InvokeMember throw.
		/// </summary>
		public void CopyFrom(object aStyleTheme) 
		{
			Component themeExample = (Component)aStyleTheme;		
			int count = StateSimpler_GetFieldsCount();
			for (int i = 0; i < count; i++) 
			{
				object field = StateSimpler_GetField(i, true);
				if (field is Style) 
				{
					string propName = StateSimpler_GetPropertyName(i);
					Style prop = themeExample.GetType().InvokeMember(propName, System.Reflection.BindingFlags.GetProperty, null, themeExample, null) as Style;
					if (prop != null) 
					{
						((Style)field).CopyFrom(prop);
					}
				} 
				else if (field is IC1Style) 
				{
					string propName = StateSimpler_GetPropertyName(i);
					IC1Style prop = themeExample.GetType().InvokeMember(propName, System.Reflection.BindingFlags.GetProperty, null, themeExample, null) as IC1Style;
					if (prop != null) 
					{
						((IC1Style)field).CopyFrom(prop);
					}
				}
			}
		}

		/// <summary>
		/// Same walk as CopyFrom. Each style's own MergeWith decides which values are kept.
		/// </summary>
		public void MergeWith(object aStyleTheme) 
		{
			Component themeExample = (Component)aStyleTheme;
			int count = StateSimpler_GetFieldsCount();
			for (int i = 0; i < count; i++) 
			{
				object field = StateSimpler_GetField(i, true);
				if (field is Style) 
				{
					string propName = StateSimpler_GetPropertyName(i);
					Style prop = themeExample.GetType().InvokeMember(propName, System.Reflection.BindingFlags.GetProperty, null, themeExample, null) as Style;
					if (prop != null) 
					{
						((Style)field).MergeWith(prop);
					}
				} 
				else if (field is IC1Style) 
				{
					string propName = StateSimpler_GetPropertyName(i);
					IC1Style prop = themeExample.GetType().InvokeMember(propName, System.Reflection.BindingFlags.GetProperty, null, themeExample, null) as IC1Style;
					if (prop != null) 
					{
						((IC1Style)field).MergeWith(prop);
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Returns the property value, creating it, when needProp is true. Otherwise it returns the
		/// raw backing field, which may be null.
		/// </summary>
		private object StateSimpler_GetField(int i, bool needProp)
		{
			return StateSimpler_GetField(i, needProp, false);
		}

		/// <summary>
		/// With needProp and needName both true, a case returns the property name instead. An index
		/// outside 0 to 6 returns null in every mode.
		/// </summary>
		private object StateSimpler_GetField(int i, bool needProp, bool needName)
		{
			switch(i)
			{
				case 0:
					if (needProp)
					{
						return needName ? (object)("TextElementsStyle") : (object)(TextElementsStyle);
					}
					return _TextElementsStyle;

				case 1:
					if (needProp)
					{
						return needName ? (object)("TextInputElementsStyle") : (object)(TextInputElementsStyle);
					}
					return _TextInputElementsStyle;

				case 2:
					if (needProp)
					{
						return needName ? (object)("TextInputElementsDisabledStyle") : (object)(TextInputElementsDisabledStyle);
					}
					return _TextInputElementsDisabledStyle;

				case 3:
					if (needProp)
					{
						return needName ? (object)("ButtonsStyle") : (object)(ButtonsStyle);
					}
					return _ButtonsStyle;

				case 4:
					if (needProp)
					{
						return needName ? (object)("ButtonsHotStyle") : (object)(ButtonsHotStyle);
					}
					return _ButtonsHotStyle;

				case 5:
					if (needProp)
					{
						return needName ? (object)("ButtonsPressedStyle") : (object)(ButtonsPressedStyle);
					}
					return _ButtonsPressedStyle;

				case 6:
					if (needProp)
					{
						return needName ? (object)("ButtonsDisabledStyle") : (object)(ButtonsDisabledStyle);
					}
					return _ButtonsDisabledStyle;
			}
			return null;
		}

		/// <summary>
		/// Name that CopyFrom and MergeWith use to look up the matching property on another theme.
		/// </summary>
		private string StateSimpler_GetPropertyName(int i)
		{
			return (string)StateSimpler_GetField(i, true, true);
		}

		/// <summary>
		/// Upper bound for every index loop. StateSimpler_GetField returns null for any index that
		/// has no case.
		/// </summary>
		private int StateSimpler_GetFieldsCount()
		{
			return 8;
		}
	}
}
