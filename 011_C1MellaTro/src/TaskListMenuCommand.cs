/*
 * Task-list context-menu variant of SuggestionMenuBase that reads the issue from the first
 * selected task. It shows or hides its commands depending on whether the task list is showing this
 * package's tasks.
 */
namespace C1.MellaTro
{
    using C1.MellaTro.Properties;
    using C1.Win.LandeRoChecker;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using System;
    using System.ComponentModel.Design;

    internal class TaskListMenuCommand : SuggestionMenuBase
    {
        private Microsoft.VisualStudio.Shell.Interop.IVsTaskList2 taskList;

        /// <summary>
        /// Sets the root suggestion command to 0x143, ignoreCommandId to 0x141 and replaceCommandId
        /// to 0x142.
        /// </summary>
        public TaskListMenuCommand(IServiceProvider serviceProvider) : base(serviceProvider, 0x143, 0x141, 0x142)
        {
            this.taskList = base.ServiceProvider().GetService(typeof(Microsoft.VisualStudio.Shell.Interop.SVsTaskList)) as Microsoft.VisualStudio.Shell.Interop.IVsTaskList2;
        }

        protected override SpellIssue GetCurrentIssue()
        {
            return PackageServices.GetSpellCheckManager().GetFirstSelectedTask();
        }

        protected override void UpdateCommands(Microsoft.VisualStudio.Shell.OleMenuCommand command)
        {
            // Without the task list service, nothing is updated, not even visibility.
            if (this.taskList != null)
            {
                this.ClearSuggestions();
                int num;
                // When num comes back non-zero, the active-provider result is replaced by whether
                // a task is selected.
                bool flag = PackageServices.GetSpellCheckManager().IsActiveProvider(this.taskList, ComponentIds.ServiceGuid, out num);
                if (num != 0)
                {
                    flag = PackageServices.GetSpellCheckManager().GetFirstSelectedTask() != null;
                }
                // The root, command 320, and the ignore and replace commands all share this
                // visibility.
                command.Visible = flag;
                MenuCommand menuCommand = base.MenuService().FindCommand(new CommandID(ComponentIds.PackageGuid, 320));
                if (menuCommand != null)
                {
                    menuCommand.Visible = flag;
                }
                menuCommand = base.MenuService().FindCommand(new CommandID(ComponentIds.PackageGuid, this.ignoreCommandId));
                if (menuCommand != null)
                {
                    menuCommand.Visible = flag;
                }
                menuCommand = base.MenuService().FindCommand(new CommandID(ComponentIds.PackageGuid, this.replaceCommandId));
                if (menuCommand != null)
                {
                    menuCommand.Visible = flag;
                }
                // Command 320 is enabled unless MellaTro.Engine.IsExpired() is true.
                menuCommand = base.MenuService().FindCommand(new CommandID(ComponentIds.PackageGuid, 320));
                if (menuCommand != null)
                {
                    menuCommand.Enabled = !MellaTro.Engine.IsExpired();
                }
                // Suggestions are filled in only while the commands are visible; the base call
                // clears them again before filling.
                if (flag)
                {
                    base.UpdateCommands(command);
                }
            }
        }
    }
}
