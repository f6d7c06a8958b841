/*
 * Holds fixed English captions and message texts for error and warning prompts about mismatched
 * owner or user passwords.
 */
namespace C1.C1PrintDocument
{
	public class C1DefaultUIStrings
	{
		internal const string ErrorCaption = "Error";
		internal const string WarningCaption = "Warning";
		internal const string OwnerPasswordsMismatch = "Owner passwords you typed do not match.";
		internal const string UserPasswordsMismatch = "User passwords you typed do not match.";
		/// <summary>
		/// Worded as a yes/no question, unlike the other messages.
		/// </summary>
		internal const string NoOwnerPasswordWarning = "If owner password is not specified, any document restrictions will be ignored. Do you want to continue?";
	}
}
