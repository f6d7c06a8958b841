/*
 * Gives a Windows Forms designer its editing support for command bars, links and commands. The
 * static members reach the designer host, selection, change and menu services through the site of
 * whatever component they are passed. Verbs from GetDesignerVerbs and clicks routed through
 * HandleBarMouseDown lead to InsertCommandLink, AddChildCommandLink, ShowPropEditDialog or
 * EditCommandLinkDefault. These call DoDesignerActionGetNewCommand, which in turn uses
 * OnLinkNewCommand to create and wire commands, mostly inside DesignerTransactions. An instance
 * serves as both the ITypeDescriptorContext and the IWindowsFormsEditorService that
 * EditPropertyValue hands to a property's UITypeEditor; the static constructor registers a
 * DesignerHelper with CalviNix before any of this is used.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms.Design;

using C1.Win.CalviNix;
using CommandStrings;
namespace C1.Win.CalviNix.Design
{
	/// <summary>
	/// The static helpers keep no shared state and work only from the components and sites passed
	/// in. An instance is created by EditPropertyValue and holds one designer and one property for
	/// a single editor call.
	/// </summary>
	internal class BarDesignHelper : IWindowsFormsEditorService, ITypeDescriptorContext
	{
		/// <summary>
		/// Filled on first read of the ComponentChangeService property, then reused; stays null
		/// while the designer's component is unsited.
		/// </summary>
		private IComponentChangeService _ccs;
		/// <summary>
		/// Its Component is the edited instance, the source of the site used for services, and the
		/// owner window for dialogs.
		/// </summary>
		private ComponentDesigner _designer;
		/// <summary>
		/// The property being edited; stays null when none is given and the component's default
		/// property is not an ICollection.
		/// </summary>
		private PropertyDescriptor _descriptor;

		/// <summary>
		/// Assigns the helper CalviNix uses before the first static member of this class runs or
		/// the first instance is created.
		/// </summary>
		static BarDesignHelper()
		{
			CalviNix.BarDesignerHelper = new DesignerHelper();
		}

		/// <summary>
		/// Returns a MenuPopupDesign typed as MenuPopup, passing the designer, link and offset
		/// through unchanged.
		/// </summary>
		public static MenuPopup CreateMenuPopupDesign(CommandBarBase designer, CalviNixLink clink, Point off)
		{
			return new MenuPopupDesign(designer, clink, off);
		}

		/// <summary>
		/// Returns null when the component is null, unsited, or its site offers no IDesignerHost;
		/// otherwise whatever designer the host has for it, which may also be null.
		/// </summary>
		public static IDesigner GetComponentDesigner(IComponent component)
		{
			if(component == null || component.Site == null)
				return null;

			IDesignerHost idh = component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(idh == null)
				return null;
			return idh.GetDesigner(component);
		}

		/// <summary>
		/// Same lookup as GetComponentDesigner, but the result is cast to IBarDesigner, so a
		/// designer of any other type also yields null.
		/// </summary>
		public static IBarDesigner GetBarDesigner(ICommandBarHost tbar)
		{
			if(tbar == null || tbar.Site == null)
				return null;

			IDesignerHost idh = tbar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(idh == null)
				return null;
			return idh.GetDesigner(tbar as IComponent) as IBarDesigner;
		}

		/// <summary>
		/// Null whenever the bar's designer exists but is not a RootBarDesigner.
		/// </summary>
		public static RootBarDesigner GetRootBarDesigner(ICommandBarHost tbar)
		{
			return GetBarDesigner(tbar) as RootBarDesigner;
		}

		/// <summary>
		/// Same lookup for a topic bar; a designer that is not a C1TopicBarDesigner yields null.
		/// </summary>
		public static C1TopicBarDesigner GetTopicBarDesigner(C1TopicBar tbar)
		{
			if(tbar == null || tbar.Site == null)
				return null;

			IDesignerHost idh = tbar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(idh == null)
				return null;
			return idh.GetDesigner((IComponent) tbar) as C1TopicBarDesigner;
		}

		/// <summary>
		/// True only when exactly one component is selected and it is the bar, one of its links, a
		/// link's command, or anything found by recursing into commands that are bar hosts
		/// themselves. For example, selecting a link inside a menu command's submenu makes this
		/// true for the outer bar. The recursion ends at commands that are not ICommandBarHost,
		/// because the cast gives null and the first guard returns false.
		/// </summary>
		public static bool IsBarOrChildSelected(ICommandBarHost Bar)
		{
			if(Bar == null || Bar.Site == null)
				return false;
			ISelectionService selSvc = Bar.Site.GetService(typeof(ISelectionService)) as ISelectionService;
			if(selSvc == null)
				return false;
			if(selSvc.SelectionCount != 1)
				return false;
			if(Bar == selSvc.PrimarySelection)
				return true;
			foreach(CalviNixLink link in Bar.CommandLinks)
			{
				if(link == selSvc.PrimarySelection)
					return true;
				if(link.Command == selSvc.PrimarySelection)
					return true;
				if(IsBarOrChildSelected(link.Command as ICommandBarHost))
					return true;
			}
			return false;
		}

		/// <summary>
		/// True only for a single selection whose primary component is ctl itself.
		/// </summary>
		public static bool IsControlSelected(Control ctl)
		{
			if(ctl == null || ctl.Site == null)
				return false;
			ISelectionService selSvc = ctl.Site.GetService(typeof(ISelectionService)) as ISelectionService;
			if(selSvc == null)
				return false;
			if(selSvc.SelectionCount != 1)
				return false;
			return ctl == selSvc.PrimarySelection;
		}

		/// <summary>
		/// Looks only at direct children in ctl.Controls; a selected grandchild returns false.
		/// </summary>
		public static bool IsControlOrChildSelected(Control ctl)
		{
			if(ctl == null || ctl.Site == null)
				return false;
			ISelectionService selSvc = ctl.Site.GetService(typeof(ISelectionService)) as ISelectionService;
			if(selSvc == null)
				return false;
			if(selSvc.SelectionCount != 1)
				return false;
			if(ctl == selSvc.PrimarySelection)
				return true;

			foreach(Control c in ctl.Controls)
			{
				if(c == selSvc.PrimarySelection)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Returns true only when the selection was actually replaced. It returns false when the
		/// component is unsited, has no selection service, or is already the primary selection.
		/// EditCommandLinkDefault and HandleBarMouseDown branch on this result.
		/// </summary>
		public static bool SelectComponent(object component)
		{
			IComponent comp = component as IComponent;
			if(comp == null || comp.Site == null)
				return false;
			ISelectionService selSvc = comp.Site.GetService(typeof(ISelectionService)) as ISelectionService;
			if(selSvc == null)
				return false;
			if(component == selSvc.PrimarySelection)
				return false;
			// Replace drops any multi-selection, leaving only this component selected.
			selSvc.SetSelectedComponents(new object[] { component }, SelectionTypes.Replace);

			return true;
		}

		/// <summary>
		/// Requires a sited bar, because bar.Site is read without a null check; a missing selection
		/// service just leaves the selection alone.
		/// </summary>
		public static void SetBarSelection(ICommandBarHost bar, object primarySel)
		{
			ISelectionService selSvc = bar.Site.GetService(typeof(ISelectionService)) as ISelectionService;
			if(selSvc != null)
			{
				selSvc.SetSelectedComponents(new object[] { primarySel }, 
					SelectionTypes.Replace);
			}
		}

		/// <summary>
		/// Always returns a new list, possibly empty. A link yields nothing, a bar host yields its
		/// sited links, a holder yields its sited commands, and any other object yields an empty
		/// list. Unsited entries are skipped so that only host-created components are returned.
		/// </summary>
		public static ArrayList GetSitedCommandItems(object component)
		{
			ArrayList subItems = new ArrayList();
			if(component is CalviNixLink == false)
			{
				if(component is ICommandBarHost)
				{
					foreach(CalviNixLink link in ((ICommandBarHost)component).CommandLinks)
					{
						if(link.Site != null)
							subItems.Add(link);
					}
				}
				else if(component is CalviNixHolder)
				{
					foreach(CalviNix cmd in ((CalviNixHolder)component).Commands)
					{
						if(cmd.Site != null)
							subItems.Add(cmd);
					}
				}
			}
			return subItems;
		}

		/// <summary>
		/// Destroys, through the host, every sited child that GetSitedCommandItems reports for
		/// item; unsited children are left alone.
		/// </summary>
		public static void DestroyChildComponents(IDesignerHost host, object item)
		{
			if(host == null)
				return;
			// BeginUpdate and EndUpdate on the bar's link collection are guarded by the same type
			// test, so they come in pairs around the destroy loop.
			if(item is ICommandBarHost)
				((ICommandBarHost)item).CommandLinks.BeginUpdate();

			ArrayList subItems = GetSitedCommandItems(item);
			// Children are destroyed from the last one back to the first.
			for(int i = subItems.Count - 1; i >= 0; i--)
			{
				host.DestroyComponent((IComponent)subItems[i]);
			}

			if(item is ICommandBarHost)
				((ICommandBarHost)item).CommandLinks.EndUpdate();
		}

        /// <summary>
        /// A link whose command is unsited first gets a plain CalviNix. Open popups are closed
        /// before the command's default action runs. The action is skipped when the command is
        /// already the primary selection, because SelectComponent then returns false.
        /// </summary>
        public static void EditCommandLinkDefault(CalviNixLink link)
		{
			// Returns silently when the link or its bar is unsited, but throws when the site gives
			// no IDesignerHost.
			if(link==null || link.Bar == null || link.Bar.Site == null)
				return;
			IDesignerHost host = link.Bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host == null)
                throw new CalviNixException(Strings.DsgnNoIDesignerHost);

            // Creating a missing command and running the default action are grouped into one
            // undoable transaction.
            using (DesignerTransaction t = host.CreateTransaction(Strings.DsgnMakeCmdHandlerTrans))
            {
                // With addNewComLink false the existing link is reused. Type CalviNix and a null
                // name make OnLinkNewCommand create a plain command with a host-chosen name.
                if (link.Command.Site == null)
                {
                    DoDesignerActionGetNewCommand(host, link.Bar, link, false, typeof(CalviNix), null, null, null);
                }

                CommandBarBase.CloseAll(false);

                if (SelectComponent(link.Command))
                {
                    GetComponentDesigner(link.Command).DoDefaultAction();
                }

                t.Commit();
            }
		}

		/// <summary>
		/// Appends one new link with the default text to the bar. It returns silently when the bar
		/// is unsited or lacks the host or change service. The index returned by Add becomes its
		/// SortOrder; for example, a bar that already holds 3 links gives the new link SortOrder 3.
		/// </summary>
		public static void AddDefaultCommandLink(ICommandBarHost bar)
		{
			if(bar.Site == null)
				return;

			IDesignerHost host = bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host == null)
				return;

			IComponentChangeService ccs = bar.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if(ccs == null)
				return;

			CalviNixLink newLink = host.CreateComponent(typeof(CalviNixLink)) as CalviNixLink;

            // set the initial text of the new link
            TypeDescriptor.GetProperties(newLink)["Text"].SetValue(newLink, CalviNixLink.DefaultText);


			try
			{
				// OnComponentChanging comes before the collection is touched so the designer can
				// record or veto the change. If it throws, the message is shown and the link is
				// not added to the bar.
				ccs.OnComponentChanging(bar,null);

				int index = bar.CommandLinks.Add(newLink);
                TypeDescriptor.GetProperties(newLink)["SortOrder"].SetValue(newLink, index);


                ccs.OnComponentChanged(bar, null, null, null);

			} 
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}
		}

		/// <summary>
		/// Returns the link that was created or reused. It returns null when the bar is unsited,
		/// when the change notification is refused, or when nothing was produced. It throws when no
		/// IDesignerHost is available.
		/// </summary>
		public static CalviNixLink InsertCommandLink(ICommandBarHost bar, CalviNixLink curLink, bool addNewComLink, Type type, string name, string text, string tranSetName, Image image)
		{
			if(bar.Site == null)
				return null;
			IDesignerHost host = bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host == null)
                throw new CalviNixException(Strings.DsgnNoIDesignerHost);

            // Strips mnemonic markers from the verb text used as the undo name, so "&Insert"
            // becomes "Insert"; a null name would fail here.
            tranSetName=tranSetName.Replace("&", string.Empty);

			CalviNixLink retLink = null;
			// Names the CommandLinks property so the changing and changed notifications describe
			// exactly which member was altered.
			PropertyDescriptor pd = TypeDescriptor.GetProperties(bar)["CommandLinks"];
			try
			{
				// Raised before the transaction opens; if the designer refuses the change, nothing
				// has been created yet and null is returned.
				bar.OC().ComponentChangeService.OnComponentChanging(bar, pd);
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				return null;
			}

			// Decides whether the transaction commits: a link must be produced and, for a newly
			// added link, the edit dialog must also close with OK.
			bool commit = false;
			using(DesignerTransaction t = host.CreateTransaction(tranSetName))
			{
				retLink = DoDesignerActionGetNewCommand(host, bar, curLink, addNewComLink, type, name, text, image);
				commit = retLink != null;
				// A new link is kept only if the user confirms it in the dialog; Cancel there
				// leads to t.Cancel, which undoes the link's creation.
				if(commit && addNewComLink)
				{
					RootBarDesigner rootDesigner = GetRootBarDesigner(bar);
					if(rootDesigner != null && rootDesigner.GlyphManager != null)
					{
						//make sure the bar which the link belongs to is 
						//visible in the designer view.
						rootDesigner.GlyphManager.Resolve();
						rootDesigner.GlyphManager.ScrollIntoView(
							(AdornerGlyph)rootDesigner.GlyphManager.Lookup(retLink));
					}
					commit = ShowPropEditDialog(retLink);
				}
				
				// Exceptions from Commit or Cancel are swallowed; the commit flag alone decides
				// whether OnComponentChanged is raised afterwards.
				try
				{
					if(commit)
						t.Commit(); 
					else
						t.Cancel();
				}
				catch{}
			}

			if(commit)
				bar.OC().ComponentChangeService.OnComponentChanged(bar, pd, null, null);

			return retLink;
		}

		/// <summary>
		/// Either inserts a new link at curLink's position (or appends it) or reuses curLink. It
		/// then optionally creates a command of the given type for curLink and makes the resulting
		/// link current on the bar. Finally it selects the first child of a parent command if that
		/// changes the selection, otherwise the new command, otherwise the link. Note that
		/// OnLinkNewCommand receives curLink, not retLink.
		/// </summary>
		private static CalviNixLink DoDesignerActionGetNewCommand(IDesignerHost Host, ICommandBarHost Bar, 
															CalviNixLink curLink, bool addNewComLink, 
															Type type, string name, string text,
															System.Drawing.Image image)
		{
			Bar.OC().Select();
			Bar.OC().SuppressRefresh = true;

			// add new commandlink
			CalviNixLink retLink = null;
			// Example: with links [A, B, C] and curLink B, IndexOf gives 1, the new link N is
			// inserted to give [A, N, B, C], and RenumberSortOrder sets their SortOrders to 0
			// through 3. A null or absent curLink gives -1, so N is appended instead.
			if(addNewComLink)
			{
                // insert the new link where curLink was, if it is in the collection
                int index = Bar.CommandLinks.IndexOf(curLink);

				retLink = Host.CreateComponent(typeof(CalviNixLink)) as CalviNixLink;

                // set the initial text of the new link
                TypeDescriptor.GetProperties(retLink)["Text"].SetValue(retLink, CalviNixLink.DefaultText);

                if (index >=0)
                {
                    Bar.CommandLinks.Insert(index, retLink);
                    RenumberSortOrder(Bar.CommandLinks);
                }
                else
                {
                    
                    index = Bar.CommandLinks.Add(retLink);
                    
                    // On the append path, SortOrder is set to the new index only while the host is
                    // inside a transaction.
                    if (Host.InTransaction)
                        TypeDescriptor.GetProperties(retLink)["SortOrder"].SetValue(retLink, index);
                    
                }

			}
			else // or use curLink
				retLink = curLink;

			// get new command
			CalviNix retCom = null;
			if(type != null)
				retCom = OnLinkNewCommand(Host, curLink, type, name, text, image);

			// SuppressRefresh brackets the link insertion and command creation, so a single
			// Refresh follows once both are in place.
			Bar.OC().SuppressRefresh = false;
			Bar.Refresh();
			Bar.ND().CurrentLink = retLink;

			bool popup = false;
			// A parent command is assumed to be a CalviNixMenu, because it is dereferenced after
			// the as-cast. Selecting its first child sets popup only when the selection actually
			// changed.
			if(retLink.Command.IsParent)
			{
                Bar.ND().Activate2(retLink, CommandBarBase.ActivationSource.Primary);

				CalviNixMenu com = retLink.Command as CalviNixMenu;
				if(com.CommandLinks.Count > 0)
				{
					((ICommandBarHost)com).ND().SelectFirst();
					popup = SelectComponent(com.CommandLinks[0]);
				}
			}

			// Falls back to selecting the new command if one was created, otherwise the link
			// itself.
			if(popup == false)
			{
				if(retCom != null)
					SelectComponent(retCom);
				else 
					SelectComponent(retLink);
			}

			// Runs after the selection change so the link collection update is signalled with the
			// final selection in place.
			Bar.OC().LinkCollectionChanged();

			return retLink;
		}

		/// <summary>
		/// A Virgin command of the requested type is reused. A Virgin command of another type is
		/// unwired and then destroyed (or disposed when unsited). A non-Virgin command is left
		/// untouched and replaced by a new one. Example: a link holding a Virgin CalviNix, asked
		/// for CalviNixMenu, loses that command and gets a new menu, which also receives one
		/// default child link.
		/// </summary>
		private static CalviNix OnLinkNewCommand(IDesignerHost Host, CalviNixLink Link, Type type, string name, string text, Image image)
		{
			CalviNix retCom = null;

			if(Link.Command.Virgin )
			{
				if(Link.Command.GetType() != type)
				{
					// Previous Command may be a CalviNix - "Drag and Drop" or a "Sub-Class of CalviNix.
					//get the previous command
					CalviNix prevCommand = Link.Command;
					// now unfortunately wire the link to the command.
					TypeDescriptor.GetProperties(Link)["Command"].SetValue(Link, null);
					// and remove the command from the designer
					if(prevCommand.Site != null)
						Host.DestroyComponent(prevCommand);
					else
						prevCommand.Dispose();
				}
				else
					retCom = Link.Command;
			}

			if(retCom == null)
			{
                // A null or blank name lets the host choose the component name; otherwise the
                // given name is requested.
                if (ControlHelper.IsNullOrBlank(name))
                {
                    // Create an implicit component instance
                    retCom = Host.CreateComponent(type) as CalviNix;
                }
                else
                {
                    // Create an explicit component instance
                    retCom = Host.CreateComponent(type, name) as CalviNix;
                }
			}

			// Text priority: caller text if non-empty, else empty for a CalviNixControl that
			// already hosts a Control, else the command's DefaultText.
			string txt = retCom.DefaultText; // command name
			if(text != null && text.Length > 0)
				txt = text; // user-defined text
			else if(retCom is CalviNixControl && ((CalviNixControl)retCom).Control != null)
				txt = string.Empty;

			// Just make sure that the read only isn't set.  This can happen if the
			//   Command had the Text Property set to null.  It will be remove in that
			//   case and shouldn't be written out.
			if(TypeDescriptor.GetProperties(retCom)["Text"].IsReadOnly == false)
				TypeDescriptor.GetProperties(retCom)["Text"].SetValue(retCom, txt);

			if(image != null)
				TypeDescriptor.GetProperties(retCom)["Image"].SetValue(retCom, image);

			// A new or reused bar-host command that has no links gets exactly one default link
			// through AddDefaultCommandLink.
			if(retCom is ICommandBarHost && ((ICommandBarHost)retCom).CommandLinks.Count == 0)
			{
                AddDefaultCommandLink(retCom as ICommandBarHost);
			}

			// Wire the Link to the newly created command
			TypeDescriptor.GetProperties(Link)["Command"].SetValue(Link, retCom);

			// Marks the command as Virgin. DestroyCommandLink then destroys it along with its
			// link, and a later call here may replace it when the type differs.
			retCom.Virgin = true;

			return retCom;
		}

		/// <summary>
		/// Deletes curLink in one transaction, then makes a neighbouring link current and selected.
		/// The neighbour is the link returned by GetPreviousCommandLink, or the one before it when
		/// that is a service link, or none when the call returns curLink itself.
		/// </summary>
		public static void DeleteCommandLinkInTransaction(ICommandBarHost Bar, CalviNixLink curLink, string tranName)
		{
			if(curLink == null || Bar.Site == null)
				return;

			// Throws unless the value returned by Bar.OC() is a ComponentDesigner; the same check
			// is repeated in DestroyCommandLink.
			if((Bar.OC() is ComponentDesigner) == false)
				throw new CalviNixException(Strings.DsgnNoBarDesigner);
			
			IDesignerHost host = Bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host == null)
				throw new CalviNixException(Strings.DsgnNoIDesignerHost);

			IComponentChangeService ccs = Bar.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if(ccs == null)
				throw new CalviNixException(Strings.DsgnNoIComponentChangeService);

			// Commit happens before the refresh and reselection, so only the destruction belongs
			// to the undo unit.
			using(DesignerTransaction t = host.CreateTransaction(tranName))
			{
				Bar.OC().Select();

                CalviNixLink destroyedLink = Bar.PC().GetPreviousCommandLink(curLink);
                if (destroyedLink == curLink)
                {
                    destroyedLink = null;
                }
                else if (destroyedLink.IsServiceLink)
                {
                    destroyedLink = Bar.PC().GetPreviousCommandLink(destroyedLink);
                }

				DestroyCommandLink(Bar, curLink);
				t.Commit();

				Bar.Refresh();
                Bar.ND().CurrentLink = destroyedLink;

				if(destroyedLink != null)
				{
					// A parent neighbour gets Activate2; a sited command is then selected,
					// otherwise the link is selected.
					if(destroyedLink.Command.IsParent)
					{
                        Bar.ND().Activate2(destroyedLink, CommandBarBase.ActivationSource.Primary);
					}

					if(destroyedLink.Command.Site != null)
						SelectComponent(destroyedLink.Command);
					else
						SelectComponent(destroyedLink);
				}
			}
		}

		/// <summary>
		/// The command is destroyed together with the link only when it is Virgin or unsited. Any
		/// other command survives, so it can still serve other links. Sited items go through the
		/// host, and unsited ones are disposed.
		/// </summary>
		public static void DestroyCommandLink(ICommandBarHost Bar, CalviNixLink Link)
		{
			if(Bar.Site == null)
				return;

			if((Bar.OC() is ComponentDesigner) == false)
				throw new CalviNixException(Strings.DsgnNoBarDesigner);
			
			IDesignerHost host = Bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host == null)
                throw new CalviNixException(Strings.DsgnNoIDesignerHost);

			IComponentChangeService ccs = Bar.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if(ccs == null)
				throw new CalviNixException(Strings.DsgnNoIComponentChangeService);

			Bar.OC().Select();
			if(Link.Command.Virgin || Link.Command.Site == null)
			{
				// destroy any subitems
				if(Link.Command.IsParent)
				{
					CalviNixMenu menu = Link.Command as CalviNixMenu;
					// Children are visited from the last index down, so the loop stays valid if
					// each destroy removes its link from the menu's collection.
					for(int i=menu.CommandLinks.Count - 1; i >= 0; i--)
						DestroyCommandLink((ICommandBarHost)menu, menu.CommandLinks[i]);

					// Calls Select on this bar's OC() again after the recursion has called it on
					// the child menu.
					Bar.OC().Select();
				}

				CalviNix com = Link.Command;
				// wire link to null for command, then destroy command
				TypeDescriptor.GetProperties(Link)["Command"].SetValue(Link, null);
				if(com.Site != null)
					host.DestroyComponent(com);
				else
					com.Dispose();
			}

			if(Link.Site != null)
				host.DestroyComponent(Link);
			else
				Link.Dispose();
		}

		/// <summary>
		/// Sets each link's SortOrder to its position through property descriptors, so each change
		/// goes through the designer's notification path. Example: [A, N, B, C] becomes 0, 1, 2, 3.
		/// A null or empty collection is left alone.
		/// </summary>
		public static void RenumberSortOrder(CalviNixLinks coll)
		{
			if(coll != null && coll.Count > 0)
			{
				// reset sortordering
				for(int i=0; i < coll.Count; i++)
					TypeDescriptor.GetProperties(coll[i])["SortOrder"].SetValue(coll[i], i);
			}
		}

		// Set the Collection's Owner Component.  Needed for automatic form serialization
		//   (when inheriting another calvinix component use, need to specify which holder
		//    component is the owner)
		public static CalviNixHolder GetOrCreateCommandHolder(object obj, bool createNew)
		{
			// The order of choice is: the command's own Owner, then the first CalviNixHolder met
			// in the site's container, then a newly created holder when createNew is true. A
			// non-Component object, or one that is unsited, yields null.
			if(obj is CalviNix && ((CalviNix)obj).Owner != null)
				return ((CalviNix)obj).Owner;

			if(obj is Component && ((Component)obj).Site != null)
			{
				// search through other designer components
				//   look for CommandHolders to be the owner of the component collection
				IContainer cont = ((Component)obj).Site.Container;
				if(cont != null)
				{
					foreach(object tmp in cont.Components)
					{
						if(tmp is CalviNixHolder)
							return tmp as CalviNixHolder;
					}
				}

				// create a commandholder
				if(createNew == true)
				{
					IDesignerHost host = ((Component)obj).Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
					if(host == null)
						return null;
					// we have to create a new component to hold the CalviNixCollection.
					//   This is so automatic serialization can take place, named the component holder to be
					//   will serialize the CalviNixCollection that needs components wired up (command,commandlinks)
					CalviNixHolder holder = host.CreateComponent(typeof(CalviNixHolder)) as CalviNixHolder;
					// The new holder goes through CalviNixHolderDesigner.SetOwner before it is
					// returned.
					CalviNixHolderDesigner.SetOwner(holder);
					return holder;
				}
				else
					return null;
			}
			return null;
		}

		/// <summary>
		/// Adds the command to its holder only if it is not already there, so repeated calls do not
		/// create duplicates. If OnComponentChanging throws, the command is still added but no
		/// changed notification is raised.
		/// </summary>
		public static void AddCommandToHolder(CalviNix com, IComponentChangeService ccs)
		{
			CalviNixHolder tmpHolder = GetOrCreateCommandHolder(com, true);
			if(tmpHolder.Commands.Contains(com) == false)
			{
				bool commitChange = false;
				// new command, add it to the collection
				if(ccs != null)
				{
					try
					{
						ccs.OnComponentChanging(tmpHolder, null);
						commitChange = true;
					}
					catch{}
				}

				tmpHolder.Commands.Add(com);
				if(ccs != null && commitChange)
					ccs.OnComponentChanged(tmpHolder, null, null, null);
			}
		}

		/// <summary>
		/// Components without a CommandHolder property are ignored. The property is written only
		/// when it differs from the holder found or created, which avoids redundant change
		/// notifications.
		/// </summary>
		public static void SyncCommandHolder(IComponent com, IComponentChangeService ccs)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(com)["CommandHolder"];
			if(pd == null)
				return;

			CalviNixHolder holder = GetOrCreateCommandHolder(com, true);
			if(pd.GetValue(com) != holder)
				pd.SetValue(com, holder);
		}

		/// <summary>
		/// First walks from the bar up through ParentBar() and returns the first designer with
		/// CanShowContextMenu. Failing that, it scans every component in the bar's container for a
		/// bar host whose designer can show one.
		/// </summary>
		private static IBarDesigner FindContextMenuDesigner(ICommandBarHost bar)
		{
			if(bar == null)
				return null;

			for(ICommandBarHost cur = bar; cur != null; cur = cur.ParentBar())
			{
				IBarDesigner designer = cur.OC();
				if(designer != null && designer.CanShowContextMenu)
					return designer;
			}

			if(bar.Site == null)
				return null;
			IContainer cont = bar.Site.Container;
			if(cont == null)
				return null;

			foreach(object comp in cont.Components)
			{
				if(comp is ICommandBarHost && ((ICommandBarHost)comp).OC().CanShowContextMenu)
					return ((ICommandBarHost)comp).OC();
			}
			return null;
		}

		/// <summary>
		/// Prefers a bar designer's own context menu. Otherwise it calls the nonpublic
		/// OnContextMenu(int, int) of the designer of the first Control found in the container. Any
		/// missing piece makes the call do nothing.
		/// </summary>
		public static void ShowBarContextMenu(ICommandBarHost bar, Point pt)
		{
			if(bar == null)
				return;

			IBarDesigner designer = FindContextMenuDesigner(bar);
			if(designer != null)
			{
				// Application.DoEvents processes pending window messages before the menu opens.
				Application.DoEvents();
				designer.ShowContextMenu(pt.X, pt.Y);
				return;
			}

			if(bar.Site != null)
			{
				IContainer cont = bar.Site.Container;
				if(cont == null || cont.Components == null)
					return;

				// fall back to the context menu of the first control's designer
				Control ctl = null;
				foreach(object comp in cont.Components)
				{
					if(comp is Control)
					{
						ctl = comp as Control;
						break;
					}
				}
				if(ctl == null)
					return;

				IDesigner ctlDesigner = GetComponentDesigner(ctl);
				if(ctlDesigner == null)
					return;

				// Looks up an instance, nonpublic method taking exactly two ints on the designer's
				// runtime type; when it is not found, no menu is shown.
				MethodInfo mi = ctlDesigner.GetType().GetMethod("OnContextMenu",
					BindingFlags.Instance | BindingFlags.NonPublic, null,
					new Type[] { typeof(int), typeof(int) }, null);
				if(mi == null)
					return;

				Application.DoEvents();
				mi.Invoke(ctlDesigner, new object[] { pt.X, pt.Y });
			}
		}

		/// <summary>
		/// The out bar is always assigned. A selected link gives itself and its Bar. A selected
		/// command gives the first of its linked links that is the CurrentLink of its bar. A
		/// selected bar gives a null link with bar set. An empty or multiple selection gives null
		/// with bar null.
		/// </summary>
		public static CalviNixLink GetSelectedCommandLink(ISite componentSite, out ICommandBarHost bar)
		{
			bar = null;
			if(componentSite == null)
				return null;

			IContainer cont = componentSite.Container;
			ISelectionService selSvc = componentSite.GetService(typeof(ISelectionService)) as ISelectionService;

			if(cont == null || selSvc == null || selSvc.SelectionCount != 1)
				return null;

			if(selSvc.PrimarySelection is CalviNixLink)
			{
				bar = ((CalviNixLink)selSvc.PrimarySelection).Bar;
				return selSvc.PrimarySelection as CalviNixLink;
			}
			else if(selSvc.PrimarySelection is CalviNix)
			{
				foreach(CalviNixLink link in ((CalviNix) selSvc.PrimarySelection).LinkedCommandLinks)
				{
					if(link.Bar != null && link.Bar.ND().CurrentLink == link)
					{
						bar = link.Bar;
						return link;
					}
				}
			}
            else if(selSvc.PrimarySelection is ICommandBarHost)
            {
				bar = selSvc.PrimarySelection as ICommandBarHost;
				return null;
            }
			return null;
		}

		/// <summary>
		/// An unsited link under the cursor is treated like empty space, and a click there selects
		/// the bar. On a left single click: the first click on a link selects it; a second single
		/// click on the already selected link selects its command. If that does not change the
		/// selection, for example because the command is unsited, the edit dialog opens. A double
		/// click runs EditCommandLinkDefault. A right click selects the link unless the link or its
		/// command is already primary.
		/// </summary>
		public static void HandleBarMouseDown(ICommandBarHost bar, MouseEventArgs e)
		{
            if(bar.Site == null)
                return;

            ISelectionService selSvc = bar.Site.GetService(typeof(ISelectionService)) as ISelectionService;
            if (selSvc == null)
                return;
            object selectedComponent = selSvc.PrimarySelection;
			
			CalviNixLink curLink = bar.ND().LinkAt(e.X, e.Y);
			if(curLink != null && curLink.Site == null)
				curLink = null; // don't allow null sited links to enter the picture

			bar.ND().CurrentLink = curLink;

			if(curLink == null)
			{
				SelectComponent(bar);
				return;
			}
			
			bool forceRefresh = false;
			if(e.Button == MouseButtons.Left)
			{
				if(e.Clicks == 1)
				{
					bool currentSelCom = false;
					// currentSelCom is true only when the link was already primary and its command
					// could then be selected.
					if(curLink == selectedComponent)
					{
						currentSelCom = SelectComponent(curLink.Command);
					}

					if(currentSelCom == false)
						SelectComponent(curLink);

					if(curLink == selectedComponent && currentSelCom == false)
						ShowPropEditDialog(curLink);
					else
						bar.ND().HandleLinkClick(curLink, e.X, e.Y);

                    forceRefresh = true;
				}
				else if(e.Clicks == 2)
				{
                    EditCommandLinkDefault(curLink);
				}
			}
			else if(e.Button == MouseButtons.Right)
			{
				if (curLink != selectedComponent && curLink.Command != selectedComponent)
					SelectComponent(curLink);

				forceRefresh = true;
			}

			// allow parentlinks to be expanded in design time w/ single-click
			if(forceRefresh == true && curLink.Command.IsParent
				&& !ComponentRegistry.Current.Contains(curLink.Command))
			{
				bar.ND().OpenSubmenu(curLink.Command as CalviNixMenu, curLink, CommandBarBase.ActivationSource.Primary);
			}

            // If the component being selected is being hosted.  Fire the
            // IDesignerHost activate method.  This is needed since hosted controls
            // do some filtering.

            if (curLink.Site != null)
            {
                IDesignerHost dhost = curLink.Site.GetService(
                    typeof(IDesignerHost)) as IDesignerHost;

                if (dhost != null)
                {
                    dhost.Activate();
                }
            }
		}

        /// <summary>
        /// Inserts a new link before the target link, using the verb text as the undo name; targets
        /// that are not links do nothing.
        /// </summary>
        internal static void OnInsertVerbClick(object sender, EventArgs e)
        {
            CommandVerb menuItem = sender as CommandVerb;
            CalviNixLink curLink = menuItem.Target as CalviNixLink;
            if (curLink != null)
            {
                InsertCommandLink(
                    curLink.Bar,
                    curLink,
                    true,
                    null,
                    null,
                    null,
                    menuItem.Text,
                    null);
            }
        }

        /// <summary>
        /// Passes a null curLink, so IndexOf gives -1 and the new link is appended at the end of
        /// the target bar or of the target link's bar.
        /// </summary>
        internal static void OnAppendVerbClick(object sender, EventArgs e)
        {
            CommandVerb menuItem = sender as CommandVerb;
            ICommandBarHost bar = null;
            if (menuItem.Target is ICommandBarHost)
                bar = menuItem.Target as ICommandBarHost;
            else if (menuItem.Target is CalviNixLink)
                bar = ((CalviNixLink)menuItem.Target).Bar;

            if (bar != null)
            {
                CalviNixLink link = null;
                InsertCommandLink(
                    bar,
                    link,
                    true,
                    null,
                    null,
                    null,
                    menuItem.Text,
                    null);
            }
        }

        /// <summary>
        /// Opens the edit dialog for the target link; a non-link target gives null, and the dialog
        /// method then returns false.
        /// </summary>
        internal static void OnEditVerbClick(object sender, EventArgs e)
        {
            ShowPropEditDialog((sender as CommandVerb).Target as CalviNixLink);
        }

        internal static void ShowNewCommandDialogFor(CalviNixLink curLink)
        {
            ShowPropEditDialog(curLink);
        }

        /// <summary>
        /// Uses the target link's command as the child bar. A command that is not an
        /// ICommandBarHost gives null, and AddChildCommandLink returns at once.
        /// </summary>
        internal static void OnAddChildVerbClick(object sender, EventArgs e)
        {
            CommandVerb menuItem = sender as CommandVerb;
            CalviNixLink curLink = menuItem.Target as CalviNixLink;
            if (curLink == null)
                return;

            AddChildCommandLink(curLink.Command as ICommandBarHost, curLink, menuItem.Text);
        }

        /// <summary>
        /// Appends a new link to the child bar, opens the parent link's submenu unless the registry
        /// holds its command, and shows the edit dialog. The transaction is committed only on OK;
        /// otherwise disposing the uncommitted DesignerTransaction cancels it and undoes the link.
        /// </summary>
        internal static void AddChildCommandLink(ICommandBarHost bar, CalviNixLink parentLink, string tranName)
        {
            if (bar == null || bar.Site == null)
                return;

            IDesignerHost host = bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host == null)
                return;

            using (DesignerTransaction t = host.CreateTransaction(tranName))
            {
                CalviNixLink newLink = DoDesignerActionGetNewCommand(host, bar, null, true, null, null, null, null);
                bool commit = newLink != null;
                if (commit)
                {
                    if (!ComponentRegistry.Current.Contains(parentLink.Command))
                        parentLink.Bar.ND().Activate2(parentLink, CommandBarBase.ActivationSource.Primary);

                    commit = ShowPropEditDialog(newLink);
                }

                if (commit)
                    t.Commit();
            }
        }

        /// <summary>
        /// Returns true exactly when the dialog closed with OK, even if applying the result then
        /// failed and was reported. A new command type goes through InsertCommandLink with
        /// addNewComLink false, so the same link is reused and its Virgin command may be replaced.
        /// An existing command is renamed, retexted and wired to the link as needed.
        /// </summary>
        private static bool ShowPropEditDialog(CalviNixLink link)
        {
            if (link == null || link.Bar == null || link.Site == null)
                return false;

            IDesignerHost host = link.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host == null)
                return false;

            // The link is not a CalviNix, so the holder comes from the container search or is
            // created.
            NewCommandTypeDlg dlg = new NewCommandTypeDlg(link, GetOrCreateCommandHolder(link, true));

            // place the dialog below the link, inside the working area of the screen
            Point pt = new Point(link.Bounds.X, link.Bounds.Bottom);
            // Converts the link's bottom-left corner to screen coordinates through the bar
            // control, the host control or the root control, in that order. Without any of these
            // the point stays in bar coordinates.
            if (link.Bar.BarControl() != null)
                pt = link.Bar.BarControl().PointToScreen(pt);
            else if (link.Bar.HostControl() != null)
                pt = link.Bar.HostControl().PointToScreen(pt);
            else if (host.RootComponent is Control)
                pt = ((Control)host.RootComponent).PointToScreen(pt);

            Screen screen = Screen.FromPoint(pt);
            // Keeps the dialog inside the working area. Example: with pt.X 1800, width 300 and
            // right edge 1920, X becomes 1620; the Y check works the same way.
            if (pt.X + dlg.Width > screen.WorkingArea.Right)
                pt.X = screen.WorkingArea.Right - dlg.Width;
            if (pt.Y + dlg.Height > screen.WorkingArea.Bottom)
                pt.Y = screen.WorkingArea.Bottom - dlg.Height;
            dlg.Location = pt;

            // Stays Cancel unless a dialog actually returns something else.
            DialogResult result = DialogResult.Cancel;
            IUIService uiService = host.GetService(typeof(IUIService)) as IUIService;
            if (uiService != null)
                result = uiService.ShowDialog(dlg);
            else
                result = dlg.ShowDialog(host.RootComponent as Form);

            if (result == DialogResult.OK)
            {
                try
                {
                    if (dlg.RetCreateNewCommand)
                    {
                        InsertCommandLink(link.Bar, link, false, dlg.RetCommandType, dlg.RetCommandName, dlg.RetCommandText,
                            string.Format(Strings.DsgnInsertCmdFmt, dlg.RetCommandTypeName), dlg.RetCommandImage);
                    }
                    else if (dlg.RetExistingCommand != null)
                    {
                        CalviNix existing = dlg.RetExistingCommand;
                        // A failed rename is reported, but the text and command assignments below
                        // still run.
                        if (existing.Site != null && existing.Site.Name != dlg.RetCommandName)
                        {
                            try
                            {
                                existing.Site.Name = dlg.RetCommandName;
                            }
                            catch
                            {
                                MessageBox.Show(host.RootComponent as Form, Strings.DsgnCantChangeName, Strings.DsgnErrorBoxCaption,
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }

                        if (existing.Text != dlg.RetCommandText)
                            TypeDescriptor.GetProperties(existing)["Text"].SetValue(existing, dlg.RetCommandText);

                        if (link.Command != existing)
                            TypeDescriptor.GetProperties(link)["Command"].SetValue(link, existing);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(host.RootComponent as Form, ex.Message, Strings.DsgnErrorBoxCaption,
                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }

            dlg.Dispose();
            return result == DialogResult.OK;
        }

        /// <summary>
        /// Selects the target link so its own properties show; other targets do nothing.
        /// </summary>
        internal static void OnLinkPropsVerbClick(object sender, EventArgs e)
        {
            CalviNixLink curLink = (sender as CommandVerb).Target as CalviNixLink;
            if (curLink != null)
                SelectComponent(curLink);
        }

        /// <summary>
        /// Selects the link's command only when that command is sited.
        /// </summary>
        internal static void OnCmdPropsVerbClick(object sender, EventArgs e)
        {
            CalviNixLink curLink = (sender as CommandVerb).Target as CalviNixLink;
            if (curLink != null && curLink.Command.Site != null)
                SelectComponent(curLink.Command);
        }

		/// <summary>
		/// Serves both the menu-properties and toolbar-properties verbs: it closes submenus, clears
		/// the current link and calls Select on the bar's OC().
		/// </summary>
		private static void OnLinkPopupProps(object sender, EventArgs e)
		{
            CommandVerb menuItem = sender as CommandVerb;
			CalviNixLink curLink = menuItem.Target as CalviNixLink;

			ICommandBarHost bar = null;
			if(curLink != null)
				bar = curLink.Bar;
			else
				bar = menuItem.Target as ICommandBarHost;

			if(bar != null && bar.OC() != null)
			{
				bar.ND().CloseSubmenus();
				bar.ND().CurrentLink = null;
				bar.OC().Select();
			}
		}

        internal static void OnEditMenuVerbClick(object sender, EventArgs e)
        {
            ShowContextMenuDesign((sender as CommandVerb).Target as C1ContextMenu);
        }

		/// <summary>
		/// Shows the menu at Point.Empty on the root Form or UserControl; any other root type shows
		/// nothing.
		/// </summary>
		internal static void ShowContextMenuDesign(C1ContextMenu ctxMenu)
		{
			if(ctxMenu == null || ctxMenu.Site == null)
				return;

			IDesignerHost host = ctxMenu.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(host == null)
				return;

			Form ctlForm = host.RootComponent as Form;

			if(ctlForm == null)
			{
				UserControl ctlUser = host.RootComponent as UserControl;
				if(ctlUser != null)
				{
					ctxMenu.ShowContextMenu(ctlUser, Point.Empty);
				}
			}
			else
			{
				ctxMenu.ShowContextMenu(ctlForm, Point.Empty);
			}
		}

		/// <summary>
		/// Builds nine verbs in a fixed order, and the enable and visible rules below refer to them
		/// by index. If the selected link's command is a bar host whose current link is unsited,
		/// that sub-link becomes the target. With neither a link nor a bar, only context-menu verbs
		/// are returned.
		/// </summary>
		public static DesignerVerbCollection GetDesignerVerbs(IComponent component)
		{
			DesignerVerbCollection coll = new DesignerVerbCollection();

			if(component.Site == null)
				return null;

			ISelectionService selSvc = component.Site.GetService(
				typeof(ISelectionService)) as ISelectionService;
			if(selSvc == null)
				return null;

			ICommandBarHost bar;
			CalviNixLink link = GetSelectedCommandLink(
				component.Site, out bar);

			if(link != null && link.Command is ICommandBarHost)
			{
				CalviNixLink subLink = ((ICommandBarHost)link.Command).ND().CurrentLink;
				if(subLink != null && subLink.Site == null)
				{
					link = subLink;
					bar = link.Command as ICommandBarHost;
				}
			}

			// The verbs target the link when there is one, otherwise the selected bar.
			object o = link != null ? (object)link : bar;

			if(o == null)
			{
				//look for context menus
				return GetContextMenuVerbs(selSvc);
			}

			coll.Add(new CommandVerb(o, Strings.DsgnVerbEdit, 
								 new EventHandler(OnEditVerbClick)));
			coll.Add(new CommandVerb(o, Strings.DsgnVerbInsert,
								 new EventHandler(OnInsertVerbClick)));
			coll.Add(new CommandVerb(o, Strings.DsgnVerbAppend, 
								 new EventHandler(OnAppendVerbClick)));
			coll.Add(new CommandVerb(o, Strings.DsgnVerbAddChild,
								 new EventHandler(OnAddChildVerbClick)));
			coll.Add(new CommandVerb(o, Strings.DsgnVerbLinkProps,
								 new EventHandler(OnLinkPropsVerbClick)));
			coll.Add(new CommandVerb(o, Strings.DsgnVerbCmdProps,
								 new EventHandler(OnCmdPropsVerbClick)));
			coll.Add(new CommandVerb(o, Strings.DsgnVerbMenuProps,
								 new EventHandler(OnLinkPopupProps)));
			coll.Add(new CommandVerb(o, Strings.DsgnVerbTbarProps,
								 new EventHandler(OnLinkPopupProps)));
			coll.Add(new CommandAboutVerb(component));

			// Edit and Insert need a sited link, Append is always on, Add Child needs a menu
			// command, Link Properties needs any link, and Command Properties needs a sited
			// command.
			coll[0].Enabled = link != null && link.Site != null;
			coll[1].Enabled = link != null && link.Site != null;
			coll[2].Enabled = true;
			coll[3].Enabled = link != null && link.Command is CalviNixMenu;
			coll[4].Enabled = link != null;
			coll[5].Enabled = link != null && link.Command.Site != null;

			// With a link on a C1ToolBar, toolbar properties is shown; with a link on any other
			// bar, menu properties is shown. When no link is targeted, both are hidden.
			coll[7].Visible = link != null && bar is C1ToolBar;
			coll[6].Visible = link != null && coll[7].Visible == false;

			return coll;
		}

		/// <summary>
		/// Cut and Copy are enabled and visible only when no command link is the target; Paste is
		/// always disabled and hidden here.
		/// </summary>
		public static void UpdateClipboardCommands(ISite site)
		{
			// Get current selection of Menu or Command Object
			ICommandBarHost bar;
			CalviNixLink link = GetSelectedCommandLink(
				site, out bar);
			if(link != null && link.Command is ICommandBarHost)
			{
				CalviNixLink subLink = ((ICommandBarHost)link.Command).ND().CurrentLink;
				if(subLink != null && subLink.Site == null)
				{
					link = subLink;
					bar = link.Command as ICommandBarHost;
				}
			}

			IMenuCommandService menu = 
				site.GetService(
				typeof(IMenuCommandService)) as IMenuCommandService;
			if(menu != null)
			{
				MenuCommand cmd = menu.FindCommand(StandardCommands.Cut);
				if(cmd != null)
					cmd.Enabled = cmd.Visible = link == null;
				cmd = menu.FindCommand(StandardCommands.Copy);
				if(cmd != null)
					cmd.Enabled = cmd.Visible = link == null;
				cmd = menu.FindCommand(StandardCommands.Paste);
				if(cmd != null)
					cmd.Enabled = cmd.Visible = false;
			}
		}

		/// <summary>
		/// Offers Add and Edit Menu only for a single selected C1ContextMenu; Edit Menu is enabled
		/// only when the menu already has links.
		/// </summary>
		private static DesignerVerbCollection GetContextMenuVerbs(ISelectionService selSvc)
		{
			if(selSvc == null)
				return null;

			if(selSvc.SelectionCount != 1)
				return null;

			DesignerVerbCollection coll = new DesignerVerbCollection();
			C1ContextMenu ctxMenu = selSvc.PrimarySelection as C1ContextMenu;
			if(ctxMenu == null)
				return null;

			coll = new DesignerVerbCollection();
			coll.AddRange(
				new CommandVerb[] {
									  new CommandVerb(ctxMenu, 
										 Strings.DsgnVerbAdd,
										 new EventHandler(OnAppendVerbClick)),
									  new CommandVerb(ctxMenu, 
										 Strings.DsgnVerbEditMenu,
										 new EventHandler(OnEditMenuVerbClick))
								  });

			coll[0].Enabled = true;
			coll[1].Enabled = ctxMenu.CommandLinks.Count > 0;

			return coll;
		}

		/// <summary>
		/// Turns Cut, Copy and Paste back on, undoing what UpdateClipboardCommands hides.
		/// </summary>
		public static void EnableClipboardCommands(IMenuCommandService menu)
		{
            if (menu != null)
            {
                MenuCommand cmd = menu.FindCommand(StandardCommands.Cut);
                if (cmd != null)
                    cmd.Enabled = cmd.Visible = true;
                cmd = menu.FindCommand(StandardCommands.Copy);
                if (cmd != null)
                    cmd.Enabled = cmd.Visible = true;
                cmd = menu.FindCommand(StandardCommands.Paste);
                if (cmd != null)
                    cmd.Enabled = cmd.Visible = true;
            }
		}

		#region Editors
		/// <summary>
		/// When no descriptor is given, the component's default property is used only if its type
		/// is an ICollection; otherwise _descriptor stays null.
		/// </summary>
		internal BarDesignHelper(ComponentDesigner designer, PropertyDescriptor descriptor)
		{ 
			_designer = designer; 
			_descriptor = descriptor;
        
			if (descriptor == null) 
			{ 
				descriptor = TypeDescriptor.GetDefaultProperty(_designer.Component);
				if (descriptor != null && typeof(ICollection).IsAssignableFrom(descriptor.PropertyType)  )
				{ 
					_descriptor = descriptor; 
				} 
			} 
		} 

		/// <summary>
		/// Raises the changed notification for the designer's component and property, with no old
		/// or new value.
		/// </summary>
		void ITypeDescriptorContext.OnComponentChanged() 
		{ 
			ComponentChangeService.OnComponentChanged(_designer.Component, _descriptor, null, null); 
		} 

		/// <summary>
		/// Returns false only when the checkout was canceled, which an editor takes as a refusal.
		/// Any other exception propagates.
		/// </summary>
		bool ITypeDescriptorContext.OnComponentChanging() 
		{ 
			try 
			{ 
				ComponentChangeService.OnComponentChanging(_designer.Component, _descriptor); 
			} 
			catch (CheckoutException cex) 
			{ 
				if (cex != CheckoutException.Canceled) 
					throw; 

				return false; 
			} 
			return true;
		} 
        
		/// <summary>
		/// Answers for itself as the context and the editor service; every other request goes to
		/// the component's site, and an unsited component gives null.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType) 
		{ 
			if (serviceType == typeof(ITypeDescriptorContext) ||
				serviceType == typeof(IWindowsFormsEditorService))
			{
				return this; 
			} 

			if (_designer.Component.Site != null) 
				return _designer.Component.Site.GetService(serviceType);  

			return null; 
		} 

		/// <summary>
		/// Fetched lazily through GetService; while the component is unsited it stays null and is
		/// requested again on the next read.
		/// </summary>
		private IComponentChangeService ComponentChangeService 
		{ 
			get 
			{ 
				if (_ccs == null) 
				{ 
					_ccs = (IComponentChangeService)((IServiceProvider)this).GetService(typeof(IComponentChangeService)); 
				} 
				return _ccs; 
			} 
		} 

		IContainer ITypeDescriptorContext.Container 
		{ 
			get 
			{ 
				if (_designer.Component.Site != null) 
					return _designer.Component.Site.Container;  

				return null; 
			} 
		} 

		object ITypeDescriptorContext.Instance 
		{ 
			get { return _designer.Component; } 
		} 

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor 
		{ 
			get { return _descriptor; } 
		} 

		/// <summary>
		/// Drop-down requests are ignored, so editors that rely on a drop-down get no UI from this
		/// service.
		/// </summary>
		void IWindowsFormsEditorService.CloseDropDown() 
		{ 
		} 

		void IWindowsFormsEditorService.DropDownControl(Control control) 
		{ 
		} 

		/// <summary>
		/// Prefers the designer's IUIService; otherwise the component is passed as the owner
		/// window, which is null when it is not an IWin32Window.
		/// </summary>
		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog) 
		{ 
			IUIService uiService = (IUIService)((IServiceProvider)this).GetService(typeof(IUIService)); 

			if (uiService != null) 
			{ 
				return uiService.ShowDialog(dialog); 
			} 
			return dialog.ShowDialog(_designer.Component as IWin32Window); 
		} 

		/// <summary>
		/// The descriptor is looked up on value, while the context's Instance is the designer's
		/// component. The comparison is by reference, so an editor that returns the same instance
		/// skips SetValue.
		/// </summary>
		public static object EditPropertyValue(ComponentDesigner designer, object value, string property) 
		{ 
			PropertyDescriptor pd = TypeDescriptor.GetProperties(value)[property];
			BarDesignHelper svc = new BarDesignHelper(designer, pd);

			UITypeEditor editor = pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
			object oldValue = pd.GetValue(value);
			object newValue = editor.EditValue(svc, svc, oldValue);

			if (newValue != oldValue) 
				pd.SetValue(value, newValue);
			return newValue;
		} 
		#endregion

		#region Verbs
		/// <summary>
		/// Carries the object the verb acts on; each handler reads Target and casts it to the type
		/// it expects.
		/// </summary>
		private class CommandVerb : DesignerVerb
		{
			public object Target;

			public CommandVerb(object component, string text, EventHandler onClick)
				: base(text, onClick)
			{
				Target = component;
			}
		}
		#endregion
	}
}
