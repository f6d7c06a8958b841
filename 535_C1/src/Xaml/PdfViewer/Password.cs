/*
 * Holds a password's bytes and an IsPassword flag. UserPassword and OwnerPassword add no members,
 * so each differs from Password only in its type.
 */
namespace C1.Xaml.PdfViewer
{
    internal class Password
    {
        private byte[] _value;
        private bool _isPassword;
        public byte[] Value
        {
            get { return _value; }
            set { _value = value; }
        }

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
