/*
 * Keeps a process-wide catalog of named C1Theme objects and a global list of live controllers, and
 * applies themes to WinForms objects. Each controller acts as an extender provider and records
 * per-object theme names in weakly referenced tags. A name resolves to the controller's own theme,
 * to the static application theme, or to a catalog entry. Applying goes through
 * ApplyThemeToObject: if the object has its own ThemeChanged(object) method, that method is
 * invoked after version checks; otherwise a per-type handler copies theme keys onto control
 * properties. After a theme change, loaded catalog themes that nothing references are unloaded and
 * reloaded on next use. BeginInit/EndInit hold back all applying until initialization ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Localization;
using C1.Util.Licensing;
using System.Collections.ObjectModel;
using C1.Win.C1Themes.Design;
using C1.Win.C1Themes.Utils;


namespace C1.Win.C1Themes
{
	#region class C1ThemeController

	/// <summary>
	/// Loads and manages C1 visual themes, applies them to forms and controls.
	/// </summary>
	[LicenseProvider]
	[C1Description(typeof(Strings), "C1ThemeController", "Loads and manages C1 visual themes, applies them to forms and controls.")]
	[ToolboxBitmap(typeof(C1ThemeController), "C1ThemeController.png")]
	[ProvideProperty("Theme", typeof(object))]
	[Designer(typeof(C1ThemeControllerDesigner))]
	public class C1ThemeController :
		Component,
		IExtenderProvider,
		ISupportInitialize
	{
		#region fields

		/// <summary>
		/// True between ISupportInitialize.BeginInit and EndInit. While set, an unknown theme name
		/// resolves to null instead of throwing, and no theme is applied to objects.
		/// </summary>
		private bool _initializing;
		/// <summary>
		/// Resolved theme for the controller's Theme name. It is null when Theme is excluded, and
		/// also right after construction until Theme or the application theme is set; in both cases
		/// default-tagged objects fall back to the application theme.
		/// </summary>
		private C1Theme _themeInstance;
		/// <summary>
		/// Value returned by the Theme property: DefaultThemeName, an excluded value (null, empty
		/// or NoTheme), or a catalog name.
		/// </summary>
		private string _themeName;

		/// <summary>
		/// Backing delegates for the instance events; the protected On... methods below raise them.
		/// </summary>
		private ThemeEventHandler _onThemeChanging;
		private ThemeEventHandler _onThemeChanged;
		private ObjectThemeEventHandler _onObjectThemeChanging;
		private ObjectThemeEventHandler _onObjectThemeChanged;
		private ObjectThemeEventHandler _onObjectThemeApplying;
		private ObjectThemeEventHandler _onObjectThemeApplied;

		/// <summary>
		/// Base key passed to WarningForm.ShowWarning when the configured application theme cannot
		/// be applied at startup.
		/// </summary>
		internal const string c_ThemeCanNotBeUsedWarningKey = @"Software\VelteNor\C1Themes\ThemeCanNotBeUsedWarning";
		/// <summary>
		/// Base key for version warnings; ApplyThemeToObject appends the object's type name, so
		/// each control type gets its own warning key.
		/// </summary>
		internal const string c_VersionWarningKey = @"Software\VelteNor\C1Themes\VersionWarning";
		/// <summary>
		/// Matches resource names ending in .c1theme or .c1themez in any letter case; for example,
		/// "App.Res.Dark.C1Theme" matches and "App.Res.Dark.xml" does not.
		/// </summary>
		private const string c_ThemeResourcePattern = @".+\.(?i)c1themez?$";

		#endregion

		#region Static ctor

		/// <summary>
		/// Runs once, before the type is first used. It builds the handler map, loads the built-in
		/// themes, registers themes embedded in the entry assembly, and finally applies the
		/// C1ApplicationTheme app setting if one exists. The lock objects already exist here
		/// because C# runs static field initializers before the static constructor body.
		/// </summary>
		static C1ThemeController()
		{
			lock (_lockObjs)
			{
				_controllers = new List<C1ThemeController>();
			}

			// Keys are exact types. _GetStaticThemeHandler walks base types, so subclasses of
			// these (a custom Form, for instance) reuse the same handler.
			_staticThemeHandlers = new Dictionary<Type, _ObjectThemeHandler>();
			_staticThemeHandlers.Add(typeof(Panel), _ContainerThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(UserControl), _ContainerThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(SplitContainer), _ContainerThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(Form), _ContainerThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(GroupBox), _ContainerThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(TextBox), _TextThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(ComboBox), _TextThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(ListBox), _TextThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(CheckedListBox), _TextThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(NumericUpDown), _TextThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(DomainUpDown), _TextThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(MaskedTextBox), _TextThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(Button), _ButtonThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(CheckBox), _CheckBoxThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(RadioButton), _RadioButtonThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(Label), _LabelThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(LinkLabel), _LinkLabelThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(ListView), _ListViewThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(TreeView), _TreeViewThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(TrackBar), _TrackBarThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(Splitter), _SplitterThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(PropertyGrid), _PropertyGridThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(ToolStrip), _ToolStripThemeHandler.Instance);
			_staticThemeHandlers.Add(typeof(StatusStrip), _StatusStripThemeHandler.Instance);

			// Must come before RegisterThemes and _ApplicationTheme, because both read or fill
			// _themes.
			_InitThemes();

			// GetEntryAssembly can return null when the process was not started from a managed
			// executable, so that registration is skipped.
			Assembly a = Assembly.GetEntryAssembly();
			if (a != null)
			{
				RegisterThemes(a);
			}

			// Reads the executable's own configuration file; the C1ApplicationTheme entry selects
			// the application theme at startup.
			Configuration conf = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			if(conf != null)
			{
				KeyValueConfigurationElement e = conf.AppSettings.Settings["C1ApplicationTheme"];
				if (e != null)
				{
					// Called with throwException false, so a bad name produces a message instead
					// of an exception escaping the type initializer. A null return means the theme
					// was set.
					string s = _ApplicationTheme(e.Value, false, false);
					if (!string.IsNullOrEmpty(s))
					{
						WarningForm.ShowWarning(string.Format(Strings.C1ThemeController.ApplicationThemeInvalid, e.Value, s), c_ThemeCanNotBeUsedWarningKey);
					}
				}
			}
		}

		#endregion // Static ctor

		/// <summary>
		/// Initializes a new instance of the C1ThemeController class.
		/// </summary>
		public C1ThemeController()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1ThemeController), this);

			lock (_lockObjs)
			{
				// Global registration lets application-theme changes, refreshes and usage checks
				// reach this instance; Dispose removes it again.
				_controllers.Add(this);
			}

			_themeName = DefaultThemeName;
		}

		#region _ThemeTags

		/// <summary>
		/// Holds one tag per object whose extender Theme was set to a non-excluded name; setting an
		/// excluded name removes the tag. Tags hold their objects weakly, so a collected control
		/// leaves a dead entry, and the loops below skip it.
		/// </summary>
		private List<_ThemeTag> _themeTags = new List<_ThemeTag>();

		#endregion // _ThemeTags

		#region Resetters

		// resets Theme property
		protected void ResetTheme()
		{
			// Assigns through the setter, so a reset raises the same events and reapplies themes
			// as any other assignment.
			Theme = DefaultThemeName;
		}

		// returns true if Theme property should be serialized
		protected bool ShouldSerializeTheme()
		{
			// Designer serialization finds this method by the ShouldSerialize naming convention.
			// Only a controller Theme other than DefaultThemeName is written.
			return !IsDefault(_themeName);
		}

		#endregion // Resetters

		/// <summary>
		/// Determines whether the specified object is a preview control inside PrintPreviewControl.
		/// </summary>
		/// <param name="obj">The object to check.</param>
		/// <returns>true if the specified object is a preview control inside PrintPreviewControl with name
		/// "C1.Win.FenleVel.FenleVelPane", "C1.Win.FenleVel.FenleVelThumbnailView", 
		/// "C1.Win.FenleVel.FenleVelOutlineView", "C1.Win.FenleVel.FenleVelTextSearchPanel";
		/// otherwise, false.</returns>
		public static bool IsPreviewControlInsideC1PrintPreviewControl(object obj)
		{
			Control control = obj as Control;
			if (control == null)
			{
				return false;
			}

			// The control and its ancestors are matched by full type name strings, so the check
			// needs no reference to the assembly that defines those types.
			string typeName = control.GetType().FullName;
			if (typeName != "C1.Win.FenleVel.FenleVelPane" &&
				typeName != "C1.Win.FenleVel.FenleVelOutlineView" &&
				typeName != "C1.Win.FenleVel.FenleVelTextSearchPanel" &&
				typeName != "C1.Win.FenleVel.FenleVelThumbnailView")
			{
				return false;
			}

			// look for parent with name "C1.Win.FenleVel.C1PrintPreviewControl"
			control = control.Parent;
			// Every ancestor is checked, not only the direct parent, so the pane may sit at any
			// depth under the print preview control.
			for (; control != null; control = control.Parent)
			{
				if (control.GetType().FullName == "C1.Win.FenleVel.C1PrintPreviewControl")
				{
					return true;
				}
			}

			return false;
		}

		#region IExtenderProvider Members

		/// <summary>
		/// Decides which objects show the Theme extender property: anything IsObjectThemeable
		/// accepts, except preview panes hosted inside the print preview control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool CanExtend(object extendee)
		{
			if (extendee == null)
			{
				return false;
			}

			if (IsPreviewControlInsideC1PrintPreviewControl(extendee))
			{
				return false;
			}

			return IsObjectThemeable(extendee);
		}

		/// <summary>
		/// Per-object serialization rule for the extender property: a value is written only for
		/// objects that have a tag.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTheme(object control)
		{
			int i = _IndexOfObject(control);

			return i >= 0 && !C1ThemeController.IsExcluded(_themeTags[i].ThemeName);
		}

		/// <summary>
		/// Resetting sends DefaultThemeName, which creates or keeps a tag instead of removing it.
		/// GetTheme then returns DefaultThemeName, not NoTheme.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTheme(object control)
		{
			_UpdateControlTheme(control, DefaultThemeName);
		}

		/// <summary>
		/// Getter of the extender property. An object with no tag reports NoTheme, meaning this
		/// controller does not theme it.
		/// </summary>
		[C1Description(typeof(Strings), "C1ThemeController.ControlTheme", "Specifies the name of the theme applied to the control.")]
		[C1Category(typeof(Strings), "Themes")]
		[Editor(typeof(ThemePropertyEditor), typeof(UITypeEditor))]
		public string GetTheme(object control)
		{
			int i = _IndexOfObject(control);
			if (i >= 0)
			{
				return _themeTags[i].ThemeName;
			}

			return NoTheme;
		}

		/// <summary>
		/// Objects that have no ThemeChanged(object) method and no static handler are rejected with
		/// an ArgumentException that carries no message.
		/// </summary>
		public void SetTheme(object control, string value)
		{
			if (!IsObjectThemeable(control))
			{
				throw new System.ArgumentException();
			}

			_UpdateControlTheme(control, value);
		}

		#endregion // IExtenderProvider Members

		#region private methods

		// returns true if this controller has a service provider
		private bool _HasServiceProvider()
		{
			// True once the component has been sited in a container.
			return Site != null;
		}

		// returns theme by its name
		private C1Theme _GetTheme(string name)
		{
			// Outside initialization an unknown name throws ThemeNotFound. During initialization
			// it yields null, so names assigned before EndInit do not throw even if the theme is
			// not registered.
			C1Theme theme = GetThemeByName(name, false);
			if (theme == null && !_initializing)
			{
				throw new Exception(string.Format(Strings.C1ThemeController.ThemeNotFound, name));
			}

			return theme;
		}

		// applies specified theme to the specified control
		private void _ApplyThemeToControl(object control, C1Theme theme)
		{
			// Wraps the apply call in the ObjectThemeApplying and ObjectThemeApplied events; a
			// null theme is reported as a null name.
			OnObjectThemeApplying(control, theme == null ? null : theme.Name);
			ApplyThemeToObject(control, theme);
			OnObjectThemeApplied(control, theme == null ? null : theme.Name);
		}

		private void _InitializingStarted()
		{
			_initializing = true;
		}

		private void _InitializingDone()
		{
			_initializing = false;
			// Forced pass: it reaches every live tag, including explicitly named ones whose themes
			// were resolved during initialization but not applied.
			_ApplyThemeToControls(true);
		}

		// finds control or service in tags, returns its index
		private int _IndexOfObject(object obj)
		{
			// Linear search by reference, so the cost grows with the number of tagged objects.
			for (int i = 0; i < _themeTags.Count; i++)
			{
				if (_themeTags[i].Control == obj)
				{
					return i;
				}
			}

			return -1;
		}

		internal static bool IsDefault(string theme)
		{
            // Exact, case-sensitive match, so "(Default)" is not the default marker and is looked
            // up as a catalog name.
            return theme == DefaultThemeName;
		}

		internal static bool IsExcluded(string theme)
		{
			// Null, empty string and NoTheme all count as excluded.
			return string.IsNullOrEmpty(theme) || theme == NoTheme;
		}

		/// <summary>
		/// Lock that guards the _themes catalog; code in this class holds it whenever it reads or
		/// changes Themes.
		/// </summary>
		internal static object ThemesLock
		{ 
			get { return _lockThemes; }
		}

		internal static _Themes Themes
		{
			get { return _themes; }
		}

		// updates tag in the collection or creates new one
		private void _UpdateControlTheme(object control, string themeName)
		{
			// Central per-object update, used by SetTheme and ResetTheme. An excluded name drops
			// the tag. Any other name resolves to a theme and creates or updates the tag, and the
			// theme is applied only when the resolved theme object changes.
			int i = _IndexOfObject(control);

			if (IsExcluded(themeName))
			{
				if (i < 0)
				{
					return;
				}

				// The object is read before RemoveAt so the events and the final null apply still
				// see it; it is null if the control has already been collected.
				object c = _themeTags[i].Control;
				OnObjectThemeChanging(c, null);
				_themeTags.RemoveAt(i);
				OnObjectThemeChanged(c, null);
				_ApplyThemeToControl(c, null); // important in case control should be reinitialized
				// Removing a tag can leave a loaded theme unreferenced, so this call may unload
				// it.
				_UpdateThemeDependentControls();

				return;
			}

			C1Theme theme;
			if (IsDefault(themeName))
			{
				// The default name uses the controller's theme if one is resolved, otherwise the
				// application theme. Either can be null, for example when no application theme was
				// ever set.
				theme = _themeInstance == null ? _ApplicationThemeInstance : _themeInstance;
			}
			else // not default theme
			{
				// Outside initialization, an unknown name throws here, before the tag list is
				// touched, so existing state stays unchanged.
				theme = _GetTheme(themeName);
			}

			string oldThemeName = null;
			_ThemeTag tag;
			if (i < 0)
			{ // create new tag
				tag = new _ThemeTag();
				tag.SetControl(control);
				_themeTags.Add(tag);
			}
			else // tag already exists
			{
				tag = _themeTags[i];
				oldThemeName = tag.ThemeName;
			}

			// string.Compare orders null before any string, so a new tag (old name null) always
			// raises the change events. Reassigning the same name raises none.
			if (string.Compare(oldThemeName, themeName) != 0)
			{
				OnObjectThemeChanging(tag.Control, themeName);
				tag.ThemeName = themeName;
				OnObjectThemeChanged(tag.Control, themeName);
			}

			// Comparison is by reference. If two names resolve to the same loaded object (for
			// example, DefaultThemeName and the application theme's own name), the object is not
			// reapplied.
			if (tag.CurrentTheme != theme)
			{
				tag.CurrentTheme = theme;
				// During initialization only CurrentTheme is recorded; the forced pass in EndInit
				// applies it.
				if (!_initializing)
				{
					_ApplyThemeToControl(tag.Control, theme);
				}
			}

			_UpdateThemeDependentControls();
		}

		// applies all themes to the controls
		private void _ApplyThemeToControls(bool forceApply)
		{
			// With forceApply false (after a controller or application theme change), only
			// default-tagged objects can be affected, and each is reapplied only if its resolved
			// theme differs. With forceApply true, every live tag is reapplied.
			foreach (_ThemeTag tag in _themeTags)
			{
				if (tag.Control == null)
				{
					continue;
				}

				if (IsDefault(tag.ThemeName))
				{
					C1Theme theme = _themeInstance == null ? _ApplicationThemeInstance : _themeInstance;
					if (forceApply || tag.CurrentTheme != theme)
					{
						tag.CurrentTheme = theme;
						_ApplyThemeToControl(tag.Control, tag.CurrentTheme);
					}
				}
				else if (forceApply)
				{
					// Explicitly named tags keep the CurrentTheme resolved by _UpdateControlTheme;
					// it is null if the name was missing during initialization.
					_ApplyThemeToControl(tag.Control, tag.CurrentTheme);
				}
			}
		}

		// returns true if inner theme instance is assigned to any control or service
		private bool _IsInnerThemeUsed(C1Theme theme)
		{
			// Counts the controller's own theme and every tag's CurrentTheme, including tags whose
			// control has been collected.
			if (_themeInstance == theme)
			{
				return true;
			}

			foreach (_ThemeTag tag in _themeTags)
			{
				if (tag.CurrentTheme == theme)
				{
					return true;
				}
			}

			return false;
		}

		private static void _RaiseApplicationThemeChanging(string themeName)
		{
			// Static events have no sender; the arguments carry only the application theme name.
			if (_applicationThemeChanging != null)
			{
				_applicationThemeChanging(new ThemeEventArgs(themeName));
			}
		}

		private static void _RaiseApplicationThemeChanged(string themeName)
		{
			if (_applicationThemeChanged != null)
			{
				_applicationThemeChanged(new ThemeEventArgs(themeName));
			}
		}

		// returns the _ThemeChangedMethod to apply theme to control or null
		private static MethodInfo _GetThemeChangedMethod(object control)
		{
			if (control == null)
			{
				return null;
			}

			// Looks for an instance ThemeChanged method, public or non-public, that takes exactly
			// one object parameter. Objects that have one do their own theming and take precedence
			// over static handlers.
			return control.GetType().GetMethod("ThemeChanged",
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				null, new Type[] { typeof(object) }, null);
		}

		private static void _GetControlThemeVersions(Type controlType,
			out C1ThemeVersion minVersion, out C1ThemeVersion currentVersion)
		{
			minVersion = C1Theme.FirstV2DevVersion;
			currentVersion = C1Theme.FirstV2DevVersion;

			// Version info comes from a ControlThemeVersion type in the assembly of the given
			// type. If that type is absent, or lacks a Min or Current field, the missing value
			// stays at C1Theme.FirstV2DevVersion.
			Type versionType = controlType.Assembly.GetType("C1.Win.C1Themes.ControlThemeVersion", false, false);
			if (versionType == null)
			{
				return;
			}

			// Fields are read as static string values, since GetValue is called with a null
			// instance.
			FieldInfo field = versionType.GetField("Min");
			if (field != null)
			{
				minVersion = C1ThemeVersion.Parse((String)field.GetValue(null), false, C1Theme.FirstV2DevVersion);
			}

			field = versionType.GetField("Current");
			if (field != null)
			{
				currentVersion = C1ThemeVersion.Parse((String)field.GetValue(null), false, C1Theme.FirstV2DevVersion);
			}
		}

		private static _ObjectThemeHandler _GetStaticThemeHandler(object obj)
		{
			if (obj == null)
			{
				return null;
			}

			Type type = obj.GetType();

			// Stops at Control, object or any abstract type. RichTextBox therefore gets null,
			// because its base TextBoxBase is abstract, while a class derived from Button reaches
			// Button's entry. LinkLabel finds its own entry before Label's, because the exact type
			// is checked first.
			while (type != null && type != typeof(Control) && type != typeof(object) &&
				!type.IsAbstract)
			{
				if (_staticThemeHandlers.TryGetValue(type, out _ObjectThemeHandler handler))
				{
					return handler;
				}

				type = type.BaseType;
			}

			return null;
		}

		#endregion // private methods

		#region Theme change events

		/// <summary>
		/// Raise helpers for the instance events. An override must call the base method, or
		/// subscribers are not notified.
		/// </summary>
		protected virtual void OnThemeChanging(string themeName)
		{
			if (_onThemeChanging != null)
			{ 
				_onThemeChanging(this, new ThemeEventArgs(themeName));
			}
		}

		protected virtual void OnThemeChanged(string themeName)
		{
			if (_onThemeChanged != null)
			{ 
				_onThemeChanged(this, new ThemeEventArgs(themeName));
			}
		}

		protected virtual void OnObjectThemeChanging(object obj, string themeName)
		{
			if (_onObjectThemeChanging != null)
			{
				_onObjectThemeChanging(this, new ObjectThemeEventArgs(obj, themeName));
			}
		}

		protected virtual void OnObjectThemeChanged(object obj, string themeName)
		{
			if (_onObjectThemeChanged != null)
			{
				_onObjectThemeChanged(this, new ObjectThemeEventArgs(obj, themeName));
			}
		}

		protected virtual void OnObjectThemeApplying(object obj, string themeName)
		{
			if (_onObjectThemeApplying != null)
			{
				_onObjectThemeApplying(this, new ObjectThemeEventArgs(obj, themeName));
			}
		}

		protected virtual void OnObjectThemeApplied(object obj, string themeName)
		{
			if (_onObjectThemeApplied != null)
			{
				_onObjectThemeApplied(this, new ObjectThemeEventArgs(obj, themeName));
			}
		}

		#endregion // Theme change events

		#region Disposing

		protected override void Dispose(bool disposing)
		{
			lock (_lockObjs)
			{
				// Only the global registration is removed; tags and properties already applied to
				// objects stay as they are.
				_controllers.Remove(this);
			}

			base.Dispose(disposing);
		}

		#endregion // Disposing

		#region Static methods and properties

		#region _ObjThemeHandler

		/// <summary>
		/// Maps exact control types to shared, stateless handlers. It is filled once in the static
		/// constructor and only read after that.
		/// </summary>
		private static Dictionary<Type, _ObjectThemeHandler> _staticThemeHandlers;

		#endregion // _ObjThemeHandler

		#region _ContainerThemeHandler

		/// <summary>
		/// Handler for Panel, UserControl, SplitContainer, Form, GroupBox and their subclasses,
		/// reading the WinForms\Containers keys. Each property is set in its own try/catch, so a
		/// missing or invalid value for one property does not stop the rest.
		/// </summary>
		private class _ContainerThemeHandler : _ObjectThemeHandler
		{
			private const string _BackColorKey = @"WinForms\Containers\BackColor";
			private const string _ForeColorKey = @"WinForms\Containers\ForeColor";
			private const string _FontKey = @"WinForms\Containers\Font";
			private const string _BackgroundImageKey = @"WinForms\Containers\BackgroundImage";
			private const string _BackgroundImageLayoutKey = @"WinForms\Containers\BackgroundImageLayout";

			public override void ApplyTheme(object obj, C1Theme theme)
			{
				// A null theme leaves the control untouched, so removing a theme from a
				// handler-themed object does not restore its earlier look; the same holds for
				// every handler here.
				if (theme == null)
				{
					return;
				}

				Control control = obj as Control;
				if (control == null)
				{
					return;
				}

				// Missing colors fall back to system colors, but the font is set only when its key
				// exists, so otherwise the control keeps its current font.
				try { control.BackColor = theme.GetColor(_BackColorKey, SystemColors.Control); } catch { }
				try { control.ForeColor = theme.GetColor(_ForeColorKey, SystemColors.ControlText); } catch { }
				try { if (theme.HasValue(_FontKey)) { control.Font = theme.GetFont(_FontKey); } } catch { }
				try { control.BackgroundImage = theme.GetImage(_BackgroundImageKey, null); } catch { }
				try { control.BackgroundImageLayout = theme.GetEnum(_BackgroundImageLayoutKey, ImageLayout.Tile); } catch { }
			}

			public static readonly _ContainerThemeHandler Instance = new _ContainerThemeHandler();
		}

		#endregion // _ContainerThemeHandler

		#region _TextThemeHandler

		/// <summary>
		/// Shared by TextBox, ComboBox, ListBox, CheckedListBox, NumericUpDown, DomainUpDown,
		/// MaskedTextBox and their subclasses, reading the WinForms\Editors keys with window colors
		/// as fallbacks.
		/// </summary>
		private class _TextThemeHandler : _ObjectThemeHandler
		{
			private const string _BackColorKey = @"WinForms\Editors\BackColor";
			private const string _ForeColorKey = @"WinForms\Editors\ForeColor";
			private const string _FontKey = @"WinForms\Editors\Font";

			public override void ApplyTheme(object obj, C1Theme theme)
			{
				if (theme == null)
				{
					return;
				}

				Control control = obj as Control;
				if (control == null)
				{
					return;
				}

				try { control.BackColor = Utils.Utils.EmptyIfTransparent(theme.GetColor(_BackColorKey, SystemColors.Window)); } catch { }
				try { control.ForeColor = theme.GetColor(_ForeColorKey, SystemColors.WindowText); } catch { }
				try { if (theme.HasValue(_FontKey)) { control.Font = theme.GetFont(_FontKey); } } catch { }
			}

			public static readonly _TextThemeHandler Instance = new _TextThemeHandler();
		}

		#endregion

		#region _ButtonBaseThemeHandler

		/// <summary>
		/// Base for the Button, CheckBox and RadioButton handlers. Every key is Prefix plus a
		/// suffix; for example, Button's prefix plus "FlatAppearance\BorderSize" reads
		/// WinForms\Buttons\Button\FlatAppearance\BorderSize.
		/// </summary>
		private abstract class _ButtonBaseThemeHandler : _ObjectThemeHandler
		{
			private const string _UseVisualStyleBackColorKey = "UseVisualStyleBackColor";
			private const string _BackColorKey = "BackColor";
			private const string _ForeColorKey = "ForeColor";
			private const string _FontKey = "Font";
			private const string _BackgroundImageKey = "BackgroundImage";
			private const string _BackgroundImageLayoutKey = "BackgroundImageLayout";
			private const string _BorderColorKey = "FlatAppearance\\BorderColor";
			private const string _BorderSizeKey = "FlatAppearance\\BorderSize";
			private const string _CheckedBackColorKey = "FlatAppearance\\CheckedBackColor";
			private const string _MouseDownBackColorKey = "FlatAppearance\\MouseDownBackColor";
			private const string _MouseOverBackColorKey = "FlatAppearance\\MouseOverBackColor";

			protected abstract string Prefix { get; }

			public override void ApplyTheme(object obj, C1Theme theme)
			{
				if (theme == null)
				{
					return;
				}

				ButtonBase button = obj as ButtonBase;
				if (button == null)
				{
					return;
				}

				string prefix = Prefix;

				// This change is outside any try block and stays on the control. With System style
				// the OS draws the button, so the colors set below would have no visible effect.
				if (button.FlatStyle == FlatStyle.System)
				{ // no support for this style
					button.FlatStyle = FlatStyle.Standard;
				}

				try { button.BackColor = theme.GetColor(prefix + _BackColorKey, SystemColors.Control); } catch { }
				// Must run after BackColor: assigning BackColor at run time turns
				// UseVisualStyleBackColor off in WinForms, so the theme value (default true)
				// decides the final state.
				try { button.UseVisualStyleBackColor = theme.GetBool(prefix + _UseVisualStyleBackColorKey, true); } catch { }
				try { button.ForeColor = theme.GetColor(prefix + _ForeColorKey, SystemColors.ControlText); } catch { }
				try { if (theme.HasValue(prefix + _FontKey)) { button.Font = theme.GetFont(prefix + _FontKey); } } catch { }
				try { button.BackgroundImage = theme.GetImage(prefix + _BackgroundImageKey, null); } catch { }
				try { button.BackgroundImageLayout = theme.GetEnum(prefix + _BackgroundImageLayoutKey, ImageLayout.Tile); } catch { }

				// Flat appearance values are written for every button, whatever its FlatStyle;
				// unset color keys fall back to Color.Empty.
				try { button.FlatAppearance.BorderColor = theme.GetColor(prefix + _BorderColorKey, Color.Empty); } catch { }
				try { button.FlatAppearance.BorderSize = theme.GetInt(prefix + _BorderSizeKey, 1); } catch { }
				try { button.FlatAppearance.CheckedBackColor = theme.GetColor(prefix + _CheckedBackColorKey, Color.Empty); } catch { }
				try { button.FlatAppearance.MouseDownBackColor = theme.GetColor(prefix + _MouseDownBackColorKey, Color.Empty); } catch { }
				try { button.FlatAppearance.MouseOverBackColor = theme.GetColor(prefix + _MouseOverBackColorKey, Color.Empty); } catch { }
			}
		}

		#endregion

		#region _ButtonThemeHandler

		private class _ButtonThemeHandler : _ButtonBaseThemeHandler
		{
			/// <summary>
			/// The trailing backslash makes prefix plus suffix a complete key path.
			/// </summary>
			protected override string Prefix { get { return @"WinForms\Buttons\Button\"; } }

			public static readonly _ButtonThemeHandler Instance = new _ButtonThemeHandler();
		}

		#endregion // _ButtonThemeHandler

		#region _RadioButtonThemeHandler

		private class _RadioButtonThemeHandler : _ButtonBaseThemeHandler
		{
			protected override string Prefix { get { return @"WinForms\Buttons\RadioButton\"; } }

			public static readonly _RadioButtonThemeHandler Instance = new _RadioButtonThemeHandler();
		}

		#endregion // _RadioButtonThemeHandler

		#region _CheckBoxThemeHandler

		private class _CheckBoxThemeHandler : _ButtonBaseThemeHandler
		{
			protected override string Prefix { get { return @"WinForms\Buttons\CheckBox\"; } }

			public static readonly _CheckBoxThemeHandler Instance = new _CheckBoxThemeHandler();
		}

		#endregion // _CheckBoxThemeHandler

		#region _LabelThemeHandler

		/// <summary>
		/// Label colors default to Color.Empty rather than system colors, so a theme without these
		/// keys clears any explicit label colors.
		/// </summary>
		private class _LabelThemeHandler : _ObjectThemeHandler
		{
			private const string _BackColorKey = @"WinForms\Labels\BackColor";
			private const string _ForeColorKey = @"WinForms\Labels\ForeColor";
			private const string _FontKey = @"WinForms\Labels\Font";

			public override void ApplyTheme(object obj, C1Theme theme)
			{
				if (theme == null)
				{
					return;
				}

				Label label = obj as Label;
				if (label == null)
				{
					return;
				}

				try { label.BackColor = theme.GetColor(_BackColorKey, Color.Empty); } catch { }
				try { label.ForeColor = theme.GetColor(_ForeColorKey, Color.Empty); } catch { }
				try { if (theme.HasValue(_FontKey)) { label.Font = theme.GetFont(_FontKey); } } catch { }
			}

			public static readonly _LabelThemeHandler Instance = new _LabelThemeHandler();
		}

		#endregion // _LabelThemeHandler

		#region _LinkLabelThemeHandler

		private class _LinkLabelThemeHandler : _LabelThemeHandler
		{
			private const string _ActiveLinkColorKey = @"WinForms\Labels\LinkLabel\ActiveLinkColor";
			private const string _DisabledLinkColorKey = @"WinForms\Labels\LinkLabel\DisabledLinkColor";
			private const string _LinkColorKey = @"WinForms\Labels\LinkLabel\LinkColor";
			private const string _VisitedLinkColorKey = @"WinForms\Labels\LinkLabel\VisitedLinkColor";

			public override void ApplyTheme(object obj, C1Theme theme)
			{
				// Applies the plain Label keys first, then the four LinkLabel-specific link
				// colors.
				base.ApplyTheme(obj, theme);

				if (theme == null)
				{
					return;
				}

				LinkLabel label = obj as LinkLabel;
				if (label == null)
				{
					return;
				}

				try { label.ActiveLinkColor = theme.GetColor(_ActiveLinkColorKey, Color.Red); } catch { }
				try { label.DisabledLinkColor = theme.GetColor(_DisabledLinkColorKey, Color.FromArgb(133, 133, 133)); } catch { }
				try { label.LinkColor = theme.GetColor(_LinkColorKey, Color.Blue); } catch { }
				try { label.VisitedLinkColor = theme.GetColor(_VisitedLinkColorKey, Color.FromArgb(128, 0, 128)); } catch { }
			}

			/// <summary>
			/// 'new' hides the inherited Instance field, so the map in the static constructor
			/// receives a LinkLabel handler and not the base Label one.
			/// </summary>
			public new static readonly _LinkLabelThemeHandler Instance = new _LinkLabelThemeHandler();
		}

		#endregion // _LinkLabelThemeHandler

		#region _ListViewThemeHandler

		private class _ListViewThemeHandler : _ObjectThemeHandler
		{
			private const string _BackColorKey = @"WinForms\ListView\BackColor";
			private const string _ForeColorKey = @"WinForms\ListView\ForeColor";
			private const string _FontKey = @"WinForms\ListView\Font";
			private const string _BackgroundImageKey = @"WinForms\ListView\BackgroundImage";
			private const string _BackgroundImageTiledKey = @"WinForms\ListView\BackgroundImageTiled";

			public override void ApplyTheme(object obj, C1Theme theme)
			{
				if (theme == null)
				{
					return;
				}

				ListView el = obj as ListView;
				if (el == null)
				{
					return;
				}

				try { el.BackColor = Utils.Utils.EmptyIfTransparent(theme.GetColor(_BackColorKey, SystemColors.Window)); } catch { }
				try { el.ForeColor = theme.GetColor(_ForeColorKey, SystemColors.WindowText); } catch { }
				try { if (theme.HasValue(_FontKey)) { el.Font = theme.GetFont(_FontKey); } } catch { }
				try { el.BackgroundImage = theme.GetImage(_BackgroundImageKey, null); } catch { }
				// ListView takes tiling as a bool instead of an ImageLayout, hence the separate
				// BackgroundImageTiled key.
				try { el.BackgroundImageTiled = theme.GetBool(_BackgroundImageTiledKey, false); } catch { }
			}

			public static readonly _ListViewThemeHandler Instance = new _ListViewThemeHandler();
		}

		#endregion // _ListViewThemeHandler

		#region _TreeViewThemeHandler

		private class _TreeViewThemeHandler : _ObjectThemeHandler
		{
			private const string _BackColorKey = @"WinForms\TreeView\BackColor";
			private const string _ForeColorKey = @"WinForms\TreeView\ForeColor";
			private const string _FontKey = @"WinForms\TreeView\Font";
			private const string _LineColorKey = @"WinForms\TreeView\LineColor";

			public override void ApplyTheme(object obj, C1Theme theme)
			{
				if (theme == null)
				{
					return;
				}

				TreeView tv = obj as TreeView;
				if (tv == null)
				{
					return;
				}

				try { tv.BackColor = Utils.Utils.EmptyIfTransparent(theme.GetColor(_BackColorKey, SystemColors.Window)); } catch { }
				try { tv.ForeColor = theme.GetColor(_ForeColorKey, SystemColors.WindowText); } catch { }
				try { if (theme.HasValue(_FontKey)) { tv.Font = theme.GetFont(_FontKey); } } catch { }
				try { tv.LineColor = theme.GetColor(_LineColorKey, Color.Black); } catch { }
			}

			public static readonly _TreeViewThemeHandler Instance = new _TreeViewThemeHandler();
		}

		#endregion // _TreeViewThemeHandler

		#region _TrackBarThemeHandler

		private class _TrackBarThemeHandler : _ObjectThemeHandler
		{
			/// <summary>
			/// TrackBar and Splitter read a single back-color key each from the WinForms\Misc
			/// group.
			/// </summary>
			private const string _BackColorKey = @"WinForms\Misc\TrackBarBackColor";

			public override void ApplyTheme(object obj, C1Theme theme)
			{
				if (theme == null)
				{
					return;
				}

				TrackBar tb = obj as TrackBar;
				if (tb == null)
				{
					return;
				}

				try { tb.BackColor = theme.GetColor(_BackColorKey, SystemColors.Control); } catch { }
			}

			public static readonly _TrackBarThemeHandler Instance = new _TrackBarThemeHandler();
		}

		#endregion // _TrackBarThemeHandler

		#region _SplitterThemeHandler

		private class _SplitterThemeHandler : _ObjectThemeHandler
		{
			private const string _BackColorKey = @"WinForms\Misc\SplitterBackColor";

			public override void ApplyTheme(object obj, C1Theme theme)
			{
				if (theme == null)
				{
					return;
				}

				Splitter s = obj as Splitter;
				if (s == null)
				{
					return;
				}

				try { s.BackColor = Utils.Utils.EmptyIfTransparent(theme.GetColor(_BackColorKey, SystemColors.Control)); } catch { }
			}

			public static readonly _SplitterThemeHandler Instance = new _SplitterThemeHandler();
		}

		#endregion // _SplitterThemeHandler

		#region _PropertyGridThemeHandler

		/// <summary>
		/// Reads separate keys for each area of the grid: the overall control, the property view,
		/// the commands pane and the help pane.
		/// </summary>
		private class _PropertyGridThemeHandler : _ObjectThemeHandler
		{
			private const string _BackColorKey = @"WinForms\PropertyGrid\BackColor";
			private const string _CategoryForeColorKey = @"WinForms\PropertyGrid\CategoryForeColor";
			private const string _LineColorKey = @"WinForms\PropertyGrid\LineColor";
			
			private const string _ViewBackColorKey = @"WinForms\PropertyGrid\View\BackColor";
			private const string _ViewForeColorKey = @"WinForms\PropertyGrid\View\ForeColor";

			private const string _CommandsBackColorKey = @"WinForms\PropertyGrid\Commands\BackColor";
			private const string _CommandsForeColorKey = @"WinForms\PropertyGrid\Commands\ForeColor";
			private const string _CommandsActiveLinkColorKey = @"WinForms\PropertyGrid\Commands\ActiveLinkColor";
			private const string _CommandsDisabledLinkColorKey = @"WinForms\PropertyGrid\Commands\DisabledLinkColor";
			private const string _CommandsLinkColorKey = @"WinForms\PropertyGrid\Commands\LinkColor";

			private const string _HelpBackColorKey = @"WinForms\PropertyGrid\Help\BackColor";
			private const string _HelpForeColorKey = @"WinForms\PropertyGrid\Help\ForeColor";

			public override void ApplyTheme(object obj, C1Theme theme)
			{
				if (theme == null)
				{
					return;
				}

				PropertyGrid pg = obj as PropertyGrid;
				if (pg == null)
				{
					return;
				}

				try { pg.BackColor = Utils.Utils.EmptyIfTransparent(theme.GetColor(_BackColorKey, Color.Empty)); } catch { }
				try { pg.CategoryForeColor = theme.GetColor(_CategoryForeColorKey, SystemColors.ControlText); } catch { }
				try { pg.CommandsActiveLinkColor = theme.GetColor(_CommandsActiveLinkColorKey, Color.Red); } catch { }
				try { pg.CommandsBackColor = Utils.Utils.EmptyIfTransparent(theme.GetColor(_CommandsBackColorKey, Color.Empty)); } catch { }
				try { pg.CommandsDisabledLinkColor = theme.GetColor(_CommandsDisabledLinkColorKey, Color.FromArgb(133, 133, 133)); } catch { }
				try { pg.CommandsForeColor = theme.GetColor(_CommandsForeColorKey, Color.FromArgb(30, 57, 91)); } catch { }
				try { pg.CommandsLinkColor = theme.GetColor(_CommandsLinkColorKey, Color.FromArgb(0, 0, 255)); } catch { }
				try { pg.HelpBackColor = Utils.Utils.EmptyIfTransparent(theme.GetColor(_HelpBackColorKey, SystemColors.Control)); } catch { }
				try { pg.HelpForeColor = theme.GetColor(_HelpForeColorKey, SystemColors.ControlText); } catch { }
				try { pg.LineColor = theme.GetColor(_LineColorKey, SystemColors.InactiveBorder); } catch { }
				try { pg.ViewBackColor = Utils.Utils.EmptyIfTransparent(theme.GetColor(_ViewBackColorKey, SystemColors.Window)); } catch { }
				try { pg.ViewForeColor = theme.GetColor(_ViewForeColorKey, SystemColors.WindowText); } catch { }
			}

			public static readonly _PropertyGridThemeHandler Instance = new _PropertyGridThemeHandler();
		}

		#endregion // _PropertyGridThemeHandler

		#region _ToolStripThemeHandler

		private class _ToolStripThemeHandler : _ObjectThemeHandler
		{
			private const string _BackColorKey = @"WinForms\ToolStrip\BackColor";
			private const string _BackgroundImageKey = @"WinForms\ToolStrip\BackgroundImage";
			private const string _BackgroundImageLayoutKey = @"WinForms\ToolStrip\BackgroundImageLayout";

			public override void ApplyTheme(object obj, C1Theme theme)
			{
				if (theme == null)
				{
					return;
				}

				ToolStrip ts = obj as ToolStrip;
				if (ts == null)
				{
					return;
				}

				// Without a BackColor key the strip is set to Color.Empty rather than
				// SystemColors.Control, which clears any color a previous theme gave it.
				try
				{
					if (theme.HasValue(_BackColorKey))
					{
						ts.BackColor = theme.GetColor(_BackColorKey, SystemColors.Control);
					}
					else
					{
						ts.BackColor = Color.Empty;
					}
				}
				catch { }
				try { ts.BackgroundImage = theme.GetImage(_BackgroundImageKey, null); } catch { }
				try { ts.BackgroundImageLayout = theme.GetEnum(_BackgroundImageLayoutKey, ImageLayout.Tile); } catch { }
			}

			public static readonly _ToolStripThemeHandler Instance = new _ToolStripThemeHandler();
		}

		#endregion // _ToolStripThemeHandler

		#region _StatusStripThemeHandler

		private class _StatusStripThemeHandler : _ObjectThemeHandler
		{
			/// <summary>
			/// Reads the same WinForms\ToolStrip keys as the ToolStrip handler, so tool strips and
			/// status strips get the same strip appearance from a theme.
			/// </summary>
			private const string _BackColorKey = @"WinForms\ToolStrip\BackColor";
			private const string _BackgroundImageKey = @"WinForms\ToolStrip\BackgroundImage";
			private const string _BackgroundImageLayoutKey = @"WinForms\ToolStrip\BackgroundImageLayout";

			public override void ApplyTheme(object obj, C1Theme theme)
			{
				if (theme == null)
				{
					return;
				}

				StatusStrip ss = obj as StatusStrip;
				if (ss == null)
				{
					return;
				}

				try
				{
					if (theme.HasValue(_BackColorKey))
					{
						ss.BackColor = theme.GetColor(_BackColorKey, SystemColors.Control);
					}
					else
					{
						ss.BackColor = Color.Empty;
					}
				}
				catch { }
				try { ss.BackgroundImage = theme.GetImage(_BackgroundImageKey, null); } catch { }
				try { ss.BackgroundImageLayout = theme.GetEnum(_BackgroundImageLayoutKey, ImageLayout.Tile); } catch { }
			}

			public static readonly _StatusStripThemeHandler Instance = new _StatusStripThemeHandler();
		}

		#endregion
		#endregion // Static methods and properties

		#region Instance members

		#region DefaultThemeName
		/// <summary>
		/// Specifies the string ("(default)") that should be specified in Theme and ThemeName property
		/// to assign default theme to the control.
		/// </summary>
		public const string DefaultThemeName = "(default)";
		#endregion // DefaultThemeName

		#region NoTheme

		/// <summary>
		/// Specifies the string ("(none)") that should be used with C1ThemeController GetTheme
		/// and SetTheme methods to exclude control from theming.
		/// </summary>
		public const string NoTheme = "(none)";

		#endregion // NoTheme

		#region Theme

		/// <summary>
		/// Gets or sets the default theme name.
		/// </summary>
		[C1Description(typeof(Strings), "C1ThemeController.Theme", "Specifies the name of the default theme for all objects on the form or user control managed by the current theme controller.")]
		[Editor(typeof(ThemePropertyEditor), typeof(UITypeEditor))]
		[C1Category(typeof(Strings), "Themes")]
		[Browsable(true)]
		public string Theme
		{
			get { return _themeName; }

			// Order of work: skip checks, ThemeChanging, resolve, ThemeChanged, reapply to
			// default-tagged objects, then unload unused themes. Null, empty and NoTheme count as
			// one excluded value, so switching among them does nothing, and neither does
			// reassigning DefaultThemeName.
			set
			{
				if(IsExcluded(_themeName) && IsExcluded(value))
				{
					return;
				}

				if(IsDefault(_themeName) && IsDefault(value))
				{
					return;
				}

				OnThemeChanging(value);

				if (IsExcluded(value))
				{
					_themeName = value;
					// With no controller theme, default-tagged objects fall back to the
					// application theme in _UpdateControlTheme and _ApplyThemeToControls.
					_themeInstance = null;
				}
				else if (IsDefault(value))
				{
					_themeName = value;
					// Takes the current application theme; _ApplicationTheme later refreshes this
					// field for every controller whose name is DefaultThemeName.
					_themeInstance = _ApplicationThemeInstance;
				}
				else // not default theme
				{
					_themeInstance = _GetTheme(value);
					_themeName = value; // should be after _GetTheme(value) since it can throw exception
				}

				OnThemeChanged(value);

				// Non-forced pass, so only default-tagged objects whose resolved theme changed are
				// reapplied. During initialization it waits for EndInit.
				if (!_initializing)
				{
					_ApplyThemeToControls(false);
				}

				_UpdateThemeDependentControls();
			}
		}

		#endregion // Theme

		#region ApplicationTheme

		/// <summary>
		/// Lock that guards _controllers; code in this class holds it whenever it walks
		/// Controllers.
		/// </summary>
		internal static object ControllersLock
		{ 
			get { return _lockObjs; }
		}

		internal static List<C1ThemeController> Controllers
		{ 
			get { return _controllers; }
		}

		/// <summary>
		/// Replaces the catalog with a new collection holding only this assembly's embedded themes,
		/// so calling it again drops any themes registered since. Each _ThemeSet reads just the
		/// theme name here; the full load happens on first access to its Theme.
		/// </summary>
		internal static void _InitThemes()
		{
			lock (_lockThemes)
			{
				_themes = new _Themes();

				Assembly a = Assembly.GetExecutingAssembly();
				foreach (string name in Utils.Utils.GetResourceNames(a, @".+\.(?i)c1themez?$"))
				{
					try
					{
						_ThemeSet theme = new _ThemeSet(a, name);
						_themes.Add(theme);
					}
					catch (Exception ex)
					{
						// Load failures are reported only in interactive sessions; otherwise the
						// bad resource is skipped silently.
						if (Environment.UserInteractive)
						{
							MessageBox.Show(string.Format(Strings.CanNotLoadBuiltinTheme, name, ex.Message, ex.InnerException == null ? Strings.Null : ex.InnerException.Message), Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}
		}

		// Sets application theme globally, for all C1ThemeControllers.
		internal static string _ApplicationTheme(string themeName, bool updateExisting, bool throwException)
		{
			// Returns null on success, or an error message when throwException is false. For
			// example, "(default)" is always rejected, "(none)" clears the application theme, and
			// an unknown name fails before any state or event changes.
			if(IsDefault(themeName)) {
				if (throwException)
				{
					throw new Exception(Strings.C1ThemeController.ApplicationThemeCanNotBeDefault);
				}
		
				return Strings.C1ThemeController.ApplicationThemeCanNotBeDefault;
			}

			if (IsExcluded(themeName))
			{ 
				_RaiseApplicationThemeChanging(themeName);
				_applicationThemeName = themeName;
				_ApplicationThemeInstance = null;
			}
			else
			{
				lock (_lockThemes)
				{
					// Reading theme.Theme loads a resource-backed theme on demand, inside the
					// catalog lock.
					if (_themes.TryGetValue(themeName, out _ThemeBundle theme))
					{
						_RaiseApplicationThemeChanging(themeName);
						_applicationThemeName = themeName;
						_ApplicationThemeInstance = theme.Theme;
					}
					else if (throwException)
					{
						throw new Exception(string.Format(Strings.C1ThemeController.ThemeNotFound, themeName));
					}
					else
					{
						return string.Format(Strings.C1ThemeController.ThemeNotFound, themeName);
					}				
				}
			}

			// Only controllers whose own Theme is DefaultThemeName get the new instance and a
			// non-forced reapply; controllers with an explicit or excluded Theme are not walked
			// here.
			lock (_lockObjs)
			{
				foreach (C1ThemeController themeController in _controllers)
				{
					if (IsDefault(themeController._themeName))
					{
						themeController._themeInstance = _ApplicationThemeInstance;
						themeController._ApplyThemeToControls(false);
					}
				}
			}

			// Runs after every controller has switched, so the previous application theme can be
			// unloaded once nothing references it.
			_UpdateThemeDependentControls();

			_RaiseApplicationThemeChanged(themeName);

			return null;
		}

		/// <summary>
		/// Reapplies each live tag's current theme in every controller without re-resolving names,
		/// and skips tags with a null theme. Apply events are raised while _lockObjs is held.
		/// </summary>
		internal static void _RefreshThemes()
		{
			lock (_lockObjs)
			{
				foreach (C1ThemeController themeController in _controllers)
				{
					foreach (_ThemeTag tag in themeController._themeTags)
					{
						if (tag.Control != null && tag.CurrentTheme != null)
						{
							themeController._ApplyThemeToControl(tag.Control, tag.CurrentTheme);
						}
					}
				}
			}
		}

		/// <summary>
		/// Reference check against the application theme, each controller's own theme and every
		/// tag's CurrentTheme.
		/// </summary>
		static internal bool _IsC1ThemeUsed(C1Theme theme)
		{
			if (_ApplicationThemeInstance == theme)
			{
				return true;
			}

			lock (_lockObjs)
			{
				foreach(C1ThemeController themeController in _controllers)
				{
					if (themeController._IsInnerThemeUsed(theme))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Touches no controls: it unloads every loaded catalog theme that nothing references.
		/// _ExternalTheme ignores unloading, so only resource-backed themes are freed and later
		/// reloaded as new objects. It takes _lockThemes before _lockObjs, the same order as
		/// UnregisterTheme.
		/// </summary>
		internal static void _UpdateThemeDependentControls()
		{
			lock (_lockThemes)
			{
				foreach (_ThemeBundle theme in _themes)
				{
					if (theme.IsLoaded && !_IsC1ThemeUsed(theme.Theme))
					{
						theme._TryUnload();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the application theme name.
		/// </summary>
		public static string ApplicationTheme
		{ 
			get { return _applicationThemeName; }

			// The setter throws on DefaultThemeName or an unknown name instead of returning the
			// message.
			set { _ApplicationTheme(value, false, true); }
		}

		/// <summary>
		/// Static events use private static delegates with explicit add/remove accessors;
		/// subscriptions last for the life of the process unless removed.
		/// </summary>
		private static ApplicationThemeEventHandler _applicationThemeChanging;
		public static event ApplicationThemeEventHandler ApplicationThemeChanging
		{ 
			add { _applicationThemeChanging += value; }
			remove { _applicationThemeChanging -= value; }
		}

		private static ApplicationThemeEventHandler _applicationThemeChanged;
		public static event ApplicationThemeEventHandler ApplicationThemeChanged
		{
			add { _applicationThemeChanged += value; }
			remove { _applicationThemeChanged -= value; }
		}

		#endregion // ApplicationTheme

		#region Theme Events

		#region ThemeChanging event

		/// <summary>
		/// Occurs before a new value is assigned to the Theme property.
		/// </summary>
		[C1Description(typeof(Strings), "C1ThemeController.ThemeChanging", "Occurs before a new value is assigned to the Theme property.")]
		public event ThemeEventHandler ThemeChanging
		{ 
			add { _onThemeChanging += value; }
			remove { _onThemeChanging -= value; }
		}

		#endregion // ThemeChanging event

		#region ThemeChanged event

		/// <summary>
		/// Occurs after a new value has been assigned to the Theme property.
		/// </summary>
		[C1Description(typeof(Strings), "C1ThemeController.ThemeChanged", "Occurs after a new value has been assigned to the Theme property.")]
		public event ThemeEventHandler ThemeChanged
		{ 
			add { _onThemeChanged += value; }
			remove { _onThemeChanged -= value; }
		}

		#endregion // ThemeChanged event

		#region ObjectThemeChanging event

		/// <summary>
		/// Occurs when a theme on an object managed by the current theme controller is about to be changed. 
		/// </summary>
		[C1Description(typeof(Strings), "C1ThemeController.ObjectThemeChanging", "Occurs when a theme on an object managed by the current theme controller is about to be changed.")]
		public event ObjectThemeEventHandler ObjectThemeChanging
		{
			add { _onObjectThemeChanging += value; }
			remove { _onObjectThemeChanging -= value; }
		}

		#endregion // ObjectThemeChanging event

		#region ObjectThemeChanged event

		/// <summary>
		/// Occurs after a theme on an object managed by the current theme controller has been changed. 
		/// </summary>
		[C1Description(typeof(Strings), "C1ThemeController.ObjectThemeChanged", "Occurs after a theme on an object managed by the current theme controller has been changed.")]
		public event ObjectThemeEventHandler ObjectThemeChanged
		{
			add { _onObjectThemeChanged += value; }
			remove { _onObjectThemeChanged -= value; }
		}

		#endregion // ObjectThemeChanged event

		#region ObjectThemeApplying event

		/// <summary>
		/// Occurs when a theme is about to be applied to an object managed by the current theme controller.
		/// </summary>
		[C1Description(typeof(Strings), "C1ThemeController.ObjectThemeApplying", "Occurs when a theme is about to be applied to an object managed by the current theme controller.")]
		public event ObjectThemeEventHandler ObjectThemeApplying
		{
			add { _onObjectThemeApplying += value; }
			remove { _onObjectThemeApplying -= value; }
		}

		#endregion // ObjectThemeApplying event

		#region ObjectThemeApplied event

		/// <summary>
		/// Occurs after a theme has been applied to an object managed by the current theme controller.
		/// </summary>
		[C1Description(typeof(Strings), "C1ThemeController.ObjectThemeApplied", "Occurs after a theme has been applied to an object managed by the current theme controller.")]
		public event ObjectThemeEventHandler ObjectThemeApplied
		{
			add { _onObjectThemeApplied += value; }
			remove { _onObjectThemeApplied -= value; }
		}

		#endregion // ObjectThemeApplied event

		#endregion // Theme Events

		#region _Themes
		
		/// <summary>
		/// Catalog entry keyed by ThemeName. Subclasses differ in where the C1Theme comes from and
		/// whether it can be unloaded.
		/// </summary>
		internal abstract class _ThemeBundle
		{
			public string ThemeName;
			public bool IsBuiltIn;

			public abstract bool IsLoaded { get; }
			public abstract C1Theme Theme { get; }

			protected _ThemeBundle() { }

			public abstract void _TryUnload();
		}

		internal class _ThemeSet : _ThemeBundle
		{
			private C1Theme _theme;
			public Assembly Assembly;
			public string Name;

			/// <summary>
			/// Reads only the theme name from the manifest resource. If the resource stream is
			/// missing, ThemeName stays null.
			/// </summary>
			public _ThemeSet(Assembly a, string name)
			{
				this.Assembly = a;
				this.Name = name;

				Stream stream = this.Assembly.GetManifestResourceStream(this.Name);
				if (stream != null)
				{
					try
					{
						this.ThemeName = C1Theme.GetThemeName(stream, _GetFormat());
					}
					finally
					{
						stream.Dispose();
					}
				}
			}

			private C1ThemeFormat _GetFormat()
			{
				return Utils.Utils.GetThemeFormat(Name);
			}

			public override bool IsLoaded { get { return _theme != null; } }

			/// <summary>
			/// Loads from the resource on first access and caches the result until _TryUnload. Each
			/// reload creates a new C1Theme object, so a reference taken before an unload no longer
			/// matches after it.
			/// </summary>
			public override C1Theme Theme
			{
				get
				{
					if (_theme == null)
					{
						Stream stream = this.Assembly.GetManifestResourceStream(this.Name);
						if (stream != null)
						{
							try
							{
								C1Theme theme = new C1Theme();
								theme.Load(stream, _GetFormat());

								_theme = theme;
							}
							finally
							{
								stream.Dispose();
							}
						}
					}

					return _theme;
				}
			}

			public override void _TryUnload()
			{
				_theme = null;
			}
		}

		/// <summary>
		/// Wraps a theme already loaded from a stream or file. It always counts as loaded and
		/// ignores unloading, so it stays in memory until unregistered.
		/// </summary>
		internal class _ExternalTheme : _ThemeBundle
		{
			private C1Theme _theme;

			public _ExternalTheme(C1Theme theme)
			{
				this._theme = theme;
				this.ThemeName = theme.Name;
			}

			public override bool IsLoaded { get { return true; } }

			public override C1Theme Theme { get { return _theme; } }

			public override void _TryUnload() { }
		}

		/// <summary>
		/// Keyed by theme name with the default string comparer, which is case-sensitive, so "Dark"
		/// and "dark" are separate entries.
		/// </summary>
		internal class _Themes : KeyedCollection<string, _ThemeBundle>
		{
			protected override string GetKeyForItem(_ThemeBundle item)
			{
				return item.ThemeName;
			}

			public bool TryGetValue(string themeName, out _ThemeBundle theme)
			{
				// The base collection creates its lookup dictionary only when the first keyed item
				// is added, so an empty catalog has none.
				if (Dictionary == null)
				{
					theme = null;
					return false;
				}

				return Dictionary.TryGetValue(themeName, out theme);
			}
		}

		#endregion // _Themes

		#region Theme management and information

		/// <summary>
		/// Depth-first walk that applies the theme directly, with no controller tags. A predicate
		/// returning false skips that control and its whole subtree; a non-themeable control is not
		/// themed, but its children are still visited. A null theme applies nothing.
		/// </summary>
		public static void ApplyThemeToControlTree(Control root, C1Theme theme, Predicate<Control> applyThemeToSubTree = null)
		{
			if (theme == null)
			{
				return;
			}

			// Declared before it is assigned so the lambda can call itself recursively.
			Action<Control> apply = null;
			apply = (c) =>
			{
				if (c == null || applyThemeToSubTree != null && !applyThemeToSubTree(c))
				{
					return;
				}

				if (C1ThemeController.IsObjectThemeable(c))
				{
					C1ThemeController.ApplyThemeToObject(c, theme);
				}

				foreach (Control child in c.Controls)
				{
					apply(child);
				}
			}; // apply

			apply(root);
		}

		/// <summary>
		/// Registers a theme, returns its name.
		/// </summary>
		/// <param name="stream">The input stream to load the theme from.</param>
		/// <param name="format">The format of the input theme (C1Theme or OldTheme).</param>
		/// <returns>Returns the name of the registered theme. Throws an exception if loading is failed.</returns>
		public static string RegisterTheme(Stream stream, C1ThemeFormat format)
		{
			// Loads the theme fully first, so a bad stream throws before the catalog is touched.
			// An empty name or an already registered name also throws.
			C1Theme theme = new C1Theme();
			theme.Load(stream, format);

			if (string.IsNullOrEmpty(theme.Name))
			{
				throw new Exception(Strings.C1ThemeController.ThemeNameIsEmpty);
			}

			lock (_lockThemes)
			{
				if (_themes.Contains(theme.Name))
				{
					throw new Exception(string.Format(Strings.C1ThemeController.ThemeAlreadyRegistered, theme.Name));
				}

				_ExternalTheme et = new _ExternalTheme(theme);
				_themes.Add(et);
			}

			return theme.Name;
		}

		/// <summary>
		/// Registers a theme, returns its name.
		/// </summary>
		/// <param name="stream">The input stream to load the theme from.</param>
		/// <returns>Returns the name of the registered theme. Throws an exception if loading is failed.</returns>
		public static string RegisterTheme(Stream stream)
		{
			// This overload always reads the stream as C1ThemeFormat.Xml.
			return RegisterTheme(stream, C1ThemeFormat.Xml);
		}

		/// <summary>
		/// Registers a theme, returns its name.
		/// </summary>
		/// <param name="fileName">The file name of the theme to load.</param>
		/// <returns>Returns the name of the registered theme. Throws an exception if loading is failed.</returns>
		public static string RegisterTheme(string fileName)
		{
			// The file is opened read-only with read sharing and closed after loading; the format
			// is chosen from the file name.
			using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				return RegisterTheme(stream, Utils.Utils.GetThemeFormat(fileName));
			}
		}

		/// <summary>
		/// Registers themes embedded in the specified Assembly.
		/// </summary>
		/// <param name="assembly">The Assembly to search themes in.</param>
		/// <returns>Returns the array of registered theme names.</returns>
		public static string[] RegisterThemes(Assembly assembly)
		{
			// Duplicate names are skipped and load errors swallowed, so the returned array lists
			// only the names this call added.
			lock (_lockThemes)
			{
				List<string> names = new List<string>();

				foreach (string name in Utils.Utils.GetResourceNames(assembly, @".+\.(?i)c1themez?$"))
				{
					try
					{
						// Calling IsThemeRegistered re-enters _lockThemes, which works because
						// Monitor locks are reentrant on the same thread.
						_ThemeSet ambt = new _ThemeSet(assembly, name);

						// don't allow same theme names
						if (!IsThemeRegistered(ambt.ThemeName))
						{
							_themes.Add(ambt);
							names.Add(ambt.ThemeName);
						}
					}
					catch
					{
					}
				}

				return names.ToArray();
			}
		}

		/// <summary>
		/// Unregisters an existing theme.
		/// </summary>
		/// <param name="themeName">The name of the theme to unregister.</param>
		public static void UnregisterTheme(string themeName)
		{
			// An unknown name is a no-op. A loaded theme still used by the application or by any
			// controller, including its tags, blocks removal with ThemeIsUsed; only loaded themes
			// are checked for use.
			lock (_lockThemes)
			{
				if (!_themes.TryGetValue(themeName, out _ThemeBundle theme))
				{
					return;
				}

				if (theme.IsLoaded)
				{
					if (theme.Theme == _ApplicationThemeInstance)
					{
						throw new Exception(string.Format(Strings.C1ThemeController.ThemeIsUsed, themeName));
					}

					lock (_lockObjs)
					{
						foreach (C1ThemeController themeController in _controllers)
						{
							if (themeController._IsInnerThemeUsed(theme.Theme))
							{
								throw new Exception(string.Format(Strings.C1ThemeController.ThemeIsUsed, themeName));
							}
						}
					}

					theme._TryUnload();
				}

				_themes.Remove(themeName);
			}
		}

		/// <summary>
		/// Returns true if the specified theme is registered.
		/// </summary>
		/// <param name="themeName">The name of the theme to check.</param>
		/// <returns>Returns true if the specified theme is registered.</returns>
		public static bool IsThemeRegistered(string themeName)
		{
			lock (_lockThemes)
			{
				return _themes.Contains(themeName);
			}
		}

		/// <summary>
		/// Gets the array of theme names registered at this moment.
		/// </summary>
		public static string[] GetThemes()
		{
			lock (_lockThemes)
			{
				// Returns a sorted copy, so callers can enumerate it without holding the catalog
				// lock.
				List<string> names = new List<string>(_themes.Count);

				for(int i = 0; i < _themes.Count; i++)
				{
					names.Add(_themes[i].ThemeName);
				}

				names.Sort();

				return names.ToArray();
			}
		}

		/// <summary>
		/// Gets the theme with the specified name.
		/// </summary>
		/// <param name="themeName">The name of the theme to check.</param>
		/// <param name="throwException">if true, throws the exception if the theme is not found.</param>
		/// <returns>Returns the theme with the specified name.</returns>
		public static C1Theme GetThemeByName(string themeName, bool throwException)
		{
			lock (_lockThemes)
			{
				// Accessing theme.Theme loads a resource-backed theme on demand under the catalog
				// lock; it returns null if the resource stream is missing.
				if (_themes.TryGetValue(themeName, out var theme))
				{
					return theme.Theme;
				}
			}

			if(throwException)
			{
				throw new Exception(string.Format(Strings.C1ThemeController.ThemeNotFound, themeName));
			}

			return null;
		}

		#region _lockRoot

		// protects _controllers
		private static object _lockObjs = new object();
		// protects _themes
		private static object _lockThemes = new object();

		#endregion // _lockRoot

		#region _controllers

		private static List<C1ThemeController> _controllers;

		#endregion // _controllers

		#region _themes

		private static _Themes _themes;

		#endregion // _themes

		private static C1Theme _ApplicationThemeInstance;
		private static string _applicationThemeName;

		/// <summary>
		/// Determines whether the specified object can be themed.
		/// </summary>
		/// <param name="obj">The object to check.</param>
		/// <returns>Returns true if the specified object can be themed.</returns>
		public static bool IsObjectThemeable(object obj)
		{
			// A ThemeChanged(object) method alone is enough, whatever the object's type. Otherwise
			// a static handler must exist for the type or for a non-abstract base type below
			// Control.
			if (obj == null)
			{
				return false;
			}

			if (_GetThemeChangedMethod(obj) != null)
			{
				return true;
			}

			return _GetStaticThemeHandler(obj) != null;
		}

		/// <summary>
		/// Applies the specified theme to the specified object, returns false if the theme can not be applied to that object.
		/// Should be called only, if the specified themed object is not currently managed with any C1ThemeController.
		/// </summary>
		/// <param name="obj">The object to apply theme to.</param>
		/// <param name="theme">The theme that should be applied.</param>
		/// <returns>Returns false, if the theme can not be applied to that object.</returns>
		public static bool ApplyThemeToObject(object obj, C1Theme theme)
		{
			// Returns false for a null object, for an object with neither theming path, and for a
			// ThemeChanged object whose declared versions are rejected. Only the version
			// rejections show a warning.
			if(obj == null)
			{
				return false;
			}

			MethodInfo mi = _GetThemeChangedMethod(obj);
			_ObjectThemeHandler handler;

			if (mi != null)
			{
				C1ThemeVersion min;
				C1ThemeVersion current;

				// Versions come from the assembly of the type that declares ThemeChanged, which
				// can differ from the object's own type's assembly when the method is inherited.
				_GetControlThemeVersions(mi.DeclaringType, out min, out current);

				// Rejects the object when its minimum required format is newer than
				// C1Theme.LastV2DevVersion's format.
				if (min.FormatVersion > C1Theme.LastV2DevVersion.FormatVersion)
				{
					WarningForm.ShowWarning(string.Format(Strings.C1ThemeController.NewerC1ThemesVersionRequired, obj.GetType().Name, "2.0", current.AssemblyVersion), c_VersionWarningKey + obj.GetType().Name);

					return false;
				}

				// Compares only major and minor parts. For example, if the last supported format
				// were 2.3, a control reporting current 2.1 would be rejected, while 2.3 or 2.4
				// would pass.
				if (current.FormatVersion.Major < C1Theme.LastV2DevVersion.FormatVersion.Major ||
					current.FormatVersion.Major == C1Theme.LastV2DevVersion.FormatVersion.Major && current.FormatVersion.Minor < C1Theme.LastV2DevVersion.FormatVersion.Minor)
				{
					WarningForm.ShowWarning(string.Format(Strings.C1ThemeController.OldestC1ThemesVersionRequired, obj.GetType().Name, "2.0",
						obj.GetType().Assembly.GetName().Name, current.AssemblyVersion), c_VersionWarningKey + obj.GetType().Name); 

					return false;
				}

				// The theme is passed as it is, including null, so such objects also learn when
				// their theme is removed.
				mi.Invoke(obj, new object[] { theme });

				return true;
			}

			handler = _GetStaticThemeHandler(obj);
			if (handler == null)
			{
				return false;
			}

			handler.ApplyTheme(obj, theme);

			return true;
		}

		#endregion // Theme management and information
		#endregion // Instance members

		#region ISupportInitialize Members

		/// <summary>
		/// Designer-generated code brackets property assignments with BeginInit/EndInit; between
		/// the two calls, names are recorded but nothing is applied.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			_InitializingStarted();
		}

		void ISupportInitialize.EndInit()
		{
			_InitializingDone();
		}

		#endregion

		#region nested classes

		/// <summary>
		/// Holds the object through a WeakReference, so the controller does not keep forms or
		/// controls alive; Control returns null once the target is collected. SetControl is called
		/// right after each tag is created, since _wr is null until then.
		/// </summary>
		private class _ThemeTag
		{
			private WeakReference _wr;
			public string ThemeName;
			/// <summary>
			/// Theme object last resolved for ThemeName, compared by reference to decide whether to
			/// reapply.
			/// </summary>
			public C1Theme CurrentTheme;

			public object Control
			{ 
				get { return _wr.IsAlive ? _wr.Target : null; }
			}

			public void SetControl(object value)
			{
				_wr = new WeakReference(value);
			}
		}

		#endregion // nested classes
	}

	#endregion // C1ThemeController
}
