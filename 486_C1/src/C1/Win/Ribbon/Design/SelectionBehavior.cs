/*
 * Provides the mouse behavior for a ribbon or status bar design surface. On mouse down it selects
 * the hovered item; on double-click it runs the component's default designer action. On mouse up
 * it either finishes a drag or opens in-place editing of text, label or check state. On mouse move
 * it shows hover dropdowns or reorders tabs, groups and items live. State is shared through the
 * ServiceHolder: Hovering, CheckForDragDrop and DragMode. OnMouseDown arms a drag, OnMouseMove
 * enters DragMode and records the original position, and StopDragMode commits on mouse up or
 * reverts when the cancel key fires. StatusBarPaneGlyph marks the status bar pane that holds the
 * hovered item.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

using System.ComponentModel;
using System.ComponentModel.Design;

using C1.Framework;

#endregion

namespace C1.Win.Ribbon.Design
{
	/// <summary>
	/// Glyph behavior attached to a SelectionGlyph. Each handler casts its glyph argument to
	/// SelectionGlyph, so it must only be used with that glyph type.
	/// </summary>
	internal class SelectionBehavior : Behavior
	{
		/// <summary>
		/// Shared designer state and services; every decision here reads from or writes to it.
		/// </summary>
		private ServiceHolder _sh;

		/// <summary>
		/// Mouse position at the last left press that armed a drag, used as the origin for the
		/// drag-distance test.
		/// </summary>
		private Point _mouseDownPoint;

		/// <summary>
		/// The KeyCancel command that was registered before a drag began, and this behavior's
		/// replacement for it; they are swapped while DragMode is active and swapped back in
		/// StopDragMode.
		/// </summary>
		private MenuCommand _oldKeyCancel;
		private MenuCommand _newKeyCancel;

		// drag-drop

		private IRibbonItem _originalOwner;
		/// <summary>
		/// Position the dragged element had when DragMode started, so a cancelled drag can put it
		/// back. For a tab only the index is recorded.
		/// </summary>
		private int _originalIndex;
		/// <summary>
		/// Which list of the original owner held the item; RightPaneItems is used only for status
		/// bar items not found in Items.
		/// </summary>
		private ItemListType _originalListType;

		/// <summary>
		/// Set after a double-click runs a default action, so the mouse-up that follows is consumed
		/// without editing or committing a drag.
		/// </summary>
		private bool _ignoreNextMouseUp;

		// ---------------------------------------------------------------

		public SelectionBehavior( ServiceHolder sh )
		{
			_sh = sh;
		}


		/// <summary>
		/// Selects the hovered item on a left or right press and, when the smart designer is on,
		/// arms a possible drag for a left press on a draggable element.
		/// </summary>
		public override bool OnMouseDown( Glyph g, MouseButtons button, Point mouseLoc )
		{
			// The hovered item, not the glyph, decides what is selected.
			var s = _sh.Hovering;

			// clear selection indicator on a glyph
			( (SelectionGlyph)g ).JustSelected = null;


			if ( s != null )
			{
				// Take Selection (on left or right mouse down)
				if ( ( button & MouseButtons.Left ) == MouseButtons.Left || ( button & MouseButtons.Right ) == MouseButtons.Right )
				{
					// If the hovered item is already in the adorned selection, the selection is
					// left alone, so clicking one member of a multi-selection keeps the others
					// selected.
					bool found = false;

					foreach ( IRibbonItem a in _sh.AdornedSelection )
						if ( a == s )
						{
							found = true;
							break;
						}

					if ( !found )
					{
						// The selection is cleared first and then replaced. ItemToAdorn and
						// ItemToSelect are set only for the duration of the second call and reset
						// right after. The component actually selected comes from GetItemToSelect
						// and may differ from the hovered item.
						_sh.SelectionService.SetSelectedComponents(
							new IComponent[ 0 ],
							SelectionTypes.Replace );

						_sh.ItemToAdorn = s;
						_sh.ItemToSelect = _sh.GetItemToSelect( s );

						_sh.SelectionService.SetSelectedComponents(
							new IComponent[] { (Component)_sh.ItemToSelect },
							SelectionTypes.Replace );

						_sh.ItemToAdorn = null;
						_sh.ItemToSelect = null;

						( (SelectionGlyph)g ).JustSelected = s;
					}
				}
			}


			// Each press starts with no drag armed and no drag mode, whatever the previous gesture
			// left behind.
			_sh.CheckForDragDrop = false;
			_sh.DragMode = false;

			if ( ServiceHolder.EnableSmartDesigner )
			{
				if ( ( button & MouseButtons.Left ) == MouseButtons.Left )
				{
					RibbonItem ri = s as RibbonItem;
					// Quick Access Toolbar items are never dragged. Other ribbon items need
					// IsDraggable on their element; tabs and groups are always armed here.
					if ( ( ri != null && !( ri.ItemOwner is RibbonQat ) && ri.XRibbonElement.IsDraggable )
						|| s is RibbonTab || s is RibbonGroup )
					{
						_mouseDownPoint = mouseLoc;
						_sh.CheckForDragDrop = true;
					}
				}
			}


			return base.OnMouseDown( g, button, mouseLoc );
		}

		/// <summary>
		/// A left double-click runs the designer's default action for the component GetItemToSelect
		/// returns, but only when that component has a default event and a ComponentDesigner.
		/// </summary>
		public override bool OnMouseDoubleClick( Glyph g, MouseButtons button, Point mouseLoc )
		{
			if ( ( button & MouseButtons.Left ) == MouseButtons.Left )
			{
				Component c = _sh.GetItemToSelect( _sh.Hovering ) as Component;
				if ( c != null )
					if ( TypeDescriptor.GetDefaultEvent( c ) != null )
					{
						ComponentDesigner cd = _sh.DesignerHost.GetDesigner( c ) as ComponentDesigner;
						if ( cd != null )
						{
							cd.DoDefaultAction();

							// drag-drop problem, protect from wrong run-time
							_ignoreNextMouseUp = true;
						}
					}
			}

			// The drag flags are not reset here; the mouse-up that follows is the one that
			// _ignoreNextMouseUp swallows.
			return base.OnMouseDoubleClick( g, button, mouseLoc );
		}

		/// <summary>
		/// On a left release this either commits an active drag or, for a click on an item that was
		/// already selected, opens an in-place editor or toggles a check box. JustSelected is
		/// cleared in every case.
		/// </summary>
		public override bool OnMouseUp( Glyph g, MouseButtons button )
		{
			if ( ( button & MouseButtons.Left ) == MouseButtons.Left )
			{
				// Releasing the button always disarms the drag check, even when this release is
				// ignored.
				_sh.CheckForDragDrop = false;

				if ( _ignoreNextMouseUp )
				{
					_ignoreNextMouseUp = false;
				}
				else
				{
					// A release during drag mode keeps the item where it was last moved:
					// StopDragMode(true) restores the cancel command without reverting.
					if ( _sh.DragMode )
					{
						StopDragMode( true );
					}
					else
					{
						IRibbonItem h = _sh.Hovering;
						if ( h != null )
						{
							// The item selected by this same click is skipped, so a first click
							// only selects and a second click on a selected item starts editing.
							if ( h != ((SelectionGlyph)g).JustSelected )
							{
								if ( ServiceHolder.EnableSmartDesigner )
								{
									// only if h is a member of selection

									bool found = false;

									// Editing needs the hovered item to be in the adorned
									// selection, not merely hovered.
									for ( int i = 0; i < _sh.AdornedSelection.Count; i++ )
										if ( _sh.AdornedSelection[ i ] == h )
										{
											found = true;
											break;
										}

									if ( found )
									{
										Rectangle r;
										Element e;

										e = _sh.Hovering.ThisElement;

										// When the hovered element sits on an expanded group
										// button, nothing is edited here.
										if ( _sh.TestForGroupButton( e ) is XRibbonGroupButton )
										{
											/* skip for true expanded group buttons 
											 * (do nothing here, edit in a floating editor window instead) */
										}
										else
										{
											// normal checks happen only if not on the group-button

											if ( e is XRibbonTab )
											{
												XRibbonTab tab = (XRibbonTab)e;
												// A tab opens the in-place editor only when the
												// cursor is on its label and the label's text
												// element is visible. The editor is placed over that
												// element's bounds.
												if ( _sh.IsCursorInTabLabel( tab ) )
													if ( tab.TextElement.Visible )
													{
														r = _sh.XView.GetBounds( tab.TextElement );
														_sh.ShowInplaceForm( "Text", r, RibbonUtil.GetFont( tab.RibbonItem ) );
													}
											}
											else if ( e is XRibbonContextualTabGroup )
											{
												XRibbonContextualTabGroup xtg = (XRibbonContextualTabGroup)e;
												if ( _sh.IsCursorInTabGroupLabel( xtg ) )
													if ( xtg.TextElement.Visible )
													{
														r = _sh.XView.GetBounds( xtg.TextElement );
														_sh.ShowInplaceForm( "Text", r, RibbonUtil.GetFont( xtg.RibbonItem ) );
													}
											}
											else if ( e is XRibbonGroup )
											{
												XRibbonGroup group = (XRibbonGroup)e;
												// Groups check only the cursor position on the
												// label, not the label's visibility.
												if ( _sh.IsCursorInGroupLabel( group ) )
												{
													r = _sh.XView.GetBounds( group.LabelElement );
													_sh.ShowInplaceForm( "Text", r, RibbonUtil.GetFont( group.RibbonItem ) );
												}
											}
											else if ( e is XRibbonElement )
											{
												XRibbonElement xre = (XRibbonElement)e;
												// Text edits take priority over label edits, and
												// label edits over the check box, for the same
												// element.
												if ( _sh.IsCursorInTextRect( xre ) )
												{
													/* in case of expanded group buttons text wrap may happen,
													 * that case we don't use font smaller than xre.GetTextFont() */
													if ( xre is XRibbonButton )
													{
														( (XRibbonButton)xre ).UnwrapText();
													}
													else if ( xre is XRibbonMenu )
													{
														( (XRibbonMenu)xre ).UnwrapText();
													}
													else if ( xre is XRibbonGallery )
													{
														( (XRibbonGallery)xre ).UnwrapText();
													}
													else if ( xre is XRibbonSplitButton )
													{
														( (XRibbonSplitButton)xre ).UnwrapText();
													}

													// Pending messages are processed after unwrapping
													// and before GetTextRect is read for the editor
													// position.
													Application.DoEvents();
													r = xre.GetTextRect( _sh.XView );
													_sh.ShowInplaceForm( "Text", r, xre.GetTextFont() );
												}
												else if ( _sh.IsCursorInLabelRect( xre ) )
												{
													r = xre.GetLabelRect( _sh.XView );
													_sh.ShowInplaceForm( "Label", r, xre.GetLabelFont() );
												}
												else if ( _sh.IsCursorInCheckBox( xre ) )
												{
													/* IMPORTANT:
													 * not using XRibbonCheckBox.Checked, because it toggles internally.
													 * If we use that, the value might be toggled twice. */
													RibbonCheckBox cb = (RibbonCheckBox)_sh.Hovering;
													// The new value is written through the "Checked"
													// property descriptor, computed as the negation of
													// RibbonCheckBox.Checked. The XRibbonCheckBox value
													// is not used, as noted above.
													PropertyDescriptor pd = _sh.GetDescriptor( cb, "Checked" );
													pd.SetValue( cb, !cb.Checked );
												}
											}
										} // if group expanded
									} // if h is a memeber of selection
								} // smart designer enabled
							} // h != JustSelected
						} // h != null
					} // if drag mode
				} // ignore next mouse up
			} // left mouse up

			// clear selection indicator on a glyph
			( (SelectionGlyph)g ).JustSelected = null;

			return base.OnMouseUp( g, button );
		}

		public override bool OnMouseLeave( Glyph g )
		{
			// Leaving the glyph hides any hover dropdown by clearing its owner.
			_sh.SetDropDownOwner( null );

			return base.OnMouseLeave( g );
		}

		/// <summary>
		/// Without the left button, this tracks hover dropdowns. With it, the method may enter drag
		/// mode and then move the dragged element to the hit position on every move, so the layout
		/// updates live.
		/// </summary>
		public override bool OnMouseMove( Glyph g, MouseButtons button, Point mouseLoc )
		{
			IRibbonItem s = _sh.Hovering;
			// The status bar itself is never a hover or drag source.
			if ( s == null || s is C1StatusBar )
				return base.OnMouseMove( g, button, mouseLoc );

			C1.Framework.Element gc = _sh.TestForGroupButton( s.ThisElement );


			if ( ( button & MouseButtons.Left ) != MouseButtons.Left )
			{
				// no left mouse button - hovering thru a dropdown

				XRibbonDropDownBase xddb = gc as XRibbonDropDownBase;
				// A dropdown opens only when the cursor is on its dropdown spot. Passing null
				// closes any previous one; gc is null when the hit is not an XRibbonDropDownBase.
				if ( !_sh.IsCursorInDropDownSpot( xddb ) )
					xddb = null;
				_sh.SetDropDownOwner( xddb );
			}
			else
			{
				// drag-drop

				_sh.SetDropDownOwner( null );

				RibbonControlBase v = _sh.XView;


				// Enter DragMode  -  check if there was suitable mouse move

				if ( _sh.CheckForDragDrop )
				{
					int index;
					PropertyDescriptor pd = null;
					PropertyDescriptor pd2 = null;
					RibbonGroup group;
					RibbonTab tab, tab2;

					RibbonItem asRibbonItem = s as RibbonItem;

					// This is checked again on each move until the pointer leaves the drag
					// rectangle. Tabs inside a contextual tab group are excluded at this point
					// although OnMouseDown armed them.
					if ( !_sh.DragMode )
					{
						// see if user is willing to drag

						if ( ( asRibbonItem != null && !( asRibbonItem.ItemOwner is RibbonQat ) && asRibbonItem.XRibbonElement.IsDraggable )
							|| ( s is RibbonTab && !( s.Owner is RibbonContextualTabGroup ) ) || s is RibbonGroup )
						{
							// check drag distance

							Size dragBoxFromMouseDown = SystemInformation.DragSize;
							// With a DragSize of 4×4 and a press at (10,10), a move to (14,11)
							// qualifies because |dx| = 4 ≥ 4. A move to (13,13) does not qualify.
							if ( Math.Abs( mouseLoc.X - _mouseDownPoint.X ) >= dragBoxFromMouseDown.Width
								|| Math.Abs( mouseLoc.Y - _mouseDownPoint.Y ) >= dragBoxFromMouseDown.Height )
							{
								//
								// user wants to move the component - setup drag-drop
								//

								_sh.RibbonDesigner.HideMainFloatie();

								IMenuCommandService mcs = _sh.MenuService;

								// KeyCancel command - some might be already available

								_oldKeyCancel = mcs.FindCommand( MenuCommands.KeyCancel );

								// The replacement command is created once and reused for later
								// drags.
								if ( _newKeyCancel == null )
									_newKeyCancel = new MenuCommand( new EventHandler( OnKeyCancel ), MenuCommands.KeyCancel );

								if ( _oldKeyCancel != null )
									mcs.RemoveCommand( _oldKeyCancel );

								mcs.AddCommand( _newKeyCancel );


								// backup selected item - it will be used as before/after item value

								if ( s is RibbonTab )
								{
									// For tabs only the index is stored; _originalOwner keeps
									// whatever value it had.
									_originalIndex = ( (C1Ribbon)v ).Tabs.IndexOf( (RibbonTab)s );
								}
								else if ( s is RibbonGroup )
								{
									group = (RibbonGroup)s;
									tab = group.TabDirect;

									_originalOwner = tab;
									_originalIndex = tab.Groups.IndexOfRef( group );

								}
								else if ( s is RibbonItem )
								{
									_originalOwner = ( (RibbonItem)s ).ItemOwner;
									_originalListType = ItemListType.Items;

									RibbonItemCollectionBase rib = _originalOwner.GetItems( _originalListType );

									// Status bar items may live in RightPaneItems rather than
									// Items, so a miss in Items is retried there.
									_originalIndex = rib.IndexOfRef( asRibbonItem );

									// if the item was not found in the regular items list, try right-pane items (only for Status Bar)
									if ( _originalIndex < 0 && _originalOwner is C1StatusBar )
									{
										_originalListType = ItemListType.RightPaneItems;
										rib = _originalOwner.GetItems( _originalListType );

										_originalIndex = rib.IndexOfRef( asRibbonItem );
									}
								}

								_sh.DragMode = true;
							}
						}
					}

					// Continue DragMode

					if ( _sh.DragMode )
					{
						// The mouse location is in adorner coordinates and is shifted into the
						// control's coordinates before hit-testing.
						Point offset = _sh.ControlToAdornerOffset;
						Point diagramPoint = new Point( mouseLoc.X - offset.X, mouseLoc.Y - offset.Y );

						// hit point checks

						/* if found element is not an IRibbonElement, we'll look up it's parents */
						Element vhit = v.HitTest( diagramPoint );
						// Walks up from the hit element to the nearest IRibbonElement ancestor;
						// vhit becomes null when there is none.
						for ( ; vhit != null && !( vhit is IRibbonElement ) ; vhit = vhit.Parent )
							;
						IRibbonItem hitItem = vhit != null ? ( (IRibbonElement)vhit ).RibbonItem : null;


						// On a status bar every dragged item moves between items or panes; tab and
						// group moves are handled further down.
						C1StatusBar sb = _sh.RibbonControl as C1StatusBar;
						if ( sb != null && asRibbonItem != null )
						{
							IRibbonItem nextOwner = null;
							ItemListType nextListType = ItemListType.Items;
							int nextIndex = 0;

							RibbonItemCollectionBase rib;

							// Over empty pane space the item is appended to that pane unless it is
							// already there. For example, with three left-pane items the target
							// index is 3. Otherwise nextOwner stays null and nothing moves.
							if ( hitItem == null || hitItem.Owner == null )
							{
								if ( sb.GetBounds( sb.XStatusBar.LeftPaneArea ).Contains( diagramPoint ) )
								{
									if ( sb.LeftPaneItems.IndexOfRef( asRibbonItem ) < 0 )
									{
										nextOwner = sb;
										nextIndex = sb.LeftPaneItems.Count;
									}
								}
								else if ( sb.GetBounds( sb.XStatusBar.RightPaneArea ).Contains( diagramPoint ) )
								{
									if ( sb.RightPaneItems.IndexOfRef( asRibbonItem ) < 0 )
									{
										nextOwner = sb;
										nextListType = ItemListType.RightPaneItems;
										nextIndex = sb.RightPaneItems.Count;
									}
								}
							}
							else if ( hitItem is RibbonItem )
							{
								RibbonItem ri = (RibbonItem)hitItem;
								nextOwner = hitItem.Owner;

								rib = nextOwner.GetItems( ItemListType.Items );

								// The hit item's owner is searched first in Items and then in
								// RightPaneItems. If neither contains it, the drop target is
								// dropped.
								index = rib.IndexOfRef( ri );
								if ( index >= 0 )
								{
									nextIndex = index;
								}
								else
								{
									rib = nextOwner.GetItems( ItemListType.RightPaneItems );

									index = rib.IndexOfRef( ri );
									if ( index >= 0 )
									{
										nextListType = ItemListType.RightPaneItems;
										nextIndex = index;
									}
									else
									{
										nextOwner = null;
									}
								}
							}

							// A target must be the status bar itself or an item whose element
							// accepts the dragged element.
							if ( nextOwner is C1StatusBar
								|| nextOwner is RibbonItem && ( (RibbonItem)nextOwner ).XRibbonElement.CanAcceptDrop( asRibbonItem.XRibbonElement ) )
							{
								IRibbonItem previousOwner = asRibbonItem.ItemOwner;
								ItemListType previousListType = ItemListType.Items;
								int previousIndex = 0;

								rib = previousOwner.GetItems( ItemListType.Items );

								previousIndex = rib.IndexOfRef( asRibbonItem );
								if ( previousIndex < 0 )
								{
									rib = previousOwner.GetItems( ItemListType.RightPaneItems );

									previousIndex = rib.IndexOfRef( asRibbonItem );
									if ( previousIndex >= 0 )
									{
										previousListType = ItemListType.RightPaneItems;
									}
								}

								// The move happens only when owner, index or list actually differ,
								// so repeated moves over the same spot do nothing.
								if ( previousOwner != nextOwner 
									|| previousIndex != nextIndex || previousListType != nextListType )
								{
									if ( previousOwner == sb )
									{
										pd = _sh.GetDescriptor( sb,
											previousListType == ItemListType.Items ? "LeftPaneItems" : "RightPaneItems" );
									}
									else if ( previousListType == ItemListType.Items )
									{
										pd = _sh.GetDescriptor( (Component)previousOwner, "Items" );
									}

									if ( nextOwner == sb )
									{
										pd2 = _sh.GetDescriptor( sb,
											nextListType == ItemListType.Items ? "LeftPaneItems" : "RightPaneItems" );
									}
									else if ( nextListType == ItemListType.Items )
									{
										pd2 = _sh.GetDescriptor( (Component)nextOwner, "Items" );
									}
									
									// A move needs the item's current index and both descriptors.
									// Owners that are neither the status bar nor in their Items
									// list get no descriptor and block the move.
									if ( previousIndex >= 0 && pd != null && pd2 != null )
									{
										// If the component change service refuses the change, the
										// event is reported as handled and nothing moves.
										if ( !_sh.Changing( (Component)previousOwner, pd ) )
											return true;

										// HoldQatItems is raised only for the removal and lowered
										// right after; each removal in this class is wrapped the
										// same way.
										rib.HoldQatItems = true;
										rib.RemoveAt( previousIndex );
										rib.HoldQatItems = false;

										// When owner and list are the same, one Changing/Changed
										// pair covers both steps and rib is still the same
										// collection. For [A,B,C,D], dragging B over D (index 3)
										// gives [A,C,D,B]. Dragging D over B (index 1) gives
										// [A,D,B,C].
										if ( previousOwner != nextOwner || previousListType != nextListType )
										{
											_sh.Changed( (Component)previousOwner, pd );
											_sh.Changing( (Component)nextOwner, pd2 );
											rib = nextOwner.GetItems( nextListType );
										}

										rib.Insert( nextIndex, asRibbonItem );

										_sh.Changed( (Component)nextOwner, pd2 );
									}
								}
							}
						}
						else if ( hitItem is RibbonTab && !( hitItem.Owner is RibbonContextualTabGroup ) )
						{
							tab = (RibbonTab)hitItem;

							////
							//// Top row :  Drag and drop tabs
							////

							if ( s is RibbonTab && hitItem != s )
							{
								// Tabs are reordered by removing the dragged tab and inserting it
								// at the hit tab's index taken before the removal. Moving right
								// therefore lands after the hit tab, and moving left lands before
								// it.
								RibbonTabCollection tabsRibbonTabCollection = ( (C1Ribbon)v ).Tabs;

								index = tabsRibbonTabCollection.IndexOf( tab );

								// The whole Tabs collection of the control is reported as
								// changing; refusal ends the event as handled.
								if ( !_sh.ControlChanging( "Tabs" ) )
									return true;

								tabsRibbonTabCollection.HoldQatItems = true;
								tabsRibbonTabCollection.Remove( (RibbonTab)s );
								tabsRibbonTabCollection.Insert( index, (RibbonTab)s );
								tabsRibbonTabCollection.HoldQatItems = false;

								_sh.ControlChanged( "Tabs" );
							}

							////
							//// Second row :  Drag and drop groups between tabs
							////

							else
							{
								( (C1Ribbon)v ).SelectedTab = tab;

								// Dragging a group over another tab's header selects that tab. The
								// group is moved there only when that tab has no groups, and it is
								// appended.
								if ( s is RibbonGroup && tab.Groups.Count == 0 )
								{
									group = (RibbonGroup)s;
									tab2 = group.TabDirect;

									pd = _sh.GetDescriptor( tab2, "Groups" );
									pd2 = _sh.GetDescriptor( tab, "Groups" );

									if ( pd != null && pd2 != null )
									{
										if ( !_sh.Changing( (Component)tab2, pd ) )
											return true;

										tab2.Groups.HoldQatItems = true;
										tab2.Groups.RemoveRef( group );
										tab2.Groups.HoldQatItems = false;
										_sh.Changed( (Component)tab2, pd );

										_sh.Changing( (Component)tab, pd2 );
										tab.Groups.Add( group );
										_sh.Changed( (Component)tab, pd2 );
									}
								}
							}
						}

						////
						//// Third row :  Drag-drop groups
						////

						else if ( s is RibbonGroup )
						{
							// The hit may be an item inside a group, so its item owners are
							// climbed until a non-item owner, which is kept only if it is a group.
							while ( hitItem is RibbonItem )
								hitItem = ( (RibbonItem)hitItem ).ItemOwner;

							group = hitItem as RibbonGroup;

							if ( group != null && hitItem != s )
							{
								tab2 = group.TabDirect;
								// The target index is read before the dragged group is removed,
								// with the same before/after effect as for tabs when both are in
								// one tab.
								index = tab2.Groups.IndexOfRef( group );

								group = (RibbonGroup)s;
								tab = group.TabDirect;

								pd = _sh.GetDescriptor( tab, "Groups" );
								pd2 = _sh.GetDescriptor( tab2, "Groups" );

								if ( pd != null && pd2 != null )
								{
									if ( !_sh.Changing( (Component)tab, pd ) )
										return true;

									// A second Changing/Changed pair is raised only for a
									// different target tab.
									if ( tab != tab2 )
									{
										_sh.Changing( (Component)tab2, pd2 );
									}

									tab.Groups.HoldQatItems = true;
									tab.Groups.RemoveRef( group );
									tab.Groups.HoldQatItems = false;

									tab2.Groups.Insert( index, group );

									_sh.Changed( (Component)tab, pd );
									if ( tab != tab2 )
									{
										_sh.Changed( (Component)tab2, pd2 );
									}
								}
							}
						}

						////
						//// Fourth row - Drag-drop items
						////

						else if ( asRibbonItem != null && hitItem is RibbonItem && hitItem != s )
						{
							RibbonItem ri2 = (RibbonItem)hitItem;
							IRibbonItem oldHit = ri2.ItemOwner;

							// for toolbars, first find top parent
							if ( s is RibbonToolBar )
								while ( oldHit is RibbonItem )
								{
									ri2 = (RibbonItem)oldHit;
									oldHit = ri2.ItemOwner;
								}

							// Items may drop into any group, or into an item whose element accepts
							// the dragged element.
							if ( oldHit is RibbonGroup || oldHit is RibbonItem && ( (RibbonItem)oldHit ).XRibbonElement.CanAcceptDrop( asRibbonItem.XRibbonElement ) )
							{
								var oldHitItems = (RibbonItemCollection)oldHit.GetItems( ItemListType.Items );

								index = oldHitItems.IndexOfRef( ri2 );

								IRibbonItem oldSelectedOwner = asRibbonItem.ItemOwner;

								pd = _sh.GetDescriptor( (Component)oldSelectedOwner, "Items" );
								pd2 = _sh.GetDescriptor( (Component)oldHit, "Items" );

								if ( pd != null && pd2 != null )
								{
									if ( !_sh.Changing( (Component)oldSelectedOwner, pd ) )
										return true;

									// The same variable is reused for the source collection, then
									// switched to the target collection only when owners differ.
									oldHitItems = (RibbonItemCollection)oldSelectedOwner.GetItems( ItemListType.Items );
									oldHitItems.HoldQatItems = true;
									oldHitItems.RemoveRef( asRibbonItem );
									oldHitItems.HoldQatItems = false;

									if ( oldSelectedOwner != oldHit )
									{
										_sh.Changed( (Component)oldSelectedOwner, pd );
										_sh.Changing( (Component)oldHit, pd2 );
										oldHitItems = (RibbonItemCollection)oldHit.GetItems( ItemListType.Items );
									}

									oldHitItems.Insert( index, asRibbonItem );

									_sh.Changed( (Component)oldHit, pd2 );
								}
							}
						}

						////
						//// Drag-drop an item to an empty group
						////

						else if ( asRibbonItem != null && hitItem is RibbonGroup )
						{
							// Dropping on a group header moves the item only when the group is
							// empty, appending it as the group's first item.
							group = (RibbonGroup)hitItem;

							if ( group.Items.Count == 0 )
							{
								IRibbonItem oldSelectedOwner = asRibbonItem.ItemOwner;

								pd = _sh.GetDescriptor( (Component)oldSelectedOwner, "Items" );
								pd2 = _sh.GetDescriptor( group, "Items" );

								if ( pd != null && pd2 != null )
								{
									if ( !_sh.Changing( (Component)oldSelectedOwner, pd ) )
										return true;

									RibbonItemCollection oldSelectedOwnerItems = (RibbonItemCollection)oldSelectedOwner.GetItems( ItemListType.Items );
									oldSelectedOwnerItems.HoldQatItems = true;
									oldSelectedOwnerItems.RemoveRef( asRibbonItem );
									oldSelectedOwnerItems.HoldQatItems = false;
									_sh.Changed( (Component)oldSelectedOwner, pd );

									_sh.Changing( group, pd2 );
									group.Items.Add( asRibbonItem );
									_sh.Changed( group, pd2 );
								}
							}
						}


					} // DragMode

				} // CheckForDragDrop

			} // drag-drop


			return base.OnMouseMove( g, button, mouseLoc );
		}

		/// <summary>
		/// Runs when the cancel key fires during a drag and reverts the drag.
		/// </summary>
		private void OnKeyCancel( object sender, EventArgs e )
		{
			StopDragMode( false );
		}

		/// <summary>
		/// Ends drag mode by restoring the cancel command. With commit false, it moves the hovered
		/// element back to the recorded original owner, list and index.
		/// </summary>
		private void StopDragMode( bool commit )
		{
			IMenuCommandService mcs = _sh.MenuService;

			// always remove my command (it is not good anyway)
			mcs.RemoveCommand( _newKeyCancel );

			// if old one is not around, then add it back
			if ( _oldKeyCancel != null && mcs.FindCommand( MenuCommands.KeyCancel ) == null )
			{
				mcs.AddCommand( _oldKeyCancel );
			}

			if ( !commit )
			{
				// revert to original position

				RibbonControlBase v = _sh.XView;

				// The element to restore is taken from Hovering.
				IRibbonItem s = _sh.Hovering;
				int index;
				PropertyDescriptor pd = null;
				PropertyDescriptor pd2 = null;

				C1StatusBar sb = _sh.RibbonControl as C1StatusBar;
				if ( sb != null )
				{
					RibbonItem ri = (RibbonItem)s;
					IRibbonItem owner = ri.ItemOwner;

					ItemListType listType = ItemListType.Items;
					int index2 = 0;

					// The item's current list is found as in OnMouseMove: Items first, then
					// RightPaneItems.
					RibbonItemCollectionBase rib = owner.GetItems( ItemListType.Items );

					index2 = rib.IndexOfRef( ri );

					// if the item was not found in the regular items list, try right-pane items
					if ( index2 < 0 )
					{
						rib = owner.GetItems( ItemListType.RightPaneItems );

						index2 = rib.IndexOfRef( ri );
						if ( index2 >= 0 )
							listType = ItemListType.RightPaneItems;
					}


					// The item is restored when its owner or index differs, or when only the list
					// differs and both indices are valid.
					if ( owner != _originalOwner || index2 != _originalIndex
						|| listType != _originalListType && index2 >= 0 && _originalIndex >= 0 )
					{
						if ( owner == sb )
						{
							pd2 = _sh.GetDescriptor( sb, listType == ItemListType.Items ? "LeftPaneItems" : "RightPaneItems" );
						}
						else if ( listType == ItemListType.Items )
						{
							pd2 = _sh.GetDescriptor( (Component)owner, "Items" );
						}

						if ( _originalOwner == sb )
						{
							pd = _sh.GetDescriptor( sb, _originalListType == ItemListType.Items ? "LeftPaneItems" : "RightPaneItems" );
						}
						else if ( _originalListType == ItemListType.Items )
						{
							pd = _sh.GetDescriptor( (Component)_originalOwner, "Items" );
						}

						if ( pd != null && pd2 != null )
						{
							_sh.Changing( (Component)owner, pd );

							rib.HoldQatItems = true;
							rib.RemoveAt( index2 );
							rib.HoldQatItems = false;

							// When owner and list are unchanged, one collection is both removed
							// from and inserted into, and rib is reused.
							if ( owner != _originalOwner || listType != _originalListType )
							{
								_sh.Changed( (Component)owner, pd );
								_sh.Changing( (Component)_originalOwner, pd2 );
								rib = _originalOwner.GetItems( _originalListType );
							}

							rib.Insert( _originalIndex, ri );

							_sh.Changed( (Component)_originalOwner, pd2 );
						}
					}
				}
				else if ( s is RibbonTab )
				{
					RibbonTabCollection tabsRibbonTabCollection = ( (C1Ribbon)v ).Tabs;

					index = tabsRibbonTabCollection.IndexOf( (RibbonTab)s );
					// A tab is restored by index alone, since tabs only move within the control's
					// Tabs collection.
					if ( index != _originalIndex )
					{
						if ( !_sh.ControlChanging( "Tabs" ) )
							return;

						tabsRibbonTabCollection.HoldQatItems = true;
						tabsRibbonTabCollection.RemoveAt( index );
						tabsRibbonTabCollection.Insert( _originalIndex, (RibbonTab)s );
						tabsRibbonTabCollection.HoldQatItems = false;

						_sh.ControlChanged( "Tabs" );
					}
				}
				else if ( s is RibbonGroup )
				{
					RibbonGroup group = (RibbonGroup)s;

					RibbonTab tab = group.TabDirect;
					// _originalOwner holds the tab recorded when the group drag began.
					RibbonTab originalTab = (RibbonTab)_originalOwner;

					index = tab.Groups.IndexOfRef( group );
					if ( tab != originalTab || index != _originalIndex )
					{
						pd = _sh.GetDescriptor( tab, "Groups" );
						pd2 = _sh.GetDescriptor( originalTab, "Groups" );

						if ( pd != null && pd2 != null )
						{
							if ( !_sh.Changing( (Component)tab, pd ) )
								return;

							if ( tab != originalTab )
							{
								_sh.Changing( (Component)originalTab, pd2 );
							}

							tab.Groups.HoldQatItems = true;
							tab.Groups.RemoveAt( index );
							tab.Groups.HoldQatItems = false;

							originalTab.Groups.Insert( _originalIndex, group );

							_sh.Changed( (Component)tab, pd );
							if ( tab != originalTab )
							{
								_sh.Changed( (Component)originalTab, pd2 );
							}
						}
					}
				}
				else if ( s is RibbonItem )
				{
					RibbonItem ri = (RibbonItem)s;

					IRibbonItem owner = ri.ItemOwner;
					// Plain items are looked up only in Items, matching how their original
					// position was recorded.
					RibbonItemCollection rib = (RibbonItemCollection)owner.GetItems( ItemListType.Items );

					index = rib.IndexOfRef( ri );
					if ( owner != _originalOwner || index != _originalIndex )
					{
						pd = _sh.GetDescriptor( (Component)owner, "Items" );
						pd2 = _sh.GetDescriptor( (Component)_originalOwner, "Items" );

						if ( pd != null && pd2 != null )
						{
							_sh.Changing( (Component)owner, pd );

							rib.HoldQatItems = true;
							rib.RemoveAt( index );
							rib.HoldQatItems = false;

							if ( owner != _originalOwner )
							{
								_sh.Changed( (Component)owner, pd );
								_sh.Changing( (Component)_originalOwner, pd2 );
								rib = (RibbonItemCollection)_originalOwner.GetItems( ItemListType.Items );
							}

							rib.Insert( _originalIndex, ri );

							_sh.Changed( (Component)_originalOwner, pd2 );
						}
					}
				}
			} // if !commit

			// Drag mode is cleared at the end of a normal run; the early returns above exit before
			// reaching this.
			_sh.DragMode = false;
		}
	}

	/// <summary>
	/// Glyph that draws a marker over the status bar pane containing the hovered element. A
	/// proposed state is computed on selection changes and applied later by UpdateCurrent.
	/// </summary>
	internal class StatusBarPaneGlyph : Glyph
	{
		private ServiceHolder _sh;
		/// <summary>
		/// Current painted bounds; Empty when no pane is marked.
		/// </summary>
		private Rectangle _rect = Rectangle.Empty;

		/// <summary>
		/// Proposed state from SelectionUpdated, waiting to be applied.
		/// </summary>
		private bool _proposedExist;
		private bool _proposedIsRightPane;

		/// <summary>
		/// Applied state, which decides painting and is exposed through the properties below.
		/// </summary>
		private bool _currentExist;
		private bool _currentIsRightPane;

		// ---------------------------------------------------------------

		public StatusBarPaneGlyph( ServiceHolder sh )
			: base( null )
		{
			_sh = sh;
			// Registers itself with the ServiceHolder so shared code can reach it.
			_sh.StatusBarPaneGlyph = this;
		}


		internal bool CurrentExist
		{
			get { return _currentExist; }
		}

		internal bool CurrentIsRightPane
		{
			get { return _currentIsRightPane; }
		}


		public override Rectangle Bounds
		{
			get
			{
				return _rect;
			}
		}


		/// <summary>
		/// Works out which pane, if any, should be marked. Hovering the status bar itself uses
		/// SelectionHoverInfo. Hovering an item climbs its owners to the top-level item directly
		/// under the status bar and checks which pane list holds it.
		/// </summary>
		internal void SelectionUpdated()
		{
			bool ex = false, rp = false;

			if ( _sh.Hovering is C1StatusBar )
			{
				if ( _sh.SelectionHoverInfo == SelectionHoverInfo.LeftPane )
				{
					ex = true;
					rp = false;
				}
				else if ( _sh.SelectionHoverInfo == SelectionHoverInfo.RightPane )
				{
					ex = true;
					rp = true;
				}
			}
			else if ( _sh.Hovering != null )
			{
				IRibbonItem ri = _sh.Hovering;
				IRibbonItem owner = ri.Owner;

				while ( owner != null && !( owner is C1StatusBar ) )
				{
					ri = owner;
					owner = ri.Owner;
				}

				if ( owner != null )
				{
					C1StatusBar sb = (C1StatusBar)owner;

					// The top-level item is cast to RibbonItem for the pane lookups; an item found
					// in neither pane leaves nothing proposed.
					if ( sb.LeftPaneItems.IndexOfRef( (RibbonItem)ri ) >= 0 )
					{
						ex = true;
						rp = false;
					}
					else if ( sb.RightPaneItems.IndexOfRef( (RibbonItem)ri ) >= 0 )
					{
						ex = true;
						rp = true;
					}
				}
			}

			// Only a real change in the proposal updates it and calls UpdateStayMoment.
			if ( ex != _proposedExist || rp != _proposedIsRightPane )
			{
				_proposedExist = ex;
				_proposedIsRightPane = rp;
				_sh.UpdateStayMoment();
			}
		}

		/// <summary>
		/// Applies the proposal when it differs from the current state. The old area is invalidated
		/// before the new rectangle is computed, so both the old and new marker areas repaint.
		/// </summary>
		internal void UpdateCurrent()
		{
			if ( _currentExist != _proposedExist || _currentIsRightPane != _proposedIsRightPane )
			{
				bool oldExist = _currentExist;

				_currentExist = _proposedExist;
				_currentIsRightPane = _proposedIsRightPane;

				if ( oldExist ) // invalidate the previous glyph area
				{
					_sh.Invalidate( _rect );
				}


				if ( !_currentExist )
				{
					_rect = Rectangle.Empty;
					return;
				}

				_rect = _sh.GetStatusBarPaneGlyphRect( _currentIsRightPane, true );

				_sh.Invalidate( _rect );
			}
		}


		/// <summary>
		/// Nothing is painted during a drag, and drawing is limited to markers intersecting the
		/// clip rectangle.
		/// </summary>
		public override void Paint( PaintEventArgs pe )
		{
			if ( !_sh.DragMode )
			{
				Rectangle r = _rect;

				if ( _currentExist )
					if ( r.IntersectsWith( pe.ClipRectangle ) )
					{
						pe.Graphics.DrawImage( ImageUtil.GroupGlyph, r );
					}
			}
		}

		/// <summary>
		/// Returning null means this glyph never claims the mouse, so it only paints.
		/// </summary>
		public override Cursor GetHitTest( Point p )
		{
			return null;
		}

	}
}
