/*
 * Lays out a dock container's children, toolbars and docking tabs, in bands stacked along the axis
 * across the dock. Layout first runs Layout_Rearrange when the owner is resizing or a child
 * changed size, refitting the locked docking-tab band and sliding away shown auto-hide tabs. It
 * then calls Layout_UpdateLayout: this takes a snapshot of the visible children in _ctrlRects,
 * groups them into _bands, stacks the bands end to end, places each band and autosizes the owner
 * to the furthest band edge. Both collections are rebuilt on each pass. InitLayout sets
 * _childSizeChanged, and Layout clears it at its end. The layout cache is saved after each pass
 * and supplies the moved control when the owner names none.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Drawing;

namespace C1.Win.CalviNix.Layout
{
	internal class CommandDockLayoutEngine : LayoutEngine
	{
		/// <summary>
		/// Every size, dock and child-collection value this engine reads or writes goes through
		/// this owner.
		/// </summary>
		private readonly ILayoutable _owner;
		private readonly LayoutCache _layoutCache;

		/// <summary>
		/// Set by InitLayout when a child other than a docking tab got a new size but no new
		/// location. Together with the owner's Resizing flag it makes Rearrange true until the end
		/// of the next Layout call.
		/// </summary>
		private bool _childSizeChanged;

		/// <summary>
		/// Band objects. Their Z1..Z2 spans run across the dock, and ShiftBands packs them so that
		/// each span starts where the previous one ends.
		/// </summary>
		private readonly C1Stack _bands = new C1Stack();
		/// <summary>
		/// A snapshot of the visible children, rebuilt and sorted by FillCtrlRects.
		/// </summary>
		private readonly List<CtrlRect> _ctrlRects = new List<CtrlRect>();

		public CommandDockLayoutEngine(ILayoutable owner)
		{
			_owner = owner;
			_layoutCache = new LayoutCache(owner);
		}

		internal bool Horizontal
		{
			get
			{
				if (Dock == DockStyle.Top ||
					Dock == DockStyle.Bottom || Dock == DockStyle.Fill)
				{
					return true;
				}

				if (Dock == DockStyle.Left || Dock == DockStyle.Right)
				{
					return false;
				}

				// An owner that is not docked falls back to its shape. For example, a 300 x 40
				// client is horizontal and a 40 x 300 client is not.
				return Width >= Height;
			}
		}

		private bool AutoSize
		{
			get { return _owner.AutoSize; }
		}

		private Rectangle ClientRectangle
		{
			get { return _owner.ClientRectangle; }
		}

		private Size ClientSize
		{
			get { return _owner.ClientSize; }
			set { _owner.ClientSize = value; }
		}

		private Control.ControlCollection Controls
		{
			get { return _owner.Controls; }
		}

		private bool DesignMode
		{
			get { return _owner.DesignMode; }
		}

		private DockStyle Dock
		{
			get { return _owner.Dock; }
			set { _owner.Dock = value; }
		}

		private DockingStyle DockingStyle
		{
			get { return _owner.DockingStyle; }
		}

		private int Height
		{
			get { return ClientSize.Height; }
		}

		private bool Resizing
		{
			get { return _owner.Resizing; }
		}

		private bool Rearrange
		{
			get { return Resizing || _childSizeChanged; }
		}

		private Size Size
		{
			get { return _owner.Size; }
			set { _owner.Size = value; }
		}

		private int Width
		{
			get { return ClientSize.Width; }
		}

		public override void InitLayout(object child, BoundsSpecified specified)
		{
			// For example, a toolbar given a size only counts as a size change. Size plus location
			// does not, and a C1DockingTab never does.
			_childSizeChanged = (specified & BoundsSpecified.Size) != 0 &&
				(specified & BoundsSpecified.Location) == 0 &&
				!(child is C1DockingTab);

			base.InitLayout(child, specified);
		}

		public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
		{
			// Without the bar designer helper in design mode, no layout runs and the result is
			// false.
			if (DesignMode && CalviNix.BarDesignerHelper == null)
			{
				return false;
			}
			if (Rearrange)
			{
				// Rearranging is skipped while the client area has zero width or height.
				if (((this.ClientRectangle.Height > 0) & (this.ClientRectangle.Width > 0)))
					Layout_Rearrange();
			}

			Control movedControl = _owner.MovedControl;
			Point newLocation = _owner.MovedControlLocation;

			// With no moved control reported and no rearrange, the layout cache chooses the
			// control that moved, and its current Location is taken as its new position.
			if (movedControl == null && !Rearrange)
			{
				movedControl = FindNewControl();
				newLocation = movedControl == null ? Point.Empty : movedControl.Location;
			}

			bool layoutUpdated = Layout_UpdateLayout(movedControl, newLocation);

			// The moved control is consumed here, so the next pass does not move it again.
			// BandWidth is published from the static bands.
			_owner.MovedControl = null;
			_owner.BandWidth = StaticBandsWidth();
			base.Layout(container, layoutEventArgs);
			_childSizeChanged = false;
			return layoutUpdated;
		}

		// Computes the location of the new control without adding it
		public Point NewControlLocation(Control c)
		{
			// Compute the bounds of the last object in the stack.
			Rectangle bounds = Rectangle.Empty;

			// Keeps the bounds of the last rect of the last non-locked band, skipping a band whose
			// last rect is c. The new point sits just past those bounds. For example, bounds (0,
			// 0, 120, 25) give (120, 0) when horizontal and (0, 25) when vertical. With no such
			// rect the point is (0, 0).
			foreach (Band b in _bands)
			{
				if (b.Order == BandOrder.TabsLocked)
					continue;

				if (b.CtrlRects.Count > 0)
				{
					CtrlRect cr = b.CtrlRects[b.CtrlRects.Count - 1];
					if (cr.Control != c)
					{
						bounds = cr.Bounds;
					}
				}
			}

			if (bounds.IsEmpty)
			{
				return new Point(0, 0);
			}
		
			if (Horizontal)
			{
				return new Point(bounds.Right, bounds.Top);
			}
			return new Point(bounds.Left, bounds.Bottom);
		}

		/// <summary>
		/// Refits the locked-tab band to the client area, adds docking tabs that no band covers
		/// yet, hides shown auto-hide tabs, then re-sorts, stacks, commits and saves.
		/// </summary>
		internal void Layout_Rearrange()
		{
			// we do not rearrange if form is minimized
			Form form = _owner.FindForm();
			// While the form or its MDI parent is minimized, nothing is rearranged.
			if (form != null && form.WindowState == FormWindowState.Minimized)
			{
				return;
			}
			if (form != null && form.MdiParent != null && form.MdiParent.WindowState == FormWindowState.Minimized)
			{
				return;
			}

			if (_bands.Count > 0)
			{
				Band band = _bands[0] as Band;
				// dock bands may be not ordered, so for Top, Left and Fill docks the last band is checked
				if ((_owner.Dock == DockStyle.Top) || (_owner.Dock == DockStyle.Left) || _owner.Dock == DockStyle.Fill)
				{
					band = _bands[_bands.Count - 1] as Band;
				}
				if (band != null && band.Order == BandOrder.TabsLocked)
				{
					// AutoSize is turned off while the band's controls are resized, and the
					// caller's value is restored afterward.
					bool autoSize = _owner.AutoSize;
					_owner.AutoSize = false;

					// add docking tabs that are not covered with bands (new controls)
					List<Control> notCovered = new List<Control>();
					// Collects non-auto-hiding docking tabs, then removes every control already
					// held in some band, leaving only new tabs.
					foreach (Control c in _owner.Controls)
					{
						// we do not want to add AutohideTabs
						C1DockingTab tab = c as C1DockingTab;
						if (tab != null && !tab.AutoHiding)
						{
							notCovered.Add(c);
						}
					}
					foreach (Band b in _bands)
					{
						foreach (CtrlRect cr in b.CtrlRects)
						{
							if (notCovered.Contains(cr.Control))
							{
								notCovered.Remove(cr.Control);
							}
						}
					}
					if (notCovered.Count > 0)
					{
						// do not changed Located when adding...
						foreach (CtrlRect cr in band.CtrlRects)
						{
							// Before new tabs are appended, the existing rects are reset to their
							// controls' current bounds and lose KeepPosition.
							cr.Bounds = cr.Control.Bounds;
							cr.KeepPosition = false;
						}
						foreach (Control c in notCovered)
						{
							CtrlRect cr = new CtrlRect(c, c.Bounds, false);
							band.CtrlRects.Add(cr);
						}
					}
					band.UpdateCapacity(ClientSize);
					int maxZ = band.Z1;
					// maxZ is the edge the band must reach. For Right and Bottom docks the other
					// bands' span is subtracted: for example, a bottom of 300 with 40 of other
					// bands gives 260.
					switch (_owner.Dock)
					{
						case DockStyle.Left:
							maxZ = this.ClientRectangle.Right;
							break;
						case DockStyle.Top:
							maxZ = ClientRectangle.Bottom;
							break;
						case DockStyle.Right:
							maxZ = ClientRectangle.Right - BandsWidth();
							break;
						case DockStyle.Bottom:
							maxZ = ClientRectangle.Bottom - BandsWidth();
							break;
						case DockStyle.Fill:
							maxZ = ClientRectangle.Bottom;
							break;
					}
					// In a Fill dock, Z2 is left alone, and the controls are resized only when
					// maxZ lies past the band's start.
					if (Dock == DockStyle.Fill)
					{
						if (maxZ > band.Z1)
						{
							band.ResizeControls();
							band.Commit();
						}
					}
					else
					{
						band.Z2 = maxZ;
						band.ResizeControls();
						band.Commit();
					}
					_owner.AutoSize = autoSize;
					_owner.UpdateZOrder();
				}
			}


			// SLIDE HIDE ALL AUTOHIDERS THAT ON SCREEN
			foreach (Band b in _bands)
			{
				// Auto-hide tabs that are slid out are slid back with animation and without
				// activation. The rest are only laid out again.
				if (b.Order == BandOrder.TabsHidden)
				{
					foreach (CtrlRect cr in b.CtrlRects)
					{
						C1DockingTab clientControl = cr.Control as C1DockingTab;
						if (clientControl != null)
						{
							if (clientControl.Slide.IsVisible)
							{
								clientControl.SlideHide(false /*requestActivation*/, /* animate */ true);
							}
							else
							{
								clientControl.PerformLayout();
							}
						}
					}
				}
			}

			_bands.Sort();
			ShiftBands();
			foreach (Band b in _bands)
			{
				b.Commit();
			}
			_layoutCache.SaveLayout();
		}

		/// <summary>
		/// Records in Band1Controls the locked tabs that start below (horizontal) or to the right
		/// of (vertical) the first sorted rect, which marks a second row. Nothing is recorded while
		/// MovingToProperDock is set or when any hidden-tab or toolbar rect exists. With fewer than
		/// two rects the list is just cleared.
		/// </summary>
		private void SaveBandInfo()
		{
			if (_owner.MovingToProperDock)
				return;
			foreach (CtrlRect ctrlRect in _ctrlRects)
			{
				if ((ctrlRect.BandOrder == BandOrder.TabsHidden) || (ctrlRect.BandOrder == BandOrder.Toolbar))
					return;
			}

			_owner.Band1Controls.Clear();
			if (_ctrlRects.Count < 2)
				return;
			int first = (Horizontal ? _ctrlRects[0].Bounds.Top : _ctrlRects[0].Bounds.Left);
			foreach (CtrlRect ctrlRect in _ctrlRects)
			{
				if (ctrlRect.BandOrder == BandOrder.TabsLocked)
				{
					if ((Horizontal && ctrlRect.Bounds.Top > first) ||
						  (!Horizontal && ctrlRect.Bounds.Left > first))
						_owner.Band1Controls.Add(ctrlRect.Control);
				}
			}

		}

		/// <summary>
		/// When not in design mode and the children already tile the client exactly, bands are
		/// rebuilt from the current bounds without moving anything, ratios are saved, and the
		/// result is false.
		/// </summary>
		internal bool Layout_UpdateLayout(Control movedControl,
				   Point newLocation)
		{

			FillCtrlRects(movedControl);
			if (!_owner.DesignMode && LayoutIsWell())
			{
				_layoutCache.SaveLayout();
				FillCtrlRects(null);
				SaveBandInfo();
				AddAllToBands(null, Point.Empty);
				ShiftBands();
				SaveRatios();
				return false;
			}

			// While initializing, or while the form or its MDI parent is minimized, the layout is
			// left as it is and the result is false.
			if (_owner.Initializing)
				return false;

			Form form = _owner.FindForm();
			if (form != null && form.WindowState == FormWindowState.Minimized)
			{
				return false;
			}
			if (form != null && form.MdiParent != null && form.MdiParent.WindowState == FormWindowState.Minimized)
			{
				return false;
			}

			// Full path: the bands are rebuilt with the moved control at newLocation and stacked.
			// In a Fill dock they are then scaled to the client.
			AddAllToBands(movedControl, newLocation);
			ShiftBands();
			int maxZ = 0;
			bool dummy = false;
			bool hideSliding = false;

			if (Dock == DockStyle.Fill)
			{
				FitBands();
			}

			// End bands
			foreach (Band b in _bands)
			{
				// maxZ becomes the furthest band end. hideSliding turns on when a hidden-tab band
				// does not start at 0, except in Fill docks.
				PlaceBand(b);
				maxZ = Math.Max(maxZ, b.Z2);
				if (((b.Z1 > 0) && (b.Order == BandOrder.TabsHidden)))
					hideSliding = true;
			}
			hideSliding = hideSliding && Dock != DockStyle.Fill;

			// autosize
			if (!Resizing || !_owner.IsDockingTabDock || hideSliding)
			{
				// The owner's cross size is set to maxZ. old is the current size only in design
				// mode and 0 otherwise, so at run time any positive maxZ becomes the new client
				// size, even a smaller one. For example, a height of 60 and maxZ 58 give 58 and
				// return true. A maxZ of 0 collapses the outer Size.
				if (Horizontal)
				{
					if (maxZ == 0 && DesignMode)
					{
						maxZ = ClientSize.Height;
					}
					if (AutoSize)
					{
						if (maxZ != ClientSize.Height)
						{
							int old = (DesignMode ? ClientSize.Height : 0);
							dummy |= (maxZ > old) || (maxZ == 0);
							if (!_owner.IsDockingTabDock &&
								Dock == DockStyle.Fill && DockingStyle == DockingStyle.Standard)
							{
								// A non-docking-tab owner with standard docking style that fills
								// its parent becomes top-docked, so the height can follow maxZ.
								Dock = DockStyle.Top;
							}
							if (Dock != DockStyle.Fill)
							{
								if (maxZ > old)
								{
									ClientSize = new Size(ClientSize.Width,
										maxZ);
								}
								else if (maxZ == 0)
								{
									Size = new Size(Size.Width, maxZ);
								}
							}
						}
					}
				}
				else
				{
					if (maxZ == 0 && DesignMode)
					{
						maxZ = ClientSize.Width;
					}
					if (AutoSize)
					{
						if (maxZ != ClientSize.Width)
						{
							int old =
								(DesignMode ? ClientSize.Width : 0);
							dummy |= (maxZ > old) || (maxZ == 0);
							if (maxZ > old)
							{
								ClientSize = new Size(maxZ,
									ClientSize.Height);
							}
							else if (maxZ == 0 && Dock != DockStyle.Fill)
							{
								Size = new Size(maxZ, Size.Height);
							}
						}
					}
				}
			}
			// End of autosize
			FillCtrlRects(null);
			// The snapshot is taken again from the new bounds, then saved and used for band info.
			_layoutCache.SaveLayout();
			SaveBandInfo();
			return dummy;
		}

		/// <summary>
		/// Returns the splitter width of the first docking tab in the first locked band that has
		/// rects, or 0 when there is none.
		/// </summary>
		internal int ResizableBandsFrame()
		{
			foreach (Band b in _bands)
			{
				if (b.Order == BandOrder.TabsLocked)
				{
					if (b.CtrlRects.Count > 0)
					{
						C1DockingTab c = b.CtrlRects[0].Control as C1DockingTab;

						if (c != null)
							return c.SplitterWidth;
					}
				}
			}
			return 0;
		}


		// this should be called when tabs are moving
		// just resolves inconsisan state of tab pisions
		internal void ResolveTabPositions(Control c)
		{
			// Only c keeps its position. For a standard-style docking tab, a sibling at c's
			// location is pushed past c and shrunk by c's length along the dock. For example, in a
			// Top dock, c at (0, 0) with width 100 moves a sibling of width 300 at (0, 0) to (100,
			// 0) with width 200.
			foreach (CtrlRect cr in _ctrlRects)
			{
				cr.KeepPosition = (cr.Control == c);
			}
			// changed tab may affect another tabs, because of disabling the locations copy
			if ((c is C1DockingTab) && DockingStyle == DockingStyle.Standard)
			{
				foreach (Control c0 in Controls)
				{
					if (c0 != c)
					{
						Point pos = c0.Location;
						if (pos.Equals(c.Location))
						{
							switch (Dock)
							{
								case DockStyle.Top:
								case DockStyle.Bottom:
									c0.Location = new Point(c0.Left + c.Width, c0.Top);
									c0.Size = new Size(c0.Width - c.Width, c0.Height);
									break;
								case DockStyle.Left:
								case DockStyle.Right:
									c0.Location = new Point(c0.Left, c0.Top + c.Height);
									c0.Size = new Size(c0.Width, c0.Height - c.Height);
									break;
							}
						}
						// A sibling sharing c's right and top edges in a Top or Bottom dock loses
						// c's width. One sharing c's bottom and left edges in a Left or Right dock
						// loses c's height.
						if (c0.Bounds.Right == c.Bounds.Right && c0.Bounds.Top == c.Bounds.Top)
						{
							switch (Dock)
							{
								case DockStyle.Top:
								case DockStyle.Bottom:
									c0.Size = new Size(c0.Width - c.Width, c0.Height);
									break;
							}
						}
						if (c0.Bounds.Bottom == c.Bounds.Bottom && c0.Bounds.Left == c.Bounds.Left)
						{
							switch (Dock)
							{
								case DockStyle.Left:
								case DockStyle.Right:
									c0.Size = new Size(c0.Width, c0.Height - c.Height);
									break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Scales every band's Z2 by the available length divided by the largest Z2. For example,
		/// 400 / 398 turns a Z2 of 200 into 201. The bands are then restacked.
		/// </summary>
		private void FitBands()
		{
			// May be some korrection is needed because of
			// round error during serialization,
			// so we should look for max Z2 in all bands
			int availableZ = Horizontal ? ClientRectangle.Height :
				ClientRectangle.Width;
			int maxZ = 0;

			foreach (Band b in _bands)
			{
				maxZ = Math.Max(maxZ, b.Z2);
			}

			if (maxZ != availableZ)
			{
				float ratio = (float)availableZ / maxZ;
				foreach (Band b in _bands)
				{
					b.Z2 = (int)(b.Z2 * ratio);
				}
				ShiftBands();
			}
			_bands.Sort();
		}

		/// <summary>
		/// The last band of a Fill dock is stretched to the client bottom. Locked bands resize
		/// their controls, locked and hidden bands are compacted, locked bands save their ratios,
		/// and every band commits.
		/// </summary>
		private void PlaceBand(Band b)
		{
			if (b == _bands[_bands.Count - 1] && _owner.Dock == DockStyle.Fill)
			{
				b.Z2 = ClientRectangle.Bottom;
			}
			if (b.Order == BandOrder.TabsLocked)
			{
				b.ResizeControls();
			}
			if (b.Order == BandOrder.TabsLocked ||
				b.Order == BandOrder.TabsHidden)
			{
				// Place controls
				b.Compact();
			}
			if (b.Order == BandOrder.TabsLocked)
			{
				b.SaveRatios();
			}
			b.Commit();
		}

		/// <summary>
		/// Each band gets the offset that brings its Z1 to the previous band's Z2, and the first
		/// band's Z1 goes to 0. For example, a previous Z2 of 30 and a Z1 of 40 give Shift(-10).
		/// </summary>
		private void ShiftBands()
		{
			int z1 = 0;

			foreach (Band b in _bands)
			{
				int z2 = z1 - b.Z1;
				b.Shift(z2);
				z1 = b.Z2;
			}
		}

		private void SaveRatios()
		{
			foreach (Band b in _bands)
			{
				b.SaveRatios();
			}
		}

		/// <summary>
		/// Bands are filled in this order: toolbars, hidden tabs, the moved control if it is not a
		/// locked tab, locked tabs, then a moved locked tab. Each rect goes into the first band of
		/// its order that accepts it, or into a new band.
		/// </summary>
		private void AddAllToBands(Control movedControl, Point newLocation)
		{
			_bands.Clear();
			foreach (CtrlRect rect in _ctrlRects)
			{
				if (rect.BandOrder == BandOrder.Toolbar)
				{
					AddToBandToolbar(rect);
				}
			}
			foreach (CtrlRect rect in _ctrlRects)
			{
				if (rect.BandOrder == BandOrder.TabsHidden)
				{
					AddToBandTabsHidden(rect);
				}
			}
			CtrlRect newRect = null;
			if (movedControl != null && IsControlVisible(movedControl))
			{
				// add moved element
				C1ToolBar t = movedControl as C1ToolBar;
				if (t != null)
				{
					// A moved toolbar takes its largest possible size rather than its current one.
					newRect = new CtrlRect(movedControl,
						new Rectangle(newLocation, t.MaxPossibleSize()), true);
				}
				else
				{
					newRect = new CtrlRect(movedControl,
						new Rectangle(newLocation, movedControl.Size), true);
				}
				if (newRect.BandOrder != BandOrder.TabsLocked)
				{
					// to handle "white line" problem caused by RowGrid
					if (movedControl is C1MainMenu && newRect.Bounds.Y == 0)
						newRect.Bounds.Offset(0, -1);

					if (newRect.BandOrder == BandOrder.TabsHidden)
					{
						AddToBandTabsHidden(newRect);
					}
					if (newRect.BandOrder == BandOrder.Toolbar)
					{
						AddToBandToolbar(newRect);
					}
				}
			}
			foreach (CtrlRect rect in _ctrlRects)
			{
				if (rect.BandOrder == BandOrder.TabsLocked)
				{
					AddToBandTabLocked(rect);
				}
			}
			if (newRect != null)
			{
				if (newRect.BandOrder == BandOrder.TabsLocked)
				{
					AddToBand(newRect, false);
				}
			}
			_bands.Sort();
		}

		private void AddToBandTabsHidden(CtrlRect cr)
		{
			bool added = false;
			foreach (Band b in _bands)
			{
				if (b.Order == cr.BandOrder)
				{
					added = b.TryToAdd(cr);
				}
				if (added) break;
			}
			if (!added)
			{
				Band b = new Band(Dock, ClientSize);
				_bands.Add(b);
				b.TryToAdd(cr);
			}
		}

		/// <summary>
		/// With newc true the search is skipped and a new band is always made.
		/// </summary>
		private void AddToBand(CtrlRect cr, bool newc)
		{
			bool added = false;
			if (!newc)
			{
				foreach (Band b in _bands)
				{
					if (b.Order == cr.BandOrder)
					{
						added = b.TryToAdd(cr);
					}
					if (added) break;
				}
			}

			if (!added)
			{
				Band b = new Band(Dock, ClientSize);
				_bands.Add(b);
				b.TryToAdd(cr);
			}
		}

		private void AddToBandToolbar(CtrlRect cr)
		{
			bool added = false;
			foreach (Band b in _bands)
			{
				if (b.Order == cr.BandOrder)
				{
					added = b.TryToAdd(cr);
				}
				if (added) break;
			}
			if (!added)
			{
				Band b = new Band(Dock, ClientSize);
				_bands.Add(b);
				b.TryToAdd(cr);
			}
		}

		private void AddToBandTabLocked(CtrlRect cr)
		{
			bool added = false;
			foreach (Band b in _bands)
			{
				if (b.Order == cr.BandOrder)
				{
					added = b.TryToAddTabLocked(cr);
				}
				if (added)
					break;
			}
			if (!added)
			{
				Band b = new Band(Dock, ClientSize);
				_bands.Add(b);
				b.TryToAddTabLocked(cr);
			}
		}
		/// <summary>
		/// The span from the second band's Z1 to the last band's Z2, or 0 with fewer than two
		/// bands. For example, a Z1 of 25 and a last Z2 of 80 give 55.
		/// </summary>
		private int BandsWidth()
		{
			int width = 0;
			if (_bands.Count > 1)
			{
				width = ((Band)_bands[_bands.Count - 1]).Z2 - ((Band)_bands[1]).Z1;
			}
			return width;
		}

		private bool HasRatio(Control c)
		{
			if (c == null || !(c.Parent is CalviNixDock))
			{
				return false;
			}
			return ((CalviNixDock)c.Parent).RatioHash.ContainsKey(c);
		}

		/// <summary>
		/// Length along the dock = client length × stored ratio ÷ number of locked tabs in the same
		/// row group, minus 1 when horizontal. For example, 600 × 1.0 ÷ 3 − 1 = 199. Without a
		/// ratio, or with fewer than two tabs, the current size is kept.
		/// </summary>
		private Size GetSizeByRatio(Control c)
		{
			bool band1 = _owner.Band1Controls.Contains(c);
			int tabCount = GetLockedDockingTabsCount(band1);
			// this will happend if only one docking tab in dock
			if (!HasRatio(c) || tabCount < 2)
			{
				return c.Bounds.Size;
			}

			float ratio = ((CalviNixDock)c.Parent).RatioHash[c];
			if (Horizontal)
			{
				return new Size((int)(ClientRectangle.Width * ratio / tabCount - 1),
					c.Bounds.Height);
			}
			return new Size(c.Bounds.Width,
			(int)(ClientRectangle.Height * ratio / tabCount));
		}

		private int GetLockedDockingTabsCount(bool band1)
		{
			int lockedTabCount = 0;
			foreach (Control c in Controls)
			{
				C1DockingTab clientControl = c as C1DockingTab;
				if (clientControl != null && clientControl.Locked &&
					band1 == _owner.Band1Controls.Contains(clientControl))
				{
					lockedTabCount++;
				}
			}
			return lockedTabCount;
		}

		/// <summary>
		/// When any docking tab uses a stored ratio, FillCtrlRects sizes every locked docking tab
		/// by its ratio.
		/// </summary>
		private bool AnyUsesRatio()
		{
			foreach (Control c in Controls)
			{
				C1DockingTab clientControl = c as C1DockingTab;
				if (clientControl != null && clientControl.UseRatio
					&& HasRatio(clientControl))
				{
					return true;
				}
			}
			return false;
		}

		private bool IsControlIsLockedDockingTab(Control c)
		{
			C1DockingTab clientControl = c as C1DockingTab;
			if (clientControl != null && clientControl.Locked)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The moved control is left out unless this is a rearrange. A locked tab's ratio-based
		/// size replaces its bounds, and its real size goes into OriginalSize. When rearranging
		/// outside design mode, toolbars are placed at OldLocation with their largest size, or
		/// their current size when that is taller.
		/// </summary>
		private void FillCtrlRects(Control movedControl)
		{
			_ctrlRects.Clear();
			if (Rearrange)
			{
				movedControl = null;
			}
			// Add all visible controls except moved control
			// to the CtrlRects collection.
			bool anyUsesRatio = AnyUsesRatio();
			for (int i = 0; i < Controls.Count; i++)
			{
				Control c = Controls[i];
				if (IsControlVisible(c) && c != movedControl)
				{
					Rectangle r = c.Bounds;
					Size originalSize = Size.Empty;
					if (anyUsesRatio && IsControlIsLockedDockingTab(c))
					{
						Size sizeByRatio = GetSizeByRatio(c);
						originalSize = r.Size;
						r.Size = sizeByRatio;
					}
					if (movedControl == null && c is C1ToolBar)
					{
						C1ToolBar tool = c as C1ToolBar;
						Size maxSize = tool.MaxPossibleSize();
						if (tool.Size.Height > maxSize.Height)
							maxSize = tool.Size;
						if (!tool.ManualLocation.HasValue && tool.CommandHolder != null && !tool.CommandHolder.Initializing)
						{
							if (tool.ManualLocation.HasValue)
								r = new Rectangle(tool.ManualLocation.Value, maxSize);
						}
					}
					if ((c is C1ToolBar) && Rearrange && !_owner.DesignMode)
					{
						C1ToolBar tool = c as C1ToolBar;
						Size maxSize = tool.MaxPossibleSize();
						if (tool.Size.Height > maxSize.Height)
							maxSize = tool.Size;
						r = new Rectangle(tool.OldLocation, maxSize);
					}

					bool lastToolBarNewLine = ((c == movedControl) ||
						((c is C1ToolBar) && i == Controls.Count - 1
								&& movedControl == null));
					_ctrlRects.Add(new CtrlRect(c, r, lastToolBarNewLine) { OriginalSize = originalSize });
				}
			}
			// and sort
			_ctrlRects.Sort();
		}

		/// <summary>
		/// A hidden control still counts when its form exists but is not shown, so layout can run
		/// before the form appears. Null throws.
		/// </summary>
		protected virtual bool IsControlVisible(Control control)
		{
			if (control == null)
			{
				throw new ArgumentNullException("control");
			}

			if (control.Visible)
			{
				return true;
			}

			Form form = control.FindForm();
			if (form != null && !form.Visible)
			{
				return true;
			}
			return control.Visible;
		}

		private Control FindNewControl()
		{
			return _layoutCache.GetMovedControl();
		}

		/// <summary>
		/// True only when every visible child lies inside the client, no two of them overlap, and
		/// their areas add up to the client area. For example, two 100 x 100 children side by side
		/// in a 200 x 100 client give 20000 = 20000.
		/// </summary>
		private bool LayoutIsWell()
		{
			int squareClient = ClientSize.Height * ClientSize.Width;
			bool intersect = false;
			int square = 0;

			for (int i = 0; i < Controls.Count; i++)
			{
				Control c1 = Controls[i];
				if (IsControlVisible(c1))
				{
					if (!ClientRectangle.Contains(c1.Bounds))
					{
						return false;
					}
					square += c1.Bounds.Width * c1.Bounds.Height;

					for (int j = i + 1; j < Controls.Count; j++)
					{
						if (IsControlVisible(Controls[j]))
						{
							intersect = intersect || c1.Bounds.IntersectsWith(Controls[j].Bounds);
						}
					}
					if (intersect)
					{
						break;
					}
				}
			}
			return !intersect && square == squareClient;
		}

		/// <summary>
		/// For Left, Top and Fill docks this is the Z2 of the last non-locked band before the first
		/// locked band. For other docks it is the span from the first non-locked band's Z1 to the
		/// last band's Z2.
		/// </summary>
		private int StaticBandsWidth()
		{
			int width = 0;
			foreach (Band b in _bands)
			{
				if (Dock == DockStyle.Left || Dock == DockStyle.Top || Dock == DockStyle.Fill)
				{
					if (b.Order == BandOrder.TabsLocked)
					{
						break;
					}
					else
					{
						width = b.Z2;
					}
				}
				else
				{
					if (b.Order != BandOrder.TabsLocked)
					{
						width = ((Band)_bands[_bands.Count - 1]).Z2 - b.Z1;
						break;
					}
				}
			}
			return width;
		}
	}
}
