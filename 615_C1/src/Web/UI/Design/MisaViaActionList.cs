/*
 * Provides the MisaVia smart-tag panel. GetSortedActionItems lists the property items and one
 * action, and each item is bound by name to a member of this class. Property reads and writes go
 * through TypeDescriptor on Component. The action GetDialogsTemplates copies nine embedded .ascx
 * dialog templates into the folder named by DialogsPath, taking each file's text from
 * GetDialogResourceContent. The static helpers GetSite and ResolvePhysicalPath find the design
 * site and turn a virtual path into a disk path.
 */
namespace C1.Web.UI.Design
{
	#region Using
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.Design;
	using System.Web.UI.WebControls;
	using System.IO;
    using System.Text;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Reflection;
	using System.Web.UI.Design.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.Hosting;
	using C1.Web.UI;
	using C1.Web.UI.Design.Localization;
	using C1.Web.UI.Controls;
	using C1.Web.UI.Controls.MisaVia;
	using C1.Web.UI.Controls.MisaVia;
	#endregion

	/// <summary>
	/// Smart-tag panel for MisaVia. Properties go through TypeDescriptor so changes pass through
	/// the designer and support undo and serialization.
	/// </summary>
	internal class MisaViaActionList : BaseDesignerActionList
    {
		#region Properties available in ActionList
		public ScheduleViewEnum ViewType
		{
			get
			{
				return (ScheduleViewEnum)TypeDescriptor.GetProperties(Component)["ViewType"].GetValue(Component);
			}
			set
			{
				TypeDescriptor.GetProperties(Component)["ViewType"].SetValue(Component, value);
			}
		}

		public DateTime SelectedDate
		{
			get
			{
				object selectedDate = TypeDescriptor.GetProperties(Component)["SelectedDate"].GetValue(Component);
				// A null property value yields the current time instead of a cast, so the panel
				// still has a date to show when none is set.
				if (selectedDate != null)
				{
					return (DateTime)selectedDate;
				}
				else
				{
					return DateTime.Now;
				}
			}
			set
			{
				TypeDescriptor.GetProperties(Component)["SelectedDate"].SetValue(Component, value);
			}
		}

		public bool ShowWorkTimeOnly
		{
			get
			{
				return (bool)TypeDescriptor.GetProperties(Component)["ShowWorkTimeOnly"].GetValue(Component);
			}
			set
			{
				TypeDescriptor.GetProperties(Component)["ShowWorkTimeOnly"].SetValue(Component, value);
			}
		}

		public bool ShowViewSelectionBar
		{
			get
			{
				return (bool)TypeDescriptor.GetProperties(Component)["ShowViewSelectionBar"].GetValue(Component);
			}
			set
			{
				TypeDescriptor.GetProperties(Component)["ShowViewSelectionBar"].SetValue(Component, value);
			}
		}

		public bool ShowNavigationBar
		{
			get
			{
				return (bool)TypeDescriptor.GetProperties(Component)["ShowNavigationBar"].GetValue(Component);
			}
			set
			{
				TypeDescriptor.GetProperties(Component)["ShowNavigationBar"].SetValue(Component, value);
			}
		}

		public bool ShowStatusBar
		{
			get
			{
				return (bool)TypeDescriptor.GetProperties(Component)["ShowStatusBar"].GetValue(Component);
			}
			set
			{
				TypeDescriptor.GetProperties(Component)["ShowStatusBar"].SetValue(Component, value);
			}
		}

		public bool ShowReminderForm
		{
			get
			{
				return (bool)TypeDescriptor.GetProperties(Component)["ShowReminderForm"].GetValue(Component);
			}
			set
			{
				TypeDescriptor.GetProperties(Component)["ShowReminderForm"].SetValue(Component, value);
			}
		}

		public Unit Width
		{
			get
			{
				return (Unit)TypeDescriptor.GetProperties(Component)["Width"].GetValue(Component);
			}
			set
			{
				TypeDescriptor.GetProperties(Component)["Width"].SetValue(Component, value);
			}
		}

		public Unit Height
		{
			get
			{
				return (Unit)TypeDescriptor.GetProperties(Component)["Height"].GetValue(Component);
			}
			set
			{
				TypeDescriptor.GetProperties(Component)["Height"].SetValue(Component, value);
			}
        }
		#endregion
		#region Actions

