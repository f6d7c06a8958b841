using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Automation;
using System.Windows.Automation.Peers;

namespace C1.Silverlight.Tile
{
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
	public class C1TileBase : C1HeaderedContentControl
	{
		private AutomationPeer _peer;
		internal int _suspendCount;

		/// <summary>
		/// The peer is created once and cached; if the factory returns null the base peer is used,
		/// and the factory is asked again on the next call.
		/// </summary>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			if (_peer == null)
			{
				_peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TileBase));
			}
			return _peer ?? base.OnCreateAutomationPeer();
		}

		#region dependency properties (Command and CommandParameter)

		/// <summary>
		/// Gets or sets an <see cref="T:System.Windows.Input.ICommand"/> this <see cref="C1TileBase"/> should execute.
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
			DependencyProperty.Register("Command", typeof (ICommand),
				typeof (C1TileBase), new PropertyMetadata(null, OnCommandPropertyChanged));

		private static void OnCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((C1TileBase) d).OnCommandChanged(e);
		}

		/// <summary>
		/// Unhooks the old command before hooking the new one so a replaced command no longer
		/// drives IsEnabled.
		/// </summary>
		private void OnCommandChanged(DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue != null)
			{
				((ICommand) e.OldValue).CanExecuteChanged -= C1Tile_CanExecuteChanged;
			}

			if (e.NewValue != null)
			{
				((ICommand) e.NewValue).CanExecuteChanged += C1Tile_CanExecuteChanged;
			}

			// Re-evaluates right away, because the new command's CanExecute may differ from the
			// old one's before it ever raises CanExecuteChanged.
			C1Tile_CanExecuteChanged(this, null);
		}

		private void C1Tile_CanExecuteChanged(object sender, System.EventArgs e)
		{
			UpdateCanExecuteState();
		}

		/// <summary>
		/// Gets or sets a parameter of the command of the <see cref="C1TileBase"/>.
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
			DependencyProperty.Register("CommandParameter", typeof (object),
				typeof (C1TileBase), new PropertyMetadata(null, OnCommandParameterPropertyChanged));

		/// <summary>
		/// CanExecute takes the parameter, so a new parameter can flip the enabled state.
		/// </summary>
		private static void OnCommandParameterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((C1TileBase)d).C1Tile_CanExecuteChanged(d, null);
		}

		#endregion

		/// <summary>
		/// Determines whether the tile is updated by the <see cref="C1TileService"/>.
		/// </summary>
		public bool IsFrozen
		{
			get { return (bool) GetValue(IsFrozenProperty); }
			set { SetValue(IsFrozenProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="IsFrozen"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsFrozenProperty =
			DependencyProperty.Register("IsFrozen", typeof (bool),
				typeof (C1TileBase), new PropertyMetadata(false, OnIsFrozenChanged));

		/// <summary>
		/// Keeps the service's frozen set in step with the property on every change.
		/// </summary>
		private static void OnIsFrozenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1TileBase tile = (C1TileBase) d;
			if ((bool) e.NewValue)
			{
				C1TileService.FreezeTile(tile);
			}
			else
			{
				C1TileService.UnfreezeTile(tile);
			}
		}

		/// <summary>
		/// Occurs when the tile is clicked.
		/// </summary>
		public event System.EventHandler Click;

		#region dependency properties (ContentTemplateSelector)
		/// <summary>
		/// Gets or sets the object that contains additional information for selecting the appropriate
		/// <see cref="T:System.Windows.DataTemplate"/> of the tile.
		/// </summary>
		public C1DataTemplateSelector ContentTemplateSelector
		{
			get { return (C1DataTemplateSelector)GetValue(ContentTemplateSelectorProperty); }
			set { SetValue(ContentTemplateSelectorProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="ContentTemplateSelector"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentTemplateSelectorProperty =
			DependencyProperty.Register
				(
					"ContentTemplateSelector",
					typeof (C1DataTemplateSelector),
					typeof (C1TileBase),
					new PropertyMetadata(null,
					                     OnContentTemplateSelectorChanged)
					);

		private static void OnContentTemplateSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var tile = d as C1TileBase;
			tile.OnContentTemplateSelectorChanged((C1DataTemplateSelector)e.OldValue, (C1DataTemplateSelector)e.NewValue);
		}

		protected virtual void OnContentTemplateSelectorChanged(C1DataTemplateSelector oldContentTemplateSelector,
															  C1DataTemplateSelector newContentTemplateSelector)
		{
		}
		#endregion

		#region event (ListenContentTemplate)
		/// <summary>
		/// This is an internal property that allows inherited controls to change ContentTemplate correctly
		/// even if it is not set via style.
		/// </summary>
		private static readonly DependencyProperty ListenContentTemplateProperty =
			DependencyProperty.Register
				(
					"ListenContentTemplate",
					typeof(DataTemplate),
					typeof(C1TileBase),
			 		new PropertyMetadata(OnContentTemplateChanged)
					);

		private static void OnContentTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var tile = d as C1TileBase;
			tile.OnContentTemplateChanged((DataTemplate)e.OldValue, (DataTemplate)e.NewValue);
		}

		protected virtual void OnContentTemplateChanged(DataTemplate oldContentTemplate, DataTemplate newContentTemplate)
		{
		}
		#endregion

		#region constructors
		/// <summary>
		/// _isEnabled starts true so a command that can execute before the template is applied
		/// re-enables the tile.
		/// </summary>
		public C1TileBase()
		{
			DefaultStyleKey = typeof(C1TileBase);
			_isEnabled = true;

			Loaded += (s, e) => OnLoaded();
			Unloaded += (s, e) => OnUnloaded();
		}

		#endregion

		protected virtual void OnLoaded()
		{
			C1TileService.Register(this);
		}

		protected virtual void OnUnloaded()
		{
			C1TileService.Unregister(this);
		}

	    public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
            if (!_disabledByCommand)
                _isEnabled = IsEnabled;
		}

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
		/// Updates tile's content.
		/// </summary>
		public virtual void UpdateTile()
		{
		}

		/// <summary>
		/// IsEnabled is saved in _isEnabled only on the first switch to disabled, so repeated
		/// CanExecute=false calls keep the user's value and not the forced false. When the command
		/// can execute again, that saved value is restored.
		/// </summary>
		protected void UpdateCanExecuteState()
		{
			if (Command != null)
			{
				var calviNix = Command as CalviNix;
				// CalviNix gets the tile as an extra argument; any other ICommand sees only the
				// parameter.
				bool canExecute = (calviNix != null) ? calviNix.CanExecute(CommandParameter, this) : Command.CanExecute(CommandParameter);
				if (canExecute)
				{
					IsEnabled = _isEnabled;
					_disabledByCommand = false;
				}
				else
				{
					if (!_disabledByCommand)
					{
						_isEnabled = IsEnabled;
						_disabledByCommand = true;
					}
					IsEnabled = false;
				}
			}
			// Runs even with no command, so the visual state still follows IsEnabled.
			ChangeVisualStateCommon(false);
		}

		private void ExecuteCommand()
		{
			if (Command != null)
			{
				var calviNix = Command as CalviNix;
				if (calviNix != null)
				{
					if(calviNix.CanExecute(CommandParameter, this))
						calviNix.Execute(CommandParameter, this);
				}
				else if (Command.CanExecute(CommandParameter))
					Command.Execute(CommandParameter);
			}
		}

		bool _isEnabled;
		bool _disabledByCommand;
		Point _mouseLeftButtonDownPosition;
		/// <summary>
		/// The press position is kept so the release can tell a click from a drag.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			_mouseLeftButtonDownPosition = e.GetPosition(this);
			base.OnMouseLeftButtonDown(e);
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			Point p = e.GetPosition(this);
			// Manhattan distance under 10 pixels counts as a click. For example, a move of 4 right
			// and 5 down gives 9, which is a click; 6 and 5 gives 11, which is not.
			if (Math.Abs(p.X - _mouseLeftButtonDownPosition.X) + Math.Abs(p.Y - _mouseLeftButtonDownPosition.Y) < 10)
			{
				AutomationTileBaseClick();
			} 			
		}

		/// <summary>
		/// This method is used to simulate the click on this tile. It's internal and is only used for automation.
		/// Please use AutomationPeer.Invoke to simulate user clicking on tile.
		/// </summary>
		[BrowsableAttribute(false)]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void AutomationTileBaseClick()
		{
			if (Click != null)
				Click(this, new System.EventArgs());
			ExecuteCommand();
		}

		public override string ToString()
		{
			return (Header is string) ? (string)Header : base.ToString();
		}
	}
}
