/*
 * Builds a spelling-suggestion menu for one issue from a fixed root command plus extra commands
 * added at consecutive ids. On each status query, UpdateCommands clears the previous suggestions
 * and asks the subclass for the current issue. It then either shows RemoveWord on the root, or
 * puts the first suggestion on the root and adds the rest. A "root_marker" property on the root
 * tells whether it holds a real entry, and OnSuggestionInvoked uses it to ignore the placeholder.
 * Invoking an entry applies its text, or an empty replacement, to the issue's document through
 * ApplyCorrection.
 */
namespace C1.MellaTro
{
    using C1.MellaTro.Properties;
    using C1.Win.LandeRoChecker;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.TextManager.Interop;
    using System;
    using System.ComponentModel.Design;

    internal abstract class SuggestionMenuBase
    {
        /// <summary>
        /// Marker values: "1" once the root shows a suggestion or RemoveWord, "0" while it shows
        /// NoSuggestions; the code uses the literal strings.
        /// </summary>
        private const string RootMarkerKey = "root_marker";
        private const string MarkerSet = "1";
        private const string MarkerClear = "0";
        private IServiceProvider serviceProvider;
        private OleMenuCommandService menuService;
        private OleMenuCommand rootCommand;
        protected readonly int replaceCommandId;
        protected readonly int suggestionCommandId;
        protected readonly int ignoreCommandId;

        /// <summary>
        /// The parameters are stored under different names: rootId becomes suggestionCommandId,
        /// removeWordId becomes ignoreCommandId and addToDictionaryId becomes replaceCommandId.
        /// </summary>
        public SuggestionMenuBase(IServiceProvider provider, int rootId, int removeWordId, int addToDictionaryId)
        {
            this.serviceProvider = provider;
            this.replaceCommandId = addToDictionaryId;
            this.suggestionCommandId = rootId;
            this.ignoreCommandId = removeWordId;
            this.menuService = this.serviceProvider.GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            // Without an OleMenuCommandService, no root command is registered.
            if (this.menuService != null)
            {
                this.rootCommand = new OleMenuCommand(new EventHandler(this.OnSuggestionInvoked), null, new EventHandler(this.OnBeforeQueryStatus), new CommandID(ComponentIds.PackageGuid, this.suggestionCommandId));
                this.rootCommand.Text = Resources.NoSuggestions;
                this.rootCommand.Properties.Add("root_marker", "0");
                this.menuService.AddCommand(this.rootCommand);
            }
        }

        protected abstract SpellIssue GetCurrentIssue();

        protected virtual void UpdateCommands(OleMenuCommand command)
        {
            // Clearing first stops suggestions for a previous issue from lingering in the menu.
            this.ClearSuggestions();
            SpellIssue issue = this.GetCurrentIssue();
            if (issue != null)
            {
                // When a() is true, the root shows RemoveWord instead of suggestions, and invoking
                // it applies an empty replacement.
                if (issue.a())
                {
                    OleMenuCommand command2 = this.menuService.FindCommand(new CommandID(ComponentIds.PackageGuid, this.suggestionCommandId)) as OleMenuCommand;
                    if (command2 != null)
                    {
                        command2.Properties["root_marker"] = "1";
                        command2.Text = Resources.RemoveWord;
                    }
                }
                else
                {
                    // The first suggestion reuses the root, and suggestion i > 0 gets id
                    // suggestionCommandId + i, so three suggestions add ids root+1 and root+2. An
                    // empty array leaves the root on NoSuggestions with marker "0".
                    string[] strArray1 = PackageServices.GetSuggestions2(issue);
                    for (int i = 0; i < strArray1.Length; i++)
                    {
                        if (i == 0)
                        {
                            this.rootCommand.Properties["root_marker"] = "1";
                            this.rootCommand.Text = strArray1[0];
                        }
                        else
                        {
                            OleMenuCommand command3 = new OleMenuCommand(new EventHandler(this.OnSuggestionInvoked), new CommandID(ComponentIds.PackageGuid, this.suggestionCommandId + i), strArray1[i]);
                            this.menuService.AddCommand(command3);
                        }
                    }
                }
            }
            MenuCommand menuCommand = this.menuService.FindCommand(new CommandID(ComponentIds.PackageGuid, this.ignoreCommandId));
            if (menuCommand != null)
            {
                // The ignoreCommandId and replaceCommandId commands are both enabled only when an
                // issue exists, a() is false and MellaTro.Engine.IsExpired() is false.
                menuCommand.Enabled = !MellaTro.Engine.IsExpired() && ((issue != null) && !issue.a());
            }
            menuCommand = this.menuService.FindCommand(new CommandID(ComponentIds.PackageGuid, this.replaceCommandId));
            if (menuCommand != null)
            {
                menuCommand.Enabled = !MellaTro.Engine.IsExpired() && ((issue != null) && !issue.a());
            }
        }