		public void GetDialogsTemplates()
		{
			try
			{
				MisaVia target = this.Component as MisaVia;
				// The site may come from the control or from its nearest ancestor that has one.
				// Without a site the project services cannot be reached, so the action stops with
				// a message.
				ISite site = GetSite(target);
				if ( site == null )
				{
					MessageBox.Show("[e01412] Unable to get ISite service.");
					return;
				}

				IWebApplication webAppService =
					(IWebApplication)site.GetService(typeof(IWebApplication));

				if ( webAppService == null )
				{
					MessageBox.Show("[e01413] Unable to get IWebApplication service.");
					return;
				}


				// The path decides the branch. A path with no ':' and no '..', such as
				// '~/Dialogs', goes through the web project service. Anything else, such as
				// 'C:\Dialogs' or '../Dialogs', is written with System.IO.
				string dialogPath = target.DialogsPath;
				string[] dialogTemplateNames =
					new string[]
					{
						"Appointment.ascx",
						"CategoryEdit.ascx",
						"CategorySelect.ascx",
						"ContactEdit.ascx",
						"ContactSelect.ascx",
						"Recurrence.ascx",
						"Reminder.ascx",
						"ResourceEdit.ascx",
						"ResourceSelect.ascx",
					};

				// if the path doesn't contain a protocol, try and use IWebApplication
				if ( !dialogPath.Contains(":") && !dialogPath.Contains("..") )
				{
					// remove prefix ~/
					dialogPath = dialogPath.Replace("~/", "");
					// Example: '~/Dialogs\Schedule' becomes 'Dialogs/Schedule' here and then
					// splits into 'Dialogs' and 'Schedule'. Empty entries are dropped, so a
					// trailing or doubled slash adds no folder.
					dialogPath = dialogPath.Replace("\\", "/");

					// split path by '/'
					string[] pathParts = dialogPath.Split(new char[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);

					// start with root
					IFolderProjectItem cfr = (IFolderProjectItem)webAppService.GetProjectItemFromUrl("~/");

					// for the each part, create  folder in project directory
					for ( int i = 0; i < pathParts.Length; ++i )
					{
						// Each AddFolder result becomes the parent for the next part, so the
						// folders nest in path order. cfr ends on the deepest folder, and that
						// folder receives the documents.
						cfr = cfr.AddFolder(pathParts[i]);
					}

					// for each dialog, add to folter
					for ( int i = 0; i < dialogTemplateNames.Length; ++i )
					{
						// The project-service path writes UTF-8 bytes; existing files are not
						// checked here.
						cfr.AddDocument(dialogTemplateNames[i],
							new UTF8Encoding().GetBytes(GetDialogResourceContent(dialogTemplateNames[i])));
					}
				}
				else // use the classes available from System.IO
				{
					// ResolvePhysicalPath gets the unmodified DialogsPath. When no site is found
					// it returns the path as written, and DirectoryInfo then resolves that path on
					// its own.
					string phisicalPath = ResolvePhysicalPath(target, target.DialogsPath);
					DirectoryInfo physicalDir = new DirectoryInfo(phisicalPath);
					// if unable to find dir requested, create dir
					if ( !physicalDir.Exists )
					{
						physicalDir.Create();
					}

					// for each dialog, create in dir
					for ( int i = 0; i < dialogTemplateNames.Length; ++i )
					{
						FileInfo fi =
							new FileInfo(physicalDir.FullName + "\\" + dialogTemplateNames[i]);

						// dialog already exists
						if ( fi.Exists )
						{
							// Answering No skips only this template, and the loop goes on with the
							// rest. Answering Yes deletes the existing file before it is written
							// again.
							if ( MessageBox.Show(
									"A file with name " + fi.FullName + " already exists. Do you want to replace it?",
									"Destination File Exists",
									MessageBoxButtons.YesNo) ==
								DialogResult.No ) // if don't want to overwrite, continue on next
							{
								continue;
							}
							else // if overwite, delete first, and add new file
							{
								fi.Delete();
							}
						}

						// create file
						StreamWriter sw = fi.CreateText();

						// write template content
						sw.Write(GetDialogResourceContent(dialogTemplateNames[i]));
						// CreateText writes UTF-8 text. Flush and Close run before the next
						// template, so each file is complete on disk before the loop moves on.
						sw.Flush();
						sw.Close();
					}
				}
			}
			catch ( System.Exception ex2 )
			{
				// Any failure in either branch ends the whole action with one message box, and
				// that includes a missing resource reported by GetDialogResourceContent. Templates
				// written before the failure stay where they are.
				MessageBox.Show("[de01202] " + ex2.Message);
			}
		}

		public string GetDialogResourceContent( string dialogFileName )
		{
			// The resource name is the fixed prefix plus the file name, so 'Reminder.ascx' gives
			// '...DialogTemplates.Reminder.ascx'. The manifest lookup matches names exactly,
			// including case.
			string resourceName = "C1.Web.UI.Controls.MisaVia.Resources.DialogTemplates." + dialogFileName;
			Assembly asm = Assembly.GetAssembly(typeof(MisaVia));

			string text = string.Empty;
			try
			{
				// GetManifestResourceStream returns null for an unknown name, which makes the
				// StreamReader constructor throw. The catch turns that, and any read error, into
				// an HttpException that names the resource.
				using ( StreamReader sw = new StreamReader(asm.GetManifestResourceStream(resourceName)) )
				{
					text = sw.ReadToEnd();
				}
			}
			catch ( System.Exception )
			{
				throw new System.Web.HttpException("Resource " + resourceName + " does not exists in assembly.");
			}

            
            // The raw template text goes through two LoadDialogTemplateCommand passes: assembly
            // names first, then localization strings for this MisaVia component. The result is the
            // text written to disk or to the project.
            text = C1.Web.UI.Controls.MisaVia.Commands.LoadDialogTemplateCommand.ResolveAssemblyNames(text);
		    text = C1.Web.UI.Controls.MisaVia.Commands.LoadDialogTemplateCommand.ResolveLocalizationStrings(text, ( Component as MisaVia));

			return text;
		}
		#endregion

		#region Static Methods
		/// <summary>
		/// Returns the control's own site if it has one, else the site of the nearest ancestor
		/// along the Parent chain, else null.
		/// </summary>
		public static ISite GetSite(System.Web.UI.Control webControl)
		{
			if ( webControl.Site != null )
			{
				return webControl.Site;
			}

			for ( System.Web.UI.Control parent = webControl.Parent; parent != null; parent = parent.Parent )
			{
				if ( parent.Site != null )
				{
					return parent.Site;
				}
			}
			return null;
		}

		/// <summary>
		/// Maps a virtual URL to a physical directory. With no site, the URL comes back unchanged.
		/// When the project has no item for the URL, '~/' is replaced by the root's physical path,
		/// so '~/Dialogs' with root 'C:\Site\' gives 'C:\Site\Dialogs'. Otherwise the item's
		/// physical path is returned with a trailing separator.
		/// </summary>
		public static string ResolvePhysicalPath(System.Web.UI.Control control, string url)
		{
			ISite site = GetSite(control);
			if ( site == null )
			{
				return url;
			}
			IWebApplication service = (IWebApplication)site.GetService(typeof(IWebApplication));
			IProjectItem withUrl = service.GetProjectItemFromUrl(url);
			if ( withUrl == null )
			{
				return url.Replace("~/", service.RootProjectItem.PhysicalPath);
			}
			string physicalPath = withUrl.PhysicalPath;

			// if the phisical path doesn't end with '\\', append it so that developer can specify file names suchs as 'dialogs/dialog.ascx'
			// rather than '/dialogs/dialog.ascx'
			if ( !physicalPath.EndsWith(Path.DirectorySeparatorChar.ToString()) )
			{
				physicalPath += Path.DirectorySeparatorChar;
			}

			return physicalPath;
		}
		#endregion
		#region Constructor
		public MisaViaActionList(MisaViaDesigner parent)
            : base(parent)
        {
        }
		#endregion

		/// <summary>
		/// A new collection is built on every call. Each property item's first argument must match
		/// a property above, and the method item must match GetDialogsTemplates, because the
		/// bindings are resolved by name. The final true also offers the action as a designer verb.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();

			// 'Properties' category items
			items.Add(new DesignerActionPropertyItem("ViewType", C1Localizer.GetString("MisaVia.SmartTag.ViewType"), "Properties"));
			items.Add(new DesignerActionPropertyItem("SelectedDate", C1Localizer.GetString("MisaVia.SmartTag.SelectedDate"), "Properties"));
            items.Add(new DesignerActionPropertyItem("Width", C1Localizer.GetString("MisaVia.SmartTag.Width"), "Properties"));
            items.Add(new DesignerActionPropertyItem("Height", C1Localizer.GetString("MisaVia.SmartTag.Height"), "Properties"));
			items.Add(new DesignerActionPropertyItem("ShowWorkTimeOnly", C1Localizer.GetString("MisaVia.SmartTag.ShowWorkTimeOnly"), "Properties"));
			items.Add(new DesignerActionPropertyItem("ShowReminderForm", C1Localizer.GetString("MisaVia.SmartTag.ShowReminderForm"), "Properties"));
			items.Add(new DesignerActionPropertyItem("ShowViewSelectionBar", C1Localizer.GetString("MisaVia.SmartTag.ShowViewSelectionBar"), "Properties"));
            items.Add(new DesignerActionPropertyItem("ShowNavigationBar", C1Localizer.GetString("MisaVia.SmartTag.ShowNavigationBar"), "Properties"));
			items.Add(new DesignerActionPropertyItem("ShowStatusBar", C1Localizer.GetString("MisaVia.SmartTag.ShowStatusBar"), "Properties"));

			// 'Actions' category items
			items.Add(new DesignerActionMethodItem(this, "GetDialogsTemplates", C1Localizer.GetString("MisaVia.SmartTag.GetDialogsTemplates"), "Actions", C1Localizer.GetString("MisaVia.SmartTag.GetDialogsTemplates"), true));

            base.AddBaseSortedActionItems(items);

            return items;
        }
    }
}
