/*
 * Builds and manages a tree of localizable strings. RootResourceGroup.Load takes strings from a
 * product's strings class (static read-only string properties and nested types) and from the
 * default texts of every Control type in the product assembly that opts in through an options
 * attribute. It makes a group node for each nested type, control and field, then reads the
 * project's existing .resx files and attaches their values to the leaf ResourceString nodes,
 * matched by dotted FullName. Each leaf holds one ResourceStringValue per culture, and edits
 * update that culture's translated and modified counters. Save writes one .resx per culture under
 * the same FullName keys and keeps the project's localization folder in step with the files
 * written.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Localization.Design
{
    /// <summary>
    /// Base node of the tree. Leaves (ResourceString) add themselves in GetStrings and groups
    /// recurse into their children; Changed is true when any string below has an unsaved edit.
    /// </summary>
    internal abstract class ResourceItem
    {
        public ResourceItem Parent;
        public string Name;
        /// <summary>
        /// Set from the options attribute for strings-class entries and empty for control
        /// properties; groups leave it null.
        /// </summary>
        public string Description;

        public abstract void GetStrings(List<ResourceString> strings);
        public abstract bool Changed { get; }
        public abstract Image Image { get; }

        public ResourceItem(ResourceItem parent, string name)
        {
            Parent = parent;
            Name = name;
        }

        public ResourceItem(ResourceItem parent, Type stringsType, string name, string description)
            : this(parent, name)
        {
            Description = description;
        }

        /// <summary>
        /// Image list entries are keyed by the node's runtime class name, so the image is added
        /// once and shared by all nodes of the same class.
        /// </summary>
        public virtual void GetNodeParams(ImageList imageList, out string nodeText, out string nodeImageKey)
        {
            nodeText = Name;
            nodeImageKey = GetType().Name;
            if (!imageList.Images.ContainsKey(nodeImageKey))
            {
                imageList.Images.Add(nodeImageKey, Image);
            }
        }

        /// <summary>
        /// Joins the names from the topmost group below the root down to this node with dots,
        /// leaving out the RootResourceGroup's own name. For property Text of field okButton in
        /// control MyForm under the "Forms" group, the result is "Forms.MyForm.okButton.Text". Save
        /// writes this string as the resource key, and FindItemByFullPath resolves it again when
        /// .resx files are loaded.
        /// </summary>
        public string FullName
        {
            get
            {
                System.Text.StringBuilder FullName = new System.Text.StringBuilder(Name);
                for (ResourceItem CurrParent = Parent; CurrParent != null && !(CurrParent is RootResourceGroup); CurrParent = CurrParent.Parent)
                {
                    FullName.Insert(0, '.');
                    FullName.Insert(0, CurrParent.Name);
                }
                return FullName.ToString();
            }
        }
    }

    /// <summary>
    /// Children of a group, together with the reflection code that fills them from strings classes
    /// and control types.
    /// </summary>
    internal class ResourceItemCollection : List<ResourceItem>
    {
        /// <summary>
        /// Adds one ResourceString to controlGroup for each property name that ControlLocalizeRules
        /// returns for the type and options. The property must be a public, readable instance
        /// string property whose current value on control is non-empty. That current value becomes
        /// the default value, with an empty description. Does nothing for a null control.
        /// </summary>
        private void addLocalizedStringProperties(object control, Type controlType, Type stringsType, object endUserLocalizeOptions, ResourceGroup controlGroup)
        {
            if (control == null)
                return;
            string[] localizedProperties = ControlLocalizeRules.GetLocalizedProperties(controlType, endUserLocalizeOptions);
            if (localizedProperties == null || localizedProperties.Length == 0)
                return;
            foreach (string propName in localizedProperties)
            {
                System.Reflection.PropertyInfo prop = controlType.GetProperty(propName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                if (prop != null && prop.CanRead && prop.PropertyType == typeof(string))
                {
                    string defaultValue = prop.GetValue(control, null) as string;
                    if (defaultValue != null && defaultValue.Length > 0)
                    {
                        controlGroup.Children.Add(new ResourceString(controlGroup, stringsType, propName, defaultValue, String.Empty));
                    }
                }
            }
        }
        /// <summary>
        /// Collects strings for a control instance into controlGroup, and adds that group to this
        /// collection only if it ends up with children. Every declared instance field, public or
        /// not, gets a field group whose name drops a leading "m_", so "m_okButton" becomes
        /// "okButton". A field without the options attribute contributes only its own localizable
        /// properties. A field that has the attribute, is not excluded and is non-null is walked
        /// recursively, so its own fields become nested groups.
        /// </summary>
        internal void AddControlStrings(ResourceGroup parent, ResourceGroup controlGroup, object control, Type stringsType, object endUserLocalizeOptions)
        {
            Type controlType = control.GetType();
            addLocalizedStringProperties(control, controlType, stringsType, endUserLocalizeOptions, controlGroup);
            System.Reflection.FieldInfo[] fields = controlType.GetFields(System.Reflection.BindingFlags.NonPublic |
                                                                          System.Reflection.BindingFlags.Public |
                                                                          System.Reflection.BindingFlags.Instance |
                                                                          System.Reflection.BindingFlags.DeclaredOnly);
            foreach (System.Reflection.FieldInfo fi in fields)
            {
                string FieldName = fi.Name.StartsWith("m_") ? fi.Name.Substring(2) : fi.Name;
                object fieldEndUserLocalizeOptions = Utils.GetEndUserLocalizeOptionsAttribute(fi.GetCustomAttributes(false));
                object fieldValue = fi.GetValue(control);
                ControlResourceGroup fieldGroup = new ControlResourceGroup(controlGroup, FieldName, fi.FieldType);
                if (fieldEndUserLocalizeOptions == null)
                {
                    addLocalizedStringProperties(fieldValue, fi.FieldType, stringsType, fieldEndUserLocalizeOptions, fieldGroup);
                    if (fieldGroup.Children.Count > 0)
                    {
                        controlGroup.Children.Add(fieldGroup);
                    }
                }
                else
                {
                    bool bExclude = Utils.GetExclude(fieldEndUserLocalizeOptions);
                    if (!bExclude && fieldValue != null)
                    {
                        // The recursive call adds fieldGroup to controlGroup.Children itself, and
                        // only when fieldGroup is non-empty.
                        controlGroup.Children.AddControlStrings(controlGroup, fieldGroup, fieldValue, stringsType, fieldEndUserLocalizeOptions);
                    }
                }
            }
            // For types with a Text property, the property rules are applied once more with no
            // options.
            if (controlType.GetProperty("Text") != null)
            {
                addLocalizedStringProperties(control, control.GetType(), stringsType, null, controlGroup);
            }
            if (controlGroup.Children.Count > 0)
            {
                this.Add(controlGroup);
            }
        }
        /// <summary>
        /// Type-level entry point used by Load. The type must carry the options attribute without
        /// Exclude and must have a parameterless constructor, public or not. A temporary instance
        /// is created so its current property values can serve as defaults, and it is disposed once
        /// its strings are collected. The control group is named by the type's short name.
        /// </summary>
        internal void AddControlStrings(ControlsResourceGroup parent, Type controlType, Type stringsType)
        {
            object endUserLocalizeOptions = Utils.GetEndUserLocalizeOptionsAttribute(controlType.GetCustomAttributes(false));
            if (endUserLocalizeOptions == null || Utils.GetExclude(endUserLocalizeOptions))
            {
                return;
            }
            System.Reflection.ConstructorInfo ctorInfo = controlType.GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null);
            if (ctorInfo == null)
            {
                // skip control w/o empty ctor
                return;
            }
            using (Control control = (Control)ctorInfo.Invoke(null))
            {
                ControlResourceGroup controlGroup = new ControlResourceGroup(parent, controlType.Name, controlType);
                this.AddControlStrings(parent, controlGroup, control, stringsType, endUserLocalizeOptions);
            }
        }
        /// <summary>
        /// Adds a ResourceString for each public static string property that is readable, not
        /// writable and carries a non-excluded options attribute, using the property's current
        /// value as the default and the attribute's description. Each public nested type becomes a
        /// ResourceGroup filled the same way and kept only if non-empty. A nested class Errors with
        /// property SaveToFile therefore yields the key "Errors.SaveToFile".
        /// </summary>
        internal void AddStringsType(ResourceGroup parent, Type type)
        {
            System.Reflection.PropertyInfo[] PropInfos = type.GetProperties(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            if (PropInfos != null)
            {
                foreach (System.Reflection.PropertyInfo pi in PropInfos)
                {
                    if (pi.CanRead && !pi.CanWrite && pi.PropertyType == typeof(string))
                    {
                        object epa = Utils.GetEndUserLocalizeOptionsAttribute(pi.GetCustomAttributes(false));
                        if (epa != null && !Utils.GetExclude(epa))
                        {
                            string description = epa == null ? String.Empty : Utils.GetDescription(epa);
                            string defaultValue = pi.GetValue(null, null) as string;
                            ResourceString str = new ResourceString(parent, type, pi.Name, defaultValue, description);
                            Add(str);
                        }
                    }
                }
            }
            Type[] NestedTypes = type.GetNestedTypes(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            if ( NestedTypes != null )
            {
                foreach (Type ntype in NestedTypes)
                {
                    ResourceGroup subParent = new ResourceGroup(parent, ntype.Name);
                    subParent.Children.AddStringsType(subParent, ntype);
                    if (subParent.Children.Count > 0)
                    {
                        Add(subParent);
                    }
                }
            }
        }
        /// <summary>
        /// Walks the dotted path one segment per level. Every segment except the last must name a
        /// ResourceGroup in the current collection, otherwise the result is null; the last segment
        /// may name any item. When several items share a name, the first one wins.
        /// </summary>
        public ResourceItem FindItemByFullPath(string path)
        {
            string[] splittedPath = path.Split(new char[] { '.' });
            var curCol = this;
            for (int i = 0; i < splittedPath.Length - 1; i++)
            {
                var grp = curCol.FindItemByName(splittedPath[i]) as ResourceGroup;
                if (grp == null)
                    return null;
                curCol = grp.Children;
            }
            return curCol.FindItemByName(splittedPath[splittedPath.Length - 1]);
        }
        public ResourceItem FindItemByName(string itemName)
        {
            foreach (ResourceItem ri in this)
            {
                if (ri.Name == itemName)
                {
                    return ri;
                }
            }
            return null;
        }
        /// <summary>
        /// Appends the leaves depth-first, in collection order.
        /// </summary>
        public void GetStrings(List<ResourceString> strings)
        {
            foreach (ResourceItem ri in this)
            {
                ri.GetStrings(strings);
            }
        }
        public bool HasChanged
        {
            get
            {
                foreach (ResourceItem ri in this)
                {
                    if (ri.Changed)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Leaf string: a default value taken from code, plus one ResourceStringValue per culture.
    /// </summary>
    internal class ResourceString : ResourceItem
    {
        private string _defaultValue;
        /// <summary>
        /// Filled by loadResXStrings and AddCulture through ResourceStringValues.Add, which keeps
        /// the culture counters in step.
        /// </summary>
        private ResourceStringValues _values = new ResourceStringValues();

        public ResourceString(ResourceItem parent, Type stringsType, string name, string defaultValue, string description)
            : base(parent, stringsType, name, description)
        {
            _defaultValue = defaultValue;
        }

        public override void GetStrings(List<ResourceString> strings)
        {
            strings.Add(this);
        }
        public ResourceStringValues Values
        {
            get { return _values; }
        }
        public string DefaultValue
        {
            get { return _defaultValue != null ? _defaultValue : String.Empty; }
        }
        /// <summary>
        /// True when any culture's value carries the Changed flag, meaning it was edited since it
        /// was loaded or last saved.
        /// </summary>
        public override bool Changed
        {
            get
            {
                foreach (ResourceStringValue val in _values)
                {
                    if ((val.State & ResourceStringValueStateEnum.Changed) != 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override Image Image { get { return Utils.Images.Images[1]; } }
    }

    /// <summary>
    /// Text of one string for one culture. Its state flags drive the counters on the culture's
    /// AdvCultureInfo. TranslatedStringCount rises when a value is added in a state other than New,
    /// or when a New value is first edited. ModifiedStringCount tracks the values that carry
    /// Changed.
    /// </summary>
    internal class ResourceStringValue
    {
        private AdvCultureInfo _cultureInfo;
        private string _value;
        private ResourceStringValueStateEnum _state;

        /// <summary>
        /// Used for text read from a .resx file; the state starts as None.
        /// </summary>
        public ResourceStringValue(AdvCultureInfo cultureInfo, string s)
        {
            _cultureInfo = cultureInfo;
            _value = s;
            _state = ResourceStringValueStateEnum.None;
        }

        /// <summary>
        /// Used when a culture is added: there is no text yet, and the state is New.
        /// </summary>
        public ResourceStringValue(AdvCultureInfo cultureInfo)
        {
            _cultureInfo = cultureInfo;
            _state = ResourceStringValueStateEnum.New;
        }

        public AdvCultureInfo CultureInfo { get { return _cultureInfo; } }
        public string Value
        {
            get { return _value != null ? _value : String.Empty;  }
            // Assigning the current value does nothing. An edit made while the state is exactly
            // New counts one more translated string for the culture, and every real edit sets
            // Changed through State so the modified count stays in step. For example, the first
            // edit of a New value raises both counters by one, and a second edit raises neither.
            set
            {
                if (_value != value)
                {
                    _value = value;
                    if (_state == ResourceStringValueStateEnum.New)
                    {
                        _cultureInfo.TranslatedStringCount += 1;
                    }
                    State |= ResourceStringValueStateEnum.Changed;
                }
            }
        }

        public ResourceStringValueStateEnum State
        {
            get
            {
                return _state;
            }
            // ModifiedStringCount changes only when the Changed bit flips: setting the bit adds
            // one, clearing it subtracts one, and changes to other flags leave the counter alone.
            set
            {
                if (_state != value)
                {
                    if ((_state & ResourceStringValueStateEnum.Changed) != (value & ResourceStringValueStateEnum.Changed))
                    {
                        if ((_state & ResourceStringValueStateEnum.Changed) != 0)
                        {
                            _cultureInfo.ModifiedStringCount -= 1;
                        }
                        else
                        {
                            _cultureInfo.ModifiedStringCount += 1;
                        }
                    }
                    _state = value;
                }
            }
        }
    }

    internal class ResourceStringValues : List<ResourceStringValue>
    {
        /// <summary>
        /// CultureInfo objects are compared with ==, which is reference equality for CultureInfo,
        /// so lookups need the same instance the value was created with.
        /// </summary>
        public int IndexByCultureInfo(System.Globalization.CultureInfo cultureInfo)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].CultureInfo.CultureInfo == cultureInfo)
                {
                    return i;
                }
            }
            return -1;
        }

        public ResourceStringValue FindByCultureInfo(System.Globalization.CultureInfo cultureInfo)
        {
            var index = this.IndexByCultureInfo(cultureInfo);
            if (index != -1)
            {
                return this[index];
            }
            return null;
        }
        /// <summary>
        /// Removes the first value for the culture, if there is one.
        /// </summary>
        public void RemoveByCultureInfo(System.Globalization.CultureInfo cultureInfo)
        {
            var index = this.IndexByCultureInfo(cultureInfo);
            if (index != -1)
            {
                this.RemoveAt(index);
            }
        }

        /// <summary>
        /// Hides List.Add so that values added through this type update the culture's counters. A
        /// value that already carries Changed counts as modified, and any value not exactly New
        /// counts as translated. Values loaded from .resx files (state None) therefore count only
        /// as translated, and blank values from AddCulture count as neither.
        /// </summary>
        public new void Add(ResourceStringValue rsv)
        {
            base.Add(rsv);
            if ((rsv.State & ResourceStringValueStateEnum.Changed) != 0)
            {
                rsv.CultureInfo.ModifiedStringCount += 1;
            }
            if (rsv.State != ResourceStringValueStateEnum.New)
            {
                rsv.CultureInfo.TranslatedStringCount += 1;
            }
        }
    }

    /// <summary>
    /// Inner node. Changed and GetStrings delegate to the children, so both cover the whole
    /// subtree.
    /// </summary>
    internal class ResourceGroup : ResourceItem
    {
        private ResourceItemCollection _children = new ResourceItemCollection();

        public ResourceGroup(ResourceItem parent, string name)
            : base(parent, name)
        {
        }

        public override void GetStrings(List<ResourceString> strings)
        {
            _children.GetStrings(strings);
        }
        public ResourceItemCollection Children
        {
            get { return _children; }
        }
        public override bool Changed
        {
            get
            {
                foreach (ResourceItem ri in _children)
                {
                    if (ri.Changed)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public override Image Image { get { return Utils.Images.Images[0]; } }
    }

    /// <summary>
    /// Group that holds all control groups; Load creates one named "Forms".
    /// </summary>
    internal class ControlsResourceGroup : ResourceGroup
    {
        public ControlsResourceGroup(ResourceItem parent, string name)
            : base(parent, name)
        {
        }
        public override Image Image { get { return Utils.Images.Images[8]; } }
    }

    internal class ControlResourceGroup : ResourceGroup
    {
        private System.Type _controlType;

        public ControlResourceGroup(ResourceItem parent, string name, System.Type controlType)
            : base(parent, name)
        {
            _controlType = controlType;
        }
        public System.Type ControlType
        {
            get { return _controlType; }
        }
        /// <summary>
        /// Looks in the type's assembly for an embedded bitmap named after the type's full name
        /// plus ".bmp", trying the control type first and then each base type. The loop's iterator
        /// does the lookup and then steps to the base type. It stops once a stream is found or
        /// System.Object is reached, and in the latter case the shared fallback image is used.
        /// </summary>
        public override Image Image
        {
            get
            {
                System.IO.Stream bmpStream = null;
                Type ct;
                for (ct = _controlType;
                        bmpStream == null && ct != typeof(Object);
                        bmpStream = ct.Assembly.GetManifestResourceStream(string.Format("{0}.bmp", ct.FullName)), ct = ct.BaseType)
                {
                }
                if (bmpStream == null)
                {
                    return Utils.Images.Images[7];
                }
                else
                {
                    return Image.FromStream(bmpStream);
                }
            }
        }
        /// <summary>
        /// Keys the image by the control type's full name rather than by the node class, so each
        /// control type gets its own cached image.
        /// </summary>
        public override void GetNodeParams(ImageList imageList, out string nodeText, out string nodeImageKey)
        {
            nodeText = Name;
            nodeImageKey = _controlType.FullName;
            if (!imageList.Images.ContainsKey(nodeImageKey))
            {
                imageList.Images.Add(nodeImageKey, Image);
            }
        }
    }

    /// <summary>
    /// Top of the tree. It also owns the list of cultures currently loaded or added, and its name
    /// is left out of every FullName.
    /// </summary>
    internal class RootResourceGroup : ResourceGroup
    {
        private AdvCultureInfoList _advCultures = new AdvCultureInfoList();

        public RootResourceGroup()
            : base(null, DesignLocalizationStrings.StringsDesigner.AllStringsCaption)
        {
        }

        /// <summary>
        /// Registers a new culture entry for the locale taken from the file name, then attaches
        /// each string entry whose key resolves to an existing ResourceString. Keys that match
        /// nothing in the tree, and non-string entries, are ignored. A failure is shown in a
        /// message box and ends reading for that file; a culture entry already added is kept.
        /// </summary>
        private void loadResXStrings(string fileName)
        {
            try
            {
                AdvCultureInfo advCultureInfo = new AdvCultureInfo(Utils.GetLocale(fileName), 0, 0);
                this._advCultures.Add(advCultureInfo);
                using (System.IO.FileStream fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    using (System.Resources.ResXResourceReader resXReader = new System.Resources.ResXResourceReader(fileStream))
                    {
                        foreach (System.Collections.DictionaryEntry kvp in resXReader)
                        {
                            string value = kvp.Value as string;
                            string key = kvp.Key as string;
                            if (value != null && key != null)
                            {
                                ResourceString item = this.Children.FindItemByFullPath(key) as ResourceString;
                                if (item != null)
                                {
                                    item.Values.Add(new ResourceStringValue(advCultureInfo, value));
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(string.Format(DesignLocalizationStrings.Localizer.LoadResXStringsException, fileName, ex.Message), DesignLocalizationStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        private static void fcopy(System.IO.Stream src, System.IO.Stream dest)
        {
            // Copies the rest of src to dest in 16 KB chunks until Read returns 0.
            byte[] buffer = new byte[1024 * 16];
            int len;
            while ((len = src.Read(buffer, 0, buffer.Length)) != 0)
            {
                dest.Write(buffer, 0, len);
            }
        }

        /// <summary>
        /// Collects one culture's strings in a ResXResourceWriter backed by a MemoryStream, so
        /// nothing touches the disk until SaveToFile. Flush must run before SaveToFile, because
        /// Generate is what writes the .resx content into the stream. Dispose also disposes the
        /// project item handed in.
        /// </summary>
        class ResWriter : System.IDisposable
        {
            private string _FileName;
            private System.IO.MemoryStream stream;
            private System.Resources.ResXResourceWriter writer;
            private ProjectItem projectItem;

            public ResWriter(string fileName, ProjectItem projectItem)
            {
                _FileName = fileName;
                this.projectItem = projectItem;
                stream = new System.IO.MemoryStream();
                writer = new System.Resources.ResXResourceWriter(stream);
            }

            public void Flush()
            {
                writer.Generate();
            }

            public void Dispose()
            {
                projectItem.Dispose();

                if (writer != null)
                {
                    writer.Dispose();
                    writer = null;
                }
                if (stream != null)
                {
                    stream.Dispose();
                    stream = null;
                }
            }

            public void WriteString(string name, string value)
            {
                writer.AddResource(name, value);
            }

            /// <summary>
            /// Rewinds the in-memory .resx and copies it to the target file; FileMode.Create
            /// replaces any existing content.
            /// </summary>
            public void SaveToFile()
            {
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                using (System.IO.FileStream fs = new System.IO.FileStream(_FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    fcopy(stream, fs);
                }
            }

            public string FileName { get { return _FileName; } }
            public ProjectItem ProjectItem { get { return projectItem; } }
        }

        /// <summary>
        /// Returns true at once when the tree has no strings. Otherwise it writes every value not
        /// in the New state into its culture's .resx writer. One writer is created per culture on
        /// first use and matched, by file name without regard to case, to an existing item in the
        /// project's localization folder. Files are then written to disk, new ones are added to the
        /// project, and folder items that parse as a culture's .resx but got no writer are removed.
        /// The project is saved only when every file was written, the result reports that, and the
        /// finally block disposes all writers.
        /// </summary>
        public bool Save(Product product, ProjectRef project)
        {
            List<ResourceString> strings = new List<ResourceString>();
            this.Children.GetStrings(strings);
            if (strings.Count == 0)
            {
                // return true without a prompt, since there are no strings to save
                return true;
            }
            ProjectItem folder = new ProjectItem();
            project.GetLocalizeFolder(true, ref folder);
            string folderName = folder.FileName;
            Dictionary<System.Globalization.CultureInfo, ResWriter> writers = new Dictionary<System.Globalization.CultureInfo, ResWriter>();
            bool bSuccess = true;
            try
            {
                foreach (var rs in strings)
                {
                    foreach (ResourceStringValue rsvalue in rs.Values)
                    {
                        // Values still exactly New were never given text and are not written. A
                        // culture whose values are all New gets no writer, so its .resx item is
                        // removed from the project below.
                        if (rsvalue.State == ResourceStringValueStateEnum.New)
                            continue;
                        System.Globalization.CultureInfo ci = rsvalue.CultureInfo.CultureInfo;
                        string resXFileName = product.GetResXFileName(ci);
                        if (!writers.ContainsKey(ci))
                        {
                            ProjectItem item = new ProjectItem();
                            // Project items are indexed from 1 here. If the item is still
                            // uninitialized after the search, no file of that name was found, and
                            // the file is added to the project once it is written.
                            for (int i = 1, cnt = folder.ProjectItems.Count; i <= cnt; i++)
                            {
                                var prjItem = folder.ProjectItems[i];
                                if (System.IO.Path.GetFileName(prjItem.FileName).ToLower() == resXFileName.ToLower())
                                {
                                    item = prjItem;
                                    break;
                                }
                            }
                            string fileName = folderName + resXFileName;
                            writers[ci] = new ResWriter(fileName, item);
                        }
                        writers[ci].WriteString(rs.FullName, rsvalue.Value);
                        // Masking keeps only the Changed bit. If anything remains, Changed is
                        // cleared through State, which lowers the culture's ModifiedStringCount by
                        // one, so a saved value no longer counts as modified.
                        rsvalue.State = rsvalue.State & ResourceStringValueStateEnum.Changed;
                        if (rsvalue.State != ResourceStringValueStateEnum.None)
                        {
                            rsvalue.State = rsvalue.State & ~ResourceStringValueStateEnum.Changed;
                            rsvalue.State = rsvalue.State & ~ResourceStringValueStateEnum.Added;
                        }
                    }
                }
                foreach (ResWriter writer in writers.Values)
                {
                    // Generates the .resx into memory before it is copied to disk.
                    writer.Flush();
                    try
                    {
                        System.IO.FileAttributes attrs = System.IO.FileAttributes.Normal;
                        if (System.IO.File.Exists(writer.FileName))
                        {
                            attrs = System.IO.File.GetAttributes(writer.FileName);
                            // A read-only file is overwritten only if the user agrees. Declining
                            // marks the save as failed and skips both the write and the project
                            // update for that file.
                            if ((attrs & System.IO.FileAttributes.ReadOnly) != 0)
                            {
                                if (MessageBox.Show(string.Format(DesignLocalizationStrings.RootResourceGroup.ReadOnlyFile, writer.FileName), DesignLocalizationStrings.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    System.IO.File.SetAttributes(writer.FileName, attrs & ~System.IO.FileAttributes.ReadOnly);
                                }
                                else
                                {
                                    bSuccess = false;
                                    continue; // do not write the file
                                }
                            }
                        }
                        writer.SaveToFile();
                        // Restores the original attributes, read-only flag included, after the
                        // write.
                        if ((attrs & System.IO.FileAttributes.ReadOnly) != 0)
                        {
                            System.IO.File.SetAttributes(writer.FileName, attrs);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        bSuccess = false;
                        MessageBox.Show(string.Format(DesignLocalizationStrings.RootResourceGroup.Errors.SaveToFile, writer.FileName, ex.Message), DesignLocalizationStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        continue; // do not include write file in project
                    }
                    ProjectItem prjItem = writer.ProjectItem;
                    if (!prjItem.Initialized)
                    {
                        folder.ProjectItems.AddFromFileCopy(writer.FileName);
                    }
                }

                // delete not written resx files in project
                for (int i = 1; i <= folder.ProjectItems.Count; i++)
                {
                    var prjItem = folder.ProjectItems[i];
                    string fileName = prjItem.FileName;
                    if (fileName != null)
                    {
                        System.Globalization.CultureInfo tempCI;
                        // Only items whose names the product recognizes as a culture's .resx are
                        // candidates. Items for cultures that had a writer this time stay, even
                        // when their write failed or was declined.
                        if (product.ParseResXFileName(fileName, out tempCI) && !writers.ContainsKey(tempCI))
                        {
                            prjItem.Remove();
                            // Stepping back keeps i on the item that moved into the removed slot,
                            // so no item is skipped.
                            i--;
                        }
                    }
                }
                if (bSuccess)
                {
                    project.Project.Save();
                }
                return bSuccess;
            }
            finally
            {
                foreach (System.Globalization.CultureInfo ci in writers.Keys)
                {
                    writers[ci].Dispose();
                }
            }
        }

        /// <summary>
        /// Rebuilds the tree from scratch. Existing children and cultures are dropped and the
        /// strings-class entries are added first. A "Forms" group of control strings follows if any
        /// control contributed. Only then are the project's .resx files read, because their keys
        /// are resolved against the finished tree.
        /// </summary>
        public void Load(Product product, ProjectRef project)
        {
            this.Children.Clear();
            this._advCultures.Clear();
            this.Children.AddStringsType(this, product.StringsClassType);
            ControlsResourceGroup allControlsGroup = new ControlsResourceGroup(this, "Forms");

            Type[] assemblyTypes;
            try
            {
                assemblyTypes = product.Assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException typeException)
            {
                // When some types fail to load, the partly filled array from the exception is
                // used. Its null entries are rejected by IsAssignableFrom, which returns false for
                // null.
                assemblyTypes = typeException.Types;
            }

            foreach (Type t in assemblyTypes)
            {
                // Only Control types are considered; AddControlStrings also requires the options
                // attribute and a parameterless constructor.
                if (typeof(Control).IsAssignableFrom(t))
                {
                    allControlsGroup.Children.AddControlStrings(allControlsGroup, t, product.StringsClassType);
                }
            }
            if (allControlsGroup.Children.Count > 0)
            {
                this.Children.Add(allControlsGroup);
            }
            // Load project strings
            if (project != null)
            {
                List<string> resXFiles = project.GetResXFilesForProduct(product);
                if (resXFiles != null)
                {
                    foreach (string s in resXFiles)
                    {
                        this.loadResXStrings(s);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing if the culture is already present. Otherwise every string gets a blank
        /// value in state New, which counts toward neither counter until it is edited.
        /// </summary>
        public void AddCulture(System.Globalization.CultureInfo cultureInfo)
        {
            if (this._advCultures.IndexByCultureInfo(cultureInfo) == -1)
            {
                AdvCultureInfo acs = new AdvCultureInfo(cultureInfo, 0, 0);
                this._advCultures.Add(acs);
                List<ResourceString> strings = new List<ResourceString>();
                this.GetStrings(strings);
                foreach (ResourceString rs in strings)
                {
                    rs.Values.Add(new ResourceStringValue(acs));
                }
            }
        }

        /// <summary>
        /// Removes the culture entry and that culture's value from every string; an unknown culture
        /// is ignored.
        /// </summary>
        public void DeleteCulture(System.Globalization.CultureInfo cultureInfo)
        {
            int idx = this._advCultures.IndexByCultureInfo(cultureInfo);
            if (idx >= 0)
            {
                this._advCultures.RemoveAt(idx);
                List<ResourceString> strings = new List<ResourceString>();
                this.GetStrings(strings);
                foreach (ResourceString rs in strings)
                {
                    rs.Values.RemoveByCultureInfo(cultureInfo);
                }
            }
        }

        public AdvCultureInfoList Cultures
        {
            get { return _advCultures; }
        }
    }
}
