/*
 * Holds a fixed, read-only list of chart actions that bind either a mouse button plus modifier
 * keys or a single letter key to an interaction command, and mirrors the mouse bindings into the
 * view's event maps. Setting View re-syncs each action and rebuilds those maps through
 * SyncEventMaps. ToSettingsString and ApplySettings turn the actions into and back from a
 * semicolon-separated string. ApplySettings turns map rebuilding off while it parses, then
 * rebuilds once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix {
	[Editor(typeof(ActionCollectionEditor), typeof(UITypeEditor))]
	public class ActionCollection : ReadOnlyCollectionBase {
		private Chart3DView _view = null;
		internal Chart3DView View {
			get {
				return _view;
			}
			set {
				// Each action re-syncs first, so the rebuilt event maps see their current state.
				_view = value;
				for(int i = 0; i < Count; i++)
					this[i].SyncWithMap(false);
				SyncEventMaps();
			}
		}

		internal bool isLoading = true;
		/// <summary>
		/// While false, SyncEventMaps returns at once, so ApplySettings can change many actions and
		/// rebuild the maps only once.
		/// </summary>
		private bool updateActionMaps = true;
		internal ActionCollection(Chart3DView view) {
			ResetDefaults();
			View = view;
		}

		public Action this[string name] {
			get {
				int count = Count;
				for(int i = 0; i < count; i++)
					if(((Action)InnerList[i]).Name == name)
						return (Action)InnerList[i];
				return null;
			}
		}

		public Action this[int i] {
			get {
				return (Action)InnerList[i];
			}
		}

		internal void SyncEventMaps() {
			if(!updateActionMaps) return;

			ArrayList buttons = new ArrayList();

			for(int i = 0; i < Count; i++) 
				if(this[i].MouseButton != MouseButtons.None)  {
					MouseDownEventMap ev = new MouseDownEventMap(this[i].MouseButton, this[i].Modifier, ActionEnum.ModifyStart);
					// Contains uses the map's own Equals to drop repeated button and modifier
					// pairs.
					if(!buttons.Contains(ev))
						buttons.Add(ev);
				}

			if(_view != null) {
				EventMapCollection maps = _view.Interaction.EventMaps;
				// Matching maps are collected first and removed afterwards, because removing them
				// inside the loop would shift the indexes being read.
				EventMap[] deletes = new EventMap[maps.Count];
				int deletesCount = 0;
				for(int i = 0; i < maps.Count; i++) {
					EventMap em = maps[i];
					if(em.action == ActionEnum.ModifyStart || em.action == ActionEnum.ModifyEnd) {
						deletes[deletesCount++] = em;
					}
				}
				for(int i = 0; i < deletesCount; i++) 
					maps.Remove(deletes[i]); 
				foreach(MouseDownEventMap em in buttons) {
					MouseUpEventMap mup = new MouseUpEventMap(em.m_button, em.m_modifiers, ActionEnum.ModifyEnd);
					// Inserting the up map and then the down map at index 0 leaves each down map
					// just ahead of its up map, at the front of the list.
					maps.Insert(0, mup);
					maps.Insert(0, em);
				}
			}
		}

		internal void ResetDefaults() {
			// Rebuilds the nine defaults: four left-button actions that differ by modifier, and
			// five letter-key actions with no button.
			if(InnerList.Count > 0) InnerList.Clear();

			// mouse actions: buttons + modifier keys
			InnerList.Add(new Action(this, "Zoom",		 ActionEnum.ZoomUpdate, MouseButtons.Left, Keys.Alt, '\0'));
			InnerList.Add(new Action(this, "Scale",		 ActionEnum.Scale,		MouseButtons.Left, Keys.Control, '\0'));
			InnerList.Add(new Action(this, "Rotate",	 ActionEnum.Rotate,		MouseButtons.Left, Keys.None, '\0'));
			InnerList.Add(new Action(this, "Translate",	 ActionEnum.Translate,	MouseButtons.Left, Keys.Shift, '\0'));

			// keyboard actions: letters
			InnerList.Add(new Action(this, "Reset",		ActionEnum.Reset,	MouseButtons.None, Keys.None, 'R'));
			InnerList.Add(new Action(this, "SetFreeRotation", ActionEnum.SetAxisNone	, MouseButtons.None, Keys.None, 'N'));
			InnerList.Add(new Action(this, "SetRotationAxisX", ActionEnum.SetAxisX	, MouseButtons.None, Keys.None, 'X'));
			InnerList.Add(new Action(this, "SetRotationAxisY", ActionEnum.SetAxisY	, MouseButtons.None, Keys.None, 'Y'));
			InnerList.Add(new Action(this, "SetRotationAxisZ", ActionEnum.SetAxisZ	, MouseButtons.None, Keys.None, 'Z'));
		}

		internal string ToSettingsString() {
			string str = "";
			// Only actions whose IsActive returns false are written, joined by semicolons.
			foreach(Action action in this)
				if(!action.IsActive()) {
					if(str.Length > 0)  str += ";";
					str += action.ToSettingsString();
				}
			return str;
		}

		internal void ApplySettings(string s) {
			isLoading = false;
			updateActionMaps = false;
			try {
				if( s != null && s.Length > 0 ) {
					// Each entry reads name, enabled, then a key char or a button plus one or more
					// modifiers, which are ORed together. For example,
					// "Rotate,True,Left,Shift,Control" enables Rotate on Left with Shift|Control.
					string[] actions = s.Split(';');
					if(actions != null && actions.Length > 0 ) {
						for(int i = 0, arrayCount = actions.Length; i < arrayCount; i++) {
							string[] pars = actions[i].Split(',');
							if(pars != null && pars.Length > 0) {
								// A name that matches no action is skipped.
								Action currentAction = this[pars[0]];
								if(currentAction != null && pars.Length > 1) {
									currentAction.Enabled = bool.Parse(pars[1]);
									if(pars.Length > 2) {
										if(currentAction.IsKey) {
											// char.Parse needs exactly one character.
											currentAction.Keychar = char.Parse(pars[2]);
										}
										else {
											currentAction.MouseButton = (MouseButtons)Enum.Parse(typeof(MouseButtons), pars[2]);
											if(pars.Length > 3) {
												Keys modifers = (Keys)Enum.Parse(typeof(Keys), pars[3].Trim());
												if(pars.Length > 4) {
													for(int z = 4; z < pars.Length; z++) {
														modifers |= (Keys)Enum.Parse(typeof(Keys), pars[z].Trim());
													}
												}
												currentAction.Modifier = modifers;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch { }
			// This runs after the catch too, so a failed parse keeps the entries applied before it
			// and still rebuilds the maps.
			updateActionMaps = true;
			SyncEventMaps();
			isLoading = true;
			if(_view != null) {
				for(int i = 0; i < Count; i++)
					this[i].SyncWithMap(false);
			}
		}
	}
}
