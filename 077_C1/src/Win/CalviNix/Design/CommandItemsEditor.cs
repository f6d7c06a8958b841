/*
 * Design-time helpers for the CalviNix controls. Several image-index editors each find the
 * ImageList for the edited object by walking from it to its container: caption to its owner's
 * command holder, tab page to its tab, out page to its parent out bar, topic page to its topic
 * bar, and topic link to its topic page. A floatie editor uses a list that is set on it, and
 * drop-down editors give the full name of a base form or painter class. KeyboardService swaps the
 * designer's arrow, nudge and default-action key commands for its own handlers while a command bar
 * host, link or command is the primary selection. It puts the originals back when that selection
 * ends, and it tears itself down once no such component is left in the container.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Collections;

namespace C1.Win.CalviNix.Design
{
	#region Side imageindex editor

	internal class SideImageIndexEditor : C1ImageIndexEditor
	{
		/// <summary>
		/// The image list comes from the caption's owner's command holder. A missing context, a
		/// non-caption instance, a null owner or a null holder each return null.
		/// </summary>
		protected override ImageList GetImageList(ITypeDescriptorContext context)
		{
			if (context == null || !(context.Instance is C1SideCaption))
				return null;

			C1SideCaption caption = (C1SideCaption)context.Instance;
			if (caption.Owner == null)
				return null;
            CalviNixHolder command = caption.Owner.GetCommandHolder();
			if (command == null)
				return null;

            return command.ImageList;
		}
	}
	#endregion

	#region Docking ImageIndex Editor (Tab Page)

	internal class PageImageIndexEditor : C1ImageIndexEditor
	{
		protected override ImageList GetImageList(ITypeDescriptorContext context)
		{
			if (context == null || !(context.Instance is C1DockingTabPage))
				return null;

			// A page that has no owning tab yields null instead of a list.
			C1DockingTab Tab = ((C1DockingTabPage)context.Instance).Owner;
			if (Tab == null)
				return null;

			return Tab.ImageList;
		}
	}
	#endregion

	#region Outlook out page ImageIndex Editor

	internal class OutPageImageIndexEditor : C1ImageIndexEditor
	{
		protected override ImageList GetImageList(ITypeDescriptorContext context)
		{
			if (context == null || !(context.Instance is C1OutPage))
				return null;

			// Parent is cast with 'as', so a page whose parent is not an out bar, or that has no
			// parent, gets null.
			C1OutBar outbar = ((C1OutPage)context.Instance).Parent as C1OutBar;
			if (outbar == null)
				return null;

			return outbar.ImageList;
		}
	}
	#endregion

	#region TopicBar ImageIndex Editor

	internal class TopicPageImageIndexEditor : C1ImageIndexEditor
	{
		protected override ImageList GetImageList(ITypeDescriptorContext context)
		{
            // Support Apply ImageIndex Property to all selected TopicPages.
            C1TopicPage topicPage = null;
            // When the context is null or holds something other than a topic page, the object held
            // in C1TopicBarDesigner.s_selectedObj is used instead. If that is not a topic page
            // either, there is no list.
            if (context == null || !(context.Instance is C1TopicPage))
            {
                topicPage = C1TopicBarDesigner.s_selectedObj as C1TopicPage;
                if (topicPage == null)
                    return null;
            }
            else
            {
                topicPage = (C1TopicPage)context.Instance;
            }

            C1TopicBar topicBar = topicPage.TopicBar;
			if (topicBar == null)
				return null;

			return topicBar.ImageList;
		}
	}
	#endregion

    internal class TopicLinkImageIndexEditor : C1ImageIndexEditor
    {
        protected override ImageList GetImageList(ITypeDescriptorContext context)
        {
            // Support Apply ImageIndex Property to all selected TopicLinks.
            C1TopicLink topicLink;
            // Same fallback as for topic pages. A link takes its list from its topic page, not
            // from the bar.
            if (context == null || !(context.Instance is C1TopicLink))
            {
                topicLink = C1TopicBarDesigner.s_selectedObj as C1TopicLink;
                if (topicLink == null)
                    return null;
            }
            else
            {
                topicLink = (C1TopicLink)context.Instance;
            }

            C1TopicPage topicPage = topicLink.TopicPage;
            if (topicPage == null)
                return null;

            return topicPage.ImageList;
        }
    }

	#region Floatie ImageList Editor

	internal class FloatieImageIndexEditor : C1ImageIndexEditor
	{
		/// <summary>
		/// Set from outside; GetImageList ignores the descriptor context and returns this field.
		/// </summary>
		private ImageList _imageList;

		public ImageList ImageList
		{
			get
			{ 
				return _imageList; 
			}
			set
			{
				if (_imageList == value)
					return;
				_imageList = value;
			}
		}

		/// <summary>
		/// ShouldSerializeImageList and ResetImageList follow the designer naming pattern:
		/// ImageList is persisted only when it is non-null, and resetting sets it back to null.
		/// </summary>
		private bool ShouldSerializeImageList()
		{
			return (_imageList != null);
		}

		private void ResetImageList()
		{
			_imageList = null;
		}

		protected override ImageList GetImageList(ITypeDescriptorContext context)
		{
			return this.ImageList;
		}
	}
	#endregion


	#region ** forms drop down editors
	// ** CustomizerFormDropDown
	internal class CustomizerFormDropDownEditor : DropDownFormClassNameEditor
	{
		/// <summary>
		/// Gives the full type name of C1CustomizerForm as the base class name to the drop-down
		/// editor. The three editors below do the same for their own form or painter type.
		/// </summary>
		protected override string BaseFormClassName
		{
			get
			{
				return typeof(C1CustomizerForm).FullName;
			}
		}
	}


	// **	NewToolbarForm DropDownEditor
	internal class NewToolbarFormDropDownEditor : DropDownFormClassNameEditor
	{
		protected override string BaseFormClassName
		{
			get
			{
				return typeof(C1NewToolbarForm).FullName;
			}
		}
	}


	// **   SelectMdiWindows DropDownEditor
	internal class SelectMdiChildFormDropDownEditor : DropDownFormClassNameEditor
	{
		protected override string BaseFormClassName
		{
			get
			{
				return typeof(C1SelectMdiChildForm).FullName;
			}
		}
	}
	
	// ** CommandPaintClass DropDown Editor
	internal class CommandPaintClassDropDownEditor : DropDownFormClassNameEditor
	{
		protected override string BaseFormClassName
		{
			get
			{
				return typeof(BarPainter).FullName;
			}
		}
	}
	#endregion

	/// <summary>
	/// Swaps the designer's keyboard commands in and out as the selection moves, and is registered
	/// with the host as a service under its own type.
	/// </summary>
	internal class KeyboardService
	{
		#region Fields
		/// <summary>
		/// True from a successful AddCommands until the next RestoreCommands; it stops either one
		/// from running twice in a row.
		/// </summary>
		private bool _commandsAdded;
		private IDesignerHost _host;
		private IMenuCommandService _menuCommandService;
		/// <summary>
		/// Nine handlers created by PopulateNewCommands, in the same CommandID order as
		/// _oldCommands.
		/// </summary>
		private ArrayList _newCommands;
		/// <summary>
		/// The designer's own commands found before the first swap; an entry is null where
		/// FindCommand found nothing.
		/// </summary>
		private ArrayList _oldCommands;
		private IServiceProvider _provider;
		private ISelectionService _selectionService;
		private IComponentChangeService _componentChangeSvc;
		#endregion

		public KeyboardService(IServiceProvider serviceProvider)
		{
			_provider = serviceProvider;
			_selectionService = (ISelectionService)serviceProvider.GetService(typeof(ISelectionService));
			_host = (IDesignerHost)_provider.GetService(typeof(IDesignerHost));
			
			//register your selection changed event with the design host
			if (_selectionService != null)
			{
				_selectionService.SelectionChanging += new EventHandler(OnSelectionChanging);
				_selectionService.SelectionChanged += new EventHandler(OnSelectionChanged);
			}

			// Registering under its own type lets OnComponentRemoved later look this instance up
			// through _provider.
			if (_host != null)
			{
				((IServiceContainer)_host).AddService(typeof(KeyboardService), this);
			}

            _componentChangeSvc = (IComponentChangeService)_host.GetService(typeof(IComponentChangeService));
            if (_componentChangeSvc != null)
            {
                _componentChangeSvc.ComponentRemoved += new ComponentEventHandler(OnComponentRemoved);
            }
        }
		
		#region Event Handlers

		/// <summary>
		/// Runs before the selection changes, so PrimarySelection is still the outgoing object. If
		/// that object is not a bar host, link or command, any swapped-in handlers are put back.
		/// </summary>
		private void OnSelectionChanging(object sender, EventArgs e)
		{
			Component obj = _selectionService.PrimarySelection as Component;

			if (!(obj is ICommandBarHost) &&
				!(obj is CalviNixLink) &&
				!(obj is CalviNix))
			{
				RestoreCommands();
			}
		}


		/// <summary>
		/// Decides by the incoming primary selection. For example, selecting a link after a button
		/// adds the handlers, and selecting a button afterwards restores the originals.
		/// </summary>
		private void OnSelectionChanged(object sender, EventArgs e)
		{
			Component obj = _selectionService.PrimarySelection as Component;

			if (obj is ICommandBarHost ||
				obj is CalviNixLink ||
				obj is CalviNix)
			{
				AddCommands();
			}
			else
			{
				RestoreCommands();
			}
		}

        private void OnComponentRemoved(object sender, ComponentEventArgs e)
        {
            // Scans every component left in the container. Only when none is a bar host, link or
            // command is the service torn down.
            bool hasNewCommands = false;
            foreach (IComponent obj in _host.Container.Components)
            {
                if (obj is ICommandBarHost ||
                        obj is CalviNixLink ||
                        obj is CalviNix)
                {
                    hasNewCommands = true;
                    break;
                }
            }
            if (!hasNewCommands)
            {
                // Restore runs first, while _commandsAdded can still be true, so the original
                // commands are back. RemoveCommands then finds the flag false, skips its own
                // removal, clears the lists and unhooks the events before the service is removed.
                KeyboardService kServ = (KeyboardService)_provider.GetService(typeof(KeyboardService));
                if (kServ != null)
                {
                    kServ.RestoreCommands();
                    kServ.RemoveCommands();
                    ((IServiceContainer)_host).RemoveService(typeof(KeyboardService));
                }
            }
        }
		#endregion

		#region Achtung Magic!
		// This code removes some key handlers and places in some custom ones.
		// There is no real way to confirm that every key handler registered is thought
		// about.  This creates code robustness prob.

		private void AddCommands() 
		{
			IMenuCommandService menuSvc = MenuService;

			// Returns early when there is no menu service or the handlers are already in place.
			if (menuSvc == null || _commandsAdded)
			{
				return;
			}

			// The originals are captured only once, on the first swap; later swaps reuse the same
			// list.
			if (_oldCommands == null)
			{
				PopulateOldCommands();
			}
			
			// Originals come out before new ones go in, because IMenuCommandService.AddCommand
			// throws when a command with the same CommandID is already registered.
			foreach (MenuCommand mc in _oldCommands)
			{
				if (mc != null)
				{
					menuSvc.RemoveCommand(mc);
				}
			}

			if (_newCommands == null)
			{
				PopulateNewCommands();				
			}

			// An exception ends the loop, so later handlers are not added. The flag is still set,
			// so RestoreCommands will still run.
			try
			{
				foreach (MenuCommand mc in _newCommands)
				{
					if (mc != null)
					{
						menuSvc.AddCommand(mc);
					}	
				}
			}
			catch
			{
				// Some command was already registered prior to this.  If this is the case
				// the old command set weren't truly the old command set.
			}

			_commandsAdded = true;
		}
		
		/// <summary>
		/// Reverses AddCommands: it removes every new handler, then re-adds the originals and skips
		/// null entries.
		/// </summary>
		private void RestoreCommands()
		{
			IMenuCommandService menuSvc = MenuService;

			if (menuSvc == null || !_commandsAdded)
			{
				return;
			}	

			if (_newCommands != null)
			{
				foreach (MenuCommand mc in _newCommands)
				{
					menuSvc.RemoveCommand(mc);
				}
			}	

			if (_oldCommands != null)
			{
				foreach (MenuCommand mc in _oldCommands)
				{
					if (mc != null)
					{
						menuSvc.AddCommand(mc);	
					}
				}
			}

			_commandsAdded = false;

		}

        /// <summary>
        /// Final teardown. New handlers are removed only if still added. Both lists are dropped, so
        /// a later AddCommands would rebuild them, and event handlers are detached.
        /// </summary>
        private void RemoveCommands()
        {
            IMenuCommandService menuSvc = MenuService;

            if (menuSvc != null && _commandsAdded)
            {
                if (_newCommands != null)
                {
                    foreach (MenuCommand mc in _newCommands)
                        menuSvc.RemoveCommand(mc);
                }

            }

            if (_newCommands != null)
            {
                _newCommands.Clear();
                _newCommands = null;
            }
            if (_oldCommands != null)
            {
                _oldCommands.Clear();
                _oldCommands = null;
            }

            if (_selectionService != null)
            {
                // Removing a freshly created delegate works because delegates compare equal by
                // target and method.
                _selectionService.SelectionChanging -= new EventHandler(OnSelectionChanging);
                _selectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);
                _selectionService = null;
            }

            if (_componentChangeSvc != null)
            {
                _componentChangeSvc.ComponentRemoved -= new ComponentEventHandler(OnComponentRemoved);
                _componentChangeSvc = null;
            }

            _provider = null;
            _menuCommandService = null;
        }

		/// <summary>
		/// The default action maps to OnKeyEdit, and the four move and four nudge IDs map to
		/// OnKeyMove.
		/// </summary>
		private void PopulateNewCommands()
		{
			if (_newCommands == null)
			{
				_newCommands = new ArrayList();
			}
			
			_newCommands.Add(new MenuCommand(new EventHandler(OnKeyEdit), MenuCommands.KeyDefaultAction));
			_newCommands.Add(new MenuCommand(new EventHandler(OnKeyMove), MenuCommands.KeyMoveUp));
			_newCommands.Add(new MenuCommand(new EventHandler(OnKeyMove), MenuCommands.KeyMoveDown));
			_newCommands.Add(new MenuCommand(new EventHandler(OnKeyMove), MenuCommands.KeyMoveLeft));
			_newCommands.Add(new MenuCommand(new EventHandler(OnKeyMove), MenuCommands.KeyMoveRight));
			_newCommands.Add(new MenuCommand(new EventHandler(OnKeyMove), MenuCommands.KeyNudgeUp));
			_newCommands.Add(new MenuCommand(new EventHandler(OnKeyMove), MenuCommands.KeyNudgeDown));
			_newCommands.Add(new MenuCommand(new EventHandler(OnKeyMove), MenuCommands.KeyNudgeLeft));
			_newCommands.Add(new MenuCommand(new EventHandler(OnKeyMove), MenuCommands.KeyNudgeRight));
		}

		/// <summary>
		/// With no menu service the list stays empty. Otherwise it gets nine entries, some possibly
		/// null.
		/// </summary>
		private void PopulateOldCommands()
		{
			if (_oldCommands == null)
			{
				_oldCommands = new ArrayList();
			}

			IMenuCommandService menuSvc = MenuService;
			
			if (menuSvc != null)
			{
				_oldCommands.Add(menuSvc.FindCommand(MenuCommands.KeyDefaultAction));
				_oldCommands.Add(menuSvc.FindCommand(MenuCommands.KeyMoveUp));
				_oldCommands.Add(menuSvc.FindCommand(MenuCommands.KeyMoveDown));
				_oldCommands.Add(menuSvc.FindCommand(MenuCommands.KeyMoveLeft));
				_oldCommands.Add(menuSvc.FindCommand(MenuCommands.KeyMoveRight));
				_oldCommands.Add(menuSvc.FindCommand(MenuCommands.KeyNudgeUp));
				_oldCommands.Add(menuSvc.FindCommand(MenuCommands.KeyNudgeDown));
				_oldCommands.Add(menuSvc.FindCommand(MenuCommands.KeyNudgeLeft));
				_oldCommands.Add(menuSvc.FindCommand(MenuCommands.KeyNudgeRight));
			}
		}
		#endregion


		#region Key command handlers
		/// <summary>
		/// Uses the primary selection if it is a link. If it is a command, the result is the first
		/// of its linked links whose bar currently shows it as the activated link. Otherwise the
		/// result is null.
		/// </summary>
		private CalviNixLink GetCurrentSelectedLink()
		{
			CalviNixLink cl = _selectionService.PrimarySelection as CalviNixLink;

			if (cl == null)
			{
				CalviNix comm = _selectionService.PrimarySelection as CalviNix;
                if (comm != null)
				{
					foreach (CalviNixLink cLink in comm.LinkedCommandLinks)
					{
						if (cLink.Bar != null && cLink.Bar.SelectionGet.ActivatedLink == cLink)
						{
							cl = cLink;
							break;
						}
					}
				}
			}
			
			return cl;
		}

		private void OnKeyMove(object sender, EventArgs e)
		{
			//only operate if the designer has acces to the keys and they are not in code
			if (_selectionService == null || _host == null || !(_host.RootComponent is Control ))
			{
				return;
			}

			if (_selectionService.PrimarySelection is Control)
				return;

			CalviNixLink cl = GetCurrentSelectedLink();

			// Service links and links without a bar are not navigated.
			if (cl == null || cl.IsServiceLink || cl.Bar == null)
			{
				return;
			}
			
			// linkTo starts as the current link, so an unmatched CommandID reselects it. Move and
			// nudge in the same direction choose the same neighbour; for example, both
			// KeyMoveRight and KeyNudgeRight take LinkAfter.
			CalviNixLink linkTo = cl;
			MenuCommand mc = (MenuCommand)sender;

			if (mc.CommandID.Equals(MenuCommands.KeyMoveRight) ||
				mc.CommandID.Equals(MenuCommands.KeyNudgeRight))
			{
				linkTo = cl.Bar.SelectionGet.LinkAfter;
			}
			else if (mc.CommandID.Equals(MenuCommands.KeyMoveLeft) ||
				mc.CommandID.Equals(MenuCommands.KeyNudgeLeft))
			{
				linkTo = cl.Bar.SelectionGet.LinkBefore;
			}
			else if (mc.CommandID.Equals(MenuCommands.KeyMoveDown) ||
				mc.CommandID.Equals(MenuCommands.KeyNudgeDown))
			{
				linkTo = cl.Bar.SelectionGet.LinkBelow;
			}
			else if (mc.CommandID.Equals(MenuCommands.KeyMoveUp) ||
				mc.CommandID.Equals(MenuCommands.KeyNudgeUp))
			{
				linkTo = cl.Bar.SelectionGet.LinkAbove;
			}

			// A null neighbour (for example, no link before the first one) clears the selection.
			SetSelection(linkTo);
			
		}

		private void OnKeyEdit(object sender, EventArgs e)
		{
			//only operate if the designer has acces to the keys and they are not in code
			if (_selectionService == null || _host == null || !(_host.RootComponent is Control))
			{
				return;
			}

			if (_selectionService.PrimarySelection is Control)
				return;

			CalviNixLink currentLink = GetCurrentSelectedLink();

			if (currentLink == null || currentLink.IsServiceLink || currentLink.Bar == null)
			{
				return;
			}

			// Uses the same link lookup and the same guards as OnKeyMove.
			EditLink(currentLink);
		}

		/// <summary>
		/// Opens an in-place text editor over the link, and all property edits share one designer
		/// transaction that is committed on OK and cancelled otherwise.
		/// </summary>
		private void EditLink(CalviNixLink cl)
		{
			InplaceEditForm form = InplaceEditForm.Create(cl);

			using (DesignerTransaction scope = _host.CreateTransaction(CommandStrings.Design.ChangeCmdLinkTextTrans))
			{
				// A link drawn as an image only has no visible text area, so its ButtonLook is
				// switched to TextAndImage while editing and set back to the saved value on OK.
				bool textOnlyButtonLook = (cl.GetButtonLook(cl.Bar) == ButtonLookFlags.Image);

				ButtonLookFlags button_look = cl.ButtonLook;
				
				if (textOnlyButtonLook)
				{
					// change the DisplayStyle so the text shows
					PropertyDescriptor prop = TypeDescriptor.GetProperties(cl)["ButtonLook"];
					prop.SetValue(cl, ButtonLookFlags.TextAndImage);
				}

				// TextRect is mapped to screen coordinates using, in order, the bar window, the
				// horizontal dock area or the root control. If none applies, it is left as it is.
				Rectangle textRect = cl.TextRect;

                    if (cl.Bar.BarWindow != null)
                    {
					    textRect = cl.Bar.BarWindow.RectangleToScreen(textRect);
				    }
				    else if ( cl.Bar.HorzDockArea != null )
				    {
					    textRect = cl.Bar.HorzDockArea.RectangleToScreen(textRect);
				    }
				    else if (_host.RootComponent is Control)
				    {
					    textRect = ((Control)_host.RootComponent).RectangleToScreen(textRect);
				    }
				    form.EditorBounds = textRect;
                    form.EditorFont = cl.Bar.Font ;

				    bool upDateCommand = false;
				    // get the label for the link only 
				    if (cl.IsCaptionLink || cl.Text !=  cl.Command.Text)
				    {
					    form.EditorText = cl.Text ;
					    upDateCommand = true;
				    }
				    else
				    {
					    form.EditorText = cl.Command.Text ;
				    }

                    // The dialog is shown through IUIService when available. Otherwise the root
                    // component is used as owner, which is null if it is not a Form.
                    IUIService uiService = _host.GetService(typeof(IUIService)) as
                        IUIService;
                    DialogResult result = DialogResult.Cancel;
                    if (uiService != null)
                    {
                        result = uiService.ShowDialog(form);
                    }
                    else
                    {
                        result = form.ShowDialog(_host.RootComponent as Form);
                    }
                    
                    if (result == DialogResult.OK)
                    {
                        // Values are set through PropertyDescriptor so each change goes through
                        // the designer's property machinery inside the open transaction.
                        if (upDateCommand)
                        {
                            PropertyDescriptor prop = TypeDescriptor.GetProperties(cl)["Text"];
                            prop.SetValue(cl, form.EditorText);
                        }
                        else
                        {
                            PropertyDescriptor prop = TypeDescriptor.GetProperties(cl.Command)["Text"];
                            prop.SetValue(cl.Command, form.EditorText);
                        }
                        if (textOnlyButtonLook)
                        {
                            PropertyDescriptor lookProp = TypeDescriptor.GetProperties(cl)["ButtonLook"];
                            lookProp.SetValue(cl, button_look);
                        }
                        scope.Commit();
                    }
    				
                    else
                    {
					    scope.Cancel();
				    }
			}

			// The editor form is released after the transaction scope has closed.
			if (form != null)
				InplaceEditForm.Destroy();
        }

		private void SetSelection(object targetSelection)
		{
			// Only a CalviNixLink is selected; null or any other object clears the selection.
			if (_selectionService != null)
			{
				if (targetSelection != null && targetSelection is CalviNixLink)
				{
					object[] comp = new object[] { targetSelection };
					_selectionService.SetSelectedComponents(comp, SelectionTypes.Replace);
				}
				else
				{
					// clear out the selection set
					_selectionService.SetSelectedComponents(null, SelectionTypes.Replace);
				}
			}
		}

		/// <summary>
		/// Fetched from _provider on first use and cached; RemoveCommands clears the cache.
		/// </summary>
		private IMenuCommandService MenuService
		{
			get
			{
				if (_menuCommandService == null)
				{
					_menuCommandService = (IMenuCommandService)_provider.GetService(typeof(IMenuCommandService));
				}
				return _menuCommandService;
			}
		}
		#endregion

	} // end of class KeyboardService
}
