using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;

using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// CalviNixsCollection is a collection of CalviNix objects.
	/// </summary>
	[Editor(typeof(Design.CalviNixsEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[ListBindable(false)]
	public class CalviNixs : ArrayList
	{
		private CalviNixHolder _owner;

		/// <summary>
		/// Initializes a new instance of the CalviNixs class.
		/// </summary>
		/// <param name="owner">The commands holder owner.</param>
		public CalviNixs(CalviNixHolder owner)
		{
			_owner = owner;
		}

		private bool CheckAdd(object o)
		{
			CalviNix c = o as CalviNix;
			if (c == null)
				throw new CalviNixException(Strings.OnlyCommandsInHolder);

			// if the command already belongs to the holder, don't add it
			if (c.Owner != _owner)
			{
				// are we removing from an owner?
				if (c.Owner != null)
				{
					// The command is taken out of its previous holder's list before it is
					// re-owned, so one command never appears in two holders at once.
					c.Owner.UnregisterShortcut(c);
					c.Owner.Commands.Remove(c);
				}
				// set the command's owner
				c.SetOwner(_owner);
				if (_owner != null)
				{
					// notify the owner
					_owner.RegisterShortcut(c);
				}
			}
			// Returns true only when the caller should still store the item. A command that is
			// already in the owner's list returns false, so adding it twice leaves a single entry
			// and moves nothing. When _owner is null this line throws NullReferenceException, even
			// though the branch above allows a null owner.
			return !_owner.Commands.Contains(c);
		}

		private void CheckRemove(object o)
		{
			CalviNix c = o as CalviNix;
			if (c == null)
				throw new CalviNixException(Strings.OnlyCommandsInHolder);

			if (_owner != null)
			{
				// notify owner
				_owner.UnregisterShortcut(c);
			}
			c.SetOwner(null);
		}

		/// <summary>
		/// Gets or sets the command at the specified index.
		/// </summary>
		public CalviNix this[int idx]
		{
			get
			{
				return base[idx] as CalviNix;
			}
			set
			{
				// The replaced command is released first, so a shared shortcut stays registered
				// for the new one.
				if (value != null && !Contains(value))
					CheckRemove(base[idx]);
				if(CheckAdd(value))
					base[idx] = value;
			}
		}

		/// <summary>
		/// Gets the command with the specified key.
		/// </summary>
		/// <param name="key">A String representing the <see cref="C1.Win.CalviNix.CalviNix.Name">
		/// CalviNix.Name</see> property of the CalviNix object to retrieve.</param>
		/// <returns>A <see cref="C1.Win.CalviNix.CalviNix">CalviNix</see> representing the command
		/// specified by key.</returns>
		public CalviNix this[string key]
		{
			get
			{
				// Null or empty keys return null without a search.
				if (!string.IsNullOrEmpty(key))
				{
					int idx = IndexOfKey(key);

					if (idx >= 0)
						return this[idx];
				}
				return null;
			}
		}

		/// <summary>
		/// The zero-based index of the first occurrence of the specified key.
		/// </summary>
		/// <param name="key">The String to locate.</param>
		/// <returns>The zero-based index of the first occurrence of value if found;
		/// otherwise, -1.</returns>
		public int IndexOfKey(string key)
		{
			if (!string.IsNullOrEmpty(key))
			{
				for (int i = 0; i < Count; i++)
				{
					// The comparison ignores case, so "Open" and "open" match, and the first match
					// wins.
					if (string.Compare(this[i].Name, key, true) == 0)
						return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Removes all elements from the ArrayList.
		/// </summary>
		public override void Clear()
		{
			// Each command is unregistered and given a null owner before the list is emptied,
			// while the items can still be enumerated.
			foreach (object o in this)
				CheckRemove(o);
			base.Clear();
		}

		/// <summary>
		/// Adds an object to the end of the ArrayList.
		/// </summary>
		/// <param name="o">The command to be added to the end of the ArrayList.</param>
		/// <returns>The ArrayList index at which the value has been added.</returns>
		public override int Add(object o)
		{
			if (CheckAdd(o))
				return base.Add(o);
			return IndexOf(o);
		}

		/// <summary>
		/// Adds the elements of a collection to the end of the ArrayList.
		/// </summary>
		/// <param name="c">The ICollection whose elements should be added to the end of the ArrayList.</param>
		public override void AddRange(ICollection c)
		{
			// An insert at the end, with InsertRange's checks.
			InsertRange(Count, c);
		}

		/// <summary>
		/// Inserts an element into the ArrayList at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="o">The command to insert.</param>
		public override void Insert(int index, object o)
		{
			if (CheckAdd(o))
				base.Insert(index, o);
		}
		
		/// <summary>
		/// Inserts the elements of a collection into the ArrayList at the specified
		/// index.
		/// </summary>
		/// <param name="index">The zero-based index at which the new elements should be inserted.</param>
		/// <param name="c">The ICollection whose elements should be inserted into the ArrayList.</param>
		public override void InsertRange(int index, ICollection c)
		{
			// Every item is checked before any item is stored. A non-command throws partway
			// through, and the items checked before it already have their owner changed. A
			// duplicate is skipped, and the other items of the collection are still inserted.
			ArrayList accepted = new ArrayList();
			foreach (object o in c)
				if (CheckAdd(o))
					accepted.Add(o);

			base.InsertRange (index, accepted);
		}

		/// <summary>
		/// Removes the element at the specified index of the ArrayList.
		/// </summary>
		/// <param name="index">The zero-based index of the element to remove.</param>
		public override void RemoveAt(int index)
		{
			CheckRemove(this[index]);
			base.RemoveAt(index);
		}
		
		/// <summary>
		/// Removes a range of elements from the ArrayList.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range of elements to remove.</param> 
		/// <param name="count">The number of elements to remove.</param>
		public override void RemoveRange(int index, int count)
		{
			// Example: index 2 with count 3 releases items 2, 3 and 4 before the base call removes
			// them.
			for (int i = index; i < index + count; i++)
				CheckRemove(this[i]);

			base.RemoveRange(index, count);
		}

		/// <summary>
		/// Copies the elements of a collection over a range of elements in the ArrayList.
		/// </summary>
		/// <param name="index">The zero-based ArrayList index at which to start copying the elements of c.</param>
		/// <param name="c">The ICollection whose elements should be copied to the ArrayList.</param>
		/// <exception cref="ArgumentOutOfRangeException">index is less than zero.-or-index and the number
		/// of elements in collection exceed the upper bound of the ArrayList. </exception>
		/// <exception cref="ArgumentNullException">collection is a null reference.</exception>
		public override void SetRange(int index, ICollection c)
		{
			// The elements being overwritten are released first, then every new element is
			// owned and stored.
			foreach (object o in GetRange(index, c.Count))
				CheckRemove(o);
			foreach (object o in c)
				CheckAdd(o);

			base.SetRange (index, c);
		}
	}

	/// <summary>
	/// This class extends CalviNix to support arbitrary controls in a menu or toolbar.
	/// </summary>
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	[C1Description("CalviNixControl", "Represents a command that supports arbitrary controls in a menu or toolbar.")]
	public class CalviNixControl: CalviNix
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CalviNixControl"/> class.
		/// </summary>
		public CalviNixControl() : base()
		{
		}

		private System.Windows.Forms.Control _control;
		private bool _hasInputFocus = false;
		private bool _commandActive;
		private HotFrameEnum _hotFrame;
		private bool _acceptsReturn;
		private bool _tabStop = true;
		private bool _updatingTabStop;

		private CalviNixLink SingleLink
		{
			get
			{
				// Null when there are zero links or more than one. Callers use null to mean that
				// there is no single link to act on.
				if (LinkedCommandLinks.Count == 1)
					return LinkedCommandLinks[0] as CalviNixLink;
				return null;
			}
		}

		/// <summary>
		/// Event fired when the Control property of command is changed.
		/// </summary>
		[C1Description("CalviNixControl.ControlChanged", "Event fired when the Control property of command is changed.")]
		public event EventHandler ControlChanged;

		/// <summary>
		/// Event fired when the CommandActive property of command is changed.
		/// </summary>
		[C1Description("CalviNixControl.CommandActiveChanged", "Event fired when the CommandActive property of command is changed.")]
		public event EventHandler CommandActiveChanged;

		/// <summary>
		/// Gets or sets the arbitrary control attached to the command.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixControl.Control", "Gets or sets the arbitrary control attached to the command.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(null)]
		public System.Windows.Forms.Control Control
		{
			get
			{
				return _control;
			}
			set
			{
				// The flag stays set for the whole assignment, so TabStopChanged raised while
				// attaching is ignored and _tabStop is read straight from the new control; the
				// finally block clears it even when CheckNonEmpty throws.
				_updatingTabStop = true;
				try
				{
					// check that no links are in use
					CheckNonEmpty();
					// not virgin anymore
					Virgin = false;
					// assign new value
					if (_control != value)
					{
						System.Windows.Forms.Control oldControl = _control;
						if (_control != null)
						{
							DetachControl();
						}

						if (value != null)
						{
							AttachControl(value);

							_tabStop = _control.TabStop;

							// make sure control does not own or is owned by its parent link because if it does then we are caught
							// in an infinite loop while setting the link's command to this command 
							if (SingleLink != null)
							{
								// The attach goes ahead only when WouldCreateParentingCycle
								// returns true; otherwise the new control is detached again and
								// the previous control, if any, is re-attached to the link.
								if (SingleLink.WouldCreateParentingCycle())
									SingleLink.AttachNestedControl();
								else
								{
									MessageBox.Show("A circular control reference has been made. A control can not be owned by or parented to itself.");
									DetachControl();
									if (oldControl != null)
									{
										AttachControl(oldControl);
										// restore old command link parent relationship
										SingleLink.AttachNestedControl();
									}
								}
							}
						}
						
						// Note: we need to refresh the bars even when the command is de-assigned (the toolbar remains visible on screen
						// if at least one of its links is visible)
						RefreshBars(true);
					 	// Raised only when the control really changed, and after RefreshBars, so
					 	// handlers see bars that already match the new control.
					 	OnControlChanged(EventArgs.Empty);
					}
				}
				finally
				{
					_updatingTabStop = false;
				}
			}
		}

		/// <summary>
		/// The local TabStop value; this value must be restored each time the parent command
		/// hides (because the embedded control is destroyed) so we can reload the original
		/// TabStop value when the parent command is re-created
		/// </summary>
		internal bool SavedTabStop
		{
			get
			{
				return _tabStop;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the command is enabled.
		/// </summary>
		/// <value>
		/// <b>True</b> if the command is enabled; <b>false</b> otherwise. The default is <b>true</b>.
		/// </value>
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				// The hosted control's Enabled is kept in step with the command's state.
				if (_control != null)
					_control.Enabled = value;
				base.Enabled = value;
			}
		}

		/// <summary>
		/// Determines whether the control associated with the link is active.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixControl.CommandActive", "Gets or sets the value indicating whether the command link can be clicked.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(false)]
		public bool CommandActive
		{
			get
			{
				return _commandActive;
			}
			set
			{
				if (_commandActive != value)
				{
					// The change event fires only on a real change of the value.
					SetBoolean(ref _commandActive, value);
					OnCommandActiveChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Specifies if user input is sent to the underlying control when the RETURN
		/// key is pressed.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixControl.AcceptsReturn", "Gets or sets the value indicating whether the embedded control receives the Return key.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(false)]
		public bool AcceptsReturn
		{
			get
			{
				return _acceptsReturn;
			}
			set
			{				
				SetBoolean(ref _acceptsReturn, value);
			}
		}

		/// <summary>
		/// Determines how the hot frame around the link is displayed.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("CalviNixControl.HotFrame", "Gets or sets the value indicating how the hot frame around the link is drawn.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DefaultValue(HotFrameEnum.Full)]
		public HotFrameEnum HotFrame
		{
			get
			{
				return _hotFrame;
			}
			set
			{
				_hotFrame = value;
				// Only a refresh with false is needed here, while a change of the hosted control
				// uses true.
				RefreshBars(false);
			}
		}

		/// <summary>
		/// Called when the command is clicked.
		/// </summary>
		/// <param name="e">A <see cref="ClickEventArgs"/> object representing the event arguments.</param>
		public override void Invoke(ClickEventArgs e)
		{
			// With a control and CommandActive false, a click only moves focus to the control, and
			// the Click handlers of the base command do not run.
			if (_control != null && _commandActive == false) 
			{
				// make sure control gets the input focus when command is clicked (and CommandActive is false)
				_control.Focus();
				return;
			}
			base.Invoke (e);
		}
	
		private void AttachControl(System.Windows.Forms.Control control)
		{
			_control = control;

			if (!DesignMode)
			{
				// Focus, tab and handle events are hooked only at run time, so the designer's
				// hosted control is left alone. DetachControl unhooks under the same check, so
				// each subscription has a matching removal.
				_control.GotFocus += new EventHandler(OnControlGotFocus);
				_control.LostFocus += new EventHandler(OnControlLostFocus);
				_control.Enter += new EventHandler(OnControlEnter);
				_control.Leave += new EventHandler(OnControlLeave);
				_control.MouseEnter += new EventHandler(OnControlMouseEnter);
				_control.TabStopChanged += new EventHandler(OnControlTabStopChanged);
				_control.HandleCreated += new EventHandler(OnControlHandleCreated);
			}
		}

		private void DetachControl()
		{
			if (!DesignMode)
			{
				_control.GotFocus -= new EventHandler(OnControlGotFocus);
				_control.LostFocus -= new EventHandler(OnControlLostFocus);
				_control.Enter -= new EventHandler(OnControlEnter);
				_control.Leave -= new EventHandler(OnControlLeave);
				_control.MouseEnter -= new EventHandler(OnControlMouseEnter);
				_control.TabStopChanged -= new EventHandler(OnControlTabStopChanged);
				_control.HandleCreated -= new EventHandler(OnControlHandleCreated);
			}
			// Cleared in both modes, so Control reads null after a detach even at design time.
			_control = null;
		}

		/// <summary>
		/// Removes an associated control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void DropControl()
		{
			if (_control != null)
			{
				DetachControl();
			}
		}

		/// <summary>
		/// True when the control has the input focus (persistent input focus); 
		/// depends on the control's state (has focus or not and form being
		/// active).
		/// </summary>
		protected internal override bool HasInputFocus
		{
			get
			{
				// Without a control this always reads false, even if the flag was left set.
				return _control != null && _hasInputFocus;
			}
		}

		/// <summary>
		/// Called when any bar that owns links for this command is popped down.
		/// </summary>
		protected internal override void OnBarPopDown()
		{
			// bar is popped down, remove focus
			_hasInputFocus = false;
		}

		/// <summary>
		/// Called by the link (renderer) when this command's control gets input focus
		/// (IsControlFocused = true), or looses focus (IsControlFocused = false)
		/// </summary>
		protected internal override void LinkReceiveFocus(CalviNixLink cl)
		{
			base.LinkReceiveFocus(cl);
			
			// Focus is forwarded only when the command has exactly one link, so it is never clear
			// which link should receive it.
			if (SingleLink == null)
				return;
			// if we are here, this command is owning just 1 link
			if (_control != null)
			{
				_control.Focus();
			}
		}

		/// <summary>
		/// Called by the bar when a link is added to this command's links collection.
		/// </summary>
		protected internal override void AddCommandLink(CalviNixLink cl)
		{
			// This command keeps only one link at run time: the existing top link is disconnected
			// before the new one is added. In design mode the top link is kept when it already
			// points to this command.
			if (LinkedCommandLinks.Count >= 1)
			{
				// if there's already a link subscribed to this command, disconnect it first
				CalviNixLink tlink = LinkedCommandLinks.Top as CalviNixLink;

				if (DesignMode)
				{
					if (tlink.Command != this)
					{
						tlink.Command = null;
					}
				}
				else
				{
					tlink.Command = null;
				}
			}

			base.AddCommandLink(cl);

			cl.AttachNestedControl();

			// A link that still has the default text takes the command's text when a control is
			// hosted.
			if (_control != null && cl.Text == CalviNixLink.DefaultText)
			{
				// if Text is empty (IDE case)...
				cl.Text = this.Text;
			}
		}

		/// <summary>
		/// Removes the link from this command's links collection.
		/// </summary>
		protected internal override void RemoveCommandLink(CalviNixLink cl)
		{
			// The nested control is detached before the base removes the link, while the link
			// still refers to this command.
			if (cl.HasNestedControl())
				cl.DetachNestedControl(true);
			
			base.RemoveCommandLink(cl);
		}

		private void OnControlGotFocus(object sender, EventArgs e)
		{
			Link_GotFocus();
		}

		private void OnControlLostFocus(object sender, EventArgs e)
		{
			Link_LostFocus();
		}

		private void OnControlEnter(object sender, EventArgs e)
		{
			Link_GotFocus();
		}

		private void OnControlLeave(object sender, EventArgs e)
		{
			Link_LostFocus();
		}

		private void OnControlMouseEnter(object sender, EventArgs e)
		{
			CalviNixLink cl = SingleLink;
			// Hovering the control makes its link the current item only when the bar is not
			// parked, the link is not already current and no bar holds input focus, so the hover
			// does not take the selection from a bar being used with the keyboard.
			if (cl != null && cl.Bar != null && !((ICalviNixBar)cl.Bar).BarIsParked && cl.Bar.BarAddIn.CurrentCL != cl && !BarAddIn.AnyBarHasInputFocus())
			{
				cl.Bar.BarAddIn.SetCurrentItem(cl);
			}
		}

		private void OnControlTabStopChanged(object sender, EventArgs e)
		{
			// Hides the hosted control from the form's tab order and keeps its requested TabStop
			// in _tabStop. The flag stops the write of false below from running this handler again
			// and overwriting the saved value.
			if (!_updatingTabStop)
			{
				_tabStop = _control.TabStop;
				_updatingTabStop = true;
				_control.TabStop = false;
				_updatingTabStop = false;
			}
		}

		private void OnControlHandleCreated(object sender, EventArgs e)
		{
			// Setting TabStop to false would raise TabStopChanged, so the flag is set first to
			// keep the saved value from being overwritten with false.
			_updatingTabStop = true;
			_tabStop = _control.TabStop;
			_control.TabStop = false;
			_updatingTabStop = false;
		}

		private void Link_GotFocus()
		{
			// set input focus depending on the control
			_hasInputFocus = true;
			// make sure owner is dropped
			CalviNixLink cl = SingleLink;
			if (cl != null && cl.Bar != null)
			{
				// Child popups are closed first, then the bar is parked on this link, so keyboard
				// navigation continues from the hosted control.
				cl.Bar.BarAddIn.PopDownAllChildren();
				// park the bar and make sure all the links are layed out
				cl.Bar.BarAddIn.SetCurrentItem(cl);
				cl.Bar.BarAddIn.ParkOnBar();
			}
		}

		private void Link_LostFocus()
		{
			_hasInputFocus = false;
			// check for stack manipulation in progress
			if (!CalviNixStack.CurrentStack.ChangingActiveState && _control != null && !_control.ContainsFocus)
			{
				// Moving focus between hosted controls on the same bar keeps the menus open; they
				// close only when focus leaves all of them.
				if (!ControlOrOtherHasFocus())
				{
					BarAddIn.PopDownAll(true);
				}
			}
		}

		/// <summary>
		/// Checks if the control or any of the other link controls have input focus.
		/// </summary>
		/// <returns>True if the input focus is actually hosted by the command's control or 
		/// or any of the other controls, false otherwise</returns>
		private bool ControlOrOtherHasFocus()
		{
			// check ContainsFocus for all command controls
			CalviNixLink cl = SingleLink;
			if (cl != null && cl.Bar != null)
			{
				foreach (CalviNixLink link in cl.Bar.CommandLinks)
				{
					CalviNixControl cc = link.Command as CalviNixControl;
					if (cc != null && cc.Control != null && cc.Control.ContainsFocus)
						return true;
				}
			}
			return false;
		}

		internal bool FocusFlag
		{
			get
			{
				return _hasInputFocus;
			}
		}

		/// <summary>
		/// Raises the ControlChanged event.
		/// </summary>
		private void OnControlChanged(EventArgs e)
		{
			if (ControlChanged != null)
				ControlChanged(this, e);
		}

		/// <summary>
		/// Raises the CommandActiveChanged event.
		/// </summary>
		private void OnCommandActiveChanged(EventArgs e)
		{
			if (CommandActiveChanged != null)
				CommandActiveChanged(this, e);
		}
	}

	/// <summary>
	/// Thrown every time a <see cref="CalviNix"/> exception occurs.
	/// </summary>
	public class CalviNixException : InvalidOperationException
	{
		/// <summary>
		/// Initializes a new instance of the CalviNixException class.
		/// </summary>
		public CalviNixException() : base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the CalviNixException class with a specified error message.
		/// </summary>
		/// <param name="description">The message that describes the error.</param>
		public CalviNixException(string description) : base(description)
		{
		}
	}
}
