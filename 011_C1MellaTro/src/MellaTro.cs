/*
 * Runs a Visual Studio package that wires spell-checking services, menu commands and build events
 * together. Initialize creates the static license checker, builds the shared services through
 * PackageServices, subscribes to build completion and registers menu commands by numeric id under
 * the package GUID. Check commands walk DTE solutions, projects and items into a case-insensitive
 * map of file name to text, then stop any running check and start a new one through the suspender.
 * OnIsChecking recomputes which commands are enabled whenever a check starts or finishes, and also
 * folds in license expiry. Saving the options dialog may recheck files that already have tasks and
 * then refreshes the task display.
 */
using System;
using System.Threading;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using System.Windows.Forms;
using System.IO;
using Microsoft.VisualStudio;
using EnvDTE;
using C1.MellaTro.Properties;

namespace C1.MellaTro
{
    /// <summary>
    /// This is the class that implements the package exposed by this assembly.
    /// </summary>
    [
        PackageRegistration(UseManagedResourcesOnly = true),
        DefaultRegistryRoot(@"Software\Microsoft\VisualStudio\10.0"),
        InstalledProductRegistration("#110", "#112", "4.0.20203.457", IconResourceID = 400),
        ProvideMenuResource(1000, 1),
        Guid("1deb34ef-cd05-484e-80e4-c66b42919c87"),
        ProvideToolWindow(typeof(SpellToolWindow)),
        ProvideAutoLoad(UIContextGuids80.NoSolution),
        ProvideLoadKey("Standard", "1.0.0.0", "VelteNor IntelliSpell", "VelteNor, LLC", 104)
    ]
    public sealed class MellaTro : Package
    {
        /// <summary>
        /// Static and shared by every instance; it is replaced on each Initialize and read through
        /// Engine by the status and enabling code, so Initialize must run before any command is
        /// queried.
        /// </summary>
        private static LicenseChecker licenseChecker;

        internal static LicenseChecker Engine { get { return licenseChecker; } }

        /// <summary>
        /// Created at construction, so it captures the synchronization context that is current
        /// then; callbacks passed to Invoke are posted to that context.
        /// </summary>
        private AsyncOperation asyncOperation = AsyncOperationManager.CreateOperation(null);
        /// <summary>
        /// Serializes calls to Post on the shared async operation when Invoke is called from
        /// several threads.
        /// </summary>
        private object syncRoot = new object();

        /// <summary>
        /// Holds the most recently created options dialog so that the next CreateOptionsForm can
        /// unhook and dispose it.
        /// </summary>
        private OptionsForm optionsForm = null;

        public const int bitmapResourceID = 300;

        /// <summary>
        /// Initializes a new instance of the <see cref="MellaTro"/> class.
        /// </summary>
        public MellaTro()
        {
            // Registers the package as the service provider at construction, before Initialize, so
            // that the PackageServices getters can resolve shell services.
            PackageServices.SetServiceProvider(this);
        }

        /////////////////////////////////////////////////////////////////////////////
        // Overridden Package Implementation

        #region Package Members