        protected Microsoft.VisualStudio.Shell.OleMenuCommandService MenuService()
        {
            return this.menuService;
        }

        protected void ClearSuggestions()
        {
            // Runs only when the root holds a real entry, so a second call without an update in
            // between does nothing.
            if (this.menuService != null && this.rootCommand != null && "1".Equals(this.rootCommand.Properties["root_marker"]))
            {
                this.rootCommand.Text = Resources.NoSuggestions;
                this.rootCommand.Properties["root_marker"] = "0";
                // Removes extra ids from root+1 upward and stops at the first id that is not
                // registered, scanning no further than PackageServices.DefaultRetryCount - 1.
                for (int id = 1; id < PackageServices.DefaultRetryCount; id++)
                {
                    MenuCommand command;
                    if ((command = this.menuService.FindCommand(new CommandID(ComponentIds.PackageGuid, this.suggestionCommandId + id))) == null)
                    {
                        break;
                    }
                    this.menuService.RemoveCommand(command);
                }
            }
        }

        private void OnSuggestionInvoked(object sender, EventArgs e)
        {
            OleMenuCommand command = (OleMenuCommand)sender;
            // The root is ignored while its marker is "0"; added suggestion commands have no
            // marker, so they always go ahead.
            if (!command.Properties.Contains("root_marker") || !command.Properties["root_marker"].Equals("0"))
            {
                SpellIssue issue = this.GetCurrentIssue();
                if (issue != null)
                {
                    IVsWindowFrame frame;
                    IVsTextView view;
                    IVsTextLines lines;
                    SourceToken token = new SourceToken(issue);
                    // The string from issue.h().g() is what DocumentTableHelper.a uses to find the
                    // text view and lines; nothing happens unless it returns 0 with lines.
                    string text = issue.h().g();
                    if (DocumentTableHelper.a(text, VSConstants.LOGVIEWID_TextView, out frame, out view, out lines) == 0 && lines != null)
                    {
                        // The menu text is the replacement, except for a() issues, which get an
                        // empty one; the last argument is the inverse of CheckTyping.
                        issue = PackageServices.GetSpellCheckManager().ApplyCorrection(text, token, lines, issue.a() ? string.Empty : command.Text, !PackageServices.GetOptions(false).CheckTyping);
                        if (issue == null)
                        {
                            PackageServices.ShowMessage(Resources.TaskNotFound);
                            return;
                        }
                        // With CheckTyping off, the task list is refreshed here after the
                        // correction.
                        if (!PackageServices.GetOptions(false).CheckTyping)
                        {
                            PackageServices.GetSpellCheckManager().RefreshTasks2();
                        }
                    }
                }
            }
        }

        protected IServiceProvider ServiceProvider()
        {
            return this.serviceProvider;
        }

        private void OnBeforeQueryStatus(object sender, EventArgs e)
        {
            // Each status query rebuilds the menu through the overridable UpdateCommands.
            this.UpdateCommands((OleMenuCommand)sender);
        }
    }
}
