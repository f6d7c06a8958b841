/*
 * Holds the result of a password check, as the password bytes and whether they matched, with user
 * and owner subclasses that add no members.
 */
namespace C1.WPF.ReportViewer
{
    internal class Password
    {
        private byte[] _value;
        public byte[] Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private bool _isPassword;
        public bool IsPassword
        {
            get { return _isPassword; }
            set { _isPassword = value; }
        }
    }

    internal class UserPassword : Password
    {
    }

    internal class OwnerPassword : Password
    {
    }
}
