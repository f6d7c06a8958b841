using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using C1.Win.C1DynamicHelp.Const;
using System.IO;


namespace C1.Win.C1DynamicHelp
{
	/// <summary>
	/// A collection that represents the topic map.
	/// To refresh all help topics you can select <e>Refresh</e> context menu item in design mode.
	/// </summary>
    /// <seealso cref="C1.Win.C1DynamicHelp.C1HelpSource.TopicMap"/>
    public class TopicMap : Dictionary<object, MapItem>
    {
        #region Constructor and Initialization
		
		internal TopicMap():base()
        {
            
        }

        #endregion

		internal C1HelpSource Owner
		{
			get
			{
				return this._owner;
			}
			set
			{
				_owner = value;
			}
		}

		/// <summary>
		/// True only when every flag in events is enabled, taken from the owner's default trigger
		/// when the item uses it.
		/// </summary>
		internal bool Contains(object control, HelpTopicTrigger events)
		{
			if (control == null)
				return false;
			else
				if (this.ContainsKey(control))
				if (this[control].UseDefaultTrigger == true)
					return (this._owner.DefaultEvent & events) == events;
				else
					return (this[control].HelpTopicTrigger & events) == events;

			return false;
		}

		internal bool IsControlSubscribed(MapItem info)
		{
			if (info.UseDefaultTrigger == true)
				return info.SubscribedOnEvents == this._owner.DefaultEvent;
			else
				return info.SubscribedOnEvents == info.HelpTopicTrigger;
		}
        

        /// <summary>
        /// Gets a value indicating whether the topic map has unsaved changes. 
        /// </summary>
        public bool HasChanges
        {
             get { return _hasChanges; }
        }

		/// <summary>
		/// Returns the map item assigned to the specified element.
		/// </summary>
        public new MapItem this[object uiElement]
		{
			get { return base[uiElement]; }
			set 
			{
                base[uiElement] = value;
                if(value != null)
                {
                    if(value.ItemType == MapItemType.Dynamic)
                    {
             			// A dynamic item is stored under its path only once. A path that is
             			// already mapped keeps its earlier item, and only the object key is
             			// updated.
             			string path = _owner.Resolver.GetUIElementPath(uiElement);
                        if(!string.IsNullOrEmpty(path) && !_pathMap.ContainsKey(path))
                        {
							value.Assigned = false;
							_pathMap[path] = value;
                            Refresh();
							_hasChanges = true;
							RaiseTopicMapChangedEvent();
                        }
                    }
                    else
                        SetUIElementHandlers(uiElement);
                    // Runs for every non-null assignment, so assigning the same item again adds another Changed
                    // handler. A null value does not reach this call.
                    SubscribeToItemChangedEvent(value);
                }
			}
		}

		/// <summary>
		/// Gets and sets the source XML document that corresponds to the InfoMap structure.
		/// </summary>
        public XmlDocument XmlSource
        {
            get { return this._dynamicTopicMap; }
            set
            {
                this._hasChanges = false;
                this._pathMapFilled = false;
                this._dynamicTopicMap = value;
                Refresh();
            
            }
        }

        /// <summary>
        /// Gets the array of the topic map conflicts.
        /// </summary>
        public Conflict[] Conflicts
        {
            get
            {
                return this._conflicts.ToArray();
             }
        }
        #region Work With Storage File of Dynamic Topics

		/// <summary>
		/// Loads topic map from a file.
		/// </summary>
		/// <param name="fileName">An XML file.</param>
		public void Load(string fileName)
		{
			if (fileName == null)
				throw new ArgumentNullException("fileName");
			// A missing file is not an error; the map keeps its current contents.
			if (!File.Exists(fileName))
				return;
			XmlDocument xmlDoc = new XmlDocument();
			// With the resolver set to null, external entities and DTDs are not fetched while the
			// file loads.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(fileName);
			this._dynamicTopicMap = xmlDoc;
            this._pathMapFilled = false;
            this._hasChanges = false;
            Refresh();
		}

