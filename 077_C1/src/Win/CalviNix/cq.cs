/*
 * Saves the toolbar layout of a CalviNixHolder as an XML string and restores it, and also reads or
 * updates keys in the appSettings section of the application's .config file. BuildLayout walks the
 * docks of the holder's owner, including docks nested in tab draggers. It writes the holder
 * properties, one BarLayout element per toolbar with that toolbar's links, and recent-link
 * counters per menu. ApplyLayout parses such a string and restores holder properties and recent
 * links first. RestoreDocks then matches each dock element to a live dock by Id, rebuilds or
 * creates its toolbars through RestoreToolBar, and disposes movable toolbars that were left
 * unrestored. FindBarNode, FindLink and ApplyLinksFromLayout look up single bars in the holder's
 * DefaultLayout string instead, and values inside attributes are joined with ':' and split back
 * with separators.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.CalviNix
{
    #region Configurator
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
	internal class LayoutSerializer
	{
		internal LayoutSerializer(CalviNixHolder commandHolder)
		{
			holder = commandHolder;
		}

		internal bool GetResetOnRestore()
		{
			return resetOnRestore;
		}

		internal void SetResetOnRestore(bool value)
		{
			resetOnRestore = value;
		}

        /// <summary>
        /// Loads XML document for AppConfig
        /// </summary>
	    private XmlDocument LoadConfigDocument(ref string configFileName)
        {
            try
            {
                // The path is the entry assembly's location plus .config, so App.exe becomes
                // App.exe.config. configFileName is set before loading, so it holds the path even
                // when Load fails. Any exception, including a missing file, returns null.
                FileInfo fi = new FileInfo(Assembly.GetEntryAssembly().Location + ".config");
                configFileName = fi.FullName;

                XmlDocument document = new XmlDocument();
                document.Load(configFileName);
                return document;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads value for AppConfig element
        /// </summary>
        internal string ReadAppSetting(string key)
        {
            try
            {
                string fileName = "";
                XmlDocument document = this.LoadConfigDocument(ref fileName);
                // A null document or a missing configuration or appSettings element throws here
                // and is caught, so every failure, like an absent key, yields string.Empty.
                XmlNode configNode = document["configuration"];

                // use the appSettings section
                XmlNode appSettings = configNode["appSettings"];
                foreach (XmlNode childNode in appSettings)
                {
                    // Only add elements are compared, and the first one whose key matches wins.
                    if (childNode.Name == "add" && childNode.Attributes.GetNamedItem("key").Value == key)
                    {
                        return childNode.Attributes.GetNamedItem("value").Value;
                    }
                }
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes value for AppConfig element
        /// </summary>
        internal void WriteAppSetting(string key, string value)
        {
            try
            {
                string fileName = "";
                XmlDocument document = this.LoadConfigDocument(ref fileName);
                XmlNode configNode = document["configuration"];

                // use the appSettings section, write new value
                XmlNode appSettings = configNode["appSettings"];
                // Only an existing add entry is changed. A key that is not present is not added,
                // yet the document is still saved. Any failure, including the save, is swallowed.
                foreach (XmlNode childNode in appSettings)
                {
                    if (childNode.Name == "add" && childNode.Attributes.GetNamedItem("key").Value == key)
                    {
                        childNode.Attributes.GetNamedItem("value").Value = value;
                        break;
                    }
                }

                // save the document
                document.Save(fileName);
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// Returns the same XML string as BuildLayout, which RestoreLayout accepts back.
		/// </summary>
		public string ToString2()
		{
			return BuildLayout();
		}

        /// <summary>
        /// Save all layout information
        /// </summary>
        /// <returns>String representing holder settings.</returns>
		private string BuildLayout()
		{
			// The XmlDocument only creates the elements. The root is never appended to it, and the
			// result is the root's OuterXml, so no XML declaration is included.
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("root");
			XmlElement holderProps = doc.CreateElement("HolderProps");
			// Values are written with ToString. RestoreHolderProps parses look case-insensitively
			// and compares smooth after lowercasing, so True matches true.
			holderProps.SetAttribute("look", holder.VisualStyle.ToString());
			holderProps.SetAttribute("smooth", holder.SmoothImages.ToString());
			holderProps.SetAttribute("threshold", holder.RecentLinksThreshold.ToString());
			// The run count comes from the static CalviNixHolder.vz. On restore, vz is raised
			// above the stored value.
			holderProps.SetAttribute("runcount", CalviNixHolder.vz.ToString());
			root.AppendChild(holderProps);

            // get all docks and save each one now
			C1Stack docks = CalviNixDock.a(holder.Owner, typeof(CalviNixDock), null);
			// AllCommandDocks is written only when at least one dock is found. Nested docks are
			// appended after the top-level ones and are saved in that order.
			if (docks.Count > 0)
			{
				XmlElement allDocks = doc.CreateElement("AllCommandDocks");
				docks.AddRange(GetNestedDocks(docks));
				foreach (CalviNixDock dock in docks)
				{
					XmlElement dockElement = SaveDock(doc, dock);
					allDocks.AppendChild(dockElement);
				}

				root.AppendChild(allDocks);
			}


            // get all commands in this holder, loop thru and save recent links settings
            XmlElement recentLinks = doc.CreateElement("RecentLinks");
			foreach (CalviNix command in holder.Commands)
			{
				if (command is CalviNixMenu)
				{
					CalviNixMenu menu = (CalviNixMenu)command;
					// A menu's counters are written only while the threshold is above zero and the
					// menu hides non-recent links. The RecentLinks element is appended even when
					// it is empty.
					if (holder.RecentLinksThreshold > 0 && menu.HideNonRecentLinks)
					{
						XmlElement linksElement = SaveRecentLinks(doc, menu);
						recentLinks.AppendChild(linksElement);
					}
				}
			}

			root.AppendChild(recentLinks);

			return root.OuterXml;
		}

        /// <summary>
        /// Saves layout for a controller dock
        /// </summary>
        private XmlElement SaveDock(XmlDocument doc, CalviNixDock cDock)
        {
            // get toolbars for this dock
            ArrayList temp = new ArrayList();
            // The dock's Controls and the controls from cDock.c() are merged and sorted by the
            // comparer, top edge first and then left edge, so the BarLayout elements follow the
            // on-screen order.
            temp.AddRange(cDock.Controls);
            temp.AddRange(cDock.c());
            temp.Sort(comparer);


            // The element name has the pattern ID<dock Id>.ToolBars, such as ID3.ToolBars, and
            // RestoreDocks parses the Id back out of it.
            XmlElement dockElement = doc.CreateElement("ID" + cDock.Id.ToString() + ".ToolBars");
            foreach (Control control in temp)
            {
                C1ToolBar toolBar = control as C1ToolBar;
                if (toolBar != null)
                {
                    // Only toolbars bound to this holder, or whose holder's a(holder) returns
                    // true, are written.
                    if (toolBar.CommandHolder == holder || toolBar.CommandHolder.a(holder))
                    {
                        dockElement.AppendChild(SaveToolBar(toolBar, doc));
                    }
                }
            }

            return dockElement;
        }

        /// <summary>
        /// Saves layout for a specific toolbar.
        /// </summary>
        private XmlElement SaveToolBar(C1ToolBar bar, XmlDocument doc)
		{
			XmlElement layout = doc.CreateElement("BarLayout");
			layout.SetAttribute("name", bar.Name);
			layout.SetAttribute("text", bar.Text);

			// A bar hosted in a FloatingForm stores the form's left:top:width:height. A bar
			// sitting directly in a CalviNixDock stores the dock Id and the dock's bounds plus its
			// own bounds. A bar in neither place gets no position attribute.
			Form form = bar.FindForm();

			// Handle detached toolbars
			if (form is FloatingForm)
			{
				layout.SetAttribute(
					"floating", 
					form.Left.ToString() + ":" + form.Top.ToString() + ":" + form.Width.ToString() + ":" + form.Height.ToString());

			}

			// Handle docked toolbars
			else if (bar.Parent is CalviNixDock)
			{
				CalviNixDock dock = bar.Parent as CalviNixDock;

				layout.SetAttribute(
					"docker",
					dock.Id.ToString() + ":" + dock.Left.ToString() + ":" + dock.Top.ToString() + ":" + dock.Width.ToString() + ":" + dock.Height.ToString());

				layout.SetAttribute(
					"control", 
					bar.Left.ToString() + ":" + bar.Top.ToString() + ":" + bar.Width.ToString() + ":" + bar.Height.ToString());
			}

			layout.SetAttribute("Visible", bar.WinVisible.ToString());
			ICommandBarHost pBarHolder = bar as ICommandBarHost;
			layout.SetAttribute("ButtonLookHorz",bar.ButtonLookHorz.ToString());
			layout.SetAttribute("ButtonLookVert",bar.ButtonLookVert.ToString());
			layout.SetAttribute("ButtonLayoutVert",bar.ButtonLayoutVert.ToString());
			layout.SetAttribute("ButtonLayoutHorz",bar.ButtonLayoutHorz.ToString());
			layout.SetAttribute("ButtonAlign",bar.ButtonAlign.ToString());
			layout.SetAttribute("ShowCustBtn",bar.CustomizeButton.ToString());
			layout.SetAttribute("ShowToolTips",bar.ShowToolTips.ToString());
			layout.SetAttribute("BackImgInBar",bar.BackImageInImageBar.ToString());
			layout.SetAttribute("Wrap",bar.Wrap.ToString());
			layout.SetAttribute("WrapText",bar.WrapText.ToString());
			layout.SetAttribute("ButtonWidth",bar.ButtonWidth.ToString());
			layout.SetAttribute("MinBtnSize",bar.MinButtonSize.ToString());
			layout.SetAttribute("CustOptions",((int)bar.CustomizeOptions).ToString());
			// A back color equal to pBarHolder.l().e() is stored as an empty string, and
			// RestoreToolBar turns an empty value into ResetBackColor. The fore color is handled
			// the same way against at().
			if(bar.BackColor == pBarHolder.l().e())
			{
				layout.SetAttribute("BackColor","");
			}
			else
			{
				layout.SetAttribute("BackColor",ColorToString(bar.BackColor));
			}
			if(bar.ForeColor == pBarHolder.l().at())
			{
				layout.SetAttribute("ForeColor","");
			}
			else
			{
				layout.SetAttribute("ForeColor",ColorToString(bar.ForeColor));
			}
			// The size uses the invariant culture, giving text such as Tahoma:8.25:Bold, Italic.
			// On restore, the style text is matched by substring.
			layout.SetAttribute(
				"Font", 
				bar.Font.Name + ":" + bar.Font.Size.ToString(CultureInfo.InvariantCulture) + ":" + bar.Font.Style.ToString());

            // get all links in this bar, save each link
			foreach (CalviNixLink link in pBarHolder.CommandLinks)
			{
				XmlElement linkElement = doc.CreateElement("CalviNixLink");
				// OldCommand, when set, is saved as the command name instead of Command. The
				// optional attributes are written only when they differ from their defaults, and
				// restore keeps the default when an attribute is absent.
				if (link.OldCommand != null)
				{
					linkElement.SetAttribute("Command", link.OldCommand.Name);
				}
				else
				{
					linkElement.SetAttribute("Command", link.Command.Name);
				}
				if (link.ButtonLook != ButtonLookFlags.Default)
				{
					linkElement.SetAttribute("ButtonLook", link.ButtonLook.ToString());
				}
				if (!link.Text.Equals(link.Command.Text))
				{
					linkElement.SetAttribute("Text", link.Text);
				}
				if (link.Delimiter)
				{
					linkElement.SetAttribute("Delim", "true");
				}
				layout.AppendChild(linkElement);
			}

			return layout;
		}

        /// <summary>
        /// Saves recently used links 
        /// </summary>
        private XmlElement SaveRecentLinks(XmlDocument doc, CalviNixMenu menu)
		{
			XmlElement linksElement = doc.CreateElement(menu.Name + ".Links");
			foreach (CalviNixLink link in menu.CommandLinks)
			{
				// Each link becomes an attribute ID<Index> holding clicks:order:runs, such as
				// ID0="3:1:2". RestoreRecentLinks reads it back by the link's position in the
				// collection.
				linksElement.SetAttribute(
					"ID" + link.Index.ToString(), 
					link.ClickCount.ToString() + ":" + link.ClickOrder.ToString() + ":" + link.RunCount.ToString());	
			}

			return linksElement;
		}

		internal void ApplyLinksFromLayout(ICommandBarHost bar, string text, string name)
		{
			// Looks the bar up in the holder's DefaultLayout and, when it is found, replaces all
			// of the bar's links with the stored ones. When no bar matches, the bar is left
			// untouched.
			XmlNode barNode = FindBarNode(text, name);
			if (barNode != null)
			{
				RestoreLinks(barNode, bar, holder);
			}
		}

		/// <summary>
		/// Builds a detached link for the first stored link whose command name resolves in the
		/// holder to the given command, applying the saved look, text and delimiter. Returns null
		/// when the bar or the command is not found. The link is not added to any bar.
		/// </summary>
		internal CalviNixLink FindLink(string text, string name, CalviNix command)
		{
			XmlNode barNode = FindBarNode(text, name);
			if (barNode != null)
			{
				foreach (XmlElement linkElement in barNode.ChildNodes)
				{
					string commandName = linkElement.Attributes["Command"].Value;
					CalviNix found = FindCommand(commandName, holder);
					if (found != null && found == command)
					{
						CalviNixLink link = new CalviNixLink(found);
						string value = linkElement.GetAttribute("ButtonLook");
						if (value.Length > 0)
						{
							link.ButtonLook = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), value, true);
						}
						value = linkElement.GetAttribute("Text");
						if (value.Length > 0)
						{
							link.Text = value;
						}
						value = linkElement.GetAttribute("Delim");
						if (value.Length > 0)
						{
							link.Delimiter = true;
						}
						return link;
					}
				}
			}
			return null;
		}

		private XmlNode FindBarNode(string text, string name)
		{
            // Reads holder.DefaultLayout rather than a passed-in layout. A blank layout returns
            // null, while malformed XML throws from LoadXml to the caller.
            if (ControlHelper.IsNullOrBlank(holder.DefaultLayout))
            {
                return null;
            }

            // Generate an xml documents from DefaultLayout.
			XmlDocument doc = new XmlDocument();
			// With a null XmlResolver, external resources referenced by the XML are not resolved
			// while loading.
			doc.XmlResolver = null;
            doc.LoadXml(holder.DefaultLayout);

			XmlNode docksNode;
            try
            {
                // For a layout with no root element, doc["root"] is null and the chained indexer
                // throws, so the top-level AllCommandDocks element is used instead.
                docksNode = doc["root"]["AllCommandDocks"];
            }
            catch
            {
                docksNode = doc["AllCommandDocks"];
            }

            if (docksNode != null)
			{
				foreach (XmlNode dockNode in docksNode)
				{
					XmlDocument dockDoc = new XmlDocument();
					dockDoc.InnerXml = dockNode.OuterXml;
					foreach (XmlNode groupNode in dockDoc.ChildNodes)
					{
						foreach (XmlNode barNode in groupNode.ChildNodes)
						{
							if (barNode.Name != "BarLayout")
							{
								continue;
							}
							// Each bar is matched by text first, then by name, and the first
							// BarLayout in document order that matches either one wins.
							if (barNode.Attributes["text"].Value == text)
							{
								return barNode;
							}
							if (barNode.Attributes["name"].Value == name)
							{
								return barNode;
							}
						}
					}
				}
			}
			return null;
		}

        /// <summary>
        /// Restore CalviNix holder from a string.
        /// </summary>
		public void RestoreLayout(string layout)
		{
			// An empty bar name makes ApplyLayout restore every bar and dispose the movable ones
			// that go unrestored.
			ApplyLayout(layout, string.Empty);
		}

        /// <summary>
        /// Parses the supplied layout string and restores the settings it holds.
        /// </summary>
		internal void ApplyLayout(string layout, string barName)
		{
            // Skip the default or an empty layout.
            if (layout == "Default" || ControlHelper.IsNullOrBlank(layout))
            {
                return;
            }

            // Every exception from parsing or restoring is swallowed, so a bad layout leaves in
            // place whatever had already been applied.
            try
            {
                // Create xml document to work with
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(layout);

                // from xmldocument, obtain the AllCommandDocks node.
                XmlNode docksNode;
                try
                {
                    // Holder properties and recent links are restored before the docks. A missing
                    // HolderProps or RecentLinks element throws inside this block and sends
                    // control to the catch, which reads a top-level AllCommandDocks element
                    // instead.
                    XmlElement root = doc["root"];
                    docksNode = root["AllCommandDocks"];

                    // Holder properties node
                    XmlElement holderProps = root["HolderProps"];
                    this.RestoreHolderProps(holderProps);

                    // recentlinks
                    XmlNode recentLinks = root["RecentLinks"];
                    this.RestoreRecentLinks(recentLinks);
                }
                catch
                {
                    docksNode = doc["AllCommandDocks"];
                }

                this.RestoreDocks(docksNode, barName);
            }
            catch
            {
            }
		}

        /// <summary>
        /// Parse layout string on the given name, restore toolstrips.
        /// </summary>
		private void RestoreDocks(XmlNode groupNode, string name)
		{
            // find all possible CalviNixDocks in the app
			C1Stack holderDocks = CalviNixDock.a((Control)holder.Owner, typeof(CalviNixDock), null);
			// Nothing is restored when the owner has no docks. The first dock also supplies the
			// lookup for Ids that match no live dock.
			if (holderDocks.Count > 0)
			{
                // add the docks nested in tab draggers
				holderDocks.AddRange(this.GetNestedDocks(holderDocks));

				// Mark all movable toolbars of this holder as not restored
				ArrayList toolBars = new ArrayList();
				// The list passed to holder.a is scanned next. Movable toolbars of this holder are
				// marked not restored so that the sweep at the end can find the ones the layout
				// never mentioned.
				holder.a(toolBars);

				foreach (C1ToolBar toolBar in toolBars)
				{
					if (toolBar.CommandHolder == holder || toolBar.CommandHolder.a(holder))
					{
						if (toolBar.Movable)
						{
							toolBar.Restored = false;
						}
					}
				}
				
				// Loop thru all group nodes recreate controls
				foreach (XmlNode node in groupNode)
				{
					string nodeName = node.Name;
					// An element named ID12.ToolBars gives suffixIndex 4, and Substring(2, 2)
					// yields 12. Names without the suffix are skipped, and a non-numeric Id throws
					// to ApplyLayout's catch.
					int suffixIndex = nodeName.IndexOf(".ToolBars");
					if (suffixIndex > 0)
					{
						nodeName = nodeName.Substring(2, suffixIndex - 2);
						int dockId = int.Parse(nodeName);

						//obtaining a the proper dock
						CalviNixDock pDock = null;
						foreach (CalviNixDock cd in holderDocks)
						{
							if (cd.Id == dockId)
							{
								pDock = cd;
								break;
							}
						}
						// When no live dock has the Id, the result of the first dock's a(dockId)
						// is used, and a null result skips the element.
						if (pDock == null)
						{
							pDock = ((CalviNixDock)holderDocks[0]).a(dockId);
						}

						if (pDock != null)
						{
							// An exception while restoring bars stops only the remaining bars of
							// this dock, and the dock and its children are still invalidated.
							try
							{
                                // Navigate the xmlnodes and recreate toolbar controls
								XmlDocument pDoc = new XmlDocument();
								pDoc.InnerXml = node.OuterXml;
								foreach (XmlNode barNode in pDoc["ID" + pDock.Id.ToString() + ".ToolBars"].ChildNodes)
								{
									this.RestoreToolBar(barNode, pDock, name);
								}
							}
							catch 
							{
							}
							pDock.Invalidate(true);
						}
					}
				}

                // remove all toolbars that were not restored
				if (ControlHelper.IsNullOrBlank(name))
				{
					// The sweep runs only when all bars are restored, so restoring one named bar
					// never disposes any other. Going from the end, it calls VisibleLinks.f() and
					// then disposes each movable toolbar of this holder that is still marked not
					// restored.
					for (int i = toolBars.Count - 1; i >= 0; i--)
					{
						C1ToolBar toolBar = toolBars[i] as C1ToolBar;
						if (toolBar.CommandHolder == holder || toolBar.CommandHolder.a(holder))
						{
							if (toolBar.Movable && !toolBar.Restored)
							{
								toolBar.VisibleLinks.f();
								toolBar.Dispose();
							}
						}
					}
				}
			}
		}

        /// <summary>
        /// Restores a specific toolbar.
        /// </summary>
		private void RestoreToolBar(XmlNode barNode, CalviNixDock commandDock, string name)
		{
			if (barNode.Name != "BarLayout")
			{
				return;
			}
			
			// When the dock is not on a form, this bar is not restored.
			Form pForm = commandDock.FindForm();
			if (pForm == null)
				{return;}

			CalviNixHolder barHolder = holder;

			// The name attribute identifies the bar, and the text attribute is used when the name
			// is blank.
			string barName = barNode.Attributes["name"].Value;
			if(ControlHelper.IsNullOrBlank(barName))
			{
				barName = barNode.Attributes["text"].Value;
			}


			// control container ..
			Control pContainer = holder.Owner;
			// When the owner is a UserControl placed on a form, the whole form is searched, so
			// bars that have moved elsewhere on it are still found.
			if(holder.Owner is UserControl && holder.Owner.FindForm() !=null)
				pContainer = holder.Owner.FindForm();

			Control control = FindControl(pContainer, barName, typeof(C1ToolBar));
			// A non-empty name limits the work to an existing bar whose Text equals that name.
			// Every other bar returns here, and no new toolbar is created.
			if (name != "")
			{
                // Restoring specific toolbar
				if (control == null || control.Text != name)
					return;
			}
			
			// A bar that is in the layout but missing on screen is created in this dock and bound
			// to the holder. It may then be moved to its saved dock or floating form further down.
			if (control == null)
			{
                // Create toolbar if it does not exist.
				C1ToolBar pBar = new C1ToolBar(true);
				commandDock.Controls.Add(pBar);
				pBar.Name = barName;
				pBar.CommandHolder = barHolder;
				control = pBar;
			}

			C1ToolBar toolBar = control as C1ToolBar;
			if (toolBar != null)
			{
                (toolBar as ICommandBarHost).ad().PushLock();

				toolBar.Text = barNode.Attributes["text"].Value;

				XmlAttribute floating = barNode.Attributes["floating"];
				// Visible is forced to true for a floating bar regardless of the saved flag.
				string value = barNode.Attributes["Visible"].Value.ToLower(); 
				control.Visible = value == "true" || floating != null;

				value =  barNode.Attributes["ButtonLookHorz"].Value;
				toolBar.ButtonLookHorz = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), value, true);
				value =  barNode.Attributes["ButtonLookVert"].Value;
				toolBar.ButtonLookVert = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), value, true);
				value =  barNode.Attributes["ButtonLayoutVert"].Value;
				toolBar.ButtonLayoutVert = (ButtonLayoutEnum)Enum.Parse(typeof(ButtonLayoutEnum), value, true);
				value =  barNode.Attributes["ButtonLayoutHorz"].Value;
				toolBar.ButtonLayoutHorz = (ButtonLayoutEnum)Enum.Parse(typeof(ButtonLayoutEnum), value, true);
				// Older layouts may lack the attributes read in this block. The first missing one
				// throws and skips the rest, while the assignments made before it stay.
				try
				{
					value =  barNode.Attributes["ButtonAlign"].Value;
					toolBar.ButtonAlign = (System.Drawing.StringAlignment)Enum.Parse(typeof(System.Drawing.StringAlignment), value, true);
					value =  barNode.Attributes["BackColor"].Value;
					if(!ControlHelper.IsNullOrBlank(value))
						toolBar.BackColor = ParseColor(value);
					else
						toolBar.ResetBackColor();
					value =  barNode.Attributes["ForeColor"].Value;
					if(!ControlHelper.IsNullOrBlank(value))
						toolBar.ForeColor = ParseColor(value);
					else
						toolBar.ResetForeColor();
					value =  barNode.Attributes["ShowToolTips"].Value.ToLower();
					toolBar.ShowToolTips = value == "true";
					value =  barNode.Attributes["BackImgInBar"].Value.ToLower();
					toolBar.BackImageInImageBar = value == "true";
					value =  barNode.Attributes["WrapText"].Value.ToLower();
					toolBar.WrapText = value == "true";
					value =  barNode.Attributes["ButtonWidth"].Value;
					toolBar.ButtonWidth = int.Parse(value);
					value =  barNode.Attributes["MinBtnSize"].Value;
					toolBar.MinButtonSize= int.Parse(value);
					value =  barNode.Attributes["CustOptions"].Value;
					toolBar.CustomizeOptions = (CustomizeOptionsFlags)int.Parse(value);
				}
				catch
				{
					//for backward compatibility:
				}
				// CustomizeButton is held false while the links are rebuilt and is then set from
				// ShowCustBtn.
				toolBar.CustomizeButton = false;
				this.RestoreLinks(barNode, toolBar, barHolder);
				value =  barNode.Attributes["ShowCustBtn"].Value.ToLower();
				toolBar.CustomizeButton = value == "true";
				// The font value is name:size:style, so Tahoma:8.25:Bold, Italic splits into three
				// parts and gives a bold italic 8.25 font. Wrap is restored only inside this
				// block, so it is skipped when the value does not split into exactly three parts.
				string[] fontParts = barNode.Attributes["Font"].Value.Split(separators);
				if (fontParts.Length == 3)
				{
					try
					{
						value =  barNode.Attributes["Wrap"].Value.ToLower();
						toolBar.Wrap = value == "true";
						FontStyle style = FontStyle.Regular;
						if (fontParts[2].IndexOf("Bold") >= 0)
						{
							style |= FontStyle.Bold;
						}
						if (fontParts[2].IndexOf("Italic") >= 0)
						{
							style |= FontStyle.Italic;
						}
						if (fontParts[2].IndexOf("Strikeout") >= 0)
						{
							style |= FontStyle.Strikeout;
						}
						if (fontParts[2].IndexOf("Underline") >= 0)
						{
							style |= FontStyle.Underline;
						}
						// A comma decimal separator is turned into a point before invariant
						// parsing, so 8,25 becomes 8.25.
						string pFont = fontParts[1].Replace(',', '.');
						toolBar.Font = new Font(fontParts[0], float.Parse(pFont, CultureInfo.InvariantCulture), style);
					}
					catch 
					{

					}
				}
				// The bar is marked restored before its position is applied, so a malformed
				// position below still keeps it out of the disposal sweep.
				toolBar.Restored = true;
				(toolBar as ICommandBarHost).ad().PopLock();
				
				//Processing docked and floating toolbars
				if (floating != null)
				{
					// Floating bounds need exactly four parts. Otherwise the bar keeps its current
					// parent, and the reset below is skipped.
					string[] floatingParts = floating.Value.Split(separators);
					if (floatingParts.Length != 4)
					{
						return;
					}
					// A bar that is not already floating is detached and given a new FloatingForm
					// built with the dock's form and the dock, and then the saved bounds are
					// applied.
					FloatingForm floatingForm = control.Parent as FloatingForm;
					if (floatingForm == null)
					{
						control.Parent.Controls.Remove(control);
						floatingForm = new FloatingForm(pForm, Point.Empty, commandDock);
					}

					floatingForm.SuspendLayout();
					floatingForm.Controls.Add(control);
					floatingForm.ResumeLayout(true);
					floatingForm.d();
					floatingForm.Bounds = new Rectangle(int.Parse(floatingParts[0]), int.Parse(floatingParts[1]), int.Parse(floatingParts[2]), int.Parse(floatingParts[3]));
					
					// For an MDI child form the MDI parent is activated, and otherwise the form
					// itself.
					if (pForm.IsMdiChild && pForm.MdiParent != null)
					{
						pForm.MdiParent.Activate();
					}
					else
					{
						pForm.Activate();
					}
					CalviNixDock.az.a(commandDock, floatingForm);
				}
				else
				{
					// A docked bar needs docker as id:left:top:width:height and control as
					// left:top:width:height, for example 2:0:0:800:26 and 0:0:120:26. Any other
					// part count returns here and skips the reset below.
					string[] dockerParts = barNode.Attributes["docker"].Value.Split(separators);
					string[] controlParts = barNode.Attributes["control"].Value.Split(separators);
					if (dockerParts.Length != 5 || controlParts.Length != 4)
					{
						return;
					}

					// The target dock comes from commandDock.a with the saved Id, and a null
					// result leaves the bar where it is.
					CalviNixDock targetDock = commandDock.a(int.Parse(dockerParts[0]));
					if (targetDock != null)
					{
						targetDock.SuspendLayout();
						Control oldParent = control.Parent;
						// Only a bar coming from another parent is moved. It is removed from that
						// parent, an old FloatingForm is closed and disposed, and the dock takes
						// its saved bounds before receiving the bar.
						if (oldParent != targetDock)
						{
							oldParent.Controls.Remove(control);
							if (oldParent is FloatingForm)
							{
								((FloatingForm)oldParent).Close();
								oldParent.Dispose();
							}
							Rectangle dockBounds = new Rectangle(int.Parse(dockerParts[1]), int.Parse(dockerParts[2]), int.Parse(dockerParts[3]), int.Parse(dockerParts[4]));
							targetDock.Bounds = dockBounds;
							targetDock.Controls.Add(control);
						}

						Rectangle barBounds = new Rectangle(int.Parse(controlParts[0]), int.Parse(controlParts[1]), int.Parse(controlParts[2]), int.Parse(controlParts[3]));
						// ManualLocation is always set from the saved bounds. When the bounds
						// already match, ad().Reset() runs instead of a bounds assignment.
						toolBar.ManualLocation = new Point?(barBounds.Location);

						if (!toolBar.Bounds.Equals(barBounds))
						{
							toolBar.Bounds = barBounds;
						}
						else
						{
							(toolBar as ICommandBarHost).ad().Reset();							
						}
						targetDock.ResumeLayout();
					}
				}
				// Runs for each bar that reaches this point while resetOnRestore is set.
				if (this.resetOnRestore)
				{
					toolBar.OnReset(EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// Restores the links of a bar.
        /// </summary>
		private void RestoreLinks(XmlNode node, ICommandBarHost bar, CalviNixHolder commandHolder)
		{
			// All existing links are cleared inside BeginUpdate and EndUpdate and rebuilt in the
			// saved order. A command is looked up by name in commandHolder, then in bar.x() when
			// that differs. An unknown name still adds an empty CalviNixLink, so the link
			// positions are kept.
			bar.CommandLinks.BeginUpdate();
			bar.CommandLinks.ClearAll();

			string value = string.Empty;
			foreach (XmlElement linkElement in node.ChildNodes)
			{
				string commandName = linkElement.Attributes["Command"].Value;
				CalviNix command = FindCommand(commandName, commandHolder);
				if (command == null && bar.x() != null && bar.x() != commandHolder)
				{
					command = FindCommand(commandName, bar.x());
				}
				CalviNixLink link = null;
				if (command != null)
				{
					link = new CalviNixLink(command);
				}
				else
				{
					link = new CalviNixLink();
				}
				bar.CommandLinks.Add(link);
				// GetAttribute returns an empty string for an absent attribute, which leaves the
				// default look, text and delimiter.
				value = linkElement.GetAttribute("ButtonLook");
				if (value.Length > 0)
				{
					link.ButtonLook = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), value, true);
				}
				value = linkElement.GetAttribute("Text");
				if (value.Length > 0)
				{
					link.Text = value;
				}
				value = linkElement.GetAttribute("Delim");
				if (value.Length > 0)
				{
					link.Delimiter = true;
				}
				link.f(bar);
			}
			bar.CommandLinks.EndUpdate();
		}

		private void RestoreHolderProps(XmlElement props)
		{
			// An unknown look name is ignored and a bad runcount counts as 0, but a missing or
			// non-numeric threshold throws out of this method.
			string value = props.GetAttribute("look");
			string smooth = props.GetAttribute("smooth").ToLower();
			try
			{
				holder.VisualStyle = (VisualStyle)Enum.Parse(typeof(VisualStyle), value, true);
			}
			catch
			{
			}
			holder.SmoothImages = smooth == "true";
			value = props.GetAttribute("threshold");
			holder.RecentLinksThreshold = int.Parse(value);
			value = props.GetAttribute("runcount");
			int runCount = 0;
			try
			{
				runCount = int.Parse(value);
			}
			catch
			{
			}
			// The static counter only grows. A stored 5 with vz at 3 sets vz to 6, while a stored
			// 2 leaves it at 3. ShowNonRecentLinks is then true only while RecentLinksRunCount
			// exceeds vz.
			if (runCount >= CalviNixHolder.vz)
			{
				CalviNixHolder.vz = runCount + 1;
			}
			holder.ShowNonRecentLinks = holder.RecentLinksRunCount > CalviNixHolder.vz;
		}

		private void RestoreRecentLinks(XmlNode node)
		{
			foreach (XmlElement linksElement in node)
			{
				string menuName = linksElement.Name;
				// An element named File.Links maps to the menu command File. Counters are applied
				// only while the threshold is above zero, and applying them also turns on
				// HideNonRecentLinks.
				int suffixIndex = menuName.IndexOf(".Links");
				if (suffixIndex > 0)
				{
					menuName = menuName.Substring(0, suffixIndex);
					CalviNixMenu menu = (CalviNixMenu)FindCommand(menuName, holder);
					if (menu != null && holder.RecentLinksThreshold > 0)
					{
						menu.HideNonRecentLinks = true;
						for (int i = 0; i < menu.CommandLinks.Count; i++)
						{
							CalviNixLink link = menu.CommandLinks[i];
							// Attribute ID<i> is read by position i. A missing attribute splits
							// into one part and leaves that link's counters as they were.
							string[] parts = linksElement.GetAttribute("ID" + i.ToString()).Split(separators);


							if (parts.Length == 3)
							{
								try
								{
									link.ClickCount = int.Parse(parts[0]);
									link.ClickOrder = int.Parse(parts[1]);
									link.RunCount = int.Parse(parts[2]);
								}
								catch
								{
								}
							}
						}
						menu.CommandLinks.e();
					}
				}
			}
		}

		private ICollection GetNestedDocks(C1Stack docks)
		{
			// Collects the docks that CalviNixDock.a finds inside each FloatingHost of every given
			// dock's TabDraggers, going one level deep. The caller appends them to its own list.
			ArrayList temp = new ArrayList();

			foreach (CalviNixDock dock in docks)
			{
				foreach (FloatingHost dragger in dock.TabDraggers)
				{
					temp.AddRange(CalviNixDock.a(dragger, typeof(CalviNixDock), null));
				}
			}   
          
			return temp;
		}

		private string ColorToString(Color color)
		{
			// Empty and Transparent map to an empty string, which restore treats as a reset. Both
			// branches produce hex ARGB text, because rebuilding a named color through FromArgb
			// drops its name, so Red gives ffff0000.
			if (color.IsEmpty || color.Name == "Transparent")
			{
				return "";
			}
			string result = "";
			if (color.IsNamedColor)
			{
				result = Color.FromArgb(color.ToArgb()).Name;
			}
			else
			{
				result = color.Name;
			}
			return result;
		}

		private Color ParseColor(string value)
		{
			// Hex text such as ffff0000 parses to -65536 and yields red. Unparsable text leaves
			// argb at 0, which is fully transparent black.
			int argb = 0;
			try
			{
				argb = int.Parse(value, NumberStyles.HexNumber);
			}
			catch
			{
			}

			return Color.FromArgb(argb);
		}

		private Control FindControl(Control parent, string text, Type type)
		{
            // Searches depth first and returns the first control of the type whose Text or Name
            // equals text, and a blank text returns null. Inside a CalviNixDock it checks dock.c()
            // first, then the C1DockingTab content of each tab dragger, then the dock's own
            // children. MdiClient subtrees are not searched.
            if (ControlHelper.IsNullOrBlank(text))
            {
                return null;
            }

			foreach (Control child in parent.Controls)
			{
				if (type.IsAssignableFrom(child.GetType()))
				{
					if (child.Text == text || child.Name == text)
					{
						return child;
					}
				}

				Control found = null;
				if (child is CalviNixDock)
				{
					CalviNixDock dock = (CalviNixDock)child;
					foreach (Control hidden in dock.c())
					{
						if (type.IsAssignableFrom(hidden.GetType()))
						{
							if (hidden.Text == text || hidden.Name == text)
							{
								return hidden;
							}
						}
					}

					foreach (FloatingHost dragger in dock.TabDraggers)
					{
						if (dragger.Controls.Count > 0 && dragger.Controls[0] is C1DockingTab)
						{
							found = FindControl(dragger.Controls[0], text, type);
							if (found != null)
							{
								break;
							}
						}
					}

					if (found == null)
					{
						found = FindControl(child, text, type);
					}
				}
				else if (!(child is MdiClient) && child.Controls.Count > 0)
				{
					found = FindControl(child, text, type);
				}
				if (found != null)
				{
					return found;
				}
			}

			return null;
		}

		private CalviNix FindCommand(string name, CalviNixHolder commandHolder)
		{
			// A linear search by exact Name in which the first match wins, returning null when
			// nothing matches.
			foreach (CalviNix command in commandHolder.Commands)
			{
				if (command.Name == name)
				{
					return command;
				}
			}
			return null;
		}

		private bool ContainsCommand(ICommandBarHost bar, CalviNix command)
		{
			foreach (CalviNixLink link in bar.CommandLinks)
			{
				if (link.Command == command)
				{
					return true;
				}
			}
			return false;
		}

		static char[] separators = new char[]
		{
			':'
		};

		const char Separator = ':';

		private CalviNixHolder holder;
        /// <summary>
        /// Set through SetResetOnRestore, it makes RestoreToolBar call OnReset on the bars it
        /// restores.
        /// </summary>
        private bool resetOnRestore;
        /// <summary>
        /// Used by SaveDock to sort a dock's controls by position.
        /// </summary>
        ControlPositionComparer comparer = new ControlPositionComparer(); 
    }

	/// <summary>
	/// Orders by Top, then Left. Returns 0 when x has no CalviNixDock parent.
	/// </summary>
	internal class ControlPositionComparer : IComparer
	{
		int IComparer.Compare(object x, object y)
		{
			Control pC = x as Control;
			Control pN = y as Control;

			CalviNixDock pCd = pC.Parent as CalviNixDock;
			CalviNixDock pCc = pC.Parent as CalviNixDock;

			int iDiff = 0;
			if(pCd != null && pCc != null)
			{
				// Tops of 10 and 30 give -20, so x sorts first, and equal tops fall back to
				// comparing the left edges.
				iDiff = pC.Bounds.Top - pN.Bounds.Top;
				if(iDiff == 0)
				{
					iDiff = pC.Bounds.Left - pN.Bounds.Left;
				}
			}
			return iDiff;
		}
	}
	#endregion
}
