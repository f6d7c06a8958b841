using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using C1.Util.Licensing;
using C1.Win.TouchToolKit.Resources;
namespace C1.Win.TouchToolKit {
	internal class FontHelper {
		public static Font ChangeFontSize(Font font, float newFontSize) {
			return new Font(font.FontFamily,
				newFontSize,
				font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
		}
		/// <summary>
		/// Rescales a font from one scale factor to another while keeping the fractional part of
		/// the original point size. For example, with size 9.75, currentFactor 1.25 and
		/// targetFactor 1.5, the unscaled size 7.8 snaps to 8.75, then 8.75 * 1.5 = 13.125 snaps
		/// down to 12.75.
		/// </summary>
		public static Font ChangeFontSize(Font font,float currentFactor, float targetFactor) {
			float size=font.Size;
			float low=(float)Math.Truncate(size);
			float dValue=size-low;
			// Three decimals keeps float error from making equal fractions compare as different.
			dValue=(float)Math.Round(dValue,3);
			float size1=font.Size/currentFactor;
			float low1=(float)Math.Truncate(size1);
			float dValue1=size1-low1;
			dValue1=(float)Math.Round(dValue1,3);
			// Snap the unscaled size to the original fraction. A smaller fraction keeps the
			// integer part (7.8 with fraction 0.75 would become 7.75). A larger one moves to the
			// next integer (7.8 becomes 8.75). Equal fractions leave it unchanged.
			if(dValue1<dValue)
				size1=low1+dValue;
			else if(dValue1>dValue)
				size1=low1+1+dValue;
			float size2=size1*targetFactor;
			float low2=(float)Math.Truncate(size2);
			float dValue2=size2-low2;
			dValue2=(float)Math.Round(dValue2,3);
			// Snap the scaled size to the original fraction, this time never upward. A smaller
			// fraction drops one integer (13.125 becomes 12.75), and a larger one keeps the
			// integer part.
			if(dValue2<dValue)
				size2=low2-1+dValue;
			else if(dValue2>dValue)
				size2=low2+dValue;
			// Rounding to three decimals removes float noise left by the divisions, such as
			// 7.8000002.
			size2=(float)Math.Round(size2,3);
			return ChangeFontSize(font,size2);
		}
		static bool IsEqual(float value1,float value2)
		{
			return Math.Abs(value1-value2)<0.00000001f;
		}
	}
	internal class ImageHelper {
		/// <summary>
		/// Returns a new bitmap that the caller owns. The source image is left untouched.
		/// </summary>
		public static Image GrayImage(Image image) {
			using(ImageAttributes attributes = GetImageAttributes(GetGrayColorMatrix())) {
				return GetImage(image, attributes);
			}
		}
		/// <summary>
		/// Returns a new bitmap that the caller owns. The result is the source drawn at reduced
		/// opacity over white.
		/// </summary>
		public static Image LightImage(Image image) {
			using(ImageAttributes attributes=GetImageAttributes(GetLightColorMatrix())) {
				return GetImage(image, attributes);
			}
		}
		private static Image GetImage(Image image,ImageAttributes attributes) {
			Image pict=new Bitmap(image.Width,image.Height,PixelFormat.Format32bppArgb);
			// Get a graphics object from the new image
			Graphics g=Graphics.FromImage(pict);
			// Create the drawing area
			Rectangle loc=new Rectangle(Point.Empty, image.Size);
			// The white fill is the backdrop for transparent pixels. The faded image from
			// LightImage blends onto it, so the result has no transparent areas.
			g.FillRectangle(Brushes.White, loc);
			g.DrawImage(image, loc,0,0,image.Width,image.Height,GraphicsUnit.Pixel,attributes);
			g.Dispose();
			return pict;
		}
		/// <summary>
		/// Copies what is on screen over the control's client area. Anything covering the control
		/// is captured too. The caller owns the returned bitmap.
		/// </summary>
		public static Image GetSnapShort(Control control) {
			using(Graphics gc=control.CreateGraphics()) {
				PointF dpiScale = User32.GetDPIScale(control);

				Size temp=control.ClientSize;
				// Size and origin are both multiplied by the factor from GetDPIScale, so the
				// bitmap and the CopyFromScreen source use the same units. The int casts truncate,
				// so a fractional pixel at the edge is dropped.
				temp.Width = (int)(temp.Width * dpiScale.X);
				temp.Height = (int)(temp.Height * dpiScale.Y);

				Bitmap memoryImage=new Bitmap(temp.Width,temp.Height,gc);
				using(Graphics mg=Graphics.FromImage(memoryImage)) {
					Point tp=control.PointToScreen(Point.Empty);
					tp.X = (int)(tp.X * dpiScale.X);
					tp.Y = (int)(tp.Y * dpiScale.Y);
					mg.CopyFromScreen(tp.X,tp.Y,0,0,temp);
					// Only the Graphics is disposed here. The bitmap itself is returned alive.
					return memoryImage;
				}
			}
		}
		private static ImageAttributes GetImageAttributes(ColorMatrix colorMatrix) {
			ImageAttributes image=new ImageAttributes();
			image.ClearColorKey();
			image.SetColorMatrix(colorMatrix);
			return image;
		}
		/// <summary>
		/// Each of the first three rows feeds the same weight to the R, G and B outputs, so every
		/// output pixel has equal channels and comes out gray. The last row adds the same constant
		/// to each channel, which lifts the result toward white.
		/// </summary>
		private static ColorMatrix GetGrayColorMatrix() {
			return new ColorMatrix(new float[][]{
													new float[]{0.2125f,0.2125f,0.2125f,0,0},
													new float[]{0.2577f,0.2577f,0.2577f,0,0},
													new float[]{0.0361f,0.0361f,0.0361f,0,0},
													new float[]{    0,    0,    0,1,0},
													new float[]{0.38f,0.38f,0.38f,0,1}});
		}
		/// <summary>
		/// Colors pass through unchanged and only alpha is scaled, to 0.2. Drawn over the white
		/// fill, the image appears faded.
		/// </summary>
		private static ColorMatrix GetLightColorMatrix() {
			return 	new ColorMatrix(new float[][]{
													new float[]{    1,    0,    0,   0, 0},
													new float[]{    0,    1,    0,   0, 0},
													new float[]{    0,    0,    1,   0, 0},
													new float[]{    0,    0,    0, 0.2f,0},
													new float[]{    0,    0,    0,   0, 1}});
		}
	}
	/// <summary>
	/// Subclasses a set of top-level windows so that their caption activation state is kept in
	/// step. Focus moving between registered windows does not draw any of them as inactive.
	/// </summary>
	class WindowsActivateManager:IDisposable {
		internal const int WM_DESTROY = 0x0002;
		internal const int WM_ACTIVATE = 0x0006;
		internal const int WM_NCACTIVATE = 0x0086;
		Dictionary<IntPtr, Subclass> _handles = new Dictionary<IntPtr, Subclass>();
		bool _isActivateMessage = false;
		public WindowsActivateManager() { }
		/// <summary>
		/// Returns false for a zero handle or one already registered, so a window is never
		/// subclassed twice.
		/// </summary>
		public bool Register(IntPtr windowHandle) {
			if(windowHandle == IntPtr.Zero) return false;
			if(!_handles.ContainsKey(windowHandle)) {
				_handles[windowHandle] = new Subclass(this, windowHandle);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Returns how many handles were newly subclassed. A null array gives 0, and zero or
		/// repeated handles are skipped.
		/// </summary>
		public int Register(IntPtr[] windowHandles) {
			if(windowHandles == null) return 0;
			int count = 0;
			foreach(IntPtr p in windowHandles) {
				if(p != IntPtr.Zero && !_handles.ContainsKey(p)) {
					_handles[p] = new Subclass(this, p);
					count++;
				}
			}
			return count;
		}
		public void Unregister(IntPtr windowHandle) {
			if(_handles.ContainsKey(windowHandle)) {
				Subclass winForm = _handles[windowHandle];
				// The entry is removed before the subclass is released, so the manager never holds
				// a released window.
				_handles.Remove(windowHandle);
				winForm.Dispose();
			}
		}
		public void UnregisterAll() {
			foreach(Subclass winForm in _handles.Values) {
				winForm.Dispose();
			}
			_handles.Clear();
		}
		void HandleDestroy(IntPtr hwnd) {
			if(_handles.ContainsKey(hwnd))
				_handles.Remove(hwnd);
		}
		/// <summary>
		/// The registered message arms WM_ACTIVATE rewriting when its lParam is nonzero and disarms
		/// it when lParam is zero. The flag stays set until the next such message.
		/// </summary>
		void PreventActivate(Subclass sc, ref Message m) {
			_isActivateMessage = m.LParam != IntPtr.Zero;
		}
		void Active(Subclass sc, ref Message m) {
			if(_isActivateMessage) {
				// While armed, the low word of wParam is flipped. Inactive (0) becomes 1 and any
				// active state becomes 0. The message then continues to the default procedure.
				if(User32.LoWord(m.WParam.ToInt32Unsafe()) == 0) {
					m.WParam = new IntPtr(1);
				} else {
					m.WParam = IntPtr.Zero;
				}
			}
		}
		/// <summary>
		/// Handles WM_NCACTIVATE. lParam is compared against registered handles, and -1 marks a
		/// copy this manager forwarded to a peer.
		/// </summary>
		void DeActive(Subclass sc, ref Message m) {
			IntPtr handleSended = m.LParam;
			bool deActiveThisWindow = m.WParam != IntPtr.Zero;
			bool changeThis = true;
			// When activation moves to another registered window, this one keeps its active
			// caption and the peers are not notified.
			if(_handles.ContainsKey(handleSended)) {
				deActiveThisWindow = true;
				changeThis = false;
			}
			// A forwarded copy is handled locally with lParam cleared and is never forwarded
			// again. Without this, peers would keep re-sending to each other.
			if(handleSended == new IntPtr(-1)) {
				// Restore normal deactive
				m.WParam = deActiveThisWindow ? new IntPtr(1) : IntPtr.Zero;
				m.LParam = IntPtr.Zero;
				sc.DefWndProc(ref m);
				return;
			}
			if(changeThis) {
				object dr = null;
				foreach(IntPtr p in _handles.Keys) {
					if(p != handleSended && p != m.HWnd) {
						// The timeout of 1000 ms keeps a hung peer from blocking this window's
						// message loop.
						User32.SendMessageTimeout(p, WM_NCACTIVATE, deActiveThisWindow ? new IntPtr(1) : IntPtr.Zero, new IntPtr(-1),
							0, 1000, ref dr);
					}
				}
			}
			m.WParam = deActiveThisWindow ? new IntPtr(1) : IntPtr.Zero;
			sc.DefWndProc(ref m);
		}
		public void Dispose() {
			foreach(Subclass sc in _handles.Values)
				sc.Dispose();
			_handles.Clear();
		}
		internal class Subclass:NativeWindow, IDisposable {
			internal static readonly int WM_PREVENTDEACTIVATEMESSAGE = User32.RegisterWindowMessage("WinFormPreventDeactivateMessage");
			WindowsActivateManager _manager;
			public Subclass(WindowsActivateManager manager, IntPtr hWnd) {
				_manager = manager;
				this.AssignHandle(hWnd);
			}
			public void Dispose() {
				this.ReleaseHandle();
				_manager = null;
			}
			[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
			protected override void WndProc(ref Message m) {
				if(_manager != null) {
					switch(m.Msg) {
						// The manager forgets the handle first. Default destroy handling then runs
						// while the handle is still assigned, and only afterwards is it released.
						case WM_DESTROY:
							_manager.HandleDestroy(m.HWnd);
							base.WndProc(ref m);
							this.Dispose();
							return;
						case WM_NCACTIVATE:
							_manager.DeActive(this, ref m);
							return;
						case WM_ACTIVATE:
							_manager.Active(this, ref m);
							break;
					}
					// The registered message id is only known at run time, so it cannot be a case
					// label.
					if(m.Msg == WM_PREVENTDEACTIVATEMESSAGE) {
						_manager.PreventActivate(this, ref m);
						return;
					}
				}
				base.WndProc(ref m);
			}
		}
	}
	/// <summary>
	/// Magnify control can help you to magnify the area of other controls when the Magnify control is activated.
	/// When you diable magnify control for a specific control, the Magnify control can not magnify the control
	/// automatically.
	/// In addition, the <see cref="C1Magnify"/> control can be used for magnifying other controls when the magnifier is 
	/// activated by drag the magnifier around a form. After you enable the magnifier for a control (you can enable the
	/// magnifier for a specified control or form by setting the EnableMagnifier 
	/// property to True at design time or runtime), you can drag the magnifier window to magnify the area that under the 
	/// magnifier window when the magnifier is activated. 
	/// In general, you should set the <see cref="C1.Win.TouchToolKit.MessageWhenMove"/> property to <see cref="C1.Win.TouchToolKit.MessageWhenMove.Move"/> 
	/// to get the visual effect.
	/// </summary>
	[ToolboxBitmap(typeof(C1.Win.TouchToolKit.Resources.Resource), "Magnifier.png")]
	[ToolboxItem(true)]
	[Designer("C1.Win.TouchToolKit.Design.BaseDesigner,C1.Win.C1TouchToolKit.2, Version=2.0.20203.457, Culture=neutral, PublicKeyToken=5e531fc0479701e7")]
	[ProvideProperty("EnableMagnifier", typeof(Control))]
	[LicenseProvider(typeof(LicenseProvider))]
	[DefaultProperty("Size")]
	[DefaultEvent("Closed")]
	[SRDescription("td:GcMagnifier")]
	public class C1Magnify : Component, IExtenderProvider {
		#region Private Fields
		MessageWhenClose _messageWhenClose = MessageWhenClose.None;
		int _popupDelay = 500;
		MessageWhenMove _messageWhenMove = MessageWhenMove.Move;
		bool _showCursor = false;
		Size _size = new Size(100, 100);
		MagnifierShape _shape;
		int _borderWidth = 5;
		BorderBackground _borderMode;
		Image _background = null;
		float _fZoomFactor = 2;
		bool _isHorizontalRailEnable = false;
		bool _isVerticalRailEnable = false;
		Dictionary<Control, ControlNativeWindow> m_processors = new Dictionary<Control, ControlNativeWindow>();
		#endregion
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="C1Magnify"/> class.
		/// </summary>
		public C1Magnify() {
			ProviderInfo.Validate(typeof(C1Magnify), this);
		}
		#endregion
		#region Public Members
		/// <summary>
		/// Gets a value indicating whether the magnifier can magnify the portion around the specified control while
		/// the magnifier is activated.
		/// By default, the magnifier cannot magnify any portion around any control under any form at runtime.
		/// </summary>
		/// <param name="control">The target control that you wish to set.</param>
		/// <returns>True if the magnifier can magnify the portion around the control; otherwise, False.</returns>
		/// <example>
		/// This example uses the EnableMagnifier property, with a control's name as a parameter
		/// in order to set the magnifier for the control designated to run the magnifier.
		/// <code lang="NONE" title="VB">
		/// Private Sub DemoForm_Load(ByVal sender As Object, ByVal e As System.EventArgs) Handles Me.Load
		/// C1Magnify1.EnableMagnifier(Button1) = True
		/// End Sub
		/// </code>
		/// </example>
		[DefaultValue(false)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcMagnifier.Enable")]
		public bool GetEnableMagnifier(Control control) {
			ControlNativeWindow cn;
			// Any key counts as enabled, including the null entries stored when the magnifier
			// cannot be used.
			if(m_processors.TryGetValue(control,out cn)) return true;
			return false;
		}
		/// <summary>
		/// Sets whether the magnifier can magnify the portion around the specified control while the magnifier is
		/// activated.
		/// By default, the magnifier cannot magnify any portion around any control under any form at runtime.
		/// </summary>
		/// <param name="control">The target control that you wish to set.</param>
		/// <param name="value">Indicates whether to set the magnifier or not.</param>
		/// <example>
		/// This example uses the EnableMagnifier property, with a control's name as a parameter
		/// in order to set the magnifier for the control designated to run the magnifier.
		/// <code lang="NONE" title="VB">
		/// Private Sub DemoForm_Load(ByVal sender As Object, ByVal e As System.EventArgs) Handles Me.Load
		/// C1Magnify1.EnableMagnifier(Button1) = True
		/// End Sub
		/// </code>
		/// </example>
		public void SetEnableMagnifier(Control control,bool value) {
			if(value == false) {
				if(m_processors.ContainsKey(control)) {
					// Entries are null when CanUseMagnify is false, so there is nothing to detach.
					if(CanUseMagnify()) {
						control.Disposed -= new EventHandler(OnControlDisposed);
						DeatchAndDispose(m_processors[control]);
					}
					m_processors.Remove(control);
				}
			} else {
				if(!CanUseMagnify()) {
					// The control is only recorded, so that GetEnableMagnifier still reports true
					// in the designer. No handler or processor is attached.
					m_processors[control] = null;
					return;
				}
				if(m_processors.ContainsKey(control)) {
					// Removing the old handler and processor first means re-enabling never leaves
					// two Disposed handlers or a stray processor.
					control.Disposed -= new EventHandler(OnControlDisposed);
					DeatchAndDispose(m_processors[control]);
				}
				control.Disposed += new EventHandler(OnControlDisposed);
				MagnifierProcessor mp = new MagnifierProcessor(control, this);
				m_processors[control] = new ControlNativeWindow(control, mp);
			}
		}
		/// <summary>
		/// Drops the entry when the control goes away, so the dictionary never keeps disposed
		/// controls.
		/// </summary>
		void OnControlDisposed(object sender,EventArgs e) {
			SetEnableMagnifier(sender as Control, false);
		}
		/// <summary>
		/// Gets or sets the delay time before the magnifier appears.
		/// </summary>
		/// <remarks>When you press and hang up a time period which longer than the value of this property,
		/// the magnifier window will be shown.</remarks>
		[DefaultValue(500)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:PopupDelay")]
		public int PopupDelay {
			get { return _popupDelay; }
			set {
				_popupDelay = value;
				// Values below 1 are raised to 1, so 0 or a negative delay becomes 1.
				if(_popupDelay < 1) _popupDelay = 1;
			}
		}
		/// <summary>
		/// Gets or sets the <see cref="MessageWhenClose"/> enumeration that determines whether the control will send
		/// the underlying WM_CLOSE messages to the target control.
		/// The default value is MessageWhenClose.None. 
		/// In general, you should set the value to MessageWhenClose.Send.
		/// </summary>
		[DefaultValue(MessageWhenClose.None)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:MessageWhenClose")]
		public MessageWhenClose MessageWhenClose {
			get { return _messageWhenClose; }
			set { _messageWhenClose = value; }
		}
		/// <summary>
		/// Gets or sets the <see cref="MessageWhenMove"/> enumeration that determines whether the control will send
		/// the underlying WM_MOVE messages to the target control to instruct the target control to show the
		/// underlying image.
		/// The default value is MessageWhenMove.Move. 
		/// In general, you should set the value to MessageWhenMove.Move.
		/// </summary>
		/// <example>
		/// This example uses the MessageWhenMove property, and sets it to MessageWhenMove.Move in order to move the
		/// underlying magnifier window.
		/// <code lang="NONE" title="VB">
		/// Private Sub DemoForm_Load(ByVal sender As Object, ByVal e As System.EventArgs) Handles Me.Load
		/// 	C1Magnify1.MessageWhenMove = MessageWhenMove.Move
		/// End Sub
		/// </code>
		/// </example>
		[DefaultValue(MessageWhenMove.Move)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:MessageWhenMove")]
		public MessageWhenMove MessageWhenMove {
			get { return _messageWhenMove; }
			set { _messageWhenMove = value; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether to show the cursor in the magnify window.
		/// By default, the cursor is not displayed in the magnify window.
		/// </summary>
		[DefaultValue(false)]
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:ShowCursor")]
		public bool ShowCursor {
			get { return _showCursor; }
			set { _showCursor = value; }
		}
		/// <summary>
		/// Gets or sets the size of the window of the magnify control.
		/// </summary>
		[DefaultValue(typeof(System.Drawing.Size),"100,100")]
		[SRCategory("cd:Layout")]
		[SRDescription("pd:Size")]
		public Size Size {
			get { return _size; }
			set {
				_size = value;
				// Clamped to 1..1024 wide and 1..768 high. For example, (0, 900) becomes (1, 768).
				if(_size.Width < 1) _size.Width = 1; 
				else if(_size.Width > 1024) _size.Width = 1024;

				if(_size.Height < 1) _size.Height = 1;
				else if(_size.Height > 768) _size.Height = 768;
			}
		}
		/// <summary>
		/// Gets or sets the shape of the magnify control.
		/// </summary>
		[DefaultValue(MagnifierShape.Circle)]
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:Shape")]
		public MagnifierShape Shape {
			get { return _shape; }
			set { _shape = value; }
		}
		/// <summary>
		/// Gets or sets the width of the border of the magnify control.
		/// </summary>
		[DefaultValue(5)]
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:BorderWidth")]
		public int BorderWidth {
			get { return _borderWidth; }
			// Values below 1 become 1, so a border is always drawn at least one pixel wide.
			set { _borderWidth = value; if(_borderWidth < 1) _borderWidth = 1; }
		}
		/// <summary>
		/// Gets or sets the what kind Background image will be used as magnify window's border.
		/// </summary>
		[DefaultValue(C1.Win.TouchToolKit.BorderBackground.Light)]
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:BorderBackgroundMode")]
		public BorderBackground BorderBackgroundMode {
			get { return _borderMode; }
			set { _borderMode = value; }
		}
		/// <summary>
		/// Gets or sets the custom border image that will be used in the magnify window when 
		/// the <see cref="BorderBackgroundMode"/> is <see cref="BorderBackground.Custom"/>.
		/// </summary>
		[DefaultValue(null)]
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:BorderBackground")]
		public Image BorderBackground {
			get { return _background; }
			set { _background = value; }
		}
		/// <summary>
		/// Gets or sets the zoom factor for the magnification.
		/// The valid range is between 1 and 4, and the default value is 2.
		/// </summary>
		[DefaultValue(2f)]
		[TypeConverter(typeof(ZoomFactorConvertor))]
		[SRCategory("cd:Layout")]
		[SRDescription("pd:ZoomFactor")]
		public float ZoomFactor {
			get { return _fZoomFactor; }
			set {
				_fZoomFactor = value;
				// Clamped to 1..4, so 0.5 becomes 1 and 5 becomes 4.
				if(_fZoomFactor < 1) {
					_fZoomFactor = 1f;
				} else if(_fZoomFactor > 4) {
					_fZoomFactor = 4f;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value that indicates whether the horizontal scroll when the magnifier moves.
		/// By default, it is False. 
		/// </summary>
		[DefaultValue(false)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:IsHorizontalRailEnabled")]
		public bool IsHorizontalRailEnabled {
			get { return _isHorizontalRailEnable; }
			set { _isHorizontalRailEnable = value; }
		}
		/// <summary>
		/// Gets or sets a value that indicates whether the vertical scroll when the magnifier moves.
		/// By default, it is False. 
		/// </summary>
		[DefaultValue(false)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:IsVerticalRailEnabled")]
		public bool IsVerticalRailEnabled {
			get { return _isVerticalRailEnable; }
			set { _isVerticalRailEnable = value; }
		}
		#endregion
		#region Event
		/// <summary>
		/// Occurs when the magnify control's underlying magnifier window moves.
		/// </summary>
		[SRDescription("ed:GcMagnifier.Move")]
		public event EventHandler<MagnifierEventArgs> Move;
		/// <summary>
		/// Raises the <see cref="Move"/> event.
		/// </summary>
		/// <param name="e"><see cref="MagnifierEventArgs"/></param>
		protected internal virtual void OnMove(MagnifierEventArgs e) {
			if(Move != null)Move(this, e);
		}

		/// <summary>
		/// Occurs when the magnify control's underlying magnifier window is closed.
		/// </summary>
		[SRDescription("ed:GcMagnifier.Closed")]
		public event EventHandler<MagnifierEventArgs> Closed;
		/// <summary>
		/// Raises the <see cref="Closed"/> event.
		/// </summary>
		/// <param name="e"><see cref="MagnifierEventArgs"/></param>
		protected internal virtual void OnClosed(MagnifierEventArgs e) {
			if(Closed != null)Closed(this, e);
		}
		/// <summary>
		/// Occurs when the magnifier window is about to be shown.
		/// </summary>
		[SRDescription("ed:GcMagnifier.MagnifierShowing")]
		public event EventHandler<MagnifierShowingEventArgs> MagnifierShowing;
		/// <summary>
		/// Raises the <see cref="MagnifierShowing"/> event.
		/// </summary>
		/// <param name="e"><see cref="MagnifierShowingEventArgs"/></param>
		protected internal virtual void OnMagnifierShowing(MagnifierShowingEventArgs e) {
			if(MagnifierShowing != null)MagnifierShowing(this, e);
		}
		#endregion
		#region IExtenderProvider
		/// <summary>
		/// IExtenderProvider method.
		/// </summary>
		/// <param name="extendee"></param>
		/// <returns></returns>
		public bool CanExtend(object extendee) {
			return extendee is Control;
		}
		#endregion
		/// <summary>
		/// Displays the control's product information dialog box.
		/// </summary>
		public void AboutBox() {
			ProviderInfo.ShowAboutBox(this);
		}
		/// <summary>
		/// Releases the unmanaged resources used by the magnifier
		/// and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources;
		/// false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing) {
			// In design mode the entries are null and no handlers were attached.
			if(!DesignMode) {
				foreach(Control control in m_processors.Keys) {
					// Unhooking first stops a later control disposal from calling back into a
					// cleared dictionary.
					control.Disposed -= new EventHandler(OnControlDisposed);
					DeatchAndDispose(m_processors[control]);
				}
			}
			m_processors.Clear();
			base.Dispose(disposing);
		}
		bool CanUseMagnify(){
			// False in design mode, so that only a record of enabled controls is kept there.
			return !DesignMode && SystemVersionHelper.UpToWindows8;
		}
		void DeatchAndDispose(ControlNativeWindow wp){
			if(wp != null) {
				// The window is detached before its processor is disposed, so no message reaches a
				// disposed processor.
				wp.DetachHandle();
				MagnifierProcessor mp = wp.Hooker as MagnifierProcessor;
				if(mp != null) {
					mp.Dispose();
					mp = null;
				}
				wp = null;
			}
		}
	}
	/// <summary>
	/// Contains event data provided for the <see cref="C1Magnify.MagnifierShowing"/> event.
	/// You can cancel the current show magnifier operator by setting the <see cref="Cancel"/> property to True. 
	/// In addition, you can dynamically control the magnifier's position by changing the value in 
	/// the <see cref="MagnifierEventArgs.Position"/> property.
	/// </summary>
	public class MagnifierShowingEventArgs:MagnifierEventArgs {
		internal MagnifierShowingEventArgs(Point position,Control targetControl):base(position,targetControl) { }
		bool _cancel = false;
		/// <summary>
		/// Gets or sets a value that determines if the event
		/// should be cancelled. 
		/// </summary>
		public bool Cancel {
			get { return _cancel; }
			set { _cancel = value; }
		}
	}
	/// <summary>
	/// The <see cref="MagnifierEventArgs"/> class is the base class for 
	/// all <see cref="C1.Win.TouchToolKit.C1Magnify"/> events.
	/// When the underlying magnifier window is about to be shown or is hidden, the magnify control raises the 
	/// <see cref="C1.Win.TouchToolKit.C1Magnify.MagnifierShowing"/> or <see cref="C1.Win.TouchToolKit.C1Magnify.Closed"/> events. 
	/// When you catch the two events, you can use this object to get the position of 
	/// the magnifier window and the target control.
	/// The <see cref="Position"/> is the latest position when magnifier move.
	/// The <see cref="TargetControl"/> is the control which be magnified when magnifier move.
	/// </summary>
	public class MagnifierEventArgs:EventArgs {
		Point _p;
		Control _control;
		internal MagnifierEventArgs(Point position,Control targetControl) { _p = position; _control = targetControl; }
		/// <summary>
		/// Gets   the latest position when magnifier move.
		/// </summary>
		public Point Position { get { return _p; } }
		/// <summary>
		/// Gets the control which be magnified when magnifier move.
		/// </summary>
		public Control TargetControl { get { return _control; } }
	}
	class MagnifierForm:Form {
		System.ComponentModel.IContainer _components;
		protected override void Dispose(bool disposing) {
			if(disposing && (_components!=null)) {
				_components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// AutoScaleMode.None keeps the form's pixel size independent of system DPI and font. It is
		/// borderless and hidden from the taskbar.
		/// </summary>
		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// MagnifierForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = SystemColors.ControlDark;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			ClientSize = new Size(200, 200);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "MagnifierForm";
			ShowInTaskbar = false;
			this.Text = "MagnifierForm";
			this.ResumeLayout(false);
		}
		public MagnifierForm() {
			InitializeComponent();
		}
	}
}