        /// <summary>
        /// Loads the topic map from the file located in the same directory
        /// as the host executable, having the same file name.
        /// </summary>
        public void Load()
        {
            string fileName = _owner.GetFileName() + ".xml";
            Load(fileName);
        }

        /// <summary>
        /// Saves the topic map to the file located in the same directory
        /// as the host executable, having the same file name.
        /// </summary>
		public void Save()
		{
			string fileName = _owner.GetFileName() + ".xml";
			Save(fileName);
		}

		/// <summary>
		/// Saves the topic map to a file.
		/// </summary>
		/// <param name="fileName">An XML file.</param>
		public void Save(string fileName)
		{
			if(fileName == null)
				throw new ArgumentNullException("fileName");
			
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.AppendChild(xmlDoc.CreateElement("Dictionary"));
			XmlElement rootElement = xmlDoc.DocumentElement;
			foreach(string path in _pathMap.Keys)
			{
				XmlElement item = xmlDoc.CreateElement("item");
                XmlElement key = xmlDoc.CreateElement("key");
                XmlElement val = xmlDoc.CreateElement("value");
                XmlElement events = xmlDoc.CreateElement("events");
                XmlAttribute useDefaultEvents = xmlDoc.CreateAttribute("useDefaultEvents");
                events.Attributes.Append(useDefaultEvents);
                item.AppendChild(key);
                item.AppendChild(val);
                item.AppendChild(events);
                rootElement.AppendChild(item);
				MapItem info = _pathMap[path];
				val.InnerText = info.Url;
				key.InnerText = path;
                // The trigger is stored as its integer flag value; FillPathMap reads it back with
                // int.TryParse.
                events.InnerText = ((int)info.HelpTopicTrigger).ToString();
                useDefaultEvents.InnerText = info.UseDefaultTrigger.ToString();
                
                // The onload element is written only for forms; FillPathMap gives it a default of
                // true when it is absent.
                if (info.IsTopLevelControl)
                {
                    XmlElement onLoad = xmlDoc.CreateElement("onload");
                    onLoad.InnerText = info.ShowDefaultTopicFirst.ToString();
                    item.AppendChild(onLoad); 
                }
			}
			xmlDoc.Save(fileName);
			_hasChanges = false;
            RaiseTopicMapSavedEvent();
		}

        #endregion

        /// <summary>
        /// Recalculates the mapping of user interface elements to the help topics and 
        /// reassigns the topics to elements.
        /// </summary>
        public void Refresh()
        {
            if (!_pathMapFilled)
                FillPathMap();
            // Keys are copied first because the assignment in the loop body can call Refresh again
            // and change _pathMap.
            string[] paths = new string[_pathMap.Keys.Count];
            _pathMap.Keys.CopyTo(paths, 0);
            for (int i = 0; i < paths.Length; i++)
            {
                string path = paths[i];
                MapItem info = _pathMap.ContainsKey(path) ? _pathMap[path] : null;
                // A path removed during iteration ends the whole pass, not just this entry.
                if (info == null) return;
                // Elements whose form has closed are unbound so that they can be found again on a
                // newly opened form.
                if (info.UIElement != null && !IsOnForm(info.UIElement))
                {
                    info.SubscribedOnEvents = HelpTopicTrigger.None;
                    base.Remove(info.UIElement);
                    info.Assigned = false;
                    info.UIElement = null;
                }
                if (!info.Assigned)
                {
                   if(info.UIElement ==null)
                   { 
                        info.UIElement = _owner.Resolver.FindUIElementByPath(path);            
                        if (info.UIElement != null)
                        {
                            CheckForConflicts(info);
                            SubscribeToItemChangedEvent(info);
                        }
                   }
					if (info.UIElement != null)
					{                      
						this[info.UIElement] = info;
						SetUIElementHandlers(info.UIElement);
					}

                }
            }
        }

