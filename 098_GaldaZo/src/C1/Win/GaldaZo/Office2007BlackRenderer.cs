/*
 * Supplies the Office2007Black color scheme to the ButtonStyleBase framework: the VisualStyle
 * value it answers to, four color slots, two six-state appearance tables, background and border
 * defaults, a run of fixed color properties and two brush factories. The Populate and Initialize
 * overrides only write into the dictionary or settings object the caller passes in, so they keep
 * no state of their own and can run in any order or be repeated. CreateButtonBrush rebuilds
 * gradients that also appear in PopulateButtons, so a color edited in one place has a twin to edit
 * in the other.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.GaldaZo;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Apart from the constructor, every member overrides a base member. Nearly all return
	/// constants; ItemHeight follows Thickness, and the two Create methods choose their output from
	/// their flag arguments.
	/// </summary>
	internal class Office2007BlackRenderer : C1.Win.GaldaZo.ButtonStyleBase
	{
		/// <summary>
		/// Each of the three Office 2007 renderers returns its own VisualStyle member here, which
		/// is how callers can tell them apart.
		/// </summary>
		public override C1.Win.GaldaZo.VisualStyle Style
		{
			get
			{
				return C1.Win.GaldaZo.VisualStyle.Office2007Black;
			}
		}

		/// <summary>
		/// Writes one ButtonColors per ColorSlot key through the indexer, which adds a missing key
		/// or replaces an existing one. A dictionary that already holds entries is therefore
		/// overwritten rather than rejected, as Add would do with a duplicate key.
		/// </summary>
		protected override void PopulateSlotColors(Dictionary<C1.Win.GaldaZo.ButtonStyleBase.ColorSlot, C1.Win.GaldaZo.ButtonStyleBase.ButtonColors> a)
		{
			// Primary and Secondary share their first and third colors and differ only in the
			// middle one.
			a[C1.Win.GaldaZo.ButtonStyleBase.ColorSlot.Primary] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonColors(Color.Black, C1.Win.GaldaZo.StyleBase.OpaqueColor(15263976), C1.Win.GaldaZo.StyleBase.OpaqueColor(9013641));
			a[C1.Win.GaldaZo.ButtonStyleBase.ColorSlot.Secondary] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonColors(Color.Black, C1.Win.GaldaZo.StyleBase.OpaqueColor(16777215), C1.Win.GaldaZo.StyleBase.OpaqueColor(9013641));
			a[C1.Win.GaldaZo.ButtonStyleBase.ColorSlot.Highlight] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonColors(Color.Black, C1.Win.GaldaZo.StyleBase.OpaqueColor(15724527), C1.Win.GaldaZo.StyleBase.OpaqueColor(11782113));
			// Accent is the only slot here whose first color is not Color.Black.
			a[C1.Win.GaldaZo.ButtonStyleBase.ColorSlot.Accent] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonColors(C1.Win.GaldaZo.StyleBase.OpaqueColor(12040119), C1.Win.GaldaZo.StyleBase.OpaqueColor(15724527), C1.Win.GaldaZo.StyleBase.OpaqueColor(13421772));
		}

		/// <summary>
		/// Fills the six states Normal, Hover, Pressed, Disabled, Focused and Checked. The
		/// six-argument ButtonAppearance form ends with a single color, while the seven-argument
		/// form puts a color array and a matching positions array in that place.
		/// </summary>
		protected override void PopulateNormalButtons(Dictionary<C1.Win.GaldaZo.ButtonStyleBase.ButtonState, C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance> a)
		{
			// Color.Empty has an ARGB value of zero and IsEmpty true, so the first, second and
			// last places of Normal hold no color at all, which is not the same as black.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Normal] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(Color.Empty, Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(12040119), C1.Win.GaldaZo.StyleBase.OpaqueColor(15592941), C1.Win.GaldaZo.StyleBase.OpaqueColor(9276813), Color.Empty);
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Hover] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(9013641), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(8158332), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(5002076), C1.Win.GaldaZo.StyleBase.OpaqueColor(15263976));
			// Every color comes from PlaceholderColor except the fifth, which matches the fifth
			// color of Hover, Disabled, Focused and Checked in this table.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Pressed] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, C1.Win.GaldaZo.StyleBase.OpaqueColor(5002076), this.PlaceholderColor);
			// Colors and positions pair index for index: four colors sit at 0, 0.38, 0.42 and 1,
			// and the second and third colors are the same value.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Disabled] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(12040119), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(8158332), C1.Win.GaldaZo.StyleBase.OpaqueColor(16775371), C1.Win.GaldaZo.StyleBase.OpaqueColor(5002076), new Color[]
			{
				C1.Win.GaldaZo.StyleBase.OpaqueColor(15528181),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(14344423),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(14344423),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(15725302)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// Color.FromArgb(96, Color.White) keeps white's RGB with an alpha of 96 out of 255,
			// about 38 percent opaque.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Focused] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(14405273), Color.FromArgb(96, Color.White), C1.Win.GaldaZo.StyleBase.OpaqueColor(8158332), C1.Win.GaldaZo.StyleBase.OpaqueColor(16775371), C1.Win.GaldaZo.StyleBase.OpaqueColor(5002076), new Color[]
			{
				C1.Win.GaldaZo.StyleBase.OpaqueColor(16776418),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(16771222),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(16767349),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(16770981)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// Checked uses six stops at 0, 0.05, 0.12, 0.45, 0.55 and 1, so adding or removing a
			// color here means adding or removing a position with it.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Checked] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(11642226), Color.FromArgb(96, Color.White), C1.Win.GaldaZo.StyleBase.OpaqueColor(8158332), C1.Win.GaldaZo.StyleBase.OpaqueColor(16775371), C1.Win.GaldaZo.StyleBase.OpaqueColor(5002076), new Color[]
			{
				C1.Win.GaldaZo.StyleBase.OpaqueColor(12630437),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(14734514),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(15392959),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(15711607),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(251635768),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(16766038)
			}, new float[]
			{
				0f,
				0.05f,
				0.12f,
				0.45f,
				0.55f,
				1f
			});
		}

		/// <summary>
		/// Builds the six states for the table that is keyed by ButtonType. None of the values
		/// below depend on the ButtonType argument, so every type receives identical entries.
		/// </summary>
		protected override void PopulateButtons(Dictionary<C1.Win.GaldaZo.ButtonStyleBase.ButtonState, C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance> a, C1.Win.GaldaZo.ButtonType b)
		{
			// The first color here, OpaqueColor(9871267), recurs in DisabledBackColor,
			// PressedBorderColor, FocusBorderColor, PressedTextColor, DisabledTextColor,
			// ThumbColor, ThumbHoverColor, GlyphColor and SeparatorColor, so changing that shade
			// means editing every one of them.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Normal] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(9871267), Color.FromArgb(96, Color.White), C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), C1.Win.GaldaZo.StyleBase.OpaqueColor(15592941), C1.Win.GaldaZo.StyleBase.OpaqueColor(9276813), new Color[]
			{
				C1.Win.GaldaZo.StyleBase.OpaqueColor(14081759),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(14410468),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(13555159),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(14738919)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// Hover repeats Normal's gradient except for the third stop, and it leaves its second
			// and fourth colors empty.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Hover] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(9871267), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(4605510), new Color[]
			{
				C1.Win.GaldaZo.StyleBase.OpaqueColor(14081759),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(14410468),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(13818331),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(14738919)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// In this table Pressed is built entirely from PlaceholderColor.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Pressed] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor);
			// Disabled keeps Normal's gradient but has an empty fourth color and takes the fifth
			// color from Hover.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Disabled] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(9871267), Color.FromArgb(96, Color.White), C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(4605510), new Color[]
			{
				C1.Win.GaldaZo.StyleBase.OpaqueColor(14081759),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(14410468),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(13555159),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(14738919)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// This gradient is the one CreateButtonBrush picks when c is false and b is true.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Focused] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(9871267), Color.FromArgb(96, Color.White), C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(4605510), new Color[]
			{
				C1.Win.GaldaZo.StyleBase.OpaqueColor(16709589),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(16442792),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(16765000),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(16770463)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// These six colors and stops are the ones CreateButtonBrush uses when c is true.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Checked] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(8087109), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), C1.Win.GaldaZo.StyleBase.OpaqueColor(16775371), C1.Win.GaldaZo.StyleBase.OpaqueColor(4605510), new Color[]
			{
				C1.Win.GaldaZo.StyleBase.OpaqueColor(13407846),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(15181421),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(16560493),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(16755270),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(16747781),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(16761936)
			}, new float[]
			{
				0f,
				0.05f,
				0.12f,
				0.45f,
				0.55f,
				1f
			});
		}

		/// <summary>
		/// Sets three properties without calling the base method, so every other property of the
		/// settings object keeps the value it had before the call. BorderColor and
		/// SelectionBackColor receive the same value.
		/// </summary>
		protected override void InitializeAppearance(C1.Win.GaldaZo.StyleBase.AppearanceSettings a)
		{
			a.BackColor = C1.Win.GaldaZo.StyleBase.OpaqueColor(15790578);
			a.BorderColor = C1.Win.GaldaZo.StyleBase.OpaqueColor(9542052);
			a.SelectionBackColor = C1.Win.GaldaZo.StyleBase.OpaqueColor(9542052);
		}

		/// <summary>
		/// Sets only PrimaryColor, to the same value that InitializeAppearance gives BackColor.
		/// </summary>
		protected override void InitializeBorder(C1.Win.GaldaZo.ButtonStyleBase.ColorPair a)
		{
			a.PrimaryColor = C1.Win.GaldaZo.StyleBase.OpaqueColor(15790578);
		}

		/// <summary>
		/// Always false for this style.
		/// </summary>
		internal override bool HasGradient
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returns a color with IsEmpty true rather than a visible shade, as TextColor does.
		/// </summary>
		internal override Color HoverBackColor
		{
			get
			{
				return Color.Empty;
			}
		}

		/// <summary>
		/// Uses the same value as HoverBorderColor and as the brush CreateFillBrush returns when b
		/// is true.
		/// </summary>
		internal override Color PressedBackColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(16777215);
			}
		}

		internal override Color DisabledBackColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(9871267);
			}
		}

		internal override Color HoverBorderColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(16777215);
			}
		}

		internal override Color PressedBorderColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(9871267);
			}
		}

		/// <summary>
		/// This value also appears as the middle color of the Highlight slot and as the fill
		/// CreateFillBrush returns when b is false.
		/// </summary>
		internal override Color DisabledBorderColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(15724527);
			}
		}

		internal override Color FocusBorderColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(9871267);
			}
		}

		internal override Color TextColor
		{
			get
			{
				return Color.Empty;
			}
		}

		internal override Color HoverTextColor
		{
			get
			{
				// SystemColors values follow the Windows color settings, so HoverTextColor,
				// TrackColor, ThumbPressedColor and HighlightColor can change with the user's
				// theme while the OpaqueColor-based properties stay fixed.
				return SystemColors.Control;
			}
		}

		internal override Color PressedTextColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(9871267);
			}
		}

		internal override Color DisabledTextColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(9871267);
			}
		}

		internal override Color TrackColor
		{
			get
			{
				return SystemColors.ControlLightLight;
			}
		}

		internal override Color ThumbColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(9871267);
			}
		}

		internal override Color ThumbHoverColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(9871267);
			}
		}

		internal override Color ThumbPressedColor
		{
			get
			{
				return SystemColors.ControlDarkDark;
			}
		}

		internal override Color TickColor
		{
			get
			{
				// TickColor and ShadowColor share this value, which is also the first color of the
				// Checked entry in PopulateButtons.
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(8087109);
			}
		}

		internal override Color ShadowColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(8087109);
			}
		}

		internal override Color HighlightColor
		{
			get
			{
				return SystemColors.InactiveCaption;
			}
		}

		internal override Color GlyphColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(9871267);
			}
		}

		internal override Color SeparatorColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(9871267);
			}
		}

		/// <summary>
		/// Returns Thickness instead of a constant, so any change to Thickness changes ItemHeight
		/// as well.
		/// </summary>
		internal override int ItemHeight
		{
			get
			{
				return this.Thickness;
			}
		}

		internal override C1.Win.GaldaZo.ThumbType ThumbStyle
		{
			get
			{
				return C1.Win.GaldaZo.ThumbType.Rectangle;
			}
		}

		internal override Padding ContentPadding
		{
			get
			{
				// Padding(0) sets all four sides to zero.
				return new Padding(0);
			}
		}

		/// <summary>
		/// Returns a new SolidBrush on every call, and only b decides its color. The caller owns
		/// the brush and should dispose it.
		/// </summary>
		internal override Brush CreateFillBrush(Rectangle a, bool b, int c)
		{
			if (!b)
			{
				return new SolidBrush(C1.Win.GaldaZo.StyleBase.OpaqueColor(15724527));
			}
			return new SolidBrush(C1.Win.GaldaZo.StyleBase.OpaqueColor(16777215));
		}

		/// <summary>
		/// Builds a new linear gradient over rectangle a at an angle of e degrees. c is tested
		/// first, then b, then d, and the caller must dispose the returned brush.
		/// </summary>
		internal override Brush CreateButtonBrush(Rectangle a, bool b, bool c, bool d, int e)
		{
			// The end colors can be Color.Empty because the InterpolationColors assigned below
			// replace the two-color blend. GDI+ measures the angle clockwise from the x axis, so 0
			// runs left to right and 90 runs top to bottom.
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(a, Color.Empty, Color.Empty, (float)e);
			Color[] array;
			float[] array2;
			// When c is true, the brush ignores b and d.
			if (c)
			{
				array = new Color[]
				{
					C1.Win.GaldaZo.StyleBase.OpaqueColor(13407846),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(15181421),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(16560493),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(16755270),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(16747781),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(16761936)
				};
				array2 = new float[]
				{
					0f,
					0.05f,
					0.12f,
					0.45f,
					0.55f,
					1f
				};
			}
			else if (b)
			{
				array = new Color[]
				{
					C1.Win.GaldaZo.StyleBase.OpaqueColor(16709589),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(16442792),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(16765000),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(16770463)
				};
				array2 = new float[]
				{
					0f,
					0.38f,
					0.42f,
					1f
				};
			}
			else if (!d)
			{
				// Reached when both c and b are false. This branch and the final else build
				// identical arrays, so d does not change the result in this style.
				array = new Color[]
				{
					C1.Win.GaldaZo.StyleBase.OpaqueColor(14081759),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(14410468),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(13555159),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(14738919)
				};
				array2 = new float[]
				{
					0f,
					0.38f,
					0.42f,
					1f
				};
			}
			else
			{
				array = new Color[]
				{
					C1.Win.GaldaZo.StyleBase.OpaqueColor(14081759),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(14410468),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(13555159),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(14738919)
				};
				array2 = new float[]
				{
					0f,
					0.38f,
					0.42f,
					1f
				};
			}
			// Colors and Positions must have equal length, with positions starting at 0 and ending
			// at 1, or assigning InterpolationColors throws an ArgumentException. For example, a
			// four-stop blend over a 50-pixel-high rectangle at 90 degrees puts its stops at 0,
			// 19, 21 and 50 pixels, so the middle change happens within 2 pixels.
			ColorBlend colorBlend = new ColorBlend(array.Length);
			colorBlend.Colors = array;
			colorBlend.Positions = array2;
			linearGradientBrush.InterpolationColors = colorBlend;
			return linearGradientBrush;
		}

		/// <summary>
		/// Passes null to the ButtonStyleBase constructor and does nothing else.
		/// </summary>
		public Office2007BlackRenderer() : base(null)
		{
		}
	}
}
