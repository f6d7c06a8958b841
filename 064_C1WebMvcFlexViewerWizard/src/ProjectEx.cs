/*
 * Wraps the Visual Studio project a template wizard runs against and works out facts about it
 * once, in the constructor: the IDE version, the project itself, its MVC flavour, its target
 * frameworks, its language, and the area and Razor Pages state of the Solution Explorer selection.
 * The constructor's order matters: Project must be set before ProjectFolder or ProjectFile are
 * read, MvcVersion must be known before NetVersions is computed, and AreaName must be set before
 * IsRazorPages, which reads it. The remaining public members find or add references and add or
 * look up files through the same DTE project object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Microsoft.VisualStudio.Shell;
using Newtonsoft.Json.Linq;
using VSLangProj;

namespace C1.Web.Mvc.FlexViewerWizard
{
    internal class ProjectEx
    {
        public ProjectEx(dynamic automationObject)
        {
            // The automation object's Version string is parsed into a Version, so a string that
            // Version cannot parse throws here.
            VsVersion = new Version(automationObject.Version.ToString());

            Microsoft.VisualStudio.OLE.Interop.IServiceProvider serviceProvider = automationObject as Microsoft.VisualStudio.OLE.Interop.IServiceProvider;
            // Wrapping the OLE provider in the managed ServiceProvider lets later code call
            // GetService with a Type.
            ServiceProvider = new ServiceProvider(serviceProvider);
            Project = GetCurrentProject(ServiceProvider);

            MvcVersion = GetMvcVersion();
            // Non-Core projects get an empty array rather than null, so callers such as
            // CheckProjectServiceSupported can enumerate it without a null check.
            NetVersions = MvcVersion == MvcVersion.AspNetCore ? GetNetVersions() : new string[0];
            VsLanguage = GetVsLanguage();

            UpdateFoldersInfo();
        }

        /// <summary>
        /// Prefers project.json and takes each property name under its frameworks object, so
        /// {"frameworks": {"net461": {}, "netcoreapp1.0": {}}} yields ["net461", "netcoreapp1.0"].
        /// Otherwise it reads the first element named exactly TargetFramework from the project
        /// file, so that branch returns at most one entry.
        /// </summary>
        private string[] GetNetVersions()
        {
            List<string> list = new List<string>();
            string filePath = Path.Combine(ProjectFolder, "project.json");
            if (File.Exists(filePath))
            {
                var json = JObject.Parse(File.ReadAllText(filePath));
                // Requires project.json to contain a frameworks key; without it this indexer
                // yields null and the Children call throws.
                foreach (JProperty child in json["frameworks"].Children<JProperty>())
                {
                    list.Add(child.Name);
                }
            }
            else
            {
                var xdoc = XDocument.Load(ProjectFile);
                // Matching on local-name() finds the element whether or not the project file
                // declares an XML namespace.
                var tfm = xdoc.XPathSelectElements("//*[local-name()='TargetFramework']").FirstOrDefault();
                if (tfm != null)
                {
                    list.Add(tfm.Value);
                }
            }

            return list.ToArray();
        }

        public Version VsVersion { get; private set; }

        /// <summary>
        /// Read from the project properties on every access; a value that is not a string gives
        /// null.
        /// </summary>
        public string DefaultNamespace => Project.Properties.Item("DefaultNamespace").Value as string;

        /// <summary>
        /// Scans every reference linearly with an exact, case-sensitive name comparison and returns
        /// null when none matches.
        /// </summary>
        public Reference FindReference(string name)
        {
            var references = (Project.Object as VSProject).References;
            foreach (Reference item in references)
            {
                if (item.Name == name)
                {
                    return item;
                }
            }

            return null;
        }

        public void AddReference(string name)
        {
            (Project.Object as VSProject).References.Add(name);
        }

        /// <summary>
        /// Anything other than a .vbproj file, including an empty ProjectFile, is treated as C#.
        /// </summary>
        private VsLanguage GetVsLanguage()
        {
            if (ProjectFile.EndsWith(".vbproj", StringComparison.OrdinalIgnoreCase))
            {
                return VsLanguage.Vb;
            }
            else
            {
                return VsLanguage.CSharp;
            }
        }

        private MvcVersion GetMvcVersion()
        {
            if (IsAspNetCore())
            {
                return MvcVersion.AspNetCore;
            }
            var webConfigName = Path.Combine(ProjectFolder, "Web.config");
            if (!File.Exists(webConfigName))
            {
                // A non-Core project without a Web.config in the project folder stops the whole
                // constructor with this exception.
                throw new FileNotFoundException(Localization.Resources.FileNotFoundMessage, webConfigName);
            }
            XDocument document = XDocument.Load(webConfigName);

            if (document.XPathSelectElement("/configuration/system.webServer/handlers/add[@name='aspNetCore']") != null)
            {
                return MvcVersion.AspNetCore;
            }

            // local-name() is used because the assemblyBinding elements live in an XML namespace,
            // which plain element names in the path would not match.
            XElement assemblyIdentity = document.XPathSelectElement("/configuration/runtime/*[local-name()='assemblyBinding']/*[local-name()='dependentAssembly']/*[local-name()='assemblyIdentity' and @name='System.Web.Mvc']");
            if (assemblyIdentity == null)
            {
                return MvcVersion.Mvc3;
            }

            XElement bindingRedirect = assemblyIdentity.Parent.XPathSelectElement("*[local-name()='bindingRedirect']");
            if (bindingRedirect == null)
            {
                return MvcVersion.Mvc3;
            }
            XAttribute newVersion = bindingRedirect.Attribute("newVersion");
            if (newVersion == null || string.IsNullOrEmpty(newVersion.Value))
            {
                return MvcVersion.Mvc3;
            }
            // A newVersion value that is not a valid version string makes this constructor throw.
            Version version = new Version(newVersion.Value);

            switch (version.Major)
            {
                case 3:
                default:
                    return MvcVersion.Mvc3;
                case 4:
                    return MvcVersion.Mvc4;
                case 5:
                    return MvcVersion.Mvc5;
            }
        }

        /// <summary>
        /// True for an .xproj project or when any reference name starts with
        /// "microsoft.aspnetcore.", compared case-insensitively by lowering the name; it is
        /// evaluated again by GetIsRazorPages.
        /// </summary>
        private bool IsAspNetCore()
        {
            if (Project.FullName.ToLower().EndsWith(".xproj"))
            {
                return true;
            }
            if (Project.Object is VSProject vsProject)
            {
                foreach (Reference reference in vsProject.References)
                {
                    if (reference.Name.ToLower().StartsWith("microsoft.aspnetcore."))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public VsLanguage VsLanguage { get; private set; }

        public MvcVersion MvcVersion { get; private set; }

        public System.IServiceProvider ServiceProvider { get; private set; }

        public EnvDTE.Project Project { get; private set; }

        /// <summary>
        /// Uses the ProjectItem service first, whose containing project is taken, then falls back
        /// to the first active solution project; returns null when neither is available, after
        /// which members that dereference Project throw.
        /// </summary>
        private static EnvDTE.Project GetCurrentProject(System.IServiceProvider serviceProvider)
        {
            if (serviceProvider.GetService(typeof(EnvDTE.ProjectItem)) is EnvDTE.ProjectItem projectItem)
            {
                return projectItem.ContainingProject;
            }

            if (serviceProvider.GetService(typeof(Microsoft.VisualStudio.Shell.Interop.SDTE)) is EnvDTE80.DTE2 dte)
            {
                Array activeSolutionProjects = (Array)dte.ActiveSolutionProjects;
                if (activeSolutionProjects.Length > 0)
                {
                    return (EnvDTE.Project)activeSolutionProjects.GetValue(0);
                }
            }

            return null;
        }

        public void AddItem(string name)
        {
            // Leading separators are trimmed so Path.Combine does not treat the name as rooted and
            // drop ProjectFolder; "/Views/Home/Index.cshtml" becomes ProjectFolder joined with
            // "Views\Home\Index.cshtml".
            name = Path.Combine(ProjectFolder, name.TrimStart('/', '\\')).Replace('/', '\\');
            Project.ProjectItems.AddFromFile(name);
        }

        /// <summary>
        /// Unlike AddItem, the name is combined without trimming, so it should be relative to the
        /// project folder; it is true for either a directory or a file.
        /// </summary>
        public bool ItemExists(string name)
        {
            var fullName = Path.Combine(ProjectFolder, name);
            return Directory.Exists(fullName) || File.Exists(fullName);
        }

        public string ProjectFolder
        {
            get
            {
                // Any failure reading FullPath gives an empty string, and Path.Combine then leaves
                // paths relative to the process's current directory.
                try
                {
                    return Project.Properties.Item("FullPath").Value as string;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        public string ProjectFile
        {
            get
            {
                // Any failure reading the file name gives an empty string, which GetVsLanguage
                // then treats as C#.
                try
                {
                    return Project.FileName;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        public string[] NetVersions { get; private set; }

        public bool IsRazorPages { get; private set; }

        public string AreaName { get; private set; }

        private void UpdateFoldersInfo()
        {
            // AreaName has to be assigned first because GetIsRazorPages builds its folder path
            // from it.
            AreaName = GetAreaName();
            IsRazorPages = GetIsRazorPages();
        }

        /// <summary>
        /// True only when the Pages folder exists (the root "Pages", or "Areas/Admin/Pages" when
        /// AreaName is "Admin"), the project is ASP.NET Core, and the selection is not inside a
        /// Views folder.
        /// </summary>
        private bool GetIsRazorPages()
        {
            var pages = string.IsNullOrEmpty(AreaName) ? "Pages" : $"Areas/{AreaName}/Pages";
            return ItemExists(pages) && IsAspNetCore() && !GetIsInViews();
        }

        /// <summary>
        /// Takes the segment after a leading "areas" segment, matched case-insensitively, keeping
        /// its own casing: "Areas/Admin/Pages" splits into ["Areas", "Admin", "Pages"] and gives
        /// "Admin", while a bare "Areas" or any other path gives an empty string.
        /// </summary>
        private string GetAreaName()
        {
            var projectItem = GetSelectedProjectItem();
            if (projectItem == null)
            {
                return string.Empty;
            }
            var relativeName = GetRelativeName(projectItem);
            if (string.IsNullOrEmpty(relativeName))
            {
                return string.Empty;
            }
            var parts = relativeName.Split('/', '\\');
            if (parts.Length > 1 && string.Equals(parts[0], "areas", StringComparison.OrdinalIgnoreCase))
            {
                return parts[1];
            }
            return string.Empty;
        }

        /// <summary>
        /// True for a selection under the root Views folder, such as "Views/Home", or under an
        /// area's Views folder, such as "Areas/Admin/Views/Shared".
        /// </summary>
        private bool GetIsInViews()
        {
            var projectItem = GetSelectedProjectItem();
            if (projectItem == null)
            {
                return false;
            }
            var relativeName = GetRelativeName(projectItem);
            if (string.IsNullOrEmpty(relativeName))
            {
                return false;
            }
            var parts = relativeName.Split('/', '\\');
            // String.Split always returns at least one element, so reading parts[0] cannot go out
            // of range.
            if (string.Equals(parts[0], "views", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (parts.Length > 2 &&
                string.Equals(parts[0], "areas", StringComparison.OrdinalIgnoreCase) &&
                string.Equals(parts[2], "views", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null unless the DTE is available and exactly one Solution Explorer item is
        /// selected, and that item is a project item rather than, for example, a project or
        /// solution node.
        /// </summary>
        private EnvDTE.ProjectItem GetSelectedProjectItem()
        {
            if (!(ServiceProvider.GetService(typeof(Microsoft.VisualStudio.Shell.Interop.SDTE)) is EnvDTE80.DTE2 dte))
            {
                return null;
            }

            if (!(dte.ToolWindows.SolutionExplorer.SelectedItems is Array selectedItems) || selectedItems.Length != 1)
            {
                return null;
            }

            if (!(selectedItems.GetValue(0) is EnvDTE.UIHierarchyItem uiHierarchyItem))
            {
                return null;
            }

            return uiHierarchyItem.Object as EnvDTE.ProjectItem;
        }

        private string GetFullName(EnvDTE.ProjectItem pi)
        {
            return (string)pi.Properties.Item("FullPath").Value;
        }

        /// <summary>
        /// Assumes the item's full path begins with ProjectFolder and cuts off that many
        /// characters. With ProjectFolder "C:\App\" trimmed to "C:\App" (6 characters),
        /// "C:\App\Areas\Admin\" becomes "\Areas\Admin\" and then "Areas\Admin\".
        /// </summary>
        private string GetRelativeName(EnvDTE.ProjectItem pi)
        {
            var fileName = GetFullName(pi);
            if (string.IsNullOrEmpty(fileName))
            {
                return string.Empty;
            }
            // we'll ignore first directory separator to pass to the Path.Combine
            return fileName.Substring(ProjectFolder.TrimEnd('/', '\\').Length).TrimStart('/', '\\');
        }
    }
}
