/*
 * Drags a command link between toolbars and menus with the mouse, through a single hidden control
 * that captures the mouse and is held in a static field. The first mouse move records a start
 * point. Once the pointer has moved 4 pixels, StartDrag collects the bars that can take a drop.
 * Later moves track the bar and link under the pointer, set the cursor, highlight the target and
 * open a menu the pointer rests on. On mouse up the link is inserted at the target, or removed
 * from its toolbar, inside a designer transaction when a designer host exists.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;

namespace C1.Win.CalviNix
{
		internal class ToolbarDragControl : Control
		{
				private IBarInternal _sourcebar;
				private IBarInternal _overbar;
				private CalviNixLink _sourceLink;
				private CalviNixLink _overlink;
				/// <summary>
				/// Screen point of the first mouse move; it stays empty until then and is the
				/// origin for the 4-pixel drag threshold.
				/// </summary>
				private Point _dragOffset = Point.Empty;
				private bool _started;
				private	Cursor _canDropBtn;
				private	Cursor _removeBtn;
				private Control _owner;
				private IDesignerHost _host;
				private C1MainMenu _mainmenu;
				private ArrayList _bars;
				private IComponentChangeService _ccs;
				private DesignerTransaction _t;
				private bool _design;
				private C1Timer _timer;
				private CalviNixLink _timerlink;

				/// <summary>
				/// The single active drag; the static members below read only this instance.
				/// </summary>
				private static ToolbarDragControl s_dragControl = null;

				public ToolbarDragControl(CalviNixLink cl)
				{
						_sourceLink = cl;
						_sourcebar = cl.Bar;
						// When the link's command carries a CalviNix in UserData, a fresh link to
						// that command is dragged instead of the clicked one.
						if (_sourceLink.Command.UserData is CalviNix)
						{
								CalviNixLink cl1 = new CalviNixLink((CalviNix)_sourceLink.Command.UserData);
								_sourceLink = cl1;
						}

						// Fires once the pointer has rested on a menu link for 300 ms, so that
						// menu can be opened and a link dropped inside it.
						_timer = new C1Timer();
						_timer.Interval = 300;
						_timer.Tick += new EventHandler(DragTimerTick);
						Initialize();
						Capture = true;					
				}


				private void Initialize()
				{
						Assembly assembly = Assembly.GetAssembly(typeof(CalviNix));
						_canDropBtn	= new Cursor(assembly.GetManifestResourceStream("C1.Win.CalviNix.Resources.DragBtn1.cur"));
						_removeBtn = new Cursor(assembly.GetManifestResourceStream("C1.Win.CalviNix.Resources.DragBtn2.cur"));
						_bars = new ArrayList();
				}
				
				/// <summary>
				/// Any drag still alive is disposed first, so at most one of these controls exists
				/// at a time.
				/// </summary>
				public static void CreateDrag(CalviNixLink cl)
				{
						if (s_dragControl != null)
						{
								DisposeDrag();
						}

						s_dragControl = new ToolbarDragControl(cl);
				}

				public static void DisposeDrag()
				{
						if (s_dragControl != null)
						{
								s_dragControl.Dispose();
								s_dragControl = null;
						}
				}

				public static bool DragStarted
				{
						get 
						{ 
								return (s_dragControl != null && s_dragControl.Started); 
						}
				}

				public static bool IsOverLink(CalviNixLink cl)
				{
						// The source link is never reported as the drop target, even while it is
						// dragged over its own place.
						return (DragStarted && s_dragControl.OverLink == cl && 
								s_dragControl.SourceLink != cl);
				}

				public static bool IsSourceLink(CalviNixLink cl)
				{
						return (DragStarted && s_dragControl.SourceLink == cl);
				}

				public void InvalidateLink()
				{
						// Clears the highlighted target and repaints its old bounds; does nothing
						// before the drag starts or when no target is set.
						if( _started && _sourcebar != null && _overbar != null && _overlink != null)
						{
								Rectangle rc = _overlink.Bounds;
								_overlink = null;
								if (rc != Rectangle.Empty)
								{
										_overbar.Invalidate( rc );
								}
						}
				}
		
				public void StartDrag()
				{
					_started = true;
					Capture = true;
					_overbar = _sourcebar;
					
				// Design mode is detected through the bar's site: with a designer host, changes go
				// through the component change service and a transaction.
				if (_overbar.Site != null)
					{
							_host = _overbar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
							if (_host != null)
							{
									_ccs = _overbar.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
									_design = true;
							}
					}

					_overbar.BarAddIn.PopDownAllChildren();
					_owner = _overbar.MasterForm;
					// When dragging from the customizer, bars are searched under the form that
					// owns the customizer.
					if (_owner is C1CustomizerForm)
					{
							_owner = ((C1CustomizerForm)_owner).OwnerForm;
					}
					CalviNixHolder ch = null;
					if(_design)
					{
							ch = CalviNixHolder.GetHolder(_overbar);
					}
					else
					{
							ch = CalviNixHolder.CommandHolderByForm(_owner);
					}

					_mainmenu = CalviNixHolder.FindAllBars(ch, _bars);

					if (BarAddIn.IsCustomizerOpen)
					{
							//when customizer opening we cannot use forms.
							//toolbars outside docks and floating forms should be removed from _bars
							for (int i = _bars.Count - 1; i >=0; i --)
							{
									C1ToolBar toolbar = _bars[i] as C1ToolBar;
									if (toolbar != null && !(toolbar.Parent is CalviNixDock) &&
											!(toolbar.Parent is FloatingForm))
									{
											_bars.Remove(toolbar);
									}
							}
					}

					// The holder's menus, and then the main menu, are added after the bars already
					// found; BarFromScreenPoint takes the first match, so earlier entries win
					// where bars overlap.
					for (int i = 0; i < ch.Commands.Count; ++i )
					{
						if (ch.Commands[i] is CalviNixMenu)
							_bars.Add(ch.Commands[i]);
					}

					if (_mainmenu != null)
							_bars.Add(_mainmenu);
					// The drag begins with the source link as the highlighted target.
					_overlink = _sourceLink;

					Cursor = _canDropBtn;
				}

				public CalviNixLink SourceLink
				{
						get { return _sourceLink; }
				}

				public CalviNixLink OverLink
				{
						get { return _overlink; }
				}

				public bool Started
				{
						get { return _started; }
				}
				
				protected override void OnMouseUp(MouseEventArgs e)
				{
						if(_started)
						{
								//transaction
								if (_design)
								{
										// All change notifications below fall inside this one
										// transaction, which is committed at the end, so the
										// designer sees the drop as a single unit.
										_t = _host.CreateTransaction(CommandStrings.Strings.DsgnDragLinkTrans);
								}
								_started = false;
								Point mousePt = PointToScreen(new Point(e.X, e.Y));
								_overbar = BarFromScreenPoint(mousePt);
								if (_overbar != null && CanDropLink(_overbar))
								{
										
										// Changing is raised for the target bar, the source bar,
										// the link and any hosted control, and Changed is raised
										// in reverse order afterwards. The source bar is skipped
										// when it is also the target.
										Changing((Component)_overbar);
										if (_sourcebar != _overbar)
												Changing((Component)_sourcebar);

										Changing(_sourceLink);
										if (_sourceLink.HasControl() && _sourceLink.Command is CalviNixControl)
										{
												Changing((CalviNixControl)_sourceLink.Command);
												Changing((Control)((CalviNixControl)_sourceLink.Command).Control);
										}

										mousePt = _overbar.BarAddIn.ScreenPointToClient(mousePt.X, mousePt.Y);
										DragLinkDrop(mousePt.X, mousePt.Y);

										if (_sourceLink.HasControl() && _sourceLink.Command is CalviNixControl)
										{
												Changed((Control)((CalviNixControl)_sourceLink.Command).Control);
												Changed((CalviNixControl)_sourceLink.Command);
										}

										Changed(_sourceLink);
										if (_sourcebar != _overbar)
												Changed((Component)_sourcebar);
										Changed((Component)_overbar);

								}
								else if (_sourcebar is C1ToolBar)
								{
										// With no bar that can take a drop under the pointer, the
										// link is removed from its toolbar and disposed; a link
										// dragged from a menu is left as it was.
										Changing((Component)_sourcebar);
										Changing(_sourceLink);

										InvalidateLink();
										if (BarAddIn.IsCustomizerOpen && _sourcebar.CustomizeMode)
										{
												_sourcebar.CommandHolder.OnCustomizeLinkRemoved(new CustomizeLinkEventArgs((C1ToolBar)_sourcebar, _sourceLink));
										}
										_sourcebar.CommandLinks.Remove(_sourceLink);

										_sourceLink.Dispose();

										if (_design && CalviNix.BarDesignerHelper != null)
										{
												CalviNix.BarDesignerHelper.RearrangeCommandLinks( _sourcebar.CommandLinks );
										}

										Changed(_sourceLink);
										Changed(_sourcebar.Control);
								}

								//Commit transaction
								if (_design)
								{
										_t.Commit();
								}
						}
						Capture = false;
						base.OnMouseUp(e);
				}

				
				protected override void OnMouseMove(MouseEventArgs e)
				{
						Point mousePt = PointToScreen(new Point(e.X, e.Y));
						if (!_started)
						{
								// The drag starts once the pointer moves 4 pixels or more on
								// either axis. For example, from (100,100) to (103,104) the Y
								// distance of 4 is not below 4, so StartDrag runs.
								if (_dragOffset.IsEmpty)
								{
										_dragOffset = mousePt;
										return;
								}

								if (Math.Abs(mousePt.X - _dragOffset.X) < 4 && 
										Math.Abs(mousePt.Y - _dragOffset.Y) < 4)
								{
										return;
								}

								StartDrag();
						}


						IBarInternal bar = BarFromScreenPoint(mousePt);
						CalviNixLink cl = null;

						if (bar != null)
						{
								mousePt = bar.BarAddIn.ScreenPointToClient(mousePt.X, mousePt.Y);
								cl = bar.BarAddIn.CommandLinkAtPoint(mousePt);
								// Resting on a menu link starts the open timer and skips this
								// move's highlight update; the check below stops the timer once
								// the pointer leaves that link.
								if (cl != null && cl.Command is CalviNixMenu && !_timer.Enabled)
								{
										_timerlink = cl;
										_timer.Start();
										return;
								}
						}

						if (_timerlink != cl || cl == null)
						{
								if (_timer.Enabled)
								{
										_timer.Stop();
								}
								_timerlink = null;
						}

						// Over a bar that can take a drop, a changed target repaints the old
						// highlight on the old bar before _overbar switches; elsewhere the remove
						// cursor shows and the highlight is cleared.
						if (CanDropLink(bar))
						{
								Cursor = _canDropBtn;
								Rectangle rc = new Rectangle();
								if (_overlink != null)
								{
										rc = _overlink.Bounds;
								}
								if (_overlink != cl)
								{
										_overlink = cl;
										if (rc != Rectangle.Empty)
										{
												_overbar.Invalidate( rc );
										}
										_overbar = bar;
										if (_overlink != null)
										{
												_overbar.Invalidate( _overlink.Bounds );
										}
								}
						}
						else
						{
								Cursor = _removeBtn;
								Rectangle rc = new Rectangle();
								if (_overlink != null)
								{
										rc = _overlink.Bounds;

								}
								_overlink = null;
								if (rc != Rectangle.Empty)
								{
										_overbar.Invalidate(rc);
								}
								_overbar = null;
						}
				}


				private void DragTimerTick(object sender, EventArgs e)
				{
						_timer.Stop();
						CalviNixLink cl = _timerlink;
						_timerlink = null;
						// The menu opens only if the link the timer was started for is still the
						// highlighted target.
						if (cl == _overlink)
						{
								cl.Bar.BarAddIn.ParkOnBar();
								cl.Bar.BarAddIn.InvokeCommandLink(cl, BarAddIn.InvokedBy.MouseDown);
						}
				}
						
				private IBarInternal BarFromScreenPoint(Point p)
				{
						// Returns the first bar in _bars that contains the point and whose
						// control, or its menu form when it has no control, is visible.
						foreach (IBarInternal bar in _bars)
						{
								if (bar.ContainsScreenPoint(p) && (bar.Control == null ? (Control)bar.MenuForm : (Control)bar.Control).Visible)
								{
										return bar;
								}
						}
						return null;
				}
						
				private void DragLinkDrop(int x, int y)
				{
						// A drop onto the source link itself, or one that
						// CheckCommandMenuRecursion rejects, leaves the links unchanged.
						CalviNixLink item = _overbar.BarAddIn.CommandLinkAtPoint(x, y);

						InvalidateLink();
						if (item == _sourceLink)
						{
								return;
						}
						if (!CalviNixLink.CheckCommandMenuRecursion(_sourceLink, _sourceLink.Command, _overbar))
						{
								return;
						}

						if (BarAddIn.IsCustomizerOpen && _sourcebar.CustomizeMode)
						{
								_sourcebar.CommandHolder.OnCustomizeLinkRemoved(new CustomizeLinkEventArgs((C1ToolBar)_sourcebar, _sourceLink));
						}

						// IndexOf gives -1 when no link is under the drop point. On another bar
						// the link is then appended; otherwise it is inserted before that item.
						int index = _overbar.CommandLinks.IndexOf(item);
						if (_sourcebar == _overbar)
						{
								_sourcebar.CommandLinks.BeforeTo(_sourceLink, index);
						}
						else if (index >= 0)
						{
								_overbar.CommandLinks.Insert(index, _sourceLink);
						}
						else
						{
								_overbar.CommandLinks.Add(_sourceLink);
						}

						if (_design && CalviNix.BarDesignerHelper != null)
						{
								CalviNix.BarDesignerHelper.RearrangeCommandLinks( _sourcebar.CommandLinks );
								if (_sourcebar != _overbar && CalviNix.BarDesignerHelper != null)
								{
										CalviNix.BarDesignerHelper.RearrangeCommandLinks( _overbar.CommandLinks );
								}
						}

						_sourceLink.Bar.BarAddIn.CurrentCL = _sourceLink;

						if (BarAddIn.IsCustomizerOpen && _overbar.CustomizeMode)
						{
								_overbar.CommandHolder.OnCustomizeLinkAdded(new CustomizeLinkEventArgs((C1ToolBar)_overbar, _sourceLink));
						}

				}

				//changing/changed
				//============================================================
				private void Changing( Component c )
				{
						if(_design && c != null)
						{
								// Any exception from OnComponentChanging is shown in a message box
								// instead of propagating; Changed has no such guard.
								try
								{
										_ccs.OnComponentChanging( c, null );
								}
								catch(Exception e)
								{
										MessageBox.Show(e.Message);
								}
						}
				}
				
				private void Changed( Component c )
				{
						if(_design && c != null)
						{
								_ccs.OnComponentChanged( c, null, null, null );
						}
				}

				private bool CanDropLink(IBarInternal bar)
				{
						if (bar == null)
						{
								return false;
						}
						if (!bar.AllowDragDrop)
						{
								return false;
						}
						// Menus, and any bar in design mode, accept drops whenever AllowDragDrop
						// is set; at run time a toolbar must also be movable or floating.
						if (_design || !(bar is C1ToolBar))
						{
								return true;
						}
						return ((C1ToolBar)bar).Movable || ((C1ToolBar)bar).Floating;
				}
		

		}
}
