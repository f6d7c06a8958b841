using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Imaging;
using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Drawing;
using C1.Win.CalviNix.Design;
using C1.Win.CalviNix.ScrollableControl;
using C1.Win.Localization;
using CodeProject.AlphaColorTabControl;
using VisualStyle = C1.Win.C1Themes.VisualStyle;
using VisualStyleChangedEventArgs = C1.Win.C1Themes.VisualStyleChangedEventArgs;

namespace C1.Win.CalviNix
{
	public partial class C1DockingTab : Control, ISupportInitialize, ILayoutNode, IStyledControl, IDockHost, ITabPainterSettings, ITabVisualState, IFontOwner, C1.Win.C1Themes.Shared.IC1ThemeControl, C1.Win.C1Themes.Shared.IThemeElement
	{
        /// <summary>
        /// Gets or sets a value indicating whether tabs should display focus rectangles.
        /// </summary>
		[C1Category(typeof(CommandStrings), "Appearance"), DefaultValue(true)]
        [C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets a value indicating whether tabs should display focus rectangles.")]
        public bool TabsShowFocusCues
        {
            get
            {
                return focusCuesEnabled;
            }
            set
            {
                // Only the tab strip area is repainted, since focus cues are drawn on the tabs and
                // not on page content.
                if (focusCuesEnabled != value)
                {
                    focusCuesEnabled = value;
                    Invalidate(stripBounds);
                    return;
                }
            }
        }

		/// <summary>
		/// Gets or sets position of close box.
		/// </summary>
		[ DefaultValue(CloseBoxPositionEnum.Default), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Category(typeof(CommandStrings), "Appearance"), C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets position of close box.")]
		public CloseBoxPositionEnum CloseBox
		{
			get
			{
				return closeBoxPosition;
			}
			set
			{
				// Assigning the current value returns early and skips the layout pass and repaint.
				if(closeBoxPosition == value)
					return;
			
				closeBoxPosition = value;
				// Recomputed from the new close box position together with floating state, compact
				// layout and closeBoxEnabled; the read of CloseBox here already returns the value
				// just stored.
				Pages.b(!Floating && closeBoxEnabled && (CloseBox == CloseBoxPositionEnum.Default || !compactLayout));
				// Layout runs before Invalidate so the repaint uses tab bounds that reflect the
				// new close box position.
				PerformLayout();
				Invalidate();
			}
		}
 
        /// <summary>
        /// Hidden from the designer and code completion; the getter always returns false and
        /// assignments are ignored, so the container itself is never a tab stop.
        /// </summary>
        [DefaultValue(false)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new bool TabStop
		{
			get { return false; }
			set { }
		}

		/// <summary>
		/// Gets or sets modifier key which, if pressed, will prevent the floating control from docking when it is moved around at runtime.
		/// <remarks>Only modifier keys are allowed - it's not allowed to combine modifier keys with non-modifier keys.</remarks>
		/// </summary>
		[ DefaultValue(Keys.None)]
		[C1Category(typeof(CommandStrings), "Behavior"), C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets modifier key which, if pressed, will prevent the floating control from docking when it is moved around at runtime.")]
		[Editor(typeof(ModifierKeysEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ModifierKeysConverter))]
		public Keys DockPreventModifierKey
		{
			get
			{
				return dockPreventKey;
			}
			set
			{
				// Any bit outside Shift, Control and Alt is rejected, so Keys.None (zero) passes
				// and a combined value such as Shift|Control is allowed, but Shift|A throws.
				if((value & ~(Keys.Shift | Keys.Control | Keys.Alt)) != 0)
					throw new ArgumentException(CommandStrings.Strings.OnlyModifierKeysAllowed);

				dockPreventKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the mode used to draw window outline while moving the window.
		/// </summary>
		/// <remarks><para>Default value is OutlineModeEnum.FocusRectangle which is very fast and requires modest GDI resources but doesn't support transparency. OutlineModeEnum.FCS is slow and uses up GDI resources very quickly but supports transparency.</para></remarks>
		[C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the mode used to draw window outline while moving the window.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		static public OutlineModeEnum OutlineMode
		{
			// Static and delegated to FloatingHost, so the setting is shared by every instance
			// rather than held per control.
			set
			{
				FloatingHost.a(value);
			}
			get
			{
				return FloatingHost.k();
			}
		}

		/// <summary>
		/// Gets the collection of tab pages in this control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category(typeof(CommandStrings), "Behavior"), C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets the collection of tab pages in this control.")]
		public C1DockingTabPages TabPages
		{
			// Returns the same collection object as Pages, so adding or removing through either
			// affects the control.
			get
			{
				return Pages;
			}
		}

		/// <summary>
		/// Gets or sets the currently selected page.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the currently selected page.")]
        public C1DockingTabPage SelectedTab
		{
			get
			{
				// Any index outside 0..Count-1, including -1 or an index left past the end after
				// pages were removed, reads as no selected page.
				if(selectedIndex<0 || selectedIndex>=Pages.Count)return null;
				
				return Pages[selectedIndex];
			}
			set
			{
				// A page not in this control's collection gives IndexOf of -1, which is passed on
				// as the new index.
				SelectedIndex = Pages.IndexOf(value);
			}
		}

		[C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the index of the currently selected page.")]
        public int SelectedIndex
		{
			get
			{
				return selectedIndex;
			}
			set
			{
				// Setting the same index again raises no change events and causes no reselection.
				if(selectedIndex == value)return;
				
				a(value, false, true, true, false);
			}
		}
		/// <summary>
		/// Designer reset target; it goes through the SelectedIndex setter, so change events can
		/// fire.
		/// </summary>
		protected void ResetSelectedIndex()
		{
			SelectedIndex=0;
		}
		/// <summary>
		/// Index 0 is treated as the default, so only a later page is written out by the designer;
		/// ResetSelectedIndex restores that same 0.
		/// </summary>
		protected bool ShouldSerializeSelectedIndex()
		{
			return SelectedIndex>0;
		}

		/// <summary>
		/// Gets or sets the image list used to provide images to show on the control’s tabs.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Gets or sets the image list used to provide images to show on the control’s tabs.")]
		[DefaultValue(null)]
		public ImageList ImageList
		{
			get
			{
				return imageList;
			}
			set
			{
				if (imageList == value)
					return;

				// A fresh delegate works for removal because delegates to the same method on the
				// same instance compare equal, so -= detaches the handler added when the previous
				// list was assigned.
				EventHandler disposed = new EventHandler(c);
				// Detach from the old list before replacing it, or a disposed list that is no
				// longer used would still call back into this control.
				if (imageList != null)
					imageList.Disposed -= disposed;

				imageList = value;

				if (imageList != null)
					imageList.Disposed += disposed;

				// A different list can change image sizes and therefore tab measurements, so the
				// layout is updated and not just repainted.
				UpdateLayout(false);
			}
		}

		#region Events
		/// <summary>
		/// Occurs when the HotTrack property is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the HotTrack property is changed.")]
		public event System.EventHandler HotTrackChanged
		{
			// Handlers are kept in an explicit delegate field; raising the event is done where
			// that field is invoked, not here.
			add { hotTrackChangedHandler += value; }
			remove { hotTrackChangedHandler -= value; }
		}
		/// <summary>
		/// Occurs when the Indent property is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the Indent property is changed.")]
		public event System.EventHandler IndentChanged
		{
			add { indentChangedHandler += value; }
			remove { indentChangedHandler -= value; }
		}
		/// <summary>
		/// Occurs when the ItemSize property is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the ItemSize property is changed.")]
		public event System.EventHandler ItemSizeChanged
		{
			add { itemSizeChangedHandler += value; }
			remove { itemSizeChangedHandler -= value; }
		}
		/// <summary>
		/// Allows to arbitrarily change the size of the tabs.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Allows to arbitrarily change the size of the tabs.")]
		public event MeasureTabEventHandler MeasureTab
		{
			add { measureTabHandler += value; }
			remove { measureTabHandler -= value; }
		}
		/// <summary>
		/// Occurs when the MultiLine property is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the MultiLine property is changed.")]
		public event System.EventHandler MultiLineChanged
		{
			add { multiLineChangedHandler += value; }
			remove { multiLineChangedHandler -= value; }
		}
		/// <summary>
		/// Occurs when the Padding property is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the Padding property is changed.")]
		public event System.EventHandler PaddingChanged
		{
			add { paddingChangedHandler += value; }
			remove { paddingChangedHandler -= value; }
		}
		/// <summary>
		/// Event fired when the index of the currently selected page is about to change. Allows to cancel the change.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Event fired when the index of the currently selected page is about to change. Allows to cancel the change.")]
		public event SelectedIndexChangingEventHandler SelectedIndexChanging
		{
			add { selectedIndexChangingHandler += value; }
			remove { selectedIndexChangingHandler -= value; }
		}
		/// <summary>
		/// Occurs when the SelectedIndex property is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the SelectedIndex property is changed.")]
		public event System.EventHandler SelectedIndexChanged
		{
			add { selectedIndexChangedHandler += value; }
			remove { selectedIndexChangedHandler -= value; }
		}
		/// <summary>
		/// Event fired when the SelectedTab is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Event fired when the SelectedTab is changed.")]
		public event System.EventHandler SelectedTabChanged
		{
			add { selectedTabChangedHandler += value; }
			remove { selectedTabChangedHandler -= value; }
		}
		/// <summary>
		/// Occurs when the ShowToolTips property is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the ShowToolTips property is changed.")]
		public event System.EventHandler ShowToolTipsChanged
		{
			add { showToolTipsChangedHandler += value; }
			remove { showToolTipsChangedHandler -= value; }
		}
		/// <summary>
		/// Occurs when the ShowSingleTab property is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the ShowSingleTab property is changed.")]
		public event System.EventHandler ShowSingleTabChanged
		{
			add { showSingleTabChangedHandler += value; }
			remove { showSingleTabChangedHandler -= value; }
		}
		/// <summary>
		/// Occurs when the ShowCaption property is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the ShowCaption property is changed.")]
		public event System.EventHandler ShowCaptionChanged
		{
			add { showCaptionChangedHandler += value; }
			remove { showCaptionChangedHandler -= value; }
		}
		/// <summary>
		/// Occurs when the TabLook property is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the TabLook property is changed.")]
		public event System.EventHandler TabLookChanged
		{
			add { tabLookChangedHandler += value; }
			remove { tabLookChangedHandler -= value; }
		}
		/// <summary>
		/// Occurs when the TabLayout property is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the TabLayout property is changed.")]
		public event System.EventHandler TabLayoutChanged
		{
			add { tabLayoutChangedHandler += value; }
			remove { tabLayoutChangedHandler -= value; }
		}
		/// <summary>
		/// Event fired when the currently selected page is about to be closed by the user. Allows to cancel closing the page.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Event fired when the currently selected page is about to be closed by the user. Allows to cancel closing the page.")]
		public event TabPageCancelEventHandler TabPageClosing
		{
			add { tabPageClosingHandler += value; }
			remove { tabPageClosingHandler -= value; }
		}
		/// <summary>
		/// Event fired after a page has been closed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Event fired after a page has been closed.")]
		public event TabPageEventHandler TabPageClosed
		{
			add { tabPageClosedHandler += value; }
			remove { tabPageClosedHandler -= value; }
		}
		/// <summary>
		/// Occurs when the TabSizeMode property is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the TabSizeMode property is changed.")]
		public event System.EventHandler TabSizeModeChanged
		{
			add { tabSizeModeChangedHandler += value; }
			remove { tabSizeModeChangedHandler -= value; }
		}
		/// <summary>
		/// Occurs when the AlignTabs property is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the AlignTabs property is changed.")]
		public event System.EventHandler AlignTabsChanged
		{
			add { alignTabsChangedHandler += value; }
			remove { alignTabsChangedHandler -= value; }
		}
		/// <summary>
		/// Occurs when the TabStyle property is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the TabStyle property is changed.")]
		public event System.EventHandler TabStyleChanged
		{
			add { tabStyleChangedHandler += value; }
			remove { tabStyleChangedHandler -= value; }
		}
		/// <summary>
		/// Occurs when the Floating property is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the Floating property is changed.")]
		public event System.EventHandler FloatingChanged
		{
			add { floatingChangedHandler += value; }
			remove { floatingChangedHandler -= value; }
		}
		/// <summary>
		/// Occurs when the RightToLeftLayout property is changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the RightToLeftLayout property is changed.")]
		public event System.EventHandler RightToLeftLayoutChanged
		{
			add { rightToLeftLayoutChangedHandler += value; }
			remove { rightToLeftLayoutChangedHandler -= value; }
		}
		/// <summary>
		/// Occurs when the VisualStyle property has changed.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1DockingTab.UIStrings", "Occurs when the VisualStyle property has changed.")]
		public event System.EventHandler VisualStyleChanged
		{
			add { visualStyleChangedHandler += value; }
			remove { visualStyleChangedHandler -= value; }
		}
		#endregion Events
	}
}
