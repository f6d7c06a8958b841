/*
 * Stores per-control IME settings (sentence mode, reading-string output, kana mode, input scope,
 * result-string events) for Windows Forms controls as an extender provider, and applies them to
 * one IME device bound to whichever associated control has focus. Setters keep one settings entry
 * per control, drop it once it equals the all-default data, and hook focus events on the control
 * or its descendants. On GotFocus the device is recreated for that control, effective settings
 * inherited up the parent chain are pushed to it, and the device's previous sentence mode is
 * cached. LostFocus writes the device mode back to the control, restores the cache and releases
 * the device. Composition results and furigana changes become reading strings written to a target,
 * and ResultString is raised through a posted window message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

using C1.Win.Util;
using C1.Win.GaldaZo;

using NativeMethods = C1.Win.GaldaZo.GrapeCity.Platform.NativeMethods;
using UnsafeNativeMethods = C1.Win.GaldaZo.GrapeCity.Platform.UnsafeNativeMethods;
using Ime = C1.Win.GaldaZo.GrapeCity.Framework.Input.Ime;
using EventHandler = System.EventHandler;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	/// <summary>
	/// One instance serves many controls: per-control state lives in _data and _furiganaServices,
	/// while _virtualWindow, _imeDevice and _cachedImeSentenceMode belong to the single associated
	/// control that currently has focus.
	/// </summary>
	internal sealed class GcIme : Component, IExtenderProvider
	{
		const string CLASSNAME_IMEPAD = (@"msime98imepad");

		const int IMEPADCOMMAND_CLOSE = 264; //0x108;

		#region extended properties.

		/// <summary>
		/// A control without an entry behaves as if every setting held its default, so setters add
		/// an entry on the first non-default value and remove it again once it compares equal to
		/// ExtendedPropertiesData.Default.
		/// </summary>
		Dictionary<Control, ExtendedPropertiesData> _data = new Dictionary<Control, ExtendedPropertiesData>();
		/// <summary>
		/// Holds a service only for controls whose reading output mode is Intelligence and for
		/// which CreateService returned one; SetReadingStringOutput and Remove dispose the service
		/// they drop.
		/// </summary>
		Dictionary<Control, GrapeCity.Views.FuriganaService> _furiganaServices = new Dictionary<Control, GrapeCity.Views.FuriganaService>();

		/// <summary>
		/// Mutable bag of one control's settings; a new instance holds each field's default value
		/// and so compares equal to Default.
		/// </summary>
		class ExtendedPropertiesData
		{
			public static readonly ExtendedPropertiesData Default = new ExtendedPropertiesData();

			public ImeSentenceMode SentenceMode;
			public bool AutoShowSoftKeyboard;
			public ReadingStringOutput ReadingStringOutput;
			public bool CausesImeEvent;
			public KanaMode KanaMode;
			public InputScopeNameValue InputScope;

			public override bool Equals(object obj)
			{
				return ((obj is ExtendedPropertiesData) && (this == (obj as ExtendedPropertiesData)));
			}

			/// <summary>
			/// Value equality over all six fields, with reference checks first so two nulls are
			/// equal and a single null is not; the setters use it to spot an entry that has fallen
			/// back to all defaults.
			/// </summary>
			public static bool operator ==(ExtendedPropertiesData a, ExtendedPropertiesData b)
			{
				if (object.ReferenceEquals(a, b)) return true;
				if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null)) return false;
				return ((a.SentenceMode == b.SentenceMode) && (a.AutoShowSoftKeyboard == b.AutoShowSoftKeyboard) && (a.ReadingStringOutput == b.ReadingStringOutput) && (a.CausesImeEvent == b.CausesImeEvent) &&  (a.KanaMode == b.KanaMode) && (a.InputScope == b.InputScope));
			}

			public static bool operator !=(ExtendedPropertiesData a, ExtendedPropertiesData b)
			{
				return (a == b) == false;
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
		}

		#endregion

		#region construct / dispose.

		/// <summary>
		/// FactWindow names the control the IME device currently serves and is null when no
		/// associated control is bound; message processors added to it see that window's messages.
		/// </summary>
		C1.Win.GaldaZo.GrapeCity.Framework.Input.WindowWrapper _virtualWindow;
		/// <summary>
		/// Device sentence mode saved before a control's own mode was applied, written back when
		/// that control's mode handling ends or its effective mode becomes NoControl.
		/// </summary>
		Ime.ImeSentenceMode? _cachedImeSentenceMode;
		/// <summary>
		/// Recreated on every focus change and disposed on LostFocus, so it is null between focus
		/// sessions.
		/// </summary>
		Ime _imeDevice;

		public GcIme()
		{
			this.InitializeComponent();
		}

		// eventual support for editor embedding
		internal GcIme(object dummy1, object dummy2)
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// The wrapper must exist before any setter or focus handler runs, since they all read
		/// FactWindow; the input scope processor is registered here so messages seen by the wrapper
		/// pass through it.
		/// </summary>
		void InitializeComponent()
		{
			_virtualWindow = new ImeWindowWrapper(this);

			var monitor = new InputScopeMessageProcessor(this);
			((C1.Win.GaldaZo.GrapeCity.Framework.Input.IMessageWindow)_virtualWindow).AddMessageProcessor(monitor);
		}


		#endregion

		#region static members

		public static bool IsActive
		{
			get
			{
				// A thread id of zero asks for the keyboard layout of the calling thread, so this
				// reports whether the current thread's active layout is an IME.
				return UnsafeNativeMethods.ImmIsIME(UnsafeNativeMethods.GetKeyboardLayout(0));
			}
		}

		public static bool HasImeSupport(IntPtr handle)
		{
			// A window whose default IME window handle comes back zero is treated as having no IME
			// support.
			return UnsafeNativeMethods.ImmGetDefaultIMEWnd(handle) != IntPtr.Zero;
		}

		public static bool IsConverting
		{
			get
			{
				// Thai 입력 중에도 FocusedControl 을 가져오기 위하여 MKTB2C 에서 IsConverting 을 호출하는 경우가 있다.
				// 이런 경우 Application 이 정상적인 상황이 아니기 때문에 리턴하도록 한다.
				if (Application.OpenForms.Count == 0) return false;

				return GetImeIsConverting();
			}
		}

		private static bool GetImeIsConverting()
		{
			// Checks the window holding keyboard focus; a focus handle that is not a window gives
			// false instead of reaching the throwing overload.
			var focusHandle = UnsafeNativeMethods.GetFocus();
			return (UnsafeNativeMethods.IsWindow(focusHandle) && GetImeIsConverting(new WindowHost(focusHandle)));
		}

		private static bool GetImeIsConverting(IWin32Window window)
		{
			if (window == null)
				throw new ArgumentNullException("window");
			if (!UnsafeNativeMethods.IsWindow(window.Handle))
				throw new ArgumentException(C1.Framework.SR<C1.Win.GaldaZo.GrapeCity.Resources.Strings>.GetString("GcIme.GetImeIsConverting"));

			bool isEditing = false;
            // A short-lived Ime over the window is created only to read IsEditing and is disposed
            // right after.
            using (Ime ime = new Ime(window))
            {
				isEditing = ime.IsEditing;
			}
			return isEditing;
		}

		/// <summary>
		/// Because of ThreadStatic, each thread builds its own table and parses the resource string
		/// on its first access.
		/// </summary>
		[ThreadStatic]
		private static Dictionary<char, string> DEFAULT_ALPHABETMAPPING;
		private static Dictionary<char, string> DefaultAlphabetMapping
		{
			get
			{
				if (DEFAULT_ALPHABETMAPPING == null)
				{
					// The empty table is stored before parsing, so a failure is not retried and
					// entries added before the failure remain.
					DEFAULT_ALPHABETMAPPING = new Dictionary<char, string>();
					try
					{
						string defaultMapping = C1.Framework.SR<C1.Win.GaldaZo.GrapeCity.Resources.Strings>.GetString("Ime.DefaultAlphabetMapping");
						if(!string.IsNullOrEmpty(defaultMapping))
						{
							// Entries are split on semicolons and trimmed; the first character is
							// the key and everything from the fourth character on is the value, so
							// an entry 'K12val' maps 'K' to 'val'. A duplicate key or an entry
							// shorter than three characters throws and ends parsing.
							foreach (string mapping in defaultMapping.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
							{
								string entry = mapping.Trim();
								DEFAULT_ALPHABETMAPPING.Add(entry[0], entry.Substring(3));
							}
						}
					}
					catch
					{
						// ignore data error.
					}
				}
				return DEFAULT_ALPHABETMAPPING;
			}
		}
		#endregion

		#region IExtenderProviders.

		/// <summary>
		/// The designer calls this to decide which controls show the extended properties; only the
		/// listed control types get true, and any other type or a non-control gets false.
		/// </summary>
		bool IExtenderProvider.CanExtend(object extendee)
		{
			bool can = false;

			if (extendee is Control)
			{
				if (extendee is MaskedTextBox
					|| extendee is RichTextBox
					|| extendee is ComboBox
					|| extendee is DataGridView
					|| extendee is ListView
					|| extendee is TreeView
					|| extendee is PropertyGrid
					|| extendee is ContextMenuStrip
					|| extendee is MenuStrip
					|| extendee is ToolStrip
					|| extendee is DateTimePicker
					|| extendee is NumericUpDown
					)
				{
					can = true;
				}
			}
			return can;
		}
		#endregion

		#region IMESentenceMode

		/// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="GetImeSentenceMode(System.Windows.Forms.Control)"]/*'/>
		[SRCategory("Category.Behavior")]
		[SRDescription("Ime.ImeSentenceMode")]
		public ImeSentenceMode GetImeSentenceMode(Control control)
		{
			if (control == null)
				throw new ArgumentNullException("control");

			// Effective mode, found by walking up the parent chain from the control.
			var imeSentenceMode = this.InternalGetImeSentenceMode(control);
			if (imeSentenceMode == ImeSentenceMode.NoControl) return imeSentenceMode;

			// TargetControl 을 가져올 때만 device 의 설정을 체크하도록 한다.
			if ((_virtualWindow.FactWindow == control) &&
				(_imeDevice.Language.Culture.Name == "ja-JP"))
			{
				// For the control bound to the device, the live device mode is returned when its
				// language is Japanese, so changes made in the IME itself show through.
				return GetImeSentenceModeFromImeDevice(_imeDevice);
			}

			return imeSentenceMode;
		}

		/// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="SetImeSentenceMode(System.Windows.Forms.Control,ImeSentenceMode)"]/*'/>
		[SRCategory("Category.Behavior")]
		[SRDescription("Ime.ImeSentenceMode")]
		public void SetImeSentenceMode(Control control, ImeSentenceMode sentenceMode)
		{
			if (control == null)
				throw new ArgumentNullException("control");
			// Undefined numeric values are rejected before anything is stored.
			if (Enum.IsDefined(typeof(ImeSentenceMode), sentenceMode) == false)
				throw new InvalidEnumArgumentException("sentenceMode", (int)sentenceMode, typeof(ImeSentenceMode));

			// Setting the default value on a control without an entry changes nothing, so no entry
			// or event hook is created.
			if ((_data.ContainsKey(control) == false) && (sentenceMode == default(ImeSentenceMode)))
				return;

			// Read before the store, so it reflects what the control inherited until now.
			ImeSentenceMode oldImeSentenceMode = this.InternalGetImeSentenceMode(control);

			if ((_data.ContainsKey(control) == false) || (_data[control].SentenceMode != sentenceMode))
			{
				if (_data.ContainsKey(control) == false)
				{
					this.Add(control);
				}

				_data[control].SentenceMode = sentenceMode;

				// The device is updated now only when focus is on this control or inside it;
				// otherwise the next GotFocus applies the value.
				if (control.Focused)
				{
					// auto update imeMode
					if ((oldImeSentenceMode == ImeSentenceMode.NoControl) && (oldImeSentenceMode != sentenceMode))
					{
						// 새로운 ImeSentenceMode 를 설정할 때, 특별한 이전 ImeSentenceMode 
						// 가 없이 Inherit 에서 새로운 모드로 설정하는 상황에서 원래의 
						// Device 상태를 저장해 놓고 나중에 MultiMode 가 해제될 때 복원하도록
						// 한다. 꼭 Inherit 상황이 아닌 그냥 NoControl 모드일 수도 있다.

						this.UpdateImeSentenceMode(control, true);
					}
					else
					{
						this.UpdateImeSentenceMode(control, false);
					}
				}
				else if (control.ContainsFocus)
				{
					// Focus is inside a descendant, found from the native focus handle, with
					// FromChildHandle as the fallback when the handle has no Control of its own.
					IntPtr handle = UnsafeNativeMethods.GetFocus();
					Control focusedControl = Control.FromHandle(handle);

					if (focusedControl == null)
						focusedControl = Control.FromChildHandle(handle);

					if (focusedControl != null)
					{
						bool autoCacheIme = false;

						if ((oldImeSentenceMode == ImeSentenceMode.NoControl) && (oldImeSentenceMode != sentenceMode))
						{
							#region Ime 원본을 저장할 조건은 2가지이다.
							// 1. 이전의 SentenceMode 가 NoControl 이고 새로운 SentenceMode 를 설정하는 경우
							// 2. 새로운 SentenceMode 를 설정하는데 포커스는 다른 곳에 존재하고 현재 SentenceMode 가 NoControl 인 경우
							// 1번은 이미 조건을 넘겼다.
							// 2번을 체크한다.
							#endregion

							ImeSentenceMode sentenceModeFromParent;
							Control parent = focusedControl;

							// Walks from the focused control up to, but not including, this
							// control; caching happens only if none of those levels sets a mode,
							// so the new value really becomes the focused control's effective
							// mode. Example: a focused TextBox in a Panel set to Direct inside
							// this control stops the loop at the Panel, and nothing is cached.
							do
							{
								sentenceModeFromParent = (_data.ContainsKey(parent) == true ? _data[parent].SentenceMode : default(ImeSentenceMode));
								parent = parent.Parent;
							} while ((sentenceModeFromParent == default(ImeSentenceMode)) && ((parent != null) && (parent != control)));

							if (sentenceModeFromParent == default(ImeSentenceMode))
								autoCacheIme = true;
						}

						// Rebinds the device to the focused control and applies its effective
						// mode.
						this.UpdateImeSentenceMode(focusedControl, autoCacheIme);
					}
				}
			}

			// After any change, an entry equal to the all-default data is dropped along with its
			// event hooks.
			if (_data[control] == ExtendedPropertiesData.Default)
			{
				this.Remove(control);
			}
		}


		/// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="ShouldSerializeImeSentenceMode(System.Windows.Forms.Control)"]/*'/>
		[Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeImeSentenceMode(Control control)
		{
			// The designer writes the value only when an entry holds a non-default sentence mode.
			return ((control != null) && (_data.ContainsKey(control)) && (_data[control].SentenceMode != default(ImeSentenceMode)));
		}

		/// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="ResetImeSentenceMode(System.Windows.Forms.Control)"]/*'/>
		public void ResetImeSentenceMode(Control control)
		{
			this.SetImeSentenceMode(control, ImeSentenceMode.Inherit);
		}

		#endregion

		#region AutoShowSoftKeyboard

        /// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="GetAutoShowSoftKeyboard(System.Windows.Forms.Control)"]/*'/>
		[SRCategory("Category.Behavior")]
		[SRDescription("Ime.AutoShowSoftKeyboard")]
		[System.ComponentModel.DefaultValue(false)]
		[Obsolete()]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetAutoShowSoftKeyboard(Control control)
		{
			if (control == null)
				throw new ArgumentNullException("control");

			return ((_data.ContainsKey(control)) && (_data[control].AutoShowSoftKeyboard));
		}

		/// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="SetAutoShowSoftKeyboard(System.Windows.Forms.Control,System.Boolean)"]/*'/>
		[SRCategory("Category.Behavior")]
		[SRDescription("Ime.AutoShowSoftKeyboard")]
		[System.ComponentModel.DefaultValue(false)]
		[Obsolete()]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetAutoShowSoftKeyboard(Control control, bool autoShowSoftKeyboard)
		{
			if (control == null)
				throw new ArgumentNullException("control");

			// With no entry, false needs nothing stored and true adds an entry.
			if (_data.ContainsKey(control) == false)
			{
				if (autoShowSoftKeyboard == false) return;

				this.Add(control);
				// For the focused control the device is recreated so it serves this control at
				// once; the entry now differs from Default, so no removal check is needed on this
				// path.
				if(control.Focused)
				{
					_data[control].AutoShowSoftKeyboard = autoShowSoftKeyboard;

					RecreateImeDevice(control);
					this.BeginControlSoftKeyoard();
					return;
				}
			}

			if (_data[control].AutoShowSoftKeyboard != autoShowSoftKeyboard)
			{
				_data[control].AutoShowSoftKeyboard = autoShowSoftKeyboard;

				if (_virtualWindow.FactWindow == control)
				{
					if (autoShowSoftKeyboard == true)
					{
						this.BeginControlSoftKeyoard();
					}
					else
					{
						// The flag is held at true for the duration of EndControlSoftKeyoard and
						// then set to the requested value.
						_data[control].AutoShowSoftKeyboard = true;
						this.EndControlSoftKeyoard();
						_data[control].AutoShowSoftKeyboard = autoShowSoftKeyboard;
					}
				}
			}

			if (_data[control] == ExtendedPropertiesData.Default)
			{
				this.Remove(control);
			}
		}
		#endregion

		#region ReadingStringOutput

		/// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="GetReadingStringOutput(System.Windows.Forms.Control)"]/*'/>
		[SRCategory("Category.Behavior")]
		[SRDescription("Ime.ReadingStringOutput")]
		public ReadingStringOutput GetReadingStringOutput(Control control)
		{
			if (control == null)
				throw new ArgumentNullException("control");

			// Without an entry the reading output is None.
			if (_data.ContainsKey(control))
				return _data[control].ReadingStringOutput;
			return ReadingStringOutput.None;
		}

		/// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="SetReadingStringOutput(System.Windows.Forms.Control,ReadingStringOutput)"]/*'/>
		public void SetReadingStringOutput(Control control, ReadingStringOutput readingStringOutput)
		{
			if (control == null)
				throw new ArgumentNullException("control");
			// A control cannot be its own reading output target.
			if (control == readingStringOutput.TargetControl)
				throw new ArgumentException(C1.Framework.SR<C1.Win.GaldaZo.GrapeCity.Resources.Strings>.GetString("GcIme.SetReadingStringOutput"));

			// Unchanged values return early, relying on ReadingStringOutput's Equals.
			if (object.Equals(this.GetReadingStringOutput(control), readingStringOutput)) return;

			if (_data.ContainsKey(control) == false) this.Add(control);
			_data[control].ReadingStringOutput = readingStringOutput;

			// The device is created here only when no control is bound yet; otherwise the next
			// focus change rebinds it.
			if (control.Focused && (_virtualWindow.FactWindow == null))
				this.RecreateImeDevice(control);

			if (_data[control] == ExtendedPropertiesData.Default)
			{
				this.Remove(control);
			}

			// Watches the target so that its disposal reaches TargetControl_Disposed.
			if ((readingStringOutput.TargetControl != null) && (readingStringOutput.TargetControl.IsDisposed == false))
			{
				readingStringOutput.TargetControl.Disposed += new EventHandler(this.TargetControl_Disposed);
			}


			// Any existing furigana service is torn down first, so a control never holds two
			// services and leaving Intelligence mode leaves none.
			if (_furiganaServices.ContainsKey(control))
			{
				var furiganaService = _furiganaServices[control];
				_furiganaServices.Remove(control);

				furiganaService.FuriganaChanged -= new EventHandler(this.OnFuriganaServiceFuriganaChanged);
				furiganaService.Dispose();
			}

			if(readingStringOutput.OutputMode == ReadingStringOutputMode.Intelligence)
			{
				// CreateService may return null, and then no service is registered for the
				// control.
				var furiganaService = GrapeCity.Views.FuriganaService.CreateService(control);
				if (furiganaService != null)
				{
					// The service starts with the control's kana mode and receives the device
					// right away when the control already has focus.
					furiganaService.KanaMode = _data[control].KanaMode;

					_furiganaServices.Add(control, furiganaService);
					furiganaService.FuriganaChanged += new EventHandler(this.OnFuriganaServiceFuriganaChanged);

					if(control.Focused) furiganaService.UpdateImeDevice(_imeDevice);

					// Existing text is pushed through the change handler once, so the target gets
					// a reading without waiting for an edit.
					if (string.IsNullOrEmpty(control.Text) == false) OnFuriganaServiceFuriganaChanged(furiganaService, EventArgs.Empty);
				}
			}
		}

		/// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="ShouldSerializeReadingStringOutput(System.Windows.Forms.Control)"]/*'/>
		[Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeReadingStringOutput(Control control)
		{
			// The designer writes the value only when an entry holds an output other than None.
			return ((control != null) && (_data.ContainsKey(control)) && ((_data[control].ReadingStringOutput != ReadingStringOutput.None)));
		}

		/// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="ResetReadingStringOutput(System.Windows.Forms.Control)"]/*'/>
		public void ResetReadingStringOutput(Control control)
		{
			this.SetReadingStringOutput(control, ReadingStringOutput.None);
		}

		#endregion

		#region GcImeEventRaise.

		/// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="GetCausesImeEvent(System.Windows.Forms.Control)"]/*'/>
		[SRCategory("Category.Behavior")]
		[SRDescription("Ime.CausesImeEvent")]
		[DefaultValue(false)]
		public bool GetCausesImeEvent(Control control)
		{
			if (control == null)
				throw new ArgumentNullException("control");

			// This flag decides whether composition results and furigana changes raise
			// ResultString for this control.
			return (_data.ContainsKey(control) && _data[control].CausesImeEvent);
		}

		/// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="SetCausesImeEvent(System.Windows.Forms.Control,System.Boolean)"]/*'/>
		public void SetCausesImeEvent(Control control, bool causesImeEvent)
		{
			if (control == null)
				throw new ArgumentNullException("control");

			if (object.Equals(this.GetCausesImeEvent(control), causesImeEvent)) return;

			if (_data.ContainsKey(control) == false) this.Add(control);

			_data[control].CausesImeEvent = causesImeEvent;

			if(control.Focused && (_virtualWindow.FactWindow == null))
				this.RecreateImeDevice(control);

			if (_data[control] == ExtendedPropertiesData.Default)
			{
				this.Remove(control);
			}
		}

		#endregion

        #region Convert.

        /// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="GetConversionList(System.String)"]/*'/>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode=true)]
        public static string[] GetConversionList(string readingString)
        {
        	if (readingString == null)
        		throw new ArgumentNullException("readingString");
        	// A new wrapper is created per call; FELANG_REQ_CONV asks for conversion candidates of
        	// a reading, merged into one list.
        	var ifeWrapper = new C1.Win.GaldaZo.GrapeCity.Core.IFELanguageWrapper();
            return ifeWrapper.GetConversionList("MSIME.Japan", NativeMethods.FELANG_REQUEST.FELANG_REQ_CONV, NativeMethods.FELANG_CMODE.FELANG_CMODE_MERGECAND, readingString);
        }

        /// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="GetReverseConversionList(System.String)"]/*'/>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode=true)]
        public static string[] GetReverseConversionList(string resultString)
        {
        	if (resultString == null)
        		throw new ArgumentNullException("resultString");
        	var ifeWrapper = new C1.Win.GaldaZo.GrapeCity.Core.IFELanguageWrapper();
            // The same call with FELANG_REQ_REV, which asks for readings of an already converted
            // string.
            return ifeWrapper.GetConversionList("MSIME.Japan", NativeMethods.FELANG_REQUEST.FELANG_REQ_REV, NativeMethods.FELANG_CMODE.FELANG_CMODE_MERGECAND, resultString);
        }

        /// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="Convert(System.String,ConvertMode)"]/*'/>
		public static void Convert(string convertString, ConvertMode mode)
		{
			// Null or empty input does nothing.
			if (string.IsNullOrEmpty(convertString)) return;

			// Works on whichever window has focus, and does nothing unless the IME is on there.
			using (Ime ime = new Ime(new C1.Win.GaldaZo.GrapeCity.Framework.Input.ImeHost(UnsafeNativeMethods.GetFocus())))
			{
				if (ime.StatusWindow.Status == Ime.ImeStatus.On)
				{
					switch (mode)
					{
						// Each mode cancels the pending composition before setting the new string.
						case ConvertMode.NoCandidate:
							ime.CompositionWindow.Cancel();
							ime.CompositionWindow.String = convertString;
							break;
						// Converts, opens the first candidate window and selects its first
						// candidate; FirstInCandidate converts without showing the list, and
						// NoCandidate leaves the string unconverted.
						case ConvertMode.ShowCandidate:
							ime.CompositionWindow.Cancel();
							ime.CompositionWindow.String = convertString;
							ime.CompositionWindow.Convert();
							ime.CandidateWindows[0].Show();
							ime.CandidateWindows[0].SelectedCandidateIndex = 0;
							break;
						case ConvertMode.FirstInCandidate:
							ime.CompositionWindow.Cancel();
							ime.CompositionWindow.String = convertString;
							ime.CompositionWindow.Convert();
							break;
						default:
							break;
					}
				}
			}
		}

		public static void Convert(Control target, string convertString, ConvertMode mode)
		{
			// Returns without converting when the target cannot take focus or Focus fails, since
			// Convert acts on the focused window.
			if (target == null || !target.CanFocus)
				return;
			if (!target.Focused && !target.Focus())
				return;
			GcIme.Convert(convertString, mode);
		}

		#endregion

		#region Kana Mode

		/// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="GetKanaMode(System.Windows.Forms.Control)"]/*'/>
		[SRCategory("Category.Behavior")]
		[SRDescription("Ime.KanaMode")]
		[DefaultValue(KanaMode.KatakanaHalf)]
		public KanaMode GetKanaMode(Control control)
		{
			if (control == null) throw new ArgumentNullException("control");

			if (_data.ContainsKey(control))
				return _data[control].KanaMode;
			// Without an entry the kana mode is KatakanaHalf.
			return KanaMode.KatakanaHalf;
		}

		/// <include file='C1.Win.GaldaZo.GrapeCity/GrapeCity.Editors/GcIme.xml' path='Members[@name="SetKanaMode(System.Windows.Forms.Control,KanaMode)"]/*'/>
		public void SetKanaMode(Control control, KanaMode value)
		{
			if (control == null) throw new ArgumentNullException("control");
			if (Enum.IsDefined(typeof(KanaMode), value) == false) throw new InvalidEnumArgumentException("value", (int)value, typeof(KanaMode));

			if (GetKanaMode(control) == value) return;

			if (_data.ContainsKey(control) == false) this.Add(control);
			_data[control].KanaMode = value;

			// Keeps an existing furigana service in step with the new kana mode.
			var furiganaService = this.GetFuriganaService(control);
			if (furiganaService != null)
				furiganaService.KanaMode = value;

			if (_data[control] == ExtendedPropertiesData.Default)
			{
				this.Remove(control);
			}
		}

		#endregion

		#region Dispose.

		protected override void Dispose(bool disposing)
		{
			// Releases the wrapper and the device, then removes every entry so event hooks and
			// furigana services are dropped as well.
			if (_virtualWindow != null)
				_virtualWindow.Dispose();

			if (_imeDevice != null) _imeDevice.Dispose();

			// Keys are copied first because Remove edits _data, which cannot change while it is
			// being enumerated.
			Control[] controls = new Control[_data.Keys.Count];
			_data.Keys.CopyTo(controls, 0);
			for (int i = 0; i < controls.Length; i++)
				this.Remove(controls[i]);

			base.Dispose(disposing);
		}
		#endregion

		#region associated control event handler

		void OnAssociatedControlEnter(object sender, EventArgs e)
		{
			var focusedControl = sender as Control;

			// Designer 상황에서는 IME 처리를 해주지 않도록 한다.
			if ((focusedControl.Site != null) && (focusedControl.Site.DesignMode == true)) return;

			// Finds the ActiveControl of the nearest container; when that control has no entry of
			// its own, the focus handlers move from the entered control to it, so focus events of
			// the inner control drive the IME.
			var found = focusedControl.GetContainerControl();
			Control activeControl = null;
			if (found != null)
			{
				if (found.ActiveControl != null) activeControl = found.ActiveControl;
			}

			if (activeControl != null)
			{
				if (_data.ContainsKey(activeControl) == false)
				{
					// Removing before adding keeps each handler subscribed at most once even when
					// Enter fires repeatedly.
					focusedControl.GotFocus -= this.OnAssociatedControlGotFocus;
					focusedControl.LostFocus -= this.OnAssociatedControlLostFocus;
					focusedControl.Leave -= OnAssociatedControlLeave;

					activeControl.GotFocus -= this.OnAssociatedControlGotFocus;
					activeControl.LostFocus -= this.OnAssociatedControlLostFocus;
					activeControl.Leave -= OnAssociatedControlLeave;

					activeControl.GotFocus += this.OnAssociatedControlGotFocus;
					activeControl.LostFocus += this.OnAssociatedControlLostFocus;
					activeControl.Leave += OnAssociatedControlLeave;
				}
			}
		}

		void OnAssociatedControlLeave(object sender, EventArgs e)
		{
		}

		void WapperOnAssociatedControlLostFocus(object sender, EventArgs e)
		{
			var control = sender as Control;
			// Unsubscribes itself, so it forwards at most one LostFocus per subscription.
			control.LostFocus -= this.WapperOnAssociatedControlLostFocus;

			this.OnAssociatedControlLostFocus(sender, e);
		}

		/// <summary>
		/// Rebinds the device to focusedControl, then, for a Japanese device, either restores the
		/// cached mode when the effective mode is NoControl, or caches the device mode when asked
		/// and applies the effective mode.
		/// </summary>
		private void UpdateImeSentenceMode(Control focusedControl, bool cacheImeSentenceMode)
		{
			// make caches.
			this.RecreateImeDevice(focusedControl);

			// configure
			if (_imeDevice.Language.Culture.Name != "ja-JP") return; // only for japanese.

			// FactWindow is focusedControl at this point, set by RecreateImeDevice.
			var imeSentenceMode = this.InternalGetImeSentenceMode(_virtualWindow.FactWindow as Control);
			if (imeSentenceMode == ImeSentenceMode.NoControl)
			{
				// restore to old data.
				if (_cachedImeSentenceMode != null)
					_imeDevice.StatusWindow.SentenceMode = (Ime.ImeSentenceMode)_cachedImeSentenceMode;
				return;
			}

			if (cacheImeSentenceMode) _cachedImeSentenceMode = this._imeDevice.StatusWindow.SentenceMode;

			SetImeSentenceModeToImeDevice(_imeDevice, imeSentenceMode);
		}

		/// <summary>
		/// Returns the first non-default mode found from the control up through its parents, or
		/// NoControl when there is none. Example: a TextBox with no entry inside a Panel set to
		/// BiasForNames gives BiasForNames; a null control gives NoControl.
		/// </summary>
		private ImeSentenceMode InternalGetImeSentenceMode(Control control)
		{
			if (control == null) return ImeSentenceMode.NoControl;

			ImeSentenceMode imeSentenceMode;
			do
			{
				imeSentenceMode = (_data.ContainsKey(control) ? _data[control].SentenceMode : default(ImeSentenceMode));
				control = control.Parent;
			} while ((imeSentenceMode == default(ImeSentenceMode)) && (control != null));

			if (imeSentenceMode != default(ImeSentenceMode)) return imeSentenceMode;

			return ImeSentenceMode.NoControl;
		}

		/// <summary>
		/// New entries start with all defaults; a control without children gets the focus handlers
		/// directly, and any other control has them attached across its whole subtree.
		/// </summary>
		private void Add(Control control)
		{
			_data.Add(control, new ExtendedPropertiesData());

			if (control.Controls.Count == 0)
			{
				// Unsubscribing first keeps the handlers from being attached twice when a control
				// is added again.
				control.GotFocus -= this.OnAssociatedControlGotFocus;
				control.LostFocus -= this.OnAssociatedControlLostFocus;
				control.Enter -= this.OnAssociatedControlEnter;

				control.GotFocus += this.OnAssociatedControlGotFocus;
				control.LostFocus += this.OnAssociatedControlLostFocus;
				control.Enter += this.OnAssociatedControlEnter;
			}
			else
			{
				this.AttachEvent(control);
			}
		}

		/// <summary>
		/// ContainerControl instances such as forms are skipped themselves, but their children are
		/// still visited, so every non-container in the subtree receives the handlers.
		/// </summary>
		private void AttachEvent(Control control)
		{
			if ((control is ContainerControl) == false)
			{
				control.GotFocus -= this.OnAssociatedControlGotFocus;
				control.LostFocus -= this.OnAssociatedControlLostFocus;
				control.Enter -= this.OnAssociatedControlEnter;

				control.GotFocus += this.OnAssociatedControlGotFocus;
				control.LostFocus += this.OnAssociatedControlLostFocus;
				control.Enter += this.OnAssociatedControlEnter;
			}

			foreach (Control child in control.Controls)
				this.AttachEvent(child);
		}

		/// <summary>
		/// Drops the entry and unhooks events; the hooks stay when an ancestor still has an entry,
		/// because that ancestor's AttachEvent placed them on this control too.
		/// </summary>
		private void Remove(Control control)
		{
			if (_data.ContainsKey(control))
			{
				_data.Remove(control);

				// check parent, or remove events.

				for (var parent = control.Parent; parent != null; parent = parent.Parent)
				{
					if (_data.ContainsKey(parent)) return;
				}

				if (control.Controls.Count == 0)
				{
					control.GotFocus -= this.OnAssociatedControlGotFocus;
					control.LostFocus -= this.OnAssociatedControlLostFocus;
					control.Enter -= this.OnAssociatedControlEnter;
				}
				else
				{
					this.DetachEvent(control);
				}
			}

			// Also reached when the control had no entry.
			if(_furiganaServices.ContainsKey(control))
			{
				var furiganaService = _furiganaServices[control];
				_furiganaServices.Remove(control);

				furiganaService.Dispose();
			}
		}

		/// <summary>
		/// Mirror of AttachEvent: unhooks every non-container in the subtree.
		/// </summary>
		private void DetachEvent(Control control)
		{
			if ((control is ContainerControl) == false)
			{
				control.GotFocus -= this.OnAssociatedControlGotFocus;
				control.LostFocus -= this.OnAssociatedControlLostFocus;
				control.Enter -= this.OnAssociatedControlEnter;
			}

			foreach (Control child in control.Controls)
				this.DetachEvent(child);
		}

		/// <summary>
		/// A repeated GotFocus for the control already bound does nothing; otherwise every step
		/// after RecreateImeDevice uses the device created for this control, so that call must come
		/// first.
		/// </summary>
		private void OnAssociatedControlGotFocus(object sender, EventArgs e)
		{
			// 0<- check if it's already configured.
			if (_virtualWindow.FactWindow == sender) return;
			var focusedControl = sender as Control;

			// 다른 프로세스의 Focus 에는 반응하라고 Dll 을 로딩한 것이 아니다.
			if ((focusedControl == null) || (focusedControl.Focused == false))
				return;

			// 1<- recreate device.
			this.RecreateImeDevice(focusedControl);

			// 2<- begin furigana editing.
			this.BeginFuriganaServiceEditing(focusedControl);

			// 3<- bind sentence mode.
			this.BeginControlSentenceMode();

			// 4<- show soft keyboard.
			this.BeginControlSoftKeyoard();

			// 5<- input scope
			UnsafeSetInputScope(focusedControl, this.InternalGetInputScope(focusedControl));

		}

		/// <summary>
		/// Returns the control's own scope, else the first non-Default scope up the parent chain,
		/// else Default. Example: a TextBox left at Default inside a Panel with a non-Default scope
		/// gets the Panel's scope.
		/// </summary>
		private InputScopeNameValue InternalGetInputScope(Control ctrl)
		{
			var scope = GetInputScope(ctrl);
			if (scope == InputScopeNameValue.Default)
			{
				while (ctrl.Parent != null)
				{
					ctrl = ctrl.Parent;
					var tmpScope = GetInputScope(ctrl);
					if (tmpScope != InputScopeNameValue.Default)
					{
						scope = tmpScope;
						break;
					}
				}
			}

			return scope;
		}

		/// <summary>
		/// Undoes GotFocus in reverse order, and only for the control bound to the device;
		/// EndControlSentenceMode reads the device, so it must run before DisposeImeDevice.
		/// </summary>
		private void OnAssociatedControlLostFocus(object sender, EventArgs e)
		{
			// 0<- do not execute, for entered control was focused, for control was disposed.
			if (_virtualWindow.FactWindow != sender) return;
			var focusedControl = sender as Control;

			// 다른 프로세스의 Focus 에는 반응하라고 Dll 을 로딩한 것이 아니다.
			if ((focusedControl == null) || (focusedControl.Focused == true)) return;
			if (this._virtualWindow.FactWindow == null) return;

			// 1<- end
			this.EndFuriganaServiceEditing(focusedControl);

			// 2<- hide soft keyboard
			this.EndControlSoftKeyoard();

			// 3<- handle sentence mode
			this.EndControlSentenceMode();

			// 4<- release ime device.
			this.DisposeImeDevice();
			// Both are cleared, so a null FactWindow means no control is bound, which
			// SetReadingStringOutput and SetCausesImeEvent test.
			this._imeDevice = null;
			this._virtualWindow.FactWindow = null;
		}

		/// <summary>
		/// Unhooks the device events before disposing it; clearing or overwriting the field is left
		/// to the caller.
		/// </summary>
		private void DisposeImeDevice()
		{
			if (_imeDevice != null)
			{
				_imeDevice.StatusWindow.Opening -= OnImeDeviceStatusWindowOpening;
				_imeDevice.StatusWindow.Closing -= OnImeDeviceStatusWindowClosing;

				_imeDevice.CompositionWindow.CompositionChanged -= OnImeDeviceCompositionWindowCompositionChanged;
				_imeDevice.Dispose();
			}
		}

		/// <summary>
		/// The device is built over the wrapper, so it follows whatever control FactWindow names;
		/// status window opening and closing drive sentence mode, and composition changes feed
		/// reading-string output.
		/// </summary>
		private void CreateImeDevice(C1.Win.GaldaZo.GrapeCity.Framework.Input.WindowWrapper wrapper)
		{
			_imeDevice = new Ime(wrapper, C1.Win.GaldaZo.GrapeCity.Framework.Input.ImeType.Bidirection);
			_imeDevice.StatusWindow.Opening += OnImeDeviceStatusWindowOpening;
			_imeDevice.StatusWindow.Closing += OnImeDeviceStatusWindowClosing;

			_imeDevice.CompositionWindow.CompositionChanged += OnImeDeviceCompositionWindowCompositionChanged;
		}

		/// <summary>
		/// Called whenever the bound control may change; the old device is disposed even when the
		/// target is the same control.
		/// </summary>
		private void RecreateImeDevice(Control targetControl)
		{
			// release all not focused device.
			this.DisposeImeDevice();

			// and recreate device.
			_virtualWindow.FactWindow = targetControl;
			this.CreateImeDevice(_virtualWindow);

			// A focused control with Intelligence output hands the new device to its furigana
			// service.
			if (targetControl != null && targetControl.Focused)
			{
				targetControl = this.GetOutterControl(targetControl);

				if (this._data.ContainsKey(targetControl))
				{
					var info = this._data[targetControl].ReadingStringOutput;
					if (info.OutputMode == ReadingStringOutputMode.Intelligence)
					{
						var service = this.GetFuriganaService(targetControl);
						if (service != null)
							service.UpdateImeDevice(_imeDevice);
					}
				}
			}
		}

		/// <summary>
		/// Starts furigana tracking with the current device, so RecreateImeDevice must have run
		/// first.
		/// </summary>
		private void BeginFuriganaServiceEditing(Control control)
		{
			var service = this.GetFuriganaService(control);
			if (service != null) service.StartEditing(_imeDevice);
		}

		private void EndFuriganaServiceEditing(Control control)
		{
			var service = this.GetFuriganaService(control);
			if (service != null) service.EndEditing();
		}

		/// <summary>
		/// Returns its argument unchanged, so furigana lookups are keyed by the control itself.
		/// </summary>
		private Control GetOutterControl(Control control)
		{
			return control;
		}

		private GrapeCity.Views.FuriganaService GetFuriganaService(Control control)
		{
			control = this.GetOutterControl(control);

			if (_furiganaServices.ContainsKey(control))
				return _furiganaServices[control];

			return null;
		}

		/// <summary>
		/// Writes a furigana change to the reading output target and, when CausesImeEvent is set,
		/// raises ResultString directly rather than through a posted message.
		/// </summary>
		private void OnFuriganaServiceFuriganaChanged(object sender, EventArgs e)
		{
			if (InputLanguage.CurrentInputLanguage.Culture.LCID != 1041) return;

			var furiganaService = sender as GrapeCity.Views.FuriganaService;
			if (furiganaService != null)
			{
				string furigana = furiganaService.Furigana;

				var info = this.GetReadingStringOutput(furiganaService.TargetControl);

				// Alphabet mapping and kana conversion happen only when mapping is enabled;
				// otherwise the service's furigana is written unchanged.
				if(info.EnableAlphabetReadingMapping)
				{
					furigana = this.ConvertAlphaToReading(furigana);
					furigana = C1.Win.GaldaZo.GrapeCity.Views.FuriganaHelper.ConvertString(furigana, furiganaService.KanaMode);
				}

				OutputReadingString(furigana, info.Target);

				if(this.GetCausesImeEvent(furiganaService.TargetControl))
					OnResultString(new ResultStringEventArgs(furiganaService.TargetControl, furigana));
			}
		}

		/// <summary>
		/// Reads the target's text: Control.Text, else a public writable string Text property, else
		/// a public writable Value of type string or object, else empty. Requiring CanWrite mirrors
		/// OutputReadingString, so Append reads only what it can write back.
		/// </summary>
		private static string GetCurrentReadingString(object outputTarget)
		{
			if (outputTarget == null) return string.Empty;

			var host = outputTarget as Control;
			if (host != null)
			{
				return host.Text;
			}

			var textProperty = outputTarget.GetType().GetProperty("Text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty);
			if (textProperty != null && textProperty.PropertyType == typeof(string) && textProperty.CanWrite)
			{
				var result = textProperty.GetValue(outputTarget, null);
				if (result != null)
					return (string)result;
				return string.Empty;
			}

			var valueProperty = outputTarget.GetType().GetProperty("Value", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty);
			if (valueProperty != null && (valueProperty.PropertyType == typeof(string) || valueProperty.PropertyType == typeof(Object)) && valueProperty.CanWrite)
			{
				var result = valueProperty.GetValue(outputTarget, null);
				if (result != null)
					return result.ToString();
				return string.Empty;
			}

			return string.Empty;
		}

		/// <summary>
		/// Writes using the same lookup order as GetCurrentReadingString; a target with none of
		/// these members is left untouched.
		/// </summary>
		private static void OutputReadingString(string readingString, object outputTarget)
		{
			if (outputTarget == null) return;

			var host = outputTarget as Control;
			if (host != null)
			{
				host.Text = readingString;
				return;
			}

			var textProperty = outputTarget.GetType().GetProperty("Text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.SetProperty);
			if (textProperty != null && textProperty.PropertyType == typeof(string) && textProperty.CanWrite)
			{
				textProperty.SetValue(outputTarget, readingString, null);
				return;
			}

			var valueProperty = outputTarget.GetType().GetProperty("Value", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.SetProperty);
			if (valueProperty != null && (valueProperty.PropertyType == typeof(string) || valueProperty.PropertyType == typeof(Object)) && valueProperty.CanWrite)
			{
				valueProperty.SetValue(outputTarget, readingString, null);
				return;
			}
		}

		/// <summary>
		/// Turns each IME result reading into output for the bound control: optional alphabet
		/// mapping, kana conversion, then Append, Replace or Intelligence output to TargetControl
		/// or Target, and finally a posted ResultString.
		/// </summary>
		private void OnImeDeviceCompositionWindowCompositionChanged(object sender, Ime.ImeCompositionChangedEventArgs e)
		{
			#region detect.

			// Compositions without a result reading string are ignored.
			if ((e.Details & Ime.ImeCompositionDetails.ResultReadingString) == 0) return;

			Control targetControl = this._virtualWindow.FactWindow as Control;
			Control sendTargetControl = null;

			var outputInfo = GetReadingStringOutput(targetControl);
			var kanaMode = GetKanaMode(targetControl);
			string resultString = _imeDevice.CompositionWindow.ResultReadingString;

			if (outputInfo.EnableAlphabetReadingMapping)
			{
				resultString = this.ConvertAlphaToReading(resultString);
			}

			// Unlike the furigana path, kana conversion here runs whether or not alphabet mapping
			// is on.
			resultString = GrapeCity.Views.FuriganaHelper.ConvertString(resultString, kanaMode);
			// When FuriganaService supports the control type, Intelligence output is left to the
			// service; otherwise Intelligence behaves like Append.
			var furiganaServicePresent = GrapeCity.Views.FuriganaService.IsSupportedType(targetControl.GetType());

			// TargetControl takes priority; Target, which may be any object, is used only when
			// there is no TargetControl.
			if (outputInfo.TargetControl != null)
			{
				switch (outputInfo.OutputMode)
				{
					case ReadingStringOutputMode.Append:
						GetReadingStringOutput(targetControl).TargetControl.Text += resultString;
						break;
					case ReadingStringOutputMode.Replace:
						GetReadingStringOutput(targetControl).TargetControl.Text = resultString;
						break;
					case ReadingStringOutputMode.Intelligence:
						if (furiganaServicePresent == false)
							GetReadingStringOutput(targetControl).TargetControl.Text += resultString;
						break;
					default:
						break;
				}
			}
			else if (outputInfo.Target != null)
			{
				switch (outputInfo.OutputMode)
				{
					case ReadingStringOutputMode.Append:
						// Append reads the current text and writes it back with the result added,
						// so current text 'ab' and result 'cd' give 'abcd'.
						OutputReadingString(GetCurrentReadingString(outputInfo.Target) + resultString, outputInfo.Target);
						break;
					case ReadingStringOutputMode.Replace:
						OutputReadingString(resultString, outputInfo.Target);
						break;
					case ReadingStringOutputMode.Intelligence:
						if (furiganaServicePresent == false)
							OutputReadingString(GetCurrentReadingString(outputInfo.Target) + resultString, outputInfo.Target);
						break;
				}
			}

			if (GetCausesImeEvent(targetControl) == true)
			{
				// The event is skipped when a furigana service handles Intelligence output, since
				// the furigana handler raises it instead.
				if ((outputInfo.OutputMode != ReadingStringOutputMode.Intelligence) || (furiganaServicePresent == false))
				{
					// The args go into a field, and the message carries this instance's hash code
					// in lParam; ImeWindowWrapper matches that code and raises ResultString when
					// the posted message is processed, after the current handler has returned.
					// Only the latest args are kept.
					_resultStringEventArgs = new ResultStringEventArgs(targetControl, resultString);

					if (sendTargetControl != null)
						UnsafeNativeMethods.PostMessage(sendTargetControl.Handle, WM_USER_RESULTSTR, new IntPtr(0), new IntPtr(this.GetHashCode()));
					else
					{
						// Posts to the wrapper's hook window when it has one, otherwise to the
						// control's own handle.
						var hook = this._virtualWindow.GetAssociatedWindowHandle();
						if (hook != IntPtr.Zero)
							UnsafeNativeMethods.PostMessage(hook, WM_USER_RESULTSTR, new IntPtr(0), new IntPtr(this.GetHashCode()));
						else
							UnsafeNativeMethods.PostMessage(targetControl.Handle, WM_USER_RESULTSTR, new IntPtr(0), new IntPtr(this.GetHashCode()));
					}
				}
			}
			#endregion
		}

		private void OnImeDeviceStatusWindowOpening(object sender, EventArgs e)
		{
			this.BeginControlSentenceMode();
		}

		private void OnImeDeviceStatusWindowClosing(object sender, EventArgs e)
		{
			this.EndControlSentenceMode();
		}

		/// <summary>
		/// Caches the device's sentence mode, then applies the control's effective mode; does
		/// nothing for a non-Japanese device or a NoControl effective mode.
		/// </summary>
		private void BeginControlSentenceMode()
		{
			// 0<- only for japanese
			if (_imeDevice.Language.Culture.Name != "ja-JP") return;

			var imeSentenceMode = this.InternalGetImeSentenceMode(_virtualWindow.FactWindow as Control);
			if (imeSentenceMode == ImeSentenceMode.NoControl) return;

			// 1<- backup old data.			
			_cachedImeSentenceMode = this._imeDevice.StatusWindow.SentenceMode;

			// 2<- apply.
			SetImeSentenceModeToImeDevice(_imeDevice, imeSentenceMode);
		}

		/// <summary>
		/// Stores the device's current mode back as the control's own setting, so changes made in
		/// the IME while focused persist, then restores the cached device mode.
		/// </summary>
		private void EndControlSentenceMode()
		{
			// 0<- only for japanese
			if (_imeDevice.Language.Culture.Name != "ja-JP") return;

			var imeSentenceMode = this.InternalGetImeSentenceMode(_virtualWindow.FactWindow as Control);
			if (imeSentenceMode == ImeSentenceMode.NoControl) return;

			// 1<- save.
			this.SetImeSentenceMode(_virtualWindow.FactWindow as Control, GetImeSentenceModeFromImeDevice(_imeDevice));

			// 2<- restore.
			if (_cachedImeSentenceMode != null)
				_imeDevice.StatusWindow.SentenceMode = (Ime.ImeSentenceMode)_cachedImeSentenceMode;
		}

		private void BeginControlSoftKeyoard()
		{
			
		}

		private void EndControlSoftKeyoard()
		{
			
		}

		/// <summary>
		/// Detaches itself, so it runs once per subscription.
		/// </summary>
		private void TargetControl_Disposed(object sender, EventArgs e)
		{
			var control = sender as Control;
			control.Disposed -= this.TargetControl_Disposed;

			this.SetReadingStringOutput(control, new ReadingStringOutput(null, this.GetReadingStringOutput(control).OutputMode));
		}

		/// <summary>
		/// Keeps _customAlphabetMapping in step with a mapping collection: Add stores each entry
		/// under its normalized key, overwriting an earlier reading; Remove drops entries; Refresh
		/// clears the map. Element may be a single entry or an array of entries.
		/// </summary>
		private void OnAlphabetReadingMappingCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			switch (e.Action)
			{
				case CollectionChangeAction.Add:
					var addItems = e.Element as Array;
					if (addItems != null)
					{
						foreach (AlphabetReadingMapEntry item in addItems)
						{
							_customAlphabetMapping[NormalizeAlphabetMappingKey(item.Alphabet)] = item.Reading;
						}
					}
					else
					{
						var item = (AlphabetReadingMapEntry)e.Element;
						_customAlphabetMapping[NormalizeAlphabetMappingKey(item.Alphabet)] = item.Reading;
					}
					break;
				case CollectionChangeAction.Refresh:
					_customAlphabetMapping.Clear();
					break;
				case CollectionChangeAction.Remove:
					var removeItems = e.Element as Array;
					if (removeItems != null)
					{
						foreach (AlphabetReadingMapEntry item in removeItems)
						{
							if (_customAlphabetMapping.ContainsKey(NormalizeAlphabetMappingKey(item.Alphabet)))
								_customAlphabetMapping.Remove(NormalizeAlphabetMappingKey(item.Alphabet));
						}
					}
					else
					{
						var item = (AlphabetReadingMapEntry)e.Element;
						if (_customAlphabetMapping.ContainsKey(NormalizeAlphabetMappingKey(item.Alphabet)))
							_customAlphabetMapping.Remove(NormalizeAlphabetMappingKey(item.Alphabet));
					}
					break;
			}

		}
		#endregion

		#region alphabetmapping.

		/// <summary>
		/// User mappings keyed by normalized character, consulted before the default table.
		/// </summary>
		Dictionary<char, string> _customAlphabetMapping = new Dictionary<char, string>();

		/// <summary>
		/// Maps each character to a reading: custom mapping first, then the default table, else the
		/// character itself, so a custom entry wins over a default one for the same key. Null or
		/// empty text gives an empty string.
		/// </summary>
		private string ConvertAlphaToReading(string text)
		{
			if (string.IsNullOrEmpty(text)) return string.Empty;

			var result= new StringBuilder();

			foreach(var ch in text)
			{
				var key = NormalizeAlphabetMappingKey(ch);
				if(_customAlphabetMapping.ContainsKey(key))
				{
					result.Append(_customAlphabetMapping[key]);
				}
				else if(DefaultAlphabetMapping.ContainsKey(key))
				{
					result.Append(DefaultAlphabetMapping[key]);
				}
				else
				{
					result.Append(ch);
				}
			}

			return result.ToString();
		}

		#endregion

		#region ImeSentenceMode, ImeMode.

		/// <summary>
		/// Maps the control-level mode to the device mode; any value not listed here, and any
		/// non-Japanese device, leaves the device unchanged.
		/// </summary>
		internal static void SetImeSentenceModeToImeDevice(Ime device, ImeSentenceMode sentenceMode)
		{
			if (device.Language.Culture.Name != "ja-JP") return;

			switch (sentenceMode)
			{
				case ImeSentenceMode.Normal:
					device.StatusWindow.SentenceMode = Ime.ImeSentenceMode.PhrasePredict;
					break;
				case ImeSentenceMode.BiasForNames:
					device.StatusWindow.SentenceMode = Ime.ImeSentenceMode.PluralClause;
					break;
				case ImeSentenceMode.BiasForSpeech:
					device.StatusWindow.SentenceMode = Ime.ImeSentenceMode.Conversation;
					break;
				case ImeSentenceMode.Direct:
					device.StatusWindow.SentenceMode = Ime.ImeSentenceMode.None;
					break;
			}
		}

		/// <summary>
		/// Inverse of SetImeSentenceModeToImeDevice; device modes it does not list, and
		/// non-Japanese devices, give NoControl.
		/// </summary>
		internal static ImeSentenceMode GetImeSentenceModeFromImeDevice(Ime device)
		{
			if (device.Language.Culture.Name != "ja-JP") return ImeSentenceMode.NoControl;

			switch (device.StatusWindow.SentenceMode)
			{
				case Ime.ImeSentenceMode.PhrasePredict:
					return ImeSentenceMode.Normal;
				case Ime.ImeSentenceMode.PluralClause:
					return ImeSentenceMode.BiasForNames;
				case Ime.ImeSentenceMode.Conversation:
					return ImeSentenceMode.BiasForSpeech;
				case Ime.ImeSentenceMode.None:
					return ImeSentenceMode.Direct;
				default:
					return ImeSentenceMode.NoControl;
			}
		}

		/// <summary>
		/// Picks the current input language's table and indexes it by device state: disabled, then
		/// closed, then the Native, Katakana and FullShape bits. Example: a Japanese device with
		/// Native and Katakana but no FullShape gives index 7, which is KatakanaHalf; the same
		/// state under Korean gives Hangul.
		/// </summary>
		internal static ImeMode GetImeModeFromImeDevice(Ime device)
		{
			ImeMode[] array = ImeModeConversion.InputLanguageTable;
			// Compared by reference; UnsupportedTable is empty, so indexing it would throw.
			if (array == ImeModeConversion.UnsupportedTable)
				return ImeMode.NoControl;

			if (!device.Enable)
				return array[ImeModeConversion.ImeDisabled];
			if (device.StatusWindow.Status == Ime.ImeStatus.Off)
				return array[ImeModeConversion.ImeClosed];

			Ime.ImeConversionMode conversionMode = device.StatusWindow.ConversionMode;
			if ((conversionMode & Ime.ImeConversionMode.Native) != 0)
			{
				if ((conversionMode & Ime.ImeConversionMode.Katakana) != 0)
				{
					if ((conversionMode & Ime.ImeConversionMode.FullShape) != 0)
						return array[ImeModeConversion.ImeNativeFullKatakana];
					else
						return array[ImeModeConversion.ImeNativeHalfKatakana];
				}
				else
				{
					if ((conversionMode & Ime.ImeConversionMode.FullShape) != 0)
						return array[ImeModeConversion.ImeNativeFullHiragana];
					else
						return array[ImeModeConversion.ImeNativeHalfHiragana];
				}
			}
			else
			{
				if ((conversionMode & Ime.ImeConversionMode.FullShape) != 0)
					return array[ImeModeConversion.ImeAlphaFull];
				else
					return array[ImeModeConversion.ImeAlphaHalf];
			}
		}


		/// <summary>
		/// On maps to Hiragana; Off closes a Japanese IME and maps to Alpha elsewhere; Close maps
		/// to Alpha for Korean and closes the IME elsewhere; Disable only clears Enable.
		/// </summary>
		internal static void SetImeModeToImeDevice(Ime device, ImeMode imeMode)
		{
			if (imeMode == ImeMode.Inherit || imeMode == ImeMode.NoControl)
				return;

			if (ImeModeConversion.InputLanguageTable == ImeModeConversion.UnsupportedTable)
				return;

			// Any mode other than Disable re-enables the device before the conversion bits change.
			device.Enable = (imeMode != ImeMode.Disable);

			switch (imeMode)
			{
				case ImeMode.Disable:
					return;
				case ImeMode.On:
					imeMode = ImeMode.Hiragana;
					break;
				case ImeMode.Off:
					if (ImeModeConversion.InputLanguageTable == ImeModeConversion.JapaneseTable)
					{
						device.StatusWindow.Status = Ime.ImeStatus.Off;
						return;
					}

					imeMode = ImeMode.Alpha;
					break;
				case ImeMode.Close:
					if (ImeModeConversion.InputLanguageTable == ImeModeConversion.KoreanTable)
					{
						imeMode = ImeMode.Alpha;
					}
					else
					{
						device.StatusWindow.Status = Ime.ImeStatus.Off;
						return;
					}
					break;
			}

			if (ImeModeConversion.ImeModeConversionBits.ContainsKey(imeMode))
			{
				var modeLU = ImeModeConversion.ImeModeConversionBits[imeMode];

				// New bits are (old | SetBits) & ~ClearBits. Example for Hiragana: starting from
				// Native|Katakana, adding Native|FullShape and clearing Katakana leaves
				// Native|FullShape. Modes without an entry keep their bits.
				device.StatusWindow.ConversionMode =
					(device.StatusWindow.ConversionMode | modeLU.SetBits) & ~modeLU.ClearBits;
			}
		}


		/// <summary>
		/// Holds the per-language tables and the set/clear bit pair per ImeMode; each table has ten
		/// entries indexed by the constants below, and ImeNativeInput and ImeNativeFullHiragana
		/// share index 4.
		/// </summary>
		private class ImeModeConversion
		{
			static Dictionary<ImeMode, ImeModeConversion> _imeModeConversionBits;

			public const int NotAvailable = 0;
			public const int ImeDisabled = 1;
			public const int ImeDirectInput = 2;
			public const int ImeClosed = 3;

			public const int ImeNativeInput = 4;
			public const int ImeNativeFullHiragana = 4;
			public const int ImeNativeHalfHiragana = 5;
			public const int ImeNativeFullKatakana = 6;
			public const int ImeNativeHalfKatakana = 7;

			public const int ImeAlphaFull = 8;
			public const int ImeAlphaHalf = 9;

			public readonly Ime.ImeConversionMode SetBits;
			public readonly Ime.ImeConversionMode ClearBits;

			public static readonly ImeMode[] JapaneseTable = new ImeMode[]
				{
					ImeMode.Inherit,
					ImeMode.Disable,
					ImeMode.Off,
					ImeMode.Off,
					ImeMode.Hiragana,
					ImeMode.Hiragana,
					ImeMode.Katakana,
					ImeMode.KatakanaHalf,
					ImeMode.AlphaFull,
					ImeMode.Alpha
				};
			
			public static readonly ImeMode[] KoreanTable = new ImeMode[]
				{
					ImeMode.Inherit,
					ImeMode.Disable,
					ImeMode.Alpha,
					ImeMode.Alpha,
					ImeMode.HangulFull,
					ImeMode.Hangul,
					ImeMode.HangulFull,
					ImeMode.Hangul,
					ImeMode.AlphaFull,
					ImeMode.Alpha
				};
			
			public static readonly ImeMode[] ChineseTable = new ImeMode[]
				{
					ImeMode.Inherit,
					ImeMode.Disable,
					ImeMode.Off,
					ImeMode.Close,
					ImeMode.On,
					ImeMode.On,
					ImeMode.On,
					ImeMode.On,
					ImeMode.Off,
					ImeMode.Off,
				};
			public static readonly ImeMode[] UnsupportedTable = new ImeMode[0];

			public static ImeMode[] InputLanguageTable
			{
				get
				{
					// The low word of the input language handle is its language identifier, which
					// selects the table; any other language gets UnsupportedTable.
					switch ((int)InputLanguage.CurrentInputLanguage.Handle & 0xFFFF)
					{
						case 0x804:  // ChinesePRC
						case 0x0C04: // ChineseHongKong
						case 0x1004: // ChineseSingapore
						case 0x1404: // ChineseMacao
						case 0x404:  // ChineseTaiwan
						    return ChineseTable;
						case 0x412:  // Korean
						case 0x812:  // Korean (Johab)
						    return KoreanTable;
						case 0x411:  // Japanese
						    return JapaneseTable;
					}
				    return UnsupportedTable;
				}
			}

			public static Dictionary<ImeMode, ImeModeConversion> ImeModeConversionBits
			{
				get
				{
					// Built once on first use; each value pairs the bits to set with the bits to
					// clear for one ImeMode.
					if (_imeModeConversionBits == null)
					{
						_imeModeConversionBits = new Dictionary<ImeMode, ImeModeConversion>();

						_imeModeConversionBits.Add(ImeMode.Hiragana, new ImeModeConversion(Ime.ImeConversionMode.Native | Ime.ImeConversionMode.FullShape, Ime.ImeConversionMode.Katakana));
						_imeModeConversionBits.Add(ImeMode.Katakana, new ImeModeConversion(Ime.ImeConversionMode.Native | Ime.ImeConversionMode.Katakana | Ime.ImeConversionMode.FullShape, Ime.ImeConversionMode.Alphanumeric));
						_imeModeConversionBits.Add(ImeMode.KatakanaHalf, new ImeModeConversion(Ime.ImeConversionMode.Language, Ime.ImeConversionMode.FullShape));
						_imeModeConversionBits.Add(ImeMode.AlphaFull, new ImeModeConversion(Ime.ImeConversionMode.FullShape, Ime.ImeConversionMode.Language));
						_imeModeConversionBits.Add(ImeMode.Alpha, new ImeModeConversion(Ime.ImeConversionMode.Alphanumeric, Ime.ImeConversionMode.Native | Ime.ImeConversionMode.Katakana | Ime.ImeConversionMode.FullShape));
						_imeModeConversionBits.Add(ImeMode.HangulFull, new ImeModeConversion(Ime.ImeConversionMode.Native | Ime.ImeConversionMode.FullShape, Ime.ImeConversionMode.Alphanumeric));
						_imeModeConversionBits.Add(ImeMode.Hangul, new ImeModeConversion(Ime.ImeConversionMode.Native, Ime.ImeConversionMode.FullShape));
					}

					return _imeModeConversionBits;
				}
			}

			private ImeModeConversion(Ime.ImeConversionMode setBits, Ime.ImeConversionMode clearBits)
			{
				this.SetBits = setBits;
				this.ClearBits = clearBits;
			}
		}
		#endregion

		#region Text Filtering

		public const char SBCS_SPACE = ' ';
		public const char DBCS_SPACE = '　';

		private class KanaModeTextFilter : C1.Win.GaldaZo.GrapeCity.Text.Filters.TextFilter
		{
			/// <summary>
			/// Treats the 'ー' character as a one-character match whose result is the filter's
			/// Include setting, bypassing the base rules for it.
			/// </summary>
			public override bool IsValid(string text, int index, out int charLength)
			{
				if (text[index] == 'ー')
				{
					charLength = 1;
					return this.Include;
				}
				return base.IsValid(text, index, out charLength);
			}
		}


		/// <summary>
		/// Runs text character by character through a KanaModeTextFilter whose Format depends on
		/// kanaMode; half- and full-width spaces both become a full-width space. Null or empty text
		/// and KanaMode.None come back unchanged, and other kana modes leave Format unset.
		/// </summary>
		private string ConvertString(string text, KanaMode kanaMode)
		{
			if (string.IsNullOrEmpty(text)) return text;
			if (kanaMode == KanaMode.None) return text;

			var filter = new KanaModeTextFilter();
			if(kanaMode == KanaMode.Katakana)
				filter.Format = "^KH" + 'Ｊ';
			else if (kanaMode == KanaMode.Hiragana)
				filter.Format = "^KH" + 'Ｋ';

			var result = new StringBuilder();
			for(int n = 0; n < text.Length; n++)
			{
				if (IsSpace(text[n]))
				{
					result.Append('　');
				}
				else
				{
					int charLength;
					// Check takes n by reference and moves it past what it consumed; the decrement
					// below offsets the loop's own increment so the next pass starts where Check
					// stopped.
					var tmpResult = filter.Check(text, ref n, out charLength);
					if (string.IsNullOrEmpty(tmpResult) == false) result.Append(tmpResult);

					n--;
				}

			}

			return result.ToString();
		}
		/// <summary>
		/// True for the half-width space and the full-width space U+3000.
		/// </summary>
		public static bool IsSpace(char ch)
		{
			return ch == ' ' || ch == '　';
		}

		/// <summary>
		/// The alphabet normalization runs first, and only a character it leaves unchanged goes
		/// through the symbol normalization, so lookups and collection updates share one key per
		/// character.
		/// </summary>
		private static char NormalizeAlphabetMappingKey(char ch)
		{
			char temp = ToSBCSUpper(ch);
			if (temp == ch)
				temp = ToSBCSSymbol(ch);
			return temp;
		}

		/// <summary>
		/// Non-alphabet characters pass through; others are narrowed when CharHelper reports them
		/// full width and then upper-cased with invariant rules when reported lower case.
		/// </summary>
		private static char ToSBCSUpper(char ch)
		{
			if (!CharHelper.IsAlphabet(ch))
				return ch;
			if (CharHelper.IsFullWidth(ch))
				ch = CharHelper.ToHalfWidth(ch);
			if (CharHelper.IsLower(ch))
				ch = Char.ToUpperInvariant(ch);
			return ch;
		}

		private static char ToSBCSSymbol(char ch)
		{
			if (!CharHelper.IsSymbol(ch))
				return ch;
			if (CharHelper.IsFullWidth(ch))
				ch = CharHelper.ToHalfWidth(ch);
			return ch;
		}
		#endregion

		#region result string receiver.

		/// <summary>
		/// WM_USER plus 3, a private message that carries ResultString from the composition handler
		/// to the wrapper's message processing.
		/// </summary>
		const int WM_USER_RESULTSTR = 0x0400 + 3;

		private class ImeWindowWrapper : C1.Win.GaldaZo.GrapeCity.Framework.Input.WindowWrapper
		{
			private GcIme _owner;

			public ImeWindowWrapper(GcIme owner) 
			{
				if (owner == null)
					throw new ArgumentNullException("owner");
				this._owner = owner;
			}

			/// <summary>
			/// When focus sits on a child of the base hook window, the focused child is returned so
			/// posted messages reach the window with focus; otherwise the base result is kept.
			/// </summary>
			protected override IntPtr GetHookHandle()
			{
				var result = base.GetHookHandle();
				if (result == IntPtr.Zero) return result;

				var focusedHandle = UnsafeNativeMethods.GetFocus();
				if (focusedHandle == IntPtr.Zero || result == focusedHandle) return result;
				if (UnsafeNativeMethods.IsChild(result, focusedHandle))
					return focusedHandle;

				return result;
			}

			/// <summary>
			/// Consumes WM_USER_RESULTSTR only when lParam holds this owner's hash code, raising
			/// ResultString with the stored args; other messages go to the base.
			/// </summary>
			protected override bool PreProcessMessage(ref Message m)
			{
				if (m.Msg == WM_USER_RESULTSTR)
				{
					if (m.LParam.ToInt32() == _owner.GetHashCode())
					{
						_owner.OnResultString(this._owner._resultStringEventArgs);
						return true;
					}
				}
				return base.PreProcessMessage(ref m);
			}

		}

		/// <summary>
		/// Args stored by the composition handler for the next posted WM_USER_RESULTSTR.
		/// </summary>
		ResultStringEventArgs _resultStringEventArgs;

		[SRDescription("Ime.ResultString")]
		public event EventHandler<ResultStringEventArgs> ResultString;
		void OnResultString(ResultStringEventArgs e)
		{
			if (ResultString != null)
				ResultString(this, e);
		}
		#endregion

		#region window host

		/// <summary>
		/// Minimal IWin32Window over a raw handle, so a focus handle can be passed where a window
		/// object is needed.
		/// </summary>
		class WindowHost : IWin32Window
		{
			IntPtr _handle;
			public WindowHost(IntPtr handle)
			{
				this._handle = handle;
			}
			public IntPtr Handle
			{
				get
				{
					return _handle;
				}
			}
		}
		#endregion

		#region InputScope
		/// <summary>
		/// Gets preferred input scope settings of the specified <see cref="Control"/>.
		/// </summary>
		/// <param name="control">
		/// The <see cref="Control"/> to get <see cref="InputScopeNameValue"/> to.
		/// </param>
		/// <returns>
		/// The preferred <see cref="InputScopeNameValue"/> settings of the specified <see cref="Control"/>.
		/// </returns>
		[SRCategory("Category.Behavior")]
		[SRDescription("Ime.InputScope")]
		[DefaultValue(typeof(InputScopeNameValue), "Default")]
		public InputScopeNameValue GetInputScope(Control control)
		{
			if (control == null)
				throw new ArgumentNullException("control");

			if (_data.ContainsKey(control))
				return _data[control].InputScope;
			return InputScopeNameValue.Default;
		}

		/// <summary>
		/// Sets preferred input scope settings of the specified <see cref="Control"/>.
		/// </summary>
		/// <param name="control">
		/// The <see cref="Control"/> to set <see cref="InputScopeNameValue"/> to.
		/// </param>
		/// <param name="value">
		/// The <see cref="InputScopeNameValue"/> to set.
		/// </param>
		[SRDescription("Ime.InputScope")]
		[SRCategory("Category.Behavior")]
		public void SetInputScope(Control control, InputScopeNameValue value)
		{
			if (control == null) throw new ArgumentNullException("control");
			if (Enum.IsDefined(typeof(InputScopeNameValue), value) == false)
				throw new InvalidEnumArgumentException("value", (int)value, typeof(InputScopeNameValue));

			// Stores only on change, adding an entry when needed.
			if (GetInputScope(control) != value)
			{
				if (_data.ContainsKey(control) == false) this.Add(control);
				_data[control].InputScope = value;
			}

			// auto update imeMode
			if (control.Focused)
			{
				// The effective scope goes to the native window right away while the control has
				// focus.
				UnsafeSetInputScope(control, this.InternalGetInputScope(control));
			}
			else if (control.ContainsFocus)
			{
				// When a descendant has focus, the scope is worked out from that descendant but
				// applied through this control.
				IntPtr handle = UnsafeNativeMethods.GetFocus();
				Control focusedControl = Control.FromHandle(handle);

				if (focusedControl == null)
					focusedControl = Control.FromChildHandle(handle);

				if (focusedControl != null)
				{
					UnsafeSetInputScope(control, this.InternalGetInputScope(focusedControl));
				}
			}
			
			// The ContainsKey guard is needed because setting Default on a control without an
			// entry stores nothing.
			if (_data.ContainsKey(control) && _data[control] == ExtendedPropertiesData.Default)
			{
				this.Remove(control);
			}
		}

		/// <exclude/>
		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeInputScope(Control control)
		{
			return ((control != null) && (_data.ContainsKey(control)) && ((InputScopeNameValue)_data[control].InputScope != InputScopeNameValue.Default));
		}

		/// <summary>
		/// Reset preferred input scope setting of the specified <see cref="Control"/>.
		/// </summary>
		/// <param name="control">
		/// The <see cref="Control"/> to reset <see cref="InputScopeNameValue"/> to.
		/// </param>
		public void ResetInputScope(Control control)
		{
			SetInputScope(control, InputScopeNameValue.Default);
		}
		#region Native Methods

		/// <summary>
		/// Applies the scope to the control's window, or for an editable ComboBox to the focused
		/// window instead; returns true when the native call returns zero.
		/// </summary>
		private static bool UnsafeSetInputScope(Control control, InputScopeNameValue inputScope)
		{
			if (control == null || control.Handle == IntPtr.Zero)
				return false;

			IntPtr handle = control.Handle;
			ComboBox combo = control as ComboBox;
			if ((combo != null) && (combo.DropDownStyle != ComboBoxStyle.DropDownList))
			{
				handle = UnsafeNativeMethods.GetFocus();
			}
			return UnsafeNativeMethods.SetInputScope(handle, (NativeMethods.InputScope)inputScope) == IntPtr.Zero;
		}

		/// <summary>
		/// Message processor on the wrapper: resets the bound control's input scope on WM_KILLFOCUS
		/// and, for a control with an explicit scope, returns true for conversion-mode and
		/// open-status IME notifications.
		/// </summary>
		class InputScopeMessageProcessor : Framework.Input.IMessageProcessor
		{
			GcIme _owner;

			public InputScopeMessageProcessor(GcIme owner)
			{
				this._owner = owner;
			}

			public bool PreProcess(ref Message m)
			{
				// If the control focus is moved to outside the application while DelayLoadImeId2Mode,
				// "select impeDelayLoadrmz.dll" appears.
				//	It's a workaround for the problem.
				if (m.Msg == 0x0008/*WM_KILLFOCUS*/)
				{
					var control = this._owner._virtualWindow.FactWindow as Control;
					if (control != null)
						GcIme.UnsafeSetInputScope(control, InputScopeNameValue.Default);
				}
				else if (m.Msg == 0x282/*WM_IME_NOTIFY*/)
				{
					// For WM_IME_NOTIFY the wParam carries the notification code.
					int charCode = (int)m.WParam;
					if ((charCode == 0x0006/*IMN_SETCONVERSIONMODE*/) ||
						(charCode == 0x0008/*IMN_SETOPENSTATUS*/))
					{
						var control = this._owner._virtualWindow.FactWindow as Control;
						if ((control != null) &&
							(this._owner.GetInputScope(control) != InputScopeNameValue.Default))
						{
							return true;
						}
					}
				}
				return false;
			}

			public void PostProcess(ref Message m)
			{
			}
		}
		#endregion
		#endregion

		#region CCGoBar
		delegate bool GetImeIsConvertingCallBack(Form form); 
		#endregion
	}
}
