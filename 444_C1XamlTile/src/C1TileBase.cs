using System;
using System.ComponentModel;
using System.Windows.Input;
using C1.Util.Licensing;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.Tile
{
	/// <summary>
	/// Represents the base class for <see cref="C1Tile"/> and <see cref="C1FlipTile"/> controls.
	/// </summary>
	[LicenseProvider()]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    public class C1TileBase : C1HeaderedContentControl
	{

		/// <summary>
		/// Gets an AutomationPeer for this control.
		/// </summary>
		/// <returns>An automation peer for this control.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			// The peer is created once and cached, so every later call returns the same instance.
			if (_peer == null)
				_peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TileBase));

			// When the factory yields no peer, the base peer is returned and nothing is cached, so
			// the factory is asked again on the next call.
			if (_peer == null)
				return base.OnCreateAutomationPeer();

			return _peer;
		}

		#region Command

		/// <summary>
		/// Gets or sets a command to invoke when the tile is clicked.
		/// </summary>
		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="Command"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CommandProperty =
			DependencyProperty.Register(
				"Command", typeof(ICommand), typeof(C1TileBase), new PropertyMetadata(null, OnCommandPropertyChanged));

		private static void OnCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((C1TileBase)d).OnCommandChanged(e);
		}

		private void OnCommandChanged(DependencyPropertyChangedEventArgs e)
		{
			// Unhooking the old command first keeps a replaced command from still toggling this
			// tile's enabled state.
			if (e.OldValue != null)
			{
				((ICommand)e.OldValue).CanExecuteChanged -= C1Tile_CanExecuteChanged;
			}

			if (e.NewValue != null)
			{
				((ICommand)e.NewValue).CanExecuteChanged += C1Tile_CanExecuteChanged;
			}

			// Re-evaluates at once, so a command that cannot execute disables the tile right away
			// instead of waiting for its first CanExecuteChanged.
			this.C1Tile_CanExecuteChanged(this, null);
		}

		private void C1Tile_CanExecuteChanged(object sender, EventArgs e)
		{
			this.UpdateCanExecuteState();
		}
		#endregion

		#region CommandParameter

		/// <summary>
		/// Gets or sets an argument that passes to the Command.
		/// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
		/// Identifies the <see cref="CommandParameter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(
            	"CommandParameter", typeof(object), typeof(C1TileBase), new PropertyMetadata(null, OnCommandParameterPropertyChanged));

		/// <summary>
		/// CanExecute can depend on the parameter, so a new parameter re-runs the enabled check.
		/// </summary>
		private static void OnCommandParameterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((C1TileBase)d).C1Tile_CanExecuteChanged(d, null);
		}

        #endregion	

		#region IsFrozen

		/// <summary>
		/// Gets or sets whether this tile is frozen, so that its content changes are not animated.
		/// </summary>
		public bool IsFrozen
		{
			get { return (bool)GetValue(IsFrozenProperty); }
			set { SetValue(IsFrozenProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="IsFrozen"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsFrozenProperty =
			DependencyProperty.Register(
				"IsFrozen", typeof(bool), typeof(C1TileBase), new PropertyMetadata(false, OnIsFrozenChanged));

		private static void OnIsFrozenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var tile = (C1TileBase)d;
			if ((bool)e.NewValue)
			{
				C1TileService.FreezeTile(tile);
			}
			else
			{
				C1TileService.UnfreezeTile(tile);
			}
		}
		#endregion

		/// <summary>
		/// Occurs when the <see cref="C1Tile"/> is clicked.
		/// </summary>
		public event EventHandler Click;

		private AutomationPeer _peer = null;
		/// <summary>
		/// Internal counter that the shown code never changes; it is left to other members of the
		/// assembly.
		/// </summary>
		internal int _suspendCount;
		/// <summary>
		/// Enabled state to restore once the command can execute again; starts true and is
		/// refreshed when the template is applied.
		/// </summary>
		private bool _isEnabled;
		private bool _disabledByCommand;


		/// <summary>
		/// Initializes a new instance of the <see cref="C1TileBase"/> class.
		/// </summary>
		public C1TileBase()
		{
			_isEnabled = true;
			LicenseHelper.License(typeof(C1TileBase), this);

			DefaultStyleKey = typeof(C1TileBase);
			// The handlers call the virtual hooks, so overrides take part in service registration
			// whenever the tile enters or leaves the tree.
			Loaded += (s, e) => OnLoaded();
			Unloaded += (s, e) => OnUnloaded();
		}

		/// <summary>
		/// Called before the Loaded event occurs. This method must be called
		/// by any class overriding this method.
		/// </summary>
		protected virtual void OnLoaded()
		{
			C1TileService.Register(this);
		}

		/// <summary>
		/// Called before the Unloaded event occurs. This method must be called
		/// by any class overriding this method.
		/// </summary>
		protected virtual void OnUnloaded()
		{
			C1TileService.Unregister(this);
		}

		/// <summary>
		/// Builds the visual tree for the <see cref="C1TileBase"/> control when a new template is applied.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// Takes the enabled state at template time as the value to restore after a command
			// turns it off, unless the command has already forced it to false.
			if (!_disabledByCommand)
				_isEnabled = this.IsEnabled;
		}

		/// <summary>
		/// Sets the current visual state.
		/// </summary>
		/// <param name="useTransitions">True to use transitions when updating the visual state, false to snap directly to the new visual state.</param>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			if (!IsEnabled)
			{
				VisualStateHelper.GoToState(this, "Disabled", useTransitions);
			}
			else
			{
				VisualStateHelper.GoToState(this, "Normal", useTransitions);
			}
		}

		/// <summary>
		/// Updates the <see cref="C1TileBase"/> on each tick of the timer.
		/// </summary>
		public virtual void UpdateTile()
		{
		}

		/// <summary>
		/// Updates whether the <see cref="C1TileBase"/> can be executed.
		/// </summary>
		protected void UpdateCanExecuteState()
		{
			if (Command != null)
			{

				var canExecute = this.Command.CanExecute(CommandParameter);
				if (canExecute)
				{
					IsEnabled = _isEnabled;						
					_disabledByCommand = false;
				}
				else
				{
					// Stores the current state before disabling, so it can be restored once
					// CanExecute becomes true; a second false result keeps the stored state.
					if (!_disabledByCommand)
					{
						_isEnabled = IsEnabled;
						_disabledByCommand = true;
					}
					IsEnabled = false;
				}
			}
			// The visual state is refreshed even with no command, without transitions, so it
			// always matches IsEnabled.
			ChangeVisualStateCommon(false);
		}

		private void ExecuteCommand()
		{
			if (Command != null)
			{
				if (Command.CanExecute(CommandParameter))
				{
					Command.Execute(CommandParameter);
				}
			}
			
		}

		#region mouse action

		private Point _mouseLeftButtonDownPosition;

		/// <summary>
		/// Called before the PointerPressed event occurs.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnPointerPressed(PointerRoutedEventArgs e)
		{
			_mouseLeftButtonDownPosition = e.GetCurrentPoint(this).Position;
			base.OnPointerPressed(e);
		}

		/// <summary>
		/// OnPointerReleased override.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPointerReleased(PointerRoutedEventArgs e)
		{
			base.OnPointerReleased(e);
			var point = e.GetCurrentPoint(this).Position;
			// Counts as a click only when the pointer moved less than 10 units in total X plus Y.
			// Example: down at (0,0), up at (4,5) gives 9, a click; up at (6,5) gives 11, none.
			if (Math.Abs(point.X - _mouseLeftButtonDownPosition.X) + Math.Abs(point.Y - _mouseLeftButtonDownPosition.Y) < 10)
			{
				AutomationTileBaseClick();
			}
		}

		#endregion mouse action

		/// <summary>
		/// For internal use.
		/// <para>
		/// Invokes the tile's LeftButtonClick event. This is used for the automation.
		/// </para>
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AutomationTileBaseClick()
		{
			// Click handlers run before the command executes.
			if (Click != null)
				Click(this, new EventArgs());
			ExecuteCommand();
		}

		/// <summary>
		/// Returns a string representation of this instance.
		/// </summary>
		/// <returns>
		/// A string representation of this instance.
		/// </returns>
		public override string ToString()
		{
			// A string header doubles as the tile's display text; any other header falls back to
			// the type name.
			if (Header is string)
				return (string)Header;
			return base.ToString();
		}
	}
}
