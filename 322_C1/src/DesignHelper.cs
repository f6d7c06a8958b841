/*
 * Provides design-time editing for bars, menus and their command links inside a Windows Forms
 * designer. Static helpers reach the host, selection and change services through a component's
 * Site, and use them to select, insert, remove and destroy links and commands, wrapping edits in
 * designer transactions and change notifications. Mouse handling and designer verbs feed into
 * these helpers, and most edit paths end in SelectDefaultCommandLink, whose dialog decides whether
 * the surrounding transaction is committed. An instance of the class serves only as the context,
 * service provider and editor service that EditPropertyValue passes to a UITypeEditor. The static
 * constructor installs DesignerServices into CalviNix before any member of this class runs.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms.Design;
using C1.Win.CalviNix;

#region DesignHelper

/// <summary>
/// Static members are shared helpers called from the bar designers; an instance is created only by
/// EditPropertyValue and is tied to one designer and one property.
/// </summary>
internal class DesignHelper : IWindowsFormsEditorService, ITypeDescriptorContext, IServiceProvider
{
	static DesignHelper()
	{
		// Runs once, before the first use of this class, so CalviNix has its designer helper
		// before any design-time call.
		CalviNix.BarDesignerHelper = new DesignerServices();
	}

	#region CreateMenuPopup

	/// <summary>
	/// The design-mode popup is returned under its base MenuPopup type, so callers cannot tell it
	/// from a runtime popup.
	/// </summary>
	public static MenuPopup CreateMenuPopup(BarAddIn addIn, CalviNixLink link, Point location)
	{
		return new C1.Win.CalviNix.Design.MenuPopupDesign(addIn, link, location);
	}

	#endregion

	#region GetComponentDesigner

	/// <summary>
	/// Returns null when the component is unsited or its site offers no IDesignerHost, so callers
	/// must check the result before calling into the designer.
	/// </summary>
	public static IDesigner GetComponentDesigner(IComponent component)
	{
#pragma warning disable 612

		if (component == null || component.Site == null)
			return null;
		IDesignerHost host = component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;

		if (host == null)
			return null;
		return host.GetDesigner(component);

#pragma warning restore 612
	}

	/// <summary>
	/// Same lookup as GetComponentDesigner, but also returns null when the bar's designer does not
	/// implement IBarDesigner.
	/// </summary>
	public static C1.Win.CalviNix.Design.IBarDesigner GetBarDesigner(IBarInternal bar)
	{
#pragma warning disable 612

		if (bar == null || bar.Site == null)
			return null;
		IDesignerHost host = bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;

		if (host == null)
			return null;
		return host.GetDesigner(bar as IComponent) as C1.Win.CalviNix.Design.IBarDesigner;

#pragma warning restore 612
	}

	/// <summary>
	/// Null both when no designer is found and when the bar's designer is some other IBarDesigner.
	/// </summary>
	public static C1.Win.CalviNix.Design.RootBarDesigner GetRootBarDesigner(IBarInternal bar)
	{
		return GetBarDesigner(bar) as C1.Win.CalviNix.Design.RootBarDesigner;
	}

	/// <summary>
	/// Same host lookup as the bar variant, narrowed to the topic bar designer type.
	/// </summary>
	public static C1.Win.CalviNix.Design.C1TopicBarDesigner GetTopicBarDesigner(C1TopicBar topicBar)
	{
#pragma warning disable 612
   
		if (topicBar == null || topicBar.Site == null)
			return null;
		IDesignerHost host = topicBar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;

		if (host == null)
			return null;
		return host.GetDesigner(topicBar) as C1.Win.CalviNix.Design.C1TopicBarDesigner;

#pragma warning restore 612
	}

	#endregion

	#region IsBarSelected

	/// <summary>
	/// True only when exactly one object is selected and it is this bar, one of its links, a link's
	/// command, or anything found by recursing into links whose command is itself a bar. Example:
	/// selecting a link inside a submenu opened from this bar makes this call return true for the
	/// bar.
	/// </summary>
	public static bool IsBarSelected(IBarInternal bar)
	{
#pragma warning disable 612

		if (bar == null || bar.Site == null)
			return false;
		ISelectionService selectionService = bar.Site.GetService(typeof(ISelectionService)) as ISelectionService;

		if (selectionService == null)
			return false;
		if (selectionService.SelectionCount != 1)
			return false;
		if (bar == selectionService.PrimarySelection)
			return true;
		foreach (CalviNixLink link in bar.CommandLinks)
		{
			if (link == selectionService.PrimarySelection)
				return true;
			if (link.Command == selectionService.PrimarySelection)
				return true;
			// For a command that is not a bar the cast gives null and the recursive call returns
			// false at once.
			if (IsBarSelected(link.Command as IBarInternal))
				return true;
		}
		return false;

#pragma warning restore 612
	}

	/// <summary>
	/// Any multiple selection yields false, even when it includes this control.
	/// </summary>
	public static bool IsControlSelected(Control control)
	{
#pragma warning disable 612

		if (control == null || control.Site == null)
			return false;
		ISelectionService selectionService = control.Site.GetService(typeof(ISelectionService)) as ISelectionService;

		if (selectionService == null)
			return false;
		if (selectionService.SelectionCount != 1)
			return false;
		return control == selectionService.PrimarySelection;

#pragma warning restore 612
	}

	/// <summary>
	/// Searches only direct children; a selected grandchild does not count.
	/// </summary>
	public static bool IsControlOrChildSelected(Control control)
	{
#pragma warning disable 612

		if (control == null || control.Site == null)
			return false;
		ISelectionService selectionService = control.Site.GetService(typeof(ISelectionService)) as ISelectionService;

		if (selectionService == null)
			return false;
		if (selectionService.SelectionCount != 1)
			return false;
		if (control == selectionService.PrimarySelection)
			return true;
		foreach (Control child in control.Controls)
		{
			if (child == selectionService.PrimarySelection)
				return true;
		}
		return false;

#pragma warning restore 612
	}

	/// <summary>
	/// Returns true only when the selection actually changed; ActivateLink and HandleBarMouseDown
	/// use this to tell a new selection from one that was already in place.
	/// </summary>
	public static bool SelectComponent(object target)          
	{
#pragma warning disable 612

		IComponent component = target as IComponent;

		if (component == null || component.Site == null)
			return false;
		ISelectionService selectionService = component.Site.GetService(typeof(ISelectionService)) as ISelectionService;

		if (selectionService == null)
			return false;
		// Selecting what is already primary is reported as false and leaves the selection
		// untouched.
		if (target == selectionService.PrimarySelection)
			return false;
		selectionService.SetSelectedComponents(new object[] { target }, SelectionTypes.Replace);
		return true;

#pragma warning restore 612
	}

	#endregion

	#region SelectObject

	/// <summary>
	/// Unlike SelectComponent, this always replaces the selection and does not check the bar's Site
	/// for null before using it.
	/// </summary>
	public static void SelectObject(IBarInternal bar, object target)
	{
#pragma warning disable 612

		ISelectionService selectionService = bar.Site.GetService(typeof(ISelectionService)) as ISelectionService;

		if (selectionService != null)
			selectionService.SetSelectedComponents(new object[] { target }, SelectionTypes.Replace);

#pragma warning restore 612
	}

	#endregion

	#region GetLinkedChildren

	/// <summary>
	/// A link has no children; a bar yields its sited links and a holder its sited commands, so
	/// DestroyChildren passes only sited components to the host.
	/// </summary>
	public static ArrayList GetLinkedChildren(object component)
	{
		ArrayList children = new ArrayList();

		if (!(component is CalviNixLink))
		{
			if (component is IBarInternal)
			{
				foreach (CalviNixLink link in (component as IBarInternal).CommandLinks)
				{
					if (link.Site != null)
						children.Add(link);
				}
			}
			else if (component is CalviNixHolder)
			{
				foreach (CalviNix command in (component as CalviNixHolder).Commands)
				{
					if (command.Site != null)
						children.Add(command);
				}
			}
		}
		return children;
	}

	#endregion

	#region DestroyChildren

	/// <summary>
	/// A null host makes this a no-op. For bars, the link collection is bracketed with BeginUpdate
	/// and EndUpdate around the removals.
	/// </summary>
	public static void DestroyChildren(IDesignerHost host, object target)
	{
#pragma warning disable 612

		if (host == null)
			return;
		if (target is IBarInternal)
			((IBarInternal)target).CommandLinks.BeginUpdate();
		ArrayList children = GetLinkedChildren(target);

		// children is a separate list built beforehand, so destroying components does not change
		// it; the last child is destroyed first.
		for (int index = children.Count - 1; index >= 0; index--)
		{
			host.DestroyComponent((System.ComponentModel.Component)children[index]);
		}
		if (target is IBarInternal)
			((IBarInternal)target).CommandLinks.EndUpdate();

#pragma warning restore 612
	}

	#endregion

	#region ActivateLink

	/// <summary>
	/// Handles a double-click on a link. Inside one transaction an unsited command is replaced by a
	/// sited CalviNix command, open popups are closed, and the command's designer runs its default
	/// action.
	/// </summary>
	public static void ActivateLink(CalviNixLink link)
	{
#pragma warning disable 612

		if (link == null || link.Bar == null || link.Bar.Site == null)
			return;
		IDesignerHost host = link.Bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;

		// A sited bar without a host is treated as an error, unlike the helpers above that just
		// return.
		if (host == null)
			throw new CalviNixException(C1.Win.CalviNix.Localization.DesignStrings.DsgnNoIDesignerHost);
		using (DesignerTransaction transaction = host.CreateTransaction(C1.Win.CalviNix.Localization.DesignStrings.DsgnMakeCmdHandlerTrans))
		{
			if (link.Command.Site == null)
				InsertCommandLink(host, link.Bar, link, false,
					typeof(C1.Win.CalviNix.CalviNix), null, null, null);
			BarAddIn.PopDownAll(false);
			// The default action runs only when selecting the command changed the selection; if
			// the command was already primary, nothing runs.
			if (SelectComponent(link.Command))
				GetComponentDesigner(link.Command).DoDefaultAction();
			transaction.Commit();
		}

#pragma warning restore 612
	}

	#endregion

	#region AddCommandLink

	/// <summary>
	/// Appends one link with default text to a bar, between change notifications on the bar. Its
	/// SortOrder is the index Add returns, so a bar that had 3 links gives the new one SortOrder 3.
	/// Missing services make it return quietly; errors after creation are shown in a message box
	/// and are not rethrown. InsertCommand calls this so that a new bar-type command starts with
	/// one link.
	/// </summary>
	public static void AddCommandLink(IBarInternal bar)
	{
#pragma warning disable 612

		if (bar.Site == null)
			return;
		IDesignerHost host = bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;

		if (host == null)
			return;

		IComponentChangeService changeService = bar.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;

		if (changeService == null)
			return;

		// insert at the end:
		CalviNixLink newLink = host.CreateComponent(typeof(CalviNixLink)) as CalviNixLink;

		TypeDescriptor.GetProperties(newLink)["Text"].SetValue(newLink, CalviNixLink.DefaultText);
		try
		{
			changeService.OnComponentChanging(bar, null);
			int index;

			index = bar.CommandLinks.Add(newLink);
			TypeDescriptor.GetProperties(newLink)["SortOrder"].SetValue(newLink, index);
			changeService.OnComponentChanged(bar, null, null, null);
		}
		catch (System.Exception exp)
		{
            System.Windows.Forms.MessageBox.Show(exp.Message);
        }

#pragma warning restore 612
	}

	#endregion

	#region InsertCommandLink

	/// <summary>
	/// Public entry point for inserting a link or giving a link a command. It raises
	/// OnComponentChanging for CommandLinks, runs the private overload inside a transaction and,
	/// for a new link, refreshes the glyphs, activates the new link's glyph and opens the command
	/// dialog. The transaction commits only when all steps succeed, and OnComponentChanged is
	/// raised only after a commit.
	/// </summary>
	public static CalviNixLink InsertCommandLink(IBarInternal bar, CalviNixLink link, bool insertNew,
		System.Type commandType, string commandName, string commandText, string transactionName, Image commandImage)
	{
#pragma warning disable 612

		if (bar.Site == null)
			return null;
		IDesignerHost host = bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;

		if (host == null)
			throw new CalviNixException(C1.Win.CalviNix.Localization.DesignStrings.DsgnNoIDesignerHost);
		// Verb texts can carry '&' mnemonic markers, which are dropped from the transaction
		// description. Replace is called unconditionally, so transactionName must not be null.
		transactionName = transactionName.Replace("&", string.Empty);

		CalviNixLink result = null;
		PropertyDescriptor linksProperty = TypeDescriptor.GetProperties(bar)["CommandLinks"];

		try
		{
			// If the change is refused, the user sees the message and nothing is inserted.
			bar.BarDesigner.ComponentChangeService.OnComponentChanging(bar, linksProperty);
		}
		catch (Exception exp)
		{
            System.Windows.Forms.MessageBox.Show(exp.Message);
        
			return null;
		}

		bool succeeded = false;

		using (DesignerTransaction transaction = host.CreateTransaction(transactionName))
		{
			result = InsertCommandLink(host, bar, link, insertNew, commandType,
				commandName, commandText, commandImage);
			succeeded = result != null;
			if (succeeded && insertNew)
			{
				C1.Win.CalviNix.Design.RootBarDesigner rootDesigner = DesignHelper.GetRootBarDesigner(bar);

				if (rootDesigner != null && rootDesigner.GlyphManager != null)
				{
					rootDesigner.GlyphManager.RefreshGlyphs();
					rootDesigner.GlyphManager.ActiveGlyph = rootDesigner.GlyphManager.FindCommandLinkGlyph(result);
				}
				// For a new link, success also requires the user to confirm the command dialog;
				// cancelling it rolls back the whole insertion, including the created link.
				succeeded = SelectDefaultCommandLink(result);
			}
			// Exceptions from Commit or Cancel are swallowed, so the result is still returned.
			try
			{
				if (succeeded)
					// commit
					transaction.Commit();
				else
					// rollback
					transaction.Cancel();
			}
			catch
			{
			}
		}
		if (succeeded)
			bar.BarDesigner.ComponentChangeService.OnComponentChanged(bar, linksProperty, null, null);
		return result;

#pragma warning restore 612
	}

	#endregion

	#region InsertCommandLink

	/// <summary>
	/// Works inside the caller's transaction and is shared by ActivateLink, AddChildLink and the
	/// public overload. With insertNew, a new link goes before link when link is found in the
	/// collection, otherwise at the end; without it, link itself is the result. After any command
	/// is assigned, the result becomes the current link and either its submenu's first link, the
	/// new command or the link is selected.
	/// </summary>
	private static CalviNixLink InsertCommandLink(IDesignerHost host, IBarInternal bar, CalviNixLink link, bool insertNew,
		System.Type commandType, string commandName, string commandText, Image commandImage)
	{
		bar.BarDesigner.Select();
		// Refresh is held off while the collection and command change, then released before the
		// single explicit Refresh.
		bar.BarDesigner.SuppressRefresh = true;
		CalviNixLink result = null;

		if (insertNew)
		{
			// insert command link in collection
			int index = bar.CommandLinks.IndexOf(link);

			result = host.CreateComponent(typeof(CalviNixLink)) as CalviNixLink;
			TypeDescriptor.GetProperties(result)["Text"].SetValue(result, CalviNixLink.DefaultText);
			if (index >= 0)
			{
				bar.CommandLinks.Insert(index, result);
				// Inserting in the middle shifts later links, so every SortOrder is rewritten.
				// Example: inserting before index 2 of 5 links places the new link at 2 and
				// renumbers all six as 0 to 5.
				UpdateSortOrder(bar.CommandLinks);
			}
			else
			{
				index = bar.CommandLinks.Add(result);
				// An appended link gets a SortOrder only inside a transaction, whereas
				// AddCommandLink always sets it.
				if (host.InTransaction)
					TypeDescriptor.GetProperties(result)["SortOrder"].SetValue(result, index);
			}
		}
		else
		{
			result = link;
		}

		CalviNix m_command = null;

		if (commandType != null)
		{
			// A null commandType leaves the link's command unchanged; the verb paths pass null and
			// let the dialog choose the type later.
			m_command = InsertCommand(host, link, commandType, commandName, commandText, commandImage);
		}
		bar.BarDesigner.SuppressRefresh = false;
		bar.Refresh();

		bar.BarAddIn.CurrentCL = result;
		bool selected = false;
		// result.Command is used without a null check, and a parent command is cast to
		// CalviNixMenu, so the link must already hold a command and every parent command must be a
		// menu.
		if (result.Command.IsParent)
		{
			bar.BarAddIn.InvokeCommandLink(result, BarAddIn.InvokedBy.MouseDown);
			CalviNixMenu menu = result.Command as CalviNixMenu;

			if (menu.CommandLinks.Count > 0)
			{
				(((IBarInternal)menu).BarAddIn).NavigateToFirstItem();
				selected = SelectComponent(menu.CommandLinks[0]);
			}
		}
		// Fallback order when no submenu link was selected: the newly assigned command first,
		// otherwise the link.
		if (!selected)
		{
			if (m_command != null)
				SelectComponent(m_command);
			else
				SelectComponent(result);
		}

		bar.BarDesigner.LinkCollectionChanged();   
		return result;
	}

	#endregion

	#region InsertCommand

	/// <summary>
	/// Reuses the link's command only when it is marked Virgin and already of commandType. A Virgin
	/// command of another type is detached and destroyed through the host, or disposed if unsited.
	/// A command that is not Virgin is left alone, and a new command is created and assigned to the
	/// link in its place.
	/// </summary>
	private static CalviNix InsertCommand(IDesignerHost host, CalviNixLink link, System.Type commandType,
		string commandName, string commandText, Image commandImage)
	{
		CalviNix command = null;

		if (link.Command.Virgin)
		{
			if (link.Command.GetType() != commandType)
			{
				CalviNix oldCommand = link.Command;

				TypeDescriptor.GetProperties(link)["Command"].SetValue(link, null);
				if (oldCommand.Site != null)
					host.DestroyComponent(oldCommand);
				else
					oldCommand.Dispose();
			}
			else
			{
				command = link.Command;
			}
		}
		if (command == null)
		{
			// With no name given, the host generates one.
			if (MiscHelper.IsEmptyString(commandName))
				command = host.CreateComponent(commandType) as CalviNix;
			else
				command = host.CreateComponent(commandType, commandName) as CalviNix;
		}

		// Text precedence: commandText when non-empty, otherwise empty for a control-hosting
		// command that has a control, otherwise the command's DefaultText. A read-only Text
		// property is not written at all.
		string text = command.DefaultText;

		if (commandText != null && commandText.Length > 0)
			text = commandText;
		else if (command is CalviNixControl && 
			((CalviNixControl)command).Control != null)
			text = string.Empty;
		if (!TypeDescriptor.GetProperties(command)["Text"].IsReadOnly)
			TypeDescriptor.GetProperties(command)["Text"].SetValue(command, text);
		if (commandImage != null)
			TypeDescriptor.GetProperties(command)["Image"].SetValue(command, commandImage);

		if (command is IBarInternal && ((IBarInternal)command).CommandLinks.Count == 0)
			AddCommandLink(command as IBarInternal);

		// The command is set through its property descriptor, so the designer sees it as a change
		// to the link.
		TypeDescriptor.GetProperties(link)["Command"].SetValue(link, command);

		// Marking the command Virgin lets a later InsertCommand on this link replace it, and lets
		// DestroyCommandLink destroy it together with the link.
		command.Virgin = true;
		return command;
	}

	#endregion

	#region RemoveCommandLink

	/// <summary>
	/// Removes a link and hands focus to the next visible one. Missing designer, host or change
	/// service throws; an unsited bar or a null link returns quietly. The next link is found before
	/// destruction because the removed link cannot be asked afterwards. Example: removing B from A,
	/// B, C makes C current and selects C's command if sited, otherwise C.
	/// </summary>
	public static void RemoveCommandLink(IBarInternal bar, CalviNixLink link, string transactionName)
	{
#pragma warning disable 612

		if (link == null || bar.Site == null)
			return;
		if (!(bar.BarDesigner is ComponentDesigner))
			throw new CalviNixException(C1.Win.CalviNix.Localization.DesignStrings.DsgnNoBarDesigner);

		IDesignerHost host = bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
		if (host == null)
			throw new CalviNixException(C1.Win.CalviNix.Localization.DesignStrings.DsgnNoIDesignerHost);
		if (!(bar.Site.GetService(typeof(IComponentChangeService)) is IComponentChangeService))
			throw new CalviNixException(C1.Win.CalviNix.Localization.DesignStrings.DsgnNoIComponentChangeService);

		using (DesignerTransaction transaction = host.CreateTransaction(transactionName))
		{
			bar.BarDesigner.Select();

			CalviNixLink nextLink = bar.VisibleLinks.Next(link);

			// If Next yields the removed link itself, nothing is made current or selected
			// afterwards. Only one service link is skipped; the link after it is used as found.
			if (nextLink == link)
				nextLink = null;
			else if (nextLink.IsServiceLink)
				nextLink = bar.VisibleLinks.Next(nextLink);

			DestroyCommandLink(bar, link);
			transaction.Commit();

			bar.Refresh();
			bar.BarAddIn.CurrentCL = nextLink;

			if (nextLink != null)
			{
				// A parent next link has its submenu opened, as a mouse-down on it would.
				if (nextLink.Command.IsParent)
					bar.BarAddIn.InvokeCommandLink(nextLink, BarAddIn.InvokedBy.MouseDown);
				if (nextLink.Command.Site != null)
					SelectComponent(nextLink.Command);
				else
					SelectComponent(nextLink);
			}
		}


#pragma warning restore 612
	}

	#endregion

	#region DestroyCommandLink

	/// <summary>
	/// Destroys a link through the host, or disposes it if unsited. Its command is destroyed too
	/// only when Virgin or unsited; a sited command that is not Virgin stays in place.
	/// </summary>
	public static void DestroyCommandLink(IBarInternal bar, CalviNixLink link)
	{
#pragma warning disable 612

		if (bar.Site == null)
			return;
		if (!(bar.BarDesigner is ComponentDesigner))
			throw new CalviNixException(C1.Win.CalviNix.Localization.DesignStrings.DsgnNoBarDesigner);
		IDesignerHost host = bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;

		if (host == null)
			throw new CalviNixException(C1.Win.CalviNix.Localization.DesignStrings.DsgnNoIDesignerHost);
		if (!(bar.Site.GetService(typeof(IComponentChangeService)) is IComponentChangeService))
			throw new CalviNixException(C1.Win.CalviNix.Localization.DesignStrings.DsgnNoIComponentChangeService);
		bar.BarDesigner.Select();

		if (link.Command.Virgin || link.Command.Site == null)
		{
			if (link.Command.IsParent)
			{
				CalviNixMenu menu = link.Command as CalviNixMenu;

				// Submenu links are destroyed from the last to the first; the recursion selects
				// the submenu's designer, so the outer bar's designer is selected again
				// afterwards.
				for (int index = menu.CommandLinks.Count - 1; index >= 0; index--)
					DestroyCommandLink(menu, menu.CommandLinks[index]);
				bar.BarDesigner.Select();
			}
			CalviNix command = link.Command;

			// The link's Command is cleared through its descriptor before the command is
			// destroyed, so the link never refers to a destroyed component.
			TypeDescriptor.GetProperties(link)["Command"].SetValue(link, null);
			if (command.Site != null)
				host.DestroyComponent(command);
			else
				command.Dispose();
		}
		if (link.Site != null)
			host.DestroyComponent(link);
		else
			link.Dispose();

#pragma warning restore 612
	}

	#endregion

	#region UpdateSortOrder

	/// <summary>
	/// Sets each link's SortOrder to its index through property descriptors, so the designer
	/// records each change. Example: four links get 0, 1, 2 and 3. A null or empty collection is
	/// ignored.
	/// </summary>
	public static void UpdateSortOrder(CalviNixLinks links)
	{
		if (links != null && links.Count > 0)
			for (int i = 0; i < links.Count; i++)
			{
				TypeDescriptor.GetProperties(links[i])["SortOrder"].SetValue(links[i], i);
			}
	}

	#endregion

	#region GetOrCreateCommandHolder

	/// <summary>
	/// Lookup order: a command's Owner, then the first CalviNixHolder among the sited component's
	/// container components, then, when createIfMissing is true, a new holder from the host
	/// registered through SetOwner. Returns null for an unsited component without an owner, when
	/// nothing is found and creation is not allowed, or when there is no host.
	/// </summary>
	public static CalviNixHolder GetOrCreateCommandHolder(object component, bool createIfMissing)
	{
		if (component is CalviNix && ((CalviNix)component).Owner != null)
			return ((CalviNix)component).Owner;

		if (component is Component && ((Component)component).Site != null)
		{
			IContainer container = ((Component)component).Site.Container;

			if (container != null)
			{
				foreach (object item in container.Components)
				{
					if (item is CalviNixHolder)
						return item as CalviNixHolder;
				}
			}

			// create new component
			if (createIfMissing)
			{
				IDesignerHost host = ((Component)component).Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if (host == null)
					return null;
				CalviNixHolder holder = host.CreateComponent(typeof(CalviNixHolder)) as CalviNixHolder;

				C1.Win.CalviNix.Design.CalviNixHolderDesigner.SetOwner(holder);
				return holder;
			}

			return null;
		}
		return null;
	}
	
	#endregion

	#region AddCommandToHolder

	/// <summary>
	/// Adds the command only if the holder does not already contain it. When OnComponentChanging
	/// throws, the command is still added but OnComponentChanged is not raised.
	/// </summary>
	public static void AddCommandToHolder(CalviNix command, IComponentChangeService changeService)
	{
		CalviNixHolder holder = GetOrCreateCommandHolder(command, true);

		if (!holder.Commands.Contains(command))
		{
			bool bChanged = false;

			if (changeService != null)
			{
				try
				{
					changeService.OnComponentChanging(holder, null);
					bChanged = true;
				}
				catch
				{
				}
			}
			holder.Commands.Add(command);
			if (changeService != null && bChanged)
				changeService.OnComponentChanged(holder, null, null, null);
		}
	}
	
	#endregion

	#region SyncCommandHolder

	/// <summary>
	/// Applies only to components that expose a CommandHolder property. The value is written only
	/// when it differs, so an unchanged holder raises no change notification.
	/// </summary>
	public static void SyncCommandHolder(IComponent component, IComponentChangeService changeService)
	{
		PropertyDescriptor holderProperty = TypeDescriptor.GetProperties(component)["CommandHolder"];

		if (holderProperty == null)
			return;
		CalviNixHolder holder = GetOrCreateCommandHolder(component, true);

		if (holderProperty.GetValue(component) != holder)
			holderProperty.SetValue(component, holder);
	}

	#endregion

	#region GetDesignableBarDesigner

	/// <summary>
	/// Walks up the ParentBar chain for the first designer that can show a context menu, then falls
	/// back to any bar in the same container. The fallback reads BarDesigner on every bar found
	/// without a null check.
	/// </summary>
	private static C1.Win.CalviNix.Design.IBarDesigner GetDesignableBarDesigner(IBarInternal bar)
	{
		if (bar == null)
			return null;
		for (IBarInternal current = bar; current != null; current = current.ParentBar)
		{
			C1.Win.CalviNix.Design.IBarDesigner designer = current.BarDesigner;

			if (designer != null && designer.CanShowContextMenu)
				return designer;
		}
		// search all components for the designer with the context menu
		if (bar.Site == null)
			return null;
		IContainer container = bar.Site.Container;

		if (container == null)
			return null;
		foreach (object item in container.Components)
		{
			if (item is IBarInternal && ((IBarInternal)item).BarDesigner.CanShowContextMenu)
				return ((IBarInternal)item).BarDesigner;
		}
		return null;
	}

	#endregion

	#region ShowBarContextMenu

	/// <summary>
	/// Uses the bar designer's menu when one is found; otherwise it calls the non-public
	/// OnContextMenu(int, int) of the first Control's designer in the container by reflection. If
	/// neither exists, nothing is shown.
	/// </summary>
	public static void ShowBarContextMenu(IBarInternal bar, Point location)
	{
		if (bar == null)
			return;
		C1.Win.CalviNix.Design.IBarDesigner designer = GetDesignableBarDesigner(bar);

		if (designer != null)
		{
			// Pending window messages are processed before the menu opens.
			Application.DoEvents();
			designer.ShowContextMenu(location.X, location.Y);
			return;
		}
		if (bar.Site != null)
		{
			IContainer container = bar.Site.Container;

			if (container == null || container.Components == null)
				return;
			Control control = null;

			foreach (object item in container.Components)
			{
				if (item is Control)
				{
					control = item as Control;
					break;
				}
			}
			if (control == null)
				return;
			IDesigner controlDesigner = DesignHelper.GetComponentDesigner(control);

			if (controlDesigner == null)
				return;
			System.Reflection.MethodInfo method;
			method = controlDesigner.GetType().GetMethod("OnContextMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null,
				new Type[] { typeof(int), typeof(int) }, null);
			if (method == null)
				return;
			Application.DoEvents();
			method.Invoke(controlDesigner, new object[] { location.X, location.Y });
		}
	}

	#endregion

	#region GetSelectedLink

	/// <summary>
	/// Derives the active link from a single selection. A selected link is returned with its bar; a
	/// selected command yields its first link whose bar's current link is that link; a selected bar
	/// sets bar and returns null. Any other case leaves bar null and returns null.
	/// </summary>
	public static CalviNixLink GetSelectedLink(ISite site, out IBarInternal bar)
	{
		bar = null;
		if (site == null)
			return null;

		IContainer container = site.Container;
		ISelectionService selectionService = site.GetService(typeof(ISelectionService)) as ISelectionService;

		if (container == null || selectionService == null || selectionService.SelectionCount != 1)
			return null;
		if (selectionService.PrimarySelection is CalviNixLink)
		{
			bar = ((CalviNixLink)selectionService.PrimarySelection).Bar;
			return selectionService.PrimarySelection as CalviNixLink;
		}
		else if (selectionService.PrimarySelection is CalviNix)
		{
			foreach (CalviNixLink link in ((CalviNix)selectionService.PrimarySelection).LinkedCommandLinks)
			{
				if (link.Bar != null && link.Bar.BarAddIn.CurrentCL == link)
				{
					bar = link.Bar;
					return link;
				}
			}
		}
		else if (selectionService.PrimarySelection is IBarInternal)
		{
			bar = selectionService.PrimarySelection as IBarInternal;
			return null;
		}
		return null;
	}

	#endregion

	#region HandleBarMouseDown

	/// <summary>
	/// Design-time mouse-down on a bar. A hit on an unsited link counts as empty space and selects
	/// the bar. A left single click on an unselected link selects it and starts a drag; a second
	/// click selects the link's command and drags again. If that command is unsited or cannot be
	/// selected, the command dialog opens instead. A left double-click runs ActivateLink.
	/// </summary>
	public static void HandleBarMouseDown(IBarInternal bar, MouseEventArgs e)
	{
		if (bar.Site == null)
			return;
		ISelectionService selectionService = bar.Site.GetService(typeof(ISelectionService)) as ISelectionService;

		if (selectionService == null)
			return;
		object selection = selectionService.PrimarySelection;

		CalviNixLink link = bar.BarAddIn.CommandLinkAtPoint(e.X, e.Y);
		if (link != null && link.Site == null)
			link = null;
		bar.BarAddIn.CurrentCL = link;
		if (link == null)
		{
			SelectComponent(bar);
			return;
		}

		bool handled = false;

		if (e.Button == MouseButtons.Left)
		{
			if (e.Clicks == 1)
			{
				bool commandSelected = false;

				if (link == selection)
				{
					commandSelected = SelectComponent(link.Command);
				}

				if (!commandSelected)
					SelectComponent(link);

				// Example: the link is already primary and its command is unsited, so
				// SelectComponent returns false and the dialog opens rather than a drag.
				if (link == selection && !commandSelected)
					SelectDefaultCommandLink(link);
				else
					bar.BarAddIn.DragLinkBegin(link, e.X, e.Y);
				handled = true;
			}
			else
			// double click left button
			if (e.Clicks == 2)
				ActivateLink(link);
		}
		else if (e.Button == MouseButtons.Right)
		{
			// select it if not selected:
			if (link != selection && link.Command != selection)
				SelectComponent(link);

			handled = true;
		}
		// Only single left clicks and right clicks open a parent link's submenu, and only if that
		// menu is not already on the open stack.
		if (handled && link.Command.IsParent && !CalviNixStack.CurrentStack.Contains(link.Command))
			bar.BarAddIn.OpenSubMenu(link.Command as CalviNixMenu, link, BarAddIn.InvokedBy.MouseDown);

		// return focus to the designer
		if (link.Site != null)
		{
			IDesignerHost host = link.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host != null)
				host.Activate();
		}
	}

	#endregion

	#region OnInsertVerb, OnAppendVerb

	/// <summary>
	/// Inserts a new link before the target link; the verb's text becomes the transaction name.
	/// </summary>
	internal static void OnInsertVerb(object sender, EventArgs e)
	{
		TargetedDesignerVerb verb = sender as TargetedDesignerVerb;
		CalviNixLink link = verb.Target as CalviNixLink;

		if (link != null)
			InsertCommandLink(link.Bar, link, true, null, null, null, verb.Text, null);
	}

	/// <summary>
	/// Targets either a bar or the bar of a link; a verb whose target is neither is ignored.
	/// </summary>
	internal static void OnAppendVerb(object sender, EventArgs e)
	{
		TargetedDesignerVerb verb = sender as TargetedDesignerVerb;
		IBarInternal bar = null;

		if (verb.Target is IBarInternal)
			bar = verb.Target as IBarInternal;
		else if (verb.Target is CalviNixLink)
			bar = ((CalviNixLink)verb.Target).Bar;
		if (bar != null)
		{
			CalviNixLink link = null;

			// The link passed is null, so no existing link gives an insertion position.
			InsertCommandLink(bar, link, true, null, null, null, verb.Text, null);
		}
	}

	#endregion

	#region OnEditVerb, EditLink

	/// <summary>
	/// Opens the command dialog for the target link; a target that is not a link reaches
	/// SelectDefaultCommandLink as null, which returns at once.
	/// </summary>
	internal static void OnEditVerb(object sender, EventArgs e)
	{
		SelectDefaultCommandLink((sender as TargetedDesignerVerb).Target as CalviNixLink);
	}

	internal static void EditLink(CalviNixLink link)
	{
		SelectDefaultCommandLink(link);
	}

	#endregion

	#region OnAddChildVerb, AddChildLink

	internal static void OnAddChildVerb(object sender, EventArgs e)
	{
		TargetedDesignerVerb verb = sender as TargetedDesignerVerb;
		CalviNixLink link = verb.Target as CalviNixLink;

		if (link == null)
			return;
		AddChildLink(
			link.Command as IBarInternal, link, verb.Text
			);
	}

	/// <summary>
	/// Inserts a link into the submenu bar inside its own transaction, opens the parent submenu if
	/// it is not on the stack, then shows the command dialog. A bar that is null, as when the
	/// parent command is not a bar, makes this a no-op.
	/// </summary>
	internal static void AddChildLink(IBarInternal bar, CalviNixLink parentLink, string transactionName)
	{
		if (bar == null || bar.Site == null)
			return;
		IDesignerHost host = bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;

		if (host == null)
			return;
		using (DesignerTransaction transaction = host.CreateTransaction(transactionName))
		{
			CalviNixLink newLink = InsertCommandLink(host, bar, null, true, null, null, null, null);
			bool succeeded = newLink != null;

			if (succeeded)
			{
				// invoke child menu 
				if (!CalviNixStack.CurrentStack.Contains(parentLink.Command))
					parentLink.Bar.BarAddIn.InvokeCommandLink(parentLink, BarAddIn.InvokedBy.MouseDown);
				succeeded = SelectDefaultCommandLink(newLink);
			}
			// Without Commit, disposing the transaction cancels it, so closing the dialog with
			// Cancel removes the child link.
			if (succeeded)
				transaction.Commit();
		}
	}
	#endregion

	#region SelectDefaultCommandLink
	/// <summary>
	/// Shows the dialog that chooses a new command type or an existing command for the link, and
	/// returns whether the user pressed OK. Callers use that result to decide whether to commit
	/// their transactions.
	/// </summary>
	private static bool SelectDefaultCommandLink(CalviNixLink link)
	{
		if (link == null || link.Bar == null || link.Site == null)
			return false;
		IDesignerHost host = link.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;

		if (host == null)
			return false;
		C1.Win.CalviNix.Design.NewCommandTypeDlg dialog = new C1.Win.CalviNix.Design.NewCommandTypeDlg(link, GetOrCreateCommandHolder(link, true));
		// The dialog is placed below the link's bounds, converted to screen coordinates through
		// the menu form, the bar's control or the root control.
		Point location = new Point(link.Bounds.X, link.Bounds.Bottom);

		if (link.Bar.MenuForm != null)
			location = link.Bar.MenuForm.PointToScreen(location);
		else if (((IC1StyledControl)link.Bar).Control != null)
			location = ((IC1StyledControl)link.Bar).Control.PointToScreen(location);
		else if (host.RootComponent is Control)
			location = ((Control)(host.RootComponent)).PointToScreen(location);
		Screen screen = Screen.FromPoint(location);

		// Keeps the dialog inside the screen's working area. Example: right edge 1920, dialog
		// width 300 and X 1800 move X to 1620.
		if (location.X + dialog.Width > screen.WorkingArea.Right)
			location.X = screen.WorkingArea.Right - dialog.Width;
		if (location.Y + dialog.Height > screen.WorkingArea.Bottom)
			location.Y = screen.WorkingArea.Bottom - dialog.Height;
		dialog.Location = location;
		DialogResult result = DialogResult.Cancel;

		IUIService uiService = host.GetService(typeof(IUIService)) as IUIService;

		if (uiService != null)
			result = uiService.ShowDialog(dialog);
		else
			result = dialog.ShowDialog(host.RootComponent as Form);
		if (result == DialogResult.OK)
		{
			try
			{
				if (dialog.RetCreateNewCommand)
				{
					// insertNew is false, so the nested public call assigns the chosen command
					// without opening this dialog again.
					InsertCommandLink(link.Bar, link, false,
						dialog.RetCommandType, dialog.RetCommandName, dialog.RetCommandText, String.Format(C1.Win.CalviNix.Localization.DesignStrings.DsgnInsertCmdFmt, dialog.RetCommandTypeName), dialog.RetCommandImage);
				}
				else if (dialog.RetExistingCommand != null)
				{
					CalviNix existing = dialog.RetExistingCommand;

					// rename and change text only if there's something to be changed
					if (existing.Site != null && existing.Site.Name != dialog.RetCommandName)
					{
						try
						{
							existing.Site.Name = dialog.RetCommandName;
						}
						catch
						{
							MessageBox.Show(host.RootComponent as Form, C1.Win.CalviNix.Localization.DesignStrings.DsgnCantChangeName, C1.Win.CalviNix.Localization.DesignStrings.DsgnErrorBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
						}
					}
					if (existing.Text != dialog.RetCommandText)
						TypeDescriptor.GetProperties(existing)["Text"].SetValue(existing, dialog.RetCommandText);
					if (link.Command != existing)
						TypeDescriptor.GetProperties(link)["Command"].SetValue(link, existing);
				}
			}
			catch (Exception exp)
			{
				MessageBox.Show(host.RootComponent as Form, exp.Message, C1.Win.CalviNix.Localization.DesignStrings.DsgnErrorBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
		// Any exception during the update is shown, yet the result is still OK, so callers commit
		// whatever was applied.
		dialog.Dispose();
		return result == DialogResult.OK;
	}
	#endregion

	#region OnLinkPropsVerb, OnCommandPropsVerb

	/// <summary>
	/// Selects the link so the property grid shows its properties.
	/// </summary>
	internal static void OnLinkPropsVerb(object sender, EventArgs e)
	{
		TargetedDesignerVerb verb = sender as TargetedDesignerVerb;
		CalviNixLink link = verb.Target as CalviNixLink;

		if (link != null)
			SelectComponent(link);
	}

	/// <summary>
	/// Selects the command only when it is sited; unsited commands cannot be selected in the
	/// designer.
	/// </summary>
	internal static void OnCommandPropsVerb(object sender, EventArgs e)
	{
		TargetedDesignerVerb verb = sender as TargetedDesignerVerb;
		CalviNixLink link = verb.Target as CalviNixLink;

		if (link != null && link.Command.Site != null)
			SelectComponent(link.Command);
	}

	#endregion

	#region DoTakeBarFocus

	/// <summary>
	/// Closes child popups, clears the current link and selects the bar's designer; the target may
	/// be a link or a bar.
	/// </summary>
	private static void DoTakeBarFocus(object sender, EventArgs e)
	{
		TargetedDesignerVerb verb = sender as TargetedDesignerVerb;
		CalviNixLink link = verb.Target as CalviNixLink;
		IBarInternal bar = null;

		if (link != null)
			bar = link.Bar;
		else
			bar = verb.Target as IBarInternal;
		if (bar != null && bar.BarDesigner != null)
		{
			// pop down
			bar.BarAddIn.PopDownAllChildren();
			bar.BarAddIn.CurrentCL = null;
			// return focus to the bar
			bar.BarDesigner.Select();
		}
	}

	#endregion

	#region OnEditMenuVerb, ShowContextMenuDesign

	internal static void OnEditMenuVerb(object sender, EventArgs e)
	{
		ShowContextMenuDesign((sender as TargetedDesignerVerb).Target as C1ContextMenu);
	}

	/// <summary>
	/// The menu appears at the top-left of a Form or UserControl root; any other root shows
	/// nothing.
	/// </summary>
	internal static void ShowContextMenuDesign(C1ContextMenu contextMenu)
	{
		if (contextMenu == null || contextMenu.Site == null)
			return;
		IDesignerHost host = contextMenu.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;

		if (host == null)
			return;
		Form form = host.RootComponent as Form;

		if (form == null)
		{
			UserControl userControl = host.RootComponent as UserControl;

			if (userControl != null)
				// top corner
				contextMenu.ShowContextMenu(userControl, Point.Empty);
		}
		else
		{
			contextMenu.ShowContextMenu(form, Point.Empty);
		}
	}

	#endregion

	#region GetDesignerVerbs

	/// <summary>
	/// Builds the verbs for the active link or bar. When the selected link's command is a bar whose
	/// current link is unsited, that inner link becomes the target. With neither a link nor a bar,
	/// only context-menu verbs are offered.
	/// </summary>
	public static DesignerVerbCollection GetDesignerVerbs(IComponent component)
	{
		DesignerVerbCollection verbs = new DesignerVerbCollection();

		if (component.Site == null)
			return null;
		ISelectionService selectionService = component.Site.GetService(typeof(ISelectionService)) as ISelectionService;

		if (selectionService == null)
			return null;
        IBarInternal m_bar = null;
        CalviNixLink link = GetSelectedLink(component.Site, out m_bar);

		if (link != null && link.Command is IBarInternal)
		{
			CalviNixLink currentLink = (((IBarInternal)(link.Command)).BarAddIn).CurrentCL;

			if (currentLink != null && currentLink.Site == null)
			{
				link = currentLink;
				m_bar = link.Command as IBarInternal;
			}
		}

		object o = (link == null) ? (object)m_bar : link;

		if (o == null)
			return TryGetVerbsForContextMenu(selectionService);

		verbs.Add(new TargetedDesignerVerb(o, C1.Win.CalviNix.Localization.DesignStrings.DsgnVerbEdit, new EventHandler(OnEditVerb)));
		verbs.Add(new TargetedDesignerVerb(o, C1.Win.CalviNix.Localization.DesignStrings.DsgnVerbInsert, new EventHandler(OnInsertVerb)));
		verbs.Add(new TargetedDesignerVerb(o, C1.Win.CalviNix.Localization.DesignStrings.DsgnVerbAppend, new EventHandler(OnAppendVerb)));
		verbs.Add(new TargetedDesignerVerb(o, C1.Win.CalviNix.Localization.DesignStrings.DsgnVerbAddChild, new EventHandler(OnAddChildVerb)));
		verbs.Add(new TargetedDesignerVerb(o, C1.Win.CalviNix.Localization.DesignStrings.DsgnVerbLinkProps, new EventHandler(OnLinkPropsVerb)));
		verbs.Add(new TargetedDesignerVerb(o, C1.Win.CalviNix.Localization.DesignStrings.DsgnVerbCmdProps, new EventHandler(OnCommandPropsVerb)));
		verbs.Add(new TargetedDesignerVerb(o, C1.Win.CalviNix.Localization.DesignStrings.DsgnVerbMenuProps, new EventHandler(DoTakeBarFocus)));
		verbs.Add(new TargetedDesignerVerb(o, C1.Win.CalviNix.Localization.DesignStrings.DsgnVerbTbarProps, new EventHandler(DoTakeBarFocus)));
		verbs.Add(new C1.Win.CalviNix.Design.CommandAboutVerb(component));

		// Indices follow the order of the Add calls above: 0 Edit, 1 Insert, 2 Append, 3 Add
		// Child, 4 Link Properties, 5 Command Properties, 6 menu, 7 toolbar. Reordering the Adds
		// breaks these settings.
		verbs[0].Enabled = link != null && link.Site != null;
		verbs[1].Enabled = link != null && link.Site != null;
		verbs[2].Enabled = true;
		verbs[3].Enabled = link != null && link.Command is CalviNixMenu;
		verbs[4].Enabled = link != null;
		verbs[5].Enabled = link != null && link.Command.Site != null;

		// With a link, exactly one of the menu and toolbar verbs is visible, chosen by whether the
		// bar is a C1ToolBar; without a link both are hidden.
		verbs[7].Visible = link != null && m_bar is C1ToolBar;
		verbs[6].Visible = link != null && !verbs[7].Visible;

		return verbs;
	}

	#endregion

	#region UpdateClipboardCommands

	/// <summary>
	/// Uses the same link lookup as GetDesignerVerbs. Cut and Copy are shown and enabled only when
	/// no link is active, and Paste is always turned off here; EnableClipboardCommands turns all
	/// three back on.
	/// </summary>
	public static void UpdateClipboardCommands(ISite site)
	{
        IBarInternal m_bar = null;
        CalviNixLink link = GetSelectedLink(site, out m_bar);

		if (link != null && link.Command is IBarInternal)
		{
			CalviNixLink currentLink = (((IBarInternal)(link.Command)).BarAddIn).CurrentCL;

			if (currentLink != null && currentLink.Site == null)
			{
				link = currentLink;
				m_bar = link.Command as IBarInternal;
			}
		}

		IMenuCommandService menuService = site.GetService(typeof(IMenuCommandService)) as IMenuCommandService;

		if (menuService == null)
			return;
		MenuCommand command = menuService.FindCommand(StandardCommands.Cut);

		if (command != null)
			command.Enabled = command.Visible = link == null;
		command = menuService.FindCommand(StandardCommands.Copy);
		if (command != null)
			command.Enabled = command.Visible = link == null;
		command = menuService.FindCommand(StandardCommands.Paste);
		if (command != null)
			command.Enabled = command.Visible = false;
	}

	#endregion

	#region TryGetVerbsForContextMenu

	/// <summary>
	/// Offers Add, which appends a link through OnAppendVerb, and Edit Menu, for a single selected
	/// C1ContextMenu. Edit Menu is enabled only when the menu already has links.
	/// </summary>
	private static DesignerVerbCollection TryGetVerbsForContextMenu(ISelectionService selectionService)
	{
		if (selectionService == null)
			return null;
		if (selectionService.SelectionCount != 1)
			return null;
		C1ContextMenu contextMenu = selectionService.PrimarySelection as C1ContextMenu;

		if (contextMenu == null)
			return null;

		DesignerVerbCollection verbs = new DesignerVerbCollection(new DesignerVerb[] { new TargetedDesignerVerb(contextMenu, C1.Win.CalviNix.Localization.DesignStrings.DsgnVerbAdd, new EventHandler(OnAppendVerb)), new TargetedDesignerVerb(contextMenu, C1.Win.CalviNix.Localization.DesignStrings.DsgnVerbEditMenu, new EventHandler(OnEditMenuVerb)) });

		verbs[0].Enabled = true;
		verbs[1].Enabled = contextMenu.CommandLinks.Count > 0;
		return verbs;
	}

	#endregion

	#region EnableClipboardCommands

	public static void EnableClipboardCommands(IMenuCommandService menuService)
	{
		if (menuService != null)
		{
			MenuCommand command = menuService.FindCommand(StandardCommands.Cut);

			if (command != null)
				command.Enabled = command.Visible = true;
			command = menuService.FindCommand(StandardCommands.Copy);
			if (command != null)
				command.Enabled = command.Visible = true;
			command = menuService.FindCommand(StandardCommands.Paste);
			if (command != null)
				command.Enabled = command.Visible = true;
		}
	}

	#endregion

	#region ITypeDescriptorContext, IServiceProvider implementation 

	/// <summary>
	/// When no member is given, the default property is used only if its type is a collection;
	/// otherwise m_member stays null.
	/// </summary>
	internal DesignHelper(ComponentDesigner designer, PropertyDescriptor member)
	{
		m_designer = designer;
		m_member = member;
		if (member == null)
		{
			member = TypeDescriptor.GetDefaultProperty(designer.Component);
			if (member != null && typeof(ICollection).IsAssignableFrom(member.PropertyType))
				m_member = member;
		}
	}
	#region ITypeDescriptorContext implementation

	/// <summary>
	/// Reports the change on the designer's component for m_member.
	/// </summary>
	void ITypeDescriptorContext.OnComponentChanged()
	{
		ComponentChangeService.OnComponentChanged(m_designer.Component, m_member, null, null);
	}

	/// <summary>
	/// Returns false only for the CheckoutException.Canceled instance; any other exception is
	/// rethrown to the editor.
	/// </summary>
	bool ITypeDescriptorContext.OnComponentChanging()
	{
		try
		{
			ComponentChangeService.OnComponentChanging(m_designer.Component, m_member);
		}
		catch (CheckoutException coEx)
		{
			if (coEx != CheckoutException.Canceled)
				throw;
			return false;
		}
		return true;
	}
	#endregion

	#region IServiceProvider implementation
	/// <summary>
	/// Serves itself as ITypeDescriptorContext and IWindowsFormsEditorService; other services come
	/// from the component's site, or null when it is unsited.
	/// </summary>
	object IServiceProvider.GetService(System.Type serviceType)
	{
		if (serviceType == typeof(ITypeDescriptorContext) || serviceType == typeof(IWindowsFormsEditorService))
			return this;
		if (m_designer.Component.Site != null)
			return m_designer.Component.Site.GetService(serviceType);
		return null;
	}

	/// <summary>
	/// Looked up on first use and cached; while the lookup returns null, each later access asks
	/// again.
	/// </summary>
	private IComponentChangeService ComponentChangeService
	{
		get
		{
			if (m_compSvc == null)
			{
				m_compSvc = (IComponentChangeService)((IServiceProvider)this).GetService(typeof(IComponentChangeService));
			}
			return m_compSvc;
		}
	}

	IContainer ITypeDescriptorContext.Container
	{
		get
		{
			if (m_designer.Component.Site != null)
				return m_designer.Component.Site.Container;
			return null;
		}
	}
	object ITypeDescriptorContext.Instance
	{
		get
		{
			return m_designer.Component;
		}
	}
	PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
	{
		get
		{
			return m_member;
		}
	}
	#endregion


	#region IWindowsFormsEditorService implementation
	/// <summary>
	/// Drop-down requests do nothing, so only editors that use a modal dialog get any user
	/// interface.
	/// </summary>
	void IWindowsFormsEditorService.CloseDropDown()
	{
	}
	void IWindowsFormsEditorService.DropDownControl(Control control)
	{
	}
	/// <summary>
	/// Prefers the designer's IUIService; otherwise the component is passed as owner, which is null
	/// when it is not an IWin32Window.
	/// </summary>
	DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
	{
		IUIService uiService = (IUIService)((IServiceProvider)this).GetService(typeof(IUIService));
		if (uiService != null)
			return uiService.ShowDialog(dialog);

		return dialog.ShowDialog(m_designer.Component as IWin32Window);
	}
	#endregion

	/// <summary>
	/// Runs the property's UITypeEditor with a helper as both context and provider, and writes the
	/// result back only when it is a different reference. Example: an editor that returns the same
	/// collection instance after editing it in place causes no SetValue. The property and its
	/// editor must exist.
	/// </summary>
	public static object EditPropertyValue(ComponentDesigner designer, object component, string propertyName)
	{
		PropertyDescriptor property = TypeDescriptor.GetProperties(component)[propertyName];
		DesignHelper ctx = new DesignHelper(designer, property);
		UITypeEditor editor = property.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
		object m_oldValue = property.GetValue(component);
		object m_newValue = editor.EditValue(ctx, ctx, m_oldValue);

		if (m_newValue != m_oldValue)
			property.SetValue(component, m_newValue);
		return m_newValue;
	}

	/// <summary>
	/// Designer whose component is edited, whose site serves services and which receives change
	/// notifications.
	/// </summary>
	private ComponentDesigner m_designer;
	/// <summary>
	/// Cached change service for the context methods.
	/// </summary>
	private IComponentChangeService m_compSvc;
	/// <summary>
	/// Property reported in change notifications and as the context's PropertyDescriptor; may be
	/// null.
	/// </summary>
	private PropertyDescriptor m_member;

	#endregion

	#region class TargetedDesignerVerb

	/// <summary>
	/// Carries the object the verb acts on, so one static handler can serve the link, bar or
	/// context menu that was active when the verbs were built.
	/// </summary>
	private class TargetedDesignerVerb : DesignerVerb
	{
		public object Target;

		public TargetedDesignerVerb(object target, string text, EventHandler handler)
			: base(text, handler)
		{
			Target = target;
		}
	}

	#endregion
}

#endregion