        /// <summary>
        /// Determines whether the map contains an element with the specified path.
        /// </summary>
        /// <param name="path">The path of the element.</param>
        /// <returns>
        /// True if the map contains an element with the specified path; otherwise, false;
        /// </returns>
        public bool Contains(string path)
        {
            return _pathMap.ContainsKey(path);
        }

		/// <summary>
		/// Creates a mapping between a user interface element and help topic for this element.
		/// </summary>
		/// <param name="uiElement">The user interface element.</param>
		/// <param name="info">The corresponding help topic.</param>
        /// <exception cref="System.ArgumentNullException">The uiElement or info arguments are null.</exception>
        /// <exception cref="System.ArgumentException">The uiElement argument is not the same as the info.UIElement value.</exception>
        public void Add(object uiElement, MapItem info)
        {
            if (uiElement == null)
                throw new ArgumentNullException("uiElement");
            if (info == null)
                throw new ArgumentNullException("info");
            // Both must refer to the same element; Add never rebinds an item to another element.
            if (uiElement != info.UIElement)
                throw new ArgumentException(Strings.DifferentReferences);
            switch (info.ItemType)
            {
                case MapItemType.Static:
                    if (!ContainsKey(uiElement))
                    {
                        base.Add(uiElement, info);
                        info.UIElement = uiElement;
                        info.Assigned = false;
                        info.IsTopLevelControl = IsTopLevel(uiElement);
                        CheckForConflicts(info);
                    }
                    SetUIElementHandlers(info.UIElement);
                    break;
                case MapItemType.Dynamic:
                    string path = _owner.Resolver.GetUIElementPath(info.UIElement);
                    // A path that is already mapped makes this call do nothing; the earlier item
                    // is kept and no event is raised.
                    if (_pathMap.ContainsKey(path))
                        break;
                    info.ItemType = MapItemType.Dynamic;
                    CheckForConflicts(info);
                    base[uiElement] = info;
                    info.Assigned = false;
                    info.IsTopLevelControl = IsTopLevel(info.UIElement);
                    _pathMap[path] = info;
                    _hasChanges = true;
                    RaiseTopicMapChangedEvent();
                    break;
            }
            SubscribeToItemChangedEvent(info);
        }

        private bool IsTopLevel(object uiElement)
        {
            return uiElement is Form;
        }

