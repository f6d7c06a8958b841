/*
 * Shows modal message boxes with localized captions. One overload formats an exception's message,
 * plus its inner exception's message when there is one, under the error caption with a stop icon;
 * the other maps a Level to a caption and an icon.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.FenleVel
{
	/// <summary>
	/// Show message utility class.
	/// </summary>
	internal class ShowMessage
	{
	    public enum Level
	    {
	        Message,
	        /// <summary>
	        /// Info has the same value as Message, so the switch treats both as one case.
	        /// </summary>
	        Info = Message, // the later designers' name (418's FenleVelPaneDesigner)
	        Warning,
            Error
	    }

	    public static void Show( Exception e )
		{
			string msg;
			// Only the first inner exception's message is shown; deeper ones are not.
			if( e.InnerException != null )
				msg = string.Format( Strings.ShowMessage.ExceptionInnerExceptionFmt, e.Message, e.InnerException.Message );
			else
				msg = string.Format( Strings.ShowMessage.ExceptionFmt, e.Message );
			MessageBox.Show( msg, Strings.ShowMessage.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop );
		}

		/// <summary>
		/// Display a message with specified level.
		/// </summary>
		public static void Show(Level level, string text)
		{
			string caption;
            MessageBoxIcon icon = MessageBoxIcon.Stop;
			switch( level )
			{
                case Level.Message:
                    caption = Strings.ShowMessage.MessageCaption;
                    icon = MessageBoxIcon.Information;
					break;
				case Level.Warning:
					caption = Strings.ShowMessage.WarningCaption;
					icon = MessageBoxIcon.Warning;
					break;
                case Level.Error:
                    caption = Strings.ShowMessage.ErrorCaption;
					icon = MessageBoxIcon.Stop;
					break;
				// Reached only for values outside the enum, such as (Level)5, which get the
				// critical caption and a stop icon.
				default:
					caption = Strings.ShowMessage.CriticalCaption;
					icon = MessageBoxIcon.Stop;
					break;
			}
			MessageBox.Show( text, caption, MessageBoxButtons.OK, icon );
		}
	}
}
