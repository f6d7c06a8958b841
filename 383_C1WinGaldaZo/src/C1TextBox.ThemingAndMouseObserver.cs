/*
 * Applies a C1Themes theme to the text box, and adds two helpers: a mouse poller and a native
 * margin setter. A null theme restores the default font, padding and Custom style. A theme whose
 * VisualStyle key is Custom or missing supplies padding, font, colours and a disabled background,
 * and uses a themed renderer. Any other VisualStyle switches to that built-in style's renderer.
 * InpMouseObserver polls the cursor on a timer to raise MouseLeave, and ExtraMargin sets both
 * native edit margins through EM_SETMARGINS.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Threading;
using C1.Win.GaldaZo.Design;
using C1.Util.Licensing;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	public partial class C1TextBox : TextBox, ISupportInitialize, ICustomTypeDescriptor, IGaldaZoControl, IFlagsUpdateValidatorHost, IVisualStyleHolder, C1.Win.C1Themes.Shared.IC1ThemeControl, C1.Win.C1Themes.Shared.IC1ThemeControlEx2, C1.Win.C1Themes.Shared.IC1ThemeControlEx
	{

		#region Theming related

		/// <inheritdoc/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ThemeChanged(object theme)
		{
			ThemeDescriptor themeDescriptor;
			// Fills the _themeProxy field and a local descriptor; every theme key below is read
			// under RootPath.
			ThemeDescriptor.GetThemeProxyAndDescriptor(theme, this.RootPath, out _themeProxy, out themeDescriptor);

			if (theme == null)
			{
				// _changingTheme stays true while the properties below are written and is cleared
				// before OnThemeChanged runs.
				_changingTheme = true;
				// The font is reset only if it is still the one an earlier theme applied, so a
				// font chosen afterwards is kept.
				if (this.Font.Equals(_themedFont))
				{
					ResetFont();
					_themedFont = null;
				}

				// Assigning Office2010Blue first makes the following assignment of Custom a real
				// change of value, even when VisualStyle already held Custom.
				VisualStyle = VisualStyle.Office2010Blue;
				VisualStyle = VisualStyle.Custom;
				_changingTheme = false;

				this.Padding = new Padding();

				OnThemeChanged(theme, themeDescriptor, VisualStyle);
			}
			else
			{
				_changingTheme = true;
				// If the theme has no VisualStyle key, the default is Custom, so the theme's own
				// values are used.
				VisualStyle vs = _themeProxy.GetEnum<VisualStyle>(RootPath + "VisualStyle", VisualStyle.Custom);
				if (vs == VisualStyle.Custom)
				{
					VisualStyle = VisualStyle.Office2010Blue;
					VisualStyle = VisualStyle.Custom;

					this.Padding = _themeProxy.GetThickness(RootPath + "Padding", new Padding());
					// With no Font key, a font left from an earlier theme is reset; a font that
					// differs from it is kept.
					if (_themeProxy.HasValue(RootPath + "Font"))
					{
						_themedFont = _themeProxy.GetFont(RootPath + "Font");
						this.Font = _themedFont;
					}
					else if (this.Font.Equals(_themedFont))
					{
						ResetFont();
						_themedFont = null;
					}

					// Each fore colour changes only when its key exists; otherwise the current
					// colour remains.
					var path = RootPath + "Default\\ForeColor";
					if (_themeProxy.HasValue(path))
						this.ForeColor = _themeProxy.GetColor(path);

					path = RootPath + "Disabled\\ForeColor";
					if (_themeProxy.HasValue(path))
						this.DisabledForeColor = _themeProxy.GetColor(path);

					_themeDisabledBackHelper.ThemeBrush = C1.Win.C1Themes.Shared.ThemeBrushHelper.CreateThemeBrush(_themeProxy, RootPath + "Disabled\\Background");

					this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

					_useThemes = true;
					// The themed path asks for the Office2010Blue renderer together with the
					// descriptor, and then lets the renderer adjust this control.
					_visualStyleRenderer = (IVsrTextBox)VisualStyleDescriptor.GetRenderer(this.GetType(), C1.Win.GaldaZo.VisualStyle.Office2010Blue, themeDescriptor);
					_visualStyleRenderer.UpdateProperties(this);
					_changingTheme = false;
				}
				else
				{
					// A built-in style replaces the renderer and clears the padding but leaves the
					// font and fore colours as they were.
					_useThemes = false;
					_visualStyleRenderer = (IVsrTextBox)VisualStyleDescriptor.GetRenderer(this.GetType(), vs);
					VisualStyle = vs;

					this.Padding = new Padding();
					_changingTheme = false;
				}

				OnThemeChanged(theme, themeDescriptor, vs);
			}
		}

		/// <summary>
		/// The base version passes only the theme on to the protected overridable; the descriptor
		/// and style are available to overrides of this method.
		/// </summary>
		internal virtual void OnThemeChanged(object theme, ThemeDescriptor themeDescriptor, VisualStyle visualStyle)
		{	
			this.OnThemeChanged(theme);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnThemeChanged(object theme)
		{}

		#endregion Theming related
		#region InpMouseObserver

		/// <summary>
		/// While started, a 300 ms timer checks the cursor; when the owner has no parent or the
		/// cursor is outside it, the observer raises the owner's MouseLeave once and stops. With a
		/// null owner no timer exists, and Start and Stop do nothing.
		/// </summary>
		private sealed class InpMouseObserver
		{
			C1TextBox _owner;
			System.Windows.Forms.Timer _timer;

			public InpMouseObserver(C1TextBox owner)
			{
				_owner = owner;
				if(_owner != null)
				{
					_timer = new System.Windows.Forms.Timer();
					_timer.Interval = 300;
					_timer.Tick += Check;
				}
			}

			void Check(object sender, EventArgs e)
			{
				if (_owner.Parent == null)
				{
					ParentMouseLeave(e);
					Stop();
					return;
				}
				Point mpos = Control.MousePosition;
				// Bounds are in the parent's client coordinates; with the parent's client origin
				// at screen (200,300), bounds (10,10,100,20) become (210,310,100,20).
				if (!_owner.Parent.RectangleToScreen(_owner.Bounds).Contains(mpos))
				{
					ParentMouseLeave(e);
					Stop();
				}
			}

			/// <summary>
			/// After Dispose the timer is released and the owner cleared, so later Start or Stop
			/// calls do nothing.
			/// </summary>
			public void Dispose()
			{
				if (_timer != null)
				{
					_timer.Stop();
					_timer.Tick -= Check;
					_timer.Dispose();
					_timer = null;
				}
				_owner = null;
			}

			public void Stop()
			{
				_timer?.Stop();
			}

			public void Start()
			{
				_timer?.Start();
			}

			void ParentMouseLeave(EventArgs e)
			{
				_owner.OnMouseLeave(e);
			}
		}

		#endregion

		#region ExtraMargin
		private static class ExtraMargin
		{
			private const int EM_SETMARGINS = 211;
			private const int EC_LEFTMARGIN = 0x0001;
			private const int EC_RIGHTMARGIN = 0x0002;
			[DllImport("User32.dll", CharSet = CharSet.Unicode)]
			public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

			/// <summary>
			/// Reading control.Handle creates the window handle if it does not exist yet.
			/// </summary>
			public static void Set(Control control, int value)
			{
				// The low word of lParam holds the left margin and the high word the right; for
				// example, 3 gives (3 << 16) | 3 = 0x00030003.
				// (Mono's text box has no margins to set)
				if (C1.Util.Win.Win32.IsWin32)
					SendMessage(control.Handle, EM_SETMARGINS, (IntPtr)(EC_LEFTMARGIN | EC_RIGHTMARGIN), (IntPtr)((value << 16) | value));
			}
		}
		#endregion
	}
}
