// Written from its callers (in no part): the converter that CommandExtensions.TryResolveCommand asks to turn a
// command's name, as XAML gives it ("MoveUp" or "C1ScrollViewer.MoveUp"), into the routed command (CalviNix) of
// that name. It finds the commands created so far (CalviNix.FindCommand); a name not found yet gives null, and
// CommandExtensions keeps it deferred until ResolveDeferredCommands finds it.
using System;
using System.Windows.Input;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
    /// <summary>
    /// Converts between a routed command and its name.
    /// </summary>
    public class CommandConverter : IValueConverter
    {
        /// <summary>
        /// The command's name, qualified by the class that owns it ("C1ScrollViewer.MoveUp").
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            var cmd = value as CalviNix;
            if (cmd != null)
                return cmd.OwnerType == null ? cmd.Name : cmd.OwnerType.Name + "." + cmd.Name;
            return value == null ? null : value.ToString();
        }

        /// <summary>
        /// The command named by the text ("Name" or "OwnerClass.Name"); the command itself when it is one;
        /// null when no command of that name exists yet.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            if (value is ICommand)
                return value;
            var text = value as string;
            if (string.IsNullOrWhiteSpace(text))
                return null;
            text = text.Trim();
            var dot = text.LastIndexOf('.');
            return dot < 0
                ? CalviNix.FindCommand(null, text)
                : CalviNix.FindCommand(text.Substring(0, dot), text.Substring(dot + 1));
        }
    }
}
