using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Extend a magnifer for Windows controls.
	/// This component is just usefull for WinForm Application and Windows Metro Application without touch full mode.
	/// </summary>
	[ToolboxItem(true)]
	[DefaultProperty("Size")]
	[DefaultEvent("Closed")]
	[ToolboxBitmap(typeof(Resources.Resource), "Magnifier.png")]
	[SRDescription("td:GcMagnifier")]
	[Designer("C1.Win.TouchToolKit.Design.BaseDesigner,C1.Win.C1TouchToolKit.4.Design, Version=4.0.20222.566, Culture=neutral, PublicKeyToken=5e531fc0479701e7")]
	[ProvideProperty("EnableMagnifier", typeof(Control))]
	[LicenseProvider(typeof(LicenseProvider))]
	public class C1Magnify : Component, IExtenderProvider
	{
		/// <summary>
		/// Checks the license on every construction.
		/// </summary>
		public C1Magnify()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Magnify), this);
		}

		#region IExtenderProvider
		/// <summary>
		/// Verify whether the extended property for the object should be shown.
		/// </summary>
		/// <param name="extendee"></param>
		/// <returns></returns>
		public bool CanExtend(object extendee)
		{
			// Any Control can get the EnableMagnifier property.
			return (extendee is Control);
		}
		#endregion //IExtenderProvider
		#region EnableMagnifier property.
		[DefaultValue(false)]
		[SRDescription("pd:GcMagnifier.Enable")]
		[SRCategory("cd:Behavior")]
		public bool GetEnableMagnifier(Control control)
		{
			ControlNativeWindow obj;
			if (_supportControls.TryGetValue(control, out obj))
				return true;
			return false;
		}
		/// <summary>
		/// In design mode, or when the processor isn't needed, the control is only added to the
		/// dictionary with a null window, so GetEnableMagnifier still reports true.
		/// </summary>
		public void SetEnableMagnifier(Control control, bool value)
		{
			if (!value)
			{
				//Remove the extender
				if (_supportControls.ContainsKey(control))
				{
					if (NeedAttachProcessor())
					{
						// Unhooked first, so a control that is disposed later does not call back
						// into this component.
						control.Disposed -= control_Disposed;
						ReleaseControlNativeWindow(_supportControls[control]);
					}
					_supportControls.Remove(control);
				}
			}
			else
			{
				//Add the extendee object into the properties.
				//Attach processor,and listen the window messages
				if (!NeedAttachProcessor())
				{
					_supportControls[control] = null;
					return;
				}

				//1.If replace the former control with the new Control.
				//In the Designer scenario. Add the property form An OldControlA to a OldControlB, then to a new Control A.
				if (_supportControls.ContainsKey(control))
				{
					// A control registered again has its old window released first, so only one
					// native window hooks it.
					control.Disposed -= control_Disposed;
					ReleaseControlNativeWindow(_supportControls[control]);
				}

				//2.If the control is new
				control.Disposed += control_Disposed;
				var processor = new MagnifierProcessor(control, this);
				_supportControls[control] = new ControlNativeWindow(control, processor);
			}
		}
		void control_Disposed(object sender, EventArgs e)
		{
			// A disposed control removes its own entry, which also releases its native window.
			this.SetEnableMagnifier(sender as Control, false);
		}
		#endregion //EnableMagnifier

		#region PopupDelay property.
		private int _popupDelay = 500;
		[DefaultValue(500)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:PopupDelay")]
		public int PopupDelay
		{
			get { return this._popupDelay; }
			set
			{
				// The delay is at least 1; zero or negative values become 1.
				this._popupDelay = value < 1 ? 1 : value;
			}
		}
		#endregion//	PopupDelay property.

		#region MessageWhenClose property.
		MessageWhenClose _messageWhenClose;
		[DefaultValue(MessageWhenClose.None)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:MessageWhenClose")]//MessageWhenClose
		public MessageWhenClose MessageWhenClose
		{
			get { return _messageWhenClose; }
			set { _messageWhenClose = value; }
		}
		#endregion

		#region MessageWhenMove property.
		MessageWhenMove _messageWhenMove = TouchToolKit.MessageWhenMove.Move;
		[DefaultValue(MessageWhenMove.Move)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:MessageWhenMove")]//MessageWhenMove
		public MessageWhenMove MessageWhenMove
		{
			get { return _messageWhenMove; }
			set { _messageWhenMove = value; }
		}
		#endregion

		#region ShowCursor property.
		bool _showCursor;
		[DefaultValue(false)]
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:ShowCursor")]//ShowCursor
		public bool ShowCursor
		{
			get { return _showCursor; }
			set { _showCursor = value; }
		}
		#endregion

		#region Size property.
		Size _size = new Size(100, 100);
		[DefaultValue(typeof(Size), "100,100")]
		[SRCategory("cd:Layout")]
		[SRDescription("pd:Size")]//Size
		public Size Size
		{
			get { return _size; }
			set
			{
				// Width is kept in 1 to 1024 and height in 1 to 768, for example (0, 2000) becomes
				// (1, 768).
				_size = value;
				if (_size.Width < 1)
				{
					_size.Width = 1;
				}
				else if (_size.Width > 1024)
				{
					_size.Width = 1024;
				}
				if (_size.Height < 1)
				{
					_size.Height = 1;
				}
				else if (_size.Height > 768)
				{
					_size.Height = 768;
				}
			}
		}
		#endregion

		#region Shape property.
		MagnifierShape _shape;
		[DefaultValue(MagnifierShape.Circle)]
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:Shape")]//Shape
		public MagnifierShape Shape
		{
			get { return _shape; }
			set { _shape = value; }
		}
		#endregion

		#region BorderWidth property.
		private int _borderWidth = 5;
		/// <summary>
		/// Border width of the magnifier.
		/// </summary>
		[DefaultValue(5)]
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:BorderWidth")]//BorderWidth
		public int BorderWidth
		{
			get
			{
				return this._borderWidth;
			}
			set
			{
				this._borderWidth = value;
				//At least 1 pixel size. Border width should not be 0.
				if (this._borderWidth < 1)
				{
					this._borderWidth = 1;
				}
			}
		}
		#endregion
		#region BorderBackgroundMode property.

		BorderBackground _borderBackgroundMode;
		private Image _borderBackground;
		/// <summary>
		/// Please see <see cref="BorderBackground"/> for detail.
		/// </summary>
		[DefaultValue(TouchToolKit.BorderBackground.Light)]
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:BorderBackgroundMode")]//BorderBackgroundMode
		public BorderBackground BorderBackgroundMode
		{
			get { return _borderBackgroundMode; }
			set { _borderBackgroundMode = value; }
		}
		#endregion
		#region BorderBackground property.

		/// <summary>
		/// Set or get the background iamge when the value of the <see cref="BorderBackgroundMode"/> is <see cref="TouchToolKit.BorderBackground.CustomImage"/>
		/// </summary>
		[DefaultValue(null)]
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:BorderBackground")]//BorderBackground
		public Image BorderBackground
		{
			get { return _borderBackground; }
			set { _borderBackground = value; }
		}

		#endregion

		#region ZoomFactor property.
		float _zoomFactor = 2f;
		[DefaultValue(2f)]
		[SRCategory("cd:Layout")]
		[System.ComponentModel.TypeConverter(typeof(ZoomFactorConvertor))]
		[SRDescription("pd:ZoomFactor")]//ZoomFactor
		public float ZoomFactor
		{
			get { return _zoomFactor; }
			set
			{
				_zoomFactor = value;
				// Kept in 1 to 4; values outside the range are clamped, not rejected.
				if (_zoomFactor < 1f)
				{
					_zoomFactor = 1f;
				}
				else if (_zoomFactor > 4f)
				{
					_zoomFactor = 4f;
				}
			}
		}
		#endregion
		#region IsHorizontalRailEnabled property

		bool _isHorizontalRailEnabled;
		[DefaultValue(false)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:IsHorizontalRailEnabled")]//IsHorizontalRailEnabled
		public bool IsHorizontalRailEnabled
		{
			get { return _isHorizontalRailEnabled; }
			set { _isHorizontalRailEnabled = value; }
		}

		#endregion
		#region IsVerticalRailEnabled property

		bool _isVerticalRailEnabled;
		[DefaultValue(false)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:IsVerticalRailEnabled")]//IsVerticalRailEnabled
		public bool IsVerticalRailEnabled
		{
			get { return _isVerticalRailEnabled; }
			set { _isVerticalRailEnabled = value; }
		}

		#endregion

		#region Events
		/// <summary>
		/// Raised when the position of the magnifier is changed automatically by the code. Please notice that this event will not be raised when user drags the mouse and scrolls the contents.
		/// </summary>
		[SRDescription("ed:GcMagnifier.Move")]
		public event EventHandler<MagnifierEventArgs> Move;

		/// <summary>
		/// Raises the <see cref="Move"/> event.
		/// </summary>
		protected internal virtual void OnMove(MagnifierEventArgs e)
		{
			if (Move != null)
				Move(this, e);
		}
		/// <summary>
		/// Raised when the magnifier has been magnified by the user.
		/// </summary>
		[SRDescription("ed:GcMagnifier.Closed")]
		public event EventHandler<MagnifierEventArgs> Closed;

		/// <summary>
		/// Raises the <see cref="Closed"/> event.
		/// </summary>
		protected internal virtual void OnClosed(MagnifierEventArgs e)
		{
			if (Closed != null)
				Closed(this, e);
		}

		/// <summary>
		/// Raised when the magnifier is going to show. Sets the <see cref="MagnifierShowingEventArgs.Cancel"/> property to true to cancel the showing of the magnifier.
		/// </summary>
		[SRDescription("ed:GcMagnifier.MagnifierShowing")]
		public event EventHandler<MagnifierShowingEventArgs> MagnifierShowing;

		/// <summary>
		/// Raises the <see cref="MagnifierShowing"/> event.
		/// </summary>
		protected internal virtual void OnMagnifierShowing(MagnifierShowingEventArgs e)
		{
			if (MagnifierShowing != null)
				MagnifierShowing(this, e);
		}
		#endregion

		#region Public function

		public void AboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}
		/// <summary>
		/// Dispose everything related to the magnifier.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// In design mode no native windows were created, so there is nothing to release.
			if (!DesignMode)
			{
				foreach (var control in _supportControls.Keys)
				{
					control.Disposed -= control_Disposed;
					ReleaseControlNativeWindow(_supportControls[control]);
				}
			}
			_supportControls.Clear();
			base.Dispose(disposing);
		}
		#endregion
		#region Private

		bool NeedAttachProcessor()
		{

			// Processors are attached only at run time and only when
			// SystemVersionHelper.UpToWindows8 is true.
			return !DesignMode && SystemVersionHelper.UpToWindows8;
		}
		void ReleaseControlNativeWindow(ControlNativeWindow obj)
		{
			if (obj != null)
			{
				// The handle is detached before the processor is disposed, so no message arrives
				// at a disposed processor.
				obj.DetachHandle();
				MagnifierProcessor item = obj.Hooker as MagnifierProcessor;
				if (item != null)
				{
					item.Dispose();
					item = null;
				}
				obj = null;
			}
		}

		Dictionary<Control, ControlNativeWindow> _supportControls = new Dictionary<Control, ControlNativeWindow>();

		#endregion



	}

	/// <summary>
	/// Provides data for the <see cref="C1Magnify.Closed"/> event.
	/// </summary>
	public class MagnifierEventArgs : EventArgs
	{
		private Point _position;
		private Control _targetControl;
		internal MagnifierEventArgs(Point position, Control targetControl)
			: base()
		{
			_position = position;
			_targetControl = targetControl;
		}

		/// <summary>
		/// Gets the position of the magnifier.
		/// </summary>
		public Point Position
		{
			get { return _position; }
		}

		/// <summary>
		/// Gets the control to be magnified.
		/// </summary>
		public Control TargetControl
		{
			get { return _targetControl; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1Magnify.MagnifierShowing"/> event.
	/// </summary>
	public class MagnifierShowingEventArgs : MagnifierEventArgs
	{
		internal MagnifierShowingEventArgs(Point position, Control targetControl)
			: base(position, targetControl)
		{ }

		/// <summary>
		/// Gets or sets a value indicating whether the showing of the magnifier should be canceled.
		/// </summary>
		public bool Cancel { get; set; }
	}
}
