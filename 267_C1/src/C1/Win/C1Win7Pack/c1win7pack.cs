/*
 * Publishes a Windows taskbar Jump List through the shell's COM destination interfaces, and edits
 * the shell's recent and frequent lists for the application. C1JumpList holds the tasks, the
 * custom-category items and the known-category choice. Apply opens a native list, adds the tasks,
 * compares each item with entries the user removed, groups the remaining items by category name,
 * appends categories around the known category, and commits. It then keeps only the accepted items
 * and reports rejected or removed ones through the owning taskbar button. C1JumpTask property
 * changes flag the owning list as modified until the next Apply.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;
using System.Globalization;
using C1.Win;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Drawing.Imaging;
using System.ComponentModel;
using C1.Win.C1Win7Pack.Localization;
using C1.Win.C1Win7Pack.Design;


namespace C1.Win.C1Win7Pack
{
	/// <summary>
	/// Keeps the Jump List content for one taskbar button. Nothing reaches the shell until Apply or
	/// one of the direct category methods runs. On platforms where
	/// C1TaskbarButton.IsPlatformSupported is false, most members do nothing.
	/// </summary>
	public class C1JumpList
	{
		private static string _executablePath;
		/// <summary>
		/// Caches the host executable path once per process. Tasks and links with no
		/// ApplicationPath use it as their target, and also as their icon source when no IconPath
		/// is given.
		/// </summary>
		static C1JumpList() {
			_executablePath = System.Windows.Forms.Application.ExecutablePath;
		}

		/// <summary>
		/// The button that supplies the app id and raises the Apply events; it is set once by the
		/// internal constructor.
		/// </summary>
		private C1TaskbarButton _owner;
		private JumpListKnownCategory _knownCategory;
		/// <summary>
		/// Starts as AfterCustomCategories, matching the DefaultValue on the property.
		/// </summary>
		private KnownCategoryPosition _knownCategoryPosition = C1.Win.C1Win7Pack.KnownCategoryPosition.AfterCustomCategories;
		private JumpItemCollection _items;
		private JumpTaskCollection _tasks;
		private bool _refreshOnStartup;
		/// <summary>
		/// Set by MarkModified when a known-category setting or an owned task changes; cleared only
		/// by a completed Apply.
		/// </summary>
		private bool _modified;
		internal C1JumpList(C1TaskbarButton owner) {
			_owner = owner;
			_items = new JumpItemCollection(this);
			_tasks = new JumpTaskCollection(this);
		}
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			public C1TaskbarButton Owner {
			get {
				return _owner;
			}
		}
			/// <summary>
			/// Asks the shell how many slots a Jump List may show. It opens a native list only to
			/// read that count, then aborts the list, so nothing already committed changes. The app
			/// id is applied only when the owner has one; otherwise the shell's default for the
			/// process is used.
			/// </summary>
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			public int MaxSlots {
			get {
				uint minSlots = 10u;
				ICustomDestinationList dest = (ICustomDestinationList)new CustomDestinationListClass();
				IObjectArray items = null;
				try {
					string appUserModelId;
					if (_owner.TryGetAppId(out appUserModelId))
						dest.SetAppID(appUserModelId);
					items = (IObjectArray)dest.BeginList(out minSlots, ref ShellNativeGuids.IID_IOBJECTARRAY);
					dest.AbortList();
				}
				finally {
					// BeginList also returns the current removed-items array, so each element it
					// holds is released here even though the count is all that is wanted.
					if (items != null) {
						uint itemCount;
						items.GetCount(out itemCount);
						for (uint index = 0; index < itemCount; index++) {
							object temp;
							items.GetAt(index, ref ShellNativeGuids.IID_IUNKNOWN, out temp);
							Marshal.ReleaseComObject(temp); temp = null;
						}
					}
					if (dest != null) {
						Marshal.ReleaseComObject(dest); dest = null;
					}
				}
				return (int)minSlots;
			}
		}
			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			public bool Modified {
			get {
				return _modified;
			}
			set {
				_modified = value;
			}
		}
		
			/// <summary>
			/// This flag is only stored here. Unlike the known-category settings, changing it does
			/// not mark the list modified.
			/// </summary>
			[
			C1Description("C1JumpList.RefreshOnStartup", "Indicates whether the Jump List should be refreshed when the program starts up.")
			]
			[DefaultValue(false)]
			[NotifyParentProperty(true)]
			public bool RefreshOnStartup {
			get {
				return _refreshOnStartup;
			}
			set {
				_refreshOnStartup = value;
			}
		}
		
			[
			C1Description("C1JumpList.Items", "Collection of C1JumpItem objects that are displayed in the Jump List.")
			]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public JumpItemCollection Items {
			get {
				return _items;
			}
		}
		/// <summary>
		/// Designer serialization hook: the Items collection is written to generated code only when
		/// it holds at least one item.
		/// </summary>
		protected bool ShouldSerializeItems() {
			return (_items.Count > 0);
		}
		
			[
			C1Description("C1JumpList.Tasks", "Collection of tasks (shortcuts) in the taskbar Jump List.")
			]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
			public JumpTaskCollection Tasks {
			get {
				return _tasks;
			}
		}
		/// <summary>
		/// Same designer hook for Tasks: an empty task collection is not serialized.
		/// </summary>
		protected bool ShouldSerializeTasks() {
			return (_tasks.Count > 0);
		}
		
			[
			C1Description("C1JumpList.KnownCategory", "The type of a known category to display.")
			]
			[DefaultValue(JumpListKnownCategory.Neither)]
			[NotifyParentProperty(true)]
			public JumpListKnownCategory KnownCategory {
			// Setting the same value again is ignored, so Modified is raised only by a real
			// change.
			get {
				return _knownCategory;
			}
			set {
				if (_knownCategory != value) {
					_knownCategory = value;
					this.MarkModified();
				}
			}
		}
		
			[
			C1Description("C1JumpList.KnownCategoryPosition", "Location of the known category relative to the custom category collection.")
			]
			[DefaultValue(C1.Win.C1Win7Pack.KnownCategoryPosition.AfterCustomCategories)]
			[NotifyParentProperty(true)]
			public KnownCategoryPosition KnownCategoryPosition {
			get {
				return _knownCategoryPosition;
			}
			set {
				if (_knownCategoryPosition != value) {
					_knownCategoryPosition = value;
					this.MarkModified();
				}
			}
		}
		/// <summary>
		/// Registers a file with the shell's recent list. The path must be non-empty and must name
		/// an existing file. It is made absolute before use, so a relative name resolves against
		/// the current directory.
		/// </summary>
		public void AddToRecentCategory(string filePath) {
			if (string.IsNullOrEmpty(filePath)) {
				ValidationHelper.ThrowIfNullOrEmpty("filePath");
			}
			if (!System.IO.File.Exists(filePath)) {
				ValidationHelper.ThrowIfFileMissing("filePath", filePath);
			}
			filePath = System.IO.Path.GetFullPath(filePath);
			// On unsupported platforms the file goes to the plain recent-documents list with no
			// app id.
			if (!C1TaskbarButton.IsPlatformSupported) {
				NativeTaskbar.SHAddToRecentDocs(filePath);
				return;
			}
			string appUserModelId = _owner.ResolveAppId();
			IShellItem shellItem;
			// If the shell cannot build an item for the path, the call returns without error and
			// nothing is added.
			if (NativeTaskbar.SHCreateItemFromParsingName(filePath, IntPtr.Zero, ref ShellNativeGuids.IID_ISHELLITEM2, out shellItem) >= 0) {
				try { NativeTaskbar.SHAddToRecentDocsShellItem(shellItem, appUserModelId); }
				finally {
					Marshal.ReleaseComObject(shellItem); shellItem = null;
				}
			}
		}
		/// <summary>
		/// A C1JumpPath is passed on to the path overload, so it must name an existing file. A
		/// C1JumpLink is added only on a supported platform. Any other item type is ignored.
		/// </summary>
		public void AddToRecentCategory(C1JumpItem jumpItem) {
			if (jumpItem == null) {
				throw new System.ArgumentNullException("jumpItem");
			}
			C1JumpPath pathObj = jumpItem as C1JumpPath;
			if (pathObj != null) {
				AddToRecentCategory(pathObj.Path);
				return;
			}
			if (jumpItem is C1JumpLink && C1TaskbarButton.IsPlatformSupported) {
				string appUserModelId = _owner.ResolveAppId();
				IShellLink linkObj = GetShellLinkWFromJumpLink((C1JumpLink)jumpItem);
				// The link is null when the item has no title or building it failed; in that case
				// nothing is added.
				if (linkObj != null) {
					try { NativeTaskbar.SHAddToRecentDocsDestinationObject(linkObj, appUserModelId); }
					finally {
						Marshal.ReleaseComObject(linkObj); linkObj = null;
					}
				}
			}
		}
		/// <summary>
		/// Reads the shell's current Recent or Frequent destinations for this app id into new
		/// C1JumpItem objects. Neither, or an unsupported platform, gives an empty list. The result
		/// is read-only and is not linked to Items.
		/// </summary>
		public IList<C1JumpItem> GetKnownCategoryItems(JumpListKnownCategory knownCategory) {
			List<C1JumpItem> knownCatItems = new List<C1JumpItem>();
			if (knownCategory != JumpListKnownCategory.Neither && C1TaskbarButton.IsPlatformSupported) {
				string appUserModelId = _owner.ResolveAppId();
				IKnownDestinations target = (IKnownDestinations)new KnownDestinationsClass();
				try {
					target.SetAppID(appUserModelId);
					ToggleState knownCatValue;
					// Recent maps to the ToggleState.Disabled value and every other category to
					// Enabled; this value selects which known list is enumerated.
					if (knownCategory == JumpListKnownCategory.Recent) {
						knownCatValue = ToggleState.Disabled;
					}
					else { 
						knownCatValue = ToggleState.Enabled;
					}
					IObjectArray enumerator = (IObjectArray)target.EnumerateKnownDestinations(knownCatValue, (uint)0, ref ShellNativeGuids.IID_IOBJECTARRAY);
					uint cnt;
					enumerator.GetCount(out cnt);
					for (uint i = 0; i < cnt; i++) {
						object o;
						enumerator.GetAt(i, ref ShellNativeGuids.IID_IUNKNOWN, out o);
						C1JumpItem jumpItem = null;
						// Entries that fail to parse, or parse to null, are skipped.
						// Null-reference and SEH exceptions still propagate, so a broken native
						// call is not hidden.
						try {
							jumpItem = ParseApiJumpItem(o);
							if (jumpItem != null) {
								knownCatItems.Add(jumpItem);
							}
						}
						catch (Exception ex) {
							if (ex is NullReferenceException || ex is SEHException) {
								throw;
							}
						}
						Marshal.ReleaseComObject(o);
						o = null;
					}
				}
				finally {
					if (target != null) {
						Marshal.ReleaseComObject(target);
						target = null;
					}
				}
			}
			return knownCatItems.AsReadOnly();
		}
		/// <summary>
		/// Removes one item from the shell's known categories for this app id. The item is first
		/// rebuilt as a native object. If that fails, for example a link with no title, nothing is
		/// removed.
		/// </summary>
		public void RemoveFromKnownCategories(C1JumpItem jumpItem) {
			if (jumpItem == null) {
				throw new System.ArgumentNullException("jumpItem");
			}
			if (C1TaskbarButton.IsPlatformSupported) {
				string appUserModelId = _owner.ResolveAppId();
				IApplicationDestinations target = (IApplicationDestinations)new ApplicationDestinationsClass();
				object apiJumpItem = null;
				try {
					target.SetAppID(appUserModelId);
					apiJumpItem = GetApiJumpItemFromJumpItem(jumpItem);
					if (apiJumpItem != null) {
						target.RemoveDestination(apiJumpItem);
					}
				}
				finally {
					if (apiJumpItem != null) {
						Marshal.ReleaseComObject(apiJumpItem);
						apiJumpItem = null;
					}
					Marshal.ReleaseComObject(target);
					target = null;
				}
			}
		}
		/// <summary>
		/// Clears the shell's recent and frequent lists for this app id. Tasks and custom
		/// categories are left alone.
		/// </summary>
		public void ClearKnownCategories() {
			if (C1TaskbarButton.IsPlatformSupported) {
				string appUserModelId = _owner.ResolveAppId();
				IApplicationDestinations target = (IApplicationDestinations)new ApplicationDestinationsClass();
				try {
					target.SetAppID(appUserModelId);
					target.ClearList();
				}
				finally {
					Marshal.ReleaseComObject(target); target = null;
				}
			}
		}
		/// <summary>
		/// Deletes the committed custom destination list for this app id, which removes the tasks
		/// and custom categories. The managed Items and Tasks collections are not changed.
		/// </summary>
		public void ClearTasksAndCustomCategories() {
			if (C1TaskbarButton.IsPlatformSupported) {
				string appUserModelId = _owner.ResolveAppId();
				ICustomDestinationList target = (ICustomDestinationList)new CustomDestinationListClass();
				try { 
					target.DeleteList(appUserModelId);
				}
				finally {
					Marshal.ReleaseComObject(target); 
					target = null;
				}
			}
		}
		/// <summary>
		/// Rebuilds the whole Jump List from the current settings. The owner's
		/// ApplyingJumpListChanges handler can cancel it. The steps must run in the shell's order:
		/// begin the list, add tasks, then categories, then commit. Any exception before CommitList
		/// leaves the previous list in place and skips the Items update and both events.
		/// </summary>
		public void Apply() {
			if (!C1TaskbarButton.IsPlatformSupported) {
				return;
			}

			CancelEventArgs cea = new CancelEventArgs();
			_owner.RaiseApplyingJumpListChanges(cea);
			if (cea.Cancel) {
				return;
			}
			List<C1JumpItem> succJumpItems;
			List<JumpItemRejection> failJumpItems;
			List<ComJumpItem> remItems = null;
			List<List<ComJumpItem>> catItems = null;
			ICustomDestinationList target = (ICustomDestinationList)new CustomDestinationListClass();
			try {
				string appUserModelId;
				if (_owner.TryGetAppId(out appUserModelId)) {
					target.SetAppID(appUserModelId);
				}
				// The initial 10 is overwritten by BeginList. The slot count is not used further;
				// the returned object is the list of items the user removed since the last commit.
				uint destinationsCount = 10u;
				object comObject = target.BeginList(out destinationsCount, ref ShellNativeGuids.IID_IOBJECTARRAY);

				// Add the tasks
				this.AddTasks(target);

				// Extract the items removed by the user
				remItems = ExtractNativeCategoryItemsFromObjectFromEnumeration((IObjectArray)comObject);

				succJumpItems = new List<C1JumpItem>(_items.Count);
				failJumpItems = new List<JumpItemRejection>(_items.Count);
				catItems = new List<List<ComJumpItem>>();

				// Validity check all jump items
				foreach (C1JumpItem jumpItem in _items) {
					object apiJumpItemObj = null;
					try {
						// Each item needs a category name. Items without one, items that cannot
						// become native objects, and items matching a user-removed entry are
						// rejected with a reason and never reach the shell.
						if (string.IsNullOrEmpty(jumpItem.CustomCategory)) {
							failJumpItems.Add(new JumpItemRejection(jumpItem, JumpItemRejectionReason.NoCustomCategory));
							continue;
						}
						apiJumpItemObj = GetApiJumpItemFromJumpItem(jumpItem);
						if (apiJumpItemObj == null) { // native APIs could not create object for this item
							failJumpItems.Add(new JumpItemRejection(jumpItem, JumpItemRejectionReason.InvalidItem));
							continue;
						}
						if (AreApiJumpItemsInCollection(remItems, apiJumpItemObj)) {
							failJumpItems.Add(new JumpItemRejection(jumpItem, JumpItemRejectionReason.RemovedByUser));
							continue;
						}
						ComJumpItem comJumpItem = new ComJumpItem(jumpItem, apiJumpItemObj);

						// Group this item
						bool grpdItm = false;
						// Grouping is linear and uses ordinal string equality. Groups keep the
						// order in which each category first appears. For example, items in
						// categories A, B, A give groups [A: item1, item3] and [B: item2].
						foreach (List<ComJumpItem> itemGroup in catItems) {
							if (itemGroup[0].Item.CustomCategory == jumpItem.CustomCategory) {
								itemGroup.Add(comJumpItem);
								grpdItm = true;
								break;
							}
						}
						if (!grpdItm) {
							List<ComJumpItem> catGrp = new List<ComJumpItem>();
							catGrp.Add(comJumpItem);
							catItems.Add(catGrp);
						}
						// Ownership of the native object has moved to comJumpItem, so clearing the
						// local keeps the finally block from releasing it.
						apiJumpItemObj = null;
					}
					finally {
						if (apiJumpItemObj != null) {
							Marshal.ReleaseComObject(apiJumpItemObj);
							apiJumpItemObj = null;
						}
					}
				}

				// Append native category -> Before
				if (_knownCategoryPosition == C1.Win.C1Win7Pack.KnownCategoryPosition.BeforeCustomCategories) {
					// Frequent appends the Primary known category and Recent the Secondary;
					// Neither appends nothing. The same mapping is used in the After branch, so
					// only one of the two branches ever adds a known category.
					if (_knownCategory == JumpListKnownCategory.Frequent) {
						target.AppendKnownCategory(Direction.Primary);
					}
					else if (_knownCategory == JumpListKnownCategory.Recent) {
						target.AppendKnownCategory(Direction.Secondary);
					}
				}

				// Add custom categories
				foreach (List<ComJumpItem> itemGroup in catItems) {
					string catName = itemGroup[0].Item.CustomCategory;

					// Add items to the jump list
					AddCustomCategoryAndItemsDisableUnregisteredExts(target, catName, itemGroup, succJumpItems, failJumpItems, true);
				}

				// Append native category -> After
				if (_knownCategoryPosition == C1.Win.C1Win7Pack.KnownCategoryPosition.AfterCustomCategories) {
					if (_knownCategory == JumpListKnownCategory.Frequent) {
						target.AppendKnownCategory(Direction.Primary);
					}
					else if (_knownCategory == JumpListKnownCategory.Recent) {
						target.AppendKnownCategory(Direction.Secondary);
					}
				}

				target.CommitList();
			}
			finally {
				// Release all COM objects
				if (catItems != null) {
					foreach (List<ComJumpItem> itemGroup in catItems) {
						ComJumpItem.ReleaseComItems(itemGroup);
					}
				}
				ComJumpItem.ReleaseComItems(remItems);

				if (target != null) { // release destinationList object
					Marshal.ReleaseComObject(target); target = null;
				}
			}

			// Items is replaced by only the accepted items. Rejected ones are dropped from the
			// collection and reported by the event below.
			_items.Clear();
			_items.AddRange(succJumpItems.ToArray());
			_modified = false;
			if (failJumpItems.Count > 0) { // raise JumpItemsRejected event
				List<C1JumpItem> jumpItems = new List<C1JumpItem>(failJumpItems.Count);
				List<JumpItemRejectionReason> rejectionReasons = new List<JumpItemRejectionReason>(failJumpItems.Count);
				foreach (JumpItemRejection jumpItemRejection in failJumpItems) {
					jumpItems.Add(jumpItemRejection.Item);
					rejectionReasons.Add(jumpItemRejection.Reason);
				}
				_owner.RaiseJumpItemsRejected(new JumpItemsRejectedEventArgs(jumpItems, rejectionReasons));
			}
			// Removed entries that could not be parsed carry a null Item. They are counted in
			// remItems but never reported, so the event is raised only if at least one parsed.
			if (remItems.Count > 0) { // raise JumpItemsRemoved event
				List<C1JumpItem> jumpItems = new List<C1JumpItem>(remItems.Count);
				foreach (ComJumpItem array in remItems) {
					if (array.Item != null) { // may be 'null' if invalid
						jumpItems.Add(array.Item);
					}
				}
				if (jumpItems.Count > 0) { // may be 0 if all items were invalid
					_owner.RaiseJumpItemsRemovedByUser(new JumpItemsRemovedEventArgs(jumpItems));
				}
			}
		}
		/// <summary>
		/// Called by owned tasks through C1JumpTask.NotifyChanged, and by the known-category
		/// setters.
		/// </summary>
		internal void MarkModified() {
			_modified = true;
		}

		/// <summary>
		/// Turns the removed-items array from BeginList into ComJumpItem pairs. Every native entry
		/// is kept, even one that failed to parse. The caller must release them with
		/// ComJumpItem.ReleaseComItems; the parsed item may be null.
		/// </summary>
		private static List<ComJumpItem> ExtractNativeCategoryItemsFromObjectFromEnumeration(IObjectArray enumerator) {
			uint cnt;
			enumerator.GetCount(out cnt);
			var items = new List<ComJumpItem>((int)cnt);
			for (uint i = 0; i < cnt; i++) {
				object apiJumpItem;
				enumerator.GetAt(i, ref ShellNativeGuids.IID_IUNKNOWN, out apiJumpItem);
				C1JumpItem jumpItem = null;
				try {
					jumpItem = ParseApiJumpItem(apiJumpItem);
				}
				catch (Exception ex) {
					if (ex is NullReferenceException || ex is SEHException) {
						throw;
					}
				}
				items.Add(new ComJumpItem(jumpItem, apiJumpItem));
			}
			return items;
		}
		/// <summary>
		/// Converts a native destination into a C1JumpItem. A shell item becomes a C1JumpPath using
		/// its display name. A shell link becomes a C1JumpLink with its target, arguments, tooltip,
		/// icon and working directory read into fixed buffers of 260 or 1024 characters. Any other
		/// object yields null.
		/// </summary>
		private static C1JumpItem ParseApiJumpItem(object o) {
			IShellItemPath si;
			if ((si = o as IShellItemPath) != null) {
				return new C1JumpPath() { Path = si.GetDisplayName(StatusCode.Code2147647488) };
			}
			IShellLink linkObj;
			if ((linkObj = o as IShellLink) == null) {
				// Unknown object -> Just discard it
				return null;
			}
			StringBuilder sb = new StringBuilder(260);
			linkObj.GetPath(sb, sb.Capacity, IntPtr.Zero, Modifiers.Flag4);
			uint showCommand = linkObj.GetShowCmd();
			StringBuilder args = new StringBuilder(1024);
			linkObj.GetArguments(args, args.Capacity);
			StringBuilder tooltip = new StringBuilder(1024);
			linkObj.GetDescription(tooltip, tooltip.Capacity);
			StringBuilder iconPath = new StringBuilder(260);
			int iconIndex;
			linkObj.GetIconLocation(iconPath, iconPath.Capacity, out iconIndex);
			StringBuilder workingDir = new StringBuilder(260);
			linkObj.GetWorkingDirectory(workingDir, workingDir.Capacity);

			C1JumpLink jumpLink = new C1JumpLink() {
				ApplicationPath = sb.ToString(),
				ShowCommand = (ShellLinkShowCommand)showCommand,
				Arguments = args.ToString(),
				Tooltip = tooltip.ToString(),
				IconIndex = iconIndex,
				IconPath = iconPath.ToString(),
				WorkingDirectory = workingDir.ToString()
			};

			// Get from IPropertyStore directly
			using (PropVariantHolder propVar = new PropVariantHolder()) {
				IPropertyStore propStore = (IPropertyStore)linkObj;
				PropertyKey propKey = PropertyKey.PKEY_Title;
				// The title lives in the link's property store, not in the link fields. If the
				// property cannot be read, Title keeps its default from C1JumpLink.
				if (propStore.GetValue(ref propKey, propVar) >= 0) {
					jumpLink.Title = propVar.GetString() ?? string.Empty;
				}
			}
			// A link whose title is empty is treated as unusable and yields null, so callers skip
			// it.
			if (jumpLink.Title.Length == 0) {
				jumpLink = null;
			}
			return jumpLink;
		}
		/// <summary>
		/// Tells whether a native item matches an entry in the removed list. Shell items are
		/// compared with IShellItem.Compare, where a result of 0 means equal. Shell links are
		/// compared by the string from GetShellLinkComparisionAttributes. An empty list, or an
		/// object of another type, gives false.
		/// </summary>
		private static bool AreApiJumpItemsInCollection(List<ComJumpItem> items, object apiJumpItem) {
			if (items.Count > 0) {
				IShellItem si;
				if ((si = apiJumpItem as IShellItem) != null) {
					foreach (ComJumpItem array in items) {
						IShellItem iteratedItem;
						if ((iteratedItem = array.ComItem as IShellItem) != null) {
							if (si.Compare(iteratedItem, AccessFlags.Flag268435456 | AccessFlags.Flag536870912) == 0) {
								return true;
							}
						}
					}
					return false;
				}
				IShellLink sl;
				if ((sl = apiJumpItem as IShellLink) != null) {
					TextInfo lowerConv = CultureInfo.CurrentUICulture.TextInfo;
					string cmpattr = GetShellLinkComparisionAttributes(sl, lowerConv);
					foreach (ComJumpItem array in items) {
						IShellLink iteratedItem;
						if ((iteratedItem = array.ComItem as IShellLink) != null) {
							if (GetShellLinkComparisionAttributes(iteratedItem, lowerConv) == cmpattr) {
								return true;
							}
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Builds a match key from the target path, the title and the arguments. Path and title are
		/// upper-cased with the current UI culture, and arguments are left as they are. For
		/// example, path c:\app.exe, title Open and arguments /x give C:\APP.EXEOPEN/x, so case
		/// differences count only in the arguments.
		/// </summary>
		private static string GetShellLinkComparisionAttributes(IShellLink sl, TextInfo lowerConv) {
			StringBuilder sb = new StringBuilder(260);
			sl.GetPath(sb, sb.Capacity, IntPtr.Zero, Modifiers.Flag4);
			string title = string.Empty;
			IPropertyStore propertyStore = (IPropertyStore)sl;
			using (PropVariantHolder pv = new PropVariantHolder()) {
				PropertyKey propKey = PropertyKey.PKEY_Title;
				if (propertyStore.GetValue(ref propKey, pv) >= 0) {
					title = pv.GetString() ?? string.Empty;
				}
			}
			StringBuilder args = new StringBuilder(1024);
			sl.GetArguments(args, args.Capacity);
			return lowerConv.ToUpper(sb.ToString()) + lowerConv.ToUpper(title) + args.ToString();
		}
		/// <summary>
		/// Appends one custom category holding all of the given items. If the shell accepts it,
		/// every item succeeds. The blocked-category code rejects all items as
		/// CustomCategoriesDisabled. On the first try, the no-handler code rejects the path items
		/// as NoRegisteredHandler and retries once with the rest. Any other failure, including a
		/// failure on the retry, rejects all remaining items as InvalidItem.
		/// </summary>
		private static void AddCustomCategoryAndItemsDisableUnregisteredExts(ICustomDestinationList target, string category, List<ComJumpItem> items, List<C1JumpItem> succJumpItems, List<JumpItemRejection> failJumpItems, bool firstTry) {
			IObjectCollection addableItems = (IObjectCollection)new ObjectCollectionClass();
			foreach (ComJumpItem array in items) {
				addableItems.AddObject(array.ComItem);
			}
			int ret = target.AppendCategory(category, (IObjectArray)addableItems);
			if (ret >= 0) {
				// All items added successfully
				foreach (ComJumpItem array in items) {
					succJumpItems.Add(array.Item);
				}
			}
			else {
				Marshal.ReleaseComObject(addableItems);
				addableItems = null;
				if (ret == -2147024891) { // User blocked CC explicitly
					foreach (ComJumpItem array in items) {
						failJumpItems.Add(new JumpItemRejection(array.Item, JumpItemRejectionReason.CustomCategoriesDisabled));
					}
					return;
				}
				// Example: items [path P, link L1, link L2] fail with the no-handler code. P is
				// rejected, and the call repeats with [L1, L2] and firstTry false. If only paths
				// were present, all are already rejected and nothing further is added.
				if (firstTry && ret == -2147217661) { // No registered type handler
					List<ComJumpItem> remainingItems = new List<ComJumpItem>();
					foreach (ComJumpItem array in items) {
						if (array.Item is C1JumpPath) { // This type has no application associated
							failJumpItems.Add(new JumpItemRejection(array.Item, JumpItemRejectionReason.NoRegisteredHandler));
						}
						else {
							remainingItems.Add(array);
						}
					}
					if (remainingItems.Count > 0) { // re-try without bogus items
						AddCustomCategoryAndItemsDisableUnregisteredExts(target, category, remainingItems, succJumpItems, failJumpItems, false);
						return;
					}
				}
				else {
					foreach (ComJumpItem array in items) {
						failJumpItems.Add(new JumpItemRejection(array.Item, JumpItemRejectionReason.InvalidItem));
					}
				}
			}
		}
		/// <summary>
		/// Adds every task as a shell link in one AddUserTasks call. With no tasks nothing is
		/// added, so the committed list has no task section. A failing HRESULT becomes a thrown
		/// exception that ends Apply.
		/// </summary>
		private void AddTasks(ICustomDestinationList target) {
			if (_tasks.Count > 0) {
				IObjectCollection taskItems = (IObjectCollection)new ObjectCollectionClass();
				foreach (C1JumpTask task in _tasks) {
					taskItems.AddObject(CreateShellLinkFromTask(task));
				}
				int ret = target.AddUserTasks((IObjectArray)taskItems);
				if (ret < 0) {
					throw Marshal.GetExceptionForHR(ret);
				}
			}
		}
		/// <summary>
		/// Builds a native shell link for one task. A task with an empty title becomes a separator,
		/// and its other properties are ignored. The caller owns the returned link. If any step
		/// throws, the partly built link is released and the exception propagates.
		/// </summary>
		private static IShellLink CreateShellLinkFromTask(C1JumpTask task) {
			IShellLink result = null;
			IShellLink sl = (IShellLink)new ShellLinkObject();
			try {
				IPropertyStore propStore = (IPropertyStore)sl;
				if (string.IsNullOrEmpty(task.Title)) {
					using (PropVariantHolder pv = new PropVariantHolder(true)) {
						PropertyKey propKey = PropertyKey.PKEY_IsSeparator;
						propStore.SetValue(ref propKey, pv);
					}
				}
				else {
					string appPath = _executablePath;
					if (!string.IsNullOrEmpty(task.ApplicationPath)) {
						appPath = task.ApplicationPath;
					}
					sl.SetPath(appPath);
					sl.SetShowCmd((uint)task.ShowCommand);
					if (!string.IsNullOrEmpty(task.WorkingDirectory)) {
						sl.SetWorkingDirectory(task.WorkingDirectory);
					}
					if (!string.IsNullOrEmpty(task.Arguments)) {
						sl.SetArguments(task.Arguments);
					}
					// IconIndex is -1 for any negative value set through the property, so this
					// check skips the icon. The shell then uses its default icon for the target.
					if (task.IconIndex >= 0) {
						string iconLoc = appPath;
						if (!string.IsNullOrEmpty(task.IconPath)) {
							iconLoc = task.IconPath;
						}
						sl.SetIconLocation(iconLoc, task.IconIndex);
					}
					if (!string.IsNullOrEmpty(task.Tooltip)) {
						sl.SetDescription(task.Tooltip);
					}
					using (PropVariantHolder pv = new PropVariantHolder(task.Title)) {
						PropertyKey propKey = PropertyKey.PKEY_Title;
						propStore.SetValue(ref propKey, pv);
					}
				}
				// The property store must be committed before the link is handed out; without this
				// the title or separator flag would not take effect.
				propStore.Commit();
				result = sl;
				sl = null;
			}
			finally {
				if (sl != null) {
					Marshal.ReleaseComObject(sl); sl = null;
				}
			}
			return result;
		}
		/// <summary>
		/// Rebuilds the native object for a C1JumpItem: a shell item for a path, a shell link for a
		/// link. Other item types, and items that cannot be built, give null, which Apply reports
		/// as InvalidItem.
		/// </summary>
		private static object GetApiJumpItemFromJumpItem(C1JumpItem jumpItem) {
			C1JumpPath jumpPath = jumpItem as C1JumpPath;
			if (jumpPath != null) {
				return GetShellItemFromJumpPath(jumpPath);
			}
			C1JumpLink jumpLink = jumpItem as C1JumpLink;
			if (jumpLink != null) {
				return GetShellLinkWFromJumpLink(jumpLink);
			}
			return null;
		}
		/// <summary>
		/// Returns null when the path cannot be made absolute, when it is blank, or when the shell
		/// cannot parse it. The caller owns a non-null result.
		/// </summary>
		private static IShellItemPath GetShellItemFromJumpPath(C1JumpPath jumpPath) {
			IShellItemPath item = null;
			string fullPath;
			try { fullPath = Path.GetFullPath(jumpPath.Path); }
			catch (Exception) { return null; }
			if (!ValidationHelper.IsBlank(fullPath) && NativeTaskbar.SHCreateItemPathFromParsingName(fullPath, IntPtr.Zero, ref ShellNativeGuids.IID_ISHELLITEM, out item) < 0) {
				item = null;
			}
			return item;
		}
		/// <summary>
		/// Builds a shell link in the same way as for tasks, but a link with no title gives null
		/// instead of a separator. Any exception during setup is swallowed and also gives null, so
		/// callers see failure only as a null result.
		/// </summary>
		private static IShellLink GetShellLinkWFromJumpLink(C1JumpLink jumpLink) {
			IShellLink result = null;
			if (string.IsNullOrEmpty(jumpLink.Title)) {
				return result;
			}
			IShellLink sl = (IShellLink)new ShellLinkObject();
			try {
				#region Set attributes of sl
				string appPath = _executablePath;
				if (!string.IsNullOrEmpty(jumpLink.ApplicationPath)) {
					appPath = jumpLink.ApplicationPath;
				}
				sl.SetPath(appPath);
				sl.SetShowCmd((uint)jumpLink.ShowCommand);
				if (!string.IsNullOrEmpty(jumpLink.WorkingDirectory)) {
					sl.SetWorkingDirectory(jumpLink.WorkingDirectory);
				}
				if (!string.IsNullOrEmpty(jumpLink.Arguments)) {
					sl.SetArguments(jumpLink.Arguments);
				}
				if (jumpLink.IconIndex >= 0) {
					string iconLoc = appPath;
					if (!string.IsNullOrEmpty(jumpLink.IconPath)) {
						iconLoc = jumpLink.IconPath;
					}
					sl.SetIconLocation(iconLoc, jumpLink.IconIndex);
				}
				if (!string.IsNullOrEmpty(jumpLink.Tooltip)) {
					sl.SetDescription(jumpLink.Tooltip);
				}
				// Set title
				IPropertyStore propStore = (IPropertyStore)sl;
				using (PropVariantHolder pv = new PropVariantHolder(jumpLink.Title)) {
					PropertyKey propKey = PropertyKey.PKEY_Title;
					propStore.SetValue(ref propKey, pv);
				}
				propStore.Commit();
				#endregion
				result = sl;
				sl = null;
			}
			catch (Exception) {
			}
			finally {
				if (sl != null) {
					Marshal.ReleaseComObject(sl); sl = null;
				}
			}
			return result;
		}
		
		#region Define internal data types
		/// <summary>
		/// Pairs a rejected item with its reason so that Apply can split them into the two lists of
		/// JumpItemsRejectedEventArgs.
		/// </summary>
		private class JumpItemRejection {
			private C1JumpItem item;
			private JumpItemRejectionReason reason;
			public JumpItemRejection(C1JumpItem item, JumpItemRejectionReason reason) {
				this.item = item;
				this.reason = reason;
			}
			public C1JumpItem Item {
				get {
					return item;
				}
				set {
					item = value;
				}
			}
			public JumpItemRejectionReason Reason {
				get {
					return reason;
				}
				set {
					reason = value;
				}
			}
		}
		/// <summary>
		/// Pairs a managed jump item with the native object built for or read from it. This lets
		/// matching, grouping and release work on one list. Item may be null for native entries
		/// that could not be parsed.
		/// </summary>
		private class ComJumpItem {
			private C1JumpItem item;
			private object comItem;
			/// <summary>
			/// Releases each native object and clears its reference. A null list is accepted, so
			/// Apply can call this when BeginList failed before remItems was set.
			/// </summary>
			public static void ReleaseComItems(List<ComJumpItem> items) {
				if (items != null) {
					foreach (var itm in items) {
						Marshal.ReleaseComObject(itm.ComItem);
						itm.ComItem = null;
					}
				}
			}
			public ComJumpItem(C1JumpItem item, object comItem) {
				this.item = item;
				this.comItem = comItem;
			}
			public C1JumpItem Item {
				get {
					return item;
				}
				set {
					item = value;
				}
			}
			public object ComItem {
				get {
					return comItem;
				}
				set {
					comItem = value;
				}
			}
		}
		#endregion
	}
	public class C1JumpPath : C1JumpItem
	{
		#region Fields
		private string _path = string.Empty;
		#endregion
		public C1JumpPath() {
		}
		/// <summary>
		/// The copy keeps the category and path but not the owner, so it starts detached from any
		/// list.
		/// </summary>
		internal override object CloneItem() {
			return new C1JumpPath() { customCategory = customCategory, _path = this._path };
		}
		
			[ 
			C1Category("Behavior"),
			C1Description("C1JumpPath.Path", "Specifies the path to the file to be included in the Jump List.")
			]
			[ 
			Editor(typeof(FilePathEditor), typeof(System.Drawing.Design.UITypeEditor))
			]
			[DefaultValue("")]
			public string Path {
			get {
				return _path;
			}
			// Null becomes an empty string, and only a real change notifies the owning list.
			set {
				if (value == null) {
					value = string.Empty;
				}
				if (_path != value) {
					_path = value;
					this.NotifyListChanged();
				}
			}
		}
	}
	/// <summary>
	/// Holds the settings of one user task. Apply turns it into a shell link through
	/// CreateShellLinkFromTask. An empty Title makes it a separator.
	/// </summary>
	public class C1JumpTask : System.ICloneable
	{
		#region Fields
		/// <summary>
		/// Set through SetOwner; while it is null, property changes mark nothing as modified.
		/// </summary>
		private C1JumpList _owner;
		private int _iconIndex = 0;
		private System.String _applicationPath = string.Empty;
		private ShellLinkShowCommand _showCommand = ShellLinkShowCommand.ShowNormal;
		private System.String _workingDir = string.Empty;
		private System.String _arguments = string.Empty;
		private System.String _title = string.Empty;
		private System.String _tooltip = string.Empty;
		private System.String _iconPath = string.Empty;
		#endregion
		public C1JumpTask() {
		}
		/// <summary>
		/// Copies every setting but leaves the owner null, so the clone does not flag any list
		/// until it is added to one.
		/// </summary>
		object System.ICloneable.Clone() {
			return new C1JumpTask() { 
				_applicationPath = _applicationPath,
				_showCommand = this._showCommand, 
				_workingDir = this._workingDir, 
				_arguments = this._arguments, 
				_title = this._title, 
				_tooltip = this._tooltip, 
				_iconPath = this._iconPath, 
				_iconIndex = this._iconIndex 
			};
		}
			[ 
			Browsable(false)
			] 
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			public C1JumpList Owner {
			get {
				return _owner;
			}
		}
		
			[ 
			C1Category("Behavior"),
			C1Description("C1JumpTask.ApplicationPath", "Specifies the path to the application.")
			]
			[ 
			Editor(typeof(ProgramPathEditor), typeof(System.Drawing.Design.UITypeEditor))
			]
			[DefaultValue("")]
			public string ApplicationPath {
			get {
				return _applicationPath;
			}
			set {
				if (value == null) {
					value = string.Empty;
				}
				if (_applicationPath != value) {
					_applicationPath = value;
					this.NotifyChanged();
				}
			}
		}
		
			[
			C1Category("Behavior"),
			C1Description("C1JumpTask.ShowCommand", "Specifies the show command for a Shell link object.")
			]
			[DefaultValue(ShellLinkShowCommand.ShowNormal)]
			public ShellLinkShowCommand ShowCommand {
			get {
				return _showCommand;
			}
			set {
				if (_showCommand != value) {
					_showCommand = value;
					this.NotifyChanged();
				}
			}
		}
		
			[ 
			C1Category("Behavior"),
			C1Description("C1JumpTask.WorkingDirectory", "The working directory of the application on startup.")
			]
			[ 
			Editor(typeof(FolderPathEditor), typeof(System.Drawing.Design.UITypeEditor))
			]
			[DefaultValue("")]
			public string WorkingDirectory {
			get {
				return _workingDir;
			}
			set {
				if (value == null) {
					value = string.Empty;
				}
				if (_workingDir != value) {
					_workingDir = value;
					this.NotifyChanged();
				}
			}
		}
		
			[ 
			C1Category("Behavior"),
			C1Description("C1JumpTask.Arguments", "Arguments passed to the application on startup.")
			]
			[DefaultValue("")]
			public string Arguments {
			get {
				return _arguments;
			}
			set {
				if (value == null) {
					value = string.Empty;
				}
				if (_arguments != value) {
					_arguments = value;
					this.NotifyChanged();
				}
			}
		}
		
			[ 
			C1Category("Appearance"),
			C1Description("C1JumpTask.Title", "Text displayed for the task in the Jump List.")
			]
			[DefaultValue("")]
			[ 
			Localizable(true)
			]
			public string Title {
			get {
				return _title;
			}
			set {
				if (value == null) {
					value = string.Empty;
				}
				if (_title != value) {
					_title = value;
					this.NotifyChanged();
				}
			}
		}
		
			[ 
			C1Category("Appearance"),
			C1Description("C1JumpTask.Tooltip", "A custom tooltip for the task in the Jump List.")
			]
			[DefaultValue("")]
			[ 
			Localizable(true)
			]
			public string Tooltip {
			get {
				return _tooltip;
			}
			set {
				if (value == null) {
					value = string.Empty;
				}
				if (_tooltip != value) {
					_tooltip = value;
					this.NotifyChanged();
				}
			}
		}
		
			[ 
			C1Category("Appearance"),
			C1Description("C1JumpTask.IconPath", "Path to a resource that contains the icon to display in the Jump List.")
			]
			[ 
			Editor(typeof(IconPathEditor), typeof(System.Drawing.Design.UITypeEditor))
			]
			[DefaultValue("")]
			public string IconPath {
			get {
				return _iconPath;
			}
			set {
				if (value == null) {
					value = string.Empty;
				}
				if (_iconPath != value) {
					_iconPath = value;
					this.NotifyChanged();
				}
			}
		}
		
			[ 
			C1Category("Appearance"),
			C1Description("C1JumpTask.IconIndex", "Zero-based index of an icon embedded in a resource.")
			]
			[DefaultValue(0)]
			public int IconIndex {
			get {
				return _iconIndex;
			}
			// Any negative value is stored as -1, which makes Apply skip the icon. For example, -5
			// becomes -1, and setting -1 again raises no change.
			set {
				if (value < 0) {
					value = -1;
				}
				if (_iconIndex != value) {
					_iconIndex = value;
					this.NotifyChanged();
				}
			}
		}
		
		#region ** SetInternal functions
		internal void SetOwner(C1JumpList owner) {
			if (_owner != owner) {
				_owner = owner;
			}
		}
		/// <summary>
		/// Sets Modified on the owning list, if any. Changes made before the task is owned are not
		/// recorded.
		/// </summary>
		internal void NotifyChanged() {
			if (_owner != null) {
				_owner.MarkModified();
			}
		}
		#endregion
	}
}
