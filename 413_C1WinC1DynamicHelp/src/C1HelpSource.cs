/*
 * Links UI elements to help topics and raises ActiveControlChanged with the element whose topic
 * should be shown. It picks a help provider from the source's file extension, resolves the help
 * file path, and reloads the provider's context-id map and the topic map's topics. Resolver events
 * drive the rest: focus and hover histories are kept on two stacks of weak references, and each
 * top-level parent records which control is active and by which triggers. Setting Source selects
 * the provider, reloads the topic map outside design mode, then rereads help, in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1DynamicHelp.Providers;

namespace C1.Win.C1DynamicHelp
{
	internal class C1HelpSource
	{
		private bool _isDesignMode;
		private UIElementResolver _resolver;
		private IHelpProvider _provider;
		private string _projectPath = string.Empty;
		private string _source = string.Empty;
		/// <summary>
		/// Replaced by the provider's map on every ReadHelp call.
		/// </summary>
		private Dictionary<int, HelpTopic> _ctxIdMap = new Dictionary<int, HelpTopic>();
		private TopicMap _topicMap = new TopicMap();
		/// <summary>
		/// Keyed by a weak reference to a top-level parent; each value holds the last control seen
		/// there and the triggers it still has.
		/// </summary>
		private Dictionary<WeakRef, ActiveControlInfo> _activeControls = new Dictionary<WeakRef, ActiveControlInfo>();
		private HelpTopicTrigger _defaultEvent = HelpTopicTrigger.MouseEnter;
		/// <summary>
		/// Cleared on every MouseEnter, so after a hover it holds only the hovered element, while
		/// the keyboard stack grows with nested Enter events.
		/// </summary>
		private Stack _mouseStack = new Stack();
		private Stack _kbdStack = new Stack();

		#region constructor
		internal C1HelpSource()
		{
			Init();
		}
		void Init()
		{
			// Assigned through the property so the resolver's event handler gets attached.
			Resolver = new UIElementResolver();
			_topicMap.Owner = this;
			_topicMap.Load();
		}
		#endregion

		#region events
		internal event UIElementChangedEventHandler ActiveControlChanged;
		protected virtual void OnActiveControlChanged(CurrentUIElementEventArgs e)
		{
			if (ActiveControlChanged != null)
				ActiveControlChanged(this, e);
		}
		#endregion

		#region properties
		internal bool IsDesignMode
		{
			get { return _isDesignMode; }
			set { _isDesignMode = value; }
		}
		internal string Source
		{
			get { return _source; }
			set
			{
				_source = value;
				// The provider must be chosen before ReadHelp, so the new provider receives the
				// resolved file name.
				SetProvider();
				if (!IsDesignMode)
					_topicMap.Load();
				ReadHelp();
			}
		}

		internal UIElementResolver Resolver
		{
			get { return _resolver; }
			set
			{
				// Detaching from the old resolver first keeps events from being handled twice.
				if (_resolver != null)
					_resolver.UIElementEventOccured -= new UIElementEventHandler(_resolver_UIElementEventOccured);
				_resolver = value;
				if (_resolver != null)
					_resolver.UIElementEventOccured += new UIElementEventHandler(_resolver_UIElementEventOccured);
			}
		}

		internal IHelpProvider Provider
		{
			get
			{
				return _provider;
			}
			set
			{
				_provider = value;
				// A null provider makes ReadHelp return at once.
				ReadHelp();
			}
		}

		internal HelpTopicTrigger DefaultEvent
		{
			get { return _defaultEvent; }
			set { _defaultEvent = value; }
		}

		internal TopicMap TopicMap
		{
			get { return _topicMap; }
		}

		internal Dictionary<WeakRef, ActiveControlInfo> ActiveControls
		{
			get { return _activeControls; }
		}

		#endregion

		/// <summary>
		/// Walks up the parent chain to the nearest element mapped for this trigger; a button
		/// inside a panel mapped only for MouseEnter yields the panel's item, and null means no
		/// ancestor matched.
		/// </summary>
		internal MapItem GetHelpTopicByEvent(object control, HelpTopicTrigger showTopicEvent)
		{
			while (control != null && !_topicMap.Contains(control, showTopicEvent))
			{
				control = _resolver.GetUIElementInfo(control).Parent;
			}
			if (control == null)
				return null;
			return this.TopicMap[control];
		}

		/// <summary>
		/// Same walk, but any mapping of the element counts, whatever its trigger.
		/// </summary>
		internal MapItem GetHelpTopicWithParents(object control)
		{
			while (control != null && !_topicMap.ContainsKey(control))
			{
				control = _resolver.GetUIElementInfo(control).Parent;
			}
			if (control == null)
				return null;
			return this.TopicMap[control];
		}

		internal string ProjectPath
		{
			set
			{
				_projectPath = value;
				ReadHelp();
			}
		}

		/// <summary>
		/// A relative source is joined to the project file's directory, or to the application
		/// startup folder when no project path is set; "docs/a.chm" with project "p/x.csproj"
		/// becomes "p/docs/a.chm", and the result is empty when neither a file nor a directory
		/// exists there.
		/// </summary>
		internal string GetFileName()
		{
			string result = _source;
			if (!string.IsNullOrEmpty(result))
			{
				if (!Path.IsPathRooted(result))
				{
					if (_projectPath != null && _projectPath.Length != 0)
					{
						result = Path.Combine(Path.GetDirectoryName(_projectPath), result);
					}
					else
					{
						result = Path.Combine(Application.StartupPath, result);
					}
				}
				if (!File.Exists(result) && !System.IO.Directory.Exists(result))
				{
					result = string.Empty;
				}

			}
			return result;
		}

		/// <summary>
		/// No parent walk here; the event fires only if the control is mapped and the provider
		/// resolves its URL to a non-empty full URL.
		/// </summary>
		internal bool ShowTopic(object control)
		{
			MapItem event_MapItem = TopicMap[control];
			if (event_MapItem != null && Provider != null && !string.IsNullOrEmpty(Provider.GetFullUrl(event_MapItem.Url)))
			{
				OnActiveControlChanged(new CurrentUIElementEventArgs(control, HelpTopicTrigger.None));
				return true;
			}
			return false;
		}

		internal void ShowDefaultTopic(object sender)
		{
			object o = _resolver.GetTopLevelParent(sender);
			OnActiveControlChanged(new CurrentUIElementEventArgs(o, HelpTopicTrigger.None));
		}

		internal void ShowCurrentTopic(object sender)
		{
			WeakRef wr = new WeakRef(_resolver.GetTopLevelParent(sender));
			// Raises with the control last recorded for this form, or with null when that control
			// has been collected.
			if (_activeControls.ContainsKey(wr))
				OnActiveControlChanged(new CurrentUIElementEventArgs(
					(_activeControls[wr].Control != null && _activeControls[wr].Control.IsAlive ? _activeControls[wr].Control.Target : null),
					HelpTopicTrigger.None));
		}

		private void ReadHelp()
		{
			if (_provider == null)
				return;
			_provider.Source = this.GetFileName();
			_ctxIdMap = _provider.GetCtxtIdMap();
			if (this.TopicMap != null)
				this.TopicMap.SetHelpTopicsForAllItems();
		}

		private void SetProvider()
		{
			if (string.IsNullOrEmpty(_source))
				return;
			// A provider of any other type is kept as is; only the two built-in providers are
			// swapped by extension, and unknown extensions leave the provider unchanged.
			bool isChm = _provider is ChmProvider;
			bool isNetHelp = _provider is NetHelpProvider;
			if (_provider != null && !isChm && !isNetHelp)
				return;

			// Lowercased, so ".HTML" also selects the NetHelp provider.
			string ext = Path.GetExtension(_source).ToLower();
			if (ext == ".chm" && !isChm)
			{
				_provider = new ChmProvider();
				return;
			}
			if (ext == ".htm" || ext == ".html")
			{
				if (!isNetHelp)
					_provider = new NetHelpProvider();
				return;
			}
		}

		private void AddEventToActiveControl(object sender, HelpTopicTrigger topicEvent)
		{
			object o = _resolver.GetTopLevelParent(sender);
			if (o == null)
				return;
			WeakRef wr = new WeakRef(o);
			if (!_activeControls.ContainsKey(wr))
				_activeControls[wr] = new ActiveControlInfo();
			ActiveControlInfo ai = _activeControls[wr];
			// None resets the record; the same sender accumulates triggers (Enter then MouseEnter
			// gives Enter|MouseEnter), while a different sender replaces them.
			if (topicEvent == HelpTopicTrigger.None)
			{
				ai.Control = null;
				ai.Events = HelpTopicTrigger.None;
				return;
			}
			if (ai.Control != null && ai.Control.Target == sender)
				ai.Events |= topicEvent;
			else
			{
				ai.Control = new WeakRef(sender);
				ai.Events = topicEvent;
			}
		}

		private HelpTopicTrigger RemoveEventFromActiveControl(object sender, HelpTopicTrigger topicEvent)
		{
			object o = _resolver.GetTopLevelParent(sender);
			if (o == null)
				return HelpTopicTrigger.None;
			WeakRef wr = new WeakRef(o);
			if (!_activeControls.ContainsKey(wr))
				_activeControls[wr] = new ActiveControlInfo();
			ActiveControlInfo ai = _activeControls[wr];
			// Triggers are cleared only when the sender is the recorded control; a None result
			// means nothing on this form stays active.
			if (ai.Control != null && ai.Control.Target == sender)
				ai.Events &= ~topicEvent;
			return ai.Events;
		}

		#region handlers
		private void _resolver_UIElementEventOccured(object sender, UIElementEventArgs e)
		{
			HandleControlEvent(e.UIelement, e.Event);
		}
		#endregion

		#region logic
		private object Pop(Stack stack, object sender)
		{
			object result = null;
			WeakRef wr = new WeakRef(sender);
			// Discards entries above the sender and then the sender itself; with stack A,B,C (C on
			// top), leaving B pops C and B and returns A, and a sender not on the stack removes
			// nothing.
			if (stack.Contains(wr))
				while (!wr.Equals(stack.Peek()))
					stack.Pop();
			if (stack.Count > 0 && wr.Equals(stack.Peek()))
				stack.Pop();
			if (stack.Count > 0)
			{
				wr = stack.Peek() as WeakRef;
				result = wr.IsAlive ? wr.Target : null;
			}
			return result;
		}

		private bool SuppressEvent()
		{
			const Keys modifiers = Keys.Shift | Keys.Control | Keys.Alt;
			// A held modifier key or mouse button counts, as during a drag.
			return (Control.ModifierKeys & modifiers) != Keys.None || (Control.MouseButtons != System.Windows.Forms.MouseButtons.None);
		}

		private void HandleControlEvent(object sender, UIElementAllEvents controlEvent)
		{
			// Only hover events are suppressed; focus events always pass.
			if (SuppressEvent())
				if (controlEvent == UIElementAllEvents.MouseEnter || controlEvent == UIElementAllEvents.MouseLeave)
					return;

			switch (controlEvent)
			{
				case UIElementAllEvents.Enter:
				case UIElementAllEvents.MouseEnter:
					HelpTopicTrigger topicEvent;
					if (controlEvent == UIElementAllEvents.Enter)
					{
						topicEvent = HelpTopicTrigger.Enter;
						_kbdStack.Push(new WeakRef(sender));
					}
					else
					{
						topicEvent = HelpTopicTrigger.MouseEnter;
						_mouseStack.Clear();
						_mouseStack.Push(new WeakRef(sender));
					}
					AddEventToActiveControl(sender, topicEvent);
					OnActiveControlChanged(new CurrentUIElementEventArgs(sender, topicEvent));
					break;
				case UIElementAllEvents.Leave:
				case UIElementAllEvents.MouseLeave:
					// Leave maps to the Enter trigger because triggers name the event that showed
					// the topic.
					topicEvent = (controlEvent == UIElementAllEvents.Leave ? HelpTopicTrigger.Enter : HelpTopicTrigger.MouseEnter);
					object newSender = (topicEvent == HelpTopicTrigger.Enter ? Pop(_kbdStack, sender) : Pop(_mouseStack, sender));
					// Only when the sender has no triggers left does the topic move to the
					// previous stacked element or the form's default.
					if (RemoveEventFromActiveControl(sender, topicEvent) == HelpTopicTrigger.None)
					{
						if (newSender != null)
							OnActiveControlChanged(new CurrentUIElementEventArgs(newSender, topicEvent));
						else
						{
							//check if it is a form and show default topic
							object tlp = this.Resolver.GetTopLevelParent(sender);
							if (tlp != null && this.TopicMap.ContainsKey(tlp))
								ShowDefaultTopic(sender);
						}
					}
					break;
				case UIElementAllEvents.FormLoad:
					//check if it is a form and show default topic
					object os = this.Resolver.GetTopLevelParent(sender);
					// On load the default topic is shown only when the form's map item asks for it
					// first.
					if (os != null && this.TopicMap.ContainsKey(os) && this.TopicMap[os].ShowDefaultTopicFirst)
						ShowDefaultTopic(sender);
					break;
			}
		}
		#endregion
	}
}
