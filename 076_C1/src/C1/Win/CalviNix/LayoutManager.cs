/*
 * Saves a command holder's toolbar layout as an XML string and applies such a string back onto
 * live docks, toolbars and menus; it also reads and writes appSettings entries in the entry
 * assembly's .config file. ToString walks every CalviNixDock under the holder's owner, plus docks
 * inside their floating windows. It writes holder properties, one element per dock with a
 * BarLayout for each owned toolbar and its command links, and recent-link sort keys for menus.
 * RestoreState parses that string, restores holder properties and recent links, then matches each
 * BarLayout to an existing toolbar by name or text, creating any that are missing. On a full
 * restore it disposes movable toolbars that no saved layout touched, using the LayoutSuspended
 * flag as a shared "restored" marker. ApplyCommandLinks and FindCommandLink read only the holder's
 * DefaultLayout string.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using App.Util;
using System.Xml;
using System.Reflection;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Saves and restores the toolbar layout of a command holder as XML.
	/// </summary>
	[DesignTimeVisible(false), ToolboxItem(false)]
	internal class LayoutManager
	{
		/// <summary>
		/// The holder supplies the owner control, command list, default layout and properties that
		/// every other method reads or writes.
		/// </summary>
		internal LayoutManager(CalviNixHolder holder)
		{
			m_holder = holder;
		}

		/// <summary>
		/// Backs m_resetPersist; while it is true, ApplyToolbarNode raises OnReset on each toolbar
		/// it restores.
		/// </summary>
		internal bool IsRestoring
		{
			get { return m_resetPersist; }
			set { m_resetPersist = value; }
		}

		/// <summary>
		/// Builds the path as the entry assembly's location plus ".config", so MyApp.exe becomes
		/// MyApp.exe.config, and returns it through cfgFile along with the loaded document; any
		/// exception while locating or loading yields null.
		/// </summary>
		private XmlDocument GetCfgFile(ref string cfgFile)
		{
			// Get the name of the application config file
			// so that we can save our data to that file
			try
			{
				Assembly asm = Assembly.GetEntryAssembly();
				String strAppFile = asm.Location + ".config";
				FileInfo fi = new FileInfo(strAppFile);
				cfgFile = fi.FullName;

				// Get the <appSettings> elements from the file
				XmlDocument doc = new XmlDocument();
				// With no resolver, the loader does not fetch external entities or DTDs referenced
				// by the file.
				doc.XmlResolver = null;
				doc.Load(cfgFile);
				return doc;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Returns the value attribute of the first add element under configuration/appSettings
		/// whose key equals propName; a missing file, element or attribute throws inside the try,
		/// so every such case returns String.Empty, the same as an empty stored value.
		/// </summary>
		internal string ReadAppSetting(string propName)
		{
			// Get the application config file and read the value from <appSettings>
			try
			{
				string fullName = "";
				XmlDocument doc = GetCfgFile(ref fullName);

				// When GetCfgFile returned null, this dereference throws and the catch below turns
				// it into String.Empty.
				foreach (XmlNode setting in doc["configuration"]["appSettings"])
				{
					if (setting.Name == "add" && setting.Attributes.GetNamedItem("key").Value == propName)
					{
						string val = setting.Attributes.GetNamedItem("value").Value;

						return val;
					}
				}
			}
			catch
			{
			}

			return String.Empty;
		}

		/// <summary>
		/// Changes the value attribute of the first add entry with a matching key and saves the
		/// document back to the path GetCfgFile reported; exceptions are swallowed, so the caller
		/// never learns whether the write happened.
		/// </summary>
		internal void WriteAppSetting(string propName, string Value)
		{
			// Get the application config file and save the value to <appSettings>
			try
			{
				string fullName = "";
				XmlDocument doc = GetCfgFile(ref fullName);

				foreach (XmlNode setting in doc["configuration"]["appSettings"])
				{
					if (setting.Name == "add" && setting.Attributes.GetNamedItem("key").Value == propName)
					{
						setting.Attributes.GetNamedItem("value").Value = Value;
						break;
					}
				}
				// Saving happens even when no key matched, so the file is rewritten with its
				// content unchanged and no new entry is added.
				doc.Save(fullName);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Separates the numeric fields packed into one attribute, for example "100:50:200:30" for
		/// left, top, width and height; chDivA holds the same character for Split.
		/// </summary>
		private const char chDiv = ':';

		#region ** fields

		private CalviNixHolder m_holder = null;
		private bool m_resetPersist = false;
		/// <summary>
		/// Sorts each dock's controls by top, then left, so toolbars are written in their visual
		/// order.
		/// </summary>
		private ToolBarPositionComparer m_cmp = new ToolBarPositionComparer();

		#endregion

		#region ** persistence

		/// <summary>
		/// Produces the string that LoadState and RestoreState consume: a root element holding
		/// HolderProps, AllCommandDocks only when docks exist, and RecentLinks always, even when
		/// empty.
		/// </summary>
		public override string ToString()
		{
			// VARIABLE NAMES IN XML *MUST* NOT CONTAIN WHITE SPACES
			// SEE XML SPEC.
			XmlDocument doc = new XmlDocument();

			// all elements are wrapped in a root element
			XmlNode root = doc.CreateElement("root");

			// General properties of the holder
			XmlElement els = doc.CreateElement("HolderProps");
			els.SetAttribute("look", m_holder.LookAndFeel.ToString());
			els.SetAttribute("smooth", m_holder.SmoothImages.ToString());
			els.SetAttribute("threshold", m_holder.RecentLinksThreshold.ToString());
			// The static suspendCount is saved here, and FO_Persist moves it past the stored value
			// on load.
			els.SetAttribute("runcount", CalviNixHolder.suspendCount.ToString());// store runcount for RecentLinks processing
			root.AppendChild(els);

			// traverse all . . .
			C1Stack stcks = CalviNixDock.FindDescendants(m_holder.Owner, typeof(CalviNixDock));
			// With no docks under the owner, AllCommandDocks is omitted and a later restore finds
			// no toolbar data.
			if (stcks.Count > 0)
			{
				XmlElement el = doc.CreateElement("AllCommandDocks");

				// Docks hosted in floating tab windows are appended after the search, so their
				// toolbars are saved as well.
				stcks.AddRange(GetControlDocking(stcks));

				// ... CommandDock
				foreach (CalviNixDock dock in stcks)
				{
					XmlElement elDock = CommandDockToXML(doc, dock);
					el.AppendChild(elDock);
				}
				root.AppendChild(el);
			}

			// additional for RecentLinks in menu
			{
				XmlElement el = doc.CreateElement("RecentLinks");
				foreach (CalviNix c in m_holder.Commands)
				{
					if (c is CalviNixMenu)
					{
						CalviNixMenu cm = (CalviNixMenu)c;
						// Sort keys are saved only for menus that hide non-recent links, and only
						// while the threshold is positive.
						if (m_holder.RecentLinksThreshold > 0 && cm.HideNonRecentLinks)
						{
							XmlElement elRecent = CommandMenuToXML(doc, cm);
							el.AppendChild(elRecent);
						}
					}
				}
				root.AppendChild(el);
				return root.OuterXml;
			}
		}

		// save all ToolBars of the dock whose CommandHolder is the holder or a child of it
		private XmlElement CommandDockToXML(XmlDocument doc, CalviNixDock dock)
		{
			// sorting (top;left)
			ArrayList ctrls = new ArrayList();
			// The list mixes direct child controls with child dock controls; the loop below keeps
			// only toolbars.
			ctrls.AddRange(((Control)dock).Controls);
			ctrls.AddRange(dock.GetChildDockControls());
			ctrls.Sort(m_cmp);

			// A dock with Id 12 yields "ID12.ToolBars"; PersistToolbarState parses the number back
			// out of the text between "ID" and ".ToolBars".
			XmlElement el = doc.CreateElement("ID" + dock.Id.ToString() + ".ToolBars");

			foreach (Control c in ctrls)
			{
				C1ToolBar tb = c as C1ToolBar;
				if (tb != null)
				{
					// Only toolbars whose holder is this holder or a child of it are written, so
					// each holder saves its own bars.
					if (tb.CommandHolder == m_holder || tb.CommandHolder.IsChildOf(m_holder))
					{
						el.AppendChild(ToolBarToXml(tb, doc));
					}
				}
			}

			return el;
		}

		//store properties of toolBar ( in additional child is command list )
		private XmlElement ToolBarToXml(C1ToolBar t, XmlDocument doc)
		{
			XmlElement el = doc.CreateElement("BarLayout");
			el.SetAttribute("name", t.Name);
			el.SetAttribute("text", t.Text);

			// is toolbar floating ?
			Form fOwner = t.FindForm();
			// Floating bars store their host form's bounds in "floating"; docked bars store
			// "docker" as id:left:top:width:height and "control" as left:top:width:height; a bar
			// in neither place gets none of these attributes.
			if (fOwner is CaptionOverlayForm)
			{
				el.SetAttribute("floating", fOwner.Left.ToString() + chDiv + fOwner.Top.ToString() + chDiv + fOwner.Width.ToString() + chDiv + fOwner.Height.ToString());
			}
			else if (t.Parent is CalviNixDock)
			{
				CalviNixDock dock = t.Parent as CalviNixDock;
				// docked toolbar
				el.SetAttribute("docker", dock.Id.ToString() + chDiv + dock.Left.ToString() + chDiv + dock.Top.ToString() + chDiv + dock.Width.ToString() + chDiv + dock.Height.ToString());
				el.SetAttribute("control", t.Left.ToString() + chDiv + t.Top.ToString() + chDiv + t.Width.ToString() + chDiv + t.Height.ToString());
			}
			// The Visible attribute is taken from IsChildWindow, not from the Visible property.
			el.SetAttribute("Visible", t.IsChildWindow.ToString());

			IBarHost h = t;
			el.SetAttribute("ButtonLookHorz", t.ButtonLookHorz.ToString());
			el.SetAttribute("ButtonLookVert", t.ButtonLookVert.ToString());
			el.SetAttribute("ButtonLayoutVert", t.ButtonLayoutVert.ToString());
			el.SetAttribute("ButtonLayoutHorz", t.ButtonLayoutHorz.ToString());
			el.SetAttribute("ButtonAlign", t.ButtonAlign.ToString());
			el.SetAttribute("ShowCustBtn", t.CustomizeButton.ToString());
			el.SetAttribute("ShowToolTips", t.ShowToolTips.ToString());
			el.SetAttribute("BackImgInBar", t.BackImageInImageBar.ToString());
			el.SetAttribute("Wrap", t.Wrap.ToString());
			el.SetAttribute("WrapText", t.WrapText.ToString());
			el.SetAttribute("ButtonWidth", t.ButtonWidth.ToString());
			el.SetAttribute("MinBtnSize", t.MinButtonSize.ToString());
			el.SetAttribute("CustOptions", ((int)(t.CustomizeOptions)).ToString());

			// A color equal to the host default is written as an empty string, so the restore
			// calls ResetBackColor and the bar keeps following the default.
			if (t.BackColor == h.Colors.DefaultBackColor)
			{
				el.SetAttribute("BackColor", string.Empty);
			}
			else
			{
				el.SetAttribute("BackColor", ColorToString(t.BackColor));
			}
			if (t.ForeColor == h.Colors.DefaultForeColor)
			{
				el.SetAttribute("ForeColor", string.Empty);
			}
			else
			{
				el.SetAttribute("ForeColor", ColorToString(t.ForeColor));
			}
			// Stored as name:size:style, for example "Tahoma:8.25:Bold, Italic"; the size uses the
			// invariant culture, and the comma inside the style does not add a field.
			el.SetAttribute("Font", t.Font.Name + chDiv + t.Font.Size.ToString(CultureInfo.InvariantCulture) + chDiv + t.Font.Style.ToString());

			// Link CommandLinks
			foreach (CalviNixLink link in h.CommandLinks)
			{
				XmlElement cel = doc.CreateElement("CalviNixLink");
				// A detached command's name takes precedence; a link with no command gets an empty
				// name and is restored as a link with no command.
				if (link.DetachedCommand != null)
				{
					cel.SetAttribute("Command", link.DetachedCommand.Name);
				}
				else
				{
					cel.SetAttribute("Command", link.Command != null ? link.Command.Name : string.Empty);
				}

				// Only values that differ from their defaults are written; on restore, a missing
				// attribute leaves the new link's own value in place.
				if (link.ButtonLook != ButtonLookFlags.Default)
				{
					cel.SetAttribute("ButtonLook", link.ButtonLook.ToString());
				}
				// Text is kept only when it differs from the command's text, or is non-empty when
				// there is no command.
				if (link.Command != null ? !link.Text.Equals(link.Command.Text) : !string.IsNullOrEmpty(link.Text))
				{
					cel.SetAttribute("Text", link.Text);
				}
				if (link.Delimiter)
				{
					cel.SetAttribute("Delim", "true");
				}
				el.AppendChild(cel);
			}

			return el;
		}

		/// <summary>
		/// Writes one attribute per link, named "ID" plus the link's Index, holding
		/// units:tens:hundreds, so link 0 with keys 5, 1 and 0 gives ID0="5:1:0";
		/// RecentLinksFromXml reads these back by list position.
		/// </summary>
		private XmlElement CommandMenuToXML(XmlDocument doc, CalviNixMenu m)
		{
			XmlElement el = doc.CreateElement(m.Name + ".Links");
			foreach (CalviNixLink cl in m.CommandLinks)
			{
				el.SetAttribute("ID" + cl.Index.ToString(), cl.SortKeyUnits.ToString() + chDiv + cl.SortKeyTens.ToString() + chDiv + cl.SortKeyHundreds.ToString());
			}
			return el;
		}

		// apply the command links stored for the toolbar to the given bar
		internal void ApplyCommandLinks(IBarHost bar, string barText, string barName)
		{
			XmlNode toolbarNode = GetCommandONode(barText, barName);

			if (toolbarNode != null)
			{
				ApplyCommandsDescription(toolbarNode, bar, m_holder);
			}
		}

		//read CommandLink properties from XML and configure CommandLink
		internal CalviNixLink FindCommandLink(string barText, string barName, CalviNix command)
		{
			// Builds a new link for the given command from the first child of the matching toolbar
			// node whose Command resolves to it, or returns null; the link is not added to any
			// bar.
			XmlNode toolbarNode = GetCommandONode(barText, barName);
			if (toolbarNode != null)
			{
				foreach (XmlElement c in toolbarNode.ChildNodes)
				{
					string commandName = ((XmlNode)(c.Attributes["Command"])).Value;
					CalviNix xc = GetCommandByName(commandName, m_holder);
					if (xc != null && xc == command)
					{
						CalviNixLink link = new CalviNixLink(xc);
						string val = c.GetAttribute("ButtonLook");
						if (val.Length > 0)
						{
							link.ButtonLook = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), val, true);
						}
						val = c.GetAttribute("Text");
						if (val.Length > 0)
						{
							link.Text = val;
						}
						val = c.GetAttribute("Delim");
						if (val.Length > 0)
						{
							link.Delimiter = true;
						}
						return link;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Get the XmlNode of the toolbar whose text or name matches
		/// ( use either of them)
		/// </summary>
		private XmlNode GetCommandONode(string barText, string barName)
		{
			// DefaultLayout is parsed again on every call, and a blank layout means there is no
			// match.
			if (ControlUtils.IsNullOrBlank(m_holder.DefaultLayout))
			{
				return null;
			}

			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.LoadXml(m_holder.DefaultLayout);
			XmlNode allCommandDocks;
			// Reading root["AllCommandDocks"] throws when the document has no root element, so the
			// catch handles a document whose top element is AllCommandDocks itself.
			try
			{
				XmlNode root = doc["root"];
				allCommandDocks = root["AllCommandDocks"];
			}
			catch
			{
				allCommandDocks = doc["AllCommandDocks"];
			}

			if (allCommandDocks != null)
			{
				foreach (XmlNode dock in allCommandDocks)
				{
					XmlDocument d = new XmlDocument();
					// Each dock element is copied into its own document; its only child node is
					// the dock element, whose children are the BarLayout entries.
					d.InnerXml = dock.OuterXml;
					foreach (XmlNode toolBarLayout in d.ChildNodes)
					{
						foreach (XmlNode toolbarNode in toolBarLayout.ChildNodes)
						{
							if (toolbarNode.Name == "BarLayout")
							{
								// match by text or name
								if (((XmlNode)toolbarNode.Attributes["text"]).Value == barText)
								{
									return toolbarNode;
								}
								if (((XmlNode)toolbarNode.Attributes["name"]).Value == barName)
								{
									return toolbarNode;
								}
							}
						}
					}
				}
			}
			return null;
		}
		#endregion

		/// <summary>
		/// An empty toolbar name makes the restore cover every toolbar and dispose the movable ones
		/// that are not found.
		/// </summary>
		public void LoadState(string commandsDescr)
		{
			RestoreState(commandsDescr, string.Empty);
		}

		/// <summary>
		/// A non-empty tbName limits the restore to the toolbar whose text equals it, and nothing
		/// is disposed.
		/// </summary>
		internal void RestoreState(string commandsDescr, string tbName)
		{
			// "Default" or an empty description keeps the current state
			if (commandsDescr == "Default" || ControlUtils.IsNullOrBlank(commandsDescr))
			{
				return;
			}

			// Any failure in parsing or applying ends the restore silently, with whatever was
			// applied so far left in place.
			try
			{
				// load the state data
				XmlDocument d = new XmlDocument();
				d.XmlResolver = null;
				d.LoadXml(commandsDescr);
				XmlNode allCommandDocks;
				// The holder properties and recent links are restored only from the form with a
				// root element; the catch handles a document whose top element is AllCommandDocks
				// and skips both.
				try
				{
					XmlNode root = d["root"];
					allCommandDocks = root["AllCommandDocks"];
					XmlElement props = root["HolderProps"];
					FO_Persist(props);

					XmlNode recentLinks = root["RecentLinks"];
					RecentLinksFromXml(recentLinks);
				}
				catch
				{
					allCommandDocks = d["AllCommandDocks"];
				}

				PersistToolbarState(allCommandDocks, tbName);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Applies every saved dock element to the matching live dock, then, on a full restore,
		/// disposes owned movable toolbars that were not restored.
		/// </summary>
		private void PersistToolbarState(XmlNode allCommandDocks, String tbName)
		{
			C1Stack stcks = CalviNixDock.FindDescendants(m_holder.Owner, typeof(CalviNixDock));
			if (stcks.Count > 0)
			{
				stcks.AddRange(GetControlDocking(stcks));

				// collect all toolbars
				ArrayList others = new ArrayList();
				m_holder.CollectToolBars(others);

				foreach (C1ToolBar t in others)
				{
					// mark the movable toolbars; those not found in the saved state are disposed at the end
					if (t.CommandHolder == m_holder || t.CommandHolder.IsChildOf(m_holder))
					{
						// Clearing LayoutSuspended marks the bar as not yet restored;
						// ApplyToolbarNode sets it again for each bar it handles, and the disposal
						// loop removes the movable bars that are still clear.
						if (t.Movable)
						{
							t.LayoutSuspended = false;
						}
					}
				}

				// restore dock and child toolbars state ...
				foreach (XmlNode n in allCommandDocks)
				{
					string nm = n.Name;
					int iIndex = nm.IndexOf(".ToolBars");
					if (iIndex > 0)
					{
						// For "ID12.ToolBars", iIndex is 4 and Substring(2, 2) gives "12"; a
						// non-numeric value throws out of this method and ends the restore in
						// RestoreState's catch.
						nm = nm.Substring(2, iIndex - 2);
						int id = int.Parse(nm);
						CalviNixDock dockFound = null;
						foreach (CalviNixDock cd in stcks)
						{
							if (cd.Id == id)
							{
								dockFound = cd;
								break;
							}
						}
						// An id not found among the collected docks is looked up through
						// FindDockById on the first dock.
						if (dockFound == null)
						{
							dockFound = ((CalviNixDock)stcks[0]).FindDockById(id);
						}
						if (dockFound != null)
						{
							try
							{
								XmlDocument dd = new XmlDocument();
								dd.InnerXml = n.OuterXml;
								XmlNode xn = dd[("ID" + dockFound.Id.ToString() + ".ToolBars")];

								// An exception from one BarLayout skips the rest of that dock's
								// entries, but the other docks are still processed.
								foreach (XmlNode toolbarNode in xn.ChildNodes)
								{
									ApplyToolbarNode(toolbarNode, dockFound, tbName);
								}
							}
							catch
							{
							}
							// The dock and its children are repainted even when applying a toolbar
							// failed.
							dockFound.Invalidate(true);
						}
					}
				}

				// at end dispose toolbars
				if (ControlUtils.IsNullOrBlank(tbName))
				{
					// Walks backwards over the collected bars; only movable bars owned by this
					// holder are disposed, and only on a full restore.
					for (int i = others.Count - 1; i >= 0; i--)
					{
						C1ToolBar bar = others[i] as C1ToolBar;
						if (bar.CommandHolder == m_holder || bar.CommandHolder.IsChildOf(m_holder))
						{
							if (bar.Movable && !bar.LayoutSuspended)
							{
								bar.VisibleLinkSet.N5();
								bar.Dispose();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds or creates the toolbar named in the node, applies its properties, command links
		/// and font, marks it restored, then moves it into a floating window or into the docked
		/// position.
		/// </summary>
		private void ApplyToolbarNode(XmlNode toolbarNode, CalviNixDock dockFound, string tbName)
		{
			if (toolbarNode.Name != "BarLayout")
			{
				return;
			}

			Form fOwner = dockFound.FindForm();
			// A dock with no form cannot host a floating window or be activated, so the node is
			// skipped.
			if (fOwner == null)
			{
				return;
			}

			// get the toolbar with name/text from xml
			CalviNixHolder h = m_holder;
			string barName = ((XmlNode)toolbarNode.Attributes["name"]).Value;
			// A blank saved name falls back to the saved text as the search key.
			if (ControlUtils.IsNullOrBlank(barName))
			{
				barName = ((XmlNode)toolbarNode.Attributes["text"]).Value;
			}

			Control owner = m_holder.Owner;
			// A user control that sits on a form is widened to that form, so toolbars outside the
			// user control are found too.
			if (owner is UserControl && owner.FindForm() != null)
			{
				// user controls
				owner = owner.FindForm();
			}
			Control bC = GetControlFromControl(owner, barName, typeof(C1ToolBar));
			// When a single toolbar is being restored, any other node is skipped, and so is a node
			// whose toolbar does not exist yet.
			if (!string.Empty.Equals(tbName))
			{
				if (bC == null || !bC.Text.Equals(tbName))
				{
					return;
				}
			}

			C1ToolBar bar;
			if (bC == null)
			{ // not found => new item
				// A missing toolbar is created in the found dock before its name and holder are
				// set.
				bar = new C1ToolBar();
				dockFound.Controls.Add(bar);
				bar.Name = barName;
				bar.CommandHolder = h;
				bC = bar;
			}

			bar = bC as C1ToolBar;
			if ((object)bar != null)
			{
				((IBarHost)bar).BarAddIn.H7();

				bar.Text = ((XmlNode)toolbarNode.Attributes["text"]).Value;
				System.Xml.XmlAttribute t = toolbarNode.Attributes["floating"];
				string s = ((XmlNode)toolbarNode.Attributes["Visible"]).Value.ToLower();
				// A floating entry is always shown, whatever the saved Visible value.
				bC.Visible = (s == "true" || t != null);

				s = ((XmlNode)toolbarNode.Attributes["ButtonLookHorz"]).Value;
				// These four parses sit outside any local try; an invalid value throws to the
				// per-dock try in PersistToolbarState.
				bar.ButtonLookHorz = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), s, true);
				s = ((XmlNode)toolbarNode.Attributes["ButtonLookVert"]).Value;
				bar.ButtonLookVert = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), s, true);
				s = ((XmlNode)toolbarNode.Attributes["ButtonLayoutVert"]).Value;
				bar.ButtonLayoutVert = (ButtonLayoutEnum)Enum.Parse(typeof(ButtonLayoutEnum), s, true);
				s = ((XmlNode)toolbarNode.Attributes["ButtonLayoutHorz"]).Value;
				bar.ButtonLayoutHorz = (ButtonLayoutEnum)Enum.Parse(typeof(ButtonLayoutEnum), s, true);

				try
				{
					// The first missing or invalid attribute in this block skips the remaining
					// assignments, but the restore continues below.
					s = ((XmlNode)toolbarNode.Attributes["ButtonAlign"]).Value;
					bar.ButtonAlign = (StringAlignment)Enum.Parse(typeof(StringAlignment), s, true);
					s = ((XmlNode)toolbarNode.Attributes["BackColor"]).Value;
					if (!ControlUtils.IsNullOrBlank(s))
					{
						bar.BackColor = StringToColor(s);
					}
					else
					{
						bar.ResetBackColor();
					}
					s = ((XmlNode)toolbarNode.Attributes["ForeColor"]).Value;
					if (!ControlUtils.IsNullOrBlank(s))
					{
						bar.ForeColor = StringToColor(s);
					}
					else
					{
						bar.ResetForeColor();
					}
					s = ((XmlNode)toolbarNode.Attributes["ShowToolTips"]).Value.ToLower();
					bar.ShowToolTips = s == "true";
					s = ((XmlNode)toolbarNode.Attributes["BackImgInBar"]).Value.ToLower();
					bar.BackImageInImageBar = s == "true";
					s = ((XmlNode)toolbarNode.Attributes["WrapText"]).Value.ToLower();
					bar.WrapText = s == "true";
					s = ((XmlNode)toolbarNode.Attributes["ButtonWidth"]).Value;
					bar.ButtonWidth = int.Parse(s);
					s = ((XmlNode)toolbarNode.Attributes["MinBtnSize"]).Value;
					bar.MinButtonSize = int.Parse(s);
					s = ((XmlNode)toolbarNode.Attributes["CustOptions"]).Value;
					bar.CustomizeOptions = (CustomizeOptionsFlags)int.Parse(s);
				}
				catch
				{
				}
				bar.CustomizeButton = false; // turned off while the command links are applied

				ApplyCommandsDescription(toolbarNode, bar, h);

				// The customize button takes its saved value only after ApplyCommandsDescription
				// has rebuilt the links.
				s = ((XmlNode)toolbarNode.Attributes["ShowCustBtn"]).Value.ToLower();
				bar.CustomizeButton = s == "true";

				// Wrap is read only inside this branch, so a bar whose saved font does not split
				// into exactly three parts keeps both its font and its Wrap value.
				string[] dataFont = ((XmlNode)toolbarNode.Attributes["Font"]).Value.Split(chDivA);
				if (dataFont.Length == 3)
				{
					try
					{
						s = ((XmlNode)toolbarNode.Attributes["Wrap"]).Value.ToLower();
						bar.Wrap = s == "true";

						// Flags come from substrings of the style text, so "Bold, Italic" gives
						// Bold | Italic and "Regular" gives no flags.
						FontStyle fStyle = 0;
						if (dataFont[2].IndexOf("Bold") >= 0)
						{
							fStyle |= FontStyle.Bold;
						}
						if (dataFont[2].IndexOf("Italic") >= 0)
						{
							fStyle |= FontStyle.Italic;
						}
						if (dataFont[2].IndexOf("Strikeout") >= 0)
						{
							fStyle |= FontStyle.Strikeout;
						}
						if (dataFont[2].IndexOf("Underline") >= 0)
						{
							fStyle |= FontStyle.Underline;
						}

						// accept a decimal comma
						string fSize = dataFont[1].Replace(',', '.');

						bar.Font = new Font(dataFont[0], float.Parse(fSize, CultureInfo.InvariantCulture), fStyle);
					}
					catch
					{
					}
				}

				// Marks the bar as restored so the disposal loop in PersistToolbarState keeps it.
				bar.LayoutSuspended = true;
				((IBarHost)bar).BarAddIn.H8();

				System.Xml.XmlAttribute ff = toolbarNode.Attributes["floating"];
				if (ff != null)
				{
					string[] r = ff.Value.Split(chDivA);
					// A malformed floating value leaves the bar where it is, and OnReset is not
					// raised for it.
					if (r.Length != 4)
					{
						return;
					}

					CaptionOverlayForm host = bC.Parent as CaptionOverlayForm;
					if (host == null)
					{
						bC.Parent.Controls.Remove(bC);
						// A bar that is not already floating is removed from its parent and given
						// a new floating host.
						host = new CaptionOverlayForm(fOwner, Point.Empty, dockFound);
					}

					host.SuspendLayout();
					host.Controls.Add(bC);
					host.ResumeLayout(true);
					host.ShowNoActivate();

					// Bounds are applied after the host is shown.
					host.Bounds = new Rectangle(int.Parse(r[0]), int.Parse(r[1]), int.Parse(r[2]), int.Parse(r[3]));

					// Activation returns to the owner form, or to its MDI parent when the owner is
					// an MDI child.
					if (fOwner.IsMdiChild && fOwner.MdiParent != null)
					{
						fOwner.MdiParent.Activate();
					}
					else
					{
						fOwner.Activate();
					}

					CalviNixDock.dockRegistry.KK(dockFound, host);
				}
				else
				{
					string[] dataP = ((XmlNode)toolbarNode.Attributes["docker"]).Value.Split(chDivA);
					string[] dataS = ((XmlNode)toolbarNode.Attributes["control"]).Value.Split(chDivA);
					// The docker value must have five fields and the control value four; otherwise
					// the bar keeps its current place.
					if (dataP.Length != 5 || dataS.Length != 4)
					{
						return;
					}
					CalviNixDock dock = dockFound.FindDockById(int.Parse(dataP[0]));
					if (dock != null)
					{
						dock.SuspendLayout();

						Control parent = bC.Parent;
						// The dock's saved bounds are applied only when the bar is moved into it;
						// a floating host it leaves is closed and disposed.
						if (parent != dock)
						{
							parent.Controls.Remove(bC);
							if (parent is CaptionOverlayForm)
							{
								((CaptionOverlayForm)parent).Close();
								((IComponent)parent).Dispose();
							}
							Rectangle dR = new Rectangle(int.Parse(dataP[1]), int.Parse(dataP[2]), int.Parse(dataP[3]), int.Parse(dataP[4]));
							dock.Bounds = dR;
							dock.Controls.Add(bC);
						}

						Rectangle p = new Rectangle(int.Parse(dataS[0]), int.Parse(dataS[1]), int.Parse(dataS[2]), int.Parse(dataS[3]));

						bar.SavedLocation = p.Location;

						// Bounds are assigned only when they differ from the saved rectangle.
						if (!bar.Bounds.Equals(p))
						{
							bar.Bounds = p;
						}
						else
						{
							((IBarHost)bar).BarAddIn.HB();
						}

						// Balances the SuspendLayout call above, so the layout runs once after the
						// move.
						dock.ResumeLayout();
					}
				}

				if (m_resetPersist)
				{
					// call the toolbar's OnReset event
					bar.OnReset(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Rebuilds the bar's links in saved order between BeginUpdate and EndUpdate, looking each
		/// command up first in h1 and then in the bar's own holder; an unknown command still gets
		/// an empty link, so positions and delimiters are kept.
		/// </summary>
		private void ApplyCommandsDescription(XmlNode toolbarNode, IBarHost bar, CalviNixHolder h1)
		{
			bar.CommandLinks.BeginUpdate();
			bar.CommandLinks.ClearAll();
			string s = string.Empty;
			foreach (XmlNode toolbarSetupItem in toolbarNode.ChildNodes)
			{
				string commandName = ((XmlNode)(((XmlElement)toolbarSetupItem).Attributes["Command"])).Value;
				CalviNix c = GetCommandByName(commandName, h1);
				if (c == null)
				{
					if (bar.CommandHolder != null && bar.CommandHolder != h1)
					{
						c = GetCommandByName(commandName, bar.CommandHolder);
					}
				}
				CalviNixLink lnk = null;
				if (c != null)
				{
					lnk = new CalviNixLink(c);
				}
				else
				{
					lnk = new CalviNixLink();
				}
				// The link is added before its look, text and delimiter are set.
				bar.CommandLinks.Add(lnk);

				s = (((XmlElement)toolbarSetupItem).GetAttribute("ButtonLook"));
				if (s.Length > 0)
				{
					lnk.ButtonLook = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), s, true);
				}
				s = (((XmlElement)toolbarSetupItem).GetAttribute("Text"));
				if (s.Length > 0)
				{
					lnk.Text = s;
				}
				s = (((XmlElement)toolbarSetupItem).GetAttribute("Delim"));
				if (s.Length > 0)
				{
					lnk.Delimiter = true;
				}
			}
			bar.CommandLinks.EndUpdate();
		}

		// restore the general properties of the holder
		private void FO_Persist(XmlElement hp)
		{
			// A missing or invalid look or threshold throws to RestoreState's inner catch.
			string s = hp.GetAttribute("look");
			m_holder.LookAndFeel = (LookAndFeelEnum)Enum.Parse(typeof(LookAndFeelEnum), s, true);
			s = hp.GetAttribute("smooth").ToLower();
			m_holder.SmoothImages = s == "true";
			s = hp.GetAttribute("threshold");
			m_holder.RecentLinksThreshold = int.Parse(s);
			// keep the run count ahead of the stored one
			s = hp.GetAttribute("runcount");
			int count = 0;
			try
			{
				count = int.Parse(s);
			}
			catch
			{ }
			// With a stored count of 7 and a current count of 5 the count becomes 8; with a stored
			// 3 and a current 5 it stays 5.
			if (count >= CalviNixHolder.suspendCount)
			{
				CalviNixHolder.suspendCount = count + 1;
			}
			// LayoutEnabled is true only while the holder's run count is above the updated static
			// count.
			m_holder.LayoutEnabled = m_holder.RecentLinksRunCount > CalviNixHolder.suspendCount;
		}

		//handle recentlinks : any hideNonRecent menu gets into stats...
		private void RecentLinksFromXml(XmlNode recentLinks)
		{
			// Each child named menuName + ".Links" restores the sort keys of that menu's links,
			// but only when the threshold is positive.
			foreach (XmlElement m in recentLinks)
			{
				string qn = m.Name;
				int p = qn.IndexOf(".Links");
				if (p > 0)
				{
					qn = qn.Substring(0, p);
					CalviNixMenu cm = (CalviNixMenu)GetCommandByName(qn, m_holder);
					if (cm != null && m_holder.RecentLinksThreshold > 0)
					{
						cm.HideNonRecentLinks = true;
						for (int i = 0; i < cm.CommandLinks.Count; i++)
						{
							CalviNixLink cl = cm.CommandLinks[i];
							// Keys are read by list position; a missing attribute gives an empty
							// string, which splits into one part, so that link keeps its keys.
							string[] matches = m.GetAttribute("ID" + i.ToString()).Split(chDivA);
							if (matches.Length == 3)
							{
								try
								{
									cl.SortKeyUnits = int.Parse(matches[0]);
									cl.SortKeyTens = int.Parse(matches[1]);
									cl.SortKeyHundreds = int.Parse(matches[2]);
								}
								catch
								{
								}
							}
						}
						cm.CommandLinks.NF();
					}
				}
			}
		}

		// docks inside the floating windows of the given docks
		private ICollection GetControlDocking(C1Stack stack)
		{
			ArrayList ctrls = new ArrayList();
			foreach (CalviNixDock dock in stack)
			{
				if (dock.FloatingWindows.Count > 0)
				{
					foreach (object child in dock.FloatingWindows)
					{
						FloatingTabForm anchor = child as FloatingTabForm;
						ctrls.AddRange(CalviNixDock.FindDescendants(anchor, typeof(CalviNixDock)));
					}
				}
			}
			return ctrls;
		}

		#region helper methods

		// convert a Color value into its string representation (a hex encoding)
		private string ColorToString(Color color)
		{
			string s;
			if (color.IsEmpty || color.Name == "Transparent")
			{
				s = "";
			}
			else
			{
				if (color.IsNamedColor)
				{
					// conversion from the known color to its rgb code value
					s = Color.FromArgb(color.ToArgb()).Name;
				}
				else
				{
					s = color.Name;
				}
			}
			return s;
		}

		// convert a string (a hex encoded argb value) into a Color value
		private Color StringToColor(string s)
		{
			int x = 0;
			try
			{
				x = int.Parse(s, NumberStyles.HexNumber);
			}
			catch
			{
			}
			return Color.FromArgb(x);
		}

		// search in control and its childs with name; matchType matching find requested controls
		private Control GetControlFromControl(Control control, string name, Type matchType)
		{
			if (ControlUtils.IsNullOrBlank(name))
			{
				return null;
			}
			foreach (Control ctrl in control.Controls)
			{
				if (matchType.IsAssignableFrom(ctrl.GetType()))
				{
					if (ctrl.Text == name || ctrl.Name == name)
					{
						return ctrl;
					}
				}
				Control res = null;

				if (ctrl is CalviNixDock)
				{
					CalviNixDock dock = (CalviNixDock)(object)ctrl;
					C1Stack m = dock.GetChildDockControls();
					foreach (Control ctrl2 in m)
					{
						if (matchType.IsAssignableFrom(ctrl2.GetType()))
						{
							if (ctrl2.Text == name || ctrl2.Name == name)
							{
								return ctrl2;
							}
						}
					}
					// controls in floating windows
					if (dock.FloatingWindows.Count > 0)
					{
						foreach (object o in dock.FloatingWindows)
						{
							FloatingTabForm anchor = o as FloatingTabForm;
							if (((Control)anchor).Controls.Count > 0 && ((object)((Control)anchor).Controls[0] is C1DockingTab))
							{
								res = GetControlFromControl(((Control)anchor).Controls[0], name, matchType);
								if (res != null)
								{
									break;
								}
							}
						}
					}
					if (res == null)
					{
						res = GetControlFromControl(ctrl, name, matchType);
					}
				}
				else if (!(ctrl is MdiClient) && ctrl.Controls.Count > 0)
				{
					res = GetControlFromControl(ctrl, name, matchType);
				}
				if (res != null)
				{
					return res;
				}
			}
			return null;
		}

		// get the command with the given name
		private CalviNix GetCommandByName(string name, CalviNixHolder h)
		{
			foreach (CalviNix c in h.Commands)
			{
				if (c.Name == name)
				{
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// Used by every Split in this class, so all composite attributes share the one separator.
		/// </summary>
		private static char[] chDivA = new char[] { chDiv };
		#endregion
	}
}
