/*
 * Describes a character given by a CID and its 16-bit Unicode values. The constructor copies those
 * values into Chars, sets IsRightToLeft for Hebrew letters and turns a carriage return that
 * follows a tab into a space, then sets fixed metrics. UnicodeString is built lazily from Chars on
 * first read.
 */
using C1.Win.Interop;

namespace C1.TorveRex.Reader
{
    internal class CharObjectT : CharObject
    {
        int _cid;
        string _unicode;
        bool _hasParseError;
        Matrix _transMatrix;
        ushort[] _unicodes;
        char[] _chars;
        bool _isRightToLeft;

        public bool HasParseError { get => _hasParseError; set => _hasParseError = value; }
        public Matrix TransformMatrixForTextBlock { get => _transMatrix; set => _transMatrix = value; }

        public ushort[] Unicodes { get => _unicodes; set => _unicodes = value; }
        public char[] Chars { get => _chars; private set => _chars = value; }

        public override int CharID => _cid;

        public override string UnicodeString
        {
            get
            {
                // The constructor leaves this empty, so the first read joins Chars and later reads
                // reuse the result; {0x48, 0x69} yields "Hi".
                if (string.IsNullOrEmpty(_unicode))
                {
                    for (int i = 0; i < Chars.Length; i++)
                        _unicode += Chars[i].ToString();
                }
                return _unicode;
            }
        }
        public override bool IsSpaceChar => (Unicodes.Length == 1 && Unicodes[0] == 0x20) && !HasParseError;

        public CharObjectT(int cid, ushort[] unicodes, bool hasParseError = false)
        {
            _cid = cid;
            Unicodes = unicodes;
            HasParseError = hasParseError;
            SetChars();
            Width = 1;
            _unicode = "";
            Descent = 0;
            Ascent = 1000;
        }

        private void SetChars()
        {
            if (Unicodes == null) return;

            Chars = new char[Unicodes.Length];
            for (int i = 0; i < Unicodes.Length; i++)
            {
                SetIsRightToLeft((int)Unicodes[i]);

                // A carriage return gets no entry in Chars, so its slot stays '\0'; when a tab (9)
                // comes right before it, only Unicodes is changed to 32.
                if (Unicodes[i] == 13)
                {
                    var preIndex = i - 1;

                    //if is [9,13], replace it with [space].
                    if (preIndex > -1 && Unicodes[preIndex] == 9)
                    {
                        Unicodes[i] = 32;
                    }
                }
                else
                {
                    Chars[i] = (char)Unicodes[i];
                }
            }
        }

        private void SetIsRightToLeft(int letter)
        {
            // 0x05D0 to 0x05EA are the Hebrew letters alef to tav; this method only ever sets the
            // flag and never clears it.
            if (letter >= 0x05D0 && letter <= 0x05EA)
            {
                IsRightToLeft = true;
            }
        }

        public bool IsRightToLeft { get => _isRightToLeft; set => _isRightToLeft = value; }
    }
}
