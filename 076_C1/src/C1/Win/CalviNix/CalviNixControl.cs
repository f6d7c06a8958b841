namespace C1.Win.CalviNix {
	using System;
	using System.Windows.Forms;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.Security.Permissions;

	/// <summary>
	/// Command that allows to include arbitrary controls in a menu or toolbar (via the Control property).
	/// </summary>
	[App.Util.Localization.H("CalviNixControl", "Command that allows to include arbitrary controls in a menu or toolbar (via the Control property).")]
	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
	public class CalviNixControl : CalviNix
	{
		#region ** fields
		Control _control = null;
		bool _focusHasBeenSetToControl = false;
		bool _commandActive = false;
		HotFrameEnum _hotFrame = HotFrameEnum.Full;
		bool _acceptsReturn = false;
		#endregion

		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="CalviNixControl"/> class.
		/// </summary>
		public CalviNixControl()
			: base()
		{
		}
		#endregion

		#region ** linkInstance
		CalviNixLink linkInstance
		{
			get
			{
				// A link is returned only when exactly one is stacked, so zero links or several
				// both give null, and focus and hover handling then do nothing.
				return (LinkStack.Count == 1) ? LinkStack[0] as CalviNixLink : null;
			}
		}
		#endregion

		#region ** events
		EventHandler _controlChanged;
		EventHandler _commandActiveChanged;

		/// <summary>
		/// Event fired when the Control property of command is changed.
		/// </summary>
		[
		App.Util.Localization.H("CalviNixControl.ControlChanged", "Event fired when the Control property of command is changed."),
		]
		public event EventHandler ControlChanged
		{
			add
			{
				_controlChanged += value;
			}
			remove
			{
				_controlChanged -= value;
			}
		}

		/// <summary>
		/// Event fired when the CommandActive property of command is changed.
		/// </summary>
		[
		App.Util.Localization.H("CalviNixControl.CommandActiveChanged", "Event fired when the CommandActive property of command is changed."),
		]
		public event EventHandler CommandActiveChanged
		{
			add
			{
				_commandActiveChanged += value;
			}
			remove
			{
				_commandActiveChanged -= value;
			}
		}
		#endregion

		#region ** properties

		/// <summary>
		/// Gets or sets the arbitrary control attached to the command.
		/// </summary>
		[
		App.Util.Localization.I("Behavior"),
		DefaultValue(null),
		App.Util.Localization.H("CalviNixControl.Control", "Gets or sets the arbitrary control attached to the command."),
		EditorBrowsable(EditorBrowsableState.Always)
		]
		public Control Control
		{
			get
			{
				return _control;
			}
			set
			{
				// CheckNonEmpty runs before any change, so nothing is altered when it rejects the
				// call.
				CheckNonEmpty();

				IsCustomized = false;

				if (_control != value)
				{
					// The old control is always unhooked first, so its focus and hover events stop
					// reaching this command.
					if (_control != null)
						DetachControl();

					if (value != null)
					{
						AttachControl(value);
						
						// Do NOT allow to point to the embedded control via Tab navigation.
						_control.TabStop = false;

						// Only a single attached link is refreshed here. With no link, or with
						// several, the link picks the control up later in AddCommandLink.
						if (linkInstance != null)
							// Update the control on link.
							linkInstance.AttachControl();
					}
					RefreshBars(true);
					OnControlChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control and all its child controls are
		/// enabled.
		/// </summary>
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				// The embedded control follows the command's enabled state before the base updates
				// the link.
				if (_control != null)
					_control.Enabled = value;
				base.Enabled = value;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the command link can be clicked.
		/// </summary>
		[
		App.Util.Localization.I("Behavior"),
		EditorBrowsable(EditorBrowsableState.Always),
		DefaultValue(false),
		App.Util.Localization.H("CalviNixControl.CommandActive", "Gets or sets the value indicating whether the command link can be clicked."),
		]
		public bool CommandActive
		{
			get
			{
				return _commandActive;
			}
			set
			{
				SetBoolean(ref _commandActive, value);
				OnCommandActiveChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the embedded control receives the Return key.
		/// </summary>
		[
		App.Util.Localization.I("Behavior"),
		App.Util.Localization.H("CalviNixControl.AcceptsReturn", "Gets or sets the value indicating whether the embedded control receives the Return key."),
		EditorBrowsable(EditorBrowsableState.Always),
		DefaultValue(false)
		]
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
		/// Gets or sets the value indicating how the hot frame around the link is drawn.
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Always),
		DefaultValue(HotFrameEnum.Full),
		App.Util.Localization.I("Behavior"),
		App.Util.Localization.H("CalviNixControl.HotFrame", "Gets or sets the value indicating how the hot frame around the link is drawn.")
		]
		public HotFrameEnum HotFrame
		{
			get
			{
				return _hotFrame;
			}
			set
			{
				_hotFrame = value;
				RefreshBars(false);
			}
		}
		#endregion

		#region ** methods

		/// <summary>
		/// Method call when a user clicks on the command.
		/// </summary>
		/// <param name="e">Event args.</param>
		/// <remarks>
		/// Do not call the lower level implemenetation if CommandActive property is set to false and
		/// <see cref="Control"/> property is set.
		/// </remarks>
		public override void Invoke(ClickEventArgs e)
		{
			// Set the focus to the control.
			if (_control != null && !_commandActive)
			{
				// Do NOT close the parent Combobox dropdown list after SetFocus to the editor control.
				// GotFocus event will take care of activating the link and the parent combo.
				_control.Focus();

				// The base invoke is skipped, so no click event fires while CommandActive is false
				// and a control is attached.
				return;
			}
			base.Invoke(e);
		}
		#endregion

		#region ** private helpers
		private void AttachControl(Control value)
		{
			_control = value;
			// Handlers are hooked only at run time. DetachControl checks the same condition, so
			// the add and remove calls stay paired.
			if (!DesignMode)
			{
				// Connect Got/Lost focus to the control.
				_control.GotFocus += new EventHandler(CommandControl_GotFocus);
				_control.LostFocus += new EventHandler(CommandControl_LostFocus);
				// Connect Enter/Leave to the control.
				_control.Enter += new EventHandler(_control_Enter);
				_control.Leave += new EventHandler(_control_Leave);
				// Connect Mouse hover to the control.
				_control.MouseEnter += new EventHandler(_control_MouseEnter);
			}
		}

		private void DetachControl()
		{
			// The delegates here are new instances, but they bind the same target and method as
			// the ones added, so removing them still works.
			if (!DesignMode)
			{
				_control.GotFocus -= new EventHandler(CommandControl_GotFocus);
				_control.LostFocus -= new EventHandler(CommandControl_LostFocus);
				_control.Enter -= new EventHandler(_control_Enter);
				_control.Leave -= new EventHandler(_control_Leave);
				_control.MouseEnter -= new EventHandler(_control_MouseEnter);
			}
			_control = null;
		}

		internal void DetachFromControl()
		{
			if (_control != null)
			{
				DetachControl();
			}
		}
		#endregion
		#region ** overrides
		protected internal override bool HasInputFocus
		{
			get
			{
				return _control != null && _focusHasBeenSetToControl;
			}
		}

		protected internal override void OnBarPopDown()
		{
			// Closing the bar clears the focus flag, because the control may lose visibility
			// without raising LostFocus.
			_focusHasBeenSetToControl = false;
		}

		protected internal override void LinkReceiveFocus(CalviNixLink cl)
		{
			base.LinkReceiveFocus(cl);

			// Focus is forwarded only when a single link exists.
			if (linkInstance == null)
				return;

			if (_control != null)
			{
				// Do NOT close the parent Combobox dropdown list after SetFocus to the editor control.
				_control.Focus();
			}
		}

		protected internal override void AddCommandLink(CalviNixLink cl)
		{
			// A command keeps at most one live link, so the previous top link is unbound before
			// the new one is pushed.
			if (LinkStack.Count >= 1)
			{
				CalviNixLink	prevCommandLink = (CalviNixLink)LinkStack.Top;
				prevCommandLink.Command = null;
			}

			base.AddCommandLink(cl);
			cl.AttachControl();

			// Propagate Text from control to CommandLink.
			if (_control != null && cl.Text == CalviNixLink.DefaultText)
				cl.Text = this.Text;
		}

		// Remove embedded control from a dismissed bar.
		// The control is not disposable.
		protected internal override void RemoveCommandLink(CalviNixLink cl)
		{
			// The embedded control is detached from its parent rather than disposed, so it stays
			// usable after the bar is dismissed.
			if (cl.HasControl())
				cl.LinkedControl.Parent = null;

			base.RemoveCommandLink(cl);
		}
		#endregion

		#region ** control event handlers
		private void CommandControl_GotFocus(object sender, EventArgs e)
		{
			ControlGotFocus();
		}

		private void CommandControl_LostFocus(object sender, EventArgs e)
		{
			ControlLostFocus();
		}

		/// <summary>
		/// Enter/Leave and GotFocus/LostFocus both route to the same helpers. The helpers only set
		/// flags and selection, so being called twice does no harm.
		/// </summary>
		private void _control_Enter(object sender, EventArgs e)
		{
			ControlGotFocus();
		}

		private void _control_Leave(object sender, EventArgs e)
		{
			ControlLostFocus();
		}
		#endregion

        #region Hot Tracking
        /// <summary>
        /// Selects the link on its bar when the mouse enters the control.
        /// </summary>
        private void _control_MouseEnter(object sender, EventArgs e)
        {
            CalviNixLink cl = linkInstance;

            if (cl == null)
                return;

            // Hover only moves the selection on a live, unparked bar, and never while some command
            // owns focus, so that mouse movement does not steal the locked selection from a
            // control being edited.
            if (cl.OwnerBar != null
                && !cl.OwnerBar.BarIsParked
                && cl.OwnerBar.BarAddIn.SelectedLink != cl
                && !CommandBarController.AnyCommandHasFocus())
            {
                cl.OwnerBar.BarAddIn.SetSelectedLink(cl);
            }
        }
        #endregion

        #region Support for modal combox
        private void ControlGotFocus()
        {
			// Important: do not use _control.ContainsFocus! It fires too early.
			_focusHasBeenSetToControl = true;

            CalviNixLink cl = linkInstance;
			if (cl != null && cl.OwnerBar != null)
			{
				// Order matters: child menus are closed first, then this link is selected, then
				// selection is locked so that hot tracking cannot move it while the control is
				// being edited.
				cl.OwnerBar.BarAddIn.CloseOwnChildren();
				cl.OwnerBar.BarAddIn.SetSelectedLink(cl);
				cl.OwnerBar.BarAddIn.LockSelection();
			}

        }

        private void ControlLostFocus()
        {
			_focusHasBeenSetToControl = false;

			// Only close every bar when no dropdown is open and neither this control nor any other
			// embedded control on the same bar holds focus. Without these checks, moving focus
			// from one embedded box to another on the same bar would close the menu.
			if (!PopupStack.Instance.HasOpenDropDown && _control != null
				&& !_control.ContainsFocus && !IsAnyEmbeddedControlOnBarContainsFocus())
			{
				CommandBarController.CloseAllBars(true);
			}
        }

		bool IsAnyEmbeddedControlOnBarContainsFocus()
		{
			CalviNixControl tco = null;

			if (linkInstance != null && linkInstance.OwnerBar != null)
			{
				foreach (CalviNixLink cl in linkInstance.OwnerBar.CommandLinks)
				{
					tco = cl.Command as CalviNixControl;
					if (tco != null && tco.Control != null)
					{
						if (tco.Control.ContainsFocus)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
        #endregion

		#region ** on events
		internal bool ControlFocused
		{
			get
			{
				return _focusHasBeenSetToControl;
			}
		}

		///<summary>
		///Raises the <see cref="ControlChanged"/> event
		///</summary>
		///<param name="e">An <see cref="EventArgs"/> instance that contains the event data.</param>
		private void OnControlChanged(EventArgs e)
		{
			if (_controlChanged != null)
				_controlChanged(this, e);
		}

		///<summary>
		///Raises the <see cref="CommandActiveChanged"/> event
		///</summary>
		///<param name="e">An <see cref="EventArgs"/> instance that contains the event data.</param>
		private void OnCommandActiveChanged(EventArgs e)
		{
			if (_commandActiveChanged != null)
				_commandActiveChanged(this, e);
		}
		#endregion
	}
}
