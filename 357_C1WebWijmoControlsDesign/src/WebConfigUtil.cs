/*
 * Edits the web project's web.config so that an HTTP handler or module is registered both for the
 * classic pipeline, in system.web/httpHandlers and httpModules through the Configuration API, and
 * for IIS integrated mode, in system.webServer/handlers and modules through raw XML.
 * RegisterHandler and RegisterModule open the configuration, do the classic part and save, then
 * reload the file as XML, add the integrated-mode entry and save again. They finish by dropping
 * the cached state, so each call starts from the file on disk. An entry whose type string matches
 * exactly counts as already registered, while one naming the same type with another assembly
 * string is removed. Errors in either part are swallowed, and with no IWebApplication service
 * nothing happens.
 */
using System;
using System.Web.UI.Design;
using System.Configuration;
using System.Xml;
using System.Web.Configuration;
using System.Collections.Generic;

namespace C1.Web.Wijmo.Controls.Design
{
    internal class WebConfigUtil
    {
        /// <summary>
        /// Slash-separated element paths that EnsureXPathExists walks and creates as needed.
        /// </summary>
        private const string HttpHandlerIIS7LocationPath = "configuration/system.webServer/handlers";
        private const string ModuleIIS7LocationPath = "configuration/system.webServer/modules";
        private const string ValidationIIS7LocationPath = "configuration/system.webServer/validation";

        /// <summary>
        /// _conf and _webConfigXmlDoc are filled by InitConfig and cleared by ResetConfig, so they
        /// hold values only during a single Register call.
        /// </summary>
        private Configuration _conf;
        private XmlDocument _webConfigXmlDoc;
        private IWebApplication _service;

        public WebConfigUtil(IWebApplication service)
        {
            _service = service;
        }

        private void InitConfig()
        {
            // Loads only when nothing is cached and a service exists; otherwise WebConfiguration
            // stays null and the Register methods return early.
            if (_conf == null && _service != null)
            {
                // The argument is isReadOnly, so passing false returns a configuration that can be
                // saved.
                _conf = _service.OpenWebConfiguration(false);
                _webConfigXmlDoc = new XmlDocument();
                _webConfigXmlDoc.Load(_conf.FilePath);
            }
        }

        private void ResetConfig()
        {
            // Clearing the cache makes the next Register call reopen the file, since the XML save
            // bypasses the Configuration object and would leave it out of date.
            _conf = null;
            _webConfigXmlDoc = null;
        }

        private Configuration WebConfiguration
        {
            get { return _conf; }
        }

        private XmlDocument WebConfigXmlDoc
        {
            get { return _webConfigXmlDoc; }
        }

        #region IIS6 configuration
        private bool checkIIS6HttpHandlerExist(string path, Type type)
        {
            // The type string is the type's full name, a comma and space, then the assembly's full
            // display name, so a change in assembly version or key gives a different string.
            string typeString = string.Format("{0}, {1}", type.FullName, type.Assembly.FullName);
            if (WebConfiguration.GetSectionGroup("system.web") == null)
                return false;
            HttpHandlersSection handlerSection = WebConfiguration.GetSection("system.web/httpHandlers") as HttpHandlersSection;
            if (handlerSection == null)
                return false;
            // A same-path entry containing this type's full name but not the exact string counts
            // as stale; its removal reaches the file only when RegisterHandlerForIIS6 saves
            // afterwards.
            List<HttpHandlerAction> staleActions = new List<HttpHandlerAction>();
            foreach (HttpHandlerAction action in handlerSection.Handlers)
            {
                if (action.Path == path)
                {
                    if (action.Type == typeString)
                        return true;
                    // Stale entries are removed once the enumeration of Handlers has finished.
                    if (action.Type.Contains(type.FullName))
                        staleActions.Add(action);
                }
            }
            foreach (HttpHandlerAction staleAction in staleActions)
                handlerSection.Handlers.Remove(staleAction);
            return false;
        }

        private bool checkIIS7HttpHandlerExist(string path, Type type)
        {
            string typeString = string.Format("{0}, {1}", type.FullName, type.Assembly.FullName);
            LoadWebConfigXml();
            // Only the first handlers element anywhere in the document is searched; an exact type
            // match means already registered, and a stale match is removed from the XML.
            XmlNode node = WebConfigXmlDoc.SelectSingleNode("//handlers");
            if (node == null)
                return false;
            XmlNodeList nodeList = node.SelectNodes("add[@path='" + path + "']");
            if (nodeList.Count == 0)
                return false;
            foreach (XmlNode childNode in nodeList)
            {
                if (childNode.Attributes["path"].Value == path)
                {
                    if (childNode.Attributes["type"].Value.Equals(typeString))
                        return true;
                    if (childNode.Attributes["type"].Value.Contains(type.FullName))
                        node.RemoveChild(childNode);
                }
            }
            return false;
        }