		/// <summary>
		/// Creates a mapping between a string path of the user interface element and help topic for this element.
		/// </summary>
		/// <param name="path">The string path of the user interface element.</param>
		/// <param name="info">The corresponding help topic.</param>
        /// <exception cref="System.ArgumentNullException">The path or info arguments are null.</exception>
        public void Add(string path, MapItem info)
        {
            if(string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");
            if (info == null)
                throw new ArgumentNullException("info");
            // A duplicate path is ignored without raising an event.
            if (_pathMap.ContainsKey(path))
                return;
            info.Assigned = false;
            _pathMap[path] = info;
            Refresh();
            _hasChanges = true;
            RaiseTopicMapChangedEvent();
            SubscribeToItemChangedEvent(info);
        }

		/// <summary>
		/// Removes the first occurrence of a specific user interface element from the collection.
		/// </summary>
		/// <param name="uiElement">A user interface element to remove from the collection.</param>
        public void Remove(object uiElement)
        {
            if(ContainsKey(uiElement))
            {
                if(this[uiElement].ItemType == MapItemType.Dynamic)
                {
                    string path = _owner.Resolver.GetUIElementPath(uiElement);
                    if(_pathMap.ContainsKey(path))
                        _pathMap.Remove(path);
                    _hasChanges = true;
                    RaiseTopicMapChangedEvent();
                }
                base.Remove(uiElement);
            }
        }

		/// <summary>
		/// Removes the first occurrence of a path.
		/// </summary>
		/// <param name="path">The path of the user interface element to remove from the collection.</param>
        public void Remove(string path)
        {
            if(_pathMap.ContainsKey(path))
            {
                object uiElement = _pathMap[path].UIElement;
                if(uiElement != null)
                    base.Remove(uiElement);
                _pathMap.Remove(path);
                _hasChanges = true;
                RaiseTopicMapChangedEvent();
            }
        }

        /// <summary>
        /// Occurs when the topic map is changed.
        /// </summary>
        public event EventHandler TopicMapChanged;

        /// <summary>
        /// Occurs when the topic map is saved.
        /// </summary>
		public event EventHandler TopicMapSaved;

        /// <summary>
        /// Raises the <see cref="TopicMap.TopicMapChanged"/> event.
        /// </summary>
        /// <param name="e">An even data associated with the event.</param>
        protected virtual void OnTopicMapChanged(EventArgs e)
        {
            if(TopicMapChanged != null)
                TopicMapChanged(this, e);
        }

        /// <summary>
        /// Raises the <see cref="TopicMap.TopicMapSaved"/> event.
        /// </summary>
        /// <param name="e">An even data associated with the event.</param>
        protected virtual void OnTopicMapSaved(EventArgs e)
        {
			if (TopicMapSaved != null)
				TopicMapSaved(this, EventArgs.Empty);
        }

        private bool IsOnForm(object control)
        {
            object parentForm = _owner.Resolver.GetTopLevelParent(control);
            for (int i = 0; i < Application.OpenForms.Count; i++)
                if (Application.OpenForms[i] == parentForm)
                    return true;
			return false;
        }

        private bool IsOnForm(string path, string formName)
        {
            // The trailing backslash check keeps "Form1" from matching "Form10\\x".
            return path == formName || path.StartsWith(formName + "\\");
        }

        private void FillPathMap()
        {
            if(_pathMapFilled)
                return;
            if(this._dynamicTopicMap == null)
            {
                // The default file is loaded only when no document is set yet; when that file does
                // not exist, nothing is filled.
                Load();
                if(this._dynamicTopicMap == null)
                    return;
            }
            this._pathMap.Clear();
			// Dynamic entries are dropped from the object map because the XML is about to rebuild
			// them. Memory entries stay.
			List<object> keysForRemove = new List<object>();
			foreach (MapItem mapItem in Values)
				if (mapItem.ItemType == MapItemType.Dynamic)
					keysForRemove.Add(mapItem.UIElement);

			for (int i = 0; i < keysForRemove.Count; i++)
				base.Remove(keysForRemove[i]);


            Owner.ActiveControls.Clear();
            XmlElement root = this._dynamicTopicMap.DocumentElement;
			bool bls = false;
			for (int i = 0; i < root.ChildNodes.Count; i++)
            {
                if (root.ChildNodes[i].Name == "item")
                {
                    string path = root.ChildNodes[i]["key"].InnerText;
                    MapItem info = new MapItem();
                    info.ItemType = MapItemType.Dynamic;
                    info.Url = root.ChildNodes[i]["value"].InnerText;
                    info.UIElement = null;
                    info.Assigned = false;

                    int newEventVal;
                    XmlElement events = root.ChildNodes[i]["events"];
                    if (events == null || !int.TryParse(events.InnerText, out newEventVal))
                    {
                        // Missing or unreadable values get defaults, and bls marks the map as
                        // changed so that the defaults are saved next time.
                        newEventVal = 3;
                        bls = true;
                    }
                    if (events != null)
                    {
                        XmlAttribute useDefVal = events.Attributes["useDefaultEvents"];
                        bool defVal;
                        if (useDefVal == null || !bool.TryParse(useDefVal.InnerText, out defVal))
                        {
                            defVal = true;
                            bls = true;
                        }
                        info.UseDefaultTrigger = defVal;
                    }
                    info.HelpTopicTrigger = (HelpTopicTrigger)newEventVal;
                    info.IsTopLevelControl = 
                        path.LastIndexOf('\\') == path.IndexOf('\\') ? true : false;
                    if (info.IsTopLevelControl)
                    {
                        bool loadFirstTopic;
                        if (root.ChildNodes[i]["onload"] == null ||  
                            !bool.TryParse(root.ChildNodes[i]["onload"].InnerText, out loadFirstTopic))
                        {
                            loadFirstTopic = true;
                            bls = true;
                        }
                        info.ShowDefaultTopicFirst = loadFirstTopic;
                    }
                    _pathMap[path] = info;
                }
            }
			if (bls == true)
				RaiseTopicMapChangedEvent();

			_pathMapFilled = true;
        }

        private void info_Changed(object sender, EventArgs e)
        {
            MapItem info = sender as MapItem;
            if(info != null && info.ItemType == MapItemType.Dynamic)
            {
                _hasChanges = true;
                RaiseTopicMapChangedEvent();
            }
            SetHelpTopicForItem(info);
        }

        internal void SetHelpTopicsForAllItems()
        {
            foreach (MapItem info in Values)
            {
                SetHelpTopicForItem(info);
            }
        }

        private void SetHelpTopicForItem(MapItem info)
        {
            if (info == null || _owner == null || _owner.Provider == null)
                return;
            Dictionary<string, HelpTopic> urlMap = _owner.Provider.GetUrlMap();
            Dictionary<int, HelpTopic> ctxtIdMap = _owner.Provider.GetCtxtIdMap();
            info.HelpTopic = null;
            if (string.IsNullOrEmpty(info.Url))
                return;
            // A URL such as "#42" is looked up as context id 42. A "#" value that is not found is
            // not tried as a URL.
            if (ctxtIdMap != null && info.Url.StartsWith("#"))
            {
                int ctxtId;
                if (int.TryParse(info.Url.Substring(1), out ctxtId) &&
                    ctxtIdMap.ContainsKey(ctxtId))
                {
                    info.HelpTopic = ctxtIdMap[ctxtId];
                    return;
                }
            }
            else if (urlMap != null && urlMap.ContainsKey(info.Url))
                info.HelpTopic = urlMap[info.Url];
        }

        private void SubscribeToItemChangedEvent(MapItem info)
        {
			SetHelpTopicForItem(info);
            info.Changed += new EventHandler(info_Changed);
        }

        private void RaiseTopicMapChangedEvent()
        {
            OnTopicMapChanged(EventArgs.Empty);
        }

        private void RaiseTopicMapSavedEvent()
        {
            OnTopicMapSaved(EventArgs.Empty);
        }

        private void SetUIElementHandlers(object uiElement)
        {
            // Activation is attempted only once per item; an element that ActivateUIElement does
            // not support stays unassigned and is tried again later.
            if(!this[uiElement].Assigned)
            {
                this[uiElement].Assigned = _owner.Resolver.ActivateUIElement(uiElement);
            }
        }

        private void CheckForConflicts(MapItem item)
        {
            // A conflict is recorded when the element is already mapped to a different item. The
            // dynamic item is always passed first.
            if (ContainsKey(item.UIElement) && this[item.UIElement] != item)
            {
                Conflict c;
                if (item.ItemType == MapItemType.Dynamic)
                    c = new Conflict(this[item.UIElement], item);
                else
                    c = new Conflict(item, this[item.UIElement]);
                c.UIElementPath = _owner.Resolver.GetUIElementPath(item.UIElement);
                c.Name = _owner.Resolver.GetUIElementInfo(item.UIElement).Name;
                _conflicts.Add(c);
            }
        }

        private Dictionary<string, MapItem> _pathMap = new Dictionary<string, MapItem>();
        private bool _pathMapFilled;
        private bool _hasChanges;
        private XmlDocument _dynamicTopicMap;
        private List<Conflict> _conflicts = new List<Conflict>();

		private C1HelpSource _owner;
    }
}
