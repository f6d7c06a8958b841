/*
 * Keeps a process-wide registry of named themes and maps WinForms controls to those themes, so
 * forms can be restyled as a whole or per control. The static constructor builds the
 * type-to-themer table, loads theme resources from this assembly and from the entry assembly, and
 * may set the application theme from the executable's app settings. Each controller instance
 * records its objects as weak references, each with a theme name and a resolved theme object.
 * Changing the controller's Theme, an object's theme or the static ApplicationTheme re-resolves
 * these names and pushes the result to the objects. Applying a theme calls the object's own
 * ThemeChanged(object) method when it has one; otherwise a built-in themer is found by walking the
 * object's base types. After most changes, loaded resource themes that nothing references are
 * released, and they are reloaded lazily on next use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using C1.Win.C1Themes.Utils;
using C1.Win.Localization;

namespace C1.Win.C1Themes {
	/// <summary>
	///  C1ThemeController component allows you to set themes for controls.
	/// </summary>
	[LicenseProvider]
	[C1.Win.Localization.C1Description(typeof(Strings), "C1ThemeController", "Loads and manages C1 visual themes, applies them to forms and controls.")]
	[Designer("C1.Win.C1Themes.Design.C1ThemeControllerDesigner, C1.Win.C1Themes.4.Design, Version=4.0.20173.286")]
	[ToolboxBitmap(typeof(C1ThemeController), "C1ThemeController.png")]
	[ProvideProperty("Theme", typeof(object))]
	public class C1ThemeController : Component, IExtenderProvider, ISupportInitialize {
		/// <summary>
		/// Bookkeeping entry for one managed object: the object, the theme name it was given, and
		/// the theme object last resolved for it. ThemeObject can be null when the name is
		/// "(default)" and there is no application theme, or when the name could not be resolved
		/// during initialization.
		/// </summary>
		private class CVersion {
			private WeakReference mTarget; // controlled object
			private string mTheme;
			private C1Theme mThemeObject;
			/// <summary>
			/// Yields null once the object has been collected, so callers treat null as a dead
			/// entry and skip it.
			/// </summary>
			public object Target
			{
				get
				{
					if (this.mTarget.IsAlive)
						return this.mTarget.Target;
					return null;
				}
				
				set
				{
					// Held weakly so this entry does not keep the control alive; passing false
					// makes it a short weak reference, which stops tracking as soon as the object
					// is collected.
					this.mTarget = new WeakReference(value, false);
				}
				
			}
			public string Theme
			{
				get
				{
					return this.mTheme;
				}
				
				set
				{
					this.mTheme = value;
				}
				
			}
			public C1Theme ThemeObject
			{
				get
				{
					return this.mThemeObject;
				}
				
				set
				{
					this.mThemeObject = value;
				}
				
			}
		}

		/// <summary>
		/// Sets theme values on one family of standard controls. Implementations cast the object
		/// and return silently when the cast fails or the theme is null, so a null theme leaves the
		/// control unchanged.
		/// </summary>
		private abstract class CObjectThemer { 
			public abstract void ApplyTheme(object control, C1Theme theme);
		}

		// Containers
		private class CContainersObjectThemer : CObjectThemer {
			/// <summary>
			/// Single shared instance; the themer holds no per-control state, so one object serves
			/// every container type registered for it.
			/// </summary>
			public static readonly CContainersObjectThemer Themer = new CContainersObjectThemer();
			/// <summary>
			/// Keys are backslash-separated paths into the theme. Each setter below falls back to
			/// the given default when the theme lacks the key, so switching to a theme without that
			/// key resets the property rather than keeping the previous theme's value.
			/// </summary>
			private const string BackColorKey = "WinForms\\Containers\\BackColor";
			private const string ForeColorKey = "WinForms\\Containers\\ForeColor";
			private const string FontKey = "WinForms\\Containers\\Font";
			private const string BackgroundImageKey = "WinForms\\Containers\\BackgroundImage";
			private const string BackgroundImageLayoutKey = "WinForms\\Containers\\BackgroundImageLayout";

			/// <summary>
			/// Each property sits in its own try/catch, so a failure reading one value or assigning
			/// it does not stop the remaining properties from being applied.
			/// </summary>
			public override void ApplyTheme(object control, C1Theme theme) {
				if (theme == null) return;
				Control ctrl = control as Control;
				if (ctrl == null) return;

				try { ctrl.BackColor = theme.GetColor(BackColorKey, SystemColors.Control); }
				catch { }
				try { ctrl.ForeColor = theme.GetColor(ForeColorKey, SystemColors.ControlText); }
				catch { }
				// Font is only touched when the theme defines it; otherwise the control keeps its
				// inherited or designer-set font.
				try { 
					if (theme.HasValue(FontKey)) ctrl.Font = (Font)theme.GetFont(FontKey); }
				catch { }
				try { ctrl.BackgroundImage = theme.GetImage(BackgroundImageKey, null); }
				catch { }
				// A missing layout value falls back to Tile.
				try { ctrl.BackgroundImageLayout = theme.GetEnum<ImageLayout>(BackgroundImageLayoutKey, ImageLayout.Tile); }
				catch { }
			}
		} 

		// Text editors
		private class CEditorsObjectThemer : CObjectThemer {
			public static readonly CEditorsObjectThemer Themer = new CEditorsObjectThemer();
			private const string BackColorKey = "WinForms\\Editors\\BackColor";
			private const string ForeColorKey = "WinForms\\Editors\\ForeColor";
			private const string FontKey = "WinForms\\Editors\\Font";

			/// <summary>
			/// Unlike containers, editors fall back to the window colours rather than the control
			/// colours when the theme has no value.
			/// </summary>
			public override void ApplyTheme(object control, C1Theme theme) {
				if (theme == null) return;
				Control ctrl = control as Control;
				if (ctrl == null) return;

				// The background colour goes through Utils.EmptyIfTransparent before assignment,
				// the same treatment given to the list, tree, splitter and property grid
				// backgrounds below.
				try { ctrl.BackColor = Utils.Utils.EmptyIfTransparent(theme.GetColor(BackColorKey, SystemColors.Window)); }
				catch { }
				try { ctrl.ForeColor = theme.GetColor(ForeColorKey, SystemColors.WindowText); }
				catch { }
				try {
					if (theme.HasValue(FontKey)) ctrl.Font = (Font)theme.GetFont(FontKey); 
				}
				catch { }
			}
		}

		// buttons
		private abstract class CButtonsObjectThemer : CObjectThemer {
			/// <summary>
			/// Key tails shared by the three button themers, each appended to the subclass's
			/// Prefix: for example, the CheckBox prefix plus "FlatAppearance\BorderSize" reads
			/// WinForms\Buttons\CheckBox\FlatAppearance\BorderSize.
			/// </summary>
			private const string UseVisualStyleBackColorKey = "UseVisualStyleBackColor";
			private const string BackColorKey = "BackColor";
			private const string ForeColorKey = "ForeColor";
			private const string FontKey = "Font";
			private const string BackgroundImageKey = "BackgroundImage";
			private const string BackgroundImageLayoutKey = "BackgroundImageLayout";
			private const string BorderColorKey = "FlatAppearance\\BorderColor";
			private const string BorderSizeKey = "FlatAppearance\\BorderSize";
			private const string CheckedBackColorKey = "FlatAppearance\\CheckedBackColor";
			private const string MouseDownBackColorKey = "FlatAppearance\\MouseDownBackColor";
			private const string MouseOverBackColorKey = "FlatAppearance\\MouseOverBackColor";

			/// <summary>
			/// Subclasses only supply a key path ending in a backslash; all property work happens
			/// in ApplyTheme here.
			/// </summary>
			protected abstract string Prefix { get; }
			public override void ApplyTheme(object control, C1Theme theme) {
				if (theme == null) return;
				ButtonBase ctrl = control as ButtonBase;
				if (ctrl == null) return;

				string keyPrefix = Prefix;

				// System style hands drawing to the operating system, which ignores most of the
				// colours, images and flat-appearance values set below, so it is switched to
				// Standard. Other styles are left as they are.
				if (ctrl.FlatStyle == FlatStyle.System)
					ctrl.FlatStyle = FlatStyle.Standard;

				try { ctrl.BackColor = theme.GetColor(keyPrefix + BackColorKey, SystemColors.Control); }
				catch { }
				// Set after BackColor, so whatever the BackColor setter does to this flag, the
				// theme's value (true when absent) is what remains.
				try { ctrl.UseVisualStyleBackColor = theme.GetBool(keyPrefix + UseVisualStyleBackColorKey, true); }
				catch { }
				try { ctrl.ForeColor = theme.GetColor(keyPrefix + ForeColorKey, SystemColors.ControlText); }
				catch { }
				try {
					if (theme.HasValue(keyPrefix + FontKey)) ctrl.Font = (Font)theme.GetFont(keyPrefix + FontKey); 
				}
				catch { }
				try { ctrl.BackgroundImage = theme.GetImage(keyPrefix + BackgroundImageKey, null); }
				catch { }
				try { ctrl.BackgroundImageLayout = theme.GetEnum<ImageLayout>(keyPrefix + BackgroundImageLayoutKey, ImageLayout.Tile); }
				catch { }
				// Flat appearance
				try { ctrl.FlatAppearance.BorderColor = theme.GetColor(keyPrefix + BorderColorKey, Color.Empty); }
				catch { }
				// Border size falls back to 1, and the flat colours on the neighbouring lines fall
				// back to Color.Empty, which clears any colour a previous theme set.
				try { ctrl.FlatAppearance.BorderSize = theme.GetInt(keyPrefix + BorderSizeKey, 1); }
				catch { }
				try { ctrl.FlatAppearance.CheckedBackColor = theme.GetColor(keyPrefix + CheckedBackColorKey, Color.Empty); }
				catch { }
				try { ctrl.FlatAppearance.MouseDownBackColor = theme.GetColor(keyPrefix + MouseDownBackColorKey, Color.Empty); }
				catch { }
				try { ctrl.FlatAppearance.MouseOverBackColor = theme.GetColor(keyPrefix + MouseOverBackColorKey, Color.Empty); }
				catch { }
			}
		}
		
		// Buttons
		private class CSimpleButtonObjectThemer : CButtonsObjectThemer {
			/// <summary>
			/// Button, RadioButton and CheckBox themers differ only in the key prefix they return.
			/// </summary>
			public static readonly CSimpleButtonObjectThemer Themer = new CSimpleButtonObjectThemer();
			protected override string Prefix {
				get {
					return "WinForms\\Buttons\\Button\\";
				}
			}
		}
		// RadioButton
		private class CRadioButtonObjectThemer : CButtonsObjectThemer {
			public static readonly CRadioButtonObjectThemer Themer = new CRadioButtonObjectThemer();
			protected override string Prefix {
				get {
					return "WinForms\\Buttons\\RadioButton\\";
				}
			}
		}
		// CheckBox
		private class CCheckBoxObjectThemer : CButtonsObjectThemer {
			public static readonly CCheckBoxObjectThemer Themer = new CCheckBoxObjectThemer();
			protected override string Prefix {
				get {
					return "WinForms\\Buttons\\CheckBox\\";
				}
			}

		}

		// Label
		private class CLabelObjectThemer : CObjectThemer {
			public static readonly CLabelObjectThemer Themer = new CLabelObjectThemer();
			private const string BackColorKey = "WinForms\\Labels\\BackColor";
			private const string ForeColorKey = "WinForms\\Labels\\ForeColor";
			private const string FontKey = "WinForms\\Labels\\Font";

			public override void ApplyTheme(object control, C1Theme theme) {
				if (theme == null) return;
				Label ctrl = control as Label;
				if (ctrl == null) return;

				// Both colours fall back to Color.Empty, which in WinForms makes the label take
				// its colours from its parent again instead of keeping the last theme's colours.
				try { ctrl.BackColor = theme.GetColor(BackColorKey, Color.Empty); }
				catch { }
				try { ctrl.ForeColor = theme.GetColor(ForeColorKey, Color.Empty); }
				catch { }
				try {
					if (theme.HasValue(FontKey)) ctrl.Font = (Font)theme.GetFont(FontKey);
				}
				catch { }
			}
		}

		// LinkLabel
		private class CLinkLabelObjectThemer : CLabelObjectThemer {
			/// <summary>
			/// The new modifier hides the inherited Label Themer field, so the LinkLabel
			/// registration gets an instance of this subclass.
			/// </summary>
			public new static readonly CLinkLabelObjectThemer Themer = new CLinkLabelObjectThemer();
			private const string ActiveLinkColorKey = "WinForms\\Labels\\LinkLabel\\ActiveLinkColor";
			private const string DisabledLinkColorKey = "WinForms\\Labels\\LinkLabel\\DisabledLinkColor";
			private const string LinkColorKey = "WinForms\\Labels\\LinkLabel\\LinkColor";
			private const string VisitedLinkColorKey = "WinForms\\Labels\\LinkLabel\\VisitedLinkColor";

			public override void ApplyTheme(object control, C1Theme theme) {
				// Applies the Label keys first, which works because LinkLabel derives from Label;
				// the link colours are then layered on top.
				base.ApplyTheme(control, theme);
				if (theme == null) return;
				LinkLabel ctrl = control as LinkLabel;
				if (ctrl == null) return;

				try { ctrl.ActiveLinkColor = theme.GetColor(ActiveLinkColorKey, Color.Red); }
				catch { }
				// Some link colour fallbacks are fixed RGB values rather than system colours, so
				// they do not follow the system palette.
				try { ctrl.DisabledLinkColor = theme.GetColor(DisabledLinkColorKey, Color.FromArgb(133, 133, 133)); }
				catch { }
				try { ctrl.LinkColor = theme.GetColor(LinkColorKey, Color.Blue); }
				catch { }
				try { ctrl.VisitedLinkColor = theme.GetColor(VisitedLinkColorKey, Color.FromArgb(128, 0, 128)); }
				catch { }
			}
		}

		// ListView
		private class CListViewObjectThemer : CObjectThemer {
		  public static readonly CListViewObjectThemer Themer = new CListViewObjectThemer();
			private const string BackColorKey = "WinForms\\ListView\\BackColor";
			private const string ForeColorKey = "WinForms\\ListView\\ForeColor";
			private const string FontKey = "WinForms\\ListView\\Font";
			private const string BackgroundImageKey = "WinForms\\ListView\\BackgroundImage";
			private const string BackgroundImageTiledKey = "WinForms\\ListView\\BackgroundImageTiled";

			public override void ApplyTheme(object control, C1Theme theme) {
				if (theme == null) return;
				ListView ctrl = control as ListView;
				if (ctrl == null) return;

				try { ctrl.BackColor = Utils.Utils.EmptyIfTransparent(theme.GetColor(BackColorKey, SystemColors.Window)); }
				catch { }
				try { ctrl.ForeColor = theme.GetColor(ForeColorKey, SystemColors.WindowText); }
				catch { }
				try {
					if (theme.HasValue(FontKey)) ctrl.Font = (Font)theme.GetFont(FontKey); 
				}
				catch { }
				try { ctrl.BackgroundImage = theme.GetImage(BackgroundImageKey, null); }
				catch { }
				// ListView has no layout enum, only a tiled flag, which falls back to not tiled.
				try { ctrl.BackgroundImageTiled = theme.GetBool(BackgroundImageTiledKey, false); }
				catch { }
			}
		}
		
		// TreeView
		private class CTreeViewObjectThemer : CObjectThemer {
			public static readonly CTreeViewObjectThemer Themer = new CTreeViewObjectThemer();
			private const string BackColorKey = "WinForms\\TreeView\\BackColor";
			private const string ForeColorKey = "WinForms\\TreeView\\ForeColor";
			private const string FontKey = "WinForms\\TreeView\\Font";
			private const string LineColorKey = "WinForms\\TreeView\\LineColor";
	
			public override void ApplyTheme(object control, C1Theme theme) {
				if (theme == null) return;
				TreeView ctrl = control as TreeView;
				if (ctrl == null) return;

				try { ctrl.BackColor = Utils.Utils.EmptyIfTransparent(theme.GetColor(BackColorKey, SystemColors.Window)); }
				catch { }
				try { ctrl.ForeColor = theme.GetColor(ForeColorKey, SystemColors.WindowText); }
				catch { }
				try {
					if (theme.HasValue(FontKey)) ctrl.Font = (Font)theme.GetFont(FontKey); 
				}
				catch { }
				// The line colour falls back to black when the theme has no value.
				try { ctrl.LineColor = theme.GetColor(LineColorKey, Color.Black); }
				catch { }
			}
		}

		// TrackBar
		private class CTrackBarObjectThemer : CObjectThemer {
			/// <summary>
			/// Only the background colour is themed; its key lives in the shared Misc section, next
			/// to the splitter's key.
			/// </summary>
			public static readonly CTrackBarObjectThemer Themer = new CTrackBarObjectThemer();
			private const string BackColorKey = "WinForms\\Misc\\TrackBarBackColor";
			public override void ApplyTheme(object control, C1Theme theme) {
				if (theme == null) return;
				TrackBar ctrl = control as TrackBar;
				if (ctrl == null) return;

				try { ctrl.BackColor = theme.GetColor(BackColorKey, SystemColors.Control); }
				catch { }
			}
		}

		// Splitter
		private class CSplitterObjectThemer : CObjectThemer {
			public static readonly CSplitterObjectThemer Themer = new CSplitterObjectThemer();
			private const string BackColorKey = "WinForms\\Misc\\SplitterBackColor";
			public override void ApplyTheme(object control, C1Theme theme) {
				if (theme == null) return;
				Splitter ctrl = control as Splitter;
				if (ctrl == null) return;

				try { ctrl.BackColor = Utils.Utils.EmptyIfTransparent(theme.GetColor(BackColorKey, SystemColors.Control)); }
				catch { }
			}
		}

		// PropertyGrid
		private class CPropertyGridObjectThemer : CObjectThemer {
			public static readonly CPropertyGridObjectThemer Themer = new CPropertyGridObjectThemer();
			private const string BackColorKey = "WinForms\\PropertyGrid\\BackColor";
			private const string CategoryForeColorKey = "WinForms\\PropertyGrid\\CategoryForeColor";
			private const string LineColorKey = "WinForms\\PropertyGrid\\LineColor";
			private const string ViewBackColorKey = "WinForms\\PropertyGrid\\View\\BackColor";
			private const string ViewForeColorKey = "WinForms\\PropertyGrid\\View\\ForeColor";
			private const string CommandsBackColorKey = "WinForms\\PropertyGrid\\Commands\\BackColor";
			private const string CommandsForeColorKey = "WinForms\\PropertyGrid\\Commands\\ForeColor";
			private const string CommandsActiveLinkColorKey = "WinForms\\PropertyGrid\\Commands\\ActiveLinkColor";
			private const string CommandsDisabledLinkColorKey = "WinForms\\PropertyGrid\\Commands\\DisabledLinkColor";
			private const string CommandsLinkColorKey = "WinForms\\PropertyGrid\\Commands\\LinkColor";
			private const string HelpBackColorKey = "WinForms\\PropertyGrid\\Help\\BackColor";
			private const string HelpForeColorKey = "WinForms\\PropertyGrid\\Help\\ForeColor";

			public override void ApplyTheme(object control, C1Theme theme) {
				if (theme == null) return;
				PropertyGrid ctrl = control as PropertyGrid;
				if (ctrl == null) return;

				// The grid's own background falls back to Color.Empty, while the view and help
				// areas fall back to system colours.
				try { ctrl.BackColor = Utils.Utils.EmptyIfTransparent(theme.GetColor(BackColorKey, Color.Empty)); }
				catch { }
				try { ctrl.CategoryForeColor = theme.GetColor(CategoryForeColorKey, SystemColors.ControlText); }
				catch { }
				try { ctrl.CommandsActiveLinkColor = theme.GetColor(CommandsActiveLinkColorKey, Color.Red); }
				catch { }
				try { ctrl.CommandsBackColor = Utils.Utils.EmptyIfTransparent(theme.GetColor(CommandsBackColorKey, Color.Empty)); }
				catch { }
				try { ctrl.CommandsDisabledLinkColor = theme.GetColor(CommandsDisabledLinkColorKey, Color.FromArgb(133, 133, 133)); }
				catch { }
				// The commands-area fallbacks are fixed RGB colours rather than system colours.
				try { ctrl.CommandsForeColor = theme.GetColor(CommandsForeColorKey, Color.FromArgb(30, 57, 91)); }
				catch { }
				try { ctrl.CommandsLinkColor = theme.GetColor(CommandsLinkColorKey, Color.FromArgb(0, 0, 255)); }
				catch { }
				try { ctrl.HelpBackColor = Utils.Utils.EmptyIfTransparent(theme.GetColor(HelpBackColorKey, SystemColors.Control)); }
				catch { }
				try { ctrl.HelpForeColor = theme.GetColor(HelpForeColorKey, SystemColors.ControlText); }
				catch { }
				try { ctrl.LineColor = theme.GetColor(LineColorKey, SystemColors.InactiveBorder); }
				catch { }
				try { ctrl.ViewBackColor = Utils.Utils.EmptyIfTransparent(theme.GetColor(ViewBackColorKey, SystemColors.Window)); }
				catch { }
				try { ctrl.ViewForeColor = theme.GetColor(ViewForeColorKey, SystemColors.WindowText); }
				catch { }
			}
		}

		// ToolStrip
		private class CToolStripObjectThemer : CObjectThemer {
		  public static readonly CToolStripObjectThemer Themer = new CToolStripObjectThemer();
			private const string BackColorKey = "WinForms\\ToolStrip\\BackColor";
			private const string BackgroundImageKey = "WinForms\\ToolStrip\\BackgroundImage";
			private const string BackgroundImageLayoutKey = "WinForms\\ToolStrip\\BackgroundImageLayout";

			public override void ApplyTheme(object control, C1Theme theme) {
				if (theme == null) return;
				ToolStrip ctrl = control as ToolStrip;
				if (ctrl == null) return;

				// When the theme has no ToolStrip back colour, the property is reset to
				// Color.Empty instead of taking the SystemColors.Control fallback.
				try { if (theme.HasValue(BackColorKey)) ctrl.BackColor = theme.GetColor(BackColorKey, SystemColors.Control); else ctrl.BackColor = Color.Empty; }
				catch { }
				try { ctrl.BackgroundImage = theme.GetImage(BackgroundImageKey, null); }
				catch { }
				try { ctrl.BackgroundImageLayout = theme.GetEnum<ImageLayout>(BackgroundImageLayoutKey, ImageLayout.Tile); }
				catch { }
			}
		}

		// StatusStrip
		private class CStatusStripObjectThemer : CObjectThemer {
			/// <summary>
			/// StatusStrip derives from ToolStrip and reads the same ToolStrip keys. Because
			/// StatusStrip is registered directly, the type walk finds this themer before it
			/// reaches the ToolStrip entry.
			/// </summary>
			public static readonly CStatusStripObjectThemer Themer = new CStatusStripObjectThemer();
			private const string BackColorKey = "WinForms\\ToolStrip\\BackColor";
			private const string BackgroundImageKey = "WinForms\\ToolStrip\\BackgroundImage";
			private const string BackgroundImageLayoutKey = "WinForms\\ToolStrip\\BackgroundImageLayout";

			public override void ApplyTheme(object control, C1Theme theme) {
				if (theme == null) return;
				StatusStrip ctrl = control as StatusStrip;
				if (ctrl == null) return;

				try { if (theme.HasValue(BackColorKey)) ctrl.BackColor = theme.GetColor(BackColorKey, SystemColors.Control); else ctrl.BackColor = Color.Empty; }
				catch { }
				try { ctrl.BackgroundImage = theme.GetImage(BackgroundImageKey, null); }
				catch { }
				try { ctrl.BackgroundImageLayout = theme.GetEnum<ImageLayout>(BackgroundImageLayoutKey, ImageLayout.Tile); }
				catch { }
			}
		}

		/// <summary>
		/// Identifiers passed to WarningForm.ShowWarning with each warning. The version key gets
		/// the control's type name appended, which gives each control type its own entry.
		/// </summary>
		internal const string ThemeCanNotBeUsedWarningKey = @"Software\VelteNor\C1Themes\ThemeCanNotBeUsedWarning";
		internal const string VersionWarningKey = @"Software\VelteNor\C1Themes\VersionWarning";
		/// <summary>
		/// Matches resource names ending in .c1theme or .c1themez, with the extension compared
		/// case-insensitively; for example, "Themes.Blue.C1Theme" matches.
		/// </summary>
		private const string ThemeFilenameRegex = ".+\\.(?i)c1themez?$";

		/// <summary>
		/// The name of the default theme.
		/// </summary>
		public const string DefaultThemeName = "(default)";
		/// <summary>
		/// The name meaning that no theme is applied.
		/// </summary>
		public const string NoTheme = "(none)";

		#region Static members
		/// <summary>
		/// Guards the static controllers list. It is taken inside themesLock in UnregisterTheme
		/// and, through IsThemeInUse, in KillAllDeadControllers.
		/// </summary>
		private static object controllersLock = new object(); // controllers lock
		private static object themesLock = new object(); // themes lock
		/// <summary>
		/// Every controller adds itself here in its constructor and leaves in Dispose;
		/// application-wide theme changes iterate this list.
		/// </summary>
		private static List<C1ThemeController> controllers; // list of instances of theme controllers
		/// <summary>
		/// Keyed by theme name; filled by the static constructor and the Register methods, and
		/// replaced wholesale by InitializeThemes.
		/// </summary>
		private static CTheme themes; // list of themes
		/// <summary>
		/// Null when the application theme is "(none)" or was never set. It is only assigned in
		/// ValidateApplicationTheme, together with the name on the next line.
		/// </summary>
		private static C1Theme applicationTheme; // application theme object
		private static string applicationThemeName; // application theme name
		/// <summary>
		/// Uses exact types as keys; GetObjectThemer walks base types to find a match. The table is
		/// filled only by the static constructor.
		/// </summary>
		private static Dictionary<Type, CObjectThemer> objectThemers = new Dictionary<Type, CObjectThemer>(); // dictionary of object types of themeable objects

		private static ApplicationThemeEventHandler applicationThemeChanging; // static event
		private static ApplicationThemeEventHandler applicationThemeChanged; // static event
		#endregion

		/// <summary>
		/// While true, failed name lookups return null instead of throwing, and themes are not
		/// pushed to objects; EndInit then resolves and applies everything at once.
		/// </summary>
		bool mInitializing; // true between BeginInit and EndInit
		/// <summary>
		/// Null either for "(none)", or for "(default)" before the setter has copied the
		/// application theme. ApplyThemes and SetObjectTheme treat a null value here as "use
		/// applicationTheme".
		/// </summary>
		C1Theme mThemeObject; // theme applied to this control
		string mTheme; // theme for all controlled objects
		// event handlers for theme changing/changed and object theme changing/changed
		ThemeEventHandler mThemeChanging;
		ThemeEventHandler mThemeChanged;
		ObjectThemeEventHandler mObjectThemeChanging;
		ObjectThemeEventHandler mObjectThemeChanged;
		ObjectThemeEventHandler mObjectThemeApplying;
		ObjectThemeEventHandler mObjectThemeApplied;
		/// <summary>
		/// Entries are matched by reference in IndexOf and kept in the order objects were first
		/// given a theme.
		/// </summary>
		List<CVersion> mObjects = new List<CVersion>(); // list of objects managed by this theme controller

		#region Constructors
		/// <summary>
		/// Runs once, before first use. The themer table must exist before any themeability check,
		/// and themes must be registered before the configured application theme name can be
		/// resolved.
		/// </summary>
		static C1ThemeController() {
			lock (controllersLock) {
				controllers = new List<C1ThemeController>();
			}

			#region Register object themers
			// containers
			objectThemers.Add(typeof(Panel), CContainersObjectThemer.Themer);
			objectThemers.Add(typeof(UserControl), CContainersObjectThemer.Themer);
			objectThemers.Add(typeof(SplitContainer), CContainersObjectThemer.Themer);
			objectThemers.Add(typeof(Form), CContainersObjectThemer.Themer);
			objectThemers.Add(typeof(GroupBox), CContainersObjectThemer.Themer);

			// editors
			objectThemers.Add(typeof(TextBox), CEditorsObjectThemer.Themer);
			objectThemers.Add(typeof(ComboBox), CEditorsObjectThemer.Themer);
			objectThemers.Add(typeof(ListBox), CEditorsObjectThemer.Themer);
			objectThemers.Add(typeof(CheckedListBox), CEditorsObjectThemer.Themer);
			objectThemers.Add(typeof(NumericUpDown), CEditorsObjectThemer.Themer);
			objectThemers.Add(typeof(DomainUpDown), CEditorsObjectThemer.Themer);
			objectThemers.Add(typeof(MaskedTextBox), CEditorsObjectThemer.Themer);

			// buttons
			objectThemers.Add(typeof(Button), CSimpleButtonObjectThemer.Themer);
			objectThemers.Add(typeof(CheckBox), CCheckBoxObjectThemer.Themer);
			objectThemers.Add(typeof(RadioButton), CRadioButtonObjectThemer.Themer);

			// labels
			objectThemers.Add(typeof(Label), CLabelObjectThemer.Themer);
			objectThemers.Add(typeof(LinkLabel), CLinkLabelObjectThemer.Themer);

			// list view
			objectThemers.Add(typeof(ListView), CListViewObjectThemer.Themer);

			// tree view
			objectThemers.Add(typeof(TreeView), CTreeViewObjectThemer.Themer);

			// track bar
			objectThemers.Add(typeof(TrackBar), CTrackBarObjectThemer.Themer);

			// splitter
			objectThemers.Add(typeof(Splitter), CSplitterObjectThemer.Themer);
			
			// property grid
			objectThemers.Add(typeof(PropertyGrid), CPropertyGridObjectThemer.Themer);

			// toolstrip
			objectThemers.Add(typeof(ToolStrip), CToolStripObjectThemer.Themer);

			// status strip
			objectThemers.Add(typeof(StatusStrip), CStatusStripObjectThemer.Themer);
			#endregion

			// Built-in themes are loaded first, so an entry-assembly theme with the same name is
			// skipped by RegisterThemes.
			InitializeThemes();

			// GetEntryAssembly can return null, for example when the process was not started from
			// a managed executable, so entry-assembly themes are optional.
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			if (entryAssembly != null)
				RegisterThemes(entryAssembly);

			// application theme from the configuration file
			System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(
				System.Configuration.ConfigurationUserLevel.None);
			if (config != null) {
				// An app setting named C1ApplicationTheme selects the application theme at
				// startup. A valid value is applied immediately; "(default)" or an unknown name
				// only produces a warning.
				System.Configuration.KeyValueConfigurationElement item = config.AppSettings.Settings["C1ApplicationTheme"];
				if (item != null) {
					// throwOnError is false here so a bad configuration value cannot make the
					// static constructor throw, which would leave the whole type unusable.
					string errorMessage = ValidateApplicationTheme(item.Value, false, false);
					if (!string.IsNullOrEmpty(errorMessage))
						WarningForm.ShowWarning(string.Format(Strings.C1ThemeController.ApplicationThemeInvalid, item.Value, errorMessage),
							ThemeCanNotBeUsedWarningKey);
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ThemeController" /> class.
		/// </summary>
		public C1ThemeController() {
			// The licence check runs before the instance joins the shared list.
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1ThemeController), this);
			lock (controllersLock) {
				controllers.Add(this);
			}
			// Starts as "(default)" with mThemeObject null, so managed objects follow the
			// application theme until Theme is set.
			this.mTheme = DefaultThemeName;
		}
		#endregion

		#region Controllers
		/// <summary>
		/// Determines whether the Theme property should be serialized.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the Theme property should be serialized; otherwise <c>false</c>.
		/// </returns>
		protected bool ShouldSerializeTheme() {
			// The designer does not write "(default)"; any other value, including "(none)", is
			// serialized.
			return !IsDefaultTheme(this.mTheme);
		}

		/// <summary>
		/// Resets the theme.
		/// </summary>
		protected void ResetTheme() {
			// Goes through the Theme setter, so events fire and the themes are reapplied just as
			// for a user assignment.
			this.Theme = DefaultThemeName;
		}
		#endregion

		/// <summary>
		/// Determines if object passed is instance of Control class and is FenleVel.FenleVelPane, FenleVel.FenleVelOutlineView, FenleVel.FenleVelTextSearchPanel or FenleVel.FenleVelThumbnailView
		/// </summary>
		/// <param name="obj">Object to check.</param>
		/// <returns>True if object is instance of Control class and is FenleVel.FenleVelPane, FenleVel.FenleVelOutlineView, FenleVel.FenleVelTextSearchPanel or FenleVel.FenleVelThumbnailView.</returns>
		public static bool IsPreviewControlInsideC1PrintPreviewControl(object obj) {
			// Compares the exact full type name against four fixed names, then climbs the Parent
			// chain looking for one fixed container type name. Both must match: one of those panes
			// placed directly on a form, for instance, gives false.
			Control ctl = obj as Control;
			if (ctl == null) return false;

			string typeName = ctl.GetType().FullName;
			if (typeName != "C1.Win.FenleVel.FenleVelPane"
				&& typeName != "C1.Win.FenleVel.FenleVelOutlineView"
				&& typeName != "C1.Win.FenleVel.FenleVelTextSearchPanel"
				&& typeName != "C1.Win.FenleVel.FenleVelThumbnailView")
				return false;

			ctl = ctl.Parent;
			while (ctl != null) {
				if (ctl.GetType().FullName == "C1.Win.FenleVel.C1PrintPreviewControl") return true;
				ctl = ctl.Parent;
			}

			return false;
		}

		#region IExtenderProvider interface
		/// <summary>
		/// Indicates whether a theme controller can set a theme for the specified object.
		/// </summary>
		/// <param name="extendee">Object to check.</param>
		/// <returns><c>true</c> if the specified object is themeable, <c>false</c> otherwise.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool CanExtend(object extendee) {
			if (extendee == null) return false;
			// These embedded preview parts are excluded so the controller does not offer a Theme
			// property on them, even when they would otherwise be themeable.
			if (IsPreviewControlInsideC1PrintPreviewControl(extendee)) return false;
			return IsObjectThemeable(extendee);
		}

		/// <override>
		/// Determines whether a Theme property should be serialized.
		/// </override>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTheme(object control) {
			// Only objects present in mObjects with a real theme name are serialized; untracked
			// objects report "(none)" from GetTheme and are not written.
			int index = this.IndexOf(control);
			return (index >= 0 && !IsNoneTheme(mObjects[index].Theme));
		}

		/// <override>
		/// Resets the Theme property.
		/// </override>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTheme(object control) {
			// Reset assigns "(default)", which keeps the object in the list, or adds it, rather
			// than removing it.
			this.SetObjectTheme(control, DefaultThemeName);
		}

		/// <summary>
		/// Gets the theme name for the specified object.
		/// </summary>
		/// <param name="control">Object to get theme name for.</param>
		/// <returns>Theme name.</returns>
		[C1Category(typeof(Strings), "Themes")]
		[Editor("C1.Win.C1Themes.Design.ThemePropertyEditor, C1.Win.C1Themes.4.Design, Version=4.0.20173.286", typeof(UITypeEditor))]
		[C1.Win.Localization.C1Description(typeof(Strings), "C1ThemeController.ControlTheme", "Specifies the name of the theme applied to the control.")]
		public string GetTheme(object control) {
			int index = this.IndexOf(control);
			if (index >= 0)
				return this.mObjects[index].Theme;
			// Untracked objects, including ones whose entry has been collected, report "(none)".
			return NoTheme;
		}

		/// <summary>
		/// Sets the theme name for the specified object.
		/// </summary>
		/// <param name="control">Object to set theme for.</param>
		/// <param name="value">Theme name.</param>
		public void SetTheme(object control, string value) {
			// Rejects objects that have neither a ThemeChanged(object) method nor a registered
			// themer; SetObjectTheme itself performs no such check.
			if (!IsObjectThemeable(control))
				throw new ArgumentException();
			this.SetObjectTheme(control, value);
		}
		#endregion

		#region Properties
		/// <override/>
		[C1Category(typeof(Strings), "Themes")]
		[C1.Win.Localization.C1Description(typeof(Strings), "C1ThemeController.Theme", "Specifies the name of the default theme for all objects on the form or user control managed by the current theme controller.")]
		[Browsable(true)]
		[Editor("C1.Win.C1Themes.Design.ThemePropertyEditor, C1.Win.C1Themes.4.Design, Version=4.0.20173.286", typeof(UITypeEditor))]
		public string Theme {
			get {
				return this.mTheme;
			}
			set {
				// Assigning a none value (null, empty or "(none)") when already none, or
				// "(default)" when already default, does nothing and raises no events. Reassigning
				// the same named theme still runs and re-resolves it.
				if (IsNoneTheme(this.mTheme) && IsNoneTheme(value))
					return;
				if (IsDefaultTheme(this.mTheme) && IsDefaultTheme(value))
					return;
				// Changing is raised before any field changes, so handlers still see the old
				// Theme.
				this.OnThemeChanging(value);
				if (IsNoneTheme(value))
				{
					this.mTheme = value;
					this.mThemeObject = null;
				}
				else if (IsDefaultTheme(value))
				{
					this.mTheme = value;
					this.mThemeObject = applicationTheme;
				}
				else
				{
					// The lookup comes before the field assignment. When FindTheme throws for an
					// unknown name outside initialization, mTheme keeps its old value, though
					// ThemeChanging has already been raised.
					this.mThemeObject = this.FindTheme(value);
					this.mTheme = value;
				}
				this.OnThemeChanged(value);
				// Only objects set to "(default)" are reapplied here, and only when their resolved
				// theme object differs; objects with their own named theme are untouched.
				if (!this.mInitializing)
					this.ApplyThemes(false);
				// The theme this controller used before may now be unreferenced and is released.
				KillAllDeadControllers();
			}
		}

		#region static events
		/// <summary>
		/// Occurs when the application theme is about to be changed.
		/// </summary>
		public static event ApplicationThemeEventHandler ApplicationThemeChanging { add { applicationThemeChanging += value; } remove { applicationThemeChanging -= value; } }
		/// <summary>
		/// Occurs after the application theme has been changed.
		/// </summary>
		public static event ApplicationThemeEventHandler ApplicationThemeChanged { add { applicationThemeChanged += value; } remove { applicationThemeChanged -= value; } }
		#endregion

		#region object events
		/// <summary>
		/// Occurs when a value is assigned to the <see cref="Theme"/> property.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1ThemeController.ThemeChanging", "Occurs before a new value is assigned to the Theme property.")]
		public event ThemeEventHandler ThemeChanging { add { mThemeChanging += value; } remove { mThemeChanging -= value; } }
		/// <summary>
		/// Occurs after a value has been assigned to the <see cref="Theme"/> property.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1ThemeController.ThemeChanged", "Occurs after a new value has been assigned to the Theme property.")]
		public event ThemeEventHandler ThemeChanged { add { mThemeChanged += value; } remove { mThemeChanged -= value; } }

		/// <summary>
		/// Occurs when a theme on the object managed by theme controller is about to be changed.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1ThemeController.ObjectThemeChanging", "Occurs when a theme on an object managed by the current theme controller is about to be changed.")]
		public event ObjectThemeEventHandler ObjectThemeChanging { add { mObjectThemeChanging += value; } remove { mObjectThemeChanging -= value; } }
		/// <summary>
		/// Occurs after a theme on the object managed by theme controller has been changed.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1ThemeController.ObjectThemeChanged", "Occurs after a theme on an object managed by the current theme controller has been changed.")]
		public event ObjectThemeEventHandler ObjectThemeChanged { add { mObjectThemeChanged += value; } remove { mObjectThemeChanged -= value; } }
		/// <summary>
		/// Occurs when the theme is about to be applied to an object.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1ThemeController.ObjectThemeApplying", "Occurs when a theme is about to be applied to an object managed by the current theme controller.")]
		public event ObjectThemeEventHandler ObjectThemeApplying { add { mObjectThemeApplying += value; } remove { mObjectThemeApplying -= value; } }
		/// <summary>
		/// Occurs after the theme has been applied to an object.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(Strings), "C1ThemeController.ObjectThemeApplied", "Occurs after a theme has been applied to an object managed by the current theme controller.")]
		public event ObjectThemeEventHandler ObjectThemeApplied { add { mObjectThemeApplied += value; } remove { mObjectThemeApplied -= value; } }
		#endregion
		#endregion


		#region Static methods

		/// <summary>
		/// Null, empty and "(none)" all count as no theme.
		/// </summary>
		internal static bool IsNoneTheme(string themeName) {
			return (string.IsNullOrEmpty(themeName) || themeName == NoTheme);
		}

		/// <summary>
		/// Exact, case-sensitive match, so "(Default)" is treated as an ordinary theme name.
		/// </summary>
		internal static bool IsDefaultTheme(string themeName) {
			return (themeName == DefaultThemeName);
		}

		/// <summary>
		/// Replaces the whole registry with a fresh one holding only this assembly's embedded
		/// themes, so anything registered earlier is dropped. Only theme names are read here;
		/// content loads on first use.
		/// </summary>
		internal static void InitializeThemes() {
			lock (themesLock) {
				themes = new CTheme();
				Assembly assembly = Assembly.GetExecutingAssembly();
				// show error box only on first occurrence, not on every exception
				Exception prevException = null;
				foreach (string resourceName in Utils.Utils.GetResourceNames(assembly, ThemeFilenameRegex)) {
					try {
						CResourceTheme theme = new CResourceTheme(assembly, resourceName);
						// Add throws for a duplicate theme name, which lands in the catch block
						// just like a load failure.
						themes.Add(theme);
					}
					catch (Exception e) {
						// Non-interactive processes, such as services, get no message box; the
						// failing theme is simply left out.
						if (Environment.UserInteractive) {
							// Only the last shown error is compared, so identical messages in a
							// row produce one box while alternating messages each show.
							if (prevException == null || (prevException.Message != e.Message)) {
								prevException = e;

								MessageBox.Show(String.Format(Strings.CanNotLoadBuiltinTheme, resourceName,
									e.Message, e.InnerException == null ? Strings.Null : e.InnerException.Message),
									Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
					}
				}
			}
		}
		#endregion

		#region Internal static
		// helper method to verify application theme name and change current application theme
		internal static string ValidateApplicationTheme(string themeName, bool setTheme, bool throwOnError) {
			// "(default)" means "follow the application theme", so it cannot be the application
			// theme itself. The message is either thrown or returned, depending on throwOnError.
			if (IsDefaultTheme(themeName)) {
				if (throwOnError)
					throw new Exception(Strings.C1ThemeController.ApplicationThemeCanNotBeDefault);
				return Strings.C1ThemeController.ApplicationThemeCanNotBeDefault;
			}

			// None clears the theme object; the static Changing and Changed events wrap the
			// assignment.
			if (IsNoneTheme(themeName)) {
				UpdateApplicationThemeChanging(themeName);
				applicationThemeName = themeName;
				applicationTheme = null;
				UpdateApplicationThemeChanged(themeName);
			}
			else {
				lock (themesLock) {
					CResource res;
					// Reading c1theme here loads a resource theme's content if it has not been
					// loaded yet, all under the themes lock.
					if (themes.TryGetResource(themeName, out res)) {
						UpdateApplicationThemeChanging(themeName);
						applicationThemeName = themeName;
						applicationTheme = res.c1theme;
						UpdateApplicationThemeChanged(themeName);
					}
					else {
						if (throwOnError)
							throw new Exception(string.Format(Strings.C1ThemeController.ThemeNotFound, themeName));
						return string.Format(Strings.C1ThemeController.ThemeNotFound, themeName);
					}
				}
			}

			// Only controllers whose own Theme is "(default)" take the new application theme.
			// ApplyThemes(false) then reapplies just their default-theme objects whose resolved
			// theme object changed.
			lock (controllersLock) {
				foreach (C1ThemeController tc in controllers) {
					if (IsDefaultTheme(tc.mTheme)) {
						tc.mThemeObject = applicationTheme;
						tc.ApplyThemes(false);
					}
				}
			}

			// The previous application theme may no longer be referenced and is released here.
			KillAllDeadControllers();

			// Null means success; a non-null string carries the error message when throwOnError is
			// false.
			return null;
		}

		/// <summary>
		/// Pushes each entry's already-resolved theme object again without re-resolving names or
		/// raising Changing/Changed events. Entries with no theme object or a collected target are
		/// skipped.
		/// </summary>
		internal static void ApllyDefaultTheneToAll() {
			lock (controllersLock) {
				foreach (C1ThemeController tc in controllers) {
					foreach (CVersion cv in tc.mObjects) {
						if (cv.Target != null && cv.ThemeObject != null)
							tc.ApplyTheme(cv.Target, cv.ThemeObject);
					}
				}
			}
		}

		/// <summary>
		/// Compares by reference against the application theme and against each controller's own
		/// and per-object theme objects.
		/// </summary>
		internal static bool IsThemeInUse(C1Theme theme) {
			if (applicationTheme == theme)
				return true;

			lock (controllersLock) {
				foreach (C1ThemeController tc in controllers) {
					if (tc.UsesTheme(theme))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Each loaded theme that nothing references is suspended. For resource themes this drops
		/// the parsed content, so the next c1theme access reloads it; external themes ignore the
		/// call.
		/// </summary>
		internal static void KillAllDeadControllers() {
			lock (themesLock) {
				foreach (CResource resource in themes) {
					if (resource.IsLogged && !IsThemeInUse(resource.c1theme)) {
						resource.Suspend();
					}
				}
			}
		}
		#endregion
		#region Static private methods
		/// <summary>
		/// Looks for an instance method named ThemeChanged, public or not, that takes exactly one
		/// object parameter; its presence marks an object that themes itself.
		/// </summary>
		private static MethodInfo GetThemeChangedMethod(object obj) {
			if (obj == null) return null;
			return obj.GetType().GetMethod("ThemeChanged", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(object) }, null);
		}

		static void GetControlThemeVersions(Type controlType, out C1ThemeVersion minFeatureVersion, out C1ThemeVersion maxFeatureVersion) {
			// Both bounds fall back to C1Theme.v_current when the control's assembly has no
			// ControlThemeVersion type or lacks one of its fields.
			minFeatureVersion = C1Theme.v_current;
			maxFeatureVersion = C1Theme.v_current;
			Type tp = controlType.Assembly.GetType("C1.Win.C1Themes.ControlThemeVersion", false, false);
			if (tp == null) return;

			FieldInfo member = tp.GetField("Min");
			if (member != null) minFeatureVersion = C1ThemeVersion.Parse((string)member.GetValue(null), false, C1Theme.v_current);

			member = tp.GetField("Current");
			if (member != null) maxFeatureVersion = C1ThemeVersion.Parse((string)member.GetValue(null), false, C1Theme.v_current);
		}

		/// <summary>
		/// Walks from the object's type toward the root, stopping at Control, object or the first
		/// abstract type. A class derived from TextBox finds the TextBox entry; a RichTextBox stops
		/// at abstract TextBoxBase and gets null; a Control subclass with no registered ancestor
		/// also gets null.
		/// </summary>
		private static CObjectThemer GetObjectThemer(object obj) {
			if (obj == null) return null;
			Type t = obj.GetType();

			while (true) {
				if (t == null || t == typeof(Control) || t == typeof(object) || t.IsAbstract) break;
				CObjectThemer ot;
				if (objectThemers.TryGetValue(t, out ot)) return ot;
				t = t.BaseType;
			}

			return null;
		}

		/// <summary>
		/// The static events carry no sender, only the theme name in ThemeEventArgs.
		/// </summary>
		private static void UpdateApplicationThemeChanging(string themeName) {
			if (applicationThemeChanging != null) applicationThemeChanging(new ThemeEventArgs(themeName));
		}
		private static void UpdateApplicationThemeChanged(string themeName) {
			if (applicationThemeChanged != null) applicationThemeChanged(new ThemeEventArgs(themeName));
		}
		#endregion

		#region Protected
		/// <override/>
		protected virtual void OnThemeChanging(string themeName) {
			if (mThemeChanging != null) {
				mThemeChanging(this, new ThemeEventArgs(themeName));
			}
		}
		/// <override/>
		protected virtual void OnThemeChanged(string themeName) {
			if (mThemeChanged != null) {
				mThemeChanged(this, new ThemeEventArgs(themeName));
			}
		}

		/// <override/>
		protected virtual void OnObjectThemeChanging(object obj, string themeName) {
			if (mObjectThemeChanging != null) {
				mObjectThemeChanging(this, new ObjectThemeEventArgs(obj, themeName));
			}
		}

		/// <override/>
		protected virtual void OnObjectThemeChanged(object obj, string themeName) {
			if (mObjectThemeChanged != null) {
				mObjectThemeChanged(this, new ObjectThemeEventArgs(obj, themeName));
			}
		}

		/// <override/>
		protected virtual void OnObjectThemeApplying(object obj, string themeName) {
			if (mObjectThemeApplying != null) {
				mObjectThemeApplying(this, new ObjectThemeEventArgs(obj, themeName));
			}
		}

		/// <override/>
		protected virtual void OnObjectThemeApplied(object obj, string themeName) {
			if (mObjectThemeApplied != null) {
				mObjectThemeApplied(this, new ObjectThemeEventArgs(obj, themeName));
			}
		}
		#endregion
		#region Dispose
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing) {
			// Removal stops application-wide theme changes from reaching this controller; its
			// object list is left as it is.
			lock (controllersLock) {
				controllers.Remove(this);
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Methods

		// finds C1Theme by theme name and checks existence
		private C1Theme FindTheme(string themeName) {
			// During initialization an unknown name yields null rather than an exception; EndInit
			// retries resolution for anything left null.
			C1Theme theme = GetThemeByName(themeName, false);
			if (theme == null && !mInitializing) throw new Exception(string.Format(Strings.C1ThemeController.ThemeNotFound, themeName));
			return theme;
		}

		// helper method to apply the specified theme to the object
		private void ApplyTheme(object obj, C1Theme theme) {
			// Applying and Applied bracket the actual work and receive the theme's name, or null
			// when the theme is null.
			this.OnObjectThemeApplying(obj, theme != null ? theme.Name : null);
			ApplyThemeToObject(obj, theme);
			this.OnObjectThemeApplied(obj, theme != null ? theme.Name : null);
		}

		// aka BeginInit
		private void BeginInitCore() {
			mInitializing = true;
		}

		// aka EndInit
		private void EndInitCore() {
			// The flag is cleared first. The controller's theme and each object's named theme are
			// resolved if still null; names that are still unknown stay null without throwing.
			// Then every live object is reapplied.
			mInitializing = false;
			if (!IsNoneTheme(this.mTheme) && !IsDefaultTheme(this.mTheme) && this.mThemeObject == null)
				this.mThemeObject = GetThemeByName(this.mTheme, false);
			foreach (CVersion cv in mObjects) {
				if (cv.ThemeObject == null && !IsNoneTheme(cv.Theme) && !IsDefaultTheme(cv.Theme))
					cv.ThemeObject = GetThemeByName(cv.Theme, false);
			}
			// force is needed because nothing was pushed while initializing, so even unchanged
			// theme objects must be applied once.
			this.ApplyThemes(true);
		}

		/// <summary>
		/// Linear search by reference; entries whose object was collected report a null Target.
		/// </summary>
		private int IndexOf(object control) {
			for (int i = 0; i < mObjects.Count; i++) {
				if (mObjects[i].Target == control)
					return i;
			}
			return -1;
		}

		// private methods to change theme on controls
		private void SetObjectTheme(object obj, string themeName) {
			int index = this.IndexOf(obj);

			C1Theme theme;
			CVersion cv;
			string prevThemeName;

			// "(none)" removes the entry, and an object not in the list is ignored. The events get
			// a null theme name, and the final ApplyTheme passes a null theme, so only objects
			// with their own ThemeChanged method see a change; built-in themers return early on
			// null.
			if (IsNoneTheme(themeName)) { // remove object from internal list
				if (index < 0) return;
				object target = mObjects[index].Target;

				this.OnObjectThemeChanging(target, null);
				mObjects.RemoveAt(index);
				this.OnObjectThemeChanged(target, null);

				this.ApplyTheme(target, null);
				KillAllDeadControllers();
				return;
			}

			if (IsDefaultTheme(themeName)) {
				// "(default)" resolves to the controller's theme object if it has one, otherwise
				// to the application theme.
				theme = mThemeObject == null ? applicationTheme : mThemeObject;
			}
			else {
				// Outside initialization this throws for an unknown name before the list is
				// touched.
				theme = this.FindTheme(themeName);
			}

			// prevThemeName is null for new entries, and string.Compare treats null as different
			// from any non-null name, so the name-change events always fire on first assignment.
			prevThemeName = null;
			if (index < 0) {
				CVersion newV = new CVersion();
				newV.Target = obj;
				cv = newV;
				mObjects.Add(cv);
			}
			else {
				cv = mObjects[index];
				prevThemeName = cv.Theme;
			}

			if (string.Compare(prevThemeName, themeName) != 0) {
				this.OnObjectThemeChanging(cv.Target, themeName);
				cv.Theme = themeName;
				this.OnObjectThemeChanged(cv.Target, themeName);
			}

			// The theme is pushed only when the resolved object changes, so a second name that
			// resolves to the same theme object updates the name without reapplying. During
			// initialization the push is left to EndInit.
			if (cv.ThemeObject != theme) {
				cv.ThemeObject = theme;
				if (!mInitializing)
					this.ApplyTheme(cv.Target, theme);
			}
			KillAllDeadControllers();
		}

		/// <summary>
		/// Without force, only "(default)" entries whose effective theme changed are reapplied, for
		/// example after the application theme switches. With force, every live entry is applied,
		/// named ones using their stored theme object.
		/// </summary>
		private void ApplyThemes(bool force) {
			foreach (CVersion cv in mObjects) {
				if (cv.Target != null) {
					if (IsDefaultTheme(cv.Theme)) {
						C1Theme theme = mThemeObject == null ? applicationTheme : mThemeObject;
						if (force || cv.ThemeObject != theme) {
							cv.ThemeObject = theme;
							this.ApplyTheme(cv.Target, cv.ThemeObject);
						}
					}
					else if (force) {
						this.ApplyTheme(cv.Target, cv.ThemeObject);
					}
				}
			}
		}

		/// <summary>
		/// Reference comparison against the controller's own theme and every tracked entry,
		/// including entries whose target has been collected.
		/// </summary>
		private bool UsesTheme(C1Theme theme) {
			if (this.mThemeObject == theme)
				return true;

			foreach (CVersion cv in this.mObjects) {
				if (cv.ThemeObject == theme)
					return true;
			}

			return false;
		}

		#endregion
		#region Static properties

		/// <summary>
		/// The lock objects are exposed alongside the collections so other internal code can
		/// synchronize on the same instances.
		/// </summary>
		internal static object ThemesLock
		{
			get
			{
				return themesLock;
			}
		}

		internal static CTheme Themes
		{
			get
			{
				return themes;
			}
		}

		internal static object ControllersLock
		{
			get
			{
				return controllersLock;
			}
		}

		internal static List<C1ThemeController> Controllers
		{
			get
			{
				return controllers;
			}
		}

		/// <summary>
		/// Gets or sets the application theme name. All controls that have themes set to "(default)" will have the specified theme.
		/// </summary>
		public static string ApplicationTheme
		{
			get
			{
				return applicationThemeName;
			}
			
			set
			{
				// Runs the same validation as startup but throws on "(default)" or an unknown
				// name; on success every controller set to "(default)" is updated.
				ValidateApplicationTheme(value, false, true);
			}
			
		}
		#endregion

		#region Static methods

		/// <summary>
		/// Returns theme object by the theme name.
		/// </summary>
		/// <param name="themeName">Theme name to be resolved.</param>
		/// <param name="throwException">True to throw exception if theme name can't be resolved; False to return null.</param>
		/// <returns>Theme object.</returns>
		public static C1Theme GetThemeByName(string themeName, bool throwException) {
			// For a resource theme, reading c1theme loads its content inside the lock on first
			// access.
			lock (themesLock) {
				CResource res;
				if (themes.TryGetResource(themeName, out res)) {
					return res.c1theme;
				}
			}

			// Unknown names return null unless throwException is true.
			if (throwException)
				throw new Exception(string.Format(Strings.C1ThemeController.ThemeNotFound, themeName));

			return null;
		}

		/// <summary>
		/// Returns the array of theme names for all registered themes.
		/// </summary>
		/// <returns>Array of theme names.</returns>
		public static string[] GetThemes() {
			// Returns a sorted snapshot, so later registrations do not affect an array already
			// handed out.
			lock (themesLock) {
				List<string> names = new List<string>(themes.Count);
				for (int i = 0; i < themes.Count; i++)
					names.Add(themes[i].name);
				names.Sort();
				return names.ToArray();
			}
		}

		/// <summary>
		/// Registers the theme from the stream.
		/// </summary>
		/// <param name="stream">Stream containing the theme.</param>
		/// <param name="format">Theme format.</param>
		/// <returns>Registered theme name.</returns>
		public static string RegisterTheme(Stream stream, C1ThemeFormat format) {
			// The whole theme is parsed before the lock is taken. An empty name or an
			// already-registered name throws, and nothing is added in either case.
			C1Theme theme = new C1Theme();
			theme.Load(stream, format);

			// check theme name
			if (string.IsNullOrEmpty(theme.Name))
				throw new Exception(Strings.C1ThemeController.ThemeNameIsEmpty);

			lock (themesLock) {
				// if theme is already registered - throw exception
				if (themes.Contains(theme.Name))
					throw new Exception(string.Format(Strings.C1ThemeController.ThemeAlreadyRegistered, theme.Name));

				// Stored as an external theme, which stays loaded for as long as it is registered.
				themes.Add(new CExternalTheme(theme));
			}

			return theme.Name;
		}

		/// <override/>
		public static string RegisterTheme(Stream stream) {
			return RegisterTheme(stream, C1ThemeFormat.Xml);
		}

		/// <override/>
		public static string RegisterTheme(string fileName) {
			// The format is chosen from the file name by Utils.GetThemeFormat; the stream is
			// closed once registration returns or throws.
			using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read)) {
				return RegisterTheme(stream, Utils.Utils.GetThemeFormat(fileName));
			}
		}

		/// <summary>
		/// Registers all the themes from the specified assembly resources.
		/// </summary>
		/// <param name="assembly">Assembly to search the themes in.</param>
		/// <returns>The array of theme names registered.</returns>
		public static string[] RegisterThemes(Assembly assembly) {
			// Only names are read here; content loads on first use. Names already registered are
			// skipped, and resources that fail to read are ignored silently. The result lists only
			// the newly added names, so an empty array can mean all were duplicates.
			lock (themesLock) {
				List<string> registered = new List<string>();
				foreach (string resourceName in Utils.Utils.GetResourceNames(assembly, ThemeFilenameRegex)) {
					try {
						CResourceTheme ti = new CResourceTheme(assembly, resourceName);
						if (IsThemeRegistered(ti.name))
							continue;
						themes.Add(ti);
						registered.Add(ti.name);
					}
					catch { }
				}
				return registered.ToArray();
			}
		}

		/// <summary>
		/// Unregisters the specified theme. The theme must not be in use otherwise exception will be thrown.
		/// </summary>
		/// <param name="themeName">Name of the theme to unregister.</param>
		public static void UnregisterTheme(string themeName) {
			// An unknown name is ignored without error.
			lock (themesLock) {
				CResource res;
				if (!themes.TryGetResource(themeName, out res)) return;

				// The in-use checks only run for themes whose content is loaded; a resource theme
				// that was never loaded is removed directly.
				if (res.IsLogged) {
					if (res.c1theme == applicationTheme)
						throw new Exception(string.Format(Strings.C1ThemeController.ThemeIsUsed, themeName));
					lock (controllersLock) {
						foreach (C1ThemeController tc in controllers) {
							if (tc.UsesTheme(res.c1theme))
								throw new Exception(string.Format(Strings.C1ThemeController.ThemeIsUsed, themeName));
						}
					}
					res.Suspend();
				}

				themes.Remove(themeName);
			}
		}

		/// <summary>
		/// Determines whether theme is registered.
		/// </summary>
		/// <param name="themeName">Theme to check.</param>
		/// <returns>True if theme is registered; otherwise - False.</returns>
		public static bool IsThemeRegistered(string themeName) {
			lock (themesLock) {
				return themes.Contains(themeName);
			}
		}

		/// <summary>
		/// Determines whether object can be themed by the theme controller.
		/// </summary>
		/// <param name="obj">Object to check.</param>
		/// <returns>True if object can be themed; otherwise - False.</returns>
		public static bool IsObjectThemeable(object obj) {
			// A ThemeChanged(object) method takes precedence over a registered themer, here and in
			// ApplyThemeToObject.
			if (obj == null) return false;
			if (GetThemeChangedMethod(obj) != null) return true;

			return GetObjectThemer(obj) != null;
		}

		/// <summary>
		/// Applies theme to the object.
		/// </summary>
		/// <param name="obj">Object to apply theme for.</param>
		/// <param name="theme">Theme to be applied.</param>
		/// <returns><c>true</c> if the theme is applied successfully, <c>false</c> otherwise.</returns>
		public static bool ApplyThemeToObject(object obj, C1Theme theme) {
			if (obj == null) return false;

			MethodInfo mi = GetThemeChangedMethod(obj);
			if (mi != null) {
				C1ThemeVersion controlMinVersion, controlMaxVersion;
				GetControlThemeVersions(mi.DeclaringType, out controlMinVersion, out controlMaxVersion);
				// Compares the control assembly's declared range with this library's version,
				// C1Theme.vcr. A Min newer than vcr, or a Current whose major.minor is below vcr's
				// (for example Current 1.2 against vcr 1.3), shows a warning keyed by the control
				// type name and leaves the control unthemed.
				if (controlMinVersion.FormatVersion > C1Theme.vcr.FormatVersion) {
					WarningForm.ShowWarning(string.Format(Strings.C1ThemeController.NewerC1ThemesVersionRequired, obj.GetType().Name, "4.0", controlMaxVersion.AssemblyVersion),
						VersionWarningKey + obj.GetType().Name);

					return false;
				}
				else if (controlMaxVersion.FormatVersion.Major < C1Theme.vcr.FormatVersion.Major ||
					(controlMaxVersion.FormatVersion.Major == C1Theme.vcr.FormatVersion.Major && controlMaxVersion.FormatVersion.Minor < C1Theme.vcr.FormatVersion.Minor)) {
					WarningForm.ShowWarning(string.Format(Strings.C1ThemeController.OldestC1ThemesVersionRequired, obj.GetType().Name, "4.0", obj.GetType().Assembly.GetName().Name, controlMaxVersion.AssemblyVersion),
						VersionWarningKey + obj.GetType().Name);

					return false;
				}

				// The theme is passed as the single argument and may be null, which lets such
				// objects react to a theme being removed.
				mi.Invoke(obj, new object[] { theme });
				return true;
			}

			// Objects without their own method use the built-in themer found by the base-type
			// walk; unknown types return false.
			CObjectThemer objectThemer = GetObjectThemer(obj);
			if (objectThemer == null) return false;
			objectThemer.ApplyTheme(obj, theme);

			return true;
		}

		/// <summary>
		/// Applies theme to the control and its subcontrols.
		/// </summary>
		/// <param name="root">Control to apply theme for.</param>
		/// <param name="theme">Theme to be applied.</param>
		/// <param name="applyThemeToSubTree">Optional predicate to select whether the theme should be applied to the control.</param>
		public static void ApplyThemeToControlTree(Control root, C1Theme theme, Predicate<Control> applyThemeToSubTree = null) {
			// A null theme does nothing here, unlike ApplyThemeToObject, which would still call a
			// ThemeChanged method with null.
			if (theme == null) return;
			// Declared before assignment so the anonymous method can call itself recursively.
			Action<Control> action = null;
			action = delegate(Control control) {
				// A false predicate prunes the control together with its entire subtree, not just
				// the control itself.
				if (control == null || (applyThemeToSubTree != null && !applyThemeToSubTree(control))) return;

				// Non-themeable controls are skipped but still descended into, so themeable
				// children inside them are reached.
				if (IsObjectThemeable(control))
					ApplyThemeToObject(control, theme);

				foreach (Control ctrl in control.Controls)
					action(ctrl);
			};
			action(root);
		}
		#endregion

		#region IComponent interface
		/// <summary>
		/// Implemented explicitly; designer-generated code calls BeginInit before setting
		/// properties and EndInit after, which defers resolution and application until all
		/// properties are set.
		/// </summary>
		void ISupportInitialize.BeginInit() {
			BeginInitCore();
		}

		void ISupportInitialize.EndInit() {
			EndInitCore();
		}

		#endregion

		#region CTheme
		/// <summary>
		/// Registry entry keyed by name. IsLogged reports whether parsed theme content is currently
		/// held, and Suspend releases that content where the entry can reload it.
		/// </summary>
		internal abstract class CResource {
			public string name;
			public bool logged;
			public abstract bool IsLogged { get; }
			public abstract C1Theme c1theme { get; }
			public abstract void Suspend();
		}

		internal class CResourceTheme : CResource {
			private C1Theme m_theme;
			public Assembly assembly;
			public string resourceName;

			/// <summary>
			/// Only the theme name is read here. The stream is disposed even if reading the name
			/// throws, and the exception propagates to the caller. If the resource stream cannot be
			/// opened, name stays null.
			/// </summary>
			public CResourceTheme(Assembly assembly, string resourceName) {
				this.assembly = assembly;
				this.resourceName = resourceName;

				Stream resStream = this.assembly.GetManifestResourceStream(this.resourceName);
				if (resStream != null) {
					try {
						this.name = C1Theme.GetThemeName(resStream, GetResourceThemeFormat());
					}
					finally { resStream.Dispose(); }
				}
			}

			C1ThemeFormat GetResourceThemeFormat() {
				return Utils.Utils.GetThemeFormat(this.resourceName);
			}

			public override bool IsLogged { get { return m_theme != null; } }

			/// <summary>
			/// Loads on first access and caches the result until Suspend; returns null when the
			/// resource stream cannot be opened. The format is chosen from the resource name.
			/// </summary>
			public override C1Theme c1theme {
				get {
					if (m_theme == null) {
						Stream resStream = assembly.GetManifestResourceStream(this.resourceName);
						if (resStream != null) {
							try {
								C1Theme theme = new C1Theme();
								theme.Load(resStream, GetResourceThemeFormat());
								m_theme = theme;
							}
							finally { resStream.Dispose(); }
						}
					}
					return m_theme;
				}
			}

			public override void Suspend() {
				m_theme = null;
			}
		}

		/// <summary>
		/// Wraps an already-parsed theme: it always counts as loaded, and Suspend does nothing, so
		/// the theme stays in memory until it is unregistered.
		/// </summary>
		internal class CExternalTheme : CResource {
			private C1Theme m_theme;

			public CExternalTheme(C1Theme theme) {
				this.m_theme = theme;
				this.name = m_theme.Name;
			}

			public override bool IsLogged { get { return true; } }

			public override C1Theme c1theme {
				get {
					return m_theme;
				}
			}

			public override void Suspend() {}
		}

		/// <summary>
		/// Collection keyed by CResource.name, so lookups and duplicate checks use theme names with
		/// the default string comparer.
		/// </summary>
		internal class CTheme : KeyedCollection<string, CResource> {
			protected override string GetKeyForItem(CResource item) {
				return item.name;
			}
			
			public bool TryGetResource(string name, out CResource item) {
				// The Dictionary property is null until the collection creates its lookup table
				// (for example while it is empty), so this check avoids dereferencing null.
				if (this.Dictionary == null) {
					item = null;
					return false;
				}
				return this.Dictionary.TryGetValue(name, out item);
			}
		}
		#endregion
	}
}