        public void RegisterHandler(string name, string path, Type type)
        {
            InitConfig();
            if (WebConfiguration == null)
                return;
            // Order matters: the classic step saves through the Configuration object first, and
            // the integrated-mode step reloads the file afterwards, so its own XML save keeps that
            // change.
            RegisterHandlerForIIS6(WebConfiguration, path, type);
            RegisterHandlerForIIS7(WebConfiguration, name, path, type);
            ResetConfig();
        }

        public void RegisterHandlerForIIS6(Configuration conf, string path, Type type)
        {
            try
            {
                // Precondition: InitConfig must have loaded WebConfiguration, because the check
                // reads that field rather than conf; otherwise the exception is swallowed and
                // nothing is written.
                if (checkIIS6HttpHandlerExist(path, type))
                    return;
                string typeString = string.Format("{0}, {1}", type.FullName, type.Assembly.FullName);
                ConfigurationSectionGroup sectionGroup = conf.GetSectionGroup("system.web");
                if (sectionGroup == null)
                {
                    // A missing system.web group and httpHandlers section are created before the
                    // entry is added.
                    sectionGroup = new ConfigurationSectionGroup();
                    conf.SectionGroups.Add("system.web", sectionGroup);
                }
                HttpHandlersSection handlerSection = conf.GetSection("system.web/httpHandlers") as HttpHandlersSection;
                if (handlerSection == null)
                {
                    handlerSection = new HttpHandlersSection();
                    sectionGroup.Sections.Add("httpHandlers", handlerSection);
                }
                // Verb * covers every HTTP verb, and false is the validate flag for the handler
                // type.
                HttpHandlerAction httpHandlerAction = new HttpHandlerAction(path, typeString, "*", false);
                handlerSection.Handlers.Add(httpHandlerAction);
                // Minimal mode writes only settings that differ from inherited values.
                conf.Save(System.Configuration.ConfigurationSaveMode.Minimal);
            }
            catch (Exception) { }
        }

        private void RegisterHandlerForIIS7(Configuration conf, string name, string path, Type type)
        {
            string typeString = string.Format("{0}, {1}", type.FullName, type.Assembly.FullName);
            try
            {
                // Reloads from disk so the XML includes the entry just saved by the classic step
                // and saving it does not overwrite that change.
                LoadWebConfigXml();
                if (WebConfiguration == null || WebConfigXmlDoc == null)
                    return;
                if (checkIIS7HttpHandlerExist(path, type))
                    return;
                AddHttpHandlerNode(WebConfigXmlDoc, name, path, type);
                WebConfigXmlDoc.Save(conf.FilePath);
            }
            catch (Exception) { }
        }

        private void AddHttpHandlerNode(XmlDocument webConfigXmlDoc, string name, string path, Type type)
        {
            string typeString = string.Format("{0}, {1}", type.FullName, type.Assembly.FullName);
            Dictionary<string, string> handleAttributes = new Dictionary<string, string>();
            handleAttributes["name"] = name;
            handleAttributes["verb"] = "*";
            // preCondition integratedMode limits this entry to the integrated pipeline, leaving
            // the classic pipeline to the system.web entry.
            handleAttributes["preCondition"] = "integratedMode";
            handleAttributes["path"] = path;
            handleAttributes["type"] = typeString;
            XmlNode handlersNode = EnsureXPathExists(webConfigXmlDoc, HttpHandlerIIS7LocationPath);
            // Every handler or module addition also writes the validation setting.
            EnsureValidationElement(webConfigXmlDoc);
            AppendNode(webConfigXmlDoc, handlersNode, handleAttributes, "add");
        }
        #endregion

        #region Module registration
        public void RegisterModule(string name, Type type)
        {
            InitConfig();
            if (WebConfiguration == null)
                return;
            RegisterMoudleForIIS6(WebConfiguration, name, type);
            RegisterMoudleForIIS7(WebConfiguration, name, type);
            ResetConfig();
        }

        private bool checkIIS6HttpModuleExist(Type type)
        {
            string typeString = string.Format("{0}, {1}", type.FullName, type.Assembly.FullName);
            if (WebConfiguration.GetSectionGroup("system.web") == null)
                return false;
            HttpModulesSection moduleSection = WebConfiguration.GetSection("system.web/httpModules") as HttpModulesSection;
            if (moduleSection == null)
                return false;
            // Modules are matched by type alone, with no path, and only the first stale entry is
            // removed before the loop stops, since the collection has just changed.
            foreach (HttpModuleAction action in moduleSection.Modules)
            {
                if (action.Type.Equals(typeString))
                    return true;
                if (action.Type.Contains(type.FullName))
                {
                    moduleSection.Modules.Remove(action);
                    break;
                }
            }
            return false;
        }

        private bool checkIIS7HttpModuleExist(Type type)
        {
            string typeString = string.Format("{0}, {1}", type.FullName, type.Assembly.FullName);
            LoadWebConfigXml();
            XmlNode node = WebConfigXmlDoc.SelectSingleNode("//modules");
            if (node == null)
                return false;
            // Every add entry under the first modules element is checked against the type string
            // only.
            XmlNodeList nodeList = node.SelectNodes("add");
            if (nodeList.Count == 0)
                return false;
            foreach (XmlNode childNode in nodeList)
            {
                if (childNode.Attributes["type"].Value.Equals(typeString))
                    return true;
                if (childNode.Attributes["type"].Value.Contains(type.FullName))
                {
                    node.RemoveChild(childNode);
                }
            }
            return false;
        }

