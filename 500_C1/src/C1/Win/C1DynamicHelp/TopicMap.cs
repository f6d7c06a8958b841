using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.C1DynamicHelp
{
    /// <summary>
    /// A collection control that store elements defined in a particular
    /// UI hierarchy and respective values. This component also provide the
    /// interface to Load and Save collection to external files
    /// </summary>
    public class TopicMap : System.Collections.Generic.Dictionary<object, MapItem>
    {
        /// <summary>
        /// Dynamic items are keyed by path string here and by live element in the base dictionary.
        /// The path entry outlives the element and can be bound again by Refresh.
        /// </summary>
        private Dictionary<string, MapItem> _dynamicItems = new Dictionary<string, MapItem>();
        private List<Conflict> _conflicts = new List<Conflict>();
        private HelpHost _owner;
        private bool _hasChanges;
        private XmlDocument _xmlSource;
        private bool _dataLoaded;

        internal TopicMap()
        {

        }

        #region Public

        /// <summary>
        /// Gets a boolean value indicating whether the TopicMap has changes
        /// </summary>
        public bool HasChanges
        {
            get
            {
                return _hasChanges;
            }
        }

        /// <summary>
        /// Gets and Sets value of the specified HelpItemInfo
        /// </summary>
        public new MapItem this[object uiElement]
        {
            get
            {
                return base[uiElement];
            }
            set
            {
                // The base entry is stored first, because AttachItem(uiElement) reads
                // this[uiElement].
                base[uiElement] = value;
                if (value != null)
                {
                    if (value.ItemType == MapItemType.Dynamic)
                    {
                        string path = _owner.UIElementResolver.GetUIElementPath(uiElement);
                        // An assignment whose path is already known is not re-registered, so the
                        // map is not marked changed.
                        if (!string.IsNullOrEmpty(path) && !_dynamicItems.ContainsKey(path))
                        {
                            value.Assigned = false;
                            _dynamicItems[path] = value;
                            Refresh();
                            _hasChanges = true;
                            OnTopicMapChanged();
                        }
                    }
                    else
                    {
                        AttachItem(uiElement);
                    }
                }
                //Used to update the url with help topic on every non-null indexed set
                if (value != null)
                    AttachItem(value);
            }
        }

        /// <summary>
        /// Makes a new root source for TopicMap.
        /// </summary>
        public XmlDocument XmlSource
        {
            get
            {
                return _xmlSource;
            }
            set
            {
                // A new source is reparsed on the next Refresh through LoadInternal, which
                // discards the dynamic items currently held.
                _hasChanges = false;
                _dataLoaded = false;
                _xmlSource = value;
                Refresh();
            }
        }

        /// <summary>
        /// Returns the conflicts that occured while adding an MapItem to the TopicMap
        /// </summary>
        public Conflict[] Conflicts
        {
            get
            {
                return _conflicts.ToArray();
            }
        }

        /// <summary>
        /// Load the TopicMap from a file
        /// </summary>
        /// <param name="fileName">file to load from</param>
        public void Load(string fileName)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");

            // A missing file is ignored quietly, and the map keeps its current contents.
            if (!File.Exists(fileName)) return;

            XmlDocument doc = new XmlDocument();
            // A null resolver stops the file from pulling in external DTDs or entities while it
            // loads.
            doc.XmlResolver = null;
            doc.Load(fileName);

            _xmlSource = doc;
            _dataLoaded = false;
            _hasChanges = false;

            Refresh();
        }

        /// <summary>
        /// Loads the collection from the default xml file
        /// </summary>
        public void Load()
        {
            // For example, a C1TargetFile of "App.exe" gives "App.exe.xml".
            string filePath = _owner.C1TargetFile + ".xml";
            Load(filePath);
        }

        /// <summary>
        /// Saves the collection to the default xml file
        /// </summary>
        public void Save()
        {
            string filePath = _owner.C1TargetFile + ".xml";
            Save(filePath);
        }

        /// <summary>
        /// Saves the collection to the specified xml file
        /// </summary>
        /// <param name="fileName">file to save collection to</param>
        public void Save(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            XmlDocument doc = new XmlDocument();

            doc.AppendChild(doc.CreateElement("Dictionary"));

            XmlElement items = doc.DocumentElement;


            // Only dynamic items are written. Static items are bound to live objects and cannot be
            // saved.
            foreach (string name in _dynamicItems.Keys)
            {
                XmlElement item = doc.CreateElement("item");
                XmlElement nam = doc.CreateElement("key");
                XmlElement url = doc.CreateElement("value");

                XmlElement eve = doc.CreateElement("events");
                XmlAttribute useDefaultEvents = doc.CreateAttribute("useDefaultEvents");
                eve.Attributes.Append(useDefaultEvents);

                item.AppendChild(nam);
                item.AppendChild(url);
                item.AppendChild(eve);
                items.AppendChild(item);

                MapItem info = _dynamicItems[name];

                url.InnerText = info.Url;
                nam.InnerText = name;
                // The trigger is written as its integer flag value, and LoadInternal reads it back
                // the same way.
                eve.InnerText = ((int)info.HelpTopicTrigger).ToString();
                useDefaultEvents.InnerText = info.UseDefaultTrigger.ToString();

                // The onload element is written only for forms, matching what LoadInternal reads.
                if (info.IsTopLevelControl)
                {
                    XmlElement onload = doc.CreateElement("onload");
                    onload.InnerText = info.ShowDefaultTopicFirst.ToString();
                    item.AppendChild(onload);
                }
            }

            doc.Save(fileName);
            _hasChanges = false;
            OnTopicMapSaved();
        }

        /// <summary>
        /// Refreshes the TopicMap with the current UI Elements on all
        /// forms that are open
        /// </summary>
        public void Refresh()
        {
            if (!_dataLoaded)
            {
                LoadInternal();
            }

            // The keys are copied first because the assignment below can add to _dynamicItems
            // while the loop runs.
            string[] paths = new string[_dynamicItems.Keys.Count];
            _dynamicItems.Keys.CopyTo(paths, 0);

            for (int k = 0; k < paths.Length; k++)
            {
                string path = paths[k];
                MapItem dynInfo = _dynamicItems.ContainsKey(path) ?
                    _dynamicItems[path] : null;

                // This returns rather than continues, so the items after a vanished path are not
                // refreshed in this pass.
                if (dynInfo == null) return;

                // An element whose form has closed is unbound, so the path can be resolved again
                // if the form reopens.
                if (dynInfo.UIElement != null && !UIElementExsits(dynInfo.UIElement))
                {
                    dynInfo.SubscribedOnEvents = HelpTopicTrigger.None;
                    base.Remove(dynInfo.UIElement);
                    dynInfo.Assigned = false;
                    dynInfo.UIElement = null;
                }

                if (!dynInfo.Assigned)
                {
                    if (dynInfo.UIElement == null)
                    {
                        dynInfo.UIElement = _owner.UIElementResolver.FindInOpenForms(path);
                        //This needs to be done here to update the helptopic in case the uielement
                        //is successfully resolved for the path.
                        if (dynInfo.UIElement != null) 
                        {
                            CheckItemForConflict(dynInfo);
                            AttachItem(dynInfo);
                        }
                    }

                    if (dynInfo.UIElement != null)
                    {
                        // For a Dynamic item this indexer assignment stores the base entry and
                        // attaches it. Because the path is already present in _dynamicItems, it
                        // does not call Refresh again.
                        this[dynInfo.UIElement] = dynInfo;
                        AttachItem(dynInfo.UIElement);
                    }
                }
            }
        }

        /// <summary>
        /// Gets a boolean value indicating whether the internal 
        /// dictionary has element for the given string path
        /// </summary>
        /// <param name="path">path to check for</param>
        /// <returns>true if the dictionary has the path, false otherwise</returns>
        public bool Contains(string path)
        {
            return _dynamicItems.ContainsKey(path);
        }

        /// <summary>
        /// Adds an UIElement and the corresponding search path to the dictionary
        /// </summary>
        /// <param name="uiElement">element to add</param>
        /// <param name="info">search path and value</param>
        public void Add(object uiElement, MapItem info)
        {
            if (uiElement == null)
                throw new ArgumentNullException("uiElement");
            if (info == null)
                throw new ArgumentNullException("info");

            // The element given as the argument must already be set on info.UIElement.
            if (uiElement != info.UIElement)
                throw new ArgumentException(Const.UiStrings.UIElementMismatchMessage);

            //if the user is setting the info.ItemType to Static then they
            //are providing us the ui element.
            if (info.ItemType == MapItemType.Static)
            {
                // A second Add for an element already present does not replace the earlier item.
                // It only re-attaches it.
                if (!ContainsKey(uiElement))
                {
                    base.Add(uiElement, info);

                    info.UIElement = uiElement;
                    info.Assigned = false;
                    info.IsTopLevelControl = IsUIElementTopLevelControl(uiElement);

                    CheckItemForConflict(info);
                }

                AttachItem(info.UIElement);
            }
            //otherwise the item is tracked through the string path
            //of its ui element
            else
            {
                string path = _owner.UIElementResolver.GetUIElementPath(info.UIElement);
                if (!_dynamicItems.ContainsKey(path))
                {
                    // Any item type other than Static is forced to Dynamic here.
                    info.ItemType = MapItemType.Dynamic;
                    CheckItemForConflict(info);
                    base[uiElement] = info;

                    info.Assigned = false;
                    info.IsTopLevelControl = IsUIElementTopLevelControl(info.UIElement);

                    _dynamicItems[path] = info;
                    _hasChanges = true;
                    OnTopicMapChanged();
                }
            }

            //used to update info with values on every add
            AttachItem(info);
        }

        private bool IsUIElementTopLevelControl(object uiElement)
        {
            return uiElement is Form;
        }

        /// <summary>
        /// Adds the specified path and associates its control to the dictionary
        /// </summary>
        /// <param name="path">path to add</param>
        /// <param name="info">search path and value</param>
        public void Add(string path, MapItem info)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");
            if (info == null)
                throw new ArgumentNullException("info");

            if (!_dynamicItems.ContainsKey(path))
            {
                info.Assigned = false;
                _dynamicItems[path] = info;
                // Refresh tries to resolve the new path against the open forms straight away.
                Refresh();
                _hasChanges = true;
                OnTopicMapChanged();

                AttachItem(info);
            }
        }

        /// <summary>
        /// Removes the UIElement from TopicMap if present
        /// </summary>
        /// <param name="uiElement">element to remove</param>
        public void Remove(object uiElement)
        {
            if (ContainsKey(uiElement))
            {
                // Only dynamic items change what is saved, so only they set HasChanges.
                if (this[uiElement].ItemType == MapItemType.Dynamic)
                {
                    // The path is recomputed from the live element. If the element has moved, the
                    // old path entry is left behind.
                    string path = _owner.UIElementResolver.GetUIElementPath(uiElement);
                    if (_dynamicItems.ContainsKey(path))
                        _dynamicItems.Remove(path);
                    _hasChanges = true;
                    OnTopicMapChanged();
                }

                base.Remove(uiElement);
            }
        }

        /// <summary>
        /// Removes the given path from the internal dictionary if present
        /// </summary>
        /// <param name="path">path to remove</param>
        public void Remove(string path)
        {
            if (_dynamicItems.ContainsKey(path))
            {
                object ui = _dynamicItems[path].UIElement;
                if (ui != null)
                    base.Remove(ui);
                _dynamicItems.Remove(path);
                _hasChanges = true;
                OnTopicMapChanged();
            }
        }

        /// <summary>
        /// Notifies attachers of the TopicMap that a change in the map has been
        /// detected.
        /// </summary>
        /// <remarks>Use HasChanges along with TopicMapSaved to track changes in 
        /// TopicMap with saving the map.</remarks>
        public event EventHandler TopicMapChanged;

        /// <summary>
        /// Notifies attachers of the TopicMap that the current map contents
        /// has been serailized to a file
        /// </summary>
        public event EventHandler TopicMapSaved;

        #endregion

        #region Protected/Private

        /// <summary>
        /// Raises the TopicMapChanged event
        /// </summary>
        /// <param name="e">arguments to the event</param>
        protected virtual void OnTopicMapChanged(EventArgs e)
        {
            if (TopicMapChanged != null) TopicMapChanged(this, e);
        }

        /// <summary>
        /// Raises the TopicMapSaved event
        /// </summary>
        /// <param name="e">arguments to the event</param>
        protected virtual void OnTopicMapSaved(EventArgs e)
        {
            // The argument e is ignored, and Empty is always passed.
            if (TopicMapSaved != null) TopicMapSaved(this, EventArgs.Empty);
        }

        /// <summary>
        /// An element exists only while its root is an open form. An element whose root is not a
        /// form always counts as gone.
        /// </summary>
        private bool UIElementExsits(object mappedElement)
        {
            object topLevelCtrl = _owner.UIElementResolver.GetRootElement(mappedElement);
            for (int j = 0; j < Application.OpenForms.Count; j++)
            {
                if (Application.OpenForms[j] == topLevelCtrl) return true;
            }
            return false;
        }

        private void LoadInternal()
        {
            if (_dataLoaded) return;

            if (_xmlSource == null)
            {
                Load();
                // With no file, nothing is loaded and _dataLoaded stays false, so every Refresh
                // tries to read the file again.
                if (_xmlSource == null) return;
            }

            //double load (design + run) will avoid attaching controls
            //In such cases restore the default config
            _dynamicItems.Clear();

            //Remove the ui elements that have been added
            //in a previous run.
            List<object> removable = new List<object>();
            // The removals are collected first because the dictionary cannot be changed while it
            // is being enumerated.
            foreach (MapItem item in this.Values)
            {
                if (item.ItemType == MapItemType.Dynamic)
                    removable.Add(item.UIElement);
            }

            for (int i = 0; i < removable.Count; i++)
            {
                base.Remove(removable[i]);
            }

            _owner.SearchPathTracker.Clear();

            //Based on UIElementInfo fill Info structure and add UIElement
            XmlElement items = _xmlSource.DocumentElement;

            bool reSave = false;
            for (int i = 0; i < items.ChildNodes.Count; i++)
            {
                if (items.ChildNodes[i].Name == "item")
                {
                    // An item that lacks a key or value element makes this line throw a
                    // NullReferenceException.
                    string path = items.ChildNodes[i]["key"].InnerText;
                    MapItem info = new MapItem();
                    info.ItemType = MapItemType.Dynamic;
                    info.Url = items.ChildNodes[i]["value"].InnerText;
                    info.UIElement = null;
                    info.Assigned = false;

                    int triggbox;
                    XmlElement events = items.ChildNodes[i]["events"];
                    if (events == null || !int.TryParse(events.InnerText, out triggbox))
                    {
                        // When the events element is missing or unreadable, the trigger defaults
                        // to 3 and the file is flagged for saving again.
                        triggbox = 3;
                        reSave = true;
                    }

                    if (events != null)
                    {
                        XmlAttribute useDefEvents = events.Attributes["useDefaultEvents"];
                        bool useDefaultEvents;
                        if (useDefEvents == null || !bool.TryParse(useDefEvents.InnerText, out useDefaultEvents))
                        {
                            useDefaultEvents = true;
                            reSave = true;
                        }
                        // When the events element is missing, UseDefaultTrigger keeps the MapItem
                        // default.
                        info.UseDefaultTrigger = useDefaultEvents;
                    }

                    info.HelpTopicTrigger = (HelpTopicTrigger)triggbox;
                    // A path holds at most one backslash when both searches agree. For example,
                    // "Form1" and "Form1\btn" both count as top level, while "Form1\p\btn" does
                    // not.
                    info.IsTopLevelControl = path.LastIndexOf('\\') ==
                        path.IndexOf('\\');


                    if (info.IsTopLevelControl)
                    {
                        bool onLoad;
                        if (items.ChildNodes[i]["onload"] == null ||
                            !bool.TryParse(items.ChildNodes[i]["onload"].InnerText, out onLoad))
                        {
                            onLoad = true;
                            reSave = true;
                        }
                        info.ShowDefaultTopicFirst = onLoad;
                    }

                    _dynamicItems[path] = info;
                }
            }
            // Defaulted values raise TopicMapChanged but leave HasChanges false.
            if (reSave)
                OnTopicMapChanged();

            _dataLoaded = true;
        }

        private void Item_Updated(object sender, EventArgs e)
        {
            MapItem mapItem = sender as MapItem;

            if (mapItem != null && mapItem.ItemType == MapItemType.Dynamic)
            {
                _hasChanges = true;
                OnTopicMapChanged();
            }

            // This runs even for static items, so their topic is updated without marking the map
            // changed.
            ValidateHelpTopicMap(mapItem);
        }

        /// <summary>
        /// After loading all config needed by default info and "adding" an
        /// element to TopicMap we need to update info so that it has the
        /// help topics correctly assigned from the collection
        /// </summary>
        internal void ResolveAllTopics()
        {
            //Used to update info with values on adding an HelpTopic to collection
            foreach (MapItem info in this.Values)
            {
                ValidateHelpTopicMap(info);
            }
        }

        private void ValidateHelpTopicMap(MapItem info)
        {
            if (info == null || _owner == null || _owner.c1HelpTopicCollection == null)
                return;

            Dictionary<string, HelpTopic> ContextUrlMap = _owner.c1HelpTopicCollection.GetUrlMap();
            Dictionary<int, HelpTopic> ContextIdMap = _owner.c1HelpTopicCollection.GetCtxtIdMap();

            // The topic is cleared first, so a url that no longer resolves leaves the item with no
            // topic.
            info.HelpTopic = null;
            if (!string.IsNullOrEmpty(info.Url))
            {
                // A url of the form "#n" is looked up by context id. For example, "#42" maps to
                // the topic with ContextID 42. Such a url is never looked up by url, even when the
                // id is not found.
                if (ContextIdMap != null && info.Url.StartsWith("#"))
                {
                    int id;
                    if (int.TryParse(info.Url.Substring(1), out id) &&
                        ContextIdMap.ContainsKey(id))
                    {
                        info.HelpTopic = ContextIdMap[id];
                        return;
                    }
                }
                else if (ContextUrlMap != null && ContextUrlMap.ContainsKey(info.Url))
                {
                    info.HelpTopic = ContextUrlMap[info.Url];
                }
            }
        }

        private void AttachItem(MapItem info)
        {
            ValidateHelpTopicMap(info);
            //so that we can know what changes there are on info at any point
            info.Changed += new EventHandler(Item_Updated);
        }

        private void OnTopicMapChanged()
        {
            OnTopicMapChanged(EventArgs.Empty);
        }

        private void OnTopicMapSaved()
        {
            OnTopicMapSaved(EventArgs.Empty);
        }

        private void AttachItem(object uiElement)
        {
            // Events are bound only once per element, and Assigned stays false when the resolver
            // does not support the element.
            if (!this[uiElement].Assigned)
                this[uiElement].Assigned = _owner.UIElementResolver.ActivateUIElement(uiElement);
        }

        private void CheckItemForConflict(MapItem info)
        {
            // A conflict is two different items mapped to the same live element. The dynamic item
            // is always passed to Conflict in the same position.
            if (ContainsKey(info.UIElement) && this[info.UIElement] != info)
            {
                Conflict conflict;
                if (info.ItemType == MapItemType.Dynamic)
                {
                    conflict = new Conflict(this[info.UIElement], info);
                }
                else
                {
                    conflict = new Conflict(info, this[info.UIElement]);
                }
                conflict.UIElementPath = _owner.UIElementResolver.GetUIElementPath(info.UIElement);
                conflict.Name = _owner.UIElementResolver.GetUIElementInfo(info.UIElement).Name;
                _conflicts.Add(conflict);
            }
        }

        internal HelpHost Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        internal bool IsTriggerActive(object uiElement, HelpTopicTrigger uiElementEvent)
        {
            if (uiElement != null && ContainsKey(uiElement))
            {
                if (this[uiElement].UseDefaultTrigger)
                    return (_owner.DefaultTopicTrigger & uiElementEvent) == uiElementEvent;
                else
                    return (this[uiElement].HelpTopicTrigger & uiElementEvent) == uiElementEvent;
            }
            else return false;
        }

        internal bool IsSubscribed(MapItem info)
        {
            if (info.UseDefaultTrigger)
                return info.SubscribedOnEvents == _owner.DefaultTopicTrigger;
            else
                return info.SubscribedOnEvents == info.HelpTopicTrigger;
        }

        #endregion
    }
}
