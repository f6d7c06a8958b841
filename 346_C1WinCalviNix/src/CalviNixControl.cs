/*
 * Keeps a list of commands and their owning holder in step, and lets a command host a Windows
 * Forms control inside a menu or toolbar link. CalviNixs derives from ArrayList and routes each
 * add, insert, replace and remove through SetOwner or ClearOwner, so a command taken from another
 * holder is first removed there and the holder's added and removed hooks fire. CalviNixControl
 * keeps at most one link outside design mode, parents its control into that link, and follows the
 * control's focus events. Those events park the bar, select the link, or close open bars.
 * Non-command items raise CalviNixException.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// A collection of command objects. This class is used for the Commands property of the
	/// CalviNixHolder class. The indexed get property returns a CalviNix object.  If there
	/// is no item with an index of the given value, or there are no items in the collection, a
	/// null reference is returned.	  
	/// </summary>
	[
	Editor("C1.Win.CalviNix.Design.CalviNixsEditor, C1.Win.CalviNix.4.Design", typeof(System.Drawing.Design.UITypeEditor)),
	ListBindable(false)
	]
	public class CalviNixs : System.Collections.ArrayList
	{
		/// <summary>
		/// Holder whose Commands list the ownership checks consult and whose OnCommandAdded and
		/// OnCommandRemoved hooks are raised.
		/// </summary>
		private CalviNixHolder _owner;

		public CalviNixs(CalviNixHolder owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Throws for anything that isn't a CalviNix. When the command belongs elsewhere, it
		/// removes it from the old holder, gives it this owner and reports it as added. It returns
		/// true only when the owner's Commands does not yet contain it, so callers insert it only
		/// once.
		/// </summary>
		private bool SetOwner(object o)
		{
			CalviNix p = o as CalviNix;
			if (p == null)
			{
				throw new CalviNixException(C1.Win.CalviNix.CommandStrings.Strings.OnlyCommandsInHolder);
			}
			if (p.Owner != _owner)
			{
				if (p.Owner != null)
				{
					p.Owner.OnCommandRemoved(p);
					p.Owner.Commands.Remove(p);
				}
				p.SetOwner(_owner);
				if (_owner != null)
					_owner.OnCommandAdded(p);
			}

			return !_owner.Commands.Contains(p);
		}

		/// <summary>
		/// Reports the removal to the owner and clears the command's owner; callers run it before
		/// the base list drops the item.
		/// </summary>
		private void ClearOwner(object o)
		{
			CalviNix p = o as CalviNix;
			if (p == null)
			{
				throw new CalviNixException(C1.Win.CalviNix.CommandStrings.Strings.OnlyCommandsInHolder);
			}
			if (_owner != null)
				_owner.OnCommandRemoved(p);
			p.SetOwner(null);
		}

		/// <include file='Doc/CalviNixsDoc.xml' path='docs/Indexer1/*'/>
		public  new CalviNix this[int idx]
		{
			get
			{
				return(base[idx] as CalviNix);
			}
			
			// A null value throws in SetOwner before anything changes. If the value is already in
			// the list, the old item is not detached and the slot is not overwritten.
			set
			{
				// The replaced command is detached first, so a shared shortcut stays registered
				// for the new one.
				if (value != null && !Contains(value))
					ClearOwner(base[idx]);
				if (SetOwner(value))
					base[idx] = value;
			}
		}

		/// <include file='Doc/CalviNixsDoc.xml' path='docs/Indexer2/*'/>
		public  CalviNix this[string key]
		{
			get
			{
				// Null or empty keys give null without scanning.
				if (!(key == null || key == string.Empty))
				{
					int index = IndexOfKey(key);
					if (index >= 0)
					{
						return (this[index] as CalviNix);
					}
				}
				return null;
			}
		}

		/// <include file='Doc/CalviNixsDoc.xml' path='docs/IndexOfKey/*'/>
		public int IndexOfKey(string key)
		{
			// Linear scan comparing Name case-insensitively and returning the first match. For
			// example, key "save" finds a command named "Save" at index 2 even if another "SAVE"
			// follows.
			if (key != null && key != string.Empty)
			{
				for (int index = 0; index < Count; index++)
				{
					if (string.Compare(this[index].Name, key, true) == 0) 
					{
						return index;
					}
				}
			}
			return -1;
		}

		/// <include file='Doc/CalviNixsDoc.xml' path='docs/Clear/*'/>
		public override void Clear()
		{
			// Every item is detached before the base list empties, so each removal reaches the
			// owner's hook.
			foreach (object o in this)
			{
				ClearOwner(o);
			}
			base.Clear();
		}

		/// <include file='Doc/CalviNixsDoc.xml' path='docs/Add/*'/>
		public override int Add(object o)
		{
			// For a command already held, nothing is appended and its existing index is returned
			// instead.
			if (SetOwner(o))
			{
				return base.Add(o);
			}
			return base.IndexOf(o);
		}

		/// <include file='Doc/CalviNixsDoc.xml' path='docs/AddRange/*'/>
		public override void AddRange(System.Collections.ICollection c)
		{
			// An insert at the end, with InsertRange's checks.
			InsertRange(Count, c);
		}

		/// <include file='Doc/CalviNixsDoc.xml' path='docs/Insert/*'/>
		public override void Insert(int index, object o)
		{
			// A command already held is silently left where it is; no exception is raised.
			if (SetOwner(o))
				base.Insert(index, o);
		}

		/// <include file='Doc/CalviNixsDoc.xml' path='docs/InsertRange/*'/>
		public override void InsertRange(int index, System.Collections.ICollection c)
		{
			// Collects only the items SetOwner accepts. The base InsertRange then places them as
			// one block at index.
			System.Collections.ArrayList inserted = new System.Collections.ArrayList();
			foreach (object o in c)
			{
				// Commands already in this holder are skipped; the others are inserted in order.
				if (SetOwner(o))
				{
					inserted.Add(o);
				}
			}
			base.InsertRange(index, inserted);
		}

		/// <include file='Doc/CalviNixsDoc.xml' path='docs/RemoveAt/*'/>
		public override void RemoveAt(int index)
		{
			// Detaches before removing, while the item can still be read by index.
			ClearOwner(this[index]);
			base.RemoveAt(index);
		}

		/// <include file='Doc/CalviNixsDoc.xml' path='docs/RemoveRange/*'/>
		public override void RemoveRange(int index, int count)
		{
			// Covers index through index + count - 1. For example, RemoveRange(1, 3) detaches
			// items 1, 2 and 3.
			for (int i = index; i < (index + count); i++)
			{
				ClearOwner(this[i]);
			}
			base.RemoveRange(index, count);
		}

		/// <include file='Doc/CalviNixsDoc.xml' path='docs/SetRange/*'/>
		public override void SetRange(int index, System.Collections.ICollection c)
		{
			// The slots to be overwritten are taken from c.Count. For example, SetRange(2, {a, b})
			// detaches the items at 2 and 3 before a and b are owned and written.
			System.Collections.ArrayList replaced = base.GetRange(index, c.Count);
			foreach (object o in replaced)
			{
				ClearOwner(o);
			}
			foreach (object o in c)
			{
				// SetOwner's result is ignored here, so every item of c is written even if the
				// owner already holds it.
				SetOwner(o);
			}
			base.SetRange(index, c);
		}
	}

	/// <summary>
	/// CalviNixControl - Description of CalviNixControl.
	/// </summary>
	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
	[C1.Win.Localization.C1Description(typeof(CommandStrings), "CalviNixControl", "Represents a command that supports arbitrary controls in a menu or toolbar.")]
	public class CalviNixControl : CalviNix
	{
		public CalviNixControl()
		{
		}

		// implement helper method:
		private CalviNixLink _cl
		{
			get
			{
				if (LinkedCommandLinks.Count == 1)
				{
					return LinkedCommandLinks[0] as CalviNixLink;
				}
				return null;
			}
		}

		/// <include file='Doc/CalviNixControlDoc.xml' path='docs/ControlChanged/*'/>
		[C1.Win.Localization.C1Description(typeof(C1.Win.CalviNix.CommandStrings), "CalviNixControl.ControlChanged", "Event fired when the Control property of command is changed.")]
		public event System.EventHandler ControlChanged
		{
			add
			{
				this._controlChangedEvent += value;
			}
			remove
			{
				this._controlChangedEvent -= value;
			}
		}
		/// <include file='Doc/CalviNixControlDoc.xml' path='docs/CommandActiveChanged/*'/>
		[C1.Win.Localization.C1Description(typeof(C1.Win.CalviNix.CommandStrings), "CalviNixControl.CommandActiveChanged", "Event fired when the CommandActive property of command is changed.")]
		public event System.EventHandler CommandActiveChanged
		{
			add
			{
				this._commandActiveChangedEvent += value;
			}
			remove
			{
				this._commandActiveChangedEvent -= value;
			}
		}

		/// <include file='Doc/CalviNixControlDoc.xml' path='docs/Control/*'/>
		[C1.Win.Localization.C1Category(typeof(C1.Win.CalviNix.CommandStrings), "Behavior")]
		[C1.Win.Localization.C1Description(typeof(C1.Win.CalviNix.CommandStrings), "CalviNixControl.Control", "Gets or sets the arbitrary control attached to the command.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(null)]
		public Control Control
		{
			get { return _control; }
			// _controlUpdating stays true for the whole setter, so TabStop changes made while
			// plugging are not recorded by _onTabStopChanged.
			set
			{
				_controlUpdating = true;
				try
				{
					CheckNonEmpty();
					Virgin = false;
					if (_control != value)
					{
						Control OldControl = _control;

						if (_control != null)
						{
							// unwire control
							_unplugControl();
						}

						if (value != null)
						{
							_plugControl(value);	// wires events
							// Records the control's own TabStop before the handlers force it off,
							// so ControlTabStop keeps the value the control came with.
							_controlTabStop = _control.TabStop;

							if (_cl != null)
							{
								// On a circular parent chain, the new control is unplugged and the
								// previous one is replugged and reparented. If there was none,
								// Control ends up null. RefreshBars and ControlChanged still run
								// afterwards.
								if (_cl.CheckCircularParent())
								{
									_cl.CommandControlSetParent();
								}
								else
								{
									System.Windows.Forms.MessageBox.Show("A circular control reference has been made. A control can not be owned by or parented to itself.");

									// restore original control
									_unplugControl();
									if (OldControl != null)
									{
										_plugControl(OldControl);
										_cl.CommandControlSetParent();
									}
								}
							}
						}
						RefreshBars(true);
						OnControlChanged(EventArgs.Empty);
					}
				}
				finally
				{
					_controlUpdating = false;
				}
			}
		}
		/// <summary>
		/// The TabStop the control had before this command forced it to false.
		/// </summary>
		internal bool ControlTabStop
		{
			get { return _controlTabStop; }
		}
		public override bool Enabled
		{
			get { return base.Enabled; }
			// The embedded control's Enabled is kept equal to the command's.
			set
			{
				if (_control != null)
					_control.Enabled = value;
				base.Enabled = value;
			}
		}
		/// <include file='Doc/CalviNixControlDoc.xml' path='docs/CommandActive/*'/>
		[C1.Win.Localization.C1Category(typeof(C1.Win.CalviNix.CommandStrings), "Behavior")]
		[C1.Win.Localization.C1Description(typeof(C1.Win.CalviNix.CommandStrings), "CalviNixControl.CommandActive", "Gets or sets the value indicating whether the command link can be clicked.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(false)]
		public bool CommandActive
		{
			get { return _commandActive; }
			set
			{
				// ActiveChanged fires only on an actual change of value.
				if (_commandActive != value)
				{
					this.SetBoolean(ref _commandActive, value);
					this.OnCommandActiveChanged(EventArgs.Empty);
				}
			}
		}
		/// <include file='Doc/CalviNixControlDoc.xml' path='docs/AcceptsReturn/*'/>
		[C1.Win.Localization.C1Category(typeof(C1.Win.CalviNix.CommandStrings), "Behavior")]
		[C1.Win.Localization.C1Description(typeof(C1.Win.CalviNix.CommandStrings), "CalviNixControl.AcceptsReturn", "Gets or sets the value indicating whether the embedded control receives the Return key.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(false)]
		public bool AcceptsReturn
		{
			get { return _acceptsReturn; }
			set { SetBoolean(ref _acceptsReturn, value); }
		}
		/// <include file='Doc/CalviNixControlDoc.xml' path='docs/HotFrame/*'/>
		[C1.Win.Localization.C1Category(typeof(C1.Win.CalviNix.CommandStrings), "Behavior")]
		[C1.Win.Localization.C1Description(typeof(C1.Win.CalviNix.CommandStrings), "CalviNixControl.HotFrame", "Gets or sets the value indicating how the hot frame around the link is drawn.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(HotFrameEnum.Full)]
		public HotFrameEnum HotFrame
		{
			get { return _hotFrame; }
			// Refreshes the bars on every set, even when the value is unchanged.
			set
			{
				_hotFrame = value;
				RefreshBars(false);
			}
		}

		public override void Invoke(ClickEventArgs e)
		{
			// With a control attached and CommandActive false, a click only focuses the control
			// and skips the base Invoke.
			if (_control != null && !_commandActive)
			{
				_control.Focus();
				return;
			}

			base.Invoke(e);
		}

		#region _plugControl methods
		/// <summary>
		/// Handlers are wired only at run time, so in the designer the command does not react to
		/// the control's focus.
		/// </summary>
		private void _plugControl(Control ctrl)
		{
			_control = ctrl;

			// add event handlers
			if (!DesignMode)
			{
				_control.GotFocus += new EventHandler(_onGotFocus);
				_control.LostFocus += new EventHandler(_onLostFocus);
				_control.Enter += new EventHandler(_onEnter);
				_control.Leave += new EventHandler(_onLeave);
				_control.MouseEnter += new EventHandler(_onMouseEnter);
				_control.TabStopChanged += new EventHandler(_onTabStopChanged);
				_control.HandleCreated += new EventHandler(_onHandleCreated);
			}
		}

		/// <summary>
		/// Requires _control to be set. The removals match because delegates built from the same
		/// instance method compare equal.
		/// </summary>
		private void _unplugControl()
		{
			// disconnect events to old control
			if (!DesignMode)
			{
				_control.GotFocus -= new EventHandler(_onGotFocus);
				_control.LostFocus -= new EventHandler(_onLostFocus);
				_control.Enter -= new EventHandler(_onEnter);
				_control.Leave -= new EventHandler(_onLeave);
				_control.MouseEnter -= new EventHandler(_onMouseEnter);
				_control.TabStopChanged -= new EventHandler(_onTabStopChanged);
				_control.HandleCreated -= new EventHandler(_onHandleCreated);
			}

			_control = null;
		}

		/// <summary>
		/// Unplugs the control without refreshing bars or raising ControlChanged.
		/// </summary>
		internal void DropControl()
		{
			if (_control != null)
			{
				_unplugControl();
			}
		}

		#endregion

		#region CalviNix impl
		protected internal override bool HasInputFocus
		{
			// True while the hosted control has focus, as tracked by the Enter, Leave and focus
			// handlers.
			get { return _control != null && _entered; }
		}
		protected internal override void OnBarPopDown()
		{
			_entered = false;
		}
		protected internal override void LinkReceiveFocus(CalviNixLink cl)
		{
			base.LinkReceiveFocus(cl);

			// must be only command link to receive input
			if (_cl != null && _control != null)
			{
				_control.Focus();
			}
		}
		/// <summary>
		/// Outside design mode, any existing top link loses this command before the new link is
		/// added. In the designer, the top link is cleared only when its Command is not this
		/// command.
		/// </summary>
		protected internal override void AddCommandLink(CalviNixLink cl)
		{
			// enforce only a link of CalviNixControl has a link
			if (LinkedCommandLinks.Count >= 1)
			{
				CalviNixLink cltarget = (CalviNixLink)LinkedCommandLinks.Top;
				if (this.DesignMode)
				{
					// unassigned command
					if (cltarget.Command != (object)this)
						cltarget.Command = null;
				}
				else
				{
					cltarget.Command = null;
				}
			}

			base.AddCommandLink(cl);

			cl.CommandControlSetParent();

			// A link still showing the default text takes the command's Text once a control is
			// attached.
			if (_control != null && cl.Text == CalviNixLink.DefaultText)
			{
				cl.Text = this.Text;
			}
		}
		protected internal override void RemoveCommandLink(CalviNixLink cl)
		{
			// The control is unparented from the link before the base removal.
			if (cl.HasControl())
			{
				cl.CommandControlClearParent(true);
			}
			base.RemoveCommandLink(cl);
		}
		#endregion

		#region event handlers
		private void _onGotFocus(object sender, EventArgs e)
		{
			_raiseEntered();
		}
		private void _onLostFocus(object sender, EventArgs e)
		{
			_lowerEntered();
		}
		private void _onEnter(object sender, EventArgs e)
		{
			_raiseEntered();
		}
		private void _onLeave(object sender, EventArgs e)
		{
			_lowerEntered();
		}
		private void _onMouseEnter(object sender, EventArgs e)
		{
			CalviNixLink cl = _cl;
			// Hovering selects the link only when its bar is not parked for input, the link isn't
			// already current, and no bar holds input focus. This keeps the mouse from stealing
			// the keyboard item.
			if (cl != null && // linked
				cl.Bar != null && !cl.Bar.BarIsParked && cl.Bar.BarAddIn.CurrentCL != cl && !BarAddIn.AnyBarHasInputFocus())	// bar not parked for input
			{
				cl.Bar.BarAddIn.SetCurrentItem(cl);
			}
		}
		private void _onTabStopChanged(object sender, EventArgs e)
		{
			// Saves the requested value, then forces TabStop off. The guard makes the re-raised
			// TabStopChanged from that assignment get ignored rather than recorded as false.
			if (!_controlUpdating)
			{
				_controlTabStop = _control.TabStop;
				_controlUpdating = true;
				_control.TabStop = false;
				_controlUpdating = false;
			}
		}
		private void _onHandleCreated(object sender, EventArgs e)
		{
			// A new handle gets the same treatment: its TabStop is captured and forced to false.
			_controlUpdating = true;
			_controlTabStop = _control.TabStop;
			_control.TabStop = false;
			_controlUpdating = false;
		}

		#endregion

		#region entered state

		private void _raiseEntered()
		{
			// Closes child popups, makes this link current and parks the bar, so keys go to the
			// control.
			_entered = true;
			CalviNixLink cl = _cl;
			if (cl != null && cl.Bar != null)
			{
				cl.Bar.BarAddIn.PopDownAllChildren();
				cl.Bar.BarAddIn.SetCurrentItem(cl);
				cl.Bar.BarAddIn.ParkOnBar();
			}
		}

		private void _lowerEntered()
		{
			_entered = false;
			// Bars close only when no stack state change is running, focus has left this control,
			// and no other control command on the same bar has it. Tabbing between two embedded
			// controls on one bar keeps it open.
			if (!CalviNixStack.CurrentStack.ChangingActiveState && _control != null && !_control.ContainsFocus && !_barHasControlWithFocus())
			{
				BarAddIn.PopDownAll(true);
			}
		}

		private bool _barHasControlWithFocus()
		{
			if (_cl != null && _cl.Bar != null)
			{
				// Scans every link on the bar and stops at the first control command whose control
				// contains focus.
				foreach (object o in _cl.Bar.CommandLinks)
				{
					CalviNixControl cc = ((CalviNixLink)o).Command as CalviNixControl;
					if (cc != null && cc.Control != null && cc.Control.ContainsFocus)
						return true;
				}
			}
			return false;
		}

		#endregion

		#region properties
		internal bool Entered
		{
			get { return _entered; }
		}
		#endregion

		#region Invokers & Handlers
		private void OnControlChanged(EventArgs e)
		{
			if (this._controlChangedEvent != null)
			{
				this._controlChangedEvent(this, e);
			}
		}
		private void OnCommandActiveChanged(EventArgs e)
		{
			if (this._commandActiveChangedEvent != null)
			{
				this._commandActiveChangedEvent(this, e);
			}
		}
		#endregion

		/// <summary>
		/// Set by GotFocus or Enter, cleared by LostFocus, Leave or bar pop-down.
		/// </summary>
		private bool _entered = false;
		private bool _commandActive = false;
		private bool _controlTabStop = true;
		private HotFrameEnum _hotFrame = HotFrameEnum.Full;
		private bool _acceptsReturn = false;
		/// <summary>
		/// Guards against re-entering _onTabStopChanged while this class itself writes TabStop.
		/// </summary>
		private bool _controlUpdating;
		private Control _control;

		#region Local Event Handlers (Storage)
		private System.EventHandler _controlChangedEvent;
		private System.EventHandler _commandActiveChangedEvent;
		#endregion
	}

	/// <summary>
	/// Represents errors that occur during the running of an application. These exceptions 
	/// are exposed as part of the normal CalviNix product operation and should be caught 
	/// in your code using a try...catch block.
	/// </summary>
	public class CalviNixException : System.InvalidOperationException
	{
		/// <summary>
		/// Initializes a new instance of the CalviNixException class.
		/// </summary>
		public CalviNixException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the CalviNixException class with the specified
		/// message that describes the exception.
		/// </summary>
		/// <param name="description">The message that describes the exception.</param>
		public CalviNixException(string description) : base(description)
		{
		}
	}
}
