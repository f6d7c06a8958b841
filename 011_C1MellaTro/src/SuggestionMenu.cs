/*
 * Editor context-menu variant of SuggestionMenuBase that reads the issue from GetCurrentTask.
 */
namespace C1.MellaTro
{
    using C1.MellaTro.Properties;
    using C1.Win.LandeRoChecker;
    using System;

    internal class SuggestionMenu : SuggestionMenuBase
    {
        /// <summary>
        /// Sets the root suggestion command to 0x123, ignoreCommandId to 0x121 and replaceCommandId
        /// to 290; extra suggestions take ids from 0x124 upward.
        /// </summary>
        public SuggestionMenu(IServiceProvider serviceProvider) : base(serviceProvider, 0x123, 0x121, 290)
        {
        }

        protected override SpellIssue GetCurrentIssue()
        {
            return PackageServices.GetSpellCheckManager().GetCurrentTask();
        }

        protected override void UpdateCommands(Microsoft.VisualStudio.Shell.OleMenuCommand command)
        {
            base.UpdateCommands(command);
            // Command 0x120 is enabled on every status query unless MellaTro.Engine.IsExpired() is
            // true.
            System.ComponentModel.Design.MenuCommand menuCommand = base.MenuService().FindCommand(new System.ComponentModel.Design.CommandID(ComponentIds.PackageGuid, 0x120));
            if (menuCommand != null)
            {
                menuCommand.Enabled = !MellaTro.Engine.IsExpired();
            }
        }
    }
}
