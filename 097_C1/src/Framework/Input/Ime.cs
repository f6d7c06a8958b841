namespace C1.Framework.Input
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Text;
	using System.Text;
	using System.Windows.Forms;
	using C1.Framework;
	using C1.Framework.Drawing.Gdi;
	using C1.Framework.Platform;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Defines a device for IME(Input Method Editor) services that are based on a specified <see cref="Control"/>.
	/// </summary>
	internal sealed class Ime : IDisposable
	{
		private IWin32Window _imeHost;
		private ImeType _imeType;
		private bool _disposed;

		// About IMessageWindow
		private Ime.ImeMessageProcessor _processor;

		// Representes the windows of IME.
		private Ime.ImeStatusWindow _statusWindow;
		private Ime.ImeCompositionWindow _compositionWindow;
		private Ime.ImeCandidateWindowCollection _candidateWindows;
		private readonly Ime.ImeCandidateWindow[] _candidateWindowArray = new Ime.ImeCandidateWindow[4];

		// Devices related with context.
		private Ime.ImeContext _defaultContext;

		/// <summary>
		/// Initializes a new instance of the <see cref="Ime"/> on given <see cref="Control"/>.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">The <paramref name="imeHost"/> is null.</exception> 
		/// <param name="imeHost">The <see cref="Control"/> to host this <see cref="Ime"/>.</param>
		public Ime(IWin32Window imeHost)
			: this(imeHost, ImeType.Unidirection)
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Ime"/> on given <see cref="IWin32Window"/>.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">The <paramref name="imeHost"/> is null.</exception> 
		/// <param name="imeHost">The <see cref="IWin32Window"/> to host this <see cref="Ime"/>.</param>
		/// <param name="imeType">The type of given <see cref="Ime"/> device.</param>
		public Ime(IWin32Window imeHost, ImeType imeType)
		{
			this._imeHost = imeHost;

			this._processor = new ImeMessageProcessor(this);

			// Bidirectional mode needs a host that can route window messages. Any other host is
			// downgraded to unidirectional, and no messages are handled.
			if (imeType == ImeType.Bidirection && imeHost is IMessageWindow)
			{
				this._imeType = ImeType.Bidirection;
				(imeHost as IMessageWindow).AddMessageProcessor(this._processor);
			}
			else
			{
				// If the host is not a message window, we cannot handle windows messages from OS.
				this._imeType = ImeType.Unidirection;
			}
		}

		#region Properties

		/// <summary>
		/// Gets the type of given <see cref="Ime"/>.
		/// </summary>
		public ImeType ImeType
		{
			get
			{
				return this._imeType;
			}
		}

		/// <summary>
		/// Gets or sets the system's keyboard layout language.
		/// </summary>
		public InputLanguage Language
		{
			get
			{
				return InputLanguage.CurrentInputLanguage;
			}
			set
			{
				// The input language is changed only while the host has focus. Otherwise the
				// assignment is dropped silently.
				if (this.IsActive)
				{
					InputLanguage.CurrentInputLanguage = value;
				}
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the parent <see cref="Ime._imeHost"/> is active.
		/// </summary>
		public bool IsActive
		{
			get
			{
				if (this._disposed)
				{
					return false;
				}

				// For Make sure the handle has been created
				IntPtr handle = this._imeHost.Handle;

				// The host is active only while its own window has keyboard focus. After Dispose
				// it is never active.
				return this._imeHost.Handle == UnsafeNativeMethods.GetFocus();
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the parent <see cref="Ime._imeHost"/> is under composition.
		/// </summary>
		public bool IsEditing
		{
			get
			{
				// Composition counts as under way only when the status context is valid and a
				// composition string exists.
				return this.StatusWindow.Visible && this.CompositionWindow.Visible;
			}
		}

		/// <summary>
		/// Gets the current <see cref="ImeStatusWindow"/> of this device. This property can never be null.
		/// </summary>
		public ImeStatusWindow StatusWindow
		{
			get
			{
				if (this._statusWindow == null)
				{
					// The constructor stores the new window in the owner's field, so later calls
					// return this same instance. Creating a second one directly throws.
					return new ImeStatusWindow(this);
				}
				return this._statusWindow;
			}
		}

		/// <summary>
		/// Gets the current <see cref="ImeCompositionWindow"/> of this device. This property can never be null.
		/// </summary>
		public ImeCompositionWindow CompositionWindow
		{
			get
			{
				if (this._compositionWindow == null)
				{
					return new ImeCompositionWindow(this);
				}
				return this._compositionWindow;
			}
		}

		/// <summary>
		/// Gets the <see cref="ImeCandidateWindowCollection"/> of this device. This property can never be null.
		/// </summary>
		public ImeCandidateWindowCollection CandidateWindows
		{
			get
			{
				// As with the status window, the collection registers itself with the owner on
				// construction and is reused afterwards.
				if (this._candidateWindows == null)
				{
					return new ImeCandidateWindowCollection(this);
				}
				return this._candidateWindows;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether IME services are supported.
		/// </summary>
		public bool Enable
		{
			get
			{
				// A stored context exists only while IME input is switched off. So a null field
				// means IME input is enabled.
				return this._defaultContext == null;
			}
			set
			{
				if (value)
				{
					// Recover IME for this Ime._imeHost.
					if (!this.Enable)
					{
						// The field is cleared before the context is switched back on and
						// disposed. This way Enable already reads true if a handler or a failure
						// runs during that work.
						ImeContext context = this._defaultContext;
						this._defaultContext = null;
						// Turning the context back on re-associates a context with the window
						// before Dispose restores the window's default context.
						context.Enable = true;
						context.Dispose();

						// Raise the status changing events.
						this.StatusWindow.RaiseStatusChangedEvent(EventArgs.Empty);
					}
				}
				else
				{
					// Disable IME and replace it with a new one.
					if (!this.Enable)
					{
						// Disabling twice first releases the old switched-off context, so only one
						// is ever held.
						ImeContext context = this._defaultContext;
						this._defaultContext = null;
						context.Dispose();
					}

					// Create the context and disable it.
					this._defaultContext = new ImeContext(this);
					this._defaultContext.Enable = false;

					// Raise the status changing events.
					this.StatusWindow.RaiseStatusChangedEvent(EventArgs.Empty);
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Converts the contents of a KSC5601-character-based reading string to another KSC5601-character-based result string and returns all the possible result strings.
		/// </summary>
		/// <param name="readingString">A value KSC5601-character-based reading string to be converted.</param>
		/// <returns>
		/// None-null strings array that represent all the possible result string.
		/// </returns>
		public string[] ConvertToConversionList(string readingString)
		{
			return this.ConvertToConversionListImpl(readingString, false);
		}

		/// <summary>
		/// Converts the contents of KSC5601-character-based result string to another KSC5601-character-based reading string and returns all the possible reading strings.
		/// </summary>
		/// <param name="resultString">A value KSC5601-character-based result string to be converted.</param>
		/// <returns>
		/// None-null strings array that represent all the possible reading string.
		/// </returns>
		public string[] ConvertToReverseConversionList(string resultString)
		{
			return this.ConvertToConversionListImpl(resultString, true);
		}

		/// <summary>
		/// <para>If <paramref name="reverse"/> is false, retrieves a status value that indicates the type of conversion status of an IME context and returns all the possible sentence.</para>
		/// <para>If <paramref name="reverse"/> is true, retrieves a list of result strings for the specified reading string.</para>
		/// </summary>
		/// <param name="convertString">
		/// The string to be converted.
		/// </param>
		/// <param name="reverse">Indicates convert reading string to sentence if false or convert sentence to reading strings if true.</param>
		/// <returns>
		/// If succeeds, returns all the possible <paramref name="convertString"/>.If no convert possible or an error occurs, returns empty array.
		/// </returns>
		private string[] ConvertToConversionListImpl(string convertString, bool reverse)
		{
			// A null or empty input never reaches the IME and always yields an empty array.
			if (convertString == null || convertString == string.Empty)
			{
				return new string[0];
			}

			// A temporary context only borrows the window's current input context. Disposing it
			// does not destroy that context, because it never takes ownership.
			using (Ime.ImeContext context = new ImeContext(this))
			{
				if (context.IsValid)
				{
					Int32 flag = reverse ? NativeMethods.GCL_REVERSECONVERSION : NativeMethods.GCL_CONVERSION;
					int keyboardLayout = UnsafeNativeMethods.GetKeyboardLayout(0);

					// Get the memory length that should be allocated.
					Int32 allocLength = UnsafeNativeMethods.ImmGetConversionList(keyboardLayout, context.Handle, convertString, IntPtr.Zero, 0, flag);
					// Zero or a negative size means the IME failed or does not support this
					// conversion direction. An empty array is returned in both cases, never null.
					if (allocLength <= 0)
					{
						// Failed or unsupported.
						return new string[0];
					}

					// Retrieves all the possible sentence of the input reading string.
					IntPtr pCompStr = Marshal.AllocHGlobal(allocLength);
					UnsafeNativeMethods.ImmGetConversionList(keyboardLayout, context.Handle, convertString, pCompStr, allocLength, flag);

					// We get candidate list stuct. But we cannot use the data it contains.
					Int32 candidateCount = Marshal.ReadInt32(pCompStr, 8);

					// Store the offsets
					Int32[] offsets = new Int32[candidateCount + 1];

					// Retrieves all candidate offsets.
					Int32 i;
					for (i = 0; i < candidateCount; i++)
					{
						// Entry i of dwOffset is the byte offset of candidate i from the start of
						// the buffer. For example, the second offset is read from byte 28.
						offsets[i] = Marshal.ReadInt32(pCompStr, 4 * i + 24);
					}
					// The last candidate offset.
					offsets[candidateCount] = allocLength + 1;

					// Retrieves all candidates.
					Char[] charBuffer;
					string[] candidates = new string[candidateCount];
					Int32 length, start;
					for (i = 0; i < candidateCount; i++)
					{
						length = offsets[i + 1] - offsets[i];
						start = offsets[i];
						byte[] candidate = new byte[length];
						for (Int32 j = 0; j < length; j++)
						{
							candidate[j] = Marshal.ReadByte(pCompStr, start++);
						}

						// The bytes are decoded with the system ANSI code page (Encoding.Default),
						// which matches the non-Unicode ImmGetConversionList result read here. A
						// fresh decoder per candidate keeps partial multibyte state from leaking
						// from one candidate into the next.
						Decoder decoder = Encoding.Default.GetDecoder();
						charBuffer = new Char[length];
						decoder.GetChars(candidate, 0, length, charBuffer, 0);
						candidates[i] = new string(charBuffer);
						// Each candidate's byte range includes its null terminator, and possibly
						// padding, so the text is cut at the first '\0'.
						candidates[i] = candidates[i].Substring(0, candidates[i].IndexOf('\0'));
					}

					// Free unmanaged memory.
					Marshal.FreeHGlobal(pCompStr);

					// The IME can return the same string more than once. This keeps the first
					// occurrence of each, in its original order. For example, {"A","B","A"}
					// becomes {"A","B"}.
					List<string> list = new List<string>();
					foreach (string candidate in candidates)
					{
						if (!list.Contains(candidate))
						{
							list.Add(candidate);
						}
					}
					return list.ToArray();
				}
			}

			return new string[0];
		}

		/// <summary>
		/// Simulates an IME hot key, which is defined in win32 api.
		/// </summary>
		/// <param name="hotKey">The vaule of <see cref="ImeHotKeys"/> to be simulated.</param>
		public void SimulateHotKey(ImeHotKeys hotKey)
		{
			if (this.IsActive)
			{
				UnsafeNativeMethods.ImmSimulateHotKey(this._imeHost.Handle, (int)hotKey);
			}
		}

		#endregion

		#region Message translation

		private bool ProcessMessage(ref Message m)
		{
			switch (m.Msg)
			{
				// WM_IME_SETCONTEXT
				case NativeMethods.WM_IME_SETCONTEXT:
					// Activated is raised before the child windows see the message, and
					// Deactivated after them. Handlers therefore see the IME as active throughout.
					if (m.WParam != IntPtr.Zero)
					{
						this.OnActivated(EventArgs.Empty);
					}
					if (this._statusWindow != null)
						this._statusWindow.ProcessMessage(ref m);
					if (this._compositionWindow != null)
						this._compositionWindow.ProcessMessage(ref m);

					foreach (ImeCandidateWindow imeCandidate in this._candidateWindowArray)
					{
						if (imeCandidate != null)
							imeCandidate.ProcessMessage(ref m);
					}
					if (m.WParam == IntPtr.Zero)
					{
						this.OnDeactivated(EventArgs.Empty);
					}
					break;

				// WM_IME_COMPOSITION
				case NativeMethods.WM_IME_STARTCOMPOSITION:
				case NativeMethods.WM_IME_ENDCOMPOSITION:
				case NativeMethods.WM_IME_COMPOSITION:
				case NativeMethods.WM_IME_COMPOSITIONFULL:
					if (this._compositionWindow != null)
						this._compositionWindow.ProcessMessage(ref m);
					break;

				// WM_IME_NOTIFY
				case NativeMethods.WM_IME_NOTIFY:
					if (this._statusWindow != null)
						this._statusWindow.ProcessMessage(ref m);
					if (this._compositionWindow != null)
						this._compositionWindow.ProcessMessage(ref m);
					// The collection and each created window both receive IME notifications. The
					// collection reports all affected lists, and each window reports only its own.
					if (this._candidateWindows != null)
						this._candidateWindows.ProcessMessage(ref m);
					foreach (ImeCandidateWindow imeCandidate in this._candidateWindowArray)
					{
						if (imeCandidate != null)
							imeCandidate.ProcessMessage(ref m);
					}
					break;

				// WM_IME_CONTROL
				case NativeMethods.WM_IME_CONTROL:
					// Some meaningless events.
					break;
			}
			// Every message is passed on after inspection. This processor never claims a message.
			return false;
		}

		private void PostProcessMessage(ref Message m)
		{
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Releases all resources used by this class.
		/// </summary>
		public void Dispose()
		{
			// Clear property.
			if (this._defaultContext != null)
			{
				// Revert default context.
				this._defaultContext.Enable = true;
				this._defaultContext.Dispose();
				this._defaultContext = null;
			}

			// Destroy IME message processor.
			if (this._imeType == ImeType.Bidirection)
			{
				(this._imeHost as IMessageWindow).RemoveMessageProcessor(this._processor);
			}

			// Once set, every later context built for this device is invalid, so all IME queries
			// return their empty defaults.
			this._disposed = true;
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when the hosting of this <see cref="Ime"/> becomes the active <see cref="Ime"/> in the Z order.
		/// </summary>
		public event EventHandler Activated;

		private void OnActivated(EventArgs args)
		{
			if (this.Activated != null)
			{
				this.Activated(this, args);
			}
		}

		/// <summary>
		/// Occurs when the host of this <see cref="Ime"/> is no longer the active <see cref="Ime"/> in the Z order.
		/// </summary>
		public event EventHandler Deactivated;

		private void OnDeactivated(EventArgs args)
		{
			if (this.Deactivated != null)
			{
				this.Deactivated(this, args);
			}
		}

		#endregion

		#region ImeContext

		/// <summary>
		/// Represents the memory object that (a) receives information generated from user input, IME conversions, or internal IME instructions, and
		/// (b) stores the output state of an IME.
		/// </summary>
		internal sealed class ImeContext : IDisposable
		{
			private Ime _imeOwner;

			/// <summary>
			/// Handle to the context of newly created.
			/// </summary>
			private IntPtr _newContext;

			/// <summary>
			/// Handle to the defalut context.
			/// </summary>
			private IntPtr _defaultContext;

			/// <summary>
			/// Indicates whether this instance holds a ownership of the associated native handle.
			/// </summary>
			private bool _ownership;

			/// <summary>
			/// Indicates whether this context can handle input or else.
			/// </summary>
			private bool _isEnabled = true;

			public ImeContext(Ime device)
			{
				this._imeOwner = device;
				if (this._imeOwner._imeHost.Handle != IntPtr.Zero)
				{
					// With no handle yet, the default context stays zero, and the instance reports
					// IsValid false for its whole life.
					this._defaultContext = UnsafeNativeMethods.ImmGetContext(device._imeHost.Handle);
				}
			}

			~ImeContext()
			{
				Dispose(false);
			}

			/// <summary>
			/// Gets the parent <see cref="Ime"/> which this context attaches to.
			/// </summary>
			public Ime Ime
			{
				get
				{
					return this._imeOwner;
				}
			}

			/// <summary>
			/// Gets the <see cref="IntPtr"/> value which represents the handle to the underlying context structure.
			/// </summary>
			public IntPtr Handle
			{
				get
				{
					// Without ownership this is the window's own context. With ownership it is the
					// context this instance created, which is zero after it has been switched off.
					if (this._ownership == false)
					{
						return this._defaultContext;
					}

					return this._newContext;
				}
			}

			/// <summary>
			/// Gets a value which indicates whether this context attaches to a valid <see cref="Ime"/>.
			/// </summary>
			public bool IsValid
			{
				get
				{
					return this.Enable && this._imeOwner._imeHost.Handle != IntPtr.Zero && this._imeOwner._disposed == false;
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			private void Dispose(bool disposing)
			{
				// Dispose can run from both user code and the finalizer, so ownership is checked
				// and cleared under a lock. This keeps the release from running twice.
				lock (this)
				{
					if (this._ownership)
					{
						// Free the unmanaged memory.
						IntPtr handle = IntPtr.Zero;
						Control host = this._imeOwner._imeHost as Control;
						if (host != null)
						{
							// Host.Handle is not read when the host is disposed or has no handle
							// yet. Reading it would create a new window handle during cleanup.
							if (host.IsHandleCreated && !host.IsDisposed)
							{
								handle = host.Handle;
							}
						}
						else
						{
							try
							{
								handle = this._imeOwner._imeHost.Handle;
							}
							catch
							{
								handle = IntPtr.Zero;
							}
						}

						if (handle != IntPtr.Zero)
						{
							// Not lost the handle.

							if (this._newContext != IntPtr.Zero)
							{
								UnsafeNativeMethods.ImmReleaseContext(handle, this._newContext);
							}
							// The window gets its original context back, which undoes the
							// disassociation done when it was switched off.
							UnsafeNativeMethods.ImmAssociateContext(handle, this._defaultContext);
						}

						if (this._newContext != IntPtr.Zero)
						{
							UnsafeNativeMethods.ImmDestroyContext(this._newContext);
							this._newContext = IntPtr.Zero;
						}

						// Release the ownership.
						this._ownership = false;
					}
				}
			}

			/// <summary>
			/// Gets or sets a value that indicates whether this context enable input and other events.
			/// </summary>
			public bool Enable
			{
				get
				{
					// A context counts as enabled only when it also holds a handle. Before the
					// host window exists the handle is zero, so Enable, and with it IsValid, is
					// false.
					return this._isEnabled && this.Handle != IntPtr.Zero;
				}
				set
				{
					// Without a window handle nothing can be associated. Setting the value it
					// already has does nothing.
					if (this._imeOwner._imeHost.Handle == IntPtr.Zero || this.Enable == value)
					{
						return;
					}

					this._isEnabled = value;
					if (value)
					{
						// Switching on with no context of its own creates a fresh one and takes
						// ownership, so Dispose will destroy it.
						if (this._newContext == IntPtr.Zero)
						{
							// Switch on.
							this._newContext = UnsafeNativeMethods.ImmCreateContext();
							this._ownership = true;
						}

						UnsafeNativeMethods.ImmAssociateContext(this._imeOwner._imeHost.Handle, this._newContext);
					}
					else
					{
						// Switching off releases the borrowed handle and leaves the window with no
						// input context, which blocks IME input.
						UnsafeNativeMethods.ImmReleaseContext(this._imeOwner._imeHost.Handle, this.Handle);
						if (this._ownership)
						{
							// Release my ownership.
							UnsafeNativeMethods.ImmDestroyContext(this._newContext);
							this._newContext = IntPtr.Zero;
						}
						else
						{
							// else suppress the dispose when Dispose is called.
							this._ownership = true;
						}

						// Disable ime.
						UnsafeNativeMethods.ImmAssociateContext(this._imeOwner._imeHost.Handle, IntPtr.Zero);
					}
				}
			}
		}

		#endregion

		#region ImeWindow

		/// <summary>
		/// Represents the IME user interface window that belongs to one specified <see cref="Ime"/>.
		/// </summary>
		internal abstract class ImeWindow
		{
			private Ime _imeOwner;

			public ImeWindow(Ime device)
			{
				this._imeOwner = device;
			}

			/// <summary>
			/// Gets the <see cref="Ime"/> which this window belongs to.
			/// </summary>
			public Ime Ime
			{
				get
				{
					return this._imeOwner;
				}
			}

			public abstract bool Visible { get; set; }
			public abstract Point Position { get; set; }

			internal virtual void ProcessMessage(ref Message m)
			{
				
			}

			/// <overloads>Shows this window.</overloads>
			/// <summary>
			/// Shows this window.
			/// </summary>
			public void Show()
			{
				this.Visible = true;
			}

			/// <summary>
			/// Hides this window.
			/// </summary>
			public void Hide()
			{
				this.Visible = false;
			}
		}

		#endregion
		#region ImeStratusWindow

		/// <summary>
		/// Represents the status window of IME which displays and and configures IME state in a text-mode, such that the window can be hidden or displayed.
		/// </summary>
		internal sealed class ImeStatusWindow : ImeWindow
		{
			/// <summary>
			/// Create a new <see cref="ImeStatusWindow"/> instance that belongs to a specified <see cref="Ime"/>.
			/// </summary>
			/// <param name="device">The <see cref="Ime"/> device which this window belongs to.</param>
			public ImeStatusWindow(Ime device)
				: base(device)
			{
				// Only one status window can exist per device. Going through Ime.StatusWindow
				// avoids this exception.
				if (device._statusWindow != null)
				{
					throw new Exception("Only one ime status window is supported by given ime device.");
				}

				// Create this window.
				device._statusWindow = this;
			}

			/// <summary>
			/// Determines whether this window is displayed.
			/// </summary>
			public override bool Visible
			{
				get
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						// Here "visible" means only that a valid IME context exists for the host.
						if (context.IsValid)
						{
							return true;
						}
						return false;
					}
				}
				set
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							// Status window visibility is changed by sending WM_IME_CONTROL to the
							// IME window that belongs to the host, not through the context.
							UnsafeNativeMethods.SendMessage(UnsafeNativeMethods.ImmGetDefaultIMEWnd(this.Ime._imeHost.Handle), NativeMethods.WM_IME_CONTROL, value ? NativeMethods.IMC_OPENSTATUSWINDOW : NativeMethods.IMC_CLOSESTATUSWINDOW, 0);
						}
					}
				}
			}

			/// <summary>
			/// Gets or sets the position of this window.
			/// </summary>
			public override Point Position
			{
				get
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							NativeMethods.POINT point = new NativeMethods.POINT();
							UnsafeNativeMethods.ImmGetStatusWindowPos(context.Handle, ref point);
							return new Point(point.X, point.Y);
						}
						return Point.Empty;
					}
				}
				set
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							NativeMethods.POINT point = new NativeMethods.POINT(value.X, value.Y);
							UnsafeNativeMethods.ImmSetStatusWindowPos(context.Handle, ref point);
						}
					}
				}
			}

			/// <summary>
			/// Gets or sets a value that indicate whether the IME associated and parent <see cref="Control"/> turns on or off.
			/// </summary>
			public ImeStatus Status
			{
				get
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							return UnsafeNativeMethods.ImmGetOpenStatus(context.Handle) ? ImeStatus.On : ImeStatus.Off;
						}
						return ImeStatus.Off;
					}
				}
				set
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							UnsafeNativeMethods.ImmSetOpenStatus(context.Handle, value == ImeStatus.On);
						}
					}
				}
			}

			/// <summary>
			/// Gets or sets a value that indicates the current <see cref="ImeConversionMode"/>.
			/// </summary>
			public ImeConversionMode ConversionMode
			{
				get
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							int conversionMode = 0;
							int sentenceMode = 0;
							UnsafeNativeMethods.ImmGetConversionStatus(context.Handle, ref conversionMode, ref sentenceMode);

							return (ImeConversionMode)conversionMode;
						}
						return ImeConversionMode.Alphanumeric;
					}
				}
				set
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							// Retrieve the sentence mode
							int conversionMode = 0, sentenceMode = 0;
							// The current sentence mode is read first so that it can be written
							// back unchanged with the new conversion mode.
							UnsafeNativeMethods.ImmGetConversionStatus(context.Handle, ref conversionMode, ref sentenceMode);

							conversionMode = (int)value;

							// Set the the conversion mode.
							UnsafeNativeMethods.ImmSetConversionStatus(context.Handle, conversionMode, sentenceMode);
						}
					}
				}
			}

			/// <summary>
			/// Gets or sets a value that indicates the current <see cref="ImeSentenceMode"/>.
			/// </summary>
			public ImeSentenceMode SentenceMode
			{
				get
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							int conversionMode = 0;
							int sentenceMode = 0;
							UnsafeNativeMethods.ImmGetConversionStatus(context.Handle, ref conversionMode, ref sentenceMode);

							return (ImeSentenceMode)sentenceMode;
						}
						return ImeSentenceMode.None;
					}
				}
				set
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							// Reflections
							System.Reflection.PropertyInfo ignoreWmImeNotifyProperty;
							// Control's non-public static IgnoreWmImeNotify is set while the mode
							// changes, so that Windows Forms does not react to the notification
							// this causes. If the property is not found, the change goes ahead
							// without that suppression.
							ignoreWmImeNotifyProperty = typeof(Control).GetProperty("IgnoreWmImeNotify",
								System.Reflection.BindingFlags.Static |
								System.Reflection.BindingFlags.NonPublic |
								System.Reflection.BindingFlags.DeclaredOnly);

							try
							{
								// Set ignore event from IME to prevent raising of StatusChanged
								if (ignoreWmImeNotifyProperty != null)
								{
									ignoreWmImeNotifyProperty.SetValue(null, true, null);
								}

								// Retrieve the conversion mode first
								int conversionMode = 0, sentenceMode = 0;
								UnsafeNativeMethods.ImmGetConversionStatus(context.Handle, ref conversionMode, ref sentenceMode);

								sentenceMode = (int)value;

								// Set the the conversion mode.
								UnsafeNativeMethods.ImmSetConversionStatus(context.Handle, conversionMode, sentenceMode);
							}
							finally
							{
								// Allow ime events being fired.
								if (ignoreWmImeNotifyProperty != null)
								{
									ignoreWmImeNotifyProperty.SetValue(null, false, null);
								}
							}
						}
					}
				}
			}

			internal override void ProcessMessage(ref Message m)
			{
				if (m.Msg != NativeMethods.WM_IME_NOTIFY)
				{
					return;
				}

				switch ((int)m.WParam)
				{
					case NativeMethods.IMN_OPENSTATUSWINDOW:
						this.OnOpening(EventArgs.Empty);
						break;
					case NativeMethods.IMN_CLOSESTATUSWINDOW:
						this.OnClosing(EventArgs.Empty);
						break;
					case NativeMethods.IMN_SETCONVERSIONMODE:
						this.OnConversionModeChanged(EventArgs.Empty);
						break;
					case NativeMethods.IMN_SETSENTENCEMODE:
						this.OnSentenceModeChanged(EventArgs.Empty);
						break;
					case NativeMethods.IMN_SETOPENSTATUS:
						this.RaiseStatusChangedEvent(EventArgs.Empty);
						break;
				}
			}

			/// <summary>
			/// Occurs that the status window is opening.
			/// </summary>
			public event EventHandler Opening;

			private void OnOpening(EventArgs args)
			{
				if (this.Opening != null)
				{
					this.Opening(this, args);
				}
			}

			/// <summary>
			/// Occurs that the status window is closing.
			/// </summary>
			public event EventHandler Closing;

			private void OnClosing(EventArgs args)
			{
				if (this.Closing != null)
				{
					this.Closing(this, args);
				}
			}

			/// <summary>
			/// Occurs that the conversion mode changed on associated and parent <see cref="Ime._imeHost"/>.
			/// </summary>
			public event EventHandler ConversionModeChanged;

			private void OnConversionModeChanged(EventArgs args)
			{
				if (this.ConversionModeChanged != null)
				{
					this.ConversionModeChanged(this, args);
				}
			}

			/// <summary>
			/// Occurs that the sentence mode changed on associated and parent <see cref="Ime._imeHost"/>.
			/// </summary>
			public event EventHandler SentenceModeChanged;

			private void OnSentenceModeChanged(EventArgs args)
			{
				if (this.SentenceModeChanged != null)
				{
					this.SentenceModeChanged(this, args);
				}
			}

			/// <summary>
			/// Occurs when the <see cref="ImeStatusWindow.Status"/> property is changed.
			/// </summary>
			public event EventHandler StatusChanged;

			internal void RaiseStatusChangedEvent(EventArgs e)
			{
				if (this.StatusChanged != null)
				{
					this.StatusChanged(this, e);
				}
			}
		}

		#endregion

		#region ImeCompositionWindow

		/// <summary>
		/// Raised by <see cref="ImeCompositionWindow"/> during composition.
		/// </summary>
		/// <remarks>
		/// We are using this delegate instead of <see cref="EventHandler"/> because we need the virtual key code..
		/// </remarks>
		internal delegate void ImeCompositionChangedEventHandler(object sender, ImeCompositionChangedEventArgs e);

		internal class ImeCompositionChangedEventArgs : EventArgs
		{
			private Char _latestVirtualCharacter;
			private ImeCompositionDetails _details;

			public ImeCompositionChangedEventArgs(Char lastestCharacter, ImeCompositionDetails detials)
			{
				this._latestVirtualCharacter = lastestCharacter;
				this._details = detials;
			}

			public Char LatestCharacter
			{
				get
				{
					return this._latestVirtualCharacter;
				}
			}

			public ImeCompositionDetails Details
			{
				get
				{
					return this._details;
				}
			}
		}

		internal struct ImeCompositionClause
		{
			private int _start;
			private int _length;

			public ImeCompositionClause(int start, int length)
			{
				this._start = start;
				this._length = length;
			}

			/// <summary>
			/// Gets the beginning of the specifed string clause, measured in characters from the start of the composition string.
			/// </summary>
			public int Start
			{
				get
				{
					return this._start;
				}
			}

			/// <summary>
			/// Gets the length of the composition string clause.
			/// </summary>
			public int Length
			{
				get
				{
					return this._length;
				}
			}

			public string GetClauseString(string compositionString)
			{
				// Start and Length count characters in the composition string. A clause outside
				// the given string makes Substring throw.
				return compositionString.Substring(this._start, this._length);
			}
		}

		/// <summary>
		/// Represents the composition window of IME which displays the composition string.
		/// </summary>
		internal sealed class ImeCompositionWindow : ImeWindow
		{
			public ImeCompositionWindow(Ime device)
				: base(device)
			{
				if (device._compositionWindow != null)
				{
					throw new Exception("Only one ime composition window is supported by given ime device.");
				}

				device._compositionWindow = this;
			}

			/// <summary>
			/// Determines whether this window is visible.
			/// </summary>
			public override bool Visible
			{
				get
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							// A non-zero byte length of the current composition string is what
							// counts as the window being visible.
							return UnsafeNativeMethods.ImmGetCompositionString(context.Handle, NativeMethods.GCS_COMPSTR, null, 0) != 0;
						}
					}
					return false;
				}
				set
				{
					// You cannot set it to be visible directly. You could enable input method which will caused the composition window popup.
					if (value)
					{
						return;
					}

					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							UnsafeNativeMethods.ImmNotifyIME(context.Handle, NativeMethods.NI_COMPOSITIONSTR, NativeMethods.CPS_CANCEL, 0);
						}
					}
				}
			}

			/// <summary>
			/// Gets or sets the current position of this IME composition window expressed as a <see cref="Point"/> value.
			/// </summary>
			/// <exception cref="NotSupportedException">Thrown when attenpt to set it.</exception>
			public override Point Position
			{
				get
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							NativeMethods.COMPOSITIONFORM form = new NativeMethods.COMPOSITIONFORM();
							// CFS_POINT asks for the current point form. The empty Point is
							// returned when there is no valid context.
							form.Style = NativeMethods.CFS_POINT;
							UnsafeNativeMethods.ImmGetCompositionWindow(context.Handle, ref form);
							return new Point(form.CurrentPosition.X, form.CurrentPosition.Y);
						}
						return Point.Empty;
					}
				}
				set
				{
					// Position and WorkArea are read-only here; PositionWindow is used to move the
					// window.
					throw new NotSupportedException("We are not support this set any more, please use PositionWindow instead");
				}
			}

			/// <summary>
			/// Gets the work area of the composition window expressed as a <see cref="Rectangle"/> value.
			/// </summary>
			/// <exception cref="NotSupportedException">Thrown when attenpt to set it.</exception>
			public Rectangle WorkArea
			{
				get
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							NativeMethods.COMPOSITIONFORM form = new NativeMethods.COMPOSITIONFORM();
							form.Style = NativeMethods.CFS_RECT;
							UnsafeNativeMethods.ImmGetCompositionWindow(context.Handle, ref form);
							return new Rectangle(form.Area.Left, form.Area.Top, form.Area.Width, form.Area.Height);
						}
						return Rectangle.Empty;
					}
				}
				set
				{
					throw new NotSupportedException("We are not support this set any more, please use PositionWindow instead");
				}
			}

			/// <summary>
			/// Gets a value that indicate whether the composition string composes within a specified area that is attached to the associated control.
			/// </summary>
			public bool IsFloating
			{
				get
				{
					// The window counts as floating when both the point and the area read back as
					// empty.
					return Position == Point.Empty && WorkArea == Rectangle.Empty;
				}
			}

			/// <summary>
			/// Gets a value that indicates whether the composition composes in one single line.
			/// </summary>
			public bool IsSingleLine
			{
				get
				{
					return WorkArea.IsEmpty;
				}
			}

			/// <summary>
			/// Gets the current cursor position in the composition string.
			/// </summary>
			public int CursorPosition
			{
				get
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							return UnsafeNativeMethods.ImmGetCompositionString(context.Handle, NativeMethods.GCS_CURSORPOS, null, 0);
						}
					}
					// -1 means there is no valid context, which is different from a cursor at
					// position 0.
					return -1;
				}
			}

			/// <summary>
			/// Gets the changed start position in the composition srring.
			/// </summary>
			public int DeltaStart
			{
				get
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							return UnsafeNativeMethods.ImmGetCompositionString(context.Handle, NativeMethods.GCS_DELTASTART, null, 0);
						}
					}
					return -1;
				}
			}

			/// <summary>
			/// Gets or sets the current composition string.
			/// </summary>
			public string String
			{
				get
				{
					return GetCompositionStringImpl(NativeMethods.GCS_COMPSTR);
				}
				set
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							if (value == null)
							{
								value = string.Empty;
							}

							// Set composition string.
							UnsafeNativeMethods.ImmSetCompositionString(context.Handle, NativeMethods.SCS_SETSTR, value, value.Length << 1, null, 0);
						}
					}
				}
			}

			/// <summary>
			/// Gets or sets the current IME composition reading string.
			/// </summary>
			public string ReadingString
			{
				get
				{
					return GetCompositionStringImpl(NativeMethods.GCS_COMPREADSTR);
				}
				set
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							if (value == null)
							{
								value = string.Empty;
							}

							// The reading string goes in the second buffer pair and the
							// composition buffer is left null, so only the reading is replaced.
							UnsafeNativeMethods.ImmSetCompositionString(context.Handle, NativeMethods.SCS_SETSTR, null, 0, value, value.Length << 1);
						}
					}
				}
			}

			/// <summary>
			/// Gets the current composition result string.
			/// </summary>
			public string ResultString
			{
				get
				{
					return GetCompositionStringImpl(NativeMethods.GCS_RESULTSTR);
				}
			}

			/// <summary>
			/// Gets the current composition result reading string.
			/// </summary>
			public string ResultReadingString
			{
				get
				{
					return GetCompositionStringImpl(NativeMethods.GCS_RESULTREADSTR);
				}
			}

			/// <summary>
			/// Gets an array of <see cref="ImeCompositionAttribute"/> that is corresponding to the current composition string.
			/// </summary>
			public ImeCompositionAttribute[] Attributes
			{
				get
				{
					return GetCompositionAttributesImpl(NativeMethods.GCS_COMPATTR);
				}
			}

			/// <summary>
			/// Gets an array of <see cref="ImeCompositionAttribute"/> that is corresponding to the current composition reading string.
			/// </summary>
			public ImeCompositionAttribute[] ReadingAttributes
			{
				get
				{
					return GetCompositionAttributesImpl(NativeMethods.GCS_COMPREADATTR);
				}
			}

			/// <summary>
			/// Gets an array of <see cref="ImeCompositionClause"/> that indicates the clauses of current composition string.
			/// </summary>
			public ImeCompositionClause[] Clauses
			{
				get
				{
					return GetCompositionClausesImpl(NativeMethods.GCS_COMPCLAUSE);
				}
			}

			/// <summary>
			/// Gets an array of <see cref="ImeCompositionClause"/> that indicates the clauses of current composition reading string.
			/// </summary>
			public ImeCompositionClause[] ReadingClauses
			{
				get
				{
					return GetCompositionClausesImpl(NativeMethods.GCS_COMPREADCLAUSE);
				}
			}

			/// <summary>
			/// Gets an array of <see cref="ImeCompositionClause"/> that indicates the clauses of current composition result string.
			/// </summary>
			public ImeCompositionClause[] ResultClauses
			{
				get
				{
					return GetCompositionClausesImpl(NativeMethods.GCS_RESULTCLAUSE);
				}
			}

			/// <summary>
			/// Gets an array of <see cref="ImeCompositionClause"/> that indicates the clauses of current composition result reading string.
			/// </summary>
			public ImeCompositionClause[] ResultReadingClauses
			{
				get
				{
					return GetCompositionClausesImpl(NativeMethods.GCS_RESULTREADCLAUSE);
				}
			}

			/// <summary>
			/// Resets IME composition window position to default value (Point.Empty).
			/// </summary>
			public void Float()
			{
				using (ImeContext context = new ImeContext(this.Ime))
				{
					if (context.IsValid)
					{
						NativeMethods.COMPOSITIONFORM form = new NativeMethods.COMPOSITIONFORM();
						// A zeroed form has style 0, which is CFS_DEFAULT, so the IME goes back to
						// its default placement.
						UnsafeNativeMethods.ImmSetCompositionWindow(context.Handle, ref form);
					}
				}
			}

			private string GetCompositionStringImpl(int index)
			{
				using (ImeContext context = new ImeContext(this.Ime))
				{
					if (context.IsValid)
					{
						// Asking with a null buffer returns the required size only. Zero means
						// there is no text of this kind, and the result is an empty string, never
						// null.
						int allocLength = UnsafeNativeMethods.ImmGetCompositionString(context.Handle, index, null, 0);
						if (allocLength == 0)
						{
							return string.Empty;
						}

						// ImmGetCompositionString reports its size in bytes, and a character count
						// of that size is at least as large as needed. The extra characters stay
						// '\0' and are trimmed off afterwards.
						string buffer = new string('\0', allocLength + 1);
						UnsafeNativeMethods.ImmGetCompositionString(context.Handle, index, buffer, allocLength);
						return buffer.TrimEnd('\0');
					}
				}
				return string.Empty;
			}

			private ImeCompositionAttribute[] GetCompositionAttributesImpl(int index)
			{
				using (ImeContext context = new ImeContext(this.Ime))
				{
					if (context.IsValid)
					{
						// The composition attributes come back as one byte per character, so the
						// byte length equals the attribute count.
						int attributeSize = Marshal.SizeOf(typeof(byte));

						// Get the memory length that should be allocated.
						int length = UnsafeNativeMethods.ImmGetCompositionString(context.Handle, index, IntPtr.Zero, 0);
						if (length == 0)
						{
							return new ImeCompositionAttribute[0];
						}

						IntPtr memory = Marshal.AllocHGlobal(attributeSize * length);

						UnsafeNativeMethods.ImmGetCompositionString(context.Handle, index, memory, length);

						ImeCompositionAttribute[] attributes = new ImeCompositionAttribute[length];
						for (int i = 0; i < length; i++)
						{
							attributes[i] = (ImeCompositionAttribute)Marshal.ReadByte(memory, attributeSize * i);
						}

						// Free the unmanaged memory.
						Marshal.FreeHGlobal(memory);

						return attributes;
					}
				}

				return new ImeCompositionAttribute[0];
			}

			private ImeCompositionClause[] GetCompositionClausesImpl(int index)
			{
				using (ImeContext context = new ImeContext(this.Ime))
				{
					if (context.IsValid)
					{
						int valueSize = Marshal.SizeOf(typeof(Int32));

						// Get the buffer size.
						int length = UnsafeNativeMethods.ImmGetCompositionString(context.Handle, index, IntPtr.Zero, 0);
						if (length == 0)
						{
							return new ImeCompositionClause[0];
						}

						// Allocate
						IntPtr memory = Marshal.AllocHGlobal(length);

						// Get Value.
						UnsafeNativeMethods.ImmGetCompositionString(context.Handle, index, memory, length);

						// The clause buffer is an array of DWORD character positions. N+1 entries
						// describe N clauses, which is why the array is one shorter than the entry
						// count. For example, 12 bytes hold positions {0,2,5} and give clauses
						// (0,2) and (2,3).
						int compositionLengh = length / valueSize;

						// Ignore
						ImeCompositionClause[] clauses = new ImeCompositionClause[compositionLengh - 1];

						// Retrieves the reading clauses.
						Int32 startValue = Marshal.ReadInt32(memory);
						Int32 endValue;
						for (int i = 1; i < compositionLengh; i++)
						{
							endValue = Marshal.ReadInt32(memory, valueSize * i);
							// Save the information.
							clauses[i - 1] = new ImeCompositionClause(startValue, endValue - startValue);
							startValue = endValue;
						}

						// Free allocated memory.
						Marshal.FreeHGlobal(memory);

						return clauses;
					}
				}
				return new ImeCompositionClause[0];
			}

			/// <summary>
			/// Attemps to cancel the conversion of composition.
			/// </summary>
			public void Cancel()
			{
				using (ImeContext context = new ImeContext(this.Ime))
				{
					if (context.IsValid)
					{
						UnsafeNativeMethods.ImmNotifyIME(context.Handle, NativeMethods.NI_COMPOSITIONSTR, NativeMethods.CPS_CANCEL, 0);
					}
				}
			}

			/// <summary>
			/// Attemps to convert the composition in the current reading string.
			/// </summary>
			public void Complete()
			{
				using (ImeContext context = new ImeContext(this.Ime))
				{
					if (context.IsValid)
					{
						UnsafeNativeMethods.ImmNotifyIME(context.Handle, NativeMethods.NI_COMPOSITIONSTR, NativeMethods.CPS_COMPLETE, 0);
					}
				}
			}

			/// <summary>
			/// Attemps to convert the reading string in a composition string.
			/// </summary>
			public void Convert()
			{
				using (ImeContext context = new ImeContext(this.Ime))
				{
					if (context.IsValid)
					{
						UnsafeNativeMethods.ImmNotifyIME(context.Handle, NativeMethods.NI_COMPOSITIONSTR, NativeMethods.CPS_CONVERT, 0);
					}
				}
			}

			/// <summary>
			/// Attemps to revert the conversion of the composition string.
			/// </summary>
			public void Revert()
			{
				using (ImeContext context = new ImeContext(this.Ime))
				{
					if (context.IsValid)
					{
						UnsafeNativeMethods.ImmNotifyIME(context.Handle, NativeMethods.NI_COMPOSITIONSTR, NativeMethods.CPS_REVERT, 0);
					}
				}
			}

			/// <summary>
			/// Gets or sets the logical font information.
			/// </summary>
			public FontBuilder LogicalFont
			{
				get
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						NativeMethods.LOGFONT font = new NativeMethods.LOGFONT();

						if (context.IsValid && UnsafeNativeMethods.ImmGetCompositionFont(context.Handle, ref font))
						{
							return FontBuilder.FromNative(font);
						}
					}
					// Null is returned when there is no valid context or the font query fails. A
					// null value passed to the setter is ignored.
					return null;
				}
				set
				{
					if (value == null)
					{
						return;
					}

					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							NativeMethods.LOGFONT font = FontBuilder.ToNative(value);
							UnsafeNativeMethods.ImmSetCompositionFont(context.Handle, ref font);
						}
					}
				}
			}

			/// <summary>
			/// Retrieves a value that indicates whether IME associated <see cref="Control"/> supports reconversion.
			/// </summary>
			/// <remarks>
			/// Reconversion changes current text into existing text.
			/// </remarks>
			/// <returns>
			/// true if reconversion is supported, otherwise false.
			/// </returns>
			public bool CanReconvert()
			{
				int result;
				int keyboardLayout = UnsafeNativeMethods.GetKeyboardLayout(0);
				result = UnsafeNativeMethods.ImmGetProperty(new IntPtr(keyboardLayout), NativeMethods.IGP_SETCOMPSTR);

				// Zero is taken as "no capability information" and counts as supported. Only a
				// non-zero result without the reconvert bit returns false.
				if (result != 0 && ((result & NativeMethods.SCS_CAP_SETRECONVERTSTRING) != NativeMethods.SCS_CAP_SETRECONVERTSTRING))
				{
					return false;
				}

				// Finished test conditions.
				return true;
			}

			/// <summary>
			/// Performs reconversion in associated <see cref="Control"/>.
			/// </summary>
			/// <remarks>
			///	All calls to SetCompositionString must be between calls to ImmLockIMC and ImmUnlockIMC, since SetCompositionString requires an HIMC. Typically, this means that the calls must occur as a response to a message.
			///	</remarks>
			/// <param name="convertString">
			/// A string offered as a result string which is going to be composeed.
			///</param>
			/// <returns>
			/// true if the reconversion request succeeds, otherwise false.
			/// </returns>
			public bool Reconvert(string convertString)
			{
				if (this.CanReconvert() == false)
				{
					return false;
				}

				// An empty string, a bare line break or a single tab gives nothing to reconvert,
				// so false is returned without touching the IME.
				if (convertString == null || convertString.Length == 0 || convertString == "\r\n" || convertString == "\t")
				{
					return false;
				}

				// We are going to allocate memory for RECONVERTSTRING.
				NativeMethods.RECONVERTSTRING reconvStruct = new NativeMethods.RECONVERTSTRING();

				int len = convertString.Length;

				// Size of RECONVERTSTRING struct without string
				int structLen = Marshal.SizeOf(reconvStruct);
				// dwSize covers the fixed RECONVERTSTRING header plus the string that follows it
				// at two bytes per character. For example, a 24-byte header and a 3-character
				// string give 30.
				reconvStruct.dwSize = structLen + (len * 2);
				// reconvStruct.dwVersion must be initialized to 0.
				reconvStruct.dwVersion = 0;
				// Composition strLength length
				reconvStruct.dwStrLen = reconvStruct.dwCompStrLen = len;
				// Target String length
				reconvStruct.dwTargetStrLen = 0;
				// Offset from beginning of this structure
				reconvStruct.dwStrOffset = structLen;
				// This means all of composition string range is a target.
				reconvStruct.dwCompStrOffset = reconvStruct.dwTargetStrOffset = 0;

				// Allocate memory
				IntPtr memory = Marshal.AllocHGlobal(reconvStruct.dwSize);
				Marshal.StructureToPtr(reconvStruct, memory, true);

				// Copy string to memory
				foreach (char c in convertString.ToCharArray())
				{
					// The characters are written as raw UTF-16 code units directly after the
					// header, which is at the offset stored in dwStrOffset.
					Marshal.WriteInt16(memory, structLen, (Int16)c);
					structLen += 2; // Increas String index.
				}

				bool ret = false;
				using (ImeContext context = new ImeContext(this.Ime))
				{
					if (context.IsValid)
					{
						// Send a request that to replace the result string with the current composition string
						ret = UnsafeNativeMethods.ImmSetCompositionString(context.Handle, NativeMethods.SCS_QUERYRECONVERTSTRING, memory, reconvStruct.dwSize, IntPtr.Zero, 0);

						// Send a request that to actually convert the result string that replaced the previous composition string.
						ret = UnsafeNativeMethods.ImmSetCompositionString(context.Handle, NativeMethods.SCS_SETRECONVERTSTRING, memory, reconvStruct.dwSize, IntPtr.Zero, 0);
					}
				}
				// The block is freed whether or not the context was valid. When it was not valid,
				// the result is false.
				Marshal.FreeHGlobal(memory);

				return ret;
			}

			internal override void ProcessMessage(ref Message m)
			{
				switch (m.Msg)
				{
					// Opened is raised before StartComposition, and EndComposition before Closed.
					// This pairs the open and close events around the composition.
					case NativeMethods.WM_IME_STARTCOMPOSITION:
						this.OnOpened(EventArgs.Empty);
						this.OnStartComposition(EventArgs.Empty);
						break;
					case NativeMethods.WM_IME_COMPOSITIONFULL:
						this.OnCompositionFull(EventArgs.Empty);
						break;
					case NativeMethods.WM_IME_ENDCOMPOSITION:
						this.OnEndComposition(EventArgs.Empty);
						this.OnClosed(EventArgs.Empty);
						break;
					case NativeMethods.WM_IME_COMPOSITION:
						// For WM_IME_COMPOSITION, wParam carries the latest character and lParam
						// carries the GCS_* flags that say which parts changed.
						this.OnCompositionChanged(new ImeCompositionChangedEventArgs((Char)(int)m.WParam, (ImeCompositionDetails)(int)m.LParam));
						break;
				}
			}

			/// <summary>
			/// Set the window position and the reference of composition.
			/// </summary>
			/// <param name="position">
			/// The point that the composition window situated.
			/// </param>
			public void PositionWindow(Point position)
			{
				using (ImeContext context = new ImeContext(this.Ime))
				{
					if (context.IsValid)
					{
						NativeMethods.COMPOSITIONFORM form = new NativeMethods.COMPOSITIONFORM();
						form.CurrentPosition = new NativeMethods.POINT(position.X, position.Y);
						form.Style = NativeMethods.CFS_POINT;
						UnsafeNativeMethods.ImmSetCompositionWindow(context.Handle, ref form);
					}
				}
			}

			/// <summary>
			/// Set the window position and the default composition work area.
			/// </summary>
			/// <param name="position">
			/// The point that the composition window situated.
			/// </param>
			/// <param name="workArea">
			/// The default work area of the composition. The composition is suppoesd to not exceed this.
			/// </param>
			public void PositionWindow(Point position, Rectangle workArea)
			{
				using (ImeContext context = new ImeContext(this.Ime))
				{
					if (context.IsValid)
					{
						// Set composition form information.
						NativeMethods.COMPOSITIONFORM form = new NativeMethods.COMPOSITIONFORM();

						// To the point below.
						form.CurrentPosition = new NativeMethods.POINT(position.X, position.Y);
						// CFS_RECT tells the IME to place the window at the point and keep the
						// composition inside the given area.
						form.Style = NativeMethods.CFS_RECT;
						form.Area = new NativeMethods.RECT(workArea);
						UnsafeNativeMethods.ImmSetCompositionWindow(context.Handle, ref form);
					}
				}
			}

			/// <summary>
			/// Occurs when the composition window opened.
			/// </summary>
			public event EventHandler Opened;

			private void OnOpened(EventArgs args)
			{
				if (this.Opened != null)
				{
					this.Opened(this, args);
				}
			}

			/// <summary>
			/// Occurs when the composition window is closed.
			/// </summary>
			public event EventHandler Closed;

			private void OnClosed(EventArgs args)
			{
				if (this.Closed != null)
				{
					this.Closed(this, args);
				}
			}

			/// <summary>
			/// Occurs when the composition window is started.
			/// </summary>
			public event EventHandler StartComposition;

			private void OnStartComposition(EventArgs args)
			{
				if (this.StartComposition != null)
				{
					this.StartComposition(this, args);
				}
			}

			/// <summary>
			/// Occurs when the composition window is ended.
			/// </summary>
			public event EventHandler EndComposition;

			private void OnEndComposition(EventArgs args)
			{
				if (this.EndComposition != null)
				{
					this.EndComposition(this, args);
				}
			}

			/// <summary>
			/// Occurs when the composition window cannot be extended any more.
			/// </summary>
			public event EventHandler CompositionFull;

			private void OnCompositionFull(EventArgs args)
			{
				if (this.CompositionFull != null)
				{
					this.CompositionFull(this, args);
				}
			}

			/// <summary>
			/// Occurs when the composition string of the composition window is changed.
			/// </summary>
			public event ImeCompositionChangedEventHandler CompositionChanged;

			private void OnCompositionChanged(ImeCompositionChangedEventArgs args)
			{
				if (this.CompositionChanged != null)
				{
					this.CompositionChanged(this, args);
				}
			}
		}

		#endregion
		#region ImeCandidateList

		/// <summary>
		/// Represents the candidate list of associated and parent <see cref="Ime._imeHost"/> window which displays the possible converted strings information of composition.
		/// </summary>
		internal sealed class ImeCandidateList
		{
			/// <summary>
			/// An empty instance represents no candidates.
			/// </summary>
			public static readonly ImeCandidateList Empty = new ImeCandidateList(ImeCandidateListStyle.Unknown, null);

			private ImeCandidateListStyle _style;
			public string[] _candidates;

			/// <summary>
			/// Initializes a new instance of the <see cref="ImeCandidateList"/> class to the given style and items.
			/// </summary>
			/// <param name="style">
			/// The style of candidates.
			/// </param>
			/// <param name="candidates">
			/// Contents of candidates.
			/// </param>
			public ImeCandidateList(ImeCandidateListStyle style, string[] candidates)
			{
				this._style = style;
				this._candidates = candidates;
			}

			/// <summary>
			/// Gets the style of candidate list.
			/// </summary>
			public ImeCandidateListStyle Style
			{
				get
				{
					return this._style;
				}
			}

			/// <summary>
			/// Gets the number of candidates in list.
			/// </summary>
			public int Count
			{
				get
				{
					if (this._candidates == null)
					{
						return 0;
					}
					return this._candidates.Length;
				}
			}

			/// <summary>
			/// Gets the value of a candidate associated with the specified index.
			/// </summary>
			/// <param name="index">
			/// The index of retrieving candidate.
			/// </param>
			/// <exception cref="IndexOutOfRangeException">
			/// Thrown when <paramref name="index"/> is out of range of the candidates.
			/// </exception>
			public string this[int index]
			{
				get
				{
					// When no candidates exist, any index throws ArgumentOutOfRangeException. When
					// candidates exist, an index outside the array throws IndexOutOfRangeException
					// instead.
					if (this._candidates == null)
					{
						throw new ArgumentOutOfRangeException();
					}
					return this._candidates[index];
				}
			}
		}

		/// <summary>
		/// Represents the style of IME candidate.
		/// </summary>
		internal enum ImeCandidateListStyle
		{
			/// <summary>
			/// Unknown style.
			/// </summary>
			Unknown,

			/// <summary>
			/// Displays the reading string that includes the Input Method Editor (IME) phonetic characters.
			/// </summary>
			Read,

			/// <summary>
			/// Displays the reading string that includes IME code strings.
			/// </summary>
			Code,

			/// <summary>
			/// Displays the reading string that includes the meaning of the target character.
			/// </summary>
			Meaning,

			/// <summary>
			/// Displays the reading string that includes the name of one radical component of the target character.
			/// </summary>
			Radical,

			/// <summary>
			/// Displays the reading string that includes the stroke-number of one radical component of the target character.
			/// </summary>
			Stroke
		}

		#endregion
		#region ImeCandidateWindow

		/// <summary>
		/// Represents the method that handles the events of <see cref="ImeCandidateWindowCollection"/>.
		/// </summary>
		internal delegate void ImeCandidateWindowsEventHandler(object sender, ImeCandidateWindowsEventArgs e);

		/// <summary>
		/// Provides data for <see cref="ImeCandidateWindowCollection.CandidateWindowsOpening"/>, <see cref="ImeCandidateWindowCollection.CandidateWindowsClosing"/> and <see cref="ImeCandidateWindowCollection.CandidateWindowsContentChanging"/> events.
		/// </summary>
		internal class ImeCandidateWindowsEventArgs : EventArgs
		{
			private int[] _indices;

			public ImeCandidateWindowsEventArgs(int[] indices)
			{
				// A null array becomes an empty one, so handlers can always enumerate Indices.
				if (indices == null)
				{
					this._indices = new int[0];
				}
				else
				{
					this._indices = indices;
				}
			}

			/// <summary>
			/// Gets an array indicating whihc Index of candidate window should be taken action.
			/// </summary>
			public int[] Indices
			{
				get
				{
					return this._indices;
				}
			}
		}

		/// <summary>
		/// Represents the IME candidate escapeWindow of associated and parent <see cref="Ime._imeHost"/> window which display a list of candidate strings for the composition.
		/// </summary>
		internal sealed class ImeCandidateWindow : ImeWindow
		{
			private int _index;

			public ImeCandidateWindow(Ime device, int index)
				: base(device)
			{
				this._index = index;
				// Only one window may exist per index. A second construction for the same slot
				// throws.
				if (device._candidateWindowArray[index] != null)
				{
					throw new Exception("This ime candidate window has been created.");
				}

				// Create this window
				device._candidateWindowArray[index] = this;
			}

			/// <summary>
			/// Gets the index of candidate list which this window should display.
			/// </summary>
			public int Index
			{
				get
				{
					return this._index;
				}
			}

			/// <summary>
			/// Gets or sets the position of this window.
			/// </summary>
			public override Point Position
			{
				get
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							NativeMethods.CANDIDATEFORM form = new NativeMethods.CANDIDATEFORM();
							form.Index = this._index;
							form.Style = NativeMethods.CFS_CANDIDATEPOS;
							UnsafeNativeMethods.ImmGetCandidateWindow(context.Handle, this._index, ref form);

							return new Point(form.CurrentPosition.X, form.CurrentPosition.Y);
						}
						return Point.Empty;
					}
				}
				set
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							NativeMethods.CANDIDATEFORM form = new NativeMethods.CANDIDATEFORM();
							form.Index = this._index;
							form.Style = NativeMethods.CFS_CANDIDATEPOS;
							form.CurrentPosition = new NativeMethods.POINT(value.X, value.Y);
							UnsafeNativeMethods.ImmSetCandidateWindow(context.Handle, ref form);
						}
					}
				}
			}

			/// <summary>
			/// Determines whether this window is visible.
			/// </summary>
			public override bool Visible
			{
				get
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							// ImmGetCandidateListCount fills one DWORD per candidate list. The
							// buffer is sized for the four lists this device tracks, and the count
							// for this window is read at 4 × index.
							IntPtr candidateCountArray = Marshal.AllocHGlobal(4 * this.Ime._candidateWindowArray.Length);
							UnsafeNativeMethods.ImmGetCandidateListCount(context.Handle, candidateCountArray);
							int candidateCount = Marshal.ReadInt32(candidateCountArray, 4 * this._index);
							Marshal.FreeHGlobal(candidateCountArray);
							return candidateCount != 0;
						}
						return false;
					}
				}
				set
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							// Opening or closing is sent as a notification for this list's index.
							// The actual visibility is read back from the candidate count.
							UnsafeNativeMethods.ImmNotifyIME(context.Handle, value ? NativeMethods.NI_OPENCANDIDATE : NativeMethods.NI_CLOSECANDIDATE, this._index, 0);
						}
					}
				}
			}

			/// <summary>
			/// Gets the current candidate list.
			/// </summary>
			public ImeCandidateList Candidates
			{
				get
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							IntPtr candidateCountArray = Marshal.AllocHGlobal(4 * this.Ime._candidateWindowArray.Length);
							// Get buffer length
							int length = UnsafeNativeMethods.ImmGetCandidateListCount(context.Handle, candidateCountArray);

							// Get the length of the source string candidate array.
							int candidateCount = Marshal.ReadInt32(candidateCountArray, 4 * this._index);

							Marshal.FreeHGlobal(candidateCountArray);

							// No candidate available or IME unsupported.
							if (candidateCount == 0)
							{
								// A zero count returns the shared Empty instance, whose Count is
								// 0.
								return ImeCandidateList.Empty;
							}

							// Allocate memory
							IntPtr memory = Marshal.AllocHGlobal(length);
							UnsafeNativeMethods.ImmGetCandidateList(context.Handle, this._index, memory, length);
							// Retrieve candidate data
							int offset = 0;

							// Skip size field.
							offset += 4;

							// Retrieve style.
							ImeCandidateListStyle style = (ImeCandidateListStyle)Marshal.ReadInt32(memory, offset);
							offset += 4;

							// Retrieves the count.
							int count = Marshal.ReadInt32(memory, offset);
							offset += 4;

							// Skip selection field
							offset += 4;

							// Skip page state field.
							offset += 4;

							// Skip reserved field.
							offset += 4;

							// Retrieves candidates and pages.
							string[] candidates = new string[count];
							for (int i = 0; i < count; i++)
							{
								// The offsets in the candidate list count from the start of the
								// list block, so each one is added to the block address. The add
								// is done as a 64-bit value so it still works on 64-bit hosts.
								// Each string is read as a null-terminated ANSI string.
								IntPtr bufferAddress = new IntPtr(memory.ToInt64() + Marshal.ReadInt32(memory, offset));
								offset += 4;
								candidates[i] = Marshal.PtrToStringAnsi(bufferAddress);
							}

							// Finished
							Marshal.FreeHGlobal(memory);
							return new ImeCandidateList(style, candidates);
						}
					}
					return ImeCandidateList.Empty;
				}
			}

			/// <summary>
			/// Gets or sets the page start index of candidate window.
			/// </summary>
			public int PageStart
			{
				get
				{
					int start;
					int end;
					int selection;
					this.GetCandidateInfo(out start, out end, out selection);
					return start;
				}
				set
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							UnsafeNativeMethods.ImmNotifyIME(context.Handle, NativeMethods.NI_SETCANDIDATE_PAGESTART, this._index, value);
						}
					}
				}
			}

			/// <summary>
			/// Gets or sets the candidate page size of candidate window.
			/// </summary>
			public int PageSize
			{
				get
				{
					int start;
					int end;
					int selection;
					this.GetCandidateInfo(out start, out end, out selection);
					return end;
				}
				set
				{
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							// Set the page size.
							UnsafeNativeMethods.ImmNotifyIME(context.Handle, NativeMethods.NI_SETCANDIDATE_PAGESIZE, this._index, value);
						}
					}
				}
			}

			/// <summary>
			/// Gets or sets the index of current candidate.
			/// </summary>
			public int SelectedCandidateIndex
			{
				get
				{
					int start;
					int end;
					int selection;
					this.GetCandidateInfo(out start, out end, out selection);
					return selection;
				}
				set
				{
					// Set the index of selection of candidate.
					using (ImeContext context = new ImeContext(this.Ime))
					{
						if (context.IsValid)
						{
							// Set the selection
							UnsafeNativeMethods.ImmNotifyIME(context.Handle, NativeMethods.NI_SELECTCANDIDATESTR, this._index, value);
						}
					}
				}
			}

			private void GetCandidateInfo(out int start, out int end, out int selection)
			{
				// These are the values when no context or no candidates exist: no selection, no
				// page start, and a page size of zero.
				selection = -1;
				start = -1;
				end = 0;


				using (ImeContext context = new ImeContext(this.Ime))
				{
					if (context.IsValid)
					{
						IntPtr candidateCountArray = Marshal.AllocHGlobal(4 * this.Ime._candidateWindowArray.Length);
						int length = UnsafeNativeMethods.ImmGetCandidateListCount(context.Handle, candidateCountArray);
						int candidateCount = Marshal.ReadInt32(candidateCountArray, 4 * this._index);

						Marshal.FreeHGlobal(candidateCountArray);

						// No candidate available or IME unsupported.
						if (candidateCount == 0)
						{
							return;
						}

						// Otherwise, allocate memory
						IntPtr memory = Marshal.AllocHGlobal(length);
						UnsafeNativeMethods.ImmGetCandidateList(context.Handle, this._index, memory, length);

						// Retrieve candidate data
						int offset = 0;

						// Skip size field.
						offset += 4;

						// Skip style field.
						offset += 4;

						// Skip count field.
						offset += 4;

						// Completed
						selection = Marshal.ReadInt32(memory, offset);
						offset += 4;
						start = Marshal.ReadInt32(memory, offset);
						offset += 4;
						end = Marshal.ReadInt32(memory, offset);
						offset += 4;

						Marshal.FreeHGlobal(memory);
					}
				}
			}

			internal override void ProcessMessage(ref Message m)
			{
				if (m.Msg != NativeMethods.WM_IME_NOTIFY)
				{
					return;
				}

				if ((int)m.WParam == NativeMethods.IMN_OPENCANDIDATE)
				{
					// In IMN_*CANDIDATE notifications, each bit of lParam flags one candidate
					// list. Bit i set means list i is affected, so this window reacts only to its
					// own bit.
					if (((int)m.LParam & (1 << this._index)) != 0)
					{
						this.OnOpening(EventArgs.Empty);
					}
				}
				else if ((int)m.WParam == NativeMethods.IMN_CLOSECANDIDATE)
				{
					if (((int)m.LParam & (1 << this._index)) != 0)
					{
						this.OnClosing(EventArgs.Empty);
					}
				}
				else if ((int)m.WParam == NativeMethods.IMN_CHANGECANDIDATE)
				{
					if (((int)m.LParam & (1 << this._index)) != 0)
					{
						this.OnContentChanging(EventArgs.Empty);
					}
				}
			}

			/// <summary>
			/// Occurs when candidate list is eminent to show.
			/// </summary>
			public event EventHandler Opening;

			private void OnOpening(EventArgs args)
			{
				if (this.Opening != null)
				{
					this.Opening(this, args);
				}
			}

			/// <summary>
			/// Occurs when candidate List is eminent to hide.
			/// </summary>
			public event EventHandler Closing;

			private void OnClosing(EventArgs args)
			{
				if (this.Closing != null)
				{
					this.Closing(this, args);
				}
			}

			/// <summary>
			/// Occurs when candidate list is changing.
			/// </summary>
			public event EventHandler ContentChanging;

			private void OnContentChanging(EventArgs args)
			{
				if (this.ContentChanging != null)
				{
					this.ContentChanging(this, args);
				}
			}
		}

		#endregion
		#region ImeCandidateWindowCollection

		/// <summary>
		/// Represents the IME candidate windows of associated and parent <see cref="Ime._imeHost"/> window which display a list of candidate strings for the composition.
		/// </summary>
		internal sealed class ImeCandidateWindowCollection
		{
			private Ime _imeOwner;

			/// <summary>
			/// Create a new <see cref="ImeCandidateWindowCollection"/> instance that belongs to a specified <see cref="Ime"/>.
			/// </summary>
			/// <param name="device">The <see cref="Ime"/> device which this window belongs to.</param>
			public ImeCandidateWindowCollection(Ime device)
			{
				if (device._candidateWindows != null)
				{
					throw new Exception("The ImeCandidateWindowCollection of given device have been created.");
				}

				this._imeOwner = device;
				this._imeOwner._candidateWindows = this;
			}

			/// <summary>
			/// Gets a <see cref="ImeCandidateWindow"/> at the specified index.
			/// </summary>
			/// <param name="index">
			/// The index of the <see cref="ImeCandidateWindow"/> you retrieved.
			/// </param>
			/// <returns>
			/// The <see cref="ImeCandidateWindow"/> at the specified index.
			/// </returns>
			public ImeCandidateWindow this[int index]
			{
				get
				{
					if (index >= 0 && index < this._imeOwner._candidateWindowArray.Length && this._imeOwner._candidateWindowArray[index] != null)
					{
						return this._imeOwner._candidateWindowArray[index];
					}

					// The window constructor registers itself in the owner's array, so the next
					// lookup returns the same instance. An index outside 0 to 3 makes that
					// constructor throw IndexOutOfRangeException.
					return new ImeCandidateWindow(this._imeOwner, index);
				}
			}

			internal void ProcessMessage(ref Message m)
			{
				if (m.Msg != NativeMethods.WM_IME_NOTIFY)
				{
					return;
				}

				if ((int)m.WParam == NativeMethods.IMN_OPENCANDIDATE || (int)m.WParam == NativeMethods.IMN_CLOSECANDIDATE || (int)m.WParam == NativeMethods.IMN_CHANGECANDIDATE)
				{
					List<Int32> index = new List<int>();
					for (int i = 0; i < this._imeOwner._candidateWindowArray.Length; i++)
					{
						// Lay the int bit.
						if (((int)m.LParam & (1 << i)) != 0)
						{
							index.Add(i);
						}
					}

					if ((int)m.WParam == NativeMethods.IMN_OPENCANDIDATE)
					{
						this.OnCandidateWindowsOpening(new ImeCandidateWindowsEventArgs(index.ToArray()));
					}
					else if ((int)m.WParam == NativeMethods.IMN_CLOSECANDIDATE)
					{
						this.OnCandidateWindowsClosing(new ImeCandidateWindowsEventArgs(index.ToArray()));
					}
					else
					{
						this.OnCandidateWindowsContentChanging(new ImeCandidateWindowsEventArgs(index.ToArray()));
					}
				}
			}

			/// <summary>
			/// Occurs when candidate list is eminent to show.
			/// </summary>
			public event ImeCandidateWindowsEventHandler CandidateWindowsOpening;

			private void OnCandidateWindowsOpening(ImeCandidateWindowsEventArgs args)
			{
				if (this.CandidateWindowsOpening != null)
				{
					this.CandidateWindowsOpening(this, args);
				}
			}

			/// <summary>
			/// Occurs when candidate List is eminent to hide.
			/// </summary>
			public event ImeCandidateWindowsEventHandler CandidateWindowsClosing;

			private void OnCandidateWindowsClosing(ImeCandidateWindowsEventArgs args)
			{
				if (this.CandidateWindowsClosing != null)
				{
					this.CandidateWindowsClosing(this, args);
				}
			}

			/// <summary>
			/// Occurs when candidate list is changing.
			/// </summary>
			public event ImeCandidateWindowsEventHandler CandidateWindowsContentChanging;

			private void OnCandidateWindowsContentChanging(ImeCandidateWindowsEventArgs args)
			{
				if (this.CandidateWindowsContentChanging != null)
				{
					this.CandidateWindowsContentChanging(this, args);
				}
			}
		}

		#endregion

		#region ImeMessageProcessor

		private class ImeMessageProcessor : IMessageProcessor
		{
			private Ime _owner;

			public ImeMessageProcessor(Ime device)
			{
				this._owner = device;
			}

			#region IMessageProcessor Members

			public bool PreProcess(ref Message m)
			{
				return _owner.ProcessMessage(ref m);
			}

			public void PostProcess(ref Message m)
			{
				_owner.PostProcessMessage(ref m);
			}

			#endregion
		}

		#endregion

		#region Ime objects's properties

		/// <summary>
		/// Each value matches one per-character byte returned for GCS_COMPATTR or GCS_COMPREADATTR.
		/// </summary>
		internal enum ImeCompositionAttribute : byte
		{
			Input = NativeMethods.ATTR_INPUT,
			TargetConverted = NativeMethods.ATTR_TARGET_CONVERTED,
			Converted = NativeMethods.ATTR_CONVERTED,
			TargetNotConverted = NativeMethods.ATTR_TARGET_NOTCONVERTED,
			InputError = NativeMethods.ATTR_INPUT_ERROR,
			FixedConverted = NativeMethods.ATTR_FIXEDCONVERTED
		}

		/// <summary>
		/// These are GCS_* bit flags, so one composition message may combine several of them.
		/// </summary>
		[Flags]
		internal enum ImeCompositionDetails
		{
			ReadingString = NativeMethods.GCS_COMPREADSTR,
			ReadingAttribute = NativeMethods.GCS_COMPREADATTR,
			ReadingClause = NativeMethods.GCS_COMPREADCLAUSE,
			String = NativeMethods.GCS_COMPSTR,
			Attribute = NativeMethods.GCS_COMPATTR,
			Clause = NativeMethods.GCS_COMPCLAUSE,
			CursorPosition = NativeMethods.GCS_CURSORPOS,
			DeltaStart = NativeMethods.GCS_DELTASTART,
			ResultReadingString = NativeMethods.GCS_RESULTREADSTR,
			ResultReadingClause = NativeMethods.GCS_RESULTREADCLAUSE,
			ResultString = NativeMethods.GCS_RESULTSTR,
			ResultClause = NativeMethods.GCS_RESULTCLAUSE,
		}

		/// <summary>
		/// Defines the conversion mode used in the IME context.
		/// </summary>
		[Flags]
		internal enum ImeConversionMode : int
		{
			Language = NativeMethods.IME_CMODE_LANGUAGE,
			Alphanumeric = NativeMethods.IME_CMODE_ALPHANUMERIC,
			Native = NativeMethods.IME_CMODE_NATIVE,
			Chinese = NativeMethods.IME_CMODE_CHINESE,
			Hangeul = NativeMethods.IME_CMODE_HANGEUL,
			Hangul = NativeMethods.IME_CMODE_HANGUL,
			Japanese = NativeMethods.IME_CMODE_JAPANESE,
			Katakana = NativeMethods.IME_CMODE_KATAKANA,
			FullShape = NativeMethods.IME_CMODE_FULLSHAPE,
			Roman = NativeMethods.IME_CMODE_ROMAN,
			CharCode = NativeMethods.IME_CMODE_CHARCODE,
			Hanja = NativeMethods.IME_CMODE_HANJACONVERT,
			SoftBoard = NativeMethods.IME_CMODE_SOFTKBD,
			NoConversion = NativeMethods.IME_CMODE_NOCONVERSION,
			Eudc = NativeMethods.IME_CMODE_EUDC,
			Symbol = NativeMethods.IME_CMODE_SYMBOL
		}

		/// <summary>
		/// Defines the sentence mode used in the IME context.
		/// </summary>
		[Flags]
		internal enum ImeSentenceMode : int
		{
			None = NativeMethods.IME_SMODE_NONE,
			PluralClause = NativeMethods.IME_SMODE_PLAURALCLAUSE,
			SingleConvert = NativeMethods.IME_SMODE_SINGLECONVERT,
			Automatic = NativeMethods.IME_SMODE_AUTOMATIC,
			PhrasePredict = NativeMethods.IME_SMODE_PHRASEPREDICT,
			Conversation = NativeMethods.IME_SMODE_CONVERSATION
		}

		#endregion

		#region Ime status

		/// <summary>
		/// Indicates the on or off status of IME.
		/// </summary>
		internal enum ImeStatus
		{
			/// <summary>
			/// Status of IME is off.
			/// </summary>
			Off = 0,
			/// <summary>
			/// Status of IME is on.
			/// </summary>
			On = 1
		}

		#endregion
	}
}
