/*
 * Supplies the Office2007Blue color scheme to the ButtonStyleBase framework: its VisualStyle
 * value, four color slots, two six-state appearance tables, background and border defaults, fixed
 * color properties and two brush factories. The Populate and Initialize overrides only write into
 * objects supplied by the caller and keep no state of their own. Unlike the Black and Silver
 * renderers, CreateButtonBrush here takes its gradients from both tables, so editing one of those
 * entries can call for a matching edit in the brush code.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.GaldaZo;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Every member except the constructor overrides a base member. ItemHeight follows Thickness,
	/// and the two Create methods are the only members whose result depends on their arguments.
	/// </summary>
	internal class Office2007BlueRenderer : C1.Win.GaldaZo.ButtonStyleBase
	{
		/// <summary>
		/// Each Office 2007 renderer returns its own VisualStyle member, and this one returns
		/// Office2007Blue.
		/// </summary>
		public override C1.Win.GaldaZo.VisualStyle Style
		{
			get
			{
				return C1.Win.GaldaZo.VisualStyle.Office2007Blue;
			}
		}

		/// <summary>
		/// Assigns through the indexer, so each of the four slots is added if it is missing and
		/// replaced if it is present. Calling this method twice leaves the same four entries.
		/// </summary>
		protected override void PopulateSlotColors(Dictionary<C1.Win.GaldaZo.ButtonStyleBase.ColorSlot, C1.Win.GaldaZo.ButtonStyleBase.ButtonColors> a)
		{
			// Primary, Secondary and Highlight share the same third color, OpaqueColor(11782113),
			// which Hover in PopulateNormalButtons also uses as its first color.
			a[C1.Win.GaldaZo.ButtonStyleBase.ColorSlot.Primary] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonColors(Color.Black, C1.Win.GaldaZo.StyleBase.OpaqueColor(15397627), C1.Win.GaldaZo.StyleBase.OpaqueColor(11782113));
			a[C1.Win.GaldaZo.ButtonStyleBase.ColorSlot.Secondary] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonColors(Color.Black, C1.Win.GaldaZo.StyleBase.OpaqueColor(16777215), C1.Win.GaldaZo.StyleBase.OpaqueColor(11782113));
			a[C1.Win.GaldaZo.ButtonStyleBase.ColorSlot.Highlight] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonColors(Color.Black, C1.Win.GaldaZo.StyleBase.OpaqueColor(15724527), C1.Win.GaldaZo.StyleBase.OpaqueColor(11782113));
			// Only Accent has a first color other than Color.Black.
			a[C1.Win.GaldaZo.ButtonStyleBase.ColorSlot.Accent] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonColors(C1.Win.GaldaZo.StyleBase.OpaqueColor(12040119), C1.Win.GaldaZo.StyleBase.OpaqueColor(15724527), C1.Win.GaldaZo.StyleBase.OpaqueColor(11647942));
		}

		/// <summary>
		/// Fills the six ButtonState keys. Entries built with a color array and a positions array
		/// pair them index for index, so the two arrays must stay the same length.
		/// </summary>
		protected override void PopulateNormalButtons(Dictionary<C1.Win.GaldaZo.ButtonStyleBase.ButtonState, C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance> a)
		{
			// Color.Empty has an ARGB value of zero and IsEmpty true, so it stands for no color
			// rather than black.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Normal] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(Color.Empty, Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(12040119), C1.Win.GaldaZo.StyleBase.OpaqueColor(15592941), C1.Win.GaldaZo.StyleBase.OpaqueColor(9276813), Color.Empty);
			// The last color matches the middle color of the Primary slot.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Hover] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(11782113), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(5002076), C1.Win.GaldaZo.StyleBase.OpaqueColor(15397627));
			// Every color of Pressed comes from PlaceholderColor, including the fifth, which Black
			// and Silver set to a fixed value in this table.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Pressed] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor);
			// This four-stop gradient, with equal second and third colors, is the one
			// CreateButtonBrush returns when c, b and d are false, false and true.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Disabled] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(11519199), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), C1.Win.GaldaZo.StyleBase.OpaqueColor(16775371), C1.Win.GaldaZo.StyleBase.OpaqueColor(5002076), new Color[]
			{
				C1.Win.GaldaZo.StyleBase.OpaqueColor(15003902),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(13623283),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(13623283),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(15266301)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// Color.FromArgb(96, Color.White) is white at an alpha of 96 out of 255, roughly 38
			// percent opaque. These four stops are also the gradient CreateButtonBrush uses when c
			// is false and b is true.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Focused] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(14405273), Color.FromArgb(96, Color.White), C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), C1.Win.GaldaZo.StyleBase.OpaqueColor(16775371), C1.Win.GaldaZo.StyleBase.OpaqueColor(5002076), new Color[]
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
			// The six colors and the stops at 0, 0.05, 0.12, 0.45, 0.55 and 1 are the ones
			// CreateButtonBrush uses when c is true.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Checked] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(11642226), Color.FromArgb(96, Color.White), C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), C1.Win.GaldaZo.StyleBase.OpaqueColor(16775371), C1.Win.GaldaZo.StyleBase.OpaqueColor(5002076), new Color[]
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
		/// Builds the table keyed by ButtonType. None of the values depend on the ButtonType
		/// argument, so every type gets the same six entries.
		/// </summary>
		protected override void PopulateButtons(Dictionary<C1.Win.GaldaZo.ButtonStyleBase.ButtonState, C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance> a, C1.Win.GaldaZo.ButtonType b)
		{
			// OpaqueColor(10073819), the first color here, is repeated by DisabledBackColor,
			// PressedBorderColor, FocusBorderColor, PressedTextColor, DisabledTextColor,
			// ThumbColor, ThumbHoverColor, GlyphColor and SeparatorColor. This gradient is also
			// what CreateButtonBrush returns when c, b and d are all false.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Normal] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(10073819), Color.FromArgb(96, Color.White), C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), C1.Win.GaldaZo.StyleBase.OpaqueColor(15592941), C1.Win.GaldaZo.StyleBase.OpaqueColor(9276813), new Color[]
			{
				C1.Win.GaldaZo.StyleBase.OpaqueColor(13163502),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(13229558),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(12374249),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(13689335)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// Hover keeps Normal's gradient unchanged, clears the second and fourth colors, and
			// changes the fifth.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Hover] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(10073819), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(1393291), new Color[]
			{
				C1.Win.GaldaZo.StyleBase.OpaqueColor(13163502),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(13229558),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(12374249),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(13689335)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// Pressed is built entirely from PlaceholderColor.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Pressed] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor);
			// Disabled has the same gradient and fifth color as Hover but keeps the
			// semi-transparent white second color.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Disabled] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(10073819), Color.FromArgb(96, Color.White), C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(1393291), new Color[]
			{
				C1.Win.GaldaZo.StyleBase.OpaqueColor(13163502),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(13229558),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(12374249),
				C1.Win.GaldaZo.StyleBase.OpaqueColor(13689335)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// These four colors match Focused in the Black and Silver PopulateButtons tables.
			a[C1.Win.GaldaZo.ButtonStyleBase.ButtonState.Focused] = new C1.Win.GaldaZo.ButtonStyleBase.ButtonAppearance(C1.Win.GaldaZo.StyleBase.OpaqueColor(10073819), Color.FromArgb(96, Color.White), C1.Win.GaldaZo.StyleBase.OpaqueColor(5668273), Color.Empty, C1.Win.GaldaZo.StyleBase.OpaqueColor(1393291), new Color[]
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
			// These six colors appear in CreateButtonBrush of the Black and Silver renderers, not
			// in this one.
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
		/// Runs the base setup first, so these three assignments override whatever the base writes
		/// to the same properties, while any other properties keep the base values.
		/// </summary>
		protected override void InitializeAppearance(C1.Win.GaldaZo.StyleBase.AppearanceSettings a)
		{
			base.InitializeAppearance(a);
			a.BackColor = C1.Win.GaldaZo.StyleBase.OpaqueColor(14938111);
			a.BorderColor = C1.Win.GaldaZo.StyleBase.OpaqueColor(10143487);
			a.SelectionBackColor = C1.Win.GaldaZo.StyleBase.OpaqueColor(7314905);
		}

		protected override void InitializeBorder(C1.Win.GaldaZo.ButtonStyleBase.ColorPair a)
		{
			// Sets PrimaryColor to the same value as BackColor in InitializeAppearance.
			a.PrimaryColor = C1.Win.GaldaZo.StyleBase.OpaqueColor(14938111);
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
				// Empty, with IsEmpty true, in the same way as TextColor.
				return Color.Empty;
			}
		}

		internal override Color PressedBackColor
		{
			get
			{
				// Shares its value with HoverBorderColor and with the brush CreateFillBrush
				// returns when b is true.
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(16777215);
			}
		}

		internal override Color DisabledBackColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(10073819);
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
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(10073819);
			}
		}

		internal override Color DisabledBorderColor
		{
			get
			{
				// Also the middle color of the Highlight and Accent slots and the color
				// CreateFillBrush uses when b is false.
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(15724527);
			}
		}

		internal override Color FocusBorderColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(10073819);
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
				// SystemColors entries follow the Windows color settings, so HoverTextColor,
				// TrackColor, ThumbPressedColor and HighlightColor can change with the theme.
				return SystemColors.Control;
			}
		}

		internal override Color PressedTextColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(10073819);
			}
		}

		internal override Color DisabledTextColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(10073819);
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
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(10073819);
			}
		}

		internal override Color ThumbHoverColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(10073819);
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
				// TickColor and ShadowColor are equal, and both match the first color of Checked
				// in PopulateButtons.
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
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(10073819);
			}
		}

		internal override Color SeparatorColor
		{
			get
			{
				return C1.Win.GaldaZo.StyleBase.OpaqueColor(10073819);
			}
		}

		internal override int ItemHeight
		{
			get
			{
				// Follows Thickness, so the two values always match.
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
				// Zero on all four sides.
				return new Padding(0);
			}
		}

		/// <summary>
		/// Returns a new SolidBrush whose color depends only on b. The caller owns the brush and
		/// should dispose it.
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
		/// Returns a new gradient brush over rectangle a at e degrees, with stops chosen by testing
		/// c, then b, then d. The brush must be disposed by the caller.
		/// </summary>
		internal override Brush CreateButtonBrush(Rectangle a, bool b, bool c, bool d, int e)
		{
			// The Color.Empty end colors are discarded once InterpolationColors is assigned. The
			// angle turns clockwise from the x axis, so 90 gives a top-to-bottom gradient.
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(a, Color.Empty, Color.Empty, (float)e);
			Color[] array;
			float[] array2;
			// A true c takes priority over both b and d.
			if (c)
			{
				array = new Color[]
				{
					C1.Win.GaldaZo.StyleBase.OpaqueColor(12630437),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(14734514),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(15392959),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(15711607),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(251635768),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(16766038)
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
					C1.Win.GaldaZo.StyleBase.OpaqueColor(16776418),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(16771222),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(16767349),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(16770981)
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
				// In this renderer d selects between two different gradients, unlike the Black and
				// Silver renderers, where both branches are identical.
				array = new Color[]
				{
					C1.Win.GaldaZo.StyleBase.OpaqueColor(13163502),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(13229558),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(12374249),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(13689335)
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
					C1.Win.GaldaZo.StyleBase.OpaqueColor(15003902),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(13623283),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(13623283),
					C1.Win.GaldaZo.StyleBase.OpaqueColor(15266301)
				};
				array2 = new float[]
				{
					0f,
					0.38f,
					0.42f,
					1f
				};
			}
			// Colors and Positions must match in length and run from 0 to 1, or assigning
			// InterpolationColors throws an ArgumentException. For example, over a rectangle 40
			// pixels high at 90 degrees, the six-stop blend puts its stops at 0, 2, 4.8, 18, 22
			// and 40 pixels.
			ColorBlend colorBlend = new ColorBlend(array.Length);
			colorBlend.Colors = array;
			colorBlend.Positions = array2;
			linearGradientBrush.InterpolationColors = colorBlend;
			return linearGradientBrush;
		}

		/// <summary>
		/// Hands null to the ButtonStyleBase constructor, with no further setup.
		/// </summary>
		public Office2007BlueRenderer() : base(null)
		{
		}
	}
}
