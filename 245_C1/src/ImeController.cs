/*
 * Extends WinForms controls with per-control IME settings (sentence mode, input scope,
 * reading-string output, kana mode and result-string events) and applies them to the IME of
 * whichever control holds focus. Settings are stored in _settings, keyed by control, and kept only
 * while they differ from the default state. Adding a setting hooks GotFocus, LostFocus and Enter
 * on the control or on its non-container descendants. On focus the controller rebinds the shared
 * window wrapper and a fresh Ime to that control, then applies the inherited sentence mode and
 * input scope. On losing focus it writes the live mode back, restores the previous mode and drops
 * the Ime. Composition results are converted to kana and written into a reading-output target, and
 * ResultString2 is raised either directly from a text tracker or after a posted message comes back
 * through the wrapper.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Reflection;
using C1.Framework;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.GrapeCity.Editors;
using C1.Win.GaldaZo.GrapeCity.Framework.Input;
using C1.Win.GaldaZo.GrapeCity.Resources;

/// <summary>
/// Represents an object that controls the behavior of IME (Input Method Editor) for controls.
/// </summary>
internal sealed class ImeController : Component, IExtenderProvider
{
    /// <summary>
    /// Both space forms recognised by IsSpaceChar: the ASCII space and the ideographic space
    /// U+3000.
    /// </summary>
    public const char SpaceChar = ' ';
    public const char IdeographicSpaceChar = '\u3000';

    /// <summary>
    /// Shared wrapper whose FactWindow is the control currently bound to the IME. LostFocus sets
    /// FactWindow to null, and several setters call EnableFactoryForConvert only while it is null.
    /// The wrapper is created once in Initialize and disposed in Dispose.
    /// </summary>
    private WindowWrapper _factoryWindow;
    /// <summary>
    /// IME bound to _factoryWindow. EnableFactoryForConvert replaces it on every focus change, and
    /// LostFocus disposes it and leaves the field null. Members that read its Language or
    /// StatusWindow therefore expect a control to hold focus.
    /// </summary>
    private Ime _ime;
    /// <summary>
    /// Per-control settings. An entry exists only while it differs from
    /// ControlImeState.DefaultState. Every setter ends by deleting an entry that has returned to
    /// the default, which also unhooks the focus handlers.
    /// </summary>
    private Dictionary<Control, ControlImeState> _settings = new Dictionary<Control, ControlImeState>();
    /// <summary>
    /// Text trackers for controls whose reading output uses Intelligence mode; each tracker is
    /// disposed when its entry is removed.
    /// </summary>
    private Dictionary<Control, ImeTextTracker> _hosts = new Dictionary<Control, ImeTextTracker>();
    /// <summary>
    /// Instance alphabet-to-reading overrides, looked up before the default mapping in
    /// ConvertAlphabetToReadingString.
    /// </summary>
    private Dictionary<char, string> _alphabetReadingMapping = new Dictionary<char, string>();

    /// <summary>
    /// Default alphabet readings parsed from resources. Because of ThreadStatic, the map is built
    /// lazily and kept once per thread.
    /// </summary>
    [ThreadStatic]
    private static Dictionary<char, string> _defaultAlphabetReadingMapping;

    /// <summary>
    /// IME sentence mode saved just before a control's own mode is applied. It is put back when
    /// focus moves to a control without a mode, or when the status window closes. The field is null
    /// until the first save.
    /// </summary>
    private Ime.ImeSentenceMode? _beforeSentenceMode;

    /// <summary>
    /// Holds only the most recent result waiting for the posted WM_XLCOMMAND. A second composition
    /// result arriving before dispatch overwrites it.
    /// </summary>
    private ResultStringEventArgs _queuedResultString;

    /// <summary>
    /// ctor
    /// </summary>
    public ImeController()
    {
        this.Initialize();
    }

    /// <summary>
    /// ctor
    /// </summary>
    /// <param name="designerSession"></param>
    /// <param name="target"></param>
    internal ImeController(object designerSession, object target)
    {
        // Both arguments are ignored; the controller is built exactly as by the parameterless
        // constructor.
        Initialize();
    }

    private void Initialize()
    {
        #region WindowWrapper
        // The wrapper gets this controller so its PreProcessMessage can recognise the posted
        // result-string message by this instance's hash code.
        this._factoryWindow = new OwnerWindowWrapper(this);
        // Registering the processor lets it see WM_KILLFOCUS and WM_IME_NOTIFY for the wrapped
        // window, where it resets or guards the temporary input scope.
        ImeMessageProcessor processor = new ImeMessageProcessor(this);
        ((IMessageWindow)this._factoryWindow).AddMessageProcessor(processor);
        #endregion WindowWrapper
    }

    #region Util

    /// <summary>
    /// Gets whether the IME is open.
    /// </summary>
    public static bool IsImeOn
    {
        get
        {
            // Asks the IME of the currently active window. With no valid active window the answer
            // is false rather than an exception.
            IntPtr handle = ImeNativeMethods.GetActiveWindow();
            if (!ImeNativeMethods.IsWindow(handle))
                return false;

            // A temporary Ime is opened only for this query and disposed at once.
            using (Ime ime = new Ime(new HandleWindow(handle)))
            {
                return ime.StatusWindow.Status == Ime.ImeStatus.On;
            }
        }
    }

    /// <summary>
    /// Determines whether the specified window handle is valid.
    /// </summary>
    /// <param name="hwnd"></param>
    /// <returns></returns>
    public static bool IsWindowHandleValid(IntPtr hwnd)
    {
        // A window counts as valid here when the system reports a default IME window for it; a
        // zero result means it does not.
        return ImeNativeMethods.ImmGetDefaultIMEWnd(hwnd) != IntPtr.Zero;
    }

    /// <summary>
    /// Return the IME state of the active control.
    /// </summary>
    public static bool IsConverting
    {
        get
        {
            // With no open forms there is no window to ask, so false is returned without any
            // native call.
            if (Application.OpenForms.Count == 0)
                return false;

            return IsConvertingInternal();
        }
    }

    private static bool IsConvertingInternal()
    {
        IntPtr handle = ImeNativeMethods.GetActiveWindow();
        if (!ImeNativeMethods.IsWindow(handle))
            return false;

        // Wraps the raw handle so IsWindowConverting can open an Ime on it; invalid handles were
        // already filtered out above.
        return IsWindowConverting(new HandleWindow(handle));
    }

    private static bool IsWindowConverting(IWin32Window window)
    {
        if (window == null)
            throw new ArgumentNullException("window");
        // Unlike the public properties, this helper throws on an invalid handle, so callers check
        // IsWindow first, as IsConvertingInternal does.
        if (!ImeNativeMethods.IsWindow(window.Handle))
            throw new ArgumentException(SR<Strings>.GetString("GcIme.GetImeIsConverting"));

        bool isConverting = false;
        using (Ime ime = new Ime(window))
        {
            // Reads the composition state from a short-lived Ime that is disposed before the value
            // is returned.
            isConverting = ime.IsEditing;
        }
        return isConverting;
    }

    private static Dictionary<char, string> DefaultAlphabetReadingMapping
    {
        get
        {
            // Note: スレッドごとに一度だけ初期化すればいい
            if (_defaultAlphabetReadingMapping == null)
            {
                // The map is assigned before parsing starts. A failure therefore leaves a partly
                // filled or empty map, and that map is not parsed again on this thread.
                _defaultAlphabetReadingMapping = new Dictionary<char, string>();

                try
                {
                    string mapping = SR<Strings>.GetString("Ime.DefaultAlphabetMapping");
                    if (!String.IsNullOrEmpty(mapping))
                    {
                        // The resource is a semicolon-separated list; empty entries, such as one
                        // after a trailing separator, are dropped.
                        string[] ms = mapping.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string m in ms)
                        {
                            string value = m.Trim();
                            // After trimming, the first character is the key and everything from
                            // index 3 on is the reading, so the two characters between them are
                            // skipped. An entry shorter than three characters, or a repeated key,
                            // throws. The empty catch swallows that exception, which ends the
                            // parse with the entries added so far.
                            _defaultAlphabetReadingMapping.Add(value[0], value.Substring(3));
                        }
                    }
                }
                catch { }
            }
            return _defaultAlphabetReadingMapping;
        }
    }

    #endregion Util

    #region IExtenderProvider メンバー
    /// <summary>
    /// Only the listed WinForms types get the extender properties; any other object, including null
    /// and controls not in the list, gives false.
    /// </summary>
    bool IExtenderProvider.CanExtend(object extendee)
    {
        bool can = false;
        if (extendee is Control)
        {
            if (
                (extendee is MaskedTextBox) ||
                (extendee is RichTextBox) ||
                (extendee is ComboBox) ||
                (extendee is DataGridView) ||
                (extendee is ListView) ||
                (extendee is TreeView) ||
                (extendee is PropertyGrid) ||
                (extendee is ContextMenuStrip) ||
                (extendee is MenuStrip) ||
                (extendee is ToolStrip) ||
                (extendee is DateTimePicker) ||
                (extendee is NumericUpDown)
                )
            {
                can = true;
            }
        }
        return can;
    }
    #endregion

    #region 変換モード関連

    #region public

    /// <summary>
    /// Gets the IME sentence mode.
    /// </summary>
    /// <param name="control">Control whose IME sentence mode you want to get</param>
    /// <returns>Any Ime sentence mode</returns>
    [LocalizedCategory("Category.Behavior")]
    [LocalizedDescription("Ime.ImeSentenceMode")]
    public ImeSentenceMode GetImeSentenceMode(Control control)
    {
        if (control == null)
            throw new ArgumentNullException("control");

        // The effective mode is the first non-Inherit mode found walking from the control up
        // through its parents. NoControl means neither the control nor any ancestor set one.
        ImeSentenceMode mode = GetParentModeInternal(control);
        if (mode == ImeSentenceMode.NoControl)
            return mode;

        // When this control is the one the IME is bound to and the IME language is Japanese, the
        // live IME mode is reported instead of the stored one. A change the user made while typing
        // is therefore visible.
        if ((_factoryWindow.FactWindow == control) && (_ime.Language.Culture.Name == "ja-JP"))
            return GetSentenceMode(_ime);

        return mode;
    }

    /// <summary>
    /// Sets a IME sentence mode for the specified control.
    /// </summary>
    /// <param name="control">Control whose IME sentence mode you want to set</param>
    /// <param name="sentenceMode">Sentence mode which you set to the specified control</param>
    [LocalizedCategory("Category.Behavior")]
    [LocalizedDescription("Ime.ImeSentenceMode")]
    public void SetImeSentenceMode(Control control, ImeSentenceMode sentenceMode)
    {
        if (control == null)
            throw new ArgumentNullException("control");
        if (!Enum.IsDefined(typeof(ImeSentenceMode), sentenceMode))
            throw new InvalidEnumArgumentException("sentenceMode", (int)sentenceMode, typeof(ImeSentenceMode));

        // Resetting a control that has no entry changes nothing, so no entry or handlers are
        // created.
        if ((!_settings.ContainsKey(control)) && (sentenceMode == ImeSentenceMode.Inherit))
            return;

        // The effective mode before the change decides below whether the IME's current mode must
        // be saved for a later restore.
        ImeSentenceMode mode = GetParentModeInternal(control);

        // Work is done only when the stored mode actually changes; either way, the default-state
        // check at the end still runs.
        if ((!_settings.ContainsKey(control)) || (_settings[control].SentenceMode != sentenceMode))
        {
            if (!_settings.ContainsKey(control))
                InitializeSetting(control);

            _settings[control].SentenceMode = sentenceMode;

            if (control.Focused)
            {
                // When no mode was in effect before, important is true, and UpdateModeForConvert
                // saves the IME's present mode in _beforeSentenceMode before applying the new one.
                // Example: every control in the parent chain is Inherit (NoControl) and Normal is
                // set, so the old IME mode is saved.
                if ((mode == ImeSentenceMode.NoControl) && (mode != sentenceMode))
                    UpdateModeForConvert(control, true);
                else
                    UpdateModeForConvert(control, false);
            }
            else if (control.ContainsFocus)
            {
                // Focus is inside a child of this control, so the mode is reapplied for the
                // control behind the active window handle.
                IntPtr h = ImeNativeMethods.GetActiveWindow();
                Control c = Control.FromHandle(h);
                if (c == null)
                    c = Control.FromChildHandle(h);
                if (c != null)
                {
                    bool important = false;
                    if ((mode == ImeSentenceMode.NoControl) && (mode != sentenceMode))
                    {
                        // Walks from the focused control up toward this control, stopping at the
                        // first control with its own mode. If every control in between inherits,
                        // the new setting is the one that reaches the focused control, so the
                        // previous IME mode is saved.
                        ImeSentenceMode m;
                        Control p = c;
                        do
                        {
                            m = _settings.ContainsKey(p) ? _settings[p].SentenceMode : ImeSentenceMode.Inherit;
                            p = p.Parent;
                        } while ((m == ImeSentenceMode.Inherit) && (p != null) && (p != control));
                        if (m == ImeSentenceMode.Inherit)
                            important = true;
                    }
                    UpdateModeForConvert(c, important);
                }
            }
        }

        // An entry back at all default values is removed. This also unhooks focus handlers, unless
        // an ancestor still has an entry.
        if (_settings[control] == ControlImeState.DefaultState)
            DeleteSetting(control);
    }

    private bool ShouldSerializeImeSentenceMode(Control control)
    {
        // Only an explicit non-Inherit mode is written out by the designer serializer.
        return (control != null) && _settings.ContainsKey(control) && (_settings[control].SentenceMode != ImeSentenceMode.Inherit);
    }

    /// <summary>
    /// Resets the IME sentence mode for the specified control.
    /// </summary>
    /// <param name="control">Control whose IME sentence mode you want to reset</param>
    public void ResetImeSentenceMode(Control control)
    {
        this.SetImeSentenceMode(control, ImeSentenceMode.Inherit);
    }

    /// <summary>
    /// Obsolete.
    /// </summary>
    [LocalizedCategory("Category.Behavior")]
    [LocalizedDescription("Ime.AutoShowSoftKeyboard")]
    [DefaultValue(false)]
    [Obsolete]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool GetAutoShowSoftKeyboard(Control control)
    {
        if (control == null)
            throw new ArgumentNullException("control");

        // A control without an entry reads false.
        return _settings.ContainsKey(control) && _settings[control].AutoShowKeyboard;
    }

    /// <summary>
    /// Obsolete.
    /// </summary>
    [LocalizedCategory("Category.Behavior")]
    [LocalizedDescription("Ime.AutoShowSoftKeyboard")]
    [DefaultValue(false)]
    [Obsolete]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetAutoShowSoftKeyboard(Control control, bool value)
    {
        if (control == null)
            throw new ArgumentNullException("control");

        if (!_settings.ContainsKey(control))
        {
            // Setting false on a control with no entry matches the default, so nothing is created.
            if (!value)
                return;

            InitializeSetting(control);
            // For a focused control, the value is stored, the IME is rebound to the control and
            // the keyboard step runs at once. The method then returns before the comparison below.
            if (control.Focused)
            {
                _settings[control].AutoShowKeyboard = value;

                EnableFactoryForConvert(control);
                SetAutoShowSoftKeyboardSafely();
                return;
            }
        }

        if (_settings[control].AutoShowKeyboard != value)
        {
            _settings[control].AutoShowKeyboard = value;

            // The change takes effect right away only for the control the IME is currently bound
            // to; other controls pick it up on their next focus.
            if (_factoryWindow.FactWindow == control)
            {
                if (value)
                    SetAutoShowSoftKeyboardSafely();
                else
                {
                    // The flag is set back to true for the reset call and only then replaced with
                    // false, so the reset runs while this control still reads as auto-showing.
                    _settings[control].AutoShowKeyboard = true;

                    ResetAutoShowSoftKeyboard();

                    _settings[control].AutoShowKeyboard = value;
                }
            }
        }

        if (_settings[control] == ControlImeState.DefaultState)
            DeleteSetting(control);
    }
    #endregion public

    protected override void Dispose(bool disposing)
    {
        // The wrapper and the current Ime are released before the per-control settings are
        // cleared.
        if (this._factoryWindow != null)
            this._factoryWindow.Dispose();

        if (this._ime != null)
            this._ime.Dispose();

        // Keys are copied to an array first, because DeleteSetting removes entries and that would
        // break enumeration of the dictionary. Each call also unhooks handlers and disposes the
        // control's tracker.
        Control[] controls = new Control[this._settings.Keys.Count];
        this._settings.Keys.CopyTo(controls, 0);
        for (int i = 0; i < controls.Length; i++)
        {
            this.DeleteSetting(controls[i]);
        }

        base.Dispose(disposing);
    }

    private void DoGotFocusForModeChange(object sender, EventArgs e)
    {
        Control control = sender as Control;

        // Nothing is done at design time.
        if ((control.Site != null) && control.Site.DesignMode)
            return;

        // The container's ActiveControl is the control that actually gets focus after Enter fires
        // on a parent. Without a container or an active control, nothing changes.
        IContainerControl containerControl = control.GetContainerControl();
        Control active = null;
        if (containerControl == null)
            return;

        active = containerControl.ActiveControl;


        if (active == null)
            return;

        // If the active control has no entry of its own, the focus handlers are moved from the
        // entered control onto it, so its GotFocus and LostFocus still drive the IME. Each handler
        // is removed before it is added, so repeated Enter events never attach it twice.
        if (!_settings.ContainsKey(active))
        {
            control.GotFocus -= new EventHandler(GotFocus);
            control.LostFocus -= new EventHandler(LostFocus);
            control.Leave -= new EventHandler(DoLeaveForModeChange);

            active.GotFocus -= new EventHandler(GotFocus);
            active.LostFocus -= new EventHandler(LostFocus);
            active.Leave -= new EventHandler(DoLeaveForModeChange);

            active.GotFocus += new EventHandler(GotFocus);
            active.LostFocus += new EventHandler(LostFocus);
            active.Leave += new EventHandler(DoLeaveForModeChange);
        }
    }

    private void DoLeaveForModeChange(object sender, EventArgs e)
    {
    }

    private void UpdateModeForConvert(Control control, bool important)
    {
        // Rebinds the wrapper and creates a new Ime for the control before any IME state is read.
        EnableFactoryForConvert(control);

        if (_ime.Language.Culture.Name != "ja-JP")
            return;

        // The mode is resolved for the control the wrapper is now bound to, which
        // EnableFactoryForConvert has just set to control.
        ImeSentenceMode newMode = GetParentModeInternal(_factoryWindow.FactWindow as Control);
        if (newMode == ImeSentenceMode.NoControl)
        {
            // Restore the previous mode for a control that has no mode specified
            if (_beforeSentenceMode != null)
                _ime.StatusWindow.SentenceMode = _beforeSentenceMode.Value;
            return;
        }

        // Only an important change saves the IME's current mode. Otherwise a mode saved earlier is
        // kept, so the mode held before the first override is not overwritten.
        if (important)
            _beforeSentenceMode = _ime.StatusWindow.SentenceMode;

        ApplySentenceMode(_ime, newMode);
    }

    private ImeSentenceMode GetParentModeInternal(Control control)
    {
        if (control == null)
            return ImeSentenceMode.NoControl;

        ImeSentenceMode mode;
        do
        {
            // Example: a text box with no entry inside a panel set to Direct yields Direct, found
            // on the second pass. If no control up to the top has an entry, the loop ends with
            // Inherit and NoControl is returned.
            mode = _settings.ContainsKey(control) ? _settings[control].SentenceMode : ImeSentenceMode.Inherit;
            control = control.Parent;
        } while ((mode == ImeSentenceMode.Inherit) && (control != null));
        if (mode != ImeSentenceMode.Inherit)
            return mode;

        return ImeSentenceMode.NoControl;
    }

    private void InitializeSetting(Control control)
    {
        // Add throws on a duplicate key, so every caller checks ContainsKey first.
        _settings.Add(control, new ControlImeState());
        // A leaf control is hooked directly. A control with children has its whole subtree hooked,
        // so focusing any inner editor triggers the same IME handling. Handlers are removed before
        // being added so each is attached only once.
        if (control.Controls.Count == 0)
        {
            control.GotFocus -= new EventHandler(GotFocus);
            control.LostFocus -= new EventHandler(LostFocus);
            control.Enter -= new EventHandler(DoGotFocusForModeChange);

            control.GotFocus += new EventHandler(GotFocus);
            control.LostFocus += new EventHandler(LostFocus);
            control.Enter += new EventHandler(DoGotFocusForModeChange);
        }
        else
            AddFocusEventHandler(control);
    }

    private void AddFocusEventHandler(Control control)
    {
        // ContainerControl instances such as forms and user controls are not hooked themselves,
        // only walked through; the recursion still reaches all their descendants.
        if (!(control is ContainerControl))
        {
            control.GotFocus -= new EventHandler(GotFocus);
            control.LostFocus -= new EventHandler(LostFocus);
            control.Enter -= new EventHandler(DoGotFocusForModeChange);

            control.GotFocus += new EventHandler(GotFocus);
            control.LostFocus += new EventHandler(LostFocus);
            control.Enter += new EventHandler(DoGotFocusForModeChange);
        }

        foreach (Control child in control.Controls)
        {
            AddFocusEventHandler(child);
        }
    }

    private void DeleteSetting(Control control)
    {
        if (_settings.ContainsKey(control))
        {
            // Handlers stay in place while any ancestor keeps an entry, because that ancestor's
            // settings are inherited through the same handlers on its descendants.
            _settings.Remove(control);

            for (Control p = control.Parent; p != null; p = p.Parent)
            {
                if (_settings.ContainsKey(p))
                    return;
            }

            if (control.Controls.Count == 0)
            {
                control.GotFocus -= new EventHandler(GotFocus);
                control.LostFocus -= new EventHandler(LostFocus);
                control.Enter -= new EventHandler(DoGotFocusForModeChange);
            }
            else
                RemoveFocusEventHandler(control);
        }

        // The tracker is removed and disposed even when the control had no settings entry.
        if (_hosts.ContainsKey(control))
        {
            ImeTextTracker host = _hosts[control];
            _hosts.Remove(control);
            host.Dispose();
        }
    }

    private void RemoveFocusEventHandler(Control control)
    {
        // Mirrors AddFocusEventHandler, so the same controls that were hooked are unhooked.
        if (!(control is ContainerControl))
        {
            control.GotFocus -= new EventHandler(GotFocus);
            control.LostFocus -= new EventHandler(LostFocus);
            control.Enter -= new EventHandler(DoGotFocusForModeChange);
        }

        foreach (Control child in control.Controls)
        {
            RemoveFocusEventHandler(child);
        }
    }

    private void GotFocus(object sender, EventArgs e)
    {
        // Focus returning to the control already bound to the IME needs no rebinding.
        if (_factoryWindow.FactWindow == sender)
            return;

        Control control = sender as Control;
        // GotFocus is ignored unless the sender itself reports Focused.
        if ((control == null) || !control.Focused)
            return;

        // The order matters. The new Ime must exist before the tracker attaches to it, before the
        // sentence mode is applied to it, and before the input scope is set for the control's
        // handle.
        EnableFactoryForConvert(control);
        AttachReadingHost(control);
        UpdateModeForConvert();
        SetAutoShowSoftKeyboardSafely();

        // The input scope comes from the control, or from its nearest ancestor with a non-Default
        // scope; see GetInputScopeOfControl.
        SetTemporaryImeInputScope(control, this.GetInputScopeOfControl(control));
    }

    private InputScopeNameValue GetInputScopeOfControl(Control control)
    {
        // Example: a text box with Default inside a group box set to a specific scope receives the
        // group box's value. If no ancestor has a scope, Default is returned.
        InputScopeNameValue value = this.GetInputScope(control);
        if (value == InputScopeNameValue.Default)
        {
            while (control.Parent != null)
            {
                control = control.Parent;

                InputScopeNameValue p = this.GetInputScope(control);
                if (p != InputScopeNameValue.Default)
                {
                    value = p;
                    break;
                }
            }
        }
        return value;
    }

    private void LostFocus(object sender, EventArgs e)
    {
        // Only the control the IME is bound to is released, and only once focus has really left
        // it.
        if (_factoryWindow.FactWindow != sender)
            return;

        Control control = sender as Control;
        if ((control == null) || control.Focused)
            return;

        if (_factoryWindow.FactWindow == null)
            return;

        // The tracker is detached and the mode written back while _ime still exists.
        // ResetModeForConvert reads _ime, so it must run before DisposeIme.
        DisableFactoryForConvert(control);
        ResetAutoShowSoftKeyboard();
        ResetModeForConvert();
        DisposeIme();

        // Clearing both fields marks that no control is bound, which the setters test before
        // calling EnableFactoryForConvert.
        _ime = null;

        _factoryWindow.FactWindow = null;
    }

    private void DisposeIme()
    {
        // Handlers are removed before disposal, so this controller's handlers are no longer
        // subscribed to the disposed Ime.
        if (this._ime != null)
        {
            this._ime.StatusWindow.Opening -= new EventHandler(StatusWindow_Opening);
            this._ime.StatusWindow.Closing -= new EventHandler(StatusWindow_Closing);
            this._ime.CompositionWindow.CompositionChanged -= new Ime.ImeCompositionChangedEventHandler(CompositionWindow_CompositionChanged);
            this._ime.Dispose();
        }
    }

    private void CreateIme(WindowWrapper hook)
    {
        // Creates a Bidirection Ime over the wrapper and subscribes to status-window opening and
        // closing and to composition changes, which drive mode updates and reading output.
        this._ime = new Ime(hook, ImeType.Bidirection);

        this._ime.StatusWindow.Opening += new EventHandler(StatusWindow_Opening);
        this._ime.StatusWindow.Closing += new EventHandler(StatusWindow_Closing);
        this._ime.CompositionWindow.CompositionChanged += new Ime.ImeCompositionChangedEventHandler(CompositionWindow_CompositionChanged);
    }

    private void EnableFactoryForConvert(Control control)
    {
        // The previous Ime is dropped first, so this controller holds only one Ime at a time.
        this.DisposeIme();
        this._factoryWindow.FactWindow = control;

        this.CreateIme(this._factoryWindow);

        // For a focused control with Intelligence reading output, the tracker is pointed at the
        // new Ime so it keeps following composition.
        if ((control != null) && control.Focused)
        {
            control = GetFocusedControl(control as Control);
            if (this._settings.ContainsKey(control))
            {
                ReadingStringOutput output = this._settings[control].ReadingOutput;
                if (output.OutputMode == ReadingStringOutputMode.Intelligence)
                {
                    ImeTextTracker host = GetReadingHost(control as Control);
                    if (host != null)
                        host.UpdateIme(_ime);
                }
            }
        }
    }

    private void AttachReadingHost(Control control)
    {
        ImeTextTracker host = GetReadingHost(control);
        if (host != null)
            host.AttachIme(_ime);
    }

    private void DisableFactoryForConvert(Control control)
    {
        ImeTextTracker host = GetReadingHost(control as Control);
        if (host != null)
            host.DetachIme();
    }

    /// <summary>
    /// Returns its argument unchanged; GetReadingHost and EnableFactoryForConvert pass through it.
    /// </summary>
    private Control GetFocusedControl(Control control)
    {
        return (control);
    }

    private ImeTextTracker GetReadingHost(Control control)
    {
        control = GetFocusedControl(control);

        if (this._hosts.ContainsKey(control))
            return this._hosts[control];

        return null;
    }

    /// <summary>
    /// Opening and closing the IME status window applies and writes back the sentence mode, just as
    /// gaining and losing focus do.
    /// </summary>
    private void StatusWindow_Opening(object sender, EventArgs e)
    {
        UpdateModeForConvert();
    }

    private void StatusWindow_Closing(object sender, EventArgs e)
    {
        ResetModeForConvert();
    }

    private void UpdateModeForConvert()
    {
        // Only Japanese IMEs carry sentence modes here; other languages leave the IME untouched.
        if (_ime.Language.Culture.Name != "ja-JP")
            return;

        ImeSentenceMode mode = GetParentModeInternal(_factoryWindow.FactWindow as Control);
        if (mode == ImeSentenceMode.NoControl)
            return;

        // Unlike the two-argument overload, this one always saves the current mode before applying
        // a stored one.
        _beforeSentenceMode = _ime.StatusWindow.SentenceMode;

        ApplySentenceMode(_ime, mode);
    }

    private void ResetModeForConvert()
    {
        if (_ime.Language.Culture.Name != "ja-JP")
            return;

        Control control = _factoryWindow.FactWindow as Control;
        if (GetParentModeInternal(control) == ImeSentenceMode.NoControl)
            return;

        // The live IME mode is stored as the control's own setting before the restore, so a change
        // the user made during input survives to the next focus. The restore then returns the IME
        // to the mode saved on entry.
        SetImeSentenceMode(control, GetSentenceMode(_ime));
        if (_beforeSentenceMode != null)
            _ime.StatusWindow.SentenceMode = _beforeSentenceMode.Value;
    }

    private void SetAutoShowSoftKeyboardSafely()
    {
    }

    private void ResetAutoShowSoftKeyboard()
    {
    }

    #endregion

    #region Reading

    #region public
    /// <summary>
    /// Gets the ReadingOutput for the specified control.
    /// </summary>
    /// <param name="control">Control whose ReadingOutput you want to get</param>
    /// <returns>ReadingOutput object</returns>
    [LocalizedCategory("Category.Behavior")]
    [LocalizedDescription("Ime.ReadingStringOutput")]
    public ReadingStringOutput GetReadingStringOutput(Control control)
    {
        if (control == null)
            throw new ArgumentNullException("control");

        // A control without an entry has ReadingStringOutput.None.
        if (!_settings.ContainsKey(control))
            return ReadingStringOutput.None;

        return _settings[control].ReadingOutput;
    }

    /// <summary>
    /// Sets an object that controls the output of the reading string for the specified control.
    /// </summary>
    /// <param name="control">Control whose read object you want to set</param>
    /// <param name="readingOutput">ReadingOutput object that you want to use</param>
    public void SetReadingStringOutput(Control control, ReadingStringOutput readingOutput)
    {
        if (control == null)
            throw new ArgumentNullException("control");
        // A control cannot receive its own reading output.
        if (control == readingOutput.TargetControl)
            throw new ArgumentException(SR<Strings>.GetString("GcIme.SetReadingStringOutput"));

        // An equal value returns early, so re-setting the same output does not rebuild the
        // tracker.
        if (object.Equals(GetReadingStringOutput(control), readingOutput))
            return;

        if (!_settings.ContainsKey(control))
            InitializeSetting(control);

        _settings[control].ReadingOutput = readingOutput;

        // If no control holds the IME yet but this one has focus, the IME is bound to it now.
        if (control.Focused && (_factoryWindow.FactWindow == null))
            EnableFactoryForConvert(control);

        if (_settings[control] == ControlImeState.DefaultState)
            DeleteSetting(control);

        // When the target control is disposed, DisposeAssociatedControl clears the output. A new
        // Disposed subscription is added on every call that has a live target.
        if ((readingOutput.TargetControl != null) && (!readingOutput.TargetControl.IsDisposed))
            readingOutput.TargetControl.Disposed += new EventHandler(DisposeAssociatedControl);

        // Delete for re-setting
        if (_hosts.ContainsKey(control))
        {
            ImeTextTracker delativeHost = _hosts[control];
            _hosts.Remove(control);
            delativeHost.KanaTextChanged -= new EventHandler(Host_InputString);
            delativeHost.Dispose();
        }

        // Only Intelligence mode uses a tracker. Create may return null, and then no tracker is
        // registered, so results reach the target only through
        // CompositionWindow_CompositionChanged.
        if (readingOutput.OutputMode == ReadingStringOutputMode.Intelligence)
        {
            ImeTextTracker host = ImeTextTracker.Create(control);
            if (host != null)
            {
                // The tracker gets the control's kana mode and, if the control is focused, the
                // current Ime.
                host.KanaInputMode = _settings[control].KanaMode;
                _hosts.Add(control, host);
                host.KanaTextChanged += new EventHandler(Host_InputString);

                if (control.Focused)
                    host.UpdateIme(_ime);

                // Existing text is pushed through Host_InputString at once, so the target starts
                // in step with the control.
                if (!string.IsNullOrEmpty(control.Text))
                    Host_InputString(host, EventArgs.Empty);
            }
        }
    }

    private bool ShouldSerializeReadingStringOutput(Control control)
    {
        return ((control != null) && _settings.ContainsKey(control) && (!_settings[control].ReadingOutput.Equals(ReadingStringOutput.None)));
    }

    /// <summary>
    /// Resets the object that controls the display of a reading string for the specified control.
    /// </summary>
    /// <param name="control">Control whose ReadingStringOutput object that you want to reset</param>
    public void ResetReadingStringOutput(Control control)
    {
        this.SetReadingStringOutput(control, ReadingStringOutput.None);
    }

    /// <summary>
    /// Gets whether the control raises an event when the IME confirms an input string.
    /// </summary>
    /// <param name="control">Control for which you want to get the setting</param>
    /// <returns></returns>
    [LocalizedCategory("Category.Behavior")]
    [LocalizedDescription("Ime.CausesImeEvent")]
    [DefaultValue(false)]
    public bool GetCausesImeEvent(Control control)
    {
        if (control == null)
            throw new ArgumentNullException("control");

        return (_settings.ContainsKey(control) && (_settings[control].CausesImeEvent));
    }

    /// <summary>
    /// Sets whether the control raises an event when the IME confirms an input string.
    /// </summary>
    /// <param name="control">Control for which you want to set the setting</param>
    /// <param name="value">Boolean that indicates whether the event is raised or not</param>
    public void SetCausesImeEvent(Control control, bool value)
    {
        if (control == null)
            throw new ArgumentNullException("control");

        if (object.Equals(GetCausesImeEvent(control), value))
            return;

        if (!_settings.ContainsKey(control))
            InitializeSetting(control);

        _settings[control].CausesImeEvent = value;

        if (control.Focused && (_factoryWindow.FactWindow == null))
            EnableFactoryForConvert(control);

        if (_settings[control] == ControlImeState.DefaultState)
            DeleteSetting(control);
    }

    /// <summary>
    /// Retrieves the list of all possible kanji characters for the given reading string in the
    /// Japanese IME.
    /// </summary>
    /// <param name="readingString">Reading strings displayed in the composition window</param>
    /// <returns>Array of candidate strings</returns>
    [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
    public static string[] GetReadingCandidates(string readingString)
    {
        if (readingString == null)
            throw new ArgumentNullException("readingString");

        // Queries the IME dictionary through ImeService with the Conversion kind and the
        // identifier string shown. GetResultCandidates makes the same call with the Reverse kind.
        ImeService dic = new ImeService();
        return dic.GetCompletions("MSIME.Japan", ImeInteropEnums.ImeQueryKind.Conversion, ImeInteropEnums.ImeQueryFlags.General, readingString);
    }

    /// <summary>
    /// Retrieves the list of all possible reading strings for the given Kanji string in the
    /// Japanese IME.
    /// </summary>
    /// <param name="resultString">KanjiString displayed in the composition window</param>
    /// <returns>Array of candidate strings</returns>
    [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
    public static string[] GetResultCandidates(string resultString)
    {
        if (resultString == null)
            throw new ArgumentNullException("resultString");

        ImeService dic = new ImeService();
        return dic.GetCompletions("MSIME.Japan", ImeInteropEnums.ImeQueryKind.Reverse, ImeInteropEnums.ImeQueryFlags.General, resultString);
    }

    /// <summary>
    /// Carries out the reconversion with the passed in value in the Japanese IME.
    /// </summary>
    /// <param name="reconversionString">String you want to reconvert</param>
    /// <param name="convertMode">Way of reconversion</param>
    public static void ApplyConversion(string reconversionString, ConvertMode convertMode)
    {
        // Null or empty input is ignored.
        if (string.IsNullOrEmpty(reconversionString))
            return;

        // The conversion runs on the active window's IME and only while that IME is open;
        // otherwise nothing happens.
        IWin32Window window = new ImeHost(ImeNativeMethods.GetActiveWindow());
        using (Ime ime = new Ime(window))
        {
            if (ime.StatusWindow.Status == Ime.ImeStatus.On)
            {
                switch (convertMode)
                {
                    // Each mode first cancels any composition and places the string in the
                    // composition window. NoCandidate stops there and FirstInCandidate also
                    // converts. ShowCandidate converts, shows the first candidate window and
                    // selects its first entry.
                    case ConvertMode.NoCandidate:
                        ime.CompositionWindow.Cancel();
                        ime.CompositionWindow.String = reconversionString;
                        break;

                    case ConvertMode.ShowCandidate:
                        ime.CompositionWindow.Cancel();
                        ime.CompositionWindow.String = reconversionString;
                        ime.CompositionWindow.Convert();
                        ime.CandidateWindows[0].Show();
                        ime.CandidateWindows[0].SelectedCandidateIndex = 0;
                        break;

                    case ConvertMode.FirstInCandidate:
                        ime.CompositionWindow.Cancel();
                        ime.CompositionWindow.String = reconversionString;
                        ime.CompositionWindow.Convert();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Carries out the reconversion with the passed in value at the specified control, if the control has reconversion mode.
    /// </summary>
    /// <param name="control">Control that displays the Japanese</param>
    /// <param name="reconversionString">String you want to reconvert</param>
    /// <param name="convertMode">Way of reconversion</param>
    public static void FocusAndApplyConversion(Control control, string reconversionString, ConvertMode convertMode)
    {
        // Gives up silently when the control cannot take focus or Focus fails.
        if ((control == null) || !control.CanFocus)
            return;

        if (!control.Focused)
        {
            if (!control.Focus())
                return;
        }

        ApplyConversion(reconversionString, convertMode);
    }

    /// <summary>
    /// Gets the kanji phonetic settings.
    /// </summary>
    /// <param name="control">Control whose KanaMode you want to get</param>
    /// <returns>KanaMode</returns>
    [LocalizedCategory("Category.Behavior")]
    [LocalizedDescription("Ime.KanaMode")]
    [DefaultValue(KanaMode.KatakanaHalf)]
    public KanaMode GetKanaMode(Control control)
    {
        if (control == null)
            throw new ArgumentNullException("control");
        if (_settings.ContainsKey(control))
            return _settings[control].KanaMode;
        // KatakanaHalf is the default, matching the DefaultValue attribute.
        return KanaMode.KatakanaHalf;
    }

    /// <summary>
    /// Sets the reading mode.
    /// </summary>
    /// <param name="control">Control whose KanaMode you want to set</param>
    /// <param name="value">KanaMode series</param>
    public void SetKanaMode(Control control, KanaMode value)
    {
        if (control == null)
            throw new ArgumentNullException("control");
        if (!Enum.IsDefined(typeof(KanaMode), value))
            throw new InvalidEnumArgumentException("value", (int)value, typeof(KanaMode));

        if (GetKanaMode(control) == value)
            return;

        if (!_settings.ContainsKey(control))
            InitializeSetting(control);

        _settings[control].KanaMode = value;

        // A live tracker gets the new mode immediately.
        ImeTextTracker host = GetReadingHost(control);
        if (host != null)
            host.KanaInputMode = value;

        if (_settings[control] == ControlImeState.DefaultState)
            DeleteSetting(control);
    }

    #endregion public

    private void DisposeAssociatedControl(object sender, EventArgs e)
    {
        // The sender is the disposed target control. Its handler is removed, and
        // SetReadingStringOutput is called for it with a null target and the mode it currently
        // reports.
        Control control = sender as Control;

        control.Disposed -= new EventHandler(DisposeAssociatedControl);

        SetReadingStringOutput(control, new ReadingStringOutput((object)null, GetReadingStringOutput(control).OutputMode));
    }

    private void Host_InputString(object sender, EventArgs e)
    {
        // Readings are produced only while the current input language has LCID 1041, the same
        // value marked Japanese in ModeTableForLanguage.
        if (InputLanguage.CurrentInputLanguage.Culture.LCID != 1041)
            return;

        ImeTextTracker host = sender as ImeTextTracker;
        if (host != null)
        {
            // With alphabet mapping on, letters and symbols are first turned into readings and the
            // result is converted to the tracker's kana mode. Without mapping, the tracker's text
            // is used as is.
            string value = host.KanaText;
            ReadingStringOutput output = GetReadingStringOutput(host.HostControl);
            if (output.EnableAlphabetReadingMapping)
            {
                value = ConvertAlphabetToReadingString(value);
                value = ImeConversion.ConvertKana(value, host.KanaInputMode);
            }
            // The target gets the whole reading, replacing its value. If enabled, the event is
            // raised synchronously here rather than through the posted message.
            SetStringValueToReadingStringOutputTarget(value, output.Target);

            if (GetCausesImeEvent(host.HostControl))
                InvokeResultString(new ResultStringEventArgs(host.HostControl, value));
        }
    }

    /// <summary>
    /// Reads a target's text. Null gives empty; a Control gives Text; otherwise a public writable
    /// string Text property is used, then a public writable Value property of type string or object
    /// converted with ToString. A null property value, or a target with neither property, gives
    /// empty.
    /// </summary>
    private static String ReadString(Object control)
    {
        if (control == null)
        {
            return String.Empty;
        }
        Control c = control as Control;
        if (c != null)
        {
            return c.Text;
        }
        PropertyInfo tp = control.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);   // Using member property "Text"
        if ((tp != null) && (tp.PropertyType == typeof(String)) && tp.CanWrite)
        {
            Object rv = tp.GetValue(control, null);
            if (rv != null)
            {
                return (rv as String);
            }
            else
            {
                return String.Empty;
            }
        }
        PropertyInfo vp = control.GetType().GetProperty("Value", BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);   // Using member property "Value"
        if (vp != null)
        {
            if ((vp.PropertyType == typeof(String)) || (vp.PropertyType == typeof(Object)))
            {
                if (vp.CanWrite)
                {
                    Object rv = vp.GetValue(control, null);
                    if (rv != null)
                    {
                        return rv.ToString();
                    }
                    else
                    {
                        return String.Empty;
                    }
                }
            }
        }
        return String.Empty;
    }

    private static void SetStringValueToReadingStringOutputTarget(String value, Object target)
    {
        // Writes in the same order ReadString reads: Control.Text, then a writable string Text
        // property, then a writable Value property of type string or object. A target matching
        // none of these is left unchanged, without error.
        if (target == null)
            return;
        // Target一つしか無いけど共通処理……
        Control c = target as Control;
        if (c != null)
        {
            c.Text = value;
            return;
        }
        PropertyInfo tp = target.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty);   // Using member property "Text"
        if ((tp != null) && (tp.PropertyType == typeof(String)) && tp.CanWrite)
        {
            tp.SetValue(target, value, null);
            return;
        }
        PropertyInfo vp = target.GetType().GetProperty("Value", BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty);   // Using member property "Value"
        if (vp != null)
        {
            if ((vp.PropertyType == typeof(String)) || (vp.PropertyType == typeof(Object)))
            {
                if (vp.CanWrite)
                {
                    vp.SetValue(target, value, null);
                    return;
                }
            }
        }
    }

    #region IMM
    private void CompositionWindow_CompositionChanged(object sender, Ime.ImeCompositionChangedEventArgs e)
    {
        // Only notifications carrying a result reading string are handled; intermediate
        // composition updates return here.
        if ((e.Details & Ime.ImeCompositionDetails.ResultReadingString) == 0)
            return;

        Control control = this._factoryWindow.FactWindow as Control;

        ReadingStringOutput output = GetReadingStringOutput(control);
        KanaMode kanaMode = GetKanaMode(control);

        // With alphabet mapping on, each letter or symbol in the reading is replaced by its mapped
        // reading first, and then the whole string is converted to the control's kana mode.
        string result = this._ime.CompositionWindow.ResultReadingString;
        if (output.EnableAlphabetReadingMapping)
            result = this.ConvertAlphabetToReadingString(result);

        result = ImeConversion.ConvertKana(result, kanaMode);

        // processed is true when the bound control's type is one ImeTextTracker follows. In
        // Intelligence mode such controls are served by Host_InputString, so this handler writes
        // nothing for them.
        bool processed = ImeTextTracker.IsSupportedTextBox(control.GetType());

        // A target control takes priority over a plain target object. Append adds to the existing
        // text and Replace overwrites it; Intelligence appends only for controls the tracker does
        // not support.
        if (output.TargetControl != null)
        {
            switch (output.OutputMode)
            {
                case ReadingStringOutputMode.Append:
                    (GetReadingStringOutput(control).TargetControl.Text) += result;
                    break;
                case ReadingStringOutputMode.Replace:
                    GetReadingStringOutput(control).TargetControl.Text = result;
                    break;
                case ReadingStringOutputMode.Intelligence:
                    if (!processed)
                        GetReadingStringOutput(control).TargetControl.Text += result;
                    break;
            }
        }
        else if (output.Target != null)
        {
            // A non-control target is read and written through ReadString and
            // SetStringValueToReadingStringOutputTarget.
            switch (output.OutputMode)
            {
                case ReadingStringOutputMode.Append:
                    SetStringValueToReadingStringOutputTarget(ReadString(output.Target) + result, output.Target);
                    break;
                case ReadingStringOutputMode.Replace:
                    SetStringValueToReadingStringOutputTarget(result, output.Target);
                    break;
                case ReadingStringOutputMode.Intelligence:
                    if (!processed)
                    {
                        SetStringValueToReadingStringOutputTarget(ReadString(output.Target) + result, output.Target);
                    }
                    break;
            }
        }

        // The event is skipped in Intelligence mode on tracker-supported controls, because
        // Host_InputString raises it for them.
        if (
            GetCausesImeEvent(control) &&
            // インテリジェントモード時でOwnerがrich,numeric以外の場合イベントを発生させない
            (output.OutputMode != ReadingStringOutputMode.Intelligence || !processed)
            )
        {
            // Store the result and raise the event when the posted message is dispatched.
            _queuedResultString = new ResultStringEventArgs(control, result);
            // The message carries this instance's hash code in lParam, so OwnerWindowWrapper
            // raises the event only for its own post. If the wrapper has no window handle, the
            // message goes to the control's handle instead.
            IntPtr handle = _factoryWindow.GetAssociatedWindowHandle();
            if (handle != IntPtr.Zero)
                ImeNativeMethods.PostMessage(handle, WM_XLCOMMAND, IntPtr.Zero, new IntPtr(GetHashCode()));
            else
                ImeNativeMethods.PostMessage(control.Handle, WM_XLCOMMAND, IntPtr.Zero, new IntPtr(GetHashCode()));
        }
    }
    #endregion IMM
    #endregion Reading

    #region 変換モード関連「スタティック」
    internal static void ApplySentenceMode(Ime ime, ImeSentenceMode mode)
    {
        if (ime.Language.Culture.Name != "ja-JP")
            return;

        // Maps the public modes to IME sentence modes; Inherit, NoControl and any other value
        // leave the IME unchanged. GetSentenceMode is the inverse mapping.
        switch (mode)
        {
            case ImeSentenceMode.Normal:
                ime.StatusWindow.SentenceMode = Ime.ImeSentenceMode.PhrasePredict;
                break;
            case ImeSentenceMode.BiasForNames:
                ime.StatusWindow.SentenceMode = Ime.ImeSentenceMode.PluralClause;
                break;
            case ImeSentenceMode.BiasForSpeech:
                ime.StatusWindow.SentenceMode = Ime.ImeSentenceMode.Conversation;
                break;
            case ImeSentenceMode.Direct:
                ime.StatusWindow.SentenceMode = Ime.ImeSentenceMode.None;
                break;
        }
    }

    internal static ImeSentenceMode GetSentenceMode(Ime ime)
    {
        // return ImeSentenceMode.NoControl always except japanese IME.
        if (ime.Language.Culture.Name != "ja-JP")
            return ImeSentenceMode.NoControl;

        // An IME mode outside the four mapped ones reads as NoControl.
        switch (ime.StatusWindow.SentenceMode)
        {
            case Ime.ImeSentenceMode.PhrasePredict:	//Normal
                return ImeSentenceMode.Normal;
            case Ime.ImeSentenceMode.PluralClause:	//Bias for names
                return ImeSentenceMode.BiasForNames;
            case Ime.ImeSentenceMode.Conversation:	//Bias for speech
                return ImeSentenceMode.BiasForSpeech;
            case Ime.ImeSentenceMode.None:			//Direct
                return ImeSentenceMode.Direct;
            default:
                return ImeSentenceMode.NoControl;
        }
    }

    internal static ImeMode GetImeMode(Ime ime)
    {
        // Example on a Japanese layout: Native with FullShape and without Katakana gives index 4,
        // Hiragana. Native with Katakana and without FullShape gives index 7, KatakanaHalf.
        // Neither Native nor FullShape gives index 9, Alpha.
        ImeMode[] modes = ImeModeTable.ModeTableForLanguage;
        // Languages without a table get the same EmptyModeTable instance back, so this reference
        // check returns NoControl for them.
        if (modes == ImeModeTable.EmptyModeTable)
            return ImeMode.NoControl;

        // A disabled IME and a closed IME are reported before the conversion bits are examined.
        if (!ime.Enable)
            return modes[ImeModeTable.DisableIndex];

        if (ime.StatusWindow.Status == Ime.ImeStatus.Off)
            return modes[ImeModeTable.CloseIndex];

        Ime.ImeConversionMode mode = ime.StatusWindow.ConversionMode;
        if ((mode & Ime.ImeConversionMode.Native) != 0)
        {
            if ((mode & Ime.ImeConversionMode.Katakana) != 0)
            {
                return modes[((mode & Ime.ImeConversionMode.FullShape) != 0) ? ImeModeTable.KatakanaFullShapeIndex : ImeModeTable.KatakanaHalfIndex];
            }
            else
                return modes[((mode & Ime.ImeConversionMode.FullShape) != 0) ? ImeModeTable.NativeFullShapeIndex : ImeModeTable.NativeIndex];
        }
        return modes[((mode & Ime.ImeConversionMode.FullShape) != 0) ? ImeModeTable.AlphaFullIndex : ImeModeTable.AlphaIndex];
    }

    internal static void SetImeMode(Ime ime, ImeMode mode)
    {
        // Inherit and NoControl request nothing, and languages without a table are left alone.
        if ((mode == ImeMode.Inherit) || (mode == ImeMode.NoControl))
            return;

        if (ImeModeTable.ModeTableForLanguage == ImeModeTable.EmptyModeTable)
            return;

        // Every mode other than Disable enables the IME; Disable returns right after switching it
        // off.
        ime.Enable = (mode != ImeMode.Disable);

        switch (mode)
        {
            case ImeMode.Disable:
                return;
            // On becomes Hiragana. Off closes a Japanese IME and becomes Alpha elsewhere. Close
            // becomes Alpha on Korean and closes any other IME.
            case ImeMode.On:
                mode = ImeMode.Hiragana;
                break;
            case ImeMode.Off:
                if (ImeModeTable.ModeTableForLanguage == ImeModeTable.JapaneseModeTable)
                {
                    ime.StatusWindow.Status = Ime.ImeStatus.Off;
                    return;
                }
                else
                    mode = ImeMode.Alpha;
                break;
            case ImeMode.Close:
                if (ImeModeTable.ModeTableForLanguage != ImeModeTable.KoreanModeTable)
                {
                    ime.StatusWindow.Status = Ime.ImeStatus.Off;
                    return;
                }
                else
                    mode = ImeMode.Alpha;
                break;
        }

        if (ImeModeTable.ModeMap.ContainsKey(mode))
        {
            ImeModeTable info = ImeModeTable.ModeMap[mode];
            // Sets the mode's bits and clears the listed ones in one step, keeping unrelated bits.
            // Example for Alpha: Alphanumeric is set, and Native, Katakana and FullShape are
            // cleared whatever they were.
            ime.StatusWindow.ConversionMode = (ime.StatusWindow.ConversionMode | info.SetMask) & ~info.ClearMask;
        }
    }

    /// <summary>
    /// Per-language index tables that turn IME state into an ImeMode, plus a map from each ImeMode
    /// to the conversion bits SetImeMode must set and clear.
    /// </summary>
    private sealed class ImeModeTable
    {
        /// <summary>
        /// Indexes into the per-language tables, used by GetImeMode.
        /// </summary>
        public const int InheritIndex = 0;
        public const int DisableIndex = 1;
        public const int OffIndex = 2;
        public const int CloseIndex = 3;
        public const int NativeIndex = 5;
        public const int NativeFullShapeIndex = 4;
        public const int KatakanaIndex = 5;
        public const int KatakanaFullShapeIndex = 6;
        public const int KatakanaHalfIndex = 7;
        public const int AlphaFullIndex = 8;
        public const int AlphaIndex = 9;

        /// <summary>
        /// Each table has ten entries in the index order above. The Korean table turns Off and
        /// Close into Alpha, and the Chinese table reduces open states to On and Off.
        /// </summary>
        public static readonly ImeMode[] JapaneseModeTable = new ImeMode[] { ImeMode.Inherit, ImeMode.Disable, ImeMode.Off, ImeMode.Off, ImeMode.Hiragana, ImeMode.Hiragana, ImeMode.Katakana, ImeMode.KatakanaHalf, ImeMode.AlphaFull, ImeMode.Alpha };
        public static readonly ImeMode[] KoreanModeTable = new ImeMode[] { ImeMode.Inherit, ImeMode.Disable, ImeMode.Alpha, ImeMode.Alpha, ImeMode.HangulFull, ImeMode.Hangul, ImeMode.HangulFull, ImeMode.Hangul, ImeMode.AlphaFull, ImeMode.Alpha };
        public static readonly ImeMode[] ChineseModeTable = new ImeMode[] { ImeMode.Inherit, ImeMode.Disable, ImeMode.Off, ImeMode.Close, ImeMode.On, ImeMode.On, ImeMode.On, ImeMode.On, ImeMode.Off, ImeMode.Off };
        public static readonly ImeMode[] EmptyModeTable = new ImeMode[0];

        public static ImeMode[] ModeTableForLanguage
        {
            get
            {
                // The low 16 bits of the keyboard layout handle are the language identifier, so
                // each sublanguage is listed separately.
                switch ((InputLanguage.CurrentInputLanguage.Handle.ToInt32()) & 0xFFFF)
                {
                    case 1028: // 中国語
                    case 2052: // 中国語
                    case 3076: // 中国語
                    case 4100: // 中国語
                    case 5124: // 中国語
                        return ChineseModeTable;
                    case 1042: // Korean
                    case 2066: // Korean
                        return KoreanModeTable;
                    case 1041: // Japanese
                        return JapaneseModeTable;
                    default:
                        return EmptyModeTable;
                }
            }
        }

        private static Dictionary<ImeMode, ImeModeTable> _modeMap;


        public static Dictionary<ImeMode, ImeModeTable> ModeMap
        {
            get
            {
                // Built on first use and then reused.
                if (_modeMap == null)
                {
                    _modeMap = new Dictionary<ImeMode, ImeModeTable>();
                    _modeMap.Add(ImeMode.Hiragana, new ImeModeTable(Ime.ImeConversionMode.Native | Ime.ImeConversionMode.FullShape, Ime.ImeConversionMode.Katakana));
                    _modeMap.Add(ImeMode.Katakana, new ImeModeTable(Ime.ImeConversionMode.Native | Ime.ImeConversionMode.Katakana | Ime.ImeConversionMode.FullShape, Ime.ImeConversionMode.Alphanumeric));
                    _modeMap.Add(ImeMode.KatakanaHalf, new ImeModeTable(Ime.ImeConversionMode.Language, Ime.ImeConversionMode.FullShape));
                    _modeMap.Add(ImeMode.AlphaFull, new ImeModeTable(Ime.ImeConversionMode.FullShape, Ime.ImeConversionMode.Language));
                    _modeMap.Add(ImeMode.Alpha, new ImeModeTable(Ime.ImeConversionMode.Alphanumeric, Ime.ImeConversionMode.Native | Ime.ImeConversionMode.Katakana | Ime.ImeConversionMode.FullShape));
                    _modeMap.Add(ImeMode.HangulFull, new ImeModeTable(Ime.ImeConversionMode.Native | Ime.ImeConversionMode.FullShape, Ime.ImeConversionMode.Alphanumeric));
                    _modeMap.Add(ImeMode.Hangul, new ImeModeTable(Ime.ImeConversionMode.Native, Ime.ImeConversionMode.FullShape));
                }
                return _modeMap;
            }
        }

        private ImeModeTable(Ime.ImeConversionMode toOn, Ime.ImeConversionMode toOff)
        {
            this.SetMask = toOn;
            this.ClearMask = toOff;
        }
        public readonly Ime.ImeConversionMode SetMask;
        public readonly Ime.ImeConversionMode ClearMask;
    }

    #endregion

    #region ImeMessageProcessor
    private class ImeMessageProcessor : IMessageProcessor
    {
        #region const

        // ============================================================
        // WM
        // ============================================================
        private const int WM_KILLFOCUS = 0x0008;
        private const int WM_IME_NOTIFY = 0x0282;

        // ============================================================
        // IMN
        // ============================================================
        private const int IMN_SETCONVERSIONMODE = 0x0006;
        private const int IMN_SETOPENSTATUS = 0x0008;
        #endregion


        private ImeController _owner;

        public ImeMessageProcessor(ImeController owner)
        {
            _owner = owner;
        }

        #region IMessageProcessor メンバ

        public bool PreProcess(ref Message m)
        {
            // When the bound control loses focus, its temporary input scope is reset to Default.
            if (m.Msg == WM_KILLFOCUS)
            {
                Control c = this._owner._factoryWindow.FactWindow as Control;
                if (c != null)
                {
                    ImeController.SetTemporaryImeInputScope(c, InputScopeNameValue.Default);
                }
            }
            else if (m.Msg == WM_IME_NOTIFY)
            {
                int wParam = m.WParam.ToInt32();
                // Conversion-mode and open-status notifications return true while the bound
                // control has its own non-Default input scope; all other messages return false.
                // Only the control's own scope is checked, not one inherited from a parent.
                if ((wParam == IMN_SETCONVERSIONMODE) || (wParam == IMN_SETOPENSTATUS))
                {
                    Control c = this._owner._factoryWindow.FactWindow as Control;
                    if (c != null)
                    {
                        if (this._owner.GetInputScope(c) != InputScopeNameValue.Default)
                            return true;
                    }
                }
            }
            return false;
        }

        public void PostProcess(ref Message m)
        {
        }

        #endregion
    }
    #endregion

    #region WindowWrapper

    private class OwnerWindowWrapper : WindowWrapper
    {
        private ImeController _owner;

        public OwnerWindowWrapper(ImeController owner)
        {
            if (owner == null)
                throw new ArgumentNullException("owner");

            _owner = owner;
        }

        /// <summary>
        /// Use the focused child window if it belongs to the hooked window.
        /// </summary>
        /// <returns></returns>
        protected override IntPtr GetHookHandle()
        {
            // If the active window is a child of the hooked window, that child is hooked instead.
            // Otherwise, or when there is no hook handle, the base handle is kept.
            IntPtr hookHandle = base.GetHookHandle();
            if (hookHandle == IntPtr.Zero)
                return hookHandle;

            IntPtr activeHandle = ImeNativeMethods.GetActiveWindow();
            if ((activeHandle == IntPtr.Zero) || (hookHandle == activeHandle))
                return hookHandle;

            if (ImeNativeMethods.IsChild(hookHandle, activeHandle))
                return activeHandle;

            return hookHandle;
        }


        protected override bool PreProcessMessage(ref Message m)
        {
            // Picks out the message posted by CompositionWindow_CompositionChanged by comparing
            // lParam with this controller's hash code, raises the queued event and returns true.
            // Every other message goes to the base.
            if (m.Msg == WM_XLCOMMAND)
            {
                if (m.LParam.ToInt32() == _owner.GetHashCode())
                {
                    _owner.InvokeResultString(_owner._queuedResultString);
                    return true;
                }
            }

            return base.PreProcessMessage(ref m);
        }
    }
    #endregion WindowWrapper

    #region InputScope
    /// <summary>
    /// Gets a value of the Input Scope of the specified control.
    /// The Input Scope value represents that need of the temporary settings
    /// of the ImeSentenceMode or the ImeMode.
    /// </summary>
    /// <param name="control">A control whose value of the Input Scope you want to get.</param>
    /// <returns>
    /// A value of the Input Scope of the specified control.
    /// </returns>
    [LocalizedCategory("Category.Behavior")]
    [LocalizedDescription("Ime.InputScope")]
    [DefaultValue(typeof(InputScopeNameValue), "Default")]
    public InputScopeNameValue GetInputScope(Control control)
    {
        if (control == null)
            throw new ArgumentNullException("control");

        // A control without an entry has Default. Only the control's own value is read;
        // GetInputScopeOfControl adds the walk through parents.
        if (this._settings.ContainsKey(control))
            return this._settings[control].InputScope;

        return InputScopeNameValue.Default;
    }

    /// <summary>
    /// Sets a value of the Input Scope of the specified control.
    /// The Input Scope value represents that need of the temporary settings
    /// of the ImeSentenceMode or the ImeMode if the focus will be moved in.
    /// </summary>
    /// <param name="control">A control whose value of the Input Scope you want to set.</param>
    /// <param name="value">The value of the Input Scope.</param>
    [LocalizedDescription("Ime.InputScope")]
    [LocalizedCategory("Category.Behavior")]
    public void SetInputScope(Control control, InputScopeNameValue value)
    {
        if (control == null)
            throw new ArgumentNullException("control");
        if (!Enum.IsDefined(typeof(InputScopeNameValue), value))
            throw new InvalidEnumArgumentException("value", (int)value, typeof(InputScopeNameValue));

        // The value is stored only when it changes, but the temporary scope is reapplied in every
        // case.
        if (this.GetInputScope(control) != value)
        {
            if (!this._settings.ContainsKey(control))
                this.InitializeSetting(control);

            this._settings[control].InputScope = value;
        }

        // A focused control gets its effective scope at once. When focus is on a descendant, the
        // scope resolved for the active control is applied to this control's handle.
        if (control.Focused)
        {
            SetTemporaryImeInputScope(control, this.GetInputScopeOfControl(control));
        }
        else if (control.ContainsFocus)
        {
            IntPtr h = ImeNativeMethods.GetActiveWindow();
            Control c = Control.FromHandle(h);
            if (c == null)
                c = Control.FromChildHandle(h);
            if (c != null)
            {
                SetTemporaryImeInputScope(control, this.GetInputScopeOfControl(c));
            }
        }

        // ContainsKey is checked here because setting Default on a control without an entry
        // creates none.
        if ((this._settings.ContainsKey(control)) && (this._settings[control] == ControlImeState.DefaultState))
            this.DeleteSetting(control);
    }

    private bool ShouldSerializeInputScope(Control control)
    {
        return ((control != null) && this._settings.ContainsKey(control) && (this._settings[control].InputScope != InputScopeNameValue.Default));
    }

    /// <summary>
    /// Resets the input scope for the specified control.
    /// </summary>
    /// <param name="control">Control whose input scope you want to reset</param>
    public void ResetInputScope(Control control)
    {
        this.SetInputScope(control, InputScopeNameValue.Default);
    }

    private static bool SetTemporaryImeInputScope(Control control, InputScopeNameValue value)
    {
        // Reading Handle creates the window handle if it does not exist yet.
        if ((control == null) || (control.Handle == IntPtr.Zero))
            return false;

        IntPtr handle = control.Handle;
        ComboBox combo = control as ComboBox;
        // For a combo box whose style is not DropDownList, the active window handle is used
        // instead of the combo's own handle.
        if ((combo != null) && (combo.DropDownStyle != ComboBoxStyle.DropDownList))
            handle = ImeNativeMethods.GetActiveWindow();

        IntPtr himc = ImeNativeMethods.ImmAssociateTemporaryContext(handle, (ImeInteropEnums.ImeInputScopeValue)value);
        // Returns true when ImmAssociateTemporaryContext returns zero.
        return (himc == IntPtr.Zero);
    }
    #endregion InputScope

    #region Util

    /// <summary>
    /// Exposes a raw window handle as an IWin32Window, so an Ime can be opened on any window
    /// handle.
    /// </summary>
    private class HandleWindow : IWin32Window
    {
        private IntPtr _handle;

        public HandleWindow(IntPtr handle)
        {
            _handle = handle;
        }

        #region IWin32Window メンバ

        public IntPtr Handle
        {
            get
            {
                return _handle;
            }
        }
        #endregion
    }
    #endregion

    #region ResultString

    #region const

    /// <summary>
    /// Posted by CompositionWindow_CompositionChanged and recognised in
    /// OwnerWindowWrapper.PreProcessMessage.
    /// </summary>
    const int WM_XLCOMMAND = 1027;

    #endregion

    private EventHandler<ResultStringEventArgs> ResultString;

    /// <summary>
    /// Occurs when an Ime confirms an input string.
    /// </summary>
    [LocalizedDescription("Ime.ResultString")]
    public event EventHandler<ResultStringEventArgs> ResultString2
    {
        // Lock-free add: the handler is combined with a snapshot, and the loop retries until
        // CompareExchange finds the field unchanged, so concurrent subscribers are not lost.
        // Remove works the same way with Delegate.Remove.
        add
        {
            EventHandler<ResultStringEventArgs> d = ResultString;
            EventHandler<ResultStringEventArgs> before;
            do
            {
                before = d;
                EventHandler<ResultStringEventArgs> after = (EventHandler<ResultStringEventArgs>)Delegate.Combine(before, value);
                d = System.Threading.Interlocked.CompareExchange<EventHandler<ResultStringEventArgs>>(ref ResultString, after, before);
            } while (d != before);
        }
        remove
        {
            EventHandler<ResultStringEventArgs> d = ResultString;
            EventHandler<ResultStringEventArgs> before;
            do
            {
                before = d;
                EventHandler<ResultStringEventArgs> after = (EventHandler<ResultStringEventArgs>)Delegate.Remove(before, value);
                d = System.Threading.Interlocked.CompareExchange<EventHandler<ResultStringEventArgs>>(ref ResultString, after, before);
            } while (d != before);
        }
    }

    private void InvokeResultString(ResultStringEventArgs e)
    {
        if (ResultString != null)
        {
            ResultString(this, e);
        }
    }
    #endregion ResultString

    #region ControlImeState

    /// <summary>
    /// Stored settings for one control. DefaultState holds every field at its default value, and
    /// the setters compare against it with == to decide whether the entry can be dropped.
    /// </summary>
    private class ControlImeState
    {
        public static readonly ControlImeState DefaultState = new ControlImeState();

        public ImeSentenceMode SentenceMode;
        public bool AutoShowKeyboard;
        public ReadingStringOutput ReadingOutput;
        public bool CausesImeEvent;
        public KanaMode KanaMode;
        public InputScopeNameValue InputScope;

        public override bool Equals(object obj)
        {
            return (obj is ControlImeState) && (this == (obj as ControlImeState));
        }

        /// <summary>
        /// Field-by-field equality: two states are equal when all six fields match, and null equals
        /// only null.
        /// </summary>
        public static bool operator ==(ControlImeState left, ControlImeState right)
        {
            if ((object)left == (object)right)
                return true;

            if (((object)left == null) || ((object)right == null))
                return false;

            return (left.SentenceMode == right.SentenceMode) &&
                (left.AutoShowKeyboard == right.AutoShowKeyboard) &&
                (left.ReadingOutput == right.ReadingOutput) &&
                (left.CausesImeEvent == right.CausesImeEvent) &&
                (left.KanaMode == right.KanaMode) &&
                (left.InputScope == right.InputScope);
        }

        public static bool operator !=(ControlImeState left, ControlImeState right)
        {
            return !(left == right);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
    #endregion

    #region private

    /// <summary>
    /// Determines whether the character is a half-width or an ideographic space.
    /// </summary>
    /// <param name="c">1 character</param>
    /// <returns>true if the character is a space</returns>
    public static bool IsSpaceChar(char c)
    {
        // Checks the same two characters as SpaceChar and IdeographicSpaceChar.
        return (c == ' ') || (c == '　');
    }

    private string ConvertAlphabetToReadingString(string value)
    {
        // Null or empty input gives an empty string.
        if (string.IsNullOrEmpty(value))
            return string.Empty;

        StringBuilder input = new StringBuilder();
        foreach (char c in value)
        {
            // Each character is normalised to a half-width upper-case letter or a half-width
            // symbol before lookup. The instance map wins over the default one. A character found
            // in neither map is copied in its original form, not the normalised one. Example: a
            // full-width lower-case a is looked up as A.
            char letter = GetAlphabet(c);
            if (_alphabetReadingMapping.ContainsKey(letter))
            {
                input.Append(_alphabetReadingMapping[letter]);
            }
            else if (DefaultAlphabetReadingMapping.ContainsKey(letter))
            {
                input.Append(DefaultAlphabetReadingMapping[letter]);
            }
            else
            {
                input.Append(c);
            }
        }
        return input.ToString();
    }

    private static char GetAlphabet(char c)
    {
        // A letter changes only when it was full-width or lower case, and an unchanged character
        // is tried as a symbol. A half-width upper-case letter therefore goes through
        // ConvertSymbol and, not being a symbol, comes back as is.
        char value = ConvertAlphabet(c);
        if (value == c)
            value = ConvertSymbol(c);

        return value;
    }

    private static char ConvertAlphabet(char c)
    {
        if (!CharHelper.IsAlphabet(c))
            return c;

        // Full-width letters are narrowed first, so the lower-case check and ToUpperInvariant act
        // on the half-width form.
        if (CharHelper.IsFullWidth(c))
            c = CharHelper.ToHalfWidth(c);

        if (CharHelper.IsLower(c))
            c = char.ToUpperInvariant(c);

        return c;
    }

    private static char ConvertSymbol(char c)
    {
        if (!CharHelper.IsSymbol(c))
            return c;

        if (CharHelper.IsFullWidth(c))
            c = CharHelper.ToHalfWidth(c);

        return c;
    }
    #endregion
}