        private void RegisterMoudleForIIS6(Configuration conf, string name, Type type)
        {
            try
            {
                if (checkIIS6HttpModuleExist(type))
                    return;
                string typestr = string.Format("{0}, {1}", type.FullName, type.Assembly.FullName);
                ConfigurationSectionGroup group = conf.GetSectionGroup("system.web");
                if (group == null)
                {
                    group = new ConfigurationSectionGroup();
                    conf.SectionGroups.Add("system.web", group);
                }
                HttpModulesSection moudleSection = conf.GetSection("system.web/httpModules") as HttpModulesSection;
                if (moudleSection == null)
                {
                    moudleSection = new HttpModulesSection();
                    group.Sections.Add("httpModules", moudleSection);
                }
                // The module entry is keyed by the given name.
                HttpModuleAction httpModuleAction = new HttpModuleAction(name, typestr);
                moudleSection.Modules.Add(httpModuleAction);
                conf.Save(System.Configuration.ConfigurationSaveMode.Minimal);
            }
            catch (Exception) { }
        }

        private void RegisterMoudleForIIS7(Configuration conf, string name, Type type)
        {
            string typeString = string.Format("{0}, {1}", type.FullName, type.Assembly.FullName);
            try
            {
                LoadWebConfigXml();
                if (WebConfiguration == null || WebConfigXmlDoc == null)
                    return;
                if (checkIIS7HttpModuleExist(type))
                    return;
                AddHttpModuleNode(WebConfigXmlDoc, name, type);
                WebConfigXmlDoc.Save(conf.FilePath);
            }
            catch (Exception) { }
        }

        private void AddHttpModuleNode(XmlDocument webConfigXmlDoc, string name, Type type)
        {
            string typeString = string.Format("{0}, {1}", type.FullName, type.Assembly.FullName);
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            attributes["name"] = name;
            attributes["type"] = typeString;
            XmlNode modulesNode = EnsureXPathExists(webConfigXmlDoc, ModuleIIS7LocationPath);
            EnsureValidationElement(webConfigXmlDoc);
            AppendNode(webConfigXmlDoc, modulesNode, attributes, "add");
        }
        #endregion

        #region Xml Handling
        private XmlNode EnsureXPathExists(XmlDocument document, string path)
        {
            // Each segment is looked up as a direct child of the current node and created when
            // absent; configuration/system.webServer/handlers on a file with only <configuration>
            // adds system.webServer and handlers beneath it and returns handlers. Existing
            // elements are reused, never duplicated.
            string[] elements = path.Split('/');
            XmlNode namedNode = document;
            foreach (string element in elements)
            {
                XmlElement namedElement = (XmlElement)namedNode.SelectSingleNode(element);
                if (namedElement == null)
                {
                    namedElement = document.CreateElement(element);
                    namedNode.AppendChild(namedElement);
                }
                namedNode = namedElement;
            }
            return namedNode;
        }

        private void UpdateAttribute(XmlDocument document, XmlNode addElement, string attributeName, string attributeValue)
        {
            // Adds the attribute when missing and otherwise overwrites its value, so repeated
            // calls leave a single attribute.
            if (addElement.Attributes[attributeName] == null)
            {
                XmlAttribute attr = document.CreateAttribute(attributeName);
                attr.Value = attributeValue;
                addElement.Attributes.Append(attr);
            }
            else
            {
                addElement.Attributes[attributeName].Value = attributeValue;
            }
        }

        private void AppendNode(XmlDocument webConfigXmlDoc, XmlNode parentNode, Dictionary<string, string> attributes, string nodeName)
        {
            // A new element is always appended, even when an equal one exists; only the earlier
            // existence checks prevent duplicates.
            XmlElement childNode = webConfigXmlDoc.CreateElement(nodeName);
            parentNode.AppendChild(childNode);
            foreach (string key in attributes.Keys)
            {
                UpdateAttribute(webConfigXmlDoc, childNode, key, attributes[key]);
            }
        }

        protected void EnsureValidationElement(XmlDocument webConfigXml)
        {
            // Integrated mode otherwise rejects a config that also carries the system.web handler
            // or module entries written by the classic step.
            XmlNode validationNode = EnsureXPathExists(webConfigXml, ValidationIIS7LocationPath);
            // validateIntegratedModeConfiguration="false"
            UpdateAttribute(webConfigXml, validationNode, "validateIntegratedModeConfiguration", "false");
        }

        private void LoadWebConfigXml()
        {
            // Replaces the in-memory XML with the file's current contents; WebConfiguration must
            // already be loaded by InitConfig.
            WebConfigXmlDoc.Load(WebConfiguration.FilePath);
        }
        #endregion
    }
}
