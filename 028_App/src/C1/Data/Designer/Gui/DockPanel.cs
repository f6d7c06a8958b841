/*
 * Splits its area between two child controls, _ctrl1 and _ctrl2, around one Splitter and sizes
 * them by hand. ManualDock adds windows: the first fills the panel, and each later one is placed
 * beside the existing content. When the panel already holds a split, that content first moves into
 * a new nested DockPanel, so repeated calls build a tree of panels. _splitterPosition is the share
 * of the client size given to _ctrl2; Resize, splitter drags and SplitterPosition read or update
 * it. ShowToolWindow collapses or restores splits, and SaveClientDimentions and
 * LoadClientDimentions persist the tree under HKEY_CURRENT_USER.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using C1.Util.Localization;
using Microsoft.Win32;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Represents container that slits splits area in two parts vertically
	/// for tool windows (Schema browser, Propeties window, etc.) and in
	/// top and bottom region for Touble windows (Compare, Import ).
	/// </summary>
	public class DockPanel : Panel
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The panel's single splitter, created hidden and disabled in InitializeComponent;
		/// ManualDock re-parents, shows and sizes it once a second control arrives, and
		/// ShowToolWindow toggles it on whichever DockPanel owns the window.
		/// </summary>
		private Splitter _splitter;
		
		/// <summary>
		/// Panel or container which placed in top/left panel
		/// </summary>
		private Control _ctrl1;

		/// <summary>
		/// Panel or container which placed in bottom/right panel
		/// </summary>
		private Control _ctrl2;

		/// <summary>
		/// Keeps information how space is devided
		/// </summary>
		private DockStyle _dockAlign;

		/// <summary>
		/// Keeps splitter position as percantage of client size
		/// </summary>
		private double _splitterPosition;

		/// <summary>
		/// Keeps splitter position before hiding one of the panel(s)
		/// in order to restore appearance on re-displaying the panel(s)
		/// </summary>
		private double _oldSplitterPosition;
		
		/// <summary>
		/// Construct DockPanel
		/// </summary>
		public DockPanel()
		{
			// InitializeComponent creates _splitter and hooks its SplitterMoved handler, so it
			// must run before ManualDock or the Resize handler can touch the splitter.
			InitializeComponent();
			
			// Init
			_ctrl1 = null;
			_ctrl2 = null;
			// A ratio of 0 means _ctrl1 alone fills the panel; ManualDock replaces it with 0.5 or
			// a measured ratio when a second control is docked.
			_splitterPosition = 0;
			_oldSplitterPosition = _splitterPosition;
			
			// Initialize moving routine
			Resize += new EventHandler(_DockPanel_Resize);
		}
		#region Cleanup and resources

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose (disposing);
		}
		#endregion

		#region Implementation

		/// <summary>
		/// Method is called when size of this DockPanel is changed.
		/// Perform manuall docking of controls + splitter
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="args">Argument</param>
		void _DockPanel_Resize(object sender, EventArgs args)
		{
			// Is not compressed stat dock 
			if ( _ctrl2 == null )
				return;

			// Until a second control is docked there is nothing to split, since the single child
			// is docked Fill. Top/Bottom splits share the height and give both controls the full
			// width; the else branch does the same with widths for every other alignment.
			if ( (_dockAlign == DockStyle.Top) || (_dockAlign == DockStyle.Bottom) )
			{
				if ((_splitterPosition > 0) && (_splitterPosition < 1))
				{
					if ( _ctrl1.Visible && _ctrl2.Visible )
					{
						// Set new position for splitter
						int newpos = (int)((1 - _splitterPosition) * this.ClientSize.Height) - _splitter.Height;
					
						// _ctrl1 gets what remains after _ctrl2's share and the splitter: with
						// client height 400, ratio 0.25 and a 4-pixel splitter, _ctrl1 is 300 - 4
						// = 296 and _ctrl2 is 100.
						_ctrl1.Height = newpos;
						_ctrl2.Height = (int)(_splitterPosition * this.ClientSize.Height);
					}
					else
					{
						// With one side hidden, the visible side takes the whole height even
						// though the ratio still lies strictly between 0 and 1.
						if ( _ctrl1.Visible && ( ! _ctrl2.Visible ) )
						{
							_ctrl1.Height = this.ClientSize.Height;
						}
						if ( _ctrl2.Visible && ( ! _ctrl1.Visible ) )
						{
							_ctrl2.Height = this.ClientSize.Height;
						}
					}
				}
				else if ((_splitterPosition == 0 ) && (_ctrl1 != null) && _ctrl1.Visible)
				{
					// Ratios 0 and 1 are the collapsed states that ShowToolWindow sets when one
					// side is hidden; the remaining control is stretched to the full height.
					_ctrl1.Height = this.ClientSize.Height;
				}
				else if ((_splitterPosition == 1 ) && (_ctrl2 != null) && _ctrl2.Visible)
				{
					_ctrl2.Height = this.ClientSize.Height;
				}

				// The cross axis always matches the panel in a top/bottom split.
				_ctrl1.Width = this.ClientSize.Width;
				_ctrl2.Width = this.ClientSize.Width;
			}
			else
			{
				if ((_splitterPosition > 0) && (_splitterPosition < 1))
				{
					if ( _ctrl1.Visible && _ctrl2.Visible )
					{
						// Set new position for splitter
						int newpos = (int)((1 - _splitterPosition) * this.ClientSize.Width) - _splitter.Width;
					
						// Same arithmetic on widths: client width 800 and ratio 0.25 give _ctrl1
						// 600 - 4 = 596 and _ctrl2 200.
						_ctrl1.Width = newpos;
						_ctrl2.Width = (int)(_splitterPosition * this.ClientSize.Width);
					}
					else
					{
						if ( _ctrl1.Visible && ( ! _ctrl2.Visible ) )
						{
							_ctrl1.Width = this.ClientSize.Width;
						}
						if ( _ctrl2.Visible && ( ! _ctrl1.Visible ) )
						{
							_ctrl2.Width = this.ClientSize.Width;
						}
					}
				}
				else if ((_splitterPosition == 0 ) && (_ctrl1 != null) && _ctrl1.Visible)
				{
					_ctrl1.Width = this.ClientSize.Width;
				}
				else if ((_splitterPosition == 1 ) && (_ctrl2 != null) && _ctrl2.Visible)
				{
					_ctrl2.Width = this.ClientSize.Width;
				}
				
				_ctrl1.Height = this.ClientSize.Height;
				_ctrl2.Height = this.ClientSize.Height;
			}
		}
		
		/// <summary>
		/// Manual dock ctrl 
		/// </summary>
		/// <param name="actrl">Ctrl to dock</param>
		/// <param name="dockAlign">Where ctrl should be docked</param>
		public void ManualDock(Control actrl, DockStyle dockAlign, params int[] wh)
		{
			// wh[0] is the new control's width for a Left/Right dock and wh[1] its height for
			// Top/Bottom; -1 means not given, and the split then falls back to halves.
			int width = -1;
			int height = -1;
			
			if ( wh.GetLength(0) > 0 )
				width = wh[0];
				
			if ( wh.GetLength(0) > 1 )
				height = wh[1];
				
			// If ctrl that needs to be docked to client isn't a container then create one
			Control ctrlClient = null;
			// The exact-type comparison lets only a plain ToolWindowContainerCtrl or DockPanel in
			// unwrapped; anything else, subclasses included, becomes the Client of a new
			// ToolWindowContainerCtrl.
			if ( (actrl.GetType() != typeof(ToolWindowContainerCtrl)) && (actrl.GetType() != typeof(DockPanel) ) )
			{
				ctrlClient = new ToolWindowContainerCtrl();
				(ctrlClient as ToolWindowContainerCtrl).Client = actrl;
			}
			else
			{
				ctrlClient = actrl;
			}
			
			// keep align
			_dockAlign = dockAlign;
			
			// Current controls on parent
			Control curControl = null;
			// The first control fills the panel and becomes _ctrl1; _ctrl2 stays null, so the
			// Resize handler leaves layout to the Fill docking.
			if ( this.Controls.Count == 0 )
			{
				ctrlClient.Parent = this;
				ctrlClient.Dock = DockStyle.Fill;
				
				_ctrl1 = ctrlClient;
				_splitterPosition = 0;
				return;
			}
			else if ( this.Controls.Count > 1 )
			{
				// The panel is already split, so its non-splitter children are moved into a new
				// nested DockPanel, re-docked there with the same alignment and default halves.
				// This leaves one block of content to place beside the new control.
				curControl = new DockPanel();
				
				// Get all controls, but first who is splitter
				ArrayList arrCtrls = new ArrayList();
				// Children are collected first because each nested ManualDock call re-parents a
				// control, which removes it from this.Controls while the loop is running.
				for(int i=0;i<this.Controls.Count;i++)
				{
					if ( this.Controls[i].GetType() != typeof(Splitter) )
					{
						arrCtrls.Add(this.Controls[i]);
					}
				}
				for (int i = 0; i < arrCtrls.Count; i++)
				{
					( curControl as DockPanel ).ManualDock ( (Control)(arrCtrls[i]), _dockAlign );
				}
			}
			else if ( this.Controls.Count == 1 )
			{
				// A single child, either the Fill-docked first control or an earlier nested panel,
				// is reused directly as the existing content.
				curControl = this.Controls[ 0 ];
			}
			// Both controls are detached before re-docking; AddRange below attaches them again
			// together with the splitter.
			ctrlClient.Parent = null;
			curControl.Parent = null;

			// The existing content goes to the side opposite the new control: docking Bottom
			// pushes it to the Top, Left pushes it to the Right, and so on.
			DockStyle dsForInner = DockStyle.Fill;
			if ( dockAlign == DockStyle.Bottom )
				dsForInner = DockStyle.Top;
			else if ( dockAlign == DockStyle.Top )
				dsForInner = DockStyle.Bottom;
			else if ( dockAlign == DockStyle.Right )
				dsForInner = DockStyle.Left;
			else if ( dockAlign == DockStyle.Left )
				dsForInner = DockStyle.Right;
			
			curControl.Dock = dsForInner;
			// Left/right split: a 4-pixel splitter, with tab order running existing content, then
			// splitter, then new control.
			if ( (dsForInner == DockStyle.Left) || (dsForInner == DockStyle.Right) )
			{
				_splitter.Parent = null;
				
				_splitter.Visible = true;
				_splitter.Enabled = true;
				_splitter.Dock = dsForInner;
				_splitter.Width = 4;
				_splitter.TabStop = false;
				
				curControl.TabIndex = 0;
				_splitter.TabIndex = 1;
				ctrlClient.TabIndex = 2;
				
				// With a width given, the existing content takes the rest: client width 600 and
				// width 200 give 600 - 200 - 4 = 396. Without it both sides get 600/2 - 2 = 298,
				// which adds up to 600 with the splitter.
				if ( width > -1 )
				{
					curControl.Width = this.ClientSize.Width - width - 4;
				}
				else
				{
					curControl.Width = this.ClientSize.Width/2 - 2;
				}
				
				if ( dsForInner != DockStyle.Left )
				{
					// WinForms docks from the end of the Controls collection toward the front, so
					// placing the splitter before curControl lays it out after curControl, on
					// curControl's inner edge.
					this.Controls.AddRange(new Control[]{_splitter,curControl,ctrlClient});
				
					// The new control is not docked but positioned by hand at the left edge; the
					// Resize handler keeps its size in step afterwards.
					ctrlClient.Dock = DockStyle.None;
					
					ctrlClient.Left = 0;
					ctrlClient.Top = this.ClientRectangle.Left;
					ctrlClient.Height = this.ClientSize.Height;
					
					if ( width > -1 )
					{
						ctrlClient.Width = width;
					}
					else
					{
						ctrlClient.Width = this.ClientSize.Width/2 - 2;
					}
				}
			}
			// Top/bottom split: the same steps as the left/right case, applied to heights.
			if ( (dsForInner == DockStyle.Top) || (dsForInner == DockStyle.Bottom) )
			{
				_splitter.Parent = null;
				
				_splitter.Visible = true;
				_splitter.Enabled = true;
				_splitter.Dock = dsForInner;
				_splitter.Height = 4;
				_splitter.TabStop = false;

				curControl.TabIndex = 0;
				_splitter.TabIndex = 1;
				ctrlClient.TabIndex = 2;
				
				// Client height 400 and height 100 give the existing content 400 - 100 - 4 = 296
				// and the new control 100; with no height both get 198.
				if ( height > -1 )
				{
					curControl.Height = this.ClientSize.Height - height - 4;
				}
				else
				{
					curControl.Height = this.ClientSize.Height/2 - 2;
				}
				
				if ( dsForInner != DockStyle.Top )
				{
					this.Controls.AddRange(new Control[]{_splitter,curControl,ctrlClient});
				
					ctrlClient.Dock = DockStyle.None;
					
					ctrlClient.Left = 0;
					ctrlClient.Top = this.ClientRectangle.Top;
					ctrlClient.Width = this.ClientSize.Width;
					
					if ( height > -1 )
					{
						ctrlClient.Height = height;
					}
					else
					{
						ctrlClient.Height = this.ClientSize.Height/2 - 2;
					}
				}
			}
		
			// _ctrl1 is always the earlier content and _ctrl2 the newly docked control, whichever
			// side it was docked on.
			_ctrl1 = curControl;
			_ctrl2 = ctrlClient;

			// Width counts only for a Left or Right dock. Any other dock, or a Left/Right dock
			// without a width, falls to the height test, and with neither size the ratio is 0.5.
			// For example, width 200 in a 600-wide panel gives 0.333.
			if ( ((dockAlign == DockStyle.Left) || (dockAlign == DockStyle.Right)) && (width > -1) )
			{
				// In a left/right split the ratio comes from the width.
				_splitterPosition = (double)width/(double)this.ClientSize.Width;
			}
			else if ( height > -1)
			{
				// Otherwise the ratio comes from the height.
				_splitterPosition = (double)height/(double)this.ClientSize.Height;
			}
			else
			{
				_splitterPosition = 0.5;
			}
				
		} 
		
		/// <summary>
		/// Only builds the splitter and subscribes to its move event; the splitter is not added to
		/// Controls here, so it stays off-screen until ManualDock adds it.
		/// </summary>
		private void InitializeComponent()
		{
			this._splitter = new System.Windows.Forms.Splitter();

			this._splitter.Enabled = false;
			this._splitter.Location = new System.Drawing.Point(250, 99);
			this._splitter.Size = new System.Drawing.Size(1, 3);
			this._splitter.TabIndex = 0;
			this._splitter.TabStop = false;
			this._splitter.Visible = false;
			this._splitter.SplitterMoved += new SplitterEventHandler(this._splitter_SplitterMoved);
		}
		
		/// <summary>
		/// Called when splitter is moved
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _splitter_SplitterMoved(object sender, SplitterEventArgs e)
		{
			// Only Top and Left alignments recompute sizes. In both, _ctrl2 lies before the
			// splitter, so its size is the splitter's offset from the client edge and _ctrl1 takes
			// what follows the splitter. A splitter moved to 120 in a 400-high client gives 120,
			// 276 and a ratio of 0.3.
			if ( _dockAlign == DockStyle.Top )
			{
				_ctrl2.Height = _splitter.Top - this.ClientRectangle.Top;
				_ctrl1.Height = this.ClientRectangle.Bottom - _splitter.Top - _splitter.Height;

				_splitterPosition = (double)_ctrl2.Height / (double)this.ClientSize.Height;
			}
			else if ( _dockAlign == DockStyle.Left )
			{
				_ctrl2.Width = _splitter.Left - this.ClientRectangle.Left;
				_ctrl1.Width = this.ClientRectangle.Right - _splitter.Left - _splitter.Width;

				_splitterPosition = (double)_ctrl2.Width / (double)this.ClientSize.Width;
			}
			// For any other alignment the handler only repaints the splitter.
			_splitter.Refresh();
		}
		
		/// <summary>
		/// Show/hide tool window
		/// </summary>
		/// <param name="ctrl">Control tool window</param>
		/// <param name="show">Show/hide command</param>
		public static void ShowToolWindow( Control ctrl, bool showIt  )
		{
			// The window's container is either the control itself or its parent, when that is a
			// ToolWindowContainerCtrl.
			ToolWindowContainerCtrl ctrlContainer = null;
			if ( ctrl is ToolWindowContainerCtrl )
				ctrlContainer = ctrl as ToolWindowContainerCtrl;
			else if ( ctrl.Parent is ToolWindowContainerCtrl )
				ctrlContainer = ctrl.Parent as ToolWindowContainerCtrl;
				
			DockPanel dockPanel = null;
			// The container's parent is cast directly, so it must be a DockPanel or null; any
			// other parent type throws InvalidCastException.
			if ( ctrlContainer != null )
				dockPanel = (DockPanel)ctrlContainer.Parent;
			
			// This one needed if we adding new views to the other views already added
			if ( (dockPanel == null) && ctrl is DockPanel && ( ctrl.Parent is DockPanel ) )
				dockPanel = ctrl.Parent as DockPanel;
			
			// This is if we already have last DockPanel - then we need to manage 
			// it's splitter
			if ( dockPanel == null )
			{
				// The window sits in no DockPanel split. Its parent, which must not be null, is
				// shown or hidden together with the MainForm splitter matching the parent's Dock
				// side.
				Control currentCtrl = ctrl;
				Control ctrlForShowHide = null;
				Splitter splForShowHide = null;

				if ( currentCtrl.Parent.Dock == DockStyle.Left )
				{
					splForShowHide = MainForm.Instance.splitterLeft;
				}
				if ( currentCtrl.Parent.Dock == DockStyle.Right )
				{
					splForShowHide = MainForm.Instance.splitterRight;
				}
				if ( currentCtrl.Parent.Dock == DockStyle.Top )
				{
					splForShowHide = MainForm.Instance.splitterTop;
				}
				if ( currentCtrl.Parent.Dock == DockStyle.Bottom )
				{
					splForShowHide = MainForm.Instance.splitterBottom;
				}

				ctrlForShowHide = currentCtrl.Parent;
				
				if ( ctrlForShowHide != null )
					ctrlForShowHide.Visible = showIt;
				if ( splForShowHide != null )
				{
					splForShowHide.Visible = showIt;
					// The main form's splitter-moved handler is called with all-zero event
					// arguments after the visibility change.
					MainForm.Instance.OnSplitterMoved(splForShowHide, new SplitterEventArgs(0, 0, 0, 0));
				}
					
				
				return;
			}
			
			// Inside a split, the window, its container and the container's client all receive the
			// new visibility.
			if ( ctrlContainer != null )
			{
				ctrlContainer.Client.Visible = showIt;
				ctrl.Visible = showIt;
				ctrlContainer.Visible = showIt;
			}
			else
			{
				ctrl.Visible = showIt;
			}
			
			// Hide
			if ( showIt == false )
			{
				// if control that's needed to be hide or show is first
				// hide spliiter and container
				bool bHideDockPanel = false;
				bool bHideCtrl = false;
				
				// Hiding _ctrl1 stretches a visible _ctrl2 and saves the current ratio in
				// _oldSplitterPosition for the next show. The ratio becomes 1, so Resize keeps
				// _ctrl2 at full size.
				if ( ( dockPanel._ctrl1 == ctrlContainer ) ||
					( dockPanel._ctrl1 == ctrl ) )
				{
					dockPanel._splitter.Visible = false;
					
					if ( ( dockPanel._ctrl2 != null ) && dockPanel._ctrl2.Visible )
					{
						dockPanel._ctrl2.Height = dockPanel.ClientSize.Height;
						dockPanel._oldSplitterPosition = dockPanel._splitterPosition;
						dockPanel._splitterPosition = 1;
						bHideCtrl = true;
					}
				}
				// Mirror case: hiding _ctrl2 hands the space to a visible _ctrl1 and sets the
				// ratio to 0.
				if ( ( dockPanel._ctrl2 == ctrlContainer ) ||
					( dockPanel._ctrl2 == ctrl ) )
				{
					dockPanel._splitter.Visible = false;
					
					if ( ( dockPanel._ctrl1 != null ) && dockPanel._ctrl1.Visible )
					{
						dockPanel._ctrl1.Height = dockPanel.ClientSize.Height;
						dockPanel._oldSplitterPosition = dockPanel._splitterPosition;
						dockPanel._splitterPosition = 0;
						bHideDockPanel = true;
					}
				}
				
				// When no visible sibling took over, the panel is empty and hides itself through a
				// recursive call, which repeats the same check one level up the tree.
				if ( ( bHideCtrl == false ) && ( bHideDockPanel == false) )
				{
					ShowToolWindow( dockPanel, false );
				}
			}
			
			// Show
			if ( showIt == true )
			{
				// If dock panel is hidden
				if ( dockPanel.Visible == false )
					ShowToolWindow( dockPanel, true );
					
				// Any hidden ancestor panel has just been reshown recursively, so showing a window
				// makes every level above it visible first.
				if ( ( dockPanel._ctrl1 == ctrlContainer ) ||
					( dockPanel._ctrl1 == ctrl ) )
				{
					if ( ( dockPanel._ctrl2 != null ) && dockPanel._ctrl2.Visible )
					{
						// A sibling within 1 pixel of the full height means the split collapsed
						// while this window was hidden, and only then is the saved ratio
						// reapplied. For example, height 400 and a saved 0.25 give _ctrl1 300 and
						// _ctrl2 100; a saved -1 gives two halves of 198 instead.
						if ( Math.Abs(dockPanel.ClientSize.Height - dockPanel._ctrl2.Height) <= 1 )
						{
							if ( dockPanel._oldSplitterPosition != -1 )
							{
								dockPanel._splitterPosition = dockPanel._oldSplitterPosition;
								dockPanel._ctrl1.Height = (int)(dockPanel.ClientSize.Height * (1-dockPanel._splitterPosition));
								dockPanel._ctrl2.Height = (int)(dockPanel.ClientSize.Height * dockPanel._splitterPosition);
							}
							else
							{
								dockPanel._ctrl1.Height = dockPanel.ClientSize.Height/2 - 2;
								dockPanel._ctrl2.Height = dockPanel.ClientSize.Height/2 - 2;
								dockPanel._splitterPosition = 0.5;
							}
						}
							
						dockPanel._splitter.Visible = true;
					}
					else
					{
						// With no visible sibling, this window takes the whole panel and the ratio
						// becomes 0.
						dockPanel._ctrl1.Height = dockPanel.ClientSize.Height;
							
						dockPanel._splitterPosition = 0;
					}
				}
				if ( ( dockPanel._ctrl2 == ctrlContainer ) ||
					( dockPanel._ctrl2 == ctrl ) )
				{
					if ( ( dockPanel._ctrl1 != null ) && dockPanel._ctrl1.Visible )
					{
						if ( Math.Abs(dockPanel.ClientSize.Height - dockPanel._ctrl1.Height) <= 1 )
						{
							if ( dockPanel._oldSplitterPosition != -1 )
							{
								dockPanel._splitterPosition = dockPanel._oldSplitterPosition;
								dockPanel._ctrl1.Height = (int)(dockPanel.ClientSize.Height * (1-dockPanel._splitterPosition));
								dockPanel._ctrl2.Height = (int)(dockPanel.ClientSize.Height * dockPanel._splitterPosition);
							}
							else
							{
								dockPanel._ctrl2.Height = dockPanel.ClientSize.Height/2 - 2;
								dockPanel._ctrl1.Height = dockPanel.ClientSize.Height/2 - 2;
								dockPanel._splitterPosition = 0.5;
							}
						}
						
						dockPanel._splitter.Visible = true;
					}
					else
					{
						// Sometimes ctrl2 available, but ctrl1 invisible
						dockPanel._ctrl2.Height = dockPanel.ClientSize.Height;

						// A ratio of 1 marks _ctrl2 as the only visible side for the Resize
						// handler.
						dockPanel._splitterPosition = 1;
					}
				}
			}
		}
		
		public void SaveClientDimentions(string regKey)
		{
			// The key is opened for writing and created when absent, so the first save needs no
			// existing key.
			RegistryKey key = Registry.CurrentUser.OpenSubKey(regKey, true);
			if (key == null)
			{
				key	= Registry.CurrentUser.CreateSubKey(regKey);
			}
			// Ratios are stored as invariant-culture strings so the user's decimal separator
			// cannot break double.Parse in LoadClientDimentions.
			key.SetValue("SplitterPosition", _splitterPosition.ToString(CultureInfo.InvariantCulture));
			key.SetValue("SavedSplitterPosition", _oldSplitterPosition.ToString(CultureInfo.InvariantCulture));

			// The panel size is stored as integers; LoadClientDimentions reads back only Width,
			// and only into a plain host Panel.
			key.SetValue("Width", this.Width);
			key.SetValue("Height", this.Height);
			
			if ( _ctrl1 != null )
			{
				// A nested panel writes its own values under regKey\Control1 first, so the tree is
				// saved depth-first, with each level's keys inside its parent's.
				if ( _ctrl1 is DockPanel )
				{
					DockPanel d = _ctrl1 as DockPanel;
					d.SaveClientDimentions(regKey+"\\Control1");
				}
				
				// Opened after the nested panel has saved and closed its own key on this path.
				RegistryKey keyCtrl = key.CreateSubKey("Control1");
				
				// Child bounds and visibility. SetValue stores the bool as its string form, which
				// is why loading uses bool.Parse on ToString.
				keyCtrl.SetValue("Left", _ctrl1.Left);
				keyCtrl.SetValue("Top", _ctrl1.Top);
				keyCtrl.SetValue("Right", _ctrl1.Right);
				keyCtrl.SetValue("Bottom", _ctrl1.Bottom);
				keyCtrl.SetValue("Visible", _ctrl1.Visible);
				
				keyCtrl.Close();
			}
			
			if ( _ctrl2 != null )
			{
				if ( _ctrl2 is DockPanel )
				{
					DockPanel d = _ctrl2 as DockPanel;
					d.SaveClientDimentions(regKey+"\\Control2");
				}
				
				RegistryKey keyCtrl = key.CreateSubKey("Control2");
				
				keyCtrl.SetValue("Left", _ctrl2.Left);
				keyCtrl.SetValue("Top", _ctrl2.Top);
				keyCtrl.SetValue("Right", _ctrl2.Right);
				keyCtrl.SetValue("Bottom", _ctrl2.Bottom);
				keyCtrl.SetValue("Visible", _ctrl2.Visible);
				
				keyCtrl.Close();
			}
			
			key.Close();
		}
		
		public void LoadClientDimentions(string regKey)
		{
			// The key is opened read-only; if nothing was saved, the current layout is left
			// unchanged.
			RegistryKey key = Registry.CurrentUser.OpenSubKey(regKey, false);
			if ( key == null )
				return;
			
			// Only a panel hosted in a plain Panel restores the host's width, and only for a
			// top/bottom split; 150 is used when Width is missing.
			if ( (this.Parent is Panel) && !(this.Parent is DockPanel) )
			{
				if ( (_dockAlign == DockStyle.Top) || (_dockAlign == DockStyle.Bottom) )
				{
					(this.Parent as Panel).Width = (int)key.GetValue("Width", 150);
				}
			}
			
			// These keys are null if they were never written, yet they are read whenever both
			// controls exist, so the layout must match the saved one.
			RegistryKey keyCtrl1 = key.OpenSubKey("Control1",false);
			RegistryKey keyCtrl2 = key.OpenSubKey("Control2",false);
			
			// Children load first, so nested visibility and ratios are in place before this
			// level's ShowToolWindow calls run.
			if ( ( _ctrl1 != null ) && ( _ctrl1 is DockPanel ) )
			{
				(_ctrl1 as DockPanel).LoadClientDimentions(regKey+"\\Control1");
			}
			
			if ( ( _ctrl2 != null ) && ( _ctrl2 is DockPanel ) )
			{
				(_ctrl2 as DockPanel).LoadClientDimentions(regKey+"\\Control2");
			}

			if ( ( _ctrl1 != null ) && ( _ctrl2 != null ) )
			{
				// A missing Visible value counts as shown.
				bool bCtrl1Visible = bool.Parse(keyCtrl1.GetValue("Visible", true).ToString());
				bool bCtrl2Visible = bool.Parse(keyCtrl2.GetValue("Visible", true).ToString());
				
				// Visibility goes through ShowToolWindow so collapsed ratios and hidden splitters
				// are set the same way as on a manual hide.
				ShowToolWindow(_ctrl1, bCtrl1Visible);
				ShowToolWindow(_ctrl2, bCtrl2Visible);

				// With both sides shown, the saved ratio goes through the SplitterPosition setter.
				// Otherwise the pre-hide ratio lands in _oldSplitterPosition, so a later show
				// restores it.
				if (bCtrl1Visible && bCtrl2Visible)
				{
					// Restore splitter position
					string pos	=	key.GetValue("SplitterPosition", 0.5.ToString(CultureInfo.InvariantCulture)).ToString();
					SplitterPosition	=	double.Parse(pos, CultureInfo.InvariantCulture);
				}
				else
				{
					string pos	=	key.GetValue("SavedSplitterPosition", 0.5.ToString(CultureInfo.InvariantCulture)).ToString();
					_oldSplitterPosition	=	double.Parse(pos, CultureInfo.InvariantCulture);
				}
			}
		}
		#endregion

		#region public properties
		
		/// <summary>
		/// Get/Set splitter's position
		/// </summary>
		public double SplitterPosition
		{
			get 
			{
				return _splitterPosition;
			}
			set
			{
				// The value is stored first, so the Resize handler still applies it when a control
				// is missing or the alignment is not Top.
				_splitterPosition = value;
				
				if ( (_ctrl2 == null) || (_ctrl1 == null) )
					return;
					
				// Only a Top alignment resizes immediately: _ctrl2 sits at the top with pos pixels
				// and _ctrl1 gets the rest minus the 4-pixel splitter. Height 400 and value 0.25
				// give 100 and 296.
				int pos = (int)(value * this.ClientSize.Height);
				DockStyle curDock;
				if ( _dockAlign == DockStyle.Top )
				{
					curDock = DockStyle.Bottom;
									
					_splitter.Height = 4;
					_splitter.TabStop = false;

					_ctrl1.TabIndex = 0;
					_splitter.TabIndex = 1;
					_ctrl2.TabIndex = 2;
					
					_ctrl1.Height = this.ClientSize.Height - pos - 4;

					if ( curDock != DockStyle.Top )
					{
						_ctrl2.Left = 0;
						_ctrl2.Top = this.ClientRectangle.Top;
						_ctrl2.Width = this.ClientSize.Width;
				
						_ctrl2.Height = pos;
					}
				}
			}
		}
		
		/// <summary>
		/// Gets controls that's placed on left/top corner
		/// </summary>
		public Control Control1
		{
			// _ctrl1 holds the content that existed before the latest ManualDock call, docked
			// opposite the new control, so after a Top dock it is the bottom part.
			get
			{
				return _ctrl1;
			}
		}
		
		/// <summary>
		/// Gets the second docked control
		/// </summary>
		public Control Control2
		{
			// _ctrl2 is the control added by the latest ManualDock call on this panel, and it
			// stays null until a second control is docked.
			get
			{
				return _ctrl2;
			}
		}
		#endregion
	}
}
