/*
 * Turns the command holder's toolbar layout into an XML string and rebuilds the layout from one.
 * ToState writes a root element holding three parts: holder settings, one element per dock listing
 * its toolbars' bounds, properties and links, and click statistics for recent-link menus.
 * RestoreState reads holder settings before the link statistics, then matches each saved dock
 * element to a live dock by id and finds or creates each toolbar, restoring its properties, links
 * and placement. A full restore clears IsRelayoutSuspended on movable bars, sets it again on each
 * bar it restores, and then disposes the bars left unmarked. Separate helpers read and write
 * appSettings entries in the entry assembly's .config file.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Microsoft.Win32;
using System.Globalization;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;
using C1.Win.CalviNix;

[System.ComponentModel.ToolboxItem(false)]
[System.ComponentModel.DesignTimeVisible(false)]
internal class LayoutSerializer 
{
	#region Constants

	/// <summary>
	/// Joins the numeric and font fields inside one attribute, such as bounds "10:20:300:26";
	/// loading splits on SEPARATOR_CHARS and checks the part count, so a value whose own text
	/// contains this character will not split into the expected number of parts.
	/// </summary>
	private const char PROPERTY_SEPARATOR = ':';

	#endregion

	#region Fields

	private CalviNixHolder	_holder;
	/// <summary>
	/// When true, LoadC1ToolBarState calls OnReset on each bar it finishes restoring; the call is
	/// skipped if the bar's stored bounds are malformed.
	/// </summary>
	private bool			_raiseEventOnReset = false;
	/// <summary>
	/// Shared by every SaveCommandDock call to sort a dock's controls before they are written.
	/// </summary>
	private DockOrderComparer _dockComparer = new DockOrderComparer();
	
	private static char[] SEPARATOR_CHARS = new char[] {PROPERTY_SEPARATOR};

	#endregion

	#region Constructor

	internal LayoutSerializer(CalviNixHolder holder) 
	{
		_holder = holder;
	}

	#endregion

	#region internals

	/// <summary>
	/// If this property is true, after state loaded, the OnReset event will trigger.
	/// </summary>
	internal bool ResetOnLoad
	{
		get { return _raiseEventOnReset; }
		set { _raiseEventOnReset = value; }
	}

	#endregion

	#region Methods

	/// <summary>
	/// Builds the config path as the entry assembly location plus ".config" and returns the full
	/// path through the ref parameter. Any failure returns null, including a missing entry
	/// assembly, a missing file or bad XML.
	/// </summary>
	private XmlDocument GetConfigInfo(ref string absoluteFilePath) 
	{
		try
		{
			FileInfo configFile = new FileInfo(Assembly.GetEntryAssembly().Location + ".config");
			absoluteFilePath = configFile.FullName;
			XmlDocument configXML = new XmlDocument();
			configXML.Load(absoluteFilePath);
			return configXML;
		}
		catch
		{
			return null;
		}
	}

	/// <summary>
	/// Returns the value of the first appSettings "add" entry whose key matches. A null document or
	/// a missing section throws inside the try, and the method returns an empty string; it also
	/// does so when no key matches.
	/// </summary>
	internal string ReadAppSetting(string key)
	{
		string conFilePath = "";
		XmlDocument configXML = GetConfigInfo(ref conFilePath);
		try
		{
			XmlNode appSettings = configXML["configuration"]["appSettings"];
			foreach(XmlNode node in appSettings)
			{
				if(node.Name == "add" && node.Attributes.GetNamedItem("key").Value == key)
					return node.Attributes.GetNamedItem("value").Value;
			}
		}
		catch {}
		return string.Empty;
	}

	/// <summary>
	/// Only overwrites the value of an existing "add" entry and never adds a new one. The file is
	/// saved even when no key matched, and every error, including a null document, is swallowed.
	/// </summary>
	internal void WriteAppSetting(string key, string strValue)
	{
		string conFilePath = "";
		XmlDocument configXML = GetConfigInfo(ref conFilePath);
		try
		{
			XmlNode appSettings = configXML["configuration"]["appSettings"];
			foreach(XmlNode node in appSettings)
			{
				if(node.Name == "add" && node.Attributes.GetNamedItem("key").Value == key)
				{
					node.Attributes.GetNamedItem("value").Value = strValue;
					break;
				}
			}
			configXML.Save(conFilePath);
		}
		catch {}
	}
	
	/// <summary>
	/// Returns the same layout XML that Restore accepts.
	/// </summary>
	public override string ToString()
	{
		return ToState();
	}



	#region SaveState
	/// <summary>
	/// The root element is never attached to doc, so OuterXml yields just the element text with no
	/// XML declaration.
	/// </summary>
	private  string ToState()
	{
		XmlDocument doc = new XmlDocument();
		XmlElement root = doc.CreateElement("root");
		XmlElement holderRoot = doc.CreateElement("HolderProps");
		holderRoot.SetAttribute("look", _holder.VisualStyle.ToString());
		holderRoot.SetAttribute("smooth", _holder.SmoothImages.ToString());
		holderRoot.SetAttribute("threshold", _holder.RecentLinksThreshold.ToString());
		// s_runCount is static, and a load raises it above any saved value, so it only grows
		// across saves and loads.
		holderRoot.SetAttribute("runcount", CalviNixHolder.s_runCount.ToString());
		root.AppendChild(holderRoot);

		// save dockerInfo
		C1Stack dockers = CalviNixDock.CollectDocks(_holder.Owner, typeof(CalviNixDock), null);
		if(dockers.Count > 0)
		{
			XmlElement barsListRoot = doc.CreateElement("AllCommandDocks");
			// Docks inside floating windows are appended so that the toolbars of docked tab strips
			// are saved as well.
			dockers.AddRange(RetrieveTabStripChildDockers(dockers));
			foreach(CalviNixDock dock in dockers)
			{
				XmlElement dockerRoot = SaveCommandDock(doc, dock);
				barsListRoot.AppendChild(dockerRoot);
			}
			root.AppendChild(barsListRoot);
		}
		
		// save Recent Links
		XmlElement recentLinksRoot = doc.CreateElement("RecentLinks");
		foreach(CalviNix cmd in _holder.Commands)
		{
			if(cmd is CalviNixMenu)
			{
				CalviNixMenu menu = (CalviNixMenu)cmd;
				// Only menus that hide non-recent links get an entry, and only while the threshold
				// is positive. The RecentLinks element is appended even when it is empty.
				if(_holder.RecentLinksThreshold > 0 && menu.HideNonRecentLinks)
				{
					XmlElement menuRoot = SaveMenuRun(doc, menu);
					recentLinksRoot.AppendChild(menuRoot);
				}
			}
		}
		root.AppendChild(recentLinksRoot);
		return root.OuterXml;
	}

	/// <summary>
	/// Element name encodes the dock id, for example Id 3 gives "ID3.ToolBars"; DoLoadState
	/// recovers the id by taking the text between index 2 and ".ToolBars".
	/// </summary>
	private XmlElement SaveCommandDock(XmlDocument xmlDoc, CalviNixDock dock)
	{
		ArrayList controls = new ArrayList();
		controls.AddRange(dock.Controls);
		controls.AddRange(dock.GetChildDockStack());
		// Sorting top-then-left saves bars in visual order. Controls not hosted in a CalviNixDock
		// compare equal.
		controls.Sort(_dockComparer);
		XmlElement dockerRoot = xmlDoc.CreateElement("ID" + dock.Id.ToString() + ".ToolBars");
		foreach(Control ctrl in controls)
		{
			C1ToolBar c1Bar = ctrl as C1ToolBar;
			if(c1Bar != null)
			{
				// Skips bars owned by another holder unless that holder is associated with this
				// one.
				if(c1Bar.CommandHolder == _holder || c1Bar.CommandHolder.IsAssociatedWith(_holder))
				{
					dockerRoot.AppendChild(SaveC1ToolBar(c1Bar, xmlDoc));
				}
			}
		}
		return dockerRoot;
	}

	/// <summary>
	/// Writes one BarLayout element holding the bar's name, text, position, display properties and
	/// one CalviNixLink child per command link. LoadC1ToolBarState reads these attributes back by
	/// the same names.
	/// </summary>
	private XmlElement SaveC1ToolBar(C1ToolBar bar, XmlDocument xmlDoc)
	{
		XmlElement bandElement = xmlDoc.CreateElement("BarLayout");
		bandElement.SetAttribute("name", bar.Name);
		bandElement.SetAttribute("text", bar.Text);

		// save window/dock bounds
		Form parent = bar.FindForm() as Form;
		CalviNixDock dock = null;
		// A floating bar stores its host form's bounds as four fields. A docked bar stores the
		// dock as five fields (id then bounds, e.g. "3:0:0:800:26") and its own bounds as four.
		if((parent is DockHost))
		{
			dock = ((DockHost)parent).commandDock;
			bandElement.SetAttribute("floating", 
				parent.Left.ToString() + PROPERTY_SEPARATOR + parent.Top.ToString() + PROPERTY_SEPARATOR + parent.Width.ToString() + PROPERTY_SEPARATOR + parent.Height.ToString());
		}
		else if (bar.Parent is CalviNixDock) 
		{
			dock = bar.Parent as CalviNixDock;
			bandElement.SetAttribute("docker", dock.Id.ToString() + PROPERTY_SEPARATOR 
				+ dock.Left.ToString() + PROPERTY_SEPARATOR 
				+ dock.Top.ToString() + PROPERTY_SEPARATOR
				+ dock.Width.ToString() + PROPERTY_SEPARATOR
				+ dock.Height.ToString());
			bandElement.SetAttribute("control", bar.Left.ToString() + PROPERTY_SEPARATOR 
				+ bar.Top.ToString() + PROPERTY_SEPARATOR
				+ bar.Width.ToString() + PROPERTY_SEPARATOR
				+ bar.Height.ToString());
		}
		// The "Visible" attribute holds IsChildStyle; on load the bar is shown if this is "true"
		// or if the bar is floating.
		bandElement.SetAttribute("Visible", bar.IsChildStyle.ToString());

		// save Bar Properties
		IBarInternal barInternal = bar;
		bandElement.SetAttribute("ButtonLookHorz", bar.ButtonLookHorz.ToString());
		bandElement.SetAttribute("ButtonLookVert", bar.ButtonLookVert.ToString());
		bandElement.SetAttribute("ButtonLayoutVert", bar.ButtonLayoutVert.ToString());
		bandElement.SetAttribute("ButtonLayoutHorz", bar.ButtonLayoutHorz.ToString());
		bandElement.SetAttribute("ButtonAlign", bar.ButtonAlign.ToString());
		bandElement.SetAttribute("ShowCustBtn", bar.CustomizeButton.ToString());
		bandElement.SetAttribute("ShowToolTips", bar.ShowToolTips.ToString());
		bandElement.SetAttribute("BackImgInBar", bar.BackImageInImageBar.ToString());
		bandElement.SetAttribute("Wrap", bar.Wrap.ToString());
		bandElement.SetAttribute("WrapText", bar.WrapText.ToString());
		bandElement.SetAttribute("ButtonWidth", bar.ButtonWidth.ToString());
		bandElement.SetAttribute("MinBtnSize", bar.MinButtonSize.ToString());
		bandElement.SetAttribute("CustOptions", ((int)bar.CustomizeOptions).ToString());
		// A color equal to the style default is stored as an empty string, so loading calls
		// ResetBackColor or ResetForeColor instead of fixing a value.
		if(bar.BackColor == ((IC1StyledControl)barInternal).StyleDescriptor.DefaultBackColor)
			bandElement.SetAttribute("BackColor", "");
		else
			bandElement.SetAttribute("BackColor", ColorToTypeName(bar.BackColor));
		if(bar.ForeColor == ((IC1StyledControl)barInternal).StyleDescriptor.DefaultForeColor)
			bandElement.SetAttribute("ForeColor", "");
		else
			bandElement.SetAttribute("ForeColor", ColorToTypeName(bar.ForeColor));
		// Stored as "Name:Size:Style" with the size in invariant culture, e.g. "Tahoma:8.25:Bold,
		// Italic"; the loader looks for style words as substrings.
		bandElement.SetAttribute("Font", bar.Font.Name + PROPERTY_SEPARATOR 
			+ bar.Font.Size.ToString(CultureInfo.InvariantCulture)
			+ PROPERTY_SEPARATOR 
			+ bar.Font.Style.ToString());

		// save bar links
		foreach(CalviNixLink navBarLink in barInternal.CommandLinks)
		{
			XmlElement buttonLinkNode = xmlDoc.CreateElement("CalviNixLink"); 
			// The fallback command's name takes precedence, so that name is what gets looked up on
			// restore.
			if(navBarLink.FallbackCommand != null)
				buttonLinkNode.SetAttribute("Command", navBarLink.FallbackCommand.Name);
			else
				buttonLinkNode.SetAttribute("Command", navBarLink.Command.Name);
			// Only non-default values are written; on load a missing attribute leaves the new
			// link's default in place.
			if(navBarLink.ButtonLook != ButtonLookFlags.Default)
				buttonLinkNode.SetAttribute("ButtonLook", navBarLink.ButtonLook.ToString());
			if(!navBarLink.Text.Equals(navBarLink.Command.Text))
				buttonLinkNode.SetAttribute("Text", navBarLink.Text);
			if(navBarLink.Delimiter)
				buttonLinkNode.SetAttribute("Delim", "true");

			bandElement.AppendChild(buttonLinkNode);
		}
		return bandElement;
	}

	/// <summary>
	/// Element is "&lt;menu name&gt;.Links" with one attribute per link, "ID&lt;Index&gt;" =
	/// "clicks:order:runs", e.g. ID0="5:2:7". The loader reads "ID" plus each link's position in
	/// the menu.
	/// </summary>
	private XmlElement SaveMenuRun(XmlDocument xmlDoc, CalviNixMenu menu)
	{
		XmlElement menuRun = xmlDoc.CreateElement(menu.Name + ".Links");
		foreach(CalviNixLink link in menu.CommandLinks)
		{
			menuRun.SetAttribute("ID" + link.Index.ToString(), 
				link.ClickCount.ToString() + PROPERTY_SEPARATOR +
				link.ClickOrder.ToString() + PROPERTY_SEPARATOR +
				link.RunCount.ToString());
		}
		return menuRun;
	}

	#endregion

	#region RestoreState

	/// <summary>
	/// Replaces the bar's links with those saved for the matching BarLayout in the holder's
	/// ActualLayout; does nothing when no bar matches.
	/// </summary>
	internal void ApplyBarLinks(IBarInternal barInternal, string recentName, string latestName)
	{
		XmlNode barNode = GetXmlNodeByBarName(recentName, latestName);
		if(barNode != null)
			RestoreButtonLinksState(barNode, barInternal, _holder);
	}

	/// <summary>
	/// Builds a new, unattached link for cmd from the first saved link of the matching bar whose
	/// command name resolves to cmd, copying its look, text and delimiter flag.
	/// </summary>
	internal CalviNixLink FindSavedLink(string recentName, string latestName, CalviNix cmd)
	{
		XmlNode barNode = GetXmlNodeByBarName(recentName, latestName);
		if(barNode != null)
		{
			foreach(XmlElement linkElem in barNode.ChildNodes)
			{
				string cmdName = linkElem.Attributes["Command"].Value;
				CalviNix command = GetCommand(cmdName, _holder);
				if(command != null && command == cmd)
				{
					CalviNixLink cmdLink = new CalviNixLink(command);
					string val = linkElem.GetAttribute("ButtonLook");
					if(val.Length > 0)
						cmdLink.ButtonLook = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), val, true);
					val = linkElem.GetAttribute("Text");
					if(val.Length > 0)
						cmdLink.Text = val;
					val = linkElem.GetAttribute("Delim");
					if(val.Length > 0)
						cmdLink.Delimiter = true;
					return cmdLink;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Reparses ActualLayout on every call. The first BarLayout in document order whose text equals
	/// recentName or whose name equals latestName is returned.
	/// </summary>
	private XmlNode GetXmlNodeByBarName(string recentName, string latestName)
	{
		if(MiscHelper.IsEmptyString(_holder.ActualLayout))
			return null;
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(_holder.ActualLayout);
		XmlNode barsList;
		try
		{
			// For a document without a "root" element, the chained indexer throws, and the catch
			// reads AllCommandDocks from the document top level instead.
			barsList = doc["root"]["AllCommandDocks"];				
		}
		catch
		{
			barsList = doc["AllCommandDocks"];
		}
		if(barsList != null)
		{
			foreach(XmlNode dockerNode in barsList)
			{
				XmlDocument dockerDoc = new XmlDocument();
				// Each dock element is copied into its own document; iterating that document's
				// ChildNodes yields the dock element, whose children are the BarLayout entries.
				dockerDoc.InnerXml = dockerNode.OuterXml;
				foreach (XmlNode dockerNodes in dockerDoc.ChildNodes)
				{
					foreach(XmlNode node in dockerNodes.ChildNodes)
					{
						if(node.Name != "BarLayout")
							continue;
						if(node.Attributes["text"].Value == recentName)
							return node;
						if(node.Attributes["name"].Value == latestName)
							return node;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Restores the whole layout; an empty bar name means every bar is restored and bars left
	/// unmatched are removed.
	/// </summary>
	public void Restore(string restoreInfo)
	{
		RestoreState(restoreInfo, string.Empty);
	}

	// strBarName for restore specified bar
	internal void RestoreState(string restoreInfo, string strBarName)
	{
		// "Default" or an empty string leaves the current layout unchanged.
		if(restoreInfo == "Default" || MiscHelper.IsEmptyString(restoreInfo))
			return;
		// Every error is swallowed, so a failure partway leaves whatever was already restored in
		// place.
		try
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(restoreInfo);
			XmlNode barSection;
			try
			{
				XmlElement root = doc["root"];
				barSection = root["AllCommandDocks"];
				XmlElement holder = root["HolderProps"];
				// Holder properties must load before recent links, because
				// LoadCalviNixHolderLinkState checks the RecentLinksThreshold restored here.
				LoadCalviNixHolderRootState(holder);
				XmlNode recentLinks = root["RecentLinks"];
				LoadCalviNixHolderLinkState(recentLinks);
			}
			catch
			{
				// Reached for the top-level AllCommandDocks form, and also when any step of the
				// rooted form throws, such as a missing HolderProps.
				barSection = doc["AllCommandDocks"];
			}
			DoLoadState(barSection, strBarName);
		}
		catch
		{}
	}

	/// <summary>
	/// Works only when the owner has at least one CalviNixDock; otherwise nothing is restored or
	/// removed.
	/// </summary>
	private void DoLoadState(XmlNode barSection, string strBarName)
	{
		C1Stack dockers = CalviNixDock.CollectDocks(_holder.Owner, typeof(CalviNixDock), null);
		if(dockers.Count > 0)
		{
			dockers.AddRange(RetrieveTabStripChildDockers(dockers));
			ArrayList barList = new ArrayList();
			_holder.CollectToolBars(barList);
			foreach(C1ToolBar bar in barList)
			{
				// Clearing IsRelayoutSuspended marks each movable bar as not yet restored;
				// LoadC1ToolBarState sets it again for every bar it handles.
				if(bar.CommandHolder == _holder || bar.CommandHolder.IsAssociatedWith(_holder))
				{
					if(bar.Movable)
						bar.IsRelayoutSuspended = false;
				}
			}

			foreach(XmlNode node in barSection)
			{
				string name = node.Name;
				int flag = name.IndexOf(".ToolBars");
				if(flag > 0)
				{
					// For "ID12.ToolBars", flag is 4 and Substring(2, 2) gives "12".
					name = name.Substring(2, flag-2);
					int id = int.Parse(name);
					CalviNixDock currDocker = null;
					foreach(CalviNixDock dock in dockers)
					{
						if(dock.Id == id)
						{
							currDocker = dock;
							break;
						}
					}
					if(currDocker == null)
						currDocker = ((CalviNixDock)dockers[0]).FindDockById(id);
					if(currDocker != null)
					{
						try
						{
							XmlDocument dockerDoc = new XmlDocument();
							dockerDoc.InnerXml = node.OuterXml;
							// The element name is rebuilt from the matched dock's Id, which equals
							// the parsed id.
							foreach (XmlNode childNode in dockerDoc["ID"+currDocker.Id.ToString()+".ToolBars"].ChildNodes)
							{
								LoadC1ToolBarState(childNode, currDocker, strBarName);
							}
						}
						catch{}
						// Runs even if restoring this dock's bars threw partway, so the dock
						// repaints with whatever was applied.
						currDocker.Invalidate(true);
					}
				}
			}
			// if it call for reset toolba, remove bar not exists.
			if(MiscHelper.IsEmptyString(strBarName))
			{
				// remove toolbar not exists in xml documnet.
				for(int i = barList.Count-1; i >= 0; i--)
				{
					// Walks backwards because bars are disposed during the loop.
					C1ToolBar bar = barList[i] as C1ToolBar;
					if(bar.CommandHolder == _holder || bar.CommandHolder.IsAssociatedWith(_holder))
					{
						// A bar still unmarked here was not matched by any BarLayout in the XML.
						if(!bar.IsRelayoutSuspended)
						{
							if(bar.Movable)
							{
								bar.VisibleLinksInternal.UnmergeLinks(true);
								bar.Dispose();
							}
							else if (bar.Floating)
							{
								// A non-movable floating bar is detached from its host window,
								// which is unregistered, closed and disposed before the bar.
								DockHost tForm = bar.Parent as DockHost;
								if(tForm != null)
								{
									tForm.StopTimers();
									CalviNixDock.DockManagerInstance.Unregister(tForm);
									tForm.Controls.Remove(bar);
									tForm.Close();
									tForm.Dispose();
								}
								bar.VisibleLinksInternal.UnmergeLinks(true);
								bar.Dispose();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Finds the bar by saved name, or by text when the name is empty, and creates it in parentDock
	/// if none exists. It applies properties and links inside BeginUpdate/EndUpdate, then moves the
	/// bar into a float window or the saved dock.
	/// </summary>
	private void LoadC1ToolBarState(XmlNode barNode, CalviNixDock parentDock, string strBarName)
	{
		if(barNode.Name != "BarLayout")
			return;
		Form dockParentForm = parentDock.FindForm();
		if(dockParentForm == null)
			return;
		// retrieve name info, if the name is empty, the text then be retrieved.
		CalviNixHolder holderBackup = _holder;
		string barName = barNode.Attributes["name"].Value;
		if(MiscHelper.IsEmptyString(barName))
			barName = barNode.Attributes["text"].Value;
		Control dockParentCtrl = _holder.Owner;
		// For a UserControl owner hosted on a form, the search starts from the form so bars docked
		// on the form are found.
		if(_holder.Owner is UserControl && _holder.Owner.FindForm() != null)
			dockParentCtrl = _holder.Owner.FindForm();
		Control ctrl = RetrieveControlByNameOrText(dockParentCtrl, barName, typeof(C1ToolBar));
		// When one bar is restored by name, any other BarLayout is skipped, and so is a bar that
		// does not exist yet.
		if(strBarName != "")
		{
			if(ctrl == null || ctrl.Text != strBarName)
				return;
		}

		C1ToolBar bar;
		if(ctrl == null)
		{
			// A bar that does not exist is created in the current dock and given this holder, so
			// the owner check in DoLoadState's cleanup applies to it.
			bar = new C1ToolBar(true);
			parentDock.Controls.Add(bar);
			bar.Name = barName;
			bar.CommandHolder = holderBackup;
			ctrl = bar;
		}
		bar = ctrl as C1ToolBar;
		if(bar != null)
		{
			((IBarInternal)bar).BarAddIn.BeginUpdate();
			bar.Text = barNode.Attributes["text"].Value;
			// if the docker info exist, the bar is floating
			XmlAttribute floatingAttr = barNode.Attributes["floating"];
			string strVal = barNode.Attributes["Visible"].Value.ToLower();
			// A floating bar is shown whatever the stored Visible value.
			ctrl.Visible = (strVal == "true") || (floatingAttr != null);
			strVal = barNode.Attributes["ButtonLookHorz"].Value;
			bar.ButtonLookHorz = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), strVal, true);
			strVal = barNode.Attributes["ButtonLookVert"].Value;
			bar.ButtonLookVert = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), strVal, true);
			strVal = barNode.Attributes["ButtonLayoutVert"].Value;
			bar.ButtonLayoutVert = (ButtonLayoutEnum)Enum.Parse(typeof(ButtonLayoutEnum), strVal, true);
			strVal = barNode.Attributes["ButtonLayoutHorz"].Value;
			bar.ButtonLayoutHorz = (ButtonLayoutEnum)Enum.Parse(typeof(ButtonLayoutEnum), strVal, true);
			// The first missing or unparsable attribute here skips the remaining ones in the
			// group, which keep their current values.
			try
			{
				strVal = barNode.Attributes["ButtonAlign"].Value;
				bar.ButtonAlign = (StringAlignment)Enum.Parse(typeof(StringAlignment), strVal, true);

				strVal = barNode.Attributes["BackColor"].Value;
				if(!MiscHelper.IsEmptyString(strVal))
					bar.BackColor = TypeNameToColor(strVal);
				else
					bar.ResetBackColor();
				strVal = barNode.Attributes["ForeColor"].Value;
				if(!MiscHelper.IsEmptyString(strVal))
					bar.ForeColor = TypeNameToColor(strVal);
				else
					bar.ResetForeColor();

				strVal = barNode.Attributes["ShowToolTips"].Value.ToLower();
				bar.ShowToolTips = (strVal == "true");
				strVal = barNode.Attributes["BackImgInBar"].Value.ToLower();
				bar.BackImageInImageBar = (strVal == "true");
				strVal = barNode.Attributes["WrapText"].Value.ToLower();
				bar.WrapText = (strVal == "true");
				strVal = barNode.Attributes["ButtonWidth"].Value;
				bar.ButtonWidth = int.Parse(strVal);
				strVal = barNode.Attributes["MinBtnSize"].Value;
				bar.MinButtonSize = int.Parse(strVal);
				strVal = barNode.Attributes["CustOptions"].Value;
				bar.CustomizeOptions = (CustomizeOptionsFlags)int.Parse(strVal);
			}
			catch
			{}
			// CustomizeButton is switched off while links are rebuilt, then set from the saved
			// value.
			bar.CustomizeButton = false;
			RestoreButtonLinksState(barNode, bar, holderBackup);
			strVal = barNode.Attributes["ShowCustBtn"].Value.ToLower();
			bar.CustomizeButton = (strVal == "true");
			// "Tahoma:8,25:Bold" splits into three parts; the comma becomes a dot so the size
			// parses under invariant culture. Wrap is also only restored inside this three-part
			// branch.
			string[] fonts = barNode.Attributes["Font"].Value.Split(SEPARATOR_CHARS);
			if(fonts.Length == 3)
			{
				try
				{
					strVal = barNode.Attributes["Wrap"].Value.ToLower();
					bar.Wrap = strVal == "true";
					FontStyle fs = FontStyle.Regular;
					if(fonts[2].IndexOf("Bold") >= 0)
						fs |= FontStyle.Bold;
					if(fonts[2].IndexOf("Italic") >= 0)
						fs |= FontStyle.Italic;
					if(fonts[2].IndexOf("Strikeout") >= 0)
						fs |= FontStyle.Strikeout;
					if(fonts[2].IndexOf("Underline") >= 0)
						fs |= FontStyle.Underline;
					string decimalPoint = fonts[1].Replace(',', '.');
					bar.Font = new Font(fonts[0], float.Parse(decimalPoint, CultureInfo.InvariantCulture), fs);
				}
				catch{}
			}
			// Marks the bar as restored so DoLoadState's cleanup keeps it.
			bar.IsRelayoutSuspended = true;
			((IBarInternal)bar).BarAddIn.EndUpdate();
			// restore location property. try to Move toolbar into docker.
			if(floatingAttr != null)
			{
				string[] vals = floatingAttr.Value.Split(SEPARATOR_CHARS);
				// A malformed value returns early, skipping placement and OnReset.
				if(vals.Length != 4)
					return;
				// An existing float host is reused; otherwise the bar is removed from its current
				// parent and a new DockHost is created for parentDock.
				DockHost floatForm = ctrl.Parent as DockHost;
				if (floatForm == null)
				{
					ctrl.Parent.Controls.Remove(ctrl);
					floatForm = new DockHost(dockParentForm, Point.Empty, parentDock);
				}
				floatForm.SuspendLayout();
				floatForm.Controls.Add(ctrl);
				floatForm.ResumeLayout(true);
				floatForm.EnablePermanentTopMost();
				floatForm.Bounds = new Rectangle(int.Parse(vals[0]), 
					int.Parse(vals[1]),
					int.Parse(vals[2]),
					int.Parse(vals[3]));
				// The owning form is activated after the float window is shown, or its MDI parent
				// if it is an MDI child.
				if (dockParentForm.IsMdiChild && dockParentForm.MdiParent != null)
					dockParentForm.MdiParent.Activate();
				else
					dockParentForm.Activate();
				// Registering links the float window to parentDock; the docked branch unregisters
				// a host before closing it.
				CalviNixDock.DockManagerInstance.Register(parentDock, floatForm);
			}
			else
			{
				string[] vals = barNode.Attributes["docker"].Value.Split(SEPARATOR_CHARS);
				string[] valsControl = barNode.Attributes["control"].Value.Split(SEPARATOR_CHARS);
				if(vals.Length != 5 || valsControl.Length != 4)
					return;
				// If no dock has the saved id, the bar stays where it is and only OnReset may
				// still run.
				CalviNixDock newDocker = parentDock.FindDockById(int.Parse(vals[0]));
				if(newDocker != null)
				{
					newDocker.SuspendLayout();
					Control oldParent = ctrl.Parent;
					// The saved dock bounds are applied only when the bar moves to a new parent;
					// an old floating host is unregistered, closed and disposed.
					if (oldParent != newDocker)
					{
						oldParent.Controls.Remove(ctrl);
						DockHost tForm = oldParent as DockHost;
						if (tForm != null)
						{
							tForm.StopTimers();
							CalviNixDock.DockManagerInstance.Unregister(tForm);
							tForm.Close();
							tForm.Dispose();
						}

						Rectangle docBounds = new Rectangle(int.Parse(vals[1]),
							int.Parse(vals[2]), 
							int.Parse(vals[3]),
							int.Parse(vals[4]));
						newDocker.Bounds = docBounds;
						newDocker.Controls.Add(ctrl);
					}
					Rectangle ctrlBounds = new Rectangle(int.Parse(valsControl[0]),
						int.Parse(valsControl[1]),
						int.Parse(valsControl[2]),
						int.Parse(valsControl[3]));
					bar.CachedLocation = new Point?(ctrlBounds.Location);
					// Setting equal bounds would change nothing, so layout is requested directly
					// to apply the restored properties.
					if (!bar.Bounds.Equals(ctrlBounds))
					{
						bar.Bounds = ctrlBounds;
					}
					else
					{
						((IBarInternal)bar).BarAddIn.OnLayout();
					}

					newDocker.ResumeLayout();
				}
			}

			if(_raiseEventOnReset)
				bar.OnReset(EventArgs.Empty);
		}
	}

	/// <summary>
	/// Clears the bar's links and rebuilds them in XML order inside a BeginUpdate/EndUpdate batch.
	/// Each command is looked up first in resetHolder, then in the bar's own holder. A name found
	/// in neither still yields an empty link, so link positions are kept.
	/// </summary>
	private void RestoreButtonLinksState(XmlNode buttonsNode, IBarInternal barInternal, CalviNixHolder resetHolder)
	{
		barInternal.CommandLinks.BeginUpdate();
		barInternal.CommandLinks.ClearAll();
		string val = string.Empty;
		foreach(XmlElement linkElem in buttonsNode.ChildNodes)
		{
			string cmdName = linkElem.Attributes["Command"].Value;
			CalviNix command = GetCommand(cmdName, resetHolder);
			if(command == null && barInternal.CommandHolder != null && barInternal.CommandHolder != resetHolder)
				command = GetCommand(cmdName, barInternal.CommandHolder);
			CalviNixLink cmdLink = null;
			if(command != null)
			{
				cmdLink = new CalviNixLink(command);
			}
			else
			{
				cmdLink = new CalviNixLink();
			}
			barInternal.CommandLinks.Add(cmdLink);
			val = linkElem.GetAttribute("ButtonLook");
			if(val.Length > 0)
				cmdLink.ButtonLook = (ButtonLookFlags)Enum.Parse(typeof(ButtonLookFlags), val, true);
			val = linkElem.GetAttribute("Text");
			if(val.Length > 0)
				cmdLink.Text = val;
			val = linkElem.GetAttribute("Delim");
			if(val.Length > 0)
				cmdLink.Delimiter = true;
			cmdLink.RefreshImageState(barInternal);
		}
		barInternal.CommandLinks.EndUpdate();
	}

	/// <summary>
	/// An unknown visual style is ignored, but an unparsable threshold throws to RestoreState.
	/// Example run count: saved 7 with current 3 gives 8, while current 9 stays 9.
	/// </summary>
	private void LoadCalviNixHolderRootState(XmlElement holderRootNode)
	{
		string val = holderRootNode.GetAttribute("look");
		try
		{
			_holder.VisualStyle = (VisualStyle)Enum.Parse(typeof(VisualStyle), val, true);
		}
		catch{}
		val = holderRootNode.GetAttribute("smooth").ToLower();
		_holder.SmoothImages = val == "true";
		val = holderRootNode.GetAttribute("threshold");
		_holder.RecentLinksThreshold = int.Parse(val);
		val = holderRootNode.GetAttribute("runcount");
		int runCount = 0;
		try
		{
			runCount = int.Parse(val);
		}
		catch{}
		if(runCount >= CalviNixHolder.s_runCount)
			CalviNixHolder.s_runCount = runCount + 1;
		_holder.m_runCountExpired = _holder.RecentLinksRunCount > CalviNixHolder.s_runCount;
	}

	/// <summary>
	/// "File.Links" gives menu name "File". Links only get statistics while the threshold is
	/// positive, and a link with no ID attribute splits into one part and keeps its values.
	/// </summary>
	private void LoadCalviNixHolderLinkState(XmlNode linksNode)
	{
		foreach(XmlElement run in linksNode)
		{
			string cmdName = run.Name;
			int flag = cmdName.IndexOf(".Links");
			if(flag > 0)
			{
				cmdName = cmdName.Substring(0, flag);
				CalviNixMenu menu = (CalviNixMenu)GetCommand(cmdName, _holder);
				if(menu != null && _holder.RecentLinksThreshold > 0)
				{
					menu.HideNonRecentLinks = true;
					for(int i = 0; i < menu.CommandLinks.Count; i++)
					{
						CalviNixLink cmdLink = menu.CommandLinks[i];
						string[] vals = run.GetAttribute("ID" + i.ToString()).Split(SEPARATOR_CHARS);
						if(vals.Length == 3)
						{
							try
							{
								cmdLink.ClickCount = int.Parse(vals[0]);
								cmdLink.ClickOrder = int.Parse(vals[1]);
								cmdLink.RunCount = int.Parse(vals[2]);
							}
							catch{}
						}
					}
					menu.CommandLinks.SortIfNeeded();
				}
			}
		}
	}

	/// <summary>
	/// Gathers the docks inside every floating window of the given docks.
	/// </summary>
	private ICollection RetrieveTabStripChildDockers(C1Stack dockList)
	{
		ArrayList infos = new ArrayList();
		foreach(CalviNixDock dock in dockList)
		{
			foreach(FloatingDockForm floatForm in dock.FloatingWindows)
			{
				infos.AddRange(CalviNixDock.CollectDocks(floatForm, typeof(CalviNixDock), null));
			}
		}
		return infos;
	}

	/// <summary>
	/// Empty or transparent colors become "", which the loader treats as the default color. A named
	/// color is first rebuilt from its ARGB value so Name yields hex, e.g. Red gives "ffff0000".
	/// </summary>
	private string ColorToTypeName(Color color)
	{
		if(color.IsEmpty || color.Name == "Transparent")
			return "";
		string argbStr;
		if(color.IsNamedColor)
			argbStr = Color.FromArgb(color.ToArgb()).Name;
		else
			argbStr = color.Name;
		return argbStr;
	}

	/// <summary>
	/// Parses the hex ARGB text, where eight digits parse to a negative int as FromArgb expects.
	/// Unparsable text falls back to 0, which is fully transparent black.
	/// </summary>
	private Color TypeNameToColor(string name)
	{
		int argb = 0;
		try
		{
			argb = int.Parse(name, System.Globalization.NumberStyles.HexNumber);
		}
		catch{}
		return Color.FromArgb(argb);
	}

	/// <summary>
	/// Depth-first search that returns the first control of the given type whose Text or Name
	/// matches. For a dock it checks its child dock stack, then floating windows whose first
	/// control is a C1DockingTab, then the dock's own children. MdiClient contents are not
	/// searched.
	/// </summary>
	private Control RetrieveControlByNameOrText(Control parentCtrl, string nameOrText, Type typeChecker)
	{
		if(MiscHelper.IsEmptyString(nameOrText))
			return null;
		foreach (Control ctrl in parentCtrl.Controls)
		{
			if(typeChecker.IsAssignableFrom(ctrl.GetType()))
			{
				if(ctrl.Text == nameOrText || ctrl.Name == nameOrText)
					return ctrl;
			}
			Control info = null;
			if(ctrl is CalviNixDock)
			{
				CalviNixDock ctrlAsDocker = (CalviNixDock)ctrl;
				foreach(Control childCtrl in ctrlAsDocker.GetChildDockStack())
				{
					if(typeChecker.IsAssignableFrom(childCtrl.GetType()))
					{
						if(childCtrl.Text == nameOrText || childCtrl.Name == nameOrText)
							return childCtrl;
					}
				}
				foreach(FloatingDockForm floatForm in ctrlAsDocker.FloatingWindows)
				{
					if(floatForm.Controls.Count > 0 && floatForm.Controls[0] is C1DockingTab)
					{
						info = RetrieveControlByNameOrText(floatForm.Controls[0], nameOrText, typeChecker);
						if(info != null)
							break;
					}
				}
				if(info == null)
					info = RetrieveControlByNameOrText(ctrl, nameOrText, typeChecker);
			}
			else if (!(ctrl is MdiClient))
			{
				if(ctrl.Controls.Count > 0)
				{
					info = RetrieveControlByNameOrText(ctrl, nameOrText, typeChecker);
				}
			}
			if(info != null)
				return info;
		}
		return null;
	}

	/// <summary>
	/// Linear search that returns the first command with the exact name, or null.
	/// </summary>
	private CalviNix GetCommand(string cmdName, CalviNixHolder cmdHolder)
	{
		foreach(CalviNix cmd in cmdHolder.Commands)
		{
			if(cmd.Name == cmdName)
				return cmd;
		}
		return null;
	}

	/// <summary>
	/// True when any link on the bar already points to cmd.
	/// </summary>
	private bool IsLinkAdded(IBarInternal barInternal, CalviNix cmd)
	{
		foreach(CalviNixLink link in barInternal.CommandLinks)
		{
			if(link.Command == cmd)
				return true;
		}
		return false;
	}
	#endregion

	#endregion
}

/// <summary>
/// Orders controls by Top, then by Left, when both sit directly in a CalviNixDock; for example tops
/// 0 and 26 give -26, so the first bar sorts earlier.
/// </summary>
internal class DockOrderComparer : IComparer
{
	int IComparer.Compare(object x, object y)
	{
		Control firstOne = x as Control;
		Control secondOne = y as Control;
		int result = 0;
		CalviNixDock firstDock = firstOne.Parent as CalviNixDock;
		CalviNixDock secondDock = secondOne.Parent as CalviNixDock;
		if(firstDock != null && secondDock != null)
		{
			result = firstOne.Bounds.Top - secondOne.Bounds.Top;
			if(result == 0)
				result = firstOne.Bounds.Left - secondOne.Bounds.Left;
		}
		return result;
	}	
}
