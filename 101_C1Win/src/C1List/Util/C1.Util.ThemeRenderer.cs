/*
 * Paints parts of the TREEVIEW, TAB, HEADER, BUTTON, COMBOBOX, TOOLBAR, TRACKBAR, SCROLLBAR and
 * EDIT theme classes onto a GDI+ Graphics through UxTheme.dll. Each Draw method stores the
 * Graphics' device context in the shared hdc field. On first use it opens the theme handle for its
 * class against the owner control's window and caches it in a field. It then maps its arguments to
 * numeric part and state ids and calls DrawThemeBackgroundRaw, releasing the device context in a
 * finally block. Cached handles stay open until ReleaseThemeHandles or Dispose closes them, and
 * the next draw after that reopens them.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace C1.Win.C1List.Util {
	/// <summary>
	/// A top-level class without an access modifier, so it is internal. It owns up to nine theme
	/// handles, one per class, and must be disposed to close them; because Dispose is implemented
	/// explicitly, that goes through an IDisposable reference or a using statement.
	/// </summary>
	class ThemeRenderer:IDisposable {
		/// <summary>
		/// UxTheme entry points bound by exact name with Unicode marshalling, so class-name strings
		/// reach the wide-character API and native BOOL results marshal to bool.
		/// </summary>
		[DllImport("UxTheme.dll", CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true)]
		static extern bool IsThemeActive();
		[DllImport("UxTheme.dll", CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true)]
		static extern bool IsAppThemed();
		/// <summary>
		/// Returns a theme handle for the window and class list, or zero when no theme data
		/// matches; a zero result leaves the cached field at zero, so the next draw tries to open
		/// it again.
		/// </summary>
		[DllImport("UxTheme.dll", CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true)]
		static extern IntPtr OpenThemeData(IntPtr hwnd, String classList);
		[DllImport("UxTheme.dll", CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true)]
		static extern IntPtr CloseThemeData(IntPtr theme);
		/// <summary>
		/// Paints a part and state into the device context within rect, limited to clipRect; both
		/// rectangles go by reference because the native API takes pointers.
		/// </summary>
		[DllImport("UxTheme.dll", CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true)]
		static extern IntPtr DrawThemeBackground(IntPtr theme, IntPtr hdc, int partId, int stateId, ref C1.Util.NativeMethods.NativeRect rect, ref C1.Util.NativeMethods.NativeRect clipRect);
		[DllImport("UxTheme.dll", CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true)]
		static extern IntPtr DrawThemeParentBackground(IntPtr hwnd, IntPtr hdc, ref C1.Util.NativeMethods.NativeRect rect);
		[DllImport("UxTheme.dll", CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true)]
		static extern bool IsThemeBackgroundPartiallyTransparent(IntPtr theme, int partId, int stateId);
		[DllImport("UxTheme.dll", CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true)]
		static extern bool DrawThemeEdge(IntPtr theme, IntPtr hdc, int partId, int stateId, ref C1.Util.NativeMethods.NativeRect destRect, uint edge, uint flags, ref C1.Util.NativeMethods.NativeRect contentRect);
		/// <summary>
		/// Window whose Handle opens every theme and whose client rectangle clips the InClient
		/// draws; reading Handle creates the window if it does not exist yet, and a null owner
		/// makes any draw throw.
		/// </summary>
		protected System.Windows.Forms.Control ownerControl = null;
		/// <summary>
		/// Device context of the Graphics being drawn; each Draw method sets it right before
		/// drawing and it is valid only until that method's finally releases it, while
		/// DrawThemeBackgroundRaw reads it instead of taking a parameter.
		/// </summary>
		IntPtr hdc = System.IntPtr.Zero;
		/// <summary>
		/// Cached theme handles stay zero until first opened; the BUTTON handle is shared by the
		/// button, radio, check box and group box draws, and the SCROLLBAR handle by the five
		/// scroll-bar draws.
		/// </summary>
		IntPtr tabTheme = System.IntPtr.Zero;
		IntPtr headerTheme = System.IntPtr.Zero;
		IntPtr buttonTheme = System.IntPtr.Zero;
		IntPtr comboBoxTheme = System.IntPtr.Zero;
		IntPtr treeViewTheme = System.IntPtr.Zero;
		IntPtr toolBarTheme = System.IntPtr.Zero;
		IntPtr trackBarTheme = System.IntPtr.Zero;
		IntPtr scrollBarTheme = System.IntPtr.Zero;
		IntPtr editTheme = System.IntPtr.Zero;
		internal ThemeRenderer(Control control) {
			ownerControl = control;
		}
		/// <summary>
		/// Creates a renderer only when the referenced variable is null and reports whether it did:
		/// a null variable gets a new instance and true, while a second call leaves the existing
		/// renderer, even one made for another control, and returns false.
		/// </summary>
		internal static bool TryCreate(Control control, ref ThemeRenderer renderer) {
			if(renderer==null) {
				renderer = new ThemeRenderer(control);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Only closes the cached handles; the owner control is left untouched.
		/// </summary>
		void IDisposable.Dispose() {
			ReleaseThemeHandles();
		}
		/// <summary>
		/// Closes each open handle and zeroes its field, so a repeated call does nothing and later
		/// draws reopen handles on demand; it is virtual, so a derived class can extend the
		/// release.
		/// </summary>
		internal virtual void ReleaseThemeHandles() {
			if(tabTheme!=System.IntPtr.Zero) {
				CloseThemeData(tabTheme);
				tabTheme = System.IntPtr.Zero;
			}
			if(headerTheme!=System.IntPtr.Zero) {
				CloseThemeData(headerTheme);
				headerTheme = System.IntPtr.Zero;
			}
			if(buttonTheme!=System.IntPtr.Zero) {
				CloseThemeData(buttonTheme);
				buttonTheme = System.IntPtr.Zero;
			}
			if(comboBoxTheme!=System.IntPtr.Zero) {
				CloseThemeData(comboBoxTheme);
				comboBoxTheme = System.IntPtr.Zero;
			}
			if(treeViewTheme!=System.IntPtr.Zero) {
				CloseThemeData(treeViewTheme);
				treeViewTheme = System.IntPtr.Zero;
			}
			if(toolBarTheme!=System.IntPtr.Zero) {
				CloseThemeData(toolBarTheme);
				toolBarTheme = System.IntPtr.Zero;
			}
			if(trackBarTheme!=System.IntPtr.Zero) {
				CloseThemeData(trackBarTheme);
				trackBarTheme = System.IntPtr.Zero;
			}
			if(scrollBarTheme!=System.IntPtr.Zero) {
				CloseThemeData(scrollBarTheme);
				scrollBarTheme = System.IntPtr.Zero;
			}
			if(editTheme!=System.IntPtr.Zero) {
				CloseThemeData(editTheme);
				editTheme = System.IntPtr.Zero;
			}
		}
		/// <summary>
		/// Asks UxTheme whether the application uses visual styles; any exception from the native
		/// call, such as a missing DLL or entry point, yields false.
		/// </summary>
		internal static bool IsThemed {
			get {
				try {
					return IsAppThemed();
				} catch {
				}
				return false;
			}
		}
		/// <summary>
		/// Reports whether visual styles are active, in the same pattern, returning false when the
		/// native call throws.
		/// </summary>
		internal static bool IsVisualStylesActive() {
			try {
				return IsThemeActive();
			} catch {
				return false;
			}
		}
		internal void DrawTreeView(Graphics g, Rectangle bounds,  bool expanded) {
			// Clip bounds are read before GetHdc because the Graphics cannot be used while its
			// device context is taken; the Raw draw then limits painting to this clip.
			Rectangle clip = Rectangle.Round(g.ClipBounds);
			hdc = g.GetHdc();
			try {
				if(treeViewTheme==System.IntPtr.Zero) {
					treeViewTheme = OpenThemeData(ownerControl.Handle, "TREEVIEW");
				}
				// Expanded maps to state 2 and collapsed to state 1 of part 2.
				int state = expanded?2:1;
				DrawThemeBackgroundRaw(treeViewTheme, 2, state, bounds, clip);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawTabItem(Graphics g, Rectangle bounds,  bool vertical) {
			hdc = g.GetHdc();
			try {
				if(tabTheme==System.IntPtr.Zero) {
					tabTheme = OpenThemeData(ownerControl.Handle, "TAB");
				}
				// Part 10 by default and 9 when vertical; the state is fixed at 1 and drawing is
				// clipped to the owner's client rectangle.
				int part = 10;
				if(vertical) {
					part = 9;
				}
				DrawThemeBackgroundInClient(tabTheme, part, 1, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawTabItemState(Graphics g, Rectangle bounds,  ThemeItemState itemState) {
			hdc = g.GetHdc();
			try {
				if(tabTheme==System.IntPtr.Zero) {
					tabTheme = OpenThemeData(ownerControl.Handle, "TAB");
				}
				int part = 1;
				int state = 1;
				// Remaps item states: Selected (4) becomes 3, Disabled (5) becomes 4, Hot stays 2,
				// and both Normal and Pressed give 1.
				if(itemState==ThemeItemState.Selected) {
					state = 3;
				} else if(itemState==ThemeItemState.Disabled) {
					state = 4;
				} else if(itemState==ThemeItemState.Hot) {
					state = 2;
				}
				DrawThemeBackgroundInClient(tabTheme, part, state, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawHeader(Graphics g, Rectangle bounds,  ThemeItemState itemState) {
			hdc = g.GetHdc();
			try {
				if(headerTheme==System.IntPtr.Zero) {
					headerTheme = OpenThemeData(ownerControl.Handle, "HEADER");
				}
				int part = 1;
				// The ThemeItemState value passes straight through as the state id, e.g. Pressed
				// gives 3.
				DrawThemeBackgroundInClient(headerTheme,  part, (int)itemState, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawButton(Graphics g, Rectangle bounds, ThemeItemState itemState) {
			Rectangle clip = Rectangle.Round(g.ClipBounds);
			hdc = g.GetHdc();
			try {
				if(buttonTheme==System.IntPtr.Zero) {
					buttonTheme = OpenThemeData(ownerControl.Handle, "BUTTON");
				}
				// The button, radio, check box, combo box and tree-view draws clip to the Graphics
				// clip captured earlier, not to the client rectangle.
				DrawThemeBackgroundRaw(buttonTheme,  1, (int)itemState, bounds ,clip);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawRadioButton(Graphics g, Rectangle bounds, ThemeItemState itemState, System.Windows.Forms.CheckState checkState) {
			Rectangle clip = Rectangle.Round(g.ClipBounds);
			hdc = g.GetHdc();
			try {
				if(buttonTheme==System.IntPtr.Zero) {
					buttonTheme = OpenThemeData(ownerControl.Handle, "BUTTON");
				}
				int state = (int)itemState;
				// Checked adds 4 to the item state on part 2, e.g. Hot (2) becomes 6;
				// Indeterminate is drawn like Unchecked.
				if(checkState==System.Windows.Forms.CheckState.Checked) {
					state += 4;
				}
				DrawThemeBackgroundRaw(buttonTheme,  2, state, bounds ,clip);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawCheckBox(Graphics g, Rectangle bounds, ThemeItemState itemState, System.Windows.Forms.CheckState checkState) {
			Rectangle clip = Rectangle.Round(g.ClipBounds);
			hdc = g.GetHdc();
			try {
				if(buttonTheme==System.IntPtr.Zero) {
					buttonTheme = OpenThemeData(ownerControl.Handle, "BUTTON");
				}
				int part = 3;
				int state = (int)itemState;
				// Checked adds 4 and Indeterminate adds 8, e.g. Pressed (3) indeterminate gives 11
				// and Disabled (5) checked gives 9.
				if(checkState==System.Windows.Forms.CheckState.Checked) {
					state += 4;
				} else if(checkState==System.Windows.Forms.CheckState.Indeterminate) {
					state += 8;
				}
				DrawThemeBackgroundRaw(buttonTheme, part,  state, bounds, clip);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawGroupBox(Graphics g, Rectangle bounds) {
			hdc = g.GetHdc();
			try {
				if(buttonTheme==System.IntPtr.Zero) {
					buttonTheme = OpenThemeData(ownerControl.Handle, "BUTTON");
				}
				int state = 1; // PARTSTATE_NORMAL
				// The state comes from the owner control's Enabled flag rather than from an
				// argument.
				if(!ownerControl.Enabled) {
					state = 2; // PARTSTATE_DISABLED
				}
				DrawThemeBackgroundInClient(buttonTheme,  4, state, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawComboBox(Graphics g, Rectangle bounds, ThemeItemState itemState) {
			Rectangle clip = Rectangle.Round(g.ClipBounds);
			hdc = g.GetHdc();
			try {
				if(comboBoxTheme==System.IntPtr.Zero) {
					comboBoxTheme = OpenThemeData(ownerControl.Handle, "COMBOBOX");
				}
				DrawThemeBackgroundRaw(comboBoxTheme, 1 ,  (int)itemState, bounds ,clip);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawToolBarButton(Graphics g, Rectangle bounds,  ThemeItemState itemState) {
			hdc = g.GetHdc();
			try {
				if(toolBarTheme==System.IntPtr.Zero) {
					toolBarTheme = OpenThemeData(ownerControl.Handle, "TOOLBAR");
				}
				// The four toolbar draws differ only in part id, 1 here and 2, 3 and 5 in the
				// drop-down, split-button and separator draws, each passing the item state
				// straight through.
				DrawThemeBackgroundInClient(toolBarTheme,1 ,  (int)itemState, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawToolBarDropDown(Graphics g, Rectangle bounds,  ThemeItemState itemState) {
			hdc = g.GetHdc();
			try {
				if(toolBarTheme==System.IntPtr.Zero) {
					toolBarTheme = OpenThemeData(ownerControl.Handle, "TOOLBAR");
				}
				DrawThemeBackgroundInClient(toolBarTheme,2 ,  (int)itemState, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawToolBarSplitButton(Graphics g, Rectangle bounds,  ThemeItemState itemState) {
			hdc = g.GetHdc();
			try {
				if(toolBarTheme==System.IntPtr.Zero) {
					toolBarTheme = OpenThemeData(ownerControl.Handle, "TOOLBAR");
				}
				DrawThemeBackgroundInClient(toolBarTheme,3 ,  (int)itemState, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawToolBarSeparator(Graphics g, Rectangle bounds,  ThemeItemState itemState) {
			hdc = g.GetHdc();
			try {
				if(toolBarTheme==System.IntPtr.Zero) {
					toolBarTheme = OpenThemeData(ownerControl.Handle, "TOOLBAR");
				}
				DrawThemeBackgroundInClient(toolBarTheme,5 ,  (int)itemState, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawToolBarGripper(Graphics g, Rectangle bounds, System.Windows.Forms.Orientation orientation) {
			hdc = g.GetHdc();
			try {
				if(toolBarTheme==System.IntPtr.Zero) {
					toolBarTheme = OpenThemeData(ownerControl.Handle, "TOOLBAR");
				}
				// Part 5 horizontally and 6 vertically with state fixed at 1; part 5 is the same
				// id the separator draw uses.
				int part = 5;
				if(orientation==Orientation.Vertical) {
					part = 6;
				}
				DrawThemeBackgroundInClient(toolBarTheme,part ,  1, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawTrackBarTrack(Graphics g, Rectangle bounds, System.Windows.Forms.Orientation orientation) {
			hdc = g.GetHdc();
			try {
				if(trackBarTheme==System.IntPtr.Zero) {
					trackBarTheme = OpenThemeData(ownerControl.Handle, "TRACKBAR");
				}
				// Part 1 horizontally and 2 vertically, with the state always 1.
				int part = 1;
				if(orientation==Orientation.Vertical) {
					part = 2;
				}
				DrawThemeBackgroundInClient(trackBarTheme, part ,  1, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawTrackBarThumb(Graphics g, Rectangle bounds, System.Windows.Forms.Orientation orientation, ThemeItemState itemState) {
			hdc = g.GetHdc();
			try {
				if(trackBarTheme==System.IntPtr.Zero) {
					trackBarTheme = OpenThemeData(ownerControl.Handle, "TRACKBAR");
				}
				// Horizontal maps to part 3 and vertical to part 6; the state mapping below
				// differs from the raw enum values.
				int part = 3;
				if(orientation==Orientation.Vertical) {
					part = 6;
				}
				int state = 1;
				// Selected and Disabled trade their enum values: Selected gives 5 and Disabled 4,
				// while Pressed 3, Hot 2 and Normal 1 keep theirs.
				if(itemState==ThemeItemState.Selected) {
					state = 5;
				} else if(itemState==ThemeItemState.Pressed) {
					state = 3;
				} else if(itemState==ThemeItemState.Hot) {
					state = 2;
				} else if(itemState==ThemeItemState.Disabled) {
					state = 4;
				} 
				DrawThemeBackgroundInClient(trackBarTheme, part , state, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawTrackBarSlider(Graphics g, Rectangle bounds, System.Windows.Forms.Orientation orientation, ThemeItemState itemState, bool bottomOrRight) {
			hdc = g.GetHdc();
			try {
				if(trackBarTheme==System.IntPtr.Zero) {
					trackBarTheme = OpenThemeData(ownerControl.Handle, "TRACKBAR");
				}
				// Part 4 or 5 chosen by side when horizontal, and 8 or 7 when vertical; for example
				// vertical and not bottomOrRight gives 7.
				int part = 4;
				if(!bottomOrRight) {
					part = 5;
				}
				if(orientation==Orientation.Vertical) {
					part = bottomOrRight?8:7;
				}
				int state = 1;
				// Uses the same state mapping as the thumb draw.
				if(itemState==ThemeItemState.Selected) {
					state = 5;
				} else if(itemState==ThemeItemState.Pressed) {
					state = 3;
				} else if(itemState==ThemeItemState.Hot) {
					state = 2;
				} else if(itemState==ThemeItemState.Disabled) {
					state = 4;
				} 
				DrawThemeBackgroundInClient(trackBarTheme, part , state, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawScrollBarArrow(Graphics g, Rectangle bounds, System.Windows.Forms.Orientation orientation, ThemeItemState itemState, bool forward) {
			hdc = g.GetHdc();
			try {
				if(scrollBarTheme==System.IntPtr.Zero) {
					scrollBarTheme = OpenThemeData(ownerControl.Handle, "SCROLLBAR");
				}
				// The three branches assign values the enum already holds, so the base state
				// equals the item state, 1 to 5.
				int state = (int)itemState;
				if(itemState==ThemeItemState.Selected) {
					state = 4;
				} else if(itemState==ThemeItemState.Pressed) {
					state = 3;
				} else if(itemState==ThemeItemState.Hot) {
					state = 2;
				} 
				// Horizontal adds 8 and forward adds 4, e.g. a horizontal forward Hot arrow gets 2
				// + 8 + 4 = 14, while a vertical backward Pressed arrow keeps 3.
				if(orientation==Orientation.Horizontal) {
					state+=8;
				} 
				if(forward) {
					state+=4;
				} 
				DrawThemeBackgroundInClient(scrollBarTheme, 1 , state, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawScrollBarGripper(Graphics g, Rectangle bounds, System.Windows.Forms.Orientation orientation, ThemeItemState itemState) {
			int width = bounds.Width;
			int height = bounds.Height;
			// Draws only when both sides are at least 12 pixels; a 16 by 10 area paints nothing
			// and never takes the device context.
			if(Math.Min(width, height)>=12) {
				hdc = g.GetHdc();
				try {
					if(scrollBarTheme==System.IntPtr.Zero) {
						scrollBarTheme = OpenThemeData(ownerControl.Handle, "SCROLLBAR");
					}
					int part = 8;
					if(orientation==Orientation.Vertical) {
						part = 9;
					}
					DrawThemeBackgroundInClient(scrollBarTheme, part , (int)itemState, bounds);
				} finally {
					g.ReleaseHdc(hdc);
				}
			}
		}
		internal void DrawScrollBarThumb(Graphics g, Rectangle bounds, System.Windows.Forms.Orientation orientation, ThemeItemState itemState) {
			hdc = g.GetHdc();
			try {
				if(scrollBarTheme==System.IntPtr.Zero) {
					scrollBarTheme = OpenThemeData(ownerControl.Handle, "SCROLLBAR");
				}
				// Part 2 horizontally and 3 vertically, with the item state passed through.
				int part = 2;
				if(orientation==Orientation.Vertical) {
					part = 3;
				}
				DrawThemeBackgroundInClient(scrollBarTheme, part , (int)itemState, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawScrollBarThumbTrack(Graphics g, Rectangle bounds, System.Windows.Forms.Orientation orientation, ThemeItemState itemState, bool upper) {
			hdc = g.GetHdc();
			try {
				if(scrollBarTheme==System.IntPtr.Zero) {
					scrollBarTheme = OpenThemeData(ownerControl.Handle, "SCROLLBAR");
				}
				// Part 4 horizontally or 6 vertically, plus 1 for the upper section, e.g. vertical
				// and upper gives 7.
				int part = 4;
				if(orientation==Orientation.Vertical) {
					part = 6;
				}
				if(upper) {
					part++;
				}
				DrawThemeBackgroundInClient(scrollBarTheme, part , (int)itemState, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawScrollBarSizeGrip(Graphics g, Rectangle bounds,  bool rightAlign) {
			hdc = g.GetHdc();
			try {
				if(scrollBarTheme==System.IntPtr.Zero) {
					scrollBarTheme = OpenThemeData(ownerControl.Handle, "SCROLLBAR");
				}
				// Part 10 with state 1 when right-aligned and 2 otherwise.
				int state = 1;
				if(!rightAlign) {
					state = 2;
				}
				DrawThemeBackgroundInClient(scrollBarTheme, 10, state, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		internal void DrawEditBorder(Graphics g, Rectangle bounds,  bool enabled) {
			hdc = g.GetHdc();
			try {
				if(editTheme==System.IntPtr.Zero) {
					editTheme = OpenThemeData(ownerControl.Handle, "EDIT");
				}
				// Enabled maps to state 1 and disabled to state 4.
				DrawThemeBackgroundInClient(editTheme, 1, enabled?1:4, bounds);
			} finally {
				g.ReleaseHdc(hdc);
			}
		}
		/// <summary>
		/// Clips to the owner's client rectangle in control coordinates, so anything outside the
		/// client area is cut off whatever the Graphics clip is.
		/// </summary>
		internal void DrawThemeBackgroundInClient(IntPtr theme, int part,  int state, Rectangle bounds) {
			DrawThemeBackgroundRaw(theme,  part, state, bounds, ownerControl.ClientRectangle);
		}
		/// <summary>
		/// Converts both rectangles to native form and paints with the current hdc, so it must run
		/// inside a Draw method between GetHdc and ReleaseHdc; the native call's result is
		/// discarded.
		/// </summary>
		internal void DrawThemeBackgroundRaw(IntPtr theme, int part, int state, Rectangle bounds, Rectangle clip) {
			C1.Util.NativeMethods.NativeRect rect = new C1.Util.NativeMethods.NativeRect(bounds);
			C1.Util.NativeMethods.NativeRect clipRect = new C1.Util.NativeMethods.NativeRect(clip);
			DrawThemeBackground(theme, hdc,  part, state, ref rect, ref clipRect);
		}
	} // ThemeRenderer
} // C1.Win.C1List.Util
