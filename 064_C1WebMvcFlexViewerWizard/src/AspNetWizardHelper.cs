/*
 * Sets up an ASP.NET (non-Core) project for the viewer wizard by filling in the hooks of
 * WizardHelperBase. When the project is to serve data, RunStartedCore first adds a Startup item
 * and an App_Start/WebApiConfig item, and wires WebApiConfig into Global.asax. It then runs the
 * base step and swaps the .vstemplate for a per-settings copy whose registry key and package
 * versions are resolved. Other overrides add an api handler to Web.config, register view
 * namespaces in the Views Web.config and add missing license lines to a .licx file. After the run,
 * RunFinished sets CopyLocal on the two MVC assemblies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using C1.Web.Mvc.FlexViewerWizard.Localization;
using VSLangProj;

namespace C1.Web.Mvc.FlexViewerWizard
{
    // work under all VS version
    internal class AspNetWizardHelper : WizardHelperBase
    {
        /// <summary>
        /// Assembly names written into new .licx lines and looked up again in RunFinished to set
        /// CopyLocal.
        /// </summary>
        private const string _mvcAsm = "C1.Web.Mvc";
        private const string _mvcViewerAsm = "C1.Web.Mvc.FlexViewer";
        //variables used to replace content in latest vstemplate which supports asp.net 5.
        private const string WebFrameworksRegistry = "AspNetWebFrameworksAndTools5";
        /// <summary>
        /// Placeholder values found in template package version attributes; UpdateWebApiVersion
        /// replaces them with concrete versions chosen by the VS version.
        /// </summary>
        public const string WebApiVersionKey = "$webapiversion$";
        public const string OwinVersionKey = "$owinversion$";
        //The registry in VS2017 default projects
        private const string Vs15WebFrameworksRegistry = "WebStackVS15";

        public AspNetWizardHelper(ProjectEx project, ViewerSettingsBase model, StartupHelperBase startupHelper,
            Dictionary<string, string> replacements)
            : base(project, model, startupHelper, replacements)
        {
        }

        /// <summary>
        /// Together with StartupAppTypeName, this describes the Configuration(IAppBuilder) startup
        /// method to the base class.
        /// </summary>
        public override string StartupConfigMethodName
        {
            get
            {
                return "Configuration";
            }
        }

        public override string StartupAppTypeName
        {
            get
            {
                return "IAppBuilder";
            }
        }

        /// <summary>
        /// The startup code file is created from the embedded resource only when FindItem finds no
        /// item named StartupItemName, so an existing one is never overwritten. The new file goes
        /// in the project root, uses the language's extension and is then added to the project.
        /// </summary>
        protected override void EnsureStartupItem()
        {
            string itemName = FindItem(Project.Project.ProjectItems, StartupItemName);
            if (string.IsNullOrEmpty(itemName))
            {
                string fileName = StartupItemName + CodeProcessor.FileExtension;
                itemName = Path.Combine(Project.ProjectFolder, fileName);
                CreateItemFromResource(ResPrefix + fileName, itemName, Replacements);
                Project.AddItem(fileName);
            }
        }

        protected override void ConfigStartupCore()
        {
            // The getter returns an expression as text rather than a resolved path, and null is
            // passed as ConfigStartup's second argument.
            Func<string> serverPathGetter = () => "AppDomain.CurrentDomain.SetupInformation.ApplicationBase";
            ConfigStartup(serverPathGetter, null);
        }

        protected override void AdjustWebConfig(XDocument doc)
        {
            base.AdjustWebConfig(doc);

            var configurationNode = doc.XPathSelectElement("/configuration");
            var systemWebServerNode = configurationNode.XPathSelectElement("system.webServer");
            if (systemWebServerNode == null)
            {
                systemWebServerNode = new XElement("system.webServer");
                configurationNode.Add(systemWebServerNode);
            }
            var handlersNode = systemWebServerNode.XPathSelectElement("handlers");
            if (handlersNode == null)
            {
                handlersNode = new XElement("handlers");
                systemWebServerNode.Add(handlersNode);
            }

            // Added only if missing, and it comes ahead of the add entry when both are new, so a
            // handler named api inherited from parent configuration is cleared first.
            if (handlersNode.XPathSelectElement("remove[@name='api']") == null)
            {
                var removeNode = new XElement("remove");
                removeNode.SetAttributeValue("name", "api");
                handlersNode.Add(removeNode);
            }

            var addNode = handlersNode.XPathSelectElement("add[@name='api']");
            if (addNode == null)
            {
                addNode = new XElement("add");
                addNode.SetAttributeValue("name", "api");
                handlersNode.Add(addNode);
            }

            addNode.SetAttributeValue("path", "api/*");
            addNode.SetAttributeValue("verb", "*");
            addNode.SetAttributeValue("type", "System.Web.Handlers.TransferRequestHandler");
            addNode.SetAttributeValue("preCondition", "integratedMode,runtimeVersionv4.0");
        }

        /// <summary>
        /// Scans every .licx file in the project root and in Properties for the MVC detector, the
        /// viewer detector (not in beta) and the WebApi detector (service projects only, not beta).
        /// Missing lines are put ahead of the contents of the first .licx found, or of a new
        /// licenses.licx in the root. For example, a non-beta, non-service project that already has
        /// only the MVC line gets one viewer line added on top.
        /// </summary>
        protected override void EnsureLicense()
        {
            var licxFiles = new List<string>();

            licxFiles.AddRange(Directory.GetFiles(Project.ProjectFolder, "*.licx"));

            var propsFolder = Path.Combine(Project.ProjectFolder, "Properties");
            if (Directory.Exists(propsFolder))
            {
                licxFiles.AddRange(Directory.GetFiles(propsFolder, "*.licx"));
            }

            Func<string, string, string> generate = (l, asm) => string.Format("{0}, {1}", l, asm);

            string existedMvcLicenseDetector = null;
            string existedMvcViewerLicenseDetector = null;
            string existedWebApiLicenseDetector = null;
            bool needWebApiLicense = Model.CurrentProjectAsService && !Model.IsBeta;

            // detect 
            int existedResult = 0;
            // Each detector keeps the first file with a line containing its name, and
            // existedResult counts those found. Because the count can reach 3 only when all three
            // detectors are sought, the early exit never fires for non-service projects.
            foreach (var file in licxFiles)
            {
                foreach (var line in File.ReadLines(file))
                {
                    if (existedMvcLicenseDetector == null)
                    {
                        existedMvcLicenseDetector = line.Contains("C1.Web.Mvc.LicenseDetector") ? file : null;
                        if (existedMvcLicenseDetector != null)
                        {
                            existedResult++;
                        }
                    }
                    //VelteNor Web MVC has no mvc viewer license.
                    if (!Model.IsBeta)
                    {
                        if (existedMvcViewerLicenseDetector == null)
                        {
                            existedMvcViewerLicenseDetector = line.Contains("C1.Web.Mvc.Viewer.LicenseDetector") ? file : null;
                            if (existedMvcViewerLicenseDetector != null)
                            {
                                existedResult++;
                            }
                        }
                    }
                    if (needWebApiLicense)
                    {
                        if (existedWebApiLicenseDetector == null)
                        {
                            existedWebApiLicenseDetector = line.Contains(Model.WebApiLicenseDetector) ? file : null;
                            if (existedWebApiLicenseDetector != null)
                            {
                                existedResult++;
                            }
                        }
                    }
                    if (existedResult >= 3)
                    {
                        break;
                    }
                }
                if (existedResult >= 3)
                {
                    break;
                }
            }

            var newLicenses = new List<string>();

            if (existedMvcLicenseDetector == null)
            {
                newLicenses.Add(generate("C1.Web.Mvc.LicenseDetector", _mvcAsm));
            }
            // In beta mode no viewer line is added even though none was found.
            if (existedMvcViewerLicenseDetector == null)
            {
                if (!Model.IsBeta)
                {
                    newLicenses.Add(generate("C1.Web.Mvc.Viewer.LicenseDetector", _mvcViewerAsm));
                }
            }
            if (existedWebApiLicenseDetector == null & needWebApiLicense)
            {
                newLicenses.Add(generate(Model.WebApiLicenseDetector, Model.WebApiAssembly));
            }

            if (!newLicenses.Any())
            {
                return;
            }

            // Files were gathered root first and then Properties, so a root .licx is preferred.
            string licxFile = licxFiles.FirstOrDefault();
            licxFile = licxFile ?? Path.Combine(Project.ProjectFolder, "licenses.licx");

            // New lines go ahead of the original contents, and the whole file is rewritten.
            if (File.Exists(licxFile))
            {
                string[] originLicenses = File.ReadAllLines(licxFile) ?? new string[0];
                newLicenses.AddRange(originLicenses);
            }
            else
            {
                // An empty file is created first so it can be added to the project before the
                // final write fills it.
                File.WriteAllText(licxFile, string.Empty);
                Project.AddItem(Path.GetFileName(licxFile));
            }

            File.WriteAllLines(licxFile, newLicenses);
        }

        /// <summary>
        /// Nothing is done here for ASP.NET Core projects. Otherwise the MVC and viewer references,
        /// when present, are set to copy to the output.
        /// </summary>
        public override void RunFinished()
        {
            // do not need to run again after RunStartedCore
            if (Project.MvcVersion == MvcVersion.AspNetCore)
            {
                return;
            }

            EnsureCopyLocal(_mvcAsm);
            EnsureCopyLocal(_mvcViewerAsm);
        }

        /// <summary>
        /// A reference that is not found is skipped without error.
        /// </summary>
        private void EnsureCopyLocal(string name)
        {
            var reference = Project.FindReference(name);
            if (reference != null)
            {
                reference.CopyLocal = true;
            }
        }

        /// <summary>
        /// Edits Views/Web.config, or Areas/&lt;AreaName&gt;/Views/Web.config when an area is set,
        /// and throws FileNotFoundException if that file is absent. A namespace is added only when
        /// no add element with that namespace already exists, so duplicates in the input are
        /// written once. The file is saved even if nothing changed.
        /// </summary>
        protected override void EnsureNamespaces(IEnumerable<string> namespaces)
        {
            string viewsFolder = string.IsNullOrEmpty(Project.AreaName) ? "Views" : "Areas/" + Project.AreaName + "/Views";

            string webConfigFullPath = Path.Combine(Project.ProjectFolder, viewsFolder, "Web.config");
            if (!File.Exists(webConfigFullPath))
            {
                throw new FileNotFoundException(Resources.FileNotFoundMessage, webConfigFullPath);
            }

            XDocument doc = XDocument.Load(webConfigFullPath);
            // The namespaces element must already exist in the file, because it is used without a
            // null check.
            var namespacesNode = doc.XPathSelectElement("/configuration/system.web.webPages.razor/pages/namespaces");

            Action<string> addNamespaceToNode = ns =>
            {
                var nsNode = namespacesNode.XPathSelectElement(string.Format("add[@namespace='{0}']", ns));
                if (nsNode != null)
                {
                    return;
                }

                nsNode = new XElement("add");
                nsNode.SetAttributeValue("namespace", ns);
                namespacesNode.Add(nsNode);
            };

            foreach (var ns in namespaces)
            {
                addNamespaceToNode(ns);
            }
            doc.Save(webConfigFullPath);
        }

        /// <summary>
        /// Startup and WebApiConfig are created before the base step runs. The template is then
        /// rewritten into a copy named per VS major version, service option and target framework,
        /// e.g. X.vstemplate becomes X.16.service.4.7.2.vstemplate for VS 16 serving data on 4.7.2,
        /// and that path replaces customParams[0].
        /// </summary>
        protected override void RunStartedCore(object[] customParams)
        {
            if (Model.CurrentProjectAsService)
            {
                EnsureStartupItem();
                EnsureWebApiConfig();
            }

            base.RunStartedCore(customParams);

            // reset vstemplate
            var vstemplateFile = customParams[0] as string;
            // Only the major version goes into the name, so 16.x gives "16".
            string vsVersionExtension = Project.VsVersion.Major.ToString();
            // The service option and the target framework shape the copy as well, so a run with
            // other settings makes its own copy.
            string targetFramework;
            // If the key is missing, targetFramework stays null and concatenates as empty, giving
            // X.16.service..vstemplate or X.16..vstemplate.
            Replacements.TryGetValue("$targetframeworkversion$", out targetFramework);
            var vsTemplateNewPath = Path.Combine(Path.GetDirectoryName(vstemplateFile), Path.GetFileNameWithoutExtension(vstemplateFile) + "." + vsVersionExtension
                + (Model.CurrentProjectAsService ? ".service." : ".") + targetFramework + Path.GetExtension(vstemplateFile));
            // An existing copy for these settings is reused unchanged, so later template edits are
            // not picked up while that copy remains.
            if (!File.Exists(vsTemplateNewPath))
            {
                XDocument doc = XDocument.Load(vstemplateFile);
                // The registry key is renamed only for service projects on VS 15 or later.
                if (Model.CurrentProjectAsService && Project.VsVersion >= new Version("15.0"))
                {
                    var vs15WebFrameworksRegistry = Vs15WebFrameworksRegistry.Replace("15", vsVersionExtension);
                    UpdateVsWebFrameworksRegistry(doc, vs15WebFrameworksRegistry);
                }
                //update the version for packge Microsoft.AspNet.WebApi and Owin.
                UpdateWebApiVersion(doc);
                doc.Save(vsTemplateNewPath);
            }

            // The wizard goes on with the rewritten copy in place of the original template.
            customParams[0] = vsTemplateNewPath;
        }

        /// <summary>
        /// Finds the WizardData child whose keyName equals WebFrameworksRegistry and renames that
        /// key. local-name() is used so the template's XML namespace does not matter, and a
        /// template without the entry is left as is.
        /// </summary>
        private void UpdateVsWebFrameworksRegistry(XDocument doc, string VsWebFrameworksRegistry)
        {
            string tagPath = string.Format("/*[local-name()='VSTemplate']/*[local-name()='WizardData']/*[@keyName='{0}']", WebFrameworksRegistry);
            var pathNode = doc.XPathSelectElement(tagPath);
            if (pathNode == null)
            {
                return;
            }
            pathNode.SetAttributeValue("keyName", VsWebFrameworksRegistry);
        }

        /// <summary>
        /// Resolves the $webapiversion$ and $owinversion$ placeholders in template packages
        /// according to the IDE version, then appends the component packages for the VelteNor
        /// WebApi entry.
        /// </summary>
        private void UpdateWebApiVersion(XDocument doc)
        {
            //Get all the packages placed $webapiversion$ version.
            var packageMicrosoftWebApiNode = doc.XPathSelectElements(string.Format("/*[local-name()='VSTemplate']/*[local-name()='WizardData']/*[local-name()='packages']/*[@version='{0}']", WebApiVersionKey));
            bool isVS2019OrHigher = Project.VsVersion >= new Version("16.0");
            if (packageMicrosoftWebApiNode != null)
            {
                //VSTemplate WebApi version: VS2019 or higher needs 5.2.7, earlier versions need 5.2.3
                string microsoftWebApiVersion = isVS2019OrHigher ? "5.2.7" : "5.2.3";
                foreach (var nodeItem in packageMicrosoftWebApiNode)
                {
                    nodeItem.SetAttributeValue("version", microsoftWebApiVersion);
                }
            }
            //Get all the packages placed $owinversion$ version.
            var packageMicrosoftOwinNode = doc.XPathSelectElements(string.Format("/*[local-name()='VSTemplate']/*[local-name()='WizardData']/*[local-name()='packages']/*[@version='{0}']", OwinVersionKey));
            if (packageMicrosoftOwinNode != null)
            {
                //VSTemplate Owin version: VS2019 or higher needs 4.0.0, earlier versions need 3.0.1
                string owinVersion = isVS2019OrHigher ? "4.0.0" : "3.0.1";
                foreach (var nodeItem in packageMicrosoftOwinNode)
                {
                    nodeItem.SetAttributeValue("version", owinVersion);
                }
            }

            //Get the VelteNor WebApi packages tag
            var velteNorNode = doc.XPathSelectElement("/*[local-name()='VSTemplate']/*[local-name()='WizardData']/*[@keyName='VelteNor WebApi']");
            if (velteNorNode == null)
                return;
            // Requires $targetframeworkversion$ in Replacements, in a form Version can parse; the
            // indexer throws if the key is absent.
            var asVersion = new Version(Replacements["$targetframeworkversion$"]);
            var asMinver = new Version("4.5.2");
            var usedForReport = velteNorNode.Attribute("usedFor");
            // A usedFor attribute equal to "report" adds three report packages to the first list
            // and replaces the Pdf web package with the Report one.
            var usedForReportFlag = usedForReport != null && usedForReport.Value == "report";
            var _excel = new List<string> { "C1.ZenraFen", "C1.C1Zip", "C1.Win"
            , "C1.Win.Bitmap", "C1.Win.C1DX", "C1.TorveRex"
            , "C1.ElbeLio", "C1.Win.BeldaTor", "C1.Win.BarCode", "C1.Win.FlexChart" };
            if (usedForReportFlag)
            {
                _excel.AddRange(new string[] { "C1.Win.FlexReport", "C1.Win.DorviRo", "C1.Win.C1SuperTooltip" });
            }

            var referNumber = string.Format("4.{0}.20203.468", "5");
            string[] _web = { "C1.Web.Api", "C1.Web.Api.Document", "C1.Web.Api.Pdf" };
            if (usedForReportFlag)
            {
                _web[2] = "C1.Web.Api.Report";
            }
            var referNumber45 = string.Format("4.{0}.20203.276", "5");
            var referToWebApi45 = "";

            // Below 4.5.2, the first list shrinks to two ids (three for reports) and both version
            // strings use 0 where 5 is used otherwise.
            if (asVersion < asMinver)
            {
                referNumber45 = string.Format("4.{0}.20203.276", "0");
                referNumber = string.Format("4.{0}.20203.457", "0");
                _excel = new List<string>(new string[] { "ZenraFen", "BeldaTor" });
                if (usedForReportFlag)
                {
                    _excel.Add("C1.FlexReport");
                }
                referToWebApi45 = "";
            }
            // Each id becomes a package element with version and skipAssemblyReferences=false,
            // appended under the entry. The first list uses referNumber and the web list uses
            // referNumber45. For example, a 4.7.2 report template gains 13 plus 3 packages, while
            // 4.5 with reports gains 3 plus 3.
            for (int i = 0; i < _excel.Count; i++)
            {
                var components = new XElement("package");
                var attr1 = new XAttribute("id", _excel[i]+ referToWebApi45);
                var attr2 = new XAttribute("version", referNumber);
                var attr3 = new XAttribute("skipAssemblyReferences", false);

                components.Add(attr1);
                components.Add(attr2);
                components.Add(attr3);

                velteNorNode.Add(components);
            }
            for (int j = 0; j < _web.Length; j++)
            {
                var components = new XElement("package");
                var attr1 = new XAttribute("id", _web[j]);
                var attr2 = new XAttribute("version", referNumber45);
                var attr3 = new XAttribute("skipAssemblyReferences", false);

                components.Add(attr1);
                components.Add(attr2);
                components.Add(attr3);

                velteNorNode.Add(components);
            }
        }

        /// <summary>
        /// Drops the whole WizardData element, and with it the package lists and the registry key
        /// entries.
        /// </summary>
        protected override void RemoveWebApiDependencies(XDocument doc)
        {
            var wizardNode = doc.XPathSelectElement("/*[local-name()='VSTemplate']/*[local-name()='WizardData']");
            if (wizardNode != null)
            {
                wizardNode.Remove();
            }
        }

        /// <summary>
        /// Does nothing if App_Start/WebApiConfig already exists, so Global.asax is patched only
        /// together with a newly created config file.
        /// </summary>
        private void EnsureWebApiConfig()
        {
            string configFileName = "WebApiConfig" + CodeProcessor.FileExtension;
            string itemPath = "App_Start/" + configFileName;
            if (Project.ItemExists(itemPath))
            {
                return;
            }

            CreateItemFromResource(ResPrefix + configFileName, Path.Combine(Project.ProjectFolder, itemPath), Replacements);
            Project.AddItem(itemPath);

            SetupGlobalWithWebApi();
        }

        /// <summary>
        /// Prepends a using for System.Web.Http and inserts
        /// GlobalConfiguration.Configure(WebApiConfig.Register) just above the first line that
        /// mentions RegisterAllAreas, at that line's indent. If no such line exists, only the using
        /// is added.
        /// </summary>
        private void SetupGlobalWithWebApi()
        {
            string globalFileName = "Global.asax" + CodeProcessor.FileExtension;
            string itemPath = Path.Combine(Project.ProjectFolder, globalFileName);
            var lines = new List<string>(File.ReadAllLines(itemPath));
            lines.Insert(0, CodeProcessor.CreateUsing("System.Web.Http"));
            for (int i = 0, count = lines.Count; i < count; i++)
            {
                string line = lines[i];
                if (!line.Contains("RegisterAllAreas"))
                {
                    continue;
                }
                // With the default level 0, this returns the matched line's own leading
                // whitespace.
                string indent = CodeProcessor.GetNestedIndent(line);
                string arg = CodeProcessor.CreateActionArg("WebApiConfig.Register");
                lines.Insert(i, indent + CodeProcessor.CreateStatement("GlobalConfiguration.Configure(" + arg + ")"));
                break;
            }
            File.WriteAllLines(itemPath, lines);
        }
    }
}
