/*
 * Turns a command name sent by the client, plus its raw argument, into the command object that
 * handles it.
 */
namespace C1.Web.UI.Controls.MisaVia
{
    internal class CommandFactory
    {
        public static ICommand CreateCommand(string commandName, object arguments, MisaVia control)
        {
            // Names are matched exactly and case-sensitively.
            switch (commandName)
            {
                case "ChangeView":
                    return new ChangeViewCommand(arguments, control);

                case "LoadDialogTemplate":
                    return new Commands.LoadDialogTemplateCommand(commandName, arguments, control);

                case "SaveAppointment":
                    return new Commands.SaveAppointmentCommand(arguments, control);

                case "RemoveAppointments":
                    return new Commands.RemoveAppointmentsCommand(arguments, control);

                case "UpdateAppointmentLocation":
                    return new Commands.UpdateAppointmentLocationCommand(arguments, control);

                case "UpdateMasterList":
                    return new Commands.UpdateMasterListCommand(arguments, control);

                case "UpdateReminders":
                    return new Commands.UpdateRemindersCommand(arguments, control);

                // An unknown name yields null, so the caller must check before calling Execute.
                default:
                    return null;
            }
        }
    }
}