        protected override void Dispose(bool disposing)
        {
            // base.Dispose sits in the finally block, so the package is disposed even if shutting
            // down the services throws.
            try
            {
                if (disposing)
                {
                    PackageServices.ShutdownServices();

                    if (asyncOperation != null)
                    {
                        // Ends the async operation; Invoke must not be used after disposal because
                        // Post is then no longer valid.
                        asyncOperation.OperationCompleted();
                    }

                    GC.SuppressFinalize(this);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Initialization of the package; this method is called right after the package is sited, so this is the place
        /// where you can put all the initialization code that rely on services provided by VisualStudio.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Created before any command is registered or enabled, because both the QueryStatus
            // handler and OnIsChecking call Engine.IsExpired.
            licenseChecker = new LicenseChecker();

            // create the services
            PackageServices.GetSpellCheckManager();
            PackageServices.GetSolutionListener();
            PackageServices.GetDocTableListener();
            PackageServices.GetProofingService();
            PackageServices.GetFallbackService();

            // hook up events
            PackageServices.GetShellPropertyListener().AddDteReadyHandler(OnDteReady);
            // After a successful build, OnBuildDone may start a check automatically, depending on
            // the options.
            PackageServices.GetUpdateSolutionListener().AddBuildDoneHandler(OnBuildDone);

            // hook up handlers
            // menu
            OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            // Without the menu command service no commands are registered, and OnIsChecking then
            // changes nothing.
            if (mcs != null)
            {
                // Context menu item handlers.
                CommandID cid;
                OleMenuCommand omc;

                // check document
                cid = new CommandID(ComponentIds.PackageGuid, 257);
                // Commands built with ContextMenuItemQueryStatus are disabled when the license has
                // expired. The about box (263) is the only exception.
                omc = new OleMenuCommand(this.ContextMenuItemHandler, null, this.ContextMenuItemQueryStatus, cid);
                omc.Text = Resources.CheckDocument;
                mcs.AddCommand(omc);

                // check project
                cid = new CommandID(ComponentIds.PackageGuid, 258);
                omc = new OleMenuCommand(this.ContextMenuItemHandler, null, this.ContextMenuItemQueryStatus, cid);
                omc.Text = Resources.CheckProject;
                mcs.AddCommand(omc);

                // check solution
                cid = new CommandID(ComponentIds.PackageGuid, 259);
                omc = new OleMenuCommand(this.ContextMenuItemHandler, null, this.ContextMenuItemQueryStatus, cid);
                omc.Text = Resources.CheckSolution;
                mcs.AddCommand(omc);

                // check documents
                cid = new CommandID(ComponentIds.PackageGuid, 260);
                omc = new OleMenuCommand(this.ContextMenuItemHandler, null, this.ContextMenuItemQueryStatus, cid);
                omc.Text = Resources.CheckDocuments;
                mcs.AddCommand(omc);

                // show options window
                cid = new CommandID(ComponentIds.PackageGuid, 262);
                omc = new OleMenuCommand(this.ContextMenuItemHandler, null, this.ContextMenuItemQueryStatus, cid);
                omc.Text = Resources.ShowOptionsWindow;
                mcs.AddCommand(omc);

                // about box
                cid = new CommandID(ComponentIds.PackageGuid, 263);
                omc = new OleMenuCommand(this.ContextMenuItemHandler, null, this.ContextMenuItemQueryStatus, cid);
                omc.Text = string.Format(Resources.About, "VelteNor IntelliSpell");
                mcs.AddCommand(omc);

                // stop checking
                cid = new CommandID(ComponentIds.PackageGuid, 256);
                // The stop command has no status callback, so its enabled state is set only by
                // OnIsChecking.
                omc = new OleMenuCommand(this.ContextMenuItemHandler, cid);
                omc.Text = Resources.StopCheck;
                mcs.AddCommand(omc);

                // show tool window from taskbar
                cid = new CommandID(ComponentIds.PackageGuid, 288);
                omc = new OleMenuCommand(this.TaskBarMenuHandler, cid);
                omc.Text = Resources.ShowToolWindow;
                mcs.AddCommand(omc);

                // ignore word from taskbar
                cid = new CommandID(ComponentIds.PackageGuid, 289);
                omc = new OleMenuCommand(this.TaskBarIgnoreWordMenuHandler, cid);
                // The ignore and add-word commands are created disabled.
                omc.Enabled = false;
                omc.Text = Resources.IgnoreAll;
                mcs.AddCommand(omc);

                // add word to dictionary from taskbar
                cid = new CommandID(ComponentIds.PackageGuid, 290);
                omc = new OleMenuCommand(this.TaskBarAddWordMenuHandler, cid);
                omc.Enabled = false;
                omc.Text = Resources.AddToDictionary;
                mcs.AddCommand(omc);

                // show tool window for error list
                cid = new CommandID(ComponentIds.PackageGuid, 352);
                omc = new OleMenuCommand(this.ErrorListMenuHandler, cid);
                omc.Text = Resources.ShowToolWindow;
                mcs.AddCommand(omc);

                // ignore word from context menu for error list
                cid = new CommandID(ComponentIds.PackageGuid, 321);
                omc = new OleMenuCommand(this.ErrorListIgnoreWordMenuHandler, cid);
                omc.Enabled = false;
                omc.Text = Resources.IgnoreAll;
                mcs.AddCommand(omc);

                // add word to dictionary from context menu for error list
                cid = new CommandID(ComponentIds.PackageGuid, 322);
                omc = new OleMenuCommand(this.ErrorListAddWordMenuHandler, cid);
                omc.Enabled = false;
                omc.Text = Resources.AddToDictionary;
                mcs.AddCommand(omc);

                // show tool window from context menu for error list
                cid = new CommandID(ComponentIds.PackageGuid, 320);
                omc = new OleMenuCommand(this.ErrorListMenuHandler, cid);
                omc.Text = Resources.ShowToolWindow;
                mcs.AddCommand(omc);

                // the filter combo box
                cid = new CommandID(ComponentIds.PackageGuid, 353);
                // Command 353 is the filter combo box itself: it reports or sets the current
                // filter. Command 354 below supplies the combo's list of choices.
                omc = new OleMenuCommand(this.FilterDictionaryHandler, cid);
                mcs.AddCommand(omc);

                cid = new CommandID(ComponentIds.PackageGuid, 354);
                omc = new OleMenuCommand(this.FilterDictionaryListHandler, cid);
                mcs.AddCommand(omc);
            }

            // Sets the starting state with no check running: the check commands are enabled unless
            // the license has expired, and stop is disabled.
            OnIsChecking(false);

            // These subscriptions keep command enabling in step with the suspender's check
            // lifecycle.
            PackageServices.GetSuspender().CheckFinished += OnCheckFinished;
            PackageServices.GetSuspender().CheckStarted += OnCheckStarted;
        }

        #endregion

        /// <summary>
        /// Posts d with arg asynchronously to the context captured by asyncOperation at
        /// construction; it does not wait for the callback to run.
        /// </summary>
        internal void Invoke(SendOrPostCallback d, object arg)
        {
            lock (syncRoot)
            {
                asyncOperation.Post(d, arg);
            }
        }

        /// <summary>
        /// Can only disable, never enable; it takes effect only once the license has expired.
        /// </summary>
        private void ContextMenuItemQueryStatus(object sender, EventArgs e)
        {
            if (Engine.IsExpired())
            {
                MenuCommand menuCommand = sender as MenuCommand;
                if (menuCommand != null && menuCommand.CommandID.ID != 263)
                {
                    menuCommand.Enabled = false;
                }
            }
        }

        private void ContextMenuItemHandler(object sender, EventArgs e)
        {
            MenuCommand mnuCommand = sender as MenuCommand;
            // A null sender or a command from another GUID is ignored without an error.
            if (mnuCommand != null && mnuCommand.CommandID.Guid == ComponentIds.PackageGuid)
            {
                switch (mnuCommand.CommandID.ID)
                {
                    case 257: // check document
                    case 258: // check project
                    case 259: // check solution
                    case 260: // check documents
                        // Gathers file name to text pairs for the chosen scope. An empty result
                        // starts no check; the helper has already shown a message for it.
                        CaseInsensitiveDictionary i = GetItemsFromContextMenuCommand(mnuCommand.CommandID.ID);
                        if (i.Count > 0)
                        {
                            // A running check is stopped before the new one starts, so the two
                            // sets of items never run together.
                            PackageServices.GetSuspender().Stop(false);
                            // The second argument is true for a menu click and false when
                            // OnBuildDone passes EventArgs.Empty. For example, EventArgs.Empty
                            // gives !(true), which is false.
                            PackageServices.GetSuspender().Check(i, !(e == EventArgs.Empty));
                        }
                    break;
                    case 256: // stop checking
                        PackageServices.GetSuspender().Stop(false);
                    break;
                    case 262: // options
                        // Each open builds a fresh dialog; CreateOptionsForm disposes the previous
                        // one.
                        CreateOptionsForm().ShowDialog();
                    break;
                    case 263: // about box
                        using (AboutForm form = new AboutForm())
                        {
                            form.ShowDialog();
                        }
                    break;
                    default:
                        // Reached only for an id that is routed here but not listed above.
                        throw new NotSupportedException(string.Format("Unknown command {0:x}", mnuCommand.CommandID.ID));
                }
            }
        }

        private void TaskBarAddWordMenuHandler(object sender, EventArgs e)
        {
            // For the task list, the current task is used; see GetErrInfoFromTaskBarCommand.
            SpellIssue err = GetErrInfoFromTaskBarCommand(SpellCheckResult.TaskList);
            if (err != null)
            {
                // Adds the word to the user dictionary, then ignores the task and refreshes
                // through ChangeErrorViewerItemText.
                PackageServices.GetSpellChecker().UserDictionary.AddWord(err.GetWord());
                ChangeErrorViewerItemText(SpellCheckResult.TaskList);
            }
        }

        /// <summary>
        /// Ignores the task only; the dictionary is left unchanged.
        /// </summary>
        private void TaskBarIgnoreWordMenuHandler(object sender, EventArgs e)
        {
            ChangeErrorViewerItemText(SpellCheckResult.TaskList);
        }

        private void TaskBarMenuHandler(object sender, EventArgs e)
        {
            ShowErrorViewer(SpellCheckResult.TaskList);
        }

        private void FilterDictionaryHandler(object sender, EventArgs e)
        {
            OleMenuCmdEventArgs args = e as OleMenuCmdEventArgs;
            if (args != null)
            {
                // A non-zero OutValue is the shell asking for the combo's current text. Otherwise
                // a non-null InValue carries the user's choice.
                if (args.OutValue != IntPtr.Zero)
                {
                    string path = PackageServices.GetSpellCheckManager().Filter();
                    // An empty filter is shown as the "show all" label, so the combo is never
                    // blank.
                    if (string.IsNullOrEmpty(path))
                    {
                        path = Properties.Resources.FilterShowAll;
                    }

                    Marshal.GetNativeVariantForObject(path, args.OutValue);
                }
                else if (args.InValue != null)
                {
                    string path = (string)args.InValue;
                    // Maps the "show all" label back to an empty filter, the reverse of the getter
                    // branch above, using an invariant-culture comparison.
                    if (string.Equals(path, Properties.Resources.FilterShowAll, StringComparison.InvariantCulture))
                    {
                        path = string.Empty;
                    }

                    PackageServices.GetSpellCheckManager().SetFilter(path);
                }
            }
        }

        private void FilterDictionaryListHandler(object sender, EventArgs e)
        {
            OleMenuCmdEventArgs args = e as OleMenuCmdEventArgs;
            if (args != null)
            {
                // The list is requested with no input and an output pointer. Any other combination
                // is ignored.
                if (args.InValue == null && args.OutValue != IntPtr.Zero)
                {
                    // we need to present the files to user in friendly form
                    List<string> paths = PackageServices.GetSpellCheckManager().FilesWithTasks();
                    // With a single file, filtering by it adds nothing, so only the label remains.
                    // For example, [a.cs] becomes [label], while [a.cs, b.cs] becomes [label,
                    // a.cs, b.cs].
                    if (paths.Count == 1) paths.Clear();
                    paths.Insert(0, Properties.Resources.FilterShowAll);

                    Marshal.GetNativeVariantForObject(paths.ToArray(), args.OutValue);
                }
            }
        }

        private void ErrorListAddWordMenuHandler(object sender, EventArgs e)
        {
            // For the error list, the first selected task is used instead of the current task.
            SpellIssue err = GetErrInfoFromTaskBarCommand(SpellCheckResult.ErrorList);
            if (err != null)
            {
                PackageServices.GetSpellChecker().UserDictionary.AddWord(err.GetWord());
                ChangeErrorViewerItemText(SpellCheckResult.ErrorList);
            }
        }

        private void ErrorListIgnoreWordMenuHandler(object sender, EventArgs e)
        {
            ChangeErrorViewerItemText(SpellCheckResult.ErrorList);
        }

        private void ErrorListMenuHandler(object sender, EventArgs e)
        {
            ShowErrorViewer(SpellCheckResult.ErrorList);
        }

        private void OnDteReady(DTE dte)
        {
        }

        /// <summary>
        /// Auto-check runs only after a successful build operation, and only when the
        /// CheckAfterBuild option permits it.
        /// </summary>
        private void OnBuildDone(VSSOLNBUILDUPDATEFLAGS dwAction, bool fSuccess, BuildConfiguration configuration)
        {
            if (fSuccess)
            {
                if ((dwAction & VSSOLNBUILDUPDATEFLAGS.SBF_OPERATION_BUILD) != 0)
                {
                    Options options = PackageServices.GetOptions(false);
                    // ReleaseOnly matches only when the configuration equals
                    // BuildConfiguration.Release2.
                    if (options.CheckAfterBuild == CheckAfterBuild.Always ||
                      (options.CheckAfterBuild == CheckAfterBuild.ReleaseOnly && configuration == BuildConfiguration.Release2))
                    {
                        OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
                        if (mcs != null)
                        {
                            MenuCommand cmd = null;

                            // A build with no selection flag checks the whole solution (259); a
                            // build of the selection checks the selected projects (258).
                            if ((dwAction & VSSOLNBUILDUPDATEFLAGS.SBF_OPERATION_SELECTION) == 0)
                            {
                                cmd = mcs.FindCommand(new CommandID(ComponentIds.PackageGuid, 259));
                            }
                            else
                            {
                                cmd = mcs.FindCommand(new CommandID(ComponentIds.PackageGuid, 258));
                            }

                            // Passing EventArgs.Empty marks the check as started by a build. If
                            // FindCommand returns null, the handler does nothing.
                            ContextMenuItemHandler(cmd, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        internal void HideToolWindow()
        {
            // Passing false looks up an existing window without creating one, so hiding never
            // creates the window.
            SpellToolWindow window = FindToolWindow(typeof(SpellToolWindow), 0, false) as SpellToolWindow;
            if (window != null && window.Frame != null)
            {
                ((IVsWindowFrame)window.Frame).Hide();
            }
        }

        private void ShowErrorViewer(SpellCheckResult viewer)
        {
            // Passing true creates the window if needed; a window that still has no frame raises a
            // COMException.
            SpellToolWindow window = FindToolWindow(typeof(SpellToolWindow), 0, true) as SpellToolWindow;
            if (window == null || window.Frame == null)
            {
                throw new COMException(Resources.CanNotCreateWindow);
            }

            ((SpellResultsControl)window.Window).SetViewer(viewer);
            // The viewer is set before the frame is shown, so the window opens on the requested
            // list.
            ErrorHandler.ThrowOnFailure(((IVsWindowFrame)window.Frame).Show());
        }

        /// <summary>
        /// Marks a check as running: the check commands become disabled and stop becomes enabled.
        /// </summary>
        private void OnCheckStarted(object sender, EventArgs e)
        {
            OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (mcs != null)
            {
                OnIsChecking(true);
            }
        }

        /// <summary>
        /// Restores the idle state: the check commands become enabled again unless the license has
        /// expired.
        /// </summary>
        private void OnCheckFinished(object sender, EventArgs e)
        {
            OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (mcs != null)
            {
                OnIsChecking(false);
            }
        }

        /// <summary>
        /// Returns an empty map if DTE is unavailable. Every empty case except that one shows a
        /// message before returning.
        /// </summary>
        private CaseInsensitiveDictionary GetItemsFromContextMenuCommand(int cmdID)
        {
            CaseInsensitiveDictionary items = new CaseInsensitiveDictionary();

            DTE dte = GetService(typeof(DTE)) as DTE;
            if (dte != null)
            {
                switch (cmdID)
                {
                    case 257: // check document
                        // The active document contributes its own project item and any child
                        // items.
                        Document doc = DocumentTableHelper.GetActiveDocument(dte);
                        if (doc != null)
                        {
                            AddProjectItemToItems(doc.ProjectItem, items);
                        }
                        else
                        {
                            PackageServices.ShowMessage(Resources.NoDocument);
                        }
                        break;
                    case 258:// check selected project
                      // ActiveSolutionProjects is read as an array of the projects selected in
                      // Solution Explorer.
                      Array projects = dte.ActiveSolutionProjects as Array;
                        if (projects != null && projects.Length > 0)
                        {
                            for (int i = 0; i < projects.Length; i++)
                            {
                                Project project = projects.GetValue(i) as Project;
                                AddProjectItemToItems(project.ProjectItems, items);
                            }
                        }
                        else
                        {
                            PackageServices.ShowMessage(Resources.NoProject);
                        }
                        break;
                    case 259: // check solution
                        if (dte.Solution != null)
                        {
                            AddProjectItemToItems(dte.Solution, items);
                            if (items.Count == 0)
                            {
                                PackageServices.ShowMessage(Resources.NoItems);
                            }
                        }
                        else
                        {
                            PackageServices.ShowMessage(Resources.NoSolution);
                        }
                        break;
                    case 260: // check selected documents, projects or solution
                        // SelectedItems is a COM collection indexed from 1 up to Count inclusive.
                        for (int i = 1; i <= dte.SelectedItems.Count; i++)
                        {
                            SelectedItem item = dte.SelectedItems.Item(i);
                            if (item.Project != null)
                            {
                                AddProjectItemToItems(item.Project.ProjectItems, items);
                            }
                            else if (item.ProjectItem != null)
                            {
                                AddProjectItemToItems(item.ProjectItem, items);
                            }
                            else
                            {
                                // A selected item that is neither a project nor a project item is
                                // treated as the solution node, so the whole solution is added.
                                AddProjectItemToItems(dte.Solution, items);
                            }
                        }

                        if (items.Count == 0)
                        {
                            PackageServices.ShowMessage(Resources.NoItems);
                        }

                        break;
                    default:
                        throw new NotSupportedException(string.Format("CommandID.ID = {0:x}", cmdID.ToString()));
                }
            }

            return items;
        }

        /// <summary>
        /// Walks the DTE tree recursively. A ProjectItem adds its own file and then recurses into
        /// its children and any sub-project; a ProjectItems collection or a Solution recurses into
        /// each member; any other object adds nothing.
        /// </summary>
        private void AddProjectItemToItems(object anItem, CaseInsensitiveDictionary list)
        {
            ProjectItem item = anItem as ProjectItem;
            if (item != null)
            {
                string fileName = DocumentTableHelper.GetFileName(item);
                // A file is added only if it has a name, is not already a key (compared without
                // case), has a valid item type under the current options, and exists on disk.
                if (!string.IsNullOrEmpty(fileName) && !list.ContainsKey(fileName) &&
                  PackageServices.GetOptions(false).IsValidItem(fileName) && File.Exists(fileName))
                {
                    // The value is the item's text as read through DocumentTableHelper.GetText.
                    list.Add(fileName, DocumentTableHelper.GetText(item));
                }

                // add children
                if (item.ProjectItems != null)
                {
                    // Recursion covers nested items; SubProject reaches projects nested under an
                    // item.
                    AddProjectItemToItems(item.ProjectItems, list);
                }

                if (item.SubProject != null)
                {
                    AddProjectItemToItems(item.SubProject.ProjectItems, list);
                }
            }
            else
            {
                ProjectItems items = anItem as ProjectItems;
                if (items != null)
                {
                    // Project item collections are indexed from 1 through Count.
                    for (int i = 1; i <= items.Count; i++)
                    {
                        AddProjectItemToItems(items.Item(i), list);
                    }
                }
                else
                {
                    Solution solution = anItem as Solution;
                    if (solution != null)
                    {
                        for (int i = 1; i <= solution.Projects.Count; i++)
                        {
                            AddProjectItemToItems(solution.Projects.Item(i).ProjectItems, list);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any viewer other than TaskList reads the first selected task; TaskList reads the current
        /// task. Either may return null, and callers then do nothing.
        /// </summary>
        private SpellIssue GetErrInfoFromTaskBarCommand(SpellCheckResult viewer)
        {
            if (viewer != SpellCheckResult.TaskList)
            {
                return PackageServices.GetSpellCheckManager().GetFirstSelectedTask();
            }

            return PackageServices.GetSpellCheckManager().GetCurrentTask();
        }

        /// <summary>
        /// The previous dialog is unhooked before it is disposed, so only the newest dialog raises
        /// OnDialogSaved.
        /// </summary>
        private OptionsForm CreateOptionsForm()
        {
            if (optionsForm != null)
            {
                optionsForm.Saved -= OnDialogSaved;
                optionsForm.Dispose();
            }

            optionsForm = new OptionsForm();
            optionsForm.Saved += OnDialogSaved;
            return optionsForm;
        }

        /// <summary>
        /// Handles a saved options dialog. If options changed and tasks exist, it offers a recheck.
        /// It then either resets per-file typing state or clears watchers, and in every case
        /// schedules a refresh.
        /// </summary>
        private void OnDialogSaved(Options oldOptions, Options newOptions)
        {
            bool suspended = false;

            // don't recheck if options are the same
            bool changed = !Options.Equals(oldOptions, newOptions, true);
            // The prompt appears only if options actually changed and at least one task exists.
            if (changed && PackageServices.GetSpellCheckManager().GetTaskCount() > 0)
            {
                // Holds the user's yes or no answer; a yes also causes the typing-state update
                // below to be skipped.
                suspended = PackageServices.PromptYesNo(Resources.RecheckPrompt);

                if (suspended)
                {
                    // only items with valid extensions are to be rechecked
                    CaseInsensitiveDictionary items = new CaseInsensitiveDictionary(PackageServices.GetSpellCheckManager().FileTasks().Count);
                    Options opt = PackageServices.GetOptions(false);
                    IEnumerator enumerator = PackageServices.GetSpellCheckManager().FileTasks().GetEnumerator();
                    for (int i = 0; enumerator.MoveNext(); i++)
                    {
                        string fileName = (string)enumerator.Current;
                        // Files that are no longer valid under the current options are left out of
                        // the recheck.
                        if (opt.IsValidItem(fileName))
                        {
                            // The text comes from each file's task cookie, not from disk.
                            items.Add(fileName, PackageServices.GetSpellCheckManager().FileTasks().GetCookie(fileName).GetText());
                        }
                    }

                    // Stops any running check before rechecking, as the menu handler does.
                    PackageServices.GetSuspender().Stop(false);
                    PackageServices.GetSuspender().Check(items, false);
                }
            }

            // Branches on the typing-check setting as it was before the save.
            if (oldOptions.CheckTyping)
            {
                if (!suspended)
                {
                    IEnumerator enumerator = PackageServices.GetSpellCheckManager().FileTasks().GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        string fileName = (string)enumerator.Current;
                        // The flag is true when the options changed or when CheckTyping was
                        // switched on or off.
                        PackageServices.GetSpellCheckManager().FileTasks().GetCookie(fileName).SetOptionsChanged(changed || !(oldOptions.CheckTyping == newOptions.CheckTyping));
                    }

                    // reopen the active document
                    IVsHierarchy hierarchy;
                    uint itemID;
                    // Reopens the active document so the new settings apply to it; nothing is done
                    // if there is no active hierarchy.
                    DocumentTableHelper.GetActiveProjectItemInfo(out hierarchy, out itemID);
                    if (hierarchy != null)
                    {
                        VsShellUtilities.OpenDocument(PackageServices.GetServiceProvider(), DocumentTableHelper.GetProjectItemFileName(hierarchy, itemID));
                    }
                }
            }
            else
            {
                IEnumerator enumerator = PackageServices.GetSpellCheckManager().FileTasks().GetEnumerator();
                while (enumerator.MoveNext())
                {
                    string fileName = (string)enumerator.Current;
                    // When typing check was off before the save, each file's watcher is cleared by
                    // passing null.
                    PackageServices.GetSpellCheckManager().FileTasks().GetCookie(fileName).SetWatcher(null);
                }
            }

            // Runs on every path, whether or not a recheck started.
            PackageServices.GetSpellCheckManager().ScheduleRefresh();
        }

        /// <summary>
        /// Despite the name, this ignores the selected task and refreshes the task list; it does
        /// nothing when no task is selected.
        /// </summary>
        private void ChangeErrorViewerItemText(SpellCheckResult viewer)
        {
            SpellIssue err = GetErrInfoFromTaskBarCommand(viewer);
            if (err != null)
            {
                PackageServices.GetSpellCheckManager().IgnoreTask(err);
                PackageServices.GetSpellCheckManager().RefreshTasks2();
            }
        }

        /// <summary>
        /// stopVisible is true while a check runs. Running disables the check commands and enables
        /// stop; idle does the reverse; an expired license disables them all.
        /// </summary>
        private void OnIsChecking(bool stopVisible)
        {
            bool expired = Engine.IsExpired();

            OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (mcs != null)
            {
                // FindCommand returns null for an id that is not registered; these ids are all
                // registered in Initialize whenever the service exists.
                mcs.FindCommand(new CommandID(ComponentIds.PackageGuid, 257)).Enabled = !stopVisible && !expired;
                mcs.FindCommand(new CommandID(ComponentIds.PackageGuid, 258)).Enabled = !stopVisible && !expired;
                mcs.FindCommand(new CommandID(ComponentIds.PackageGuid, 259)).Enabled = !stopVisible && !expired;
                mcs.FindCommand(new CommandID(ComponentIds.PackageGuid, 260)).Enabled = !stopVisible && !expired;
                mcs.FindCommand(new CommandID(ComponentIds.PackageGuid, 352)).Enabled = !stopVisible && !expired;
                mcs.FindCommand(new CommandID(ComponentIds.PackageGuid, 262)).Enabled = !stopVisible && !expired;

                mcs.FindCommand(new CommandID(ComponentIds.PackageGuid, 256)).Enabled = stopVisible && !expired;
                OleMenuCommand mnuFilterDictionary = mcs.FindCommand(new CommandID(ComponentIds.PackageGuid, 353)) as OleMenuCommand;
                if (mnuFilterDictionary != null)
                {
                    if (stopVisible)
                    {
                        // Sends an empty input with no output pointer to the combo handler, so its
                        // input branch calls SetFilter with an empty string. This clears the
                        // filter when a check starts.
                        mnuFilterDictionary.Invoke(string.Empty, IntPtr.Zero);
                    }
                    mnuFilterDictionary.Enabled = !stopVisible && !expired;
                }
            }
        }
    }
}
