/*
 * Lays out the children of a DockContainer by wrapping each visible control in a DockLayoutItem
 * (mTargets), grouping those items into DockLine bands (mPriorities), sorting the bands and
 * chaining their offsets so each one starts where the previous one ends. Layout is the entry
 * point. It may first recalculate existing bands in dialog mode, then resolves a center control,
 * runs ArrangeControls, clears the center control and pushes YBorder back to the dock.
 * ArrangeControls always rebuilds mTargets through SetTarget and places items in a fixed order:
 * empty-space items, then tabbed items, then a dragged control, then resting-holder items. Nearly
 * all state lives on the owning dock; the private properties read it and the Set methods write
 * through to it. RecalculateBands reuses the bands left by the last arrangement, so it changes
 * nothing until ArrangeControls has filled mPriorities.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Collections.Generic;
using C1.Win.CalviNix;

namespace C1.Win.CalviNix.Layout
{
	internal class DockLayoutEngine : LayoutEngine
	{
		/// <summary>
		/// Owning dock whose Controls are arranged; the size, style and flag setters below write
		/// directly to it.
		/// </summary>
		private readonly DockContainer mDock;

		/// <summary>
		/// Built once for the dock. Update is called after each arrangement and band recalculation,
		/// and FindCenterControl supplies a center when the dock reports none.
		/// </summary>
		private DockCenterTracker mTracker;

		/// <summary>
		/// DockLine bands, cast to DockLine on read. They are cleared and rebuilt on each
		/// arrangement, then sorted before offsets are chained.
		/// </summary>
		private C1Stack mPriorities = new C1Stack();

		/// <summary>
		/// One item per visible child control, rebuilt and sorted by SetTarget on every
		/// ArrangeControls call.
		/// </summary>
		private List<DockLayoutItem> mTargets = new List<DockLayoutItem>();

		public DockLayoutEngine(DockContainer dock)
		{
			this.mDock = dock;
			this.mTracker = new DockCenterTracker(dock);
		}

		/// <summary>
		/// Top, Bottom and Fill count as horizontal and Left and Right as vertical. Any other style
		/// compares client width with height, so a 300x200 or a square client is horizontal and
		/// 200x300 is vertical.
		/// </summary>
		internal bool IsHorizontal
		{
			get
			{
				if (this.Style == DockStyle.Top || this.Style == DockStyle.Bottom || this.Style == DockStyle.Fill)
					return true;
				else if (this.Style == DockStyle.Left || this.Style == DockStyle.Right)
					return false;
				else
					return this.XAxis >= this.YAxis;
			}
		}

		private bool IsInitializing
		{
			get
			{
				return this.mDock.Initializing;
			}
		}

		private Rectangle ClientRectangle
		{
			get
			{
				return this.mDock.ClientRectangle;
			}
		}

		private Size ClientSize
		{
			get
			{
				return this.mDock.ClientSize;
			}
		}

		private void SetClientSize(Size setting)
		{
			this.mDock.ClientSize = setting;
		}

		private Control.ControlCollection Controls
		{
			get
			{
				return this.mDock.Controls;
			}
		}

		private bool IsDockCenterable
		{
			get
			{
				return this.mDock.IsCenterHolder;
			}
		}

		private DockStyle Style
		{
			get
			{
				return this.mDock.ParentDock;
			}
		}

		private void SetStyle(DockStyle setting)
		{
			this.mDock.ParentDock = setting;
		}

		private DockingStyle DockingStyle
		{
			get
			{
				return this.mDock.DockingStyle;
			}
		}

		private int YAxis
		{
			get
			{
				return this.ClientSize.Height;
			}
		}

		private bool IsSituationChanged
		{
			get
			{
				return this.mDock.SituationChanged;
			}
		}

		private void SetIsSituationChanged(bool setting)
		{
			this.mDock.SituationChanged = setting;
		}

		private bool IsDockInDialog
		{
			get
			{
				return this.mDock.IsInDialog;
			}
		}

		private Size Size
		{
			get
			{
				return this.mDock.Size;
			}
		}

		private void SetSize(Size setting)
		{
			this.mDock.Size = setting;
		}

		private int XAxis
		{
			get
			{
				return this.ClientSize.Width;
			}
		}

		/// <summary>
		/// Performs the layout of the controls held by the dock.
		/// </summary>
		/// <param name="arg0">The container to lay out.</param>
		/// <param name="arg1">giving information for perform layout.</param>
		/// <returns>true if needs further layout to render properly.</returns>
		public override bool Layout(object arg0, LayoutEventArgs arg1)
		{
			// Center-holder docks are not arranged unless a designer helper exists; false means no
			// further layout is requested.
			if (IsDockCenterable && CalviNix.BarDesignerHelper == null)
			{
				return false;
			}

			// Bands are only recalculated in dialog mode, and only when both client dimensions are
			// positive.
			if (IsDockInDialog)
				// only recalculate the bands when the dock holder's size is intact
				if (ClientRectangle.Height > 0 & ClientRectangle.Width > 0)
					RecalculateBands();

			Control centerHolder = mDock.CenterControl;
			Point centerLocation = mDock.CenterLocation;

			// if can't find a center, look again
			if (centerHolder == null && !mDock.IsInDialog)
			{
				centerHolder = GetCenterHolder();

				centerLocation = centerHolder == null ? Point.Empty : centerHolder.Location;
			}

			bool result = ArrangeControls(centerHolder, centerLocation);

			// this ensure call to layout generate a new CenterControl
			mDock.SetCenterControl(null);
			// YBorder is read from the bands ArrangeControls has just rebuilt.
			mDock.SetYBorder(YBorder);

			// this ensure the mDock use default layout 
			base.Layout(arg0, arg1);

			return result;
		}

		/// <summary>
		/// looking for center holder's location index. return a empty point if not exist.
		/// </summary>
		public Point GetInsertionPoint(Control top)
		{
			// Scans every non-resting band that has items. The last band whose final item is not
			// the given control supplies the bounds, so later bands override earlier ones. The
			// result is the corner after that item along the band: for example, bounds
			// (10,0,80,25) give (90,0) when horizontal and (10,25) when vertical.
			Rectangle bar = Rectangle.Empty;

			foreach (DockLine situation in mPriorities)
				if (situation.Mode != DockKind.RestingHolder && situation.Items.Count > 0)
				{
					DockLayoutItem target = situation.Items[situation.Items.Count - 1];
					if (target.GetControl() != top)
						bar = target.Bounds;
				}

			if (bar.IsEmpty)
				return new Point(0, 0);

			if (IsHorizontal)
				return new Point(bar.Right, bar.Top);
			else
				return new Point(bar.Left, bar.Bottom);
		}

		internal void RecalculateBands()
		{
			// A minimized form, or a form whose MDI parent is minimized, leaves the bands
			// untouched.
			System.Windows.Forms.Form parent = mDock.FindForm();

			if (parent != null && parent.WindowState == FormWindowState.Minimized)
				return;
			if (parent != null && parent.MdiParent != null && parent.MdiParent.WindowState == FormWindowState.Minimized)
				return;

			if (mPriorities.Count > 0)
			{
				// Band 0 is used, except for Top, Left and Fill docks, where the last band is
				// taken instead.
				DockLine first = mPriorities[0] as DockLine;

				if (mDock.ParentDock == DockStyle.Top || mDock.ParentDock == DockStyle.Left || mDock.ParentDock == DockStyle.Fill)
					first = mPriorities[mPriorities.Count - 1] as DockLine;

				// need to check item in Holder
				if (first.Mode == DockKind.RestingHolder)
				{
					bool oldIsInit = mDock.Initializing;
					mDock.SetInitializing(false);
					List<Control> listByLayoutStyle = new List<Control>();

					foreach (Control item in mDock.Controls)
						if (item is C1DockingTab && !((C1DockingTab)item).AutoHiding)
							listByLayoutStyle.Add(item);

					foreach (DockLine situation in mPriorities)
						foreach (DockLayoutItem obj in situation.Items)
							if (listByLayoutStyle.Contains(obj.GetControl()))
								listByLayoutStyle.Remove(obj.GetControl());

					if (listByLayoutStyle.Count > 0)
					{
						foreach (DockLayoutItem target in first.Items)
						{
							target.Bounds = target.GetControl().Bounds;
							target.SetPinned(false);
						}
					}

					foreach (Control item in listByLayoutStyle)
					{
						DockLayoutItem temp = new DockLayoutItem(item, item.Bounds, false);
						first.Items.Add(temp);
					}

					// After the length is reset, End is set to the client edge on the dock's open
					// side. For Right and Bottom the edge is reduced by the depth of the other
					// bands.
					first.SetLength(ClientSize);
					switch (mDock.ParentDock)
					{
						case DockStyle.Left:
							first.End = ClientRectangle.Right;
							break;
						case DockStyle.Top:
						case DockStyle.Fill:
							first.End = ClientRectangle.Bottom;
							break;
						case DockStyle.Right:
							// GetBandsExtent spans from band 1's Start to the last band's End.
							// Bands 0..100, 100..130 and 130..160 give 60, so End becomes Right
							// minus 60.
							first.End = ClientRectangle.Right - GetBandsExtent();
							break;
						case DockStyle.Bottom:
							first.End = ClientRectangle.Bottom - GetBandsExtent();
							break;
					}
					first.DistributeSizes();
					first.RefreshItems();
					mDock.SetInitializing(oldIsInit);

					mDock.RefreshLayout();
				}
				else if (first.Mode == DockKind.TabedControl)
				{
					// In tabbed bands, sliding tabs are faded out and all other tabs are laid out
					// again.
					foreach (DockLayoutItem target in first.Items)
					{
						C1DockingTab tabed = target.GetControl() as C1DockingTab;
						if (tabed != null)
							if (tabed.Slide.Sliding)
								tabed.DoTabFaded(false, true);
							else
								tabed.PerformLayout();
					}
				}
			}

			// Chains bands in sorted order: each band's Offset is the previous band's End (read
			// after its own Offset was set) minus this band's Start. If the previous End is 30 and
			// this Start is 5, the Offset becomes 25; the first band gets minus its own Start.
			mPriorities.Sort();

			// Set start position
			int theStart = 0;
			int holderStart = 0;
			foreach (DockLine situation in mPriorities)
			{
				holderStart = theStart - situation.Start;
				situation.Offset = holderStart;
				theStart = situation.End;
			}

			foreach (DockLine situation in mPriorities)
			{
				situation.RefreshItems();
			}
			this.mTracker.Update();
		}

		/// <summary>
		/// Does nothing when ratios are fixed or when any target is tabbed or in empty space.
		/// Otherwise it clears RatioControls and, with two or more targets, adds resting-holder
		/// controls that lie beyond the first sorted target's Top (horizontal) or Left (vertical).
		/// Tops of 0, 0 and 120 add only the third control.
		/// </summary>
		private void EnsureCenterDockably()
		{
			if (mDock.RatiosFixed)
				return;

			foreach (DockLayoutItem target in mTargets)
				if (target.GetKind() == DockKind.TabedControl || target.GetKind() == DockKind.InEmptySpace)
					return;

			mDock.RatioControls.Clear();

			if (mTargets.Count <= 1)
				return;

			int theLastOne = IsHorizontal ? mTargets[0].Bounds.Top : mTargets[0].Bounds.Left;

			foreach (DockLayoutItem target in mTargets)
			{
				if (target.GetKind() == DockKind.RestingHolder)
				{
					if (IsHorizontal && target.Bounds.Top > theLastOne || !IsHorizontal && target.Bounds.Left > theLastOne)
						mDock.RatioControls.Add(target.GetControl());
				}
			}
		}

		internal bool ArrangeControls(Control arg, Point arg1)
		{
			// The passed control is left out of mTargets here and is placed separately below as
			// the dragged item.
			SetTarget(arg);
			bool anotherLayout;

			// Shortcut taken when the current children already tile the client area exactly.
			// Targets are rebuilt with every control included, bands are rebuilt and offset,
			// ratios are applied, and no size change or extra layout is requested.
			if (!mDock.IsCenterHolder && AbleToLayout())
			{
				mTracker.Update();
				SetTarget(null);

				EnsureCenterDockably();
				mPriorities.Clear();

				foreach (DockLayoutItem target in mTargets)
					if (target.GetKind() == DockKind.InEmptySpace)
						PutTarget(target, false);

				foreach (DockLayoutItem target in mTargets)
					if (target.GetKind() == DockKind.TabedControl)
						PutTabTarget(target, false);

				foreach (DockLayoutItem target in mTargets)
					if (target.GetKind() == DockKind.RestingHolder)
						PutTarget(target);

				mPriorities.Sort();
				// there's no center holder on the scene
				// Do all the layouts here because this isn't going to be a real layout
				int theStart = 0;
				int locationPrio = 0;
				foreach (DockLine situation in mPriorities)
				{
					locationPrio = theStart - situation.Start;
					situation.Offset = locationPrio;
					theStart = situation.End;
					situation.ApplyRatios();
				}

				return false;
			}
			else if (mDock.IsInitializing)
				return false;

			// Same minimized-form guard as RecalculateBands, but here it also suppresses any
			// resize.
			System.Windows.Forms.Form parent = mDock.FindForm();
			if (parent != null && parent.WindowState == FormWindowState.Minimized)
				return false;
			if (parent != null && parent.MdiParent != null && parent.MdiParent.WindowState == FormWindowState.Minimized)
				return false;

			// Empty-space and tabbed items are inserted first so that the dragged control and the
			// resting holders are placed against them.
			mPriorities.Clear();
			foreach (DockLayoutItem target in mTargets)
				if (target.GetKind() == DockKind.InEmptySpace)
					PutTarget(target, false);

			foreach (DockLayoutItem target in mTargets)
				if (target.GetKind() == DockKind.TabedControl)
					PutTabTarget(target, false);

			DockLayoutItem replaced = null;
			// A dragged toolbar is sized to its horizontal preferred size at the drop point, other
			// controls keep their size. Both are pinned.
			if (arg != null && this.IsControlVisible(arg))
			{
				if (arg is C1ToolBar)
				{
					replaced = new DockLayoutItem(arg, new Rectangle(arg1, ((C1ToolBar)arg).GetHorizontalPreferredSize()), true);
				}
				else
					replaced = new DockLayoutItem(arg, new Rectangle(arg1, arg.Size), true);

				if (replaced.GetKind() != DockKind.RestingHolder)
				{
					// The dock's SituationChanged flag is passed on when inserting an empty-space
					// item and is cleared once every item has been placed.
					bool prevIgnoreInBetween = this.IsSituationChanged;

					if (arg is C1MainMenu && replaced.Bounds.Y == 0)
						replaced.Bounds.Offset(0, -1);

					if (replaced.GetKind() == DockKind.TabedControl)
						PutTabTarget(replaced, false);

					if (replaced.GetKind() == DockKind.InEmptySpace)
						PutTarget(replaced, prevIgnoreInBetween);
				}
			}

			foreach (DockLayoutItem target in mTargets)
				if (target.GetKind() == DockKind.RestingHolder)
					PutTarget(target);

			// A dragged resting holder goes in after all existing resting holders. With
			// newLineOnly false it first tries the existing bands of its kind.
			if (replaced != null && replaced.GetKind() == DockKind.RestingHolder)
				this.PlaceTarget(replaced, false);

			SetIsSituationChanged(false);
			mPriorities.Sort();

			// Set start position
			int start = 0;

			int priority = 0;
			foreach (DockLine situation in mPriorities)
			{
				priority = start - situation.Start;
				situation.Offset = priority;
				start = situation.End;
			}

			int width = 0;
			anotherLayout = false;
			bool foundFilled = false;

			foreach (DockLine situation in mPriorities)
			{
				// In a Fill dock the last band is stretched to the client bottom before it is
				// sized.
				if (situation == mPriorities[mPriorities.Count - 1] && mDock.ParentDock == DockStyle.Fill)
				{
					situation.End = ClientRectangle.Bottom;
				}
				// Resting bands are distributed, compacted and given ratios, tabbed bands are only
				// compacted, and every band refreshes its items.
				if (situation.Mode == DockKind.RestingHolder)
					situation.DistributeSizes();
				if (situation.Mode == DockKind.RestingHolder || situation.Mode == DockKind.TabedControl)
					situation.CompactItems();

				if (situation.Mode == DockKind.RestingHolder)
					situation.ApplyRatios();

				situation.RefreshItems();
				// The largest End becomes the total depth of the bands, which is compared with the
				// client size below.
				width = Math.Max(width, situation.End);
				if (situation.Start > 0 && situation.Mode == DockKind.TabedControl)
				{
					foundFilled = true;
				}
			}

			// A tabbed band that does not start at 0 forces the resize path below, except in Fill
			// docks.
			foundFilled &= !(this.Style == DockStyle.Fill);

			// The resize runs outside dialog mode, in a dialog dock that is not X-fit, or when
			// foundFilled is set, and only while the dock is initializing.
			if ((!this.IsDockInDialog || !mDock.IsXFit) | foundFilled)
			{
				// This is the real layout here
				if (this.IsHorizontal)
				{
					if (width == 0 && this.IsDockCenterable)
						width = ClientSize.Height;

					if (IsInitializing)
					{
						if (width != ClientSize.Height)
						{
							// Only center-holder docks compare against their real client height;
							// other docks compare against 0. A non-center top dock with bands 52
							// deep therefore grows its client height to 52 and asks for another
							// layout.
							int actualHeight = IsDockCenterable ? ClientSize.Height : 0;
							anotherLayout |= width > actualHeight || width == 0;
							// Sometime widthSize may zero, it's means there is'nt any things at any situation.
							if (this.Style == DockStyle.Fill && this.DockingStyle == DockingStyle.Default)
								SetStyle(DockStyle.Top);

							if (this.Style != DockStyle.Fill)
							{
								if (width > actualHeight)
									SetClientSize(new Size(ClientSize.Width, width));
								else if (width == 0)
									SetSize(new Size(this.Size.Width, width));
							}
						}
					}
				}
				else
				{
					if (width == 0 && this.IsDockCenterable)
						width = ClientSize.Width;

					if (IsInitializing)
					{
						if (width != ClientSize.Width)
						{
							// Vertical counterpart: depth is compared with client width, and a
							// zero depth collapses the width unless the dock is Fill.
							int actualWidth = IsDockCenterable ? ClientSize.Width : 0;
							anotherLayout |= width > actualWidth || width == 0;
							if (width > actualWidth)
								SetClientSize(new Size(width, ClientSize.Height));
							else if (width == 0 && this.Style != DockStyle.Fill)
								SetSize(new Size(width, this.Size.Height));
						}
					}
				}
			}

			// The center is cleared and ratio controls are recomputed against the targets of this
			// pass.
			mDock.SetCenterControl(null);
			mTracker.Update();
			EnsureCenterDockably();
			return anotherLayout;
		}

		internal int GetSplitterWidth()
		{
			// Returns the SplitterWidth of the first docking tab found as the first item of a
			// non-empty resting band, or 0 if there is none.
			foreach (DockLine situation in mPriorities)
				if (situation.Mode == DockKind.RestingHolder && situation.Items.Count > 0)
				{
					Control foundTab = situation.Items[0].GetControl();
					if (foundTab is C1DockingTab)
						return ((C1DockingTab)foundTab).SplitterWidth;
				}

			return 0;
		}

		internal void AdjustNeighbours(Control next)
		{
			// Only the item for the given control stays pinned; every other target is unpinned.
			foreach (DockLayoutItem target in mTargets)
				if (target.GetControl() == next)
					target.SetPinned(true);
				else
					target.SetPinned(false);

			// For a docking tab in a Default docking-style dock, siblings sharing its location are
			// pushed past it and shrunk. For example, in a Top dock a sibling at (0,0) 200 wide
			// next to a 60-wide tab moves to x 60 and becomes 140 wide.
			if (next is C1DockingTab && this.DockingStyle == DockingStyle.Default)
			{
				foreach (Control item in Controls)
					if (item != next)
					{
						Point o = item.Location;
						if (o.Equals(next.Location))
						{
							switch (this.Style)
							{
								case DockStyle.Top:
								case DockStyle.Bottom:
									item.Location = new Point(item.Left + next.Width, item.Top);
									item.Size = new Size(item.Width - next.Width, item.Height);
									break;
								case DockStyle.Left:
								case DockStyle.Right:
									item.Location = new Point(item.Left, item.Top + next.Height);
									item.Size = new Size(item.Width, item.Height - next.Height);
									break;
							}
						}

						// A sibling whose right and top edges match the tab loses the tab's width,
						// in Top and Bottom docks only.
						if (item.Bounds.Right.Equals(next.Bounds.Right) && item.Bounds.Top.Equals(next.Bounds.Top))
						{
							switch (this.Style)
							{
								case DockStyle.Top:
								case DockStyle.Bottom:
									item.Size = new Size(item.Width - next.Width, item.Height);
									break;
							}
						}

						// The bottom edge is compared with the tab's bottom.
						if (item.Bounds.Bottom.Equals(next.Bounds.Bottom) && item.Bounds.Left.Equals(next.Bounds.Left))
						{
							switch (this.Style)
							{
								case DockStyle.Left:
								case DockStyle.Right:
									item.Size = new Size(item.Width, item.Height - next.Height);
									break;
							}
						}
					}
			}
		}

		/// <summary>
		/// Inserts into the first band of the same kind that accepts the item. If none accepts it,
		/// a new client-sized band is added and the item is inserted into it.
		/// </summary>
		private void PutTabTarget(DockLayoutItem newTarget, bool arg1)
		{
			bool found = false;

			foreach (DockLine situation in mPriorities)
			{
				if (situation.Mode == newTarget.GetKind())
				{
					found = situation.TryInsert(newTarget);
				}

				if (found)
					break;
			}

			if (!found)
			{
				DockLine perform = new DockLine(this.Style, this.ClientSize);

				mPriorities.Add(perform);
				perform.TryInsert(newTarget);
			}
		}

		/// <summary>
		/// Same search as PutTabTarget, but a true newLineOnly skips the search and always opens a
		/// new band.
		/// </summary>
		private void PlaceTarget(DockLayoutItem newTarget, bool newLineOnly)
		{
			bool found = false;

			if (!newLineOnly)
			{
				foreach (DockLine situation in mPriorities)
				{
					if (situation.Mode == newTarget.GetKind())
					{
						found = situation.TryInsert(newTarget);
					}

					if (found)
						break;
				}
			}

			if (!found)
			{
				DockLine perform = new DockLine(this.Style, this.ClientSize);

				mPriorities.Add(perform);
				perform.TryInsert(newTarget);
			}
		}

		private void PutTarget(DockLayoutItem newTarget, bool arg1)
		{
			bool found = false;

			foreach (DockLine situation in mPriorities)
			{
				if (situation.Mode == newTarget.GetKind())
				{
					// don't change if ignore it
					found = situation.TryInsert(newTarget);
				}

				if (found)
					break;
			}

			if (!found)
			{
				DockLine perform = new DockLine(this.Style, this.ClientSize);

				mPriorities.Add(perform);
				perform.TryInsert(newTarget);
			}
		}

		/// <summary>
		/// Same as PutTarget with a flag, but it appends through TryAppend rather than inserting.
		/// </summary>
		private void PutTarget(DockLayoutItem newTarget)
		{
			bool found = false;

			foreach (DockLine situation in mPriorities)
			{
				if (situation.Mode == newTarget.GetKind())
				{
					found = situation.TryAppend(newTarget);
				}

				if (found)
					break;
			}

			if (!found)
			{
				DockLine perform = new DockLine(this.Style, this.ClientSize);

				mPriorities.Add(perform);
				perform.TryAppend(newTarget);
			}
		}

		private int GetBandsExtent()
		{
			int extent = 0;

			// Zero when there are fewer than two bands.
			if (mPriorities.Count > 1)
				extent = ((DockLine)mPriorities[mPriorities.Count - 1]).End - ((DockLine)mPriorities[1]).Start;

			return extent;
		}

		private bool HasRatio(Control control)
		{
			// A ratio exists only when the control's own parent is a CalviNixDock holding an entry
			// for it.
			if (control == null || control.Parent == null || !(control.Parent is CalviNixDock))
				return false;

			return ((CalviNixDock)control.Parent).RatioHash.ContainsKey(control);
		}

		private Size GetRatioSize(Control control)
		{
			int lockedCount = this.CountLockedTabs();

			// The stored size is kept unless the control has a ratio and at least two tabs are
			// locked.
			if (!this.HasRatio(control) || lockedCount < 2)
				return control.Bounds.Size;

			float ratio = ((CalviNixDock)control.Parent).RatioHash[control];

			// With a client width of 600, ratio 1 and three locked tabs, the width is 600/3 - 1 =
			// 199. The vertical height is computed the same way but without the minus 1.
			if (this.IsHorizontal)
				return new Size((int)(ClientRectangle.Width * ratio / lockedCount - 1f), control.Bounds.Height);

			return new Size(control.Bounds.Width, (int)(ClientRectangle.Height * ratio / lockedCount));
		}

		private int CountLockedTabs()
		{
			int count = 0;

			foreach (Control item in this.Controls)
				if (item is C1DockingTab && ((C1DockingTab)item).Locked)
					count++;

			return count;
		}

		private bool AnyTabUsesRatio()
		{
			foreach (Control item in this.Controls)
				if (item is C1DockingTab && ((C1DockingTab)item).UseRatio && this.HasRatio(item))
					return true;

			return false;
		}

		private bool IsLocked(Control control)
		{
			if (control is C1DockingTab && ((C1DockingTab)control).Locked)
				return true;

			return false;
		}

		private void SetTarget(Control centerControl)
		{
			mTargets.Clear();

			// In dialog mode no control is treated as the center.
			if (mDock.IsInDialog)
				centerControl = null;

			bool useRatio = this.AnyTabUsesRatio();

			for (int i = 0; i < this.Controls.Count; i++)
			{
				Control item = this.Controls[i];

				if (this.IsControlVisible(item) && item != centerControl)
				{
					Rectangle bounds = item.Bounds;

					// Locked tabs get ratio-based sizes only while some tab actually uses a stored
					// ratio.
					if (useRatio && this.IsLocked(item))
						bounds.Size = GetRatioSize(item);

					// With no center, a toolbar with a manual location uses that location once its
					// holder has finished initializing. Its size is the horizontal preferred size,
					// or its current size if that is taller.
					if (centerControl == null && item is C1ToolBar)
					{
						C1ToolBar toolBar = item as C1ToolBar;
						Size preferred = toolBar.GetHorizontalPreferredSize();
						if (toolBar.Size.Height > preferred.Height)
							preferred = toolBar.Size;

						if (toolBar.ManualLocation.HasValue && toolBar.CommandHolder != null && !toolBar.CommandHolder.Initializing)
							bounds = new Rectangle(toolBar.ManualLocation.Value, preferred);
					}

					// In dialog docks that are not center holders, toolbars go back to their old
					// location; this overrides the manual location above.
					if (item is C1ToolBar && mDock.IsInDialog && !mDock.IsCenterHolder)
					{
						C1ToolBar bar = item as C1ToolBar;
						Size barSize = bar.GetHorizontalPreferredSize();
						if (bar.Size.Height > barSize.Height)
							barSize = bar.Size;

						bounds = new Rectangle(bar.OldLocation, barSize);
					}

					// With no center control, a toolbar that is the last child in Controls is
					// pinned.
					bool pinned = item == centerControl || item is C1ToolBar && i == this.Controls.Count - 1 && centerControl == null;
					mTargets.Add(new DockLayoutItem(item, bounds, pinned));
				}
			}

			mTargets.Sort();
		}

		protected virtual bool IsControlVisible(Control control)
		{
			// Hidden controls still count as visible while their form is hidden, so layout can run
			// before the form is shown.
			if (control == null)
				throw new ArgumentNullException("control");

			// Always visible if it's control is visible
			if (control.Visible)
				return true;

			// Visible if Form is not visible
			Form parent = control.FindForm();
			if (parent != null && !parent.Visible)
				return true;

			return control.Visible;
		}

		private Control GetCenterHolder()
		{
			return this.mTracker.FindCenterControl();
		}

		private bool AbleToLayout()
		{
			// Fails while no bands exist yet, which sends the first pass through the full
			// arrangement.
			if (this.Controls.Count > 0 && mPriorities.Count == 0)
				return false;

			// Visible controls must each lie inside the client area, must not overlap, and their
			// areas must sum exactly to it. With a 200x100 client, bars of 200x40 and 200x60 pass;
			// 200x40 and 200x50 sum to 18000 rather than 20000 and fail.
			int inRectangle = this.ClientSize.Height * this.ClientSize.Width;
			bool isOverlapped = false;
			int counted = 0;

			for (int j = 0; j < this.Controls.Count; j++)
			{
				Control item = this.Controls[j];

				if (this.IsControlVisible(item))
				{
					if (!ClientRectangle.Contains(item.Bounds))
						return false;

					counted += item.Bounds.Width * item.Bounds.Height;

					for (int k = j + 1; k < this.Controls.Count; k++)
						if (this.IsControlVisible(this.Controls[k]))
							isOverlapped = isOverlapped || item.Bounds.IntersectsWith(this.Controls[k].Bounds);

					if (isOverlapped)
						break;
				}
			}

			return !isOverlapped && counted == inRectangle;
		}

		/// <summary>
		/// For Top, Left and Fill docks, this is the End of the last band before the first resting
		/// band, or 0 if band 0 is resting. For Right and Bottom docks, it is the last band's End
		/// minus the Start of the first non-resting band. For example, bands resting 0..200 and bar
		/// 200..230 give 30.
		/// </summary>
		private int YBorder
		{
			get
			{
				int result = 0;

				foreach (DockLine situation in mPriorities)
				{
					if (this.Style == DockStyle.Left || this.Style == DockStyle.Top || this.Style == DockStyle.Fill)
					{
						if (situation.Mode == DockKind.RestingHolder)
							break;

						result = situation.End;
					}
					else if (situation.Mode != DockKind.RestingHolder)
					{
						result = ((DockLine)mPriorities[mPriorities.Count - 1]).End - situation.Start;
						break;
					}
				}

				return result;
			}
		}
	}
}
