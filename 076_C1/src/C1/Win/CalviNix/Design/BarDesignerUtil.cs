/*
 * Static design-time helpers for the command bars. They look up designer services through a
 * component's site: IDesignerHost, ISelectionService, IComponentChangeService and
 * IMenuCommandService. With these they work out what is selected, and they create, retype, select
 * and destroy links and the commands those links point to. Most edits run inside a
 * DesignerTransaction, with OnComponentChanging/OnComponentChanged raised around collection
 * changes so the host records them. A mouse-down on a bar goes through HandleMouseDown, which
 * hit-tests a link and then selects it, opens the command-type dialog in
 * ReBuiltInstanceForCommandLink, or edits its command. Designer verbs live in two static
 * collections shared by every caller and are retargeted at the current selection on each request.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using C1.Win;
using C1.Win.CalviNix;
using App.Util;

namespace C1.Win.CalviNix.Design
{
	internal class BarDesignerUtil
	{
		/// <summary>
		/// Returns null when the component is unsited or its site offers no IDesignerHost;
		/// otherwise returns whatever designer the host holds for it.
		/// </summary>
		public static IDesigner GetComponentDesigner(IComponent comp)
		{
			if (comp == null || comp.Site == null)
				return null;

			IDesignerHost iDesignerHost = comp.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(iDesignerHost == null)
				return null;

			return iDesignerHost.GetDesigner(comp);
		}

		/// <summary>
		/// Same lookup as GetComponentDesigner, but the result is also null when the designer found
		/// does not implement IBarDesigner.
		/// </summary>
		public static IBarDesigner GetBarDesigner(IBarHost comp)
		{
			if (comp == null || comp.Site == null)
				return null;

			IDesignerHost iDesignerHost = comp.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(iDesignerHost == null)
				return null;

			return iDesignerHost.GetDesigner(comp as IComponent) as IBarDesigner;
		}

		/// <summary>
		/// Narrows GetBarDesigner to RootBarDesigner; a designer of any other type gives null.
		/// </summary>
		public static RootBarDesigner GetRootBarDesigner(IBarHost comp)
		{
			return GetBarDesigner(comp) as RootBarDesigner;
		}

		/// <summary>
		/// True only when exactly one component is selected and it is one of these: the bar itself,
		/// one of its links, a link's command, or anything found recursively inside a command that
		/// is itself a bar host. A multi-selection gives false even if it contains the bar. The
		/// recursion ends on commands that are not IBarHost, because the cast yields null and the
		/// first guard returns false.
		/// </summary>
		public static bool IsAnyLinkSelected(IBarHost comp)
		{
			if (comp == null || comp.Site == null)
				return false;

			ISelectionService iSelectionService = comp.Site.GetService(typeof(ISelectionService)) as ISelectionService;
			if (iSelectionService == null)
				return false;

			if(iSelectionService.SelectionCount != 1)
				return false;

			if (comp == iSelectionService.PrimarySelection)
				return true;

			foreach(CalviNixLink cmdLink in comp.CommandLinks)	
			{
				if (cmdLink == iSelectionService.PrimarySelection)
					return true;
				else if (cmdLink.Command == iSelectionService.PrimarySelection)
					return true;
				else if (IsAnyLinkSelected(cmdLink.Command as IBarHost))
					return true;
			}
			return false;
		}

		/// <summary>
		/// True only when the control is the sole selection; a multi-selection that contains it
		/// gives false.
		/// </summary>
		public static bool IsSingleSelected(System.Windows.Forms.Control component)
		{
			if (component == null || component.Site == null)
				return false;

			ISelectionService iSelectionService = component.Site.GetService(typeof(ISelectionService)) as ISelectionService;
			if (iSelectionService == null)
				return false;

			if(iSelectionService.SelectionCount != 1)
				return false;

			return (component == iSelectionService.PrimarySelection);
		}

		/// <summary>
		/// Like IsSingleSelected, but a direct child control as the sole selection also counts;
		/// grandchildren are not searched.
		/// </summary>
		public static bool IsChildSelected(System.Windows.Forms.Control comp)
		{
			if (comp == null || comp.Site == null)
				return false;

			ISelectionService iSelectionService = comp.Site.GetService(typeof(ISelectionService)) as ISelectionService;
			if (iSelectionService == null)
				return false;

			if(iSelectionService.SelectionCount != 1)
				return false;

			if (comp == iSelectionService.PrimarySelection)
				return true;

			foreach(System.Windows.Forms.Control childComp in comp.Controls)
			{
				if(childComp == iSelectionService.PrimarySelection)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Replaces the whole designer selection with this one component. Returns false and leaves
		/// the selection as it was when the object is null, is not an IComponent, is unsited, or
		/// has no selection service. Callers use that false result to choose a fallback component
		/// to select.
		/// </summary>
		public static bool SelectComponent(object comp)
		{
			if (comp == null || !(comp is IComponent) || (comp as IComponent).Site == null)
				return false;

			ISelectionService iSelectionService = ((comp as IComponent).Site as System.IServiceProvider).GetService(typeof(ISelectionService)) as ISelectionService;
			if (iSelectionService == null)
				return false;

			iSelectionService.SetSelectedComponents(new Object[] {comp}, SelectionTypes.Replace);
			return true;
		}

		/// <summary>
		/// Expects a non-null, sited bar, because its site is used directly to reach the selection
		/// service. The item is passed through without any type check.
		/// </summary>
		public static void SelectItem(IBarHost cmdBar, Object comp)
		{
			ISelectionService iSelectionService = ((IServiceProvider)cmdBar.Site).GetService(typeof(ISelectionService)) as ISelectionService;
			if (iSelectionService != null)
				iSelectionService.SetSelectedComponents(new Object[] {comp}, SelectionTypes.Replace);
		}

		/// <summary>
		/// Lists the children the designer host tracks: the links of a bar host, or the commands of
		/// a holder, skipping any entry without a site. Links are tested first and always give an
		/// empty list, as does any other kind of object.
		/// </summary>
		public static ArrayList GetSitedChildren(object parent)
		{
			ArrayList AllComps = new ArrayList();

			if (parent is CalviNixLink)
				return AllComps;

			if (parent is IBarHost)
			{
				IBarHost barParent = parent as IBarHost;
				foreach(CalviNixLink link in barParent.CommandLinks)
				{
					if (link.Site != null)
						AllComps.Add(link);
				}
			}
			else if (parent is CalviNixHolder)
			{
				CalviNixHolder holderParent = parent as CalviNixHolder;
				foreach(CalviNix cmd in holderParent.Commands)
				{
					if (cmd.Site != null)
						AllComps.Add(cmd);
				}
			}	
			return AllComps;
		}

		/// <summary>
		/// Destroys every sited child of a bar or holder through the host, so each removal is
		/// recorded. The children are listed first and then walked from the last index down, which
		/// keeps indexes not yet visited valid if a destroy also removes entries from the parent's
		/// collection. For bar hosts, the removals are bracketed by BeginUpdate/EndUpdate on the
		/// link collection.
		/// </summary>
		public static void DestroyChildren(IDesignerHost host, object barComponent)
		{
			if (host == null)
				return;

			if (barComponent is IBarHost == true)
				(barComponent as IBarHost).CommandLinks.BeginUpdate();

			ArrayList AllComps = GetSitedChildren(barComponent);
			for(int i = (AllComps.Count - 1); i >= 0; i--)
				host.DestroyComponent((IComponent)AllComps[i]);

			if (barComponent is IBarHost == true)
				(barComponent as IBarHost).CommandLinks.EndUpdate();
		}

		/// <summary>
		/// Double-click action for a link. In one transaction it gives an unsited command a new
		/// sited command of the base CalviNix type, closes the open bars, selects the command and
		/// runs its designer's default action. An unsited owner bar returns quietly, while a
		/// missing host throws a CalviNixException.
		/// </summary>
		public static void EditLinkCommand(CalviNixLink link)
		{

			if (link == null || link.OwnerBar == null || link.OwnerBar.Site == null)
				return;
			IDesignerHost host = (link.OwnerBar.Site as IServiceProvider).GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host == null)
				throw new CalviNixException(UiStrings.DesignerHostServiceError);
			// If anything throws before Commit, disposing the transaction cancels it and rolls
			// back the components created here.
			using (DesignerTransaction dt = host.CreateTransaction(UiStrings.MakeCommandHandlerText))
			{
				if (link.Command.Site == null)
				{
					// With newLink false, AddNewCmd keeps this link and only gives it a command of
					// the requested type.
					AddNewCmd(host, link.OwnerBar, link, false, typeof(Win.CalviNix.CalviNix), null, null, null);
				}

				CommandBarController.CloseAllBars(false);
				if (SelectComponent(link.Command) == true)
				{
					GetComponentDesigner(link.Command).DoDefaultAction();
				}
				dt.Commit();
			}
		}

		/// <summary>
		/// Appends one link carrying the default text to a bar. It opens no transaction of its own;
		/// AddNewCmd calls it from inside a caller's transaction to seed a new menu. It returns
		/// quietly when the bar is unsited or a service is missing.
		/// </summary>
		public static void AddNewLink(IBarHost parentBar)
		{
			if (parentBar.Site == null)
				return;

			IDesignerHost host = (parentBar.Site as IServiceProvider).GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host == null)
				return;

			IComponentChangeService iComponentChangeService = (parentBar.Site as IServiceProvider).GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (iComponentChangeService == null)
				return;

			CalviNixLink link = host.CreateComponent(typeof(CalviNixLink)) as CalviNixLink; 
			// Setting Text through the property descriptor, rather than the property itself, lets
			// the change service see the change so it is recorded and serialized.
			TypeDescriptor.GetProperties(link)["Text"].SetValue(link, CalviNixLink.DefaultText);

			//Change parent
			try
			{
				// The Changing/Changed pair with a null member reports that the bar as a whole
				// changed. SortOrder takes the index returned by Add: appending to a bar with 3
				// links gives SortOrder 3. A failure is only shown in a message box.
				iComponentChangeService.OnComponentChanging(parentBar,null);
				int newIndex = parentBar.CommandLinks.Add(link);
				TypeDescriptor.GetProperties(link)["SortOrder"].SetValue(link, newIndex);
				iComponentChangeService.OnComponentChanged(parentBar,null,null, null);
			} 
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		/// <summary>
		/// Main entry for adding or retyping a link. With newLink true, a new link goes before
		/// `link`, or at the end when `link` is not found, and the command-type dialog then opens
		/// for it. With newLink false, `link` is reused and gets a command of cmdType. Returns the
		/// affected link, or null when the bar is unsited or the changing notification throws.
		/// transactionName must be non-null.
		/// </summary>
		public static CalviNixLink InsertLink(IBarHost parentBar, CalviNixLink link, bool newLink, Type cmdType, string name, string text, string transactionName, Image image)
		{
			if (parentBar.Site == null)
				return null;

			IDesignerHost host = (parentBar.Site as IServiceProvider).GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host == null)
				throw new CalviNixException(UiStrings.DesignerHostServiceError);
			
			// Mnemonic ampersands are stripped from the transaction name, so a text such as
			// "&Insert" becomes "Insert".
			transactionName = transactionName.Replace("&", string.Empty);

			CalviNixLink ret = null;
			PropertyDescriptor pdLinks = TypeDescriptor.GetProperties(parentBar)["CommandLinks"];
			try
			{
				// The changing notice for CommandLinks is raised before the transaction opens. If
				// it throws, the error is shown and nothing is created.
				parentBar.BarDesigner.ComponentChangeService.OnComponentChanging(parentBar, pdLinks);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
				return null;
			}
			// Decides both whether the transaction commits and whether the matching
			// OnComponentChanged is raised afterwards. For a new link it is true only when a link
			// was built and the command-type dialog returned OK; otherwise the transaction is
			// cancelled, undoing the new components.
			bool pdLinksChanged = false;

			using (DesignerTransaction dt = host.CreateTransaction(transactionName))
			{
				ret = AddNewCmd(host, parentBar, link, newLink, cmdType, name, text, image);
				pdLinksChanged = ret != null;
				if(pdLinksChanged)
				{
					if (newLink)
					{
						pdLinksChanged = ReBuiltInstanceForCommandLink(ret);
					}
				}
				// Exceptions from Commit or Cancel are ignored, so the ComponentChanged notice
				// below still depends only on pdLinksChanged.
				try
				{
					if (pdLinksChanged)
						dt.Commit();
					else
						dt.Cancel();
				}
				catch
				{
				}
			}
			if (pdLinksChanged)
			{
				parentBar.BarDesigner.ComponentChangeService.OnComponentChanged(parentBar, pdLinks, null, null);
			}
			return ret;
		}

		/// <summary>
		/// Shared worker for InsertLink, EditLinkCommand and RenameLinkTransaction, each of which
		/// calls it inside an open DesignerTransaction. It selects the parent designer, then either
		/// builds a new link (inserted before `link` or appended) or reuses `link`. When cmdType is
		/// set, the command is built on the passed-in `link`. After one refresh, it marks the link
		/// as the bar's selected link and picks the component to select.
		/// </summary>
		private static CalviNixLink AddNewCmd(IDesignerHost host, IBarHost parentBar, CalviNixLink link, bool newLink, Type cmdType, string name, string text, Image image)
		{
			//Activate Parent Designer
			parentBar.BarDesigner.Select();
			// Refresh is held off while links and commands are created, so the bar is redrawn once
			// at the end.
			parentBar.BarDesigner.SuppressRefresh = true;
            
			//Create new link
			CalviNixLink newLinkCreated = null;
			int index;
			if (newLink)
			{
				index = parentBar.CommandLinks.IndexOf(link);
				newLinkCreated = host.CreateComponent(typeof(CalviNixLink)) as CalviNixLink;
				TypeDescriptor.GetProperties(newLinkCreated)["Text"].SetValue(newLinkCreated, CalviNixLink.DefaultText);

				// Inserting shifts later links right, so every SortOrder is rewritten. For
				// example, inserting before index 1 of [A,B,C] gives [A,new,B,C] with orders
				// 0,1,2,3.
				if (index >= 0)
				{
					parentBar.CommandLinks.Insert(index, newLinkCreated);
					UpdateSortOrders(parentBar.CommandLinks);
				}
				else
				{
					index = parentBar.CommandLinks.Add(newLinkCreated);
					// When appending, only the new link needs an order, and it is written only
					// while the host reports an open transaction.
					if (host.InTransaction)
						TypeDescriptor.GetProperties(newLinkCreated)["SortOrder"].SetValue(newLinkCreated, index);
				}
			}
			else
			{
				newLinkCreated = link;
			}
				
			//Create new cmd
			CalviNix newCmd = null;
			if (cmdType != null)
				newCmd = AddNewCmd(host, link, cmdType, name, text, image);
				
			parentBar.BarDesigner.SuppressRefresh = false;
			parentBar.Refresh();

			//Set Selected Link
			parentBar.BarAddIn.SelectedLink = newLinkCreated;
			
			//Set Component in Designer
			bool compSelected = false;
			// A parent command is treated as a CalviNixMenu: its drop-down is opened and its first
			// link becomes the selection. If the menu has no links or that selection fails, the
			// newly built command is selected, or the link itself when no command was built.
			if (newLinkCreated.Command.IsParent)
			{
				parentBar.BarAddIn.InvokeLink(newLinkCreated, CommandBarController.DropMode.None);
				CalviNixMenu parent = newLinkCreated.Command as CalviNixMenu;
				if (parent.CommandLinks.Count > 0)
				{
					(parent as IBarHost).BarAddIn.SelectFirstLink();
					compSelected = SelectComponent(parent.CommandLinks[0]);
				}
			}

			if (!compSelected)
			{
				if (newCmd != null)
					SelectComponent(newCmd);
				else
					SelectComponent(newLinkCreated);
			}

			// Refresh
			parentBar.BarDesigner.LinkCollectionChanged();
			return newLinkCreated;
		}

		/// <summary>
		/// Gives `link` a command of cmdType. A customized existing command of exactly that type is
		/// reused. A customized command of another type is detached from the link first and then
		/// destroyed through the host, or disposed when unsited, so the link never points at a
		/// destroyed command. A command that is not customized is left alone and the link is simply
		/// repointed at a new one.
		/// </summary>
		private static CalviNix AddNewCmd(IDesignerHost host, CalviNixLink link, Type cmdType, string name, string text, Image image)
		{
			CalviNix newCmd = null;
			CalviNix existCmd;
			if (link.Command.IsCustomized == true)
			{
				// If existing command of correct type then set it, else replace command with new command of correct type
				if (link.Command.GetType() == cmdType)
				{
					newCmd = link.Command;
				}
				else
				{
					existCmd = link.Command;
					TypeDescriptor.GetProperties(link)["Command"].SetValue(link, null);
					if (existCmd.Site != null)
						host.DestroyComponent(existCmd);
					else
						existCmd.Dispose();
				}
			}

			if (newCmd == null)
			{
				// A blank name lets the host choose the component name; otherwise the requested
				// name is passed to CreateComponent.
				if (ControlUtils.IsNullOrBlank(name))
					newCmd = host.CreateComponent(cmdType) as CalviNix;
				else
					newCmd = host.CreateComponent(cmdType, name) as CalviNix;
			}

			// Set text
			string defText = newCmd.DefaultText;
			if (text != null && text.Length > 0)
				defText = text;
			else if (newCmd is CalviNixControl && (newCmd as CalviNixControl).Control != null)
				defText = string.Empty;
			if (TypeDescriptor.GetProperties(newCmd)["Text"].IsReadOnly == false)
				TypeDescriptor.GetProperties(newCmd)["Text"].SetValue(newCmd, defText);

			// Set image
			if (image != null)
				TypeDescriptor.GetProperties(newCmd)["Image"].SetValue(newCmd, image);

			// A new bar-host command with no links gets one default link through AddNewLink. This
			// lets AddNewCmd open it and select its first link.
			if (newCmd is IBarHost)
			{
				if ((newCmd as IBarHost).CommandLinks.Count == 0)
					AddNewLink(newCmd as IBarHost);
			}

			// Link new command
			TypeDescriptor.GetProperties(link)["Command"].SetValue(link, newCmd);
			// IsCustomized marks commands built or adopted here; DestroyLink and this method test
			// it before destroying a command along with its link.
			newCmd.IsCustomized = true;
			return newCmd;
		}

		/// <summary>
		/// Removes a link inside a transaction and moves the selection to a neighbour. The
		/// neighbour is taken from VisibleLinks before the link is destroyed; if GetRightOrLeft
		/// returns the link itself, no neighbour is kept and nothing is selected. After commit, the
		/// neighbour's drop-down is opened if its command is a parent. Then its command is selected
		/// when sited, otherwise the neighbour link.
		/// </summary>
		public static void RemoveLink(IBarHost parentBar, CalviNixLink link, string transactionName)
		{
			if (link == null || parentBar.Site == null)
				return;

			ComponentDesigner oBarDesigner = parentBar.BarDesigner as ComponentDesigner;
			if (oBarDesigner == null)
				throw new CalviNixException(UiStrings.CommandBarDesignerError);

			IDesignerHost host = (parentBar.Site as IServiceProvider).GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host == null)
				throw new CalviNixException(UiStrings.DesignerHostServiceError);

			IComponentChangeService iComponentChangeService = (parentBar.Site as IServiceProvider).GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (iComponentChangeService == null)
				throw new CalviNixException(UiStrings.ComponentChangeServiceError);

			using (DesignerTransaction dt = host.CreateTransaction(transactionName))
			{
				parentBar.BarDesigner.Select();
				CalviNixLink newLink = parentBar.VisibleLinks.GetRightOrLeft(link);
				if (newLink == link)
					newLink = null;
				DestroyLink(parentBar, link);

				dt.Commit();
				parentBar.Refresh();

				//Set Selected Link
				parentBar.BarAddIn.SelectedLink = newLink;

				if (newLink != null)
				{
					if (newLink.Command.IsParent)
					{
						parentBar.BarAddIn.InvokeLink(newLink, CommandBarController.DropMode.None);
					}
					if (newLink.Command.Site != null)
					{
						SelectComponent(newLink.Command);
					}
					else
					{
						SelectComponent(newLink);
					}
				}
			}
		}

		/// <summary>
		/// Destroys a link, and also its command when that command is customized or unsited; a
		/// sited command that is not customized survives and only the link goes. The method returns
		/// when the bar is unsited and throws CalviNixException when the designer or a service is
		/// missing.
		/// </summary>
		public static void DestroyLink(IBarHost parentBar, CalviNixLink link)
		{
			if (parentBar.Site == null)
				return;

			ComponentDesigner oBarDesigner = parentBar.BarDesigner as ComponentDesigner;
			if (oBarDesigner == null)
				throw new CalviNixException(UiStrings.CommandBarDesignerError);

			IDesignerHost host = (parentBar.Site as IServiceProvider).GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host == null)
				throw new CalviNixException(UiStrings.DesignerHostServiceError);

			IComponentChangeService iComponentChangeService = (parentBar.Site as IServiceProvider).GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (iComponentChangeService == null)
				throw new CalviNixException(UiStrings.ComponentChangeServiceError);

			parentBar.BarDesigner.Select();

			if (link.Command.IsCustomized == true || link.Command.Site == null)
			{
				// A parent menu's links are destroyed first, recursively and from last to first.
				// Each recursive call selects the submenu's designer, so the parent designer is
				// selected again afterwards.
				if(link.Command.IsParent == true)
				{
					CalviNixMenu subMenu = link.Command as CalviNixMenu;
					for(int i = subMenu.CommandLinks.Count-1; i>= 0; i--)
						DestroyLink(subMenu, subMenu.CommandLinks[i]);
					parentBar.BarDesigner.Select();
				}
				// Unlink command
				CalviNix cmd = link.Command;
				// The link is cleared before its command is destroyed, so it never refers to a
				// destroyed component.
				TypeDescriptor.GetProperties(link)["Command"].SetValue(link, null);

				if (cmd.Site != null)
					host.DestroyComponent(cmd);
				else
					cmd.Dispose();
			}
			
			if (link.Site != null)
				host.DestroyComponent(link);
			else
				link.Dispose();
		}

		/// <summary>
		/// Sets each link's SortOrder to its position through property descriptors, so every change
		/// is recorded. A null or empty collection does nothing.
		/// </summary>
		public static void UpdateSortOrders(CalviNixLinks links)
		{
			if (links == null || links.Count <= 0)
				return;
			
			for (int i = 0; i < links.Count; ++i)
			{
				TypeDescriptor.GetProperties(links[i])["SortOrder"].SetValue(links[i], i); 
			}
		}

		public static CalviNixHolder GetOwnerHolder(object comp, bool create)
		{
			if (comp is CalviNix && (comp as CalviNix).Owner != null)
				return (comp as CalviNix).Owner;

			if (comp is System.ComponentModel.Component && (comp as System.ComponentModel.Component).Site != null)
			{
				IContainer container = (comp as Component).Site.Container;
				if (container != null)
				{
					foreach (object comp1 in container.Components)
					{
						if (comp1 is CalviNixHolder)
							return comp1 as CalviNixHolder;
					}	
				}	
				
				if (create)
				{
					IDesignerHost host = (comp as Component).Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
					if (host == null)
						return null;
					 
					CalviNixHolder newComp = host.CreateComponent(typeof(CalviNixHolder)) as CalviNixHolder;
#pragma warning disable 618
					CalviNixHolderDesigner.SetOwner(newComp);
#pragma warning restore 618
					return newComp;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds the command to its holder's Commands once, creating the holder when none exists;
		/// this expects a command that is sited or has an Owner, so that a holder is found.
		/// ComponentChanged is raised only if ComponentChanging succeeded. A failing
		/// ComponentChanging is ignored and the add still happens.
		/// </summary>
		public static void AddCommandToHolder(Win.CalviNix.CalviNix comp, IComponentChangeService iComponentChangeService)
		{
			CalviNixHolder holder = GetOwnerHolder(comp, true);
			if (holder.Commands.Contains(comp)==false)
			{
				bool holdChanging = false;
				if (iComponentChangeService != null)
				{
					try
					{
						iComponentChangeService.OnComponentChanging(holder, null);
						holdChanging = true;
					}	
					catch
					{
					}
				}

				holder.Commands.Add(comp);

				if (iComponentChangeService != null)
				{
					if (holdChanging)
						iComponentChangeService.OnComponentChanged(holder, null, null, null);
				}
			}
		}

		/// <summary>
		/// Only components that expose a CommandHolder property are touched. The holder, created if
		/// needed, is written only when it differs, so no needless change is recorded.
		/// </summary>
		public static void EnsureCommandHolder(IComponent comp, IComponentChangeService iComponentChangeService)
		{
			PropertyDescriptor propHolder = TypeDescriptor.GetProperties(comp)["CommandHolder"];
			if (propHolder == null)
				return;

			CalviNixHolder holder = GetOwnerHolder(comp, true);
			if (propHolder.GetValue(comp) != holder)
				propHolder.SetValue(comp, holder);
		}

		#region Design time
		/// <summary>
		/// Walks up the ParentBar chain for the first designer that can show a context menu. If
		/// none can, it scans the container for any bar host whose designer can. Otherwise it
		/// returns null.
		/// </summary>
		private static IBarDesigner FindContextMenuDesigner(IBarHost bar)
		{
			if (bar == null)
				return null;

			for (IBarHost parentBar = bar; parentBar != null; parentBar = parentBar.ParentBar)
			{
				IBarDesigner barDesigner = parentBar.BarDesigner;
				if (barDesigner != null && barDesigner.CanShowContextMenu)
					return barDesigner;
			}

			if (bar.Site == null)
				return null;

			IContainer container = bar.Site.Container;
			if (container == null)
				return null;

			foreach (object comp in container.Components)
			{
				if (comp is IBarHost && (comp as IBarHost).BarDesigner.CanShowContextMenu)
					return (comp as IBarHost).BarDesigner;
			}
			return null;
		}

		/// <summary>
		/// Prefers the bar designer found by FindContextMenuDesigner. Otherwise it falls back to
		/// the first Control in the container's component order and calls that control designer's
		/// non-public OnContextMenu(int, int) through reflection. It does nothing if no such method
		/// exists. Application.DoEvents lets pending window messages be handled before the menu is
		/// shown.
		/// </summary>
		public static void ShowContextMenu(IBarHost bar, Point menuLocation)
		{
			if (bar == null)
				return;

			IBarDesigner barDesigner = FindContextMenuDesigner(bar);
			if (barDesigner != null)
			{
				Application.DoEvents();
				barDesigner.ShowContextMenu(menuLocation.X, menuLocation.Y);
				return;
			}

			if (bar.Site != null)
			{
				System.ComponentModel.IContainer container = bar.Site.Container;
				if (container == null || container.Components == null)
					return;
				System.Windows.Forms.Control parent = null;
				foreach(object c in container.Components)
				{
					if (c is System.Windows.Forms.Control == true)
					{
						parent = c as System.Windows.Forms.Control;
						break;
					}
				}
				if (parent == null)
					return;

				System.ComponentModel.Design.IDesigner parentDesigner = GetComponentDesigner(parent);
				if (parentDesigner == null)
					return;

				Type parentDesingerType = parentDesigner.GetType();
				MethodInfo methodInfo = parentDesingerType.GetMethod("OnContextMenu", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {typeof(int), typeof(int)}, null);
				if (methodInfo == null)
					return;
				
				Application.DoEvents();
				methodInfo.Invoke(parentDesigner, new object[] {menuLocation.X, menuLocation.Y});
			}
		}

		// Finds selected link, return parent bar as ref argument
		public static CalviNixLink GetSelectedLink(ISite site, out IBarHost barParent)
		{
			// Handles a single selection in three ways. A selected link returns itself, with its
			// OwnerBar as barParent. A selected command returns the first link in its LinkStack
			// that its owner bar currently marks as selected. A selected bar returns null, with
			// the bar as barParent. A multi-selection or any other object gives null for both.
			barParent = null;
			if (site == null)
				return null;

			IContainer container = site.Container;
			ISelectionService selectionService = (site as System.IServiceProvider).GetService(typeof(ISelectionService)) as ISelectionService;
			if (container == null || selectionService == null || selectionService.SelectionCount != 1)
				return null;
			
			if (selectionService.PrimarySelection is CalviNixLink)
			{
				barParent = (selectionService.PrimarySelection as CalviNixLink).OwnerBar;
				return selectionService.PrimarySelection as CalviNixLink;
			}
			else if (selectionService.PrimarySelection is CalviNix)
			{
				foreach(CalviNixLink link in (selectionService.PrimarySelection as CalviNix).LinkStack)
				{
					if (link.OwnerBar != null && link.OwnerBar.BarAddIn.SelectedLink == link)
					{
						barParent = link.OwnerBar;
						return link;
					}
				}
			}
			else if (selectionService.PrimarySelection is IBarHost)
			{
				barParent = selectionService.PrimarySelection as IBarHost;
				return null;
			}
			return null;
		}

		public static void HandleMouseDown(IBarHost bar, System.Windows.Forms.MouseEventArgs e)
		{
			if (bar.Site == null)
				return;

			ISelectionService iSelectionService = (bar.Site as IServiceProvider).GetService(typeof(ISelectionService)) as ISelectionService;
			if (iSelectionService == null)
				return;
			Object primarySelection = iSelectionService.PrimarySelection;

			// Unsited links count as empty space, so a click on one selects the bar itself.
			CalviNixLink clink = bar.BarAddIn.HitTestLink(e.X, e.Y);
			if (clink != null && clink.Site == null)
				clink = null;
			bar.BarAddIn.SelectedLink = clink;

			if (clink == null)
			{
				SelectComponent(bar);
				return;
			}

			bool cmdViewed = false;
			if (e.Button == MouseButtons.Left)
			{
				// Single left clicks cycle the selection: an unselected link is selected first,
				// and a click on the selected link moves the selection to its command. If the
				// command cannot be selected because it is unsited, the command-type dialog opens
				// instead. Otherwise the click is also passed to OnCustomClick. A double click
				// edits the command through EditLinkCommand.
				if (e.Clicks == 1)
				{
					bool linkSel = false;
					if (clink == primarySelection)
						linkSel = SelectComponent(clink.Command);
					if (linkSel == false)
						SelectComponent(clink);

					if (clink == primarySelection && linkSel == false)
						ReBuiltInstanceForCommandLink(clink);
					else
						bar.BarAddIn.OnCustomClick(clink, e.X, e.Y);
					cmdViewed = true;
				}
				else if(e.Clicks == 2)
				{
					EditLinkCommand(clink);
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				// A right click keeps the current selection when it is already the link or its
				// command, so the context menu targets it.
				if (clink != primarySelection && clink.Command != primarySelection)
					SelectComponent(clink);
				cmdViewed = true;
			}

			// After a single left click or a right click, a parent command's submenu is opened
			// unless it is already on the popup stack.
			if(cmdViewed == true && clink.Command.IsParent == true && PopupStack.Instance.Contains2(clink.Command) == false)
					bar.BarAddIn.OpenSubMenu(clink.Command as CalviNixMenu, clink, CommandBarController.DropMode.None);

			if (clink.Site != null)
			{
				IDesignerHost iDesignerHost = (clink.Site as IServiceProvider).GetService(typeof(IDesignerHost)) as IDesignerHost;
				if (iDesignerHost != null)
				{
					iDesignerHost.Activate();
				}
			}
		}
		#endregion

		#region Events Handler

		/// <summary>
		/// Inserts a new link before the link the verb targets, using the verb text as the
		/// transaction name. sender must be a VerbHandler.
		/// </summary>
		internal static void InsertLinkVerb(object sender, System.EventArgs e)
		{
			VerbHandler agentObj = sender as VerbHandler;
			CalviNixLink link = agentObj.Component as CalviNixLink;
			if (link != null)
				InsertLink(link.OwnerBar, link, true, null, null, null, agentObj.Text, null);
		}

		/// <summary>
		/// Works from either a bar or a link's owner bar. It passes a null link, which is not in
		/// the collection, so the new link is appended at the end.
		/// </summary>
		internal static void InsertCommandVerb(object sender, System.EventArgs e)
		{
			VerbHandler agentObj = sender as VerbHandler;
			IBarHost parent = null;
			if (agentObj.Component is IBarHost)
				parent = agentObj.Component as IBarHost;
			else if (agentObj.Component is CalviNixLink)
				parent = (agentObj.Component as CalviNixLink).OwnerBar;

			if (parent != null)
			{
				CalviNixLink newVoidLink = null;
				InsertLink(parent, newVoidLink, true, null, null, null, agentObj.Text, null);
			}
		}

		/// <summary>
		/// Opens the command-type dialog for the targeted link; a non-link target gives null, and
		/// the dialog method then returns false.
		/// </summary>
		internal static void ShowCommandTypeVerb(object sender, System.EventArgs e)
		{
			VerbHandler agentObj = sender as VerbHandler;
			CalviNixLink link = agentObj.Component as CalviNixLink;
			ReBuiltInstanceForCommandLink(link);
		}

		internal static void ShowCommandTypeDialog(CalviNixLink link)
		{
			ReBuiltInstanceForCommandLink(link);
		}

		/// <summary>
		/// Reached through the add-child verb. The link's command serves as the parent bar, so a
		/// command that is not a bar host gives null and nothing happens.
		/// </summary>
		internal static void RenameCommandVerb(object sender, System.EventArgs e)
		{
			VerbHandler agentObj = sender as VerbHandler;
			CalviNixLink link = agentObj.Component as CalviNixLink;
			if (link == null)
				return;

			IBarHost parent = link.Command as IBarHost;
			RenameLinkTransaction(parent, link, agentObj.Text);
		}

		/// <summary>
		/// Appends a new child link to parentBar and opens cmdLink's drop-down unless it is already
		/// on the popup stack. It then shows the command-type dialog for the child. The transaction
		/// commits only when that succeeds; otherwise disposing it cancels the new child. cmdLink
		/// must be non-null.
		/// </summary>
		internal static void RenameLinkTransaction(IBarHost parentBar, CalviNixLink cmdLink, string transactionName)
		{
			if (parentBar == null || parentBar.Site == null)
				return;

			IDesignerHost host = (parentBar.Site as IServiceProvider).GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host == null)
				return;
			
			using (DesignerTransaction dt = host.CreateTransaction(transactionName))
			{
				CalviNixLink linkCmd = AddNewCmd(host, parentBar, null, true, null, null, null, null);
				bool success = (linkCmd != null);
				if (success)
				{
					if (PopupStack.Instance.Contains2(cmdLink.Command) == false)
						cmdLink.OwnerBar.BarAddIn.InvokeLink(cmdLink, CommandBarController.DropMode.None);
					success = ReBuiltInstanceForCommandLink(linkCmd);
				}
				if (success)
					dt.Commit();
			}
		}

		/// <summary>
		/// Shows NewCommandTypeDlg under the link and applies the choice. It returns true whenever
		/// the dialog returned OK, even if applying the choice then failed and an error box was
		/// shown. Returns false for a null, unowned or unsited link, or when there is no host.
		/// </summary>
		private static bool ReBuiltInstanceForCommandLink(CalviNixLink toBuildLink)
		{
			if (toBuildLink == null || toBuildLink.OwnerBar == null || toBuildLink.Site == null)
				return false;

			IDesignerHost host = (toBuildLink.Site as IServiceProvider).GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host == null)
				return false;

			NewCommandTypeDlg dlg = new NewCommandTypeDlg(toBuildLink, GetOwnerHolder(toBuildLink, true));
			// The point below the link is converted to screen coordinates through the menu form,
			// then the bar control, then a root control, in that order.
			Point dlgLocation = new Point(toBuildLink.Bounds.X, toBuildLink.Bounds.Bottom);

			//Convert to dlg Screen
			if (toBuildLink.OwnerBar.MenuForm != null)
				dlgLocation = toBuildLink.OwnerBar.MenuForm.PointToScreen(dlgLocation);
			else
				if (toBuildLink.OwnerBar.Control != null)
				dlgLocation = toBuildLink.OwnerBar.Control.PointToScreen(dlgLocation);
			else
				if (host.RootComponent is System.Windows.Forms.Control == true)
				dlgLocation = (host.RootComponent as System.Windows.Forms.Control).PointToScreen(dlgLocation);

			// The dialog is pulled back inside the screen's working area. For example, a right
			// edge of 1920, a width of 300 and X of 1800 give X = 1620.
			Screen currentScreen = Screen.FromPoint(dlgLocation);
			if ((dlgLocation.X + dlg.Width) > currentScreen.WorkingArea.Right)
				dlgLocation.X = currentScreen.WorkingArea.Right - dlg.Width;
			if ((dlgLocation.Y + dlg.Height) > currentScreen.WorkingArea.Bottom)
				dlgLocation.Y = currentScreen.WorkingArea.Bottom - dlg.Height;

			dlg.Location = dlgLocation;
			DialogResult rst = DialogResult.Cancel;

			// IUIService is used when the host offers it; otherwise the dialog is shown with the
			// root form as owner.
			IUIService dlgService = host.GetService(typeof(IUIService)) as IUIService;
			if (dlgService != null)
				rst = dlgService.ShowDialog(dlg); 
			else
				rst = dlg.ShowDialog(host.RootComponent as System.Windows.Forms.Form);

			if (rst == DialogResult.OK)
			{
				try
				{
					// A new command retypes this link through InsertLink with newLink false, in a
					// transaction of its own. An existing command is renamed, with an error box if
					// the rename throws, has its text updated, and is assigned to the link.
					if (dlg.RetCreateNewCommand == true)
						InsertLink(toBuildLink.OwnerBar, toBuildLink, false, dlg.RetCommandType, dlg.RetCommandName, dlg.RetCommandText, string.Format(UiStrings.InsertItemFormat, dlg.RetCommandTypeName), dlg.RetCommandImage);
					else if (dlg.RetExistingCommand != null)
					{
						//Set name for command
						CalviNix curCmd = dlg.RetExistingCommand;
						if (curCmd.Site != null && curCmd.Site.Name != dlg.RetCommandName)
						{
							//Check the name is existed or not
							try
							{
								curCmd.Site.Name = dlg.RetCommandName;
							}
							catch
							{
								System.Windows.Forms.MessageBox.Show(host.RootComponent as System.Windows.Forms.Form, UiStrings.ComponentRenameError, UiStrings.ErrorText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
							}
						}

						if (curCmd.Text != dlg.RetCommandText)
						{
							TypeDescriptor.GetProperties(curCmd)["Text"].SetValue(curCmd, dlg.RetCommandText);
						}

						//Set Command is existed, change the command to a new command
						if (toBuildLink.Command != curCmd)
						{
							TypeDescriptor.GetProperties(toBuildLink)["Command"].SetValue(toBuildLink, curCmd);
						}
					}
				}
				catch(Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(host.RootComponent as System.Windows.Forms.Form, ex.Message, UiStrings.ErrorText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
			}
			
			dlg.Dispose();
			return (rst == DialogResult.OK);
		}

		internal static void SelectLinkVerb(object sender, System.EventArgs e)
		{
			VerbHandler agentObj = sender as VerbHandler;
			CalviNixLink link = agentObj.Component as CalviNixLink;
			if (link != null)
				SelectComponent(link);
		}

		internal static void SelectCommandVerb(object sender, System.EventArgs e)
		{
			VerbHandler agentObj = sender as VerbHandler;
			CalviNixLink link = agentObj.Component as CalviNixLink;
			if (link != null && link.Command.Site != null)
				SelectComponent(link.Command);
		}

		/// <summary>
		/// Serves both the menu-properties and toolbar-properties verbs. It accepts a link, acting
		/// on its owner bar, or a bar: it closes the bar's open children, clears its selected link
		/// and selects its designer.
		/// </summary>
		private static void SelectBarVerb(object sender, System.EventArgs e)
		{
			VerbHandler agentObj = sender as VerbHandler;
			CalviNixLink link = agentObj.Component as CalviNixLink;
			IBarHost parentBar = null;
			if (link != null)
				parentBar = link.OwnerBar;
			else
				parentBar = agentObj.Component as IBarHost;

			if (parentBar != null && parentBar.BarDesigner != null)
			{
				parentBar.BarAddIn.CloseOwnChildren();
				parentBar.BarAddIn.SelectedLink = null;
				parentBar.BarDesigner.Select();
			}
		}

		/// <summary>
		/// A target that is not a C1ContextMenu becomes null, and ShowContextMenu then returns.
		/// </summary>
		internal static void ShowContextMenuVerb(object sender, System.EventArgs e)
		{
			VerbHandler agentObj = sender as VerbHandler;
			ShowContextMenu(agentObj.Component as C1ContextMenu);
		}

		private static void OnCommandDesignerAbout(object sender, System.EventArgs e)
		{
			VerbHandler obj = sender as VerbHandler;
			ProviderInfo.ShowAboutBox(obj.Component);
		}

		/// <summary>
		/// Shows the context menu at the top-left of the root Form, or else of a root UserControl;
		/// any other root shows nothing.
		/// </summary>
		private static void ShowContextMenu(C1ContextMenu contextMenu)
		{
			if (contextMenu == null || contextMenu.Site == null)
				return;

			IDesignerHost host = (contextMenu.Site as IServiceProvider).GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (host == null)
				return;
			
			Form rootForm = host.RootComponent as Form;
			if (rootForm == null)
			{
				UserControl rootUserControl = host.RootComponent as UserControl;
				if (rootUserControl != null)
					contextMenu.ShowContextMenu(rootUserControl, Point.Empty);
			}
			else
			{
				contextMenu.ShowContextMenu(rootForm, Point.Empty);
			}
		}

		#endregion

		/// <summary>
		/// Builds the verbs for the current selection, targeting the selected link, or else the
		/// bar. With neither, the context-menu verbs are returned, or null. Returns null for an
		/// unsited component or when there is no selection service.
		/// </summary>
		public static System.ComponentModel.Design.DesignerVerbCollection GetDesignerVerbs(System.ComponentModel.IComponent component)
		{
			if (component.Site == null)
				return null;

			ISelectionService iSelectionService = (component.Site as System.IServiceProvider).GetService(typeof(ISelectionService)) as ISelectionService;
			if (iSelectionService == null)
				return null;
			IBarHost parentBar;
			CalviNixLink cmdLink = GetSelectedLink(component.Site, out parentBar);

			//in some case the parentBar is invalid, so we need to re-fetch the parentBar based on the visible link
			CalviNixLink visibleLink;
			// When the selected link's command is a bar whose own selected link is unsited, that
			// inner link becomes cmdLink, and parentBar becomes the inner link's own command when
			// that command is a bar host (null otherwise).
			if (cmdLink != null && cmdLink.Command is IBarHost)
			{
				visibleLink = ((IBarHost)cmdLink.Command).BarAddIn.SelectedLink;
				if (visibleLink != null && visibleLink.Site == null)
				{
					cmdLink = visibleLink;
					parentBar = cmdLink.Command as IBarHost;
				}
			}

			Object selectedObject = cmdLink == null ? parentBar as System.Object : cmdLink as System.Object;
			if (selectedObject == null)
				return GetVerbsForContextMenu(iSelectionService);

			// Create
			if (cmdBarVerbs == null)
			{
				cmdBarVerbs = new System.ComponentModel.Design.DesignerVerbCollection();
				cmdBarVerbs.Add(new VerbHandler(selectedObject, UiStrings.EditText, new EventHandler(ShowCommandTypeVerb)));
				cmdBarVerbs.Add(new VerbHandler(selectedObject, UiStrings.InsertItemText, new EventHandler(InsertLinkVerb)));
				cmdBarVerbs.Add(new VerbHandler(selectedObject, UiStrings.AppendItemText, new EventHandler(InsertCommandVerb)));
				cmdBarVerbs.Add(new VerbHandler(selectedObject, UiStrings.AddChildItemText, new EventHandler(RenameCommandVerb)));
				cmdBarVerbs.Add(new VerbHandler(selectedObject, UiStrings.LinkPropertiesText, new EventHandler(SelectLinkVerb)));
				cmdBarVerbs.Add(new VerbHandler(selectedObject, UiStrings.CommandPropertiesText, new EventHandler(SelectCommandVerb)));
				cmdBarVerbs.Add(new VerbHandler(selectedObject, UiStrings.MenuPropertiesText, new EventHandler(SelectBarVerb)));
				cmdBarVerbs.Add(new VerbHandler(selectedObject, UiStrings.ToolBarPropertiesText, new EventHandler(SelectBarVerb)));
				cmdBarVerbs.Add(new VerbHandler(selectedObject, UiStrings.AboutText, new EventHandler(OnCommandDesignerAbout)));
			}
			else
			{
				foreach(VerbHandler verb in cmdBarVerbs)
					verb.Component = selectedObject;
			}

			// Set default attributes of each Verb in Verb collection
			cmdBarVerbs[0].Enabled = cmdLink != null && cmdLink.Site != null;
			cmdBarVerbs[1].Enabled = cmdLink != null && cmdLink.Site != null;
			cmdBarVerbs[2].Enabled = true;
			cmdBarVerbs[3].Enabled = cmdLink != null && cmdLink.Command is CalviNixMenu;
			cmdBarVerbs[4].Enabled = (cmdLink!=null);
			cmdBarVerbs[5].Enabled = cmdLink != null && cmdLink.Command.Site != null;
			cmdBarVerbs[7].Visible = cmdLink != null && parentBar is C1ToolBar;
			cmdBarVerbs[6].Visible = cmdLink != null && !cmdBarVerbs[7].Visible;

			// Standards
			IMenuCommandService menuCmdSvc = (component.Site as System.IServiceProvider).GetService(typeof(IMenuCommandService)) as IMenuCommandService;
			// Cut and Copy stay on only while no link is selected, and Paste is turned off. These
			// settings remain on the shared MenuCommands until EnableClipboardCommands turns them
			// back on.
			if (menuCmdSvc != null)
			{
				MenuCommand mCommand = menuCmdSvc.FindCommand(StandardCommands.Cut);
				if(mCommand != null)
				{
					mCommand.Enabled = mCommand.Visible = (cmdLink == null);
				}

				mCommand = menuCmdSvc.FindCommand(StandardCommands.Copy);
				if(mCommand != null)
				{
					mCommand.Enabled = mCommand.Visible = (cmdLink == null);
				}

				mCommand = menuCmdSvc.FindCommand(StandardCommands.Paste);
				if(mCommand != null)
				{
					mCommand.Enabled = mCommand.Visible = false;
				}
			}
			return cmdBarVerbs;
		}

		/// <summary>
		/// Offers verbs only for a single selected C1ContextMenu: add item runs InsertCommandVerb,
		/// and edit menu is enabled only when the menu has links.
		/// </summary>
		private static System.ComponentModel.Design.DesignerVerbCollection GetVerbsForContextMenu(System.ComponentModel.Design.ISelectionService iSelectionService)
		{
			if (iSelectionService == null)
				return null;
			if (iSelectionService.SelectionCount != 1)
				return null;

			C1ContextMenu selectedObject = iSelectionService.PrimarySelection as C1ContextMenu;
			if (selectedObject == null)
				return null;

			if(containerVerbs == null)
			{
				containerVerbs = new System.ComponentModel.Design.DesignerVerbCollection();
				containerVerbs.Add(new VerbHandler(selectedObject, UiStrings.AddItemText, new EventHandler(InsertCommandVerb)));
				containerVerbs.Add(new VerbHandler(selectedObject, UiStrings.EditMenuText, new EventHandler(ShowContextMenuVerb)));
			}
			else
			{
				foreach(VerbHandler verb in containerVerbs)
					verb.Component = selectedObject;
			}
			
			//Set default attributes of each Verb in Verb collection
			containerVerbs[0].Enabled = true;
			containerVerbs[1].Enabled = selectedObject.CommandLinks.Count > 0;
			return containerVerbs;
		}

		/// <summary>
		/// Makes Cut, Copy and Paste enabled and visible again, reversing GetDesignerVerbs; a null
		/// service is ignored.
		/// </summary>
		public static void EnableClipboardCommands(IMenuCommandService standards)
		{
			if (standards != null)
			{
				MenuCommand mCommand;

				mCommand = standards.FindCommand(StandardCommands.Cut);
				if(mCommand != null)
				{
					mCommand.Enabled = mCommand.Visible = true;
				}

				mCommand = standards.FindCommand(StandardCommands.Copy);
				if(mCommand != null)
				{
					mCommand.Enabled = mCommand.Visible = true;
				}

				mCommand = standards.FindCommand(StandardCommands.Paste);
				if(mCommand != null)
				{
					mCommand.Enabled = mCommand.Visible = true;
				}
			}
		}

		/// <summary>
		/// Static caches shared by every designer. Each request resets their targets, so a
		/// collection returned earlier now points at the latest selection.
		/// </summary>
		private static System.ComponentModel.Design.DesignerVerbCollection cmdBarVerbs = null;
		private static System.ComponentModel.Design.DesignerVerbCollection containerVerbs = null;

		#region VerbHandler

		/// <summary>
		/// This Designer Verb also contain a object ref to link or bar
		/// </summary>
		private class VerbHandler : System.ComponentModel.Design.DesignerVerb
		{
			/// <summary>
			/// The link, bar or context menu that the verb handlers cast and act on; it is
			/// rewritten whenever a cached collection is retargeted.
			/// </summary>
			public Object Component;
			public VerbHandler (object component, string text, EventHandler eh) : base(text, eh) 
			{
				this.Component = component;
			}
		}
		#endregion
	}
}
