/*
 * Edits a Visual Studio project during scaffolding: it installs NuGet packages through the
 * component model's installer services, appends a license file to the project XML as a Content
 * item, and builds a version string from this assembly's version. The methods share no state.
 */
using System.Reflection;
using C1.Web.Mvc.Services;
using Microsoft.VisualStudio.ComponentModelHost;
using Microsoft.VisualStudio.Shell;
using NuGet.VisualStudio;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;

namespace C1.Scaffolder.VS
{
    internal class ProjectFileEditor
    {
        public static void AddReferenceAssembly(IServiceProvider serviceProvider, IEnumerable<string> assemblies)
        {
            var scaffolderDescriptor =
                serviceProvider.GetService(typeof (IScaffolderDescriptor)) as Scaffolders.ScaffolderDescriptor;
            var project = scaffolderDescriptor.View.ProjectItem.Project;
            try
            {
                var componentModel = (IComponentModel) Package.GetGlobalService(typeof (SComponentModel));
                var svc = componentModel.GetService<IVsPackageInstallerServices>();
                foreach (var assembly in assemblies)
                {
                    var packageId = assembly;
                    // Each entry is treated as a package ID and installed only if the project
                    // lacks it.
                    if (!svc.IsPackageInstalled(project.Source, packageId))
                    {
                        var installer = componentModel.GetService<IVsPackageInstaller>();
                        installer.InstallPackage(null, project.Source, packageId, null, false);
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        public static void AddLicenselicxFile(MvcProject project, string licenseFilePath)
        {
            StreamReader reader = new StreamReader(project.ProjectFile);
            XDocument xDocument = XDocument.Load(reader);
            // The reader is closed before the project file is rewritten.
            reader.Close();


            // Matching on local-name finds the root Project element whatever MSBuild namespace it
            // uses.
            XElement projectElement = xDocument.XPathSelectElement("/child::node()[local-name()='Project']");
            if (projectElement != null)
            {
                XElement itemGroup = new XElement("ItemGroup");
                // Moving the element into the parent's namespace stops it from being saved with an
                // empty xmlns attribute.
                itemGroup.Name = projectElement.Name.Namespace + itemGroup.Name.LocalName;
                // Every call adds a new ItemGroup, so calling twice adds the entry twice.
                projectElement.Add(itemGroup);
                XElement newItem = new XElement("Content", new XAttribute("Include", licenseFilePath));
                newItem.Name = itemGroup.Name.Namespace + newItem.Name.LocalName;
                itemGroup.Add(newItem);
                // The writer keeps the document's declared encoding, so the saved declaration
                // still matches.
                var writer = new EncodedStringWriter(xDocument.Declaration?.Encoding);
                xDocument.Save(writer);
                FileEditor.ReplaceAllText(project.ProjectFile, writer.ToString());
            }
        }

        public static string GetCurrentVersion(bool isAspNetCore)
        {
            Version assemblyVersion = typeof(ProjectFileEditor).Assembly.GetName().Version;
            Version ver = new Version(isAspNetCore ? 1 : 4, assemblyVersion.Minor, assemblyVersion.Build, assemblyVersion.Revision);
            return ver.ToString();
        }
    }
}
