/*
 * Holds a catalog of reports and folders as a tree built from slash-separated paths. Each
 * ReportItem keeps its name, path, type, child items and parameters. FindOrAdd(string) takes the
 * item name from the last path segment and passes a CatalogItem to FindOrAdd(CatalogItem). That
 * overload walks the existing folders by name, creates any missing ones, then finds or creates the
 * final item and overwrites its name, path and description. GetParameterValues flattens the
 * parameters into ParameterValue entries, turning each value into text with
 * ReportParameter.ParameterValueToString.
 */
namespace C1.LightSwitch.PdfViewer.Classes
{
    using System.Collections.Generic;
    using System.Linq;
    using C1.LightSwitch.PdfViewer.ReportingService;

    public class ReportItem
    {
        string _name;
        string _path;
        string _description;
        ItemTypeEnum _itemType;

        /// <summary>
        /// Only stored here; this class never reads or changes the flag itself.
        /// </summary>
        bool _parametersInitialized = false;

        public bool ParametersInitialized
        {
            get { return _parametersInitialized; }
            set { _parametersInitialized = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        public ItemTypeEnum ItemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }
        public ReportItemList Children
        {
            get { return _children; }
        }
        public ReportParameterList Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Both lists are created with the item and exposed through getter-only properties, so
        /// callers fill them rather than replace them.
        /// </summary>
        ReportItemList _children = new ReportItemList();
        ReportParameterList _parameters = new ReportParameterList();

        // returns all parameter values for this report
        public ReportExecution.ParameterValue[] GetParameterValues()
        {
            // A multi-value parameter yields one entry per value, all with the same name: a
            // parameter "Region" holding two values gives two entries. A parameter with no values
            // yields no entry at all.
            List<ReportExecution.ParameterValue> list = new List<ReportExecution.ParameterValue>();
            foreach (ReportParameter rp in _parameters)
            {
                // add parameter "array"
                foreach (object v in rp.Values)
                {
                    ReportExecution.ParameterValue pv = new ReportExecution.ParameterValue();
                    pv.Name = rp.Info.Name;
                    pv.Value = ReportParameter.ParameterValueToString(rp.Info, v);
                    list.Add(pv);
                }
            }
            return list.ToArray();
        }
    }

    public class ReportItemList : List<ReportItem>
    {
        // find report or folder by path
        public ReportItem FindByPath(string reportPath, ItemTypeEnum itemType)
        {
            // Matches path case-insensitively in the current culture and also requires the same
            // item type. Only this list is searched, not the children, and null is returned when
            // nothing matches.
            return this.FirstOrDefault(n => string.Compare(n.Path, reportPath, System.StringComparison.CurrentCultureIgnoreCase) == 0 && n.ItemType == itemType);
        }
        // find report or folder by path; create a new one if not found
        public ReportItem FindOrAdd(string path, ItemTypeEnum itemType)
        {
            CatalogItem ci = new CatalogItem();
            ci.Path = path;
            ci.Type = itemType;
            // calc name from path
            int index = path.LastIndexOf('/');
            if (index < 0)
            {
                ci.Name = path;
            }
            else
            {
                ci.Name = path.Substring(index + 1);
            }
            // delegate to the other overload
            return this.FindOrAdd(ci);
        }
        // find report or folder by path; create a new one if not found
        public ReportItem FindOrAdd(CatalogItem ci)
        {
            // Catalog entries of any other type are not added to the tree.
            if (ci.Type != ItemTypeEnum.Report && ci.Type != ItemTypeEnum.Folder)
            {
                return null;
            }
            // "/Sales/Q1" splits into "", "Sales", "Q1": the empty leading segment is skipped
            // below, and the last segment is the item itself, so only the segments before it are
            // treated as folders.
            string[] ss = ci.Path.Split('/');
            var list = this;
            int i = 0;
            // navigate through existing folders
            for (; i < ss.Length - 1; i++)
            {
                if (!string.IsNullOrEmpty(ss[i]))
                {
                    // Folders are matched by exact, case-sensitive Name, and their item type is
                    // not checked, unlike FindByPath.
                    var folder = list.FirstOrDefault(n => n.Name == ss[i]);
                    if (folder == null)
                        break;
                    list = folder.Children;
                }
            }
            // create new folders if needed
            for (; i < ss.Length - 1; i++)
            {
                if (!string.IsNullOrEmpty(ss[i]))
                {
                    var newFolder = new ReportItem();
                    newFolder.Name = ss[i];
                    newFolder.ItemType = ItemTypeEnum.Folder;
                    // The path joins segments 0 to i, so for "/Sales/Q1" the new folder "Sales"
                    // gets "/Sales", keeping the leading slash.
                    newFolder.Path = string.Join("/", ss, 0, i + 1);
                    list.Add(newFolder);
                    list = newFolder.Children;
                }
            }
            // find existing item or create new one
            var item = list.FirstOrDefault(n => n.Name == ci.Name);
            if (item == null)
            {
                item = new ReportItem();
                // The type is set only on creation, so an existing entry of the same name keeps
                // its original type.
                item.ItemType = ci.Type;
                list.Add(item);
            }
            // fill item properties
            item.Name = ci.Name;
            item.Path = ci.Path;
            item.Description = ci.Description;

            // done
            return item;
        }
    }
}
