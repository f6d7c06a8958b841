/*
 * Supplies the Office2007Silver color scheme to the ButtonStyleBase framework: its VisualStyle
 * value, four color slots, two six-state appearance tables, background and border defaults, fixed
 * color properties and two brush factories. The Populate and Initialize overrides only fill
 * objects passed in by the caller and hold no state between calls. The PopulateNormalButtons table
 * is identical to the Black renderer's, while PopulateButtons and CreateButtonBrush share their
 * own gradients, so a change in one usually needs the same change in the other.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.GaldaZo;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Except for the constructor, every member overrides a base member. Only ItemHeight and the
	/// two Create methods compute anything; the rest return constants.
	/// </summary>
	internal class Office2007SilverRenderer : C1.Win.GaldaZo.ButtonStyleBase
	{
		/// <summary>
		/// Returns Office2007Silver, the value that distinguishes this renderer from its Black and
		/// Blue counterparts.
		/// </summary>
		public override C1.Win.GaldaZo.VisualStyle Style
		{
			get
			{
				return C1.Win.GaldaZo.VisualStyle.Office2007Silver;
			}
		}

		/// <summary>
		/// Indexer assignment adds or replaces each of the four slots, so repeated calls overwrite
		/// instead of failing on duplicate keys.
		/// </summary>
		protected override void PopulateSlotColors(Dictionary<C1.Win.GaldaZo.ButtonStyleBase.ColorSlot, C1.Win.GaldaZo.ButtonStyleBase.ButtonColors> a)
		{
			// In this style the four slots have four different third colors, while Black and Blue
			// repeat one third color across several slots.
			a[C1.Win.GaldaZo.ButtonStyleBase.ColorSlot.Primary] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonColors(Color.Black, C1.Win.GaldaZo.StyleBase.OpaqueColor(15264492), C1.Win.GaldaZo.StyleBase.OpaqueColor(11121080));
			a[C1.Win.GaldaZo.ButtonStyleBase.ColorSlot.Secondary] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonColors(Color.Black, C1.Win.GaldaZo.StyleBase.OpaqueColor(16777215), C1.Win.GaldaZo.StyleBase.OpaqueColor(10790052));
			a[C1.Win.GaldaZo.ButtonStyleBase.ColorSlot.Highlight] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonColors(Color.Black, C1.Win.GaldaZo.StyleBase.OpaqueColor(15724527), C1.Win.GaldaZo.StyleBase.OpaqueColor(11782113));
			// Accent alone starts with a color other than Color.Black.
			a[C1.Win.GaldaZo.ButtonStyleBase.ColorSlot.Accent] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonColors(C1.Win.GaldaZo.StyleBase.OpaqueColor(12040119), C1.Win.GaldaZo.StyleBase.OpaqueColor(15724527), C1.Win.GaldaZo.StyleBase.OpaqueColor(11647942));
		}

		/// <summary>
		/// Fills the six ButtonState keys with the same values as the Black renderer's
		/// PopulateNormalButtons, entry for entry.
		/// </summary>
		protected override void PopulateNormalButtons(Dictionary<C1.Win.GaldaZo.ButtonStyleBase.ButtonState, C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance> a)
		{
			// Color.Empty, with an ARGB value of zero and IsEmpty true, marks the first, second
			// and last places as carrying no color.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Normal] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(Color.Empty, Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(12040119), C1.Win.GaldaZo.StyleBase.OpaqueColor(15592941), C1.Win.GaldaZo.StyleBase.OpaqueColor(9276813), Color.Empty);
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Hover] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(9013641), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(8158332), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(5002076), C1.Win.GaldaZo.StyleBase.OpaqueColor(15263976));
			// Apart from a fixed fifth color, which Hover, Disabled, Focused and Checked also use,
			// every color comes from PlaceholderColor.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Pressed] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, C1.Win.GaldaZo.StyleBase.OpaqueColor(5002076), this.PlaceholderColor);
			// Four colors pair with positions 0, 0.38, 0.42 and 1, and the two middle colors are
			// equal.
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
			// The alpha of 96 out of 255 in Color.FromArgb(96, Color.White) leaves white about 38
			// percent opaque.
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
			// Six colors pair with six positions, so the two arrays must change length together.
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
		/// Builds the table keyed by ButtonType. The ButtonType argument does not affect any value
		/// below, so every type gets the same six entries.
		/// </summary>
		protected override void PopulateButtons(Dictionary<C1.Win.GaldaZo.ButtonStyleBase.ButtonState, C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance> a, C1.Win.GaldaZo.ButtonType b)
		{
			// OpaqueColor(13093064) recurs in DisabledBackColor, PressedBorderColor,
			// FocusBorderColor, PressedTextColor, DisabledTextColor, ThumbColor, ThumbHoverColor,
			// GlyphColor and SeparatorColor. This gradient is also the one CreateButtonBrush uses
			// whenever c and b are both false.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Normal] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(13093064), Color.FromArgb(96, Color.White), C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), C1.Win.GaldaZo.StyleBase.OpaqueColor(15592941), C1.Win.GaldaZo.StyleBase.OpaqueColor(9276813), new Color[]
			{
				C1.Win.GaldaZo.StyleBase.OpaqueColor(15856627),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(15790834),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(15198958),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(16185336)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// Hover keeps Normal's gradient, leaves its second and fourth colors empty, and uses a
			// different fifth color.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Hover] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(13093064), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(1393291), new Color[]
			{
				C1.Win.GaldaZo.StyleBase.OpaqueColor(15856627),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(15790834),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(15198958),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(16185336)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// Pressed consists only of PlaceholderColor values.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Pressed] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor);
			// Disabled matches Hover except that it restores the semi-transparent white second
			// color.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Disabled] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(13093064), Color.FromArgb(96, Color.White), C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(1393291), new Color[]
			{
				C1.Win.GaldaZo.StyleBase.OpaqueColor(15856627),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(15790834),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(15198958),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(16185336)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// CreateButtonBrush returns this same gradient when c is false and b is true.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Focused] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(13093064), Color.FromArgb(96, Color.White), C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(1393291), new Color[]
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
			// CreateButtonBrush returns this same six-stop gradient when c is true.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Checked] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(8087109), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), C1.Win.GaldaZo.StyleBase.OpaqueColor(16775371), C1.Win.GaldaZo.StyleBase.OpaqueColor(5002076), new Color[]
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
		/// Sets three properties without calling the base method, so the rest of the settings
		/// object keeps its previous values. Unlike Black, BorderColor and SelectionBackColor
		/// differ here.
		/// </summary>
		protected override void InitializeAppearance(C1.Win.GaldaZo.StyleBase.AppearanceSettings a)
		{
			a.BackColor = C1.Win.GaldaZo.StyleBase.OpaqueColor(15790578);
			a.BorderColor = C1.Win.GaldaZo.StyleBase.OpaqueColor(7237007);
			a.SelectionBackColor = C1.Win.GaldaZo.StyleBase.OpaqueColor(10855613);
		}

		protected override void InitializeBorder(C1.Win.GaldaZo.ButtonStyleBase.ColorPair a)
		{
			// Uses the same value as BackColor in InitializeAppearance.
			a.PrimaryColor = C1.Win.GaldaZo.StyleBase.OpaqueColor(15790578);
		}

		internal override bool HasGradient
		{
			get
			{
				// Always false for this style.
				return false;
			}
		}

		internal override Color HoverBackColor
		{
			get
			{
				// Color.Empty, as in TextColor, so IsEmpty is true.
				return Color.Empty;
			}
		}

		internal override Color PressedBackColor
		{
			get
			{
				// Same value as HoverBorderColor and as the fill CreateFillBrush uses when b is
				// true.
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(16777215);
			}
		}

		internal override Color DisabledBackColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(13093064);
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
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(13093064);
			}
		}

		internal override Color DisabledBorderColor
		{
			get
			{
				// Also the middle color of the Highlight and Accent slots and the fill
				// CreateFillBrush uses when b is false.
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(15724527);
			}
		}

		internal override Color FocusBorderColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(13093064);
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
				// SystemColors entries track the Windows color settings, so this property,
				// TrackColor, ThumbPressedColor and HighlightColor can shift with the theme.
				return SystemColors.Control;
			}
		}

		internal override Color PressedTextColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(13093064);
			}
		}

		internal override Color DisabledTextColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(13093064);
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
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(13093064);
			}
		}

		internal override Color ThumbHoverColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(13093064);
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
				// TickColor and ShadowColor match each other and the first color of Checked in
				// PopulateButtons.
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
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(13093064);
			}
		}

		internal override Color SeparatorColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(13093064);
			}
		}

		internal override int ItemHeight
		{
			get
			{
				// Tied to Thickness instead of a constant.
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
				// Zero padding on every side.
				return new Padding(0);
			}
		}

		/// <summary>
		/// Creates a new SolidBrush whose color is chosen by b alone. The caller owns it and should
		/// dispose it.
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
		/// Builds a new gradient over rectangle a, angled e degrees, testing c first, then b, then
		/// d. The caller must dispose the brush.
		/// </summary>
		internal override Brush CreateButtonBrush(Rectangle a, bool b, bool c, bool d, int e)
		{
			// The empty end colors do not matter because InterpolationColors replaces them. GDI+
			// turns the angle clockwise from the x axis, so 90 draws from top to bottom.
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(a, Color.Empty, Color.Empty, (float)e);
			Color[] array;
			float[] array2;
			// When c is true, neither b nor d has any effect.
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
				// Reached when c and b are false. This branch and the final else hold identical
				// arrays, so d does not change the output in this style.
				array = new Color[]
				{
					C1.Win.GaldaZo.StyleBase.OpaqueColor(15856627),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(15790834),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(15198958),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(16185336)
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
					C1.Win.GaldaZo.StyleBase.OpaqueColor(15856627),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(15790834),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(15198958),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(16185336)
				};
				array2 = new float[]
				{
					0f,
					0.38f,
					0.42f,
					1f
				};
			}
			// Colors and Positions must have the same length and run from 0 to 1, or setting
			// InterpolationColors throws an ArgumentException. For example, on a 100-pixel-high
			// rectangle at 90 degrees, the four-stop blend changes color sharply between 38 and 42
			// pixels.
			ColorBlend colorBlend = new ColorBlend(array.Length);
			colorBlend.Colors = array;
			colorBlend.Positions = array2;
			linearGradientBrush.InterpolationColors = colorBlend;
			return linearGradientBrush;
		}

		/// <summary>
		/// Passes null to the ButtonStyleBase constructor and adds nothing else.
		/// </summary>
		public Office2007SilverRenderer() : base(null)
		{
		}
	}
}
