using System.Drawing;
using C1.Framework.Platform;

namespace C1.Framework.Drawing.Gdi
{
	/// <summary>
	/// Every property returns a new ColorBrush built from the current system colour, so a caller
	/// gets a fresh brush on each read and a change to the system colours shows up on the next
	/// read.
	/// </summary>
	public static class SystemBrushes
	{
		// Gets a Brush whose color is the active window border color.
		public static Brush ActiveBorder
		{
			get
			{
				// A new brush is made on each get, so two reads of the same property are never the
				// same object.
				return new ColorBrush(SystemColors.ActiveBorder);
			}
		}

		// Gets a Brush whose color is the active window title bar color.
		public static Brush ActiveCaption
		{
			get
			{
				// The colour is read from SystemColors at the moment of the call and is not cached
				// here.
				return new ColorBrush(SystemColors.ActiveCaption);
			}
		}

		//  Gets a Brush whose color is the color of text in the active window's title bar.
		public static Brush ActiveCaptionText
		{
			get
			{
				return new ColorBrush(SystemColors.ActiveCaptionText);
			}
		}

		// Gets a Brush whose color is the application workspace color.
		// The application workspace is the area in a multiple-document view that is not being occupied by documents.
		public static Brush AppWorkspace
		{
			get
			{
				return new ColorBrush(SystemColors.AppWorkspace);
			}
		}

		// Gets a Brush whose color is the face color of user interface.
		public static Brush ButtonFace
		{
			get
			{
				return new ColorBrush(SystemColors.ButtonFace);
			}
		}

		// Gets a Brush whose color is the highlight color of user interface.
		public static Brush ButtonHighlight
		{
			get
			{
				return new ColorBrush(SystemColors.ButtonHighlight);
			}
		}

		// Gets a Brush whose color is the shadow color of user interface.
		public static Brush ButtonShadow
		{
			get
			{
				return new ColorBrush(SystemColors.ButtonShadow);
			}
		}

		// Gets a Brush whose color is the face color of user interface controls.
		public static Brush Control
		{
			get
			{
				return new ColorBrush(SystemColors.Control);
			}
		}

		// Gets a Brush whose color is the shadow color of system.
		public static Brush ControlDark
		{
			get
			{
				return new ColorBrush(SystemColors.ControlDark);
			}
		}

		// Gets a Brush whose color is the dark shadow color of user interface controls.
		public static Brush ControlDarkDark
		{
			get
			{
				return new ColorBrush(SystemColors.ControlDarkDark);
			}
		}

		// Gets a Brush whose color is the light color of user interface controls.
		public static Brush ControlLight
		{
			get
			{
				return new ColorBrush(SystemColors.ControlLight);
			}
		}

		// Gets a Brush whose color is a very light color of user interface controls.
		public static Brush ControlLightLight
		{
			get
			{
				return new ColorBrush(SystemColors.ControlLightLight);
			}
		}

		// Gets a Brush whose color is the color of text on user interface controls.
		public static Brush ControlText
		{
			get
			{
				return new ColorBrush(SystemColors.ControlText);
			}
		}

		// Gets a Brush whose color is the desktop color.
		public static Brush Desktop
		{
			get
			{
				// The brush holds the colour it was built with and does not follow later changes
				// to the desktop colour.
				return new ColorBrush(SystemColors.Desktop);
			}
		}

		// Gets a Brush whose color is the light color of a horizontal gradient to the right of the active window's title bar.
		public static Brush GradientActiveCaption
		{
			get
			{
				return new ColorBrush(SystemColors.GradientActiveCaption);
			}
		}

		// Gets a Brush whose color is the light color of a horizontal gradient to the right of the control's title bar.
		public static Brush GradientInactiveCaption
		{
			get
			{
				return new ColorBrush(SystemColors.GradientInactiveCaption);
			}
		}

		// Gets a Brush whose color is the grayed (disabled) text color.
		public static Brush GrayText
		{
			get
			{
				// This is the colour to use for disabled text on controls.
				return new ColorBrush(SystemColors.GrayText);
			}
		}

		// Gets a Brush whose color is the highlight color of control.
		public static Brush Highlight
		{
			get
			{
				return new ColorBrush(SystemColors.Highlight);
			}
		}

		// Gets a Brush whose color is the text color of control.
		public static Brush HighlightText
		{
			get
			{
				return new ColorBrush(SystemColors.HighlightText);
			}
		}

		// Gets a Brush whose color is the color used to designate hot-tracked items.
		public static Brush HotTrack
		{
			get
			{
				return new ColorBrush(SystemColors.HotTrack);
			}
		}

		// Gets a Brush whose color is the border color of an inactive window.
		public static Brush InactiveBorder
		{
			get
			{
				return new ColorBrush(SystemColors.InactiveBorder);
			}
		}

		// Gets a Brush whose color is the color of an inactive window's title bar.
		public static Brush InactiveCaption
		{
			get
			{
				return new ColorBrush(SystemColors.InactiveCaption);
			}
		}

		// Gets a Brush whose color is the color of text in an inactive window's title bar.
		public static Brush InactiveCaptionText
		{
			get
			{
				return new ColorBrush(SystemColors.InactiveCaptionText);
			}
		}

		// Gets a Brush whose color is the background color of the tooltip color.
		public static Brush Info
		{
			get
			{
				// Info and InfoText are meant to be used as a pair, background and text, for
				// tooltips.
				return new ColorBrush(SystemColors.Info);
			}
		}

		// Gets a Brush whose color is the text color of the tooltip color.
		public static Brush InfoText
		{
			get
			{
				return new ColorBrush(SystemColors.InfoText);
			}
		}

		// Gets a Brush whose color is the background color of the menu.
		public static Brush Menu
		{
			get
			{
				return new ColorBrush(SystemColors.Menu);
			}
		}

		// Gets a Brush whose color is the background color of the menu bar.
		public static Brush MenuBar
		{
			get
			{
				return new ColorBrush(SystemColors.MenuBar);
			}
		}

		// Gets a Brush whose color is the the color used to highlight menu items when the menu appears as a flat menu.
		public static Brush MenuHighlight
		{
			get
			{
				return new ColorBrush(SystemColors.MenuHighlight);
			}
		}

		// Gets a Brush whose color is the text color of menu.
		public static Brush MenuText
		{
			get
			{
				return new ColorBrush(SystemColors.MenuText);
			}
		}

		// Gets a Brush whose color is the background color of the scroll bar.
		public static Brush ScrollBar
		{
			get
			{
				return new ColorBrush(SystemColors.ScrollBar);
			}
		}

		// Gets a Brush whose color is the background color of the document area.
		public static Brush Window
		{
			get
			{
				return new ColorBrush(SystemColors.Window);
			}
		}

		// Gets a Brush whose color is the color of the window frame.
		public static Brush WindowFrame
		{
			get
			{
				return new ColorBrush(SystemColors.WindowFrame);
			}
		}

		// Gets a Brush whose color is the text color of the document area.
		public static Brush WindowText
		{
			get
			{
				// WindowText is the colour intended for text drawn over the Window colour.
				return new ColorBrush(SystemColors.WindowText);
			}
		}
	}
}
