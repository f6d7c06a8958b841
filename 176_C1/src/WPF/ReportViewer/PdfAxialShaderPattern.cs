/*
 * Checks passwords for standard-security PDF encryption by rebuilding the stored check values and
 * comparing them. Every password is first brought to 32 bytes by PadPassword. CheckUserPassword
 * derives a key from the padded password, the O entry, the permission integer and the first
 * document ID, turns it into a U value and compares that with the stored U. CheckOwnerPassword
 * RC4-decrypts the stored O with a key derived from the owner password alone, then passes the
 * result to CheckUserPassword as a candidate user password.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Image = System.Windows.Controls.Image;

namespace C1.WPF.ReportViewer
{
    /// <summary>
    /// Base class that holds the padding table and the padding routine used by the password checks.
    /// </summary>
    internal class Encrypt
    {
        /// <summary>
        /// Returns the static array itself rather than a copy, so writing into the result changes
        /// the padding for every later check.
        /// </summary>
        public byte[] Padding
        {
            get
            {
                return passwordPadding;
            }
        }

        /// <summary>
        /// Fixed 32-byte table whose leading bytes fill out any password shorter than 32 bytes;
        /// calculateUValue uses it whole.
        /// </summary>
        private static readonly byte[] passwordPadding = new byte[]{
			(byte) 0x28, (byte) 0xBF, (byte) 0x4E, (byte) 0x5E,
			(byte) 0x4E, (byte) 0x75, (byte) 0x8A, (byte) 0x41,
			(byte) 0x64, (byte) 0x00, (byte) 0x4E, (byte) 0x56,
			(byte) 0xFF, (byte) 0xFA, (byte) 0x01, (byte) 0x08,
			(byte) 0x2E, (byte) 0x2E, (byte) 0x00, (byte) 0xB6,
			(byte) 0xD0, (byte) 0x68, (byte) 0x3E, (byte) 0x80,
			(byte) 0x2F, (byte) 0x0C, (byte) 0xA9, (byte) 0xFE,
			(byte) 0x64, (byte) 0x53, (byte) 0x69, (byte) 0x7A
		};

        /// <summary>
        /// Returns a new 32-byte array holding the password's first 32 bytes, followed by as many
        /// leading table bytes as are needed. A 5-byte password keeps its 5 bytes and takes table
        /// bytes 0..26 into positions 5..31. A 40-byte password is cut to 32 bytes. A null or empty
        /// password gives a copy of the table.
        /// </summary>
        public static byte[] PadPassword(byte[] password)
        {
            if (password == null)
            {
                password = new byte[0];
            }
            byte[] outPas = new byte[32];
            int len = password.Length > outPas.Length ? outPas.Length : password.Length;
            System.Array.Copy(password, 0, outPas, 0, len);
            if (password.Length < outPas.Length)
            {
                System.Array.Copy(passwordPadding, 0, outPas, password.Length, outPas.Length - password.Length);
            }
            return outPas;
        }
    }

    internal class StandardEncryption : Encrypt
    {
        /// <summary>
        /// Builds the file key by hashing, in this order: the padded user password, the O entry,
        /// pValue as four low-byte-first bytes, the first document ID if present, and, for revision
        /// 4 or later with unencrypted metadata, four 0xFF bytes. Revision 2 keeps 5 bytes of the
        /// digest. Later revisions keep keyBitLength / 8 bytes (128 gives 16) and rehash them 50
        /// more times.
        /// </summary>
        private byte[] calculateGeneralEncryptionKey(byte[] userPassword,
                                byte[] firstDocIdValue,
                                int keyBitLength,
                                int revision,
                                byte[] oValue,
                                int pValue, bool encryptMetadata)
        {
            List<byte> buffer = new List<byte>();
            byte[] padding = PadPassword(userPassword);
            buffer.AddRange(padding);
            buffer.AddRange(oValue);
            // With pValue -4 this adds FC FF FF FF; the masks keep each shifted byte in 0..255
            // despite the sign.
            buffer.Add((byte)(pValue & 0xff));
            buffer.Add((byte)((pValue >> 8) & 0xff));
            buffer.Add((byte)((pValue >> 16) & 0xff));
            buffer.Add((byte)((pValue >> 24) & 0xff));
            if (firstDocIdValue != null)
            {
                buffer.AddRange(firstDocIdValue);
            }
            if ((revision >= 4) && (!encryptMetadata))
            {
                for (int i = 0; i < 4; i++)
                {
                    buffer.Add((byte)0xff);
                }
            }
            MD5Managed md5 = new MD5Managed();
            md5.ComputeHash(buffer.ToArray());
            byte[] mk = md5.Hash;
            int outBytes = revision == 2 ? 5 : (keyBitLength / 8);
            byte[] retval = new byte[outBytes];
            byte[] tmpKey = new byte[retval.Length];
            System.Array.Copy(mk, 0, tmpKey, 0, retval.Length);
            if (revision >= 3)
            {
                md5.Initialize();
                // Each round hashes only the kept key bytes, not the full digest, and keeps the
                // same number of bytes from the new digest.
                for (int i = 0; i < 50; i++)
                {
                    md5.ComputeHash(tmpKey);
                    System.Array.Copy(md5.Hash, 0, tmpKey, 0, retval.Length);
                    md5.Initialize();
                }
            }
            System.Array.Copy(tmpKey, 0, retval, 0, retval.Length);
            return retval;
        }

        /// <summary>
        /// Hashes the padded owner password, and for revision 3 or later rehashes it 50 more times.
        /// The first keyBitLength / 8 bytes become the RC4 key for the O entry.
        /// </summary>
        private byte[] getInitialOwnerPasswordKeyBytes(byte[] ownerPassword, int keyBitLength, int revision)
        {
            MD5Managed md5;
            byte[] ownerPasswordPadded = PadPassword(ownerPassword);
            md5 = new MD5Managed();
            md5.ComputeHash(ownerPasswordPadded);
            if (revision >= 3)
            {
                md5.Initialize();
                for (int i = 0; i < 50; i++)
                {
                    md5.ComputeHash(md5.Hash);
                }
            }
            byte[] retval = new byte[keyBitLength / 8];
            System.Array.Copy(md5.Hash, 0, retval, 0, retval.Length);
            return retval;
        }

        /// <summary>
        /// Encrypts the padded user password with RC4 under the owner key. For revision 3 or later
        /// it then makes 20 more passes, where pass i uses each owner-key byte XORed with i
        /// (0..19).
        /// </summary>
        private byte[] calculuateOValue(byte[] ownerPassword, byte[] userPassword, int keyBitLength, int revision)
        {
            byte[] ownerPasswordKey = getInitialOwnerPasswordKeyBytes(ownerPassword, keyBitLength, revision);
            byte[] userPasswordPadded = PadPassword(userPassword);
            byte[] retval = new byte[32];
            System.Array.Copy(userPasswordPadded, 0, retval, 0, retval.Length);
            RC4(ref retval, ownerPasswordKey);
            if (revision >= 3)
            {
                byte[] tmpKey = new byte[ownerPasswordKey.Length];
                System.Array.Copy(retval, 0, tmpKey, 0, tmpKey.Length);
                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < ownerPasswordKey.Length; j++)
                    {
                        tmpKey[j] = (byte)(ownerPasswordKey[j] ^ i);
                    }
                    RC4(ref retval, tmpKey);
                }
            }
            return retval;
        }

        /// <summary>
        /// Decrypts O with the owner key and tests the recovered bytes as a user password through
        /// CheckUserPassword. The owner password therefore counts only when those bytes reproduce
        /// U. Value always holds the recovered 32 bytes, whether or not the test passed. Revisions
        /// below 2 throw PdfPasswordException.
        /// </summary>
        public OwnerPassword CheckOwnerPassword(byte[] ownerPassword, byte[] firstDocIdValue, int keyBitLength,
                                  int revision, byte[] oValue, byte[] uValue, int pValue, bool encryptMetadata)
        {
            byte[] ownerPasswordKey = getInitialOwnerPasswordKeyBytes(ownerPassword, keyBitLength, revision);
            byte[] decryptedOValue;
            if (revision == 2)
            {
                decryptedOValue = new byte[32];
                System.Array.Copy(oValue, 0, decryptedOValue, 0, decryptedOValue.Length);
                RC4(ref decryptedOValue, ownerPasswordKey);
            }
            else if (revision >= 3)
            {
                decryptedOValue = new byte[32];
                System.Array.Copy(oValue, 0, decryptedOValue, 0, decryptedOValue.Length);
                byte[] tmpOwnerKey = new byte[ownerPasswordKey.Length];
                // Keys run from index 19 down to 0, each owner-key byte XORed with the index;
                // since RC4 XORs a keystream, a pass with an equal key cancels an earlier one.
                for (int i = 19; i >= 0; i--)
                {
                    for (int j = 0; j < ownerPasswordKey.Length; j++)
                    {
                        tmpOwnerKey[j] = (byte)(ownerPasswordKey[j] ^ i);
                    }
                    RC4(ref decryptedOValue, tmpOwnerKey);
                }
            }
            else
            {
                throw new PdfPasswordException("Unsupported revision: " + revision);
            }
            var up = CheckUserPassword(decryptedOValue, firstDocIdValue, keyBitLength, revision, oValue, uValue, pValue, encryptMetadata);
            var op = new OwnerPassword();
            op.Value = decryptedOValue;
            op.IsPassword = up.IsPassword;
            return op;
        }

        /// <summary>
        /// Revision 2 RC4-encrypts the 32-byte padding table with the file key. Revision 3 or later
        /// hashes the table and the first document ID, keeps the 16-byte digest followed by 16 zero
        /// bytes, and makes 20 RC4 passes, where pass i uses each key byte XORed with i. Revisions
        /// below 2 throw.
        /// </summary>
        private byte[] calculateUValue(byte[] generalKey, byte[] firstDocIdValue, int revision)
        {
            if (revision == 2)
            {
                byte[] retval = new byte[Padding.Length];
                System.Array.Copy(Padding, 0, retval, 0, retval.Length);
                RC4(ref retval, generalKey);
                return retval;
            }
            else if (revision >= 3)
            {
                byte[] retval = new byte[32];
                MD5Managed md5 = new MD5Managed();
                md5.Initialize();
                md5.TransformBlock(Padding, 0, Padding.Length, Padding, 0);
                if (firstDocIdValue != null)
                {
                    md5.TransformFinalBlock(firstDocIdValue, 0, firstDocIdValue.Length);
                }
                byte[] mdResult = md5.Hash;
                md5.Initialize();
                System.Array.Copy(mdResult, 0, retval, 0, 16);
                mdResult = new byte[generalKey.Length];

                // The tail is still encrypted, but CheckUserPassword compares only the first 16
                // bytes for these revisions.
                for (int i = 16; i < 32; i++)
                {
                    retval[i] = 0;
                }
                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < generalKey.Length; j++)
                    {
                        mdResult[j] = (byte)(generalKey[j] ^ i);
                    }
                    RC4(ref retval, mdResult);
                }
                return retval;
            }
            else
            {
                throw new PdfPasswordException("Unsupported standard security handler revision " + revision);
            }
        }

        /// <summary>
        /// On a match it returns IsPassword true with the 32-byte padded password as Value;
        /// otherwise IsPassword is false and Value is null. Revision 2 compares all 32 bytes, and
        /// later revisions compare only the first 16. A stored U whose length differs from the
        /// rebuilt 32 bytes throws before any comparison.
        /// </summary>
        public UserPassword CheckUserPassword(byte[] userPassword,
                                                 byte[] firstDocIdValue, int keyBitLength,
                                                 int revision,
                                                 byte[] oValue, byte[] uValue,
                                                 int pValue, bool encryptMetadata)
        {
            byte[] generalKey = calculateGeneralEncryptionKey(userPassword, firstDocIdValue,
                                                     keyBitLength, revision, oValue, pValue, encryptMetadata);
            byte[] completeUValue = calculateUValue(generalKey, firstDocIdValue, revision);
            int compareLength = ((revision == 2) ? 32 : 16);
            if (uValue.Length != completeUValue.Length)
            {
                throw new PdfPasswordException("Improper U entry length; expected 32, is " + uValue.Length);
            }

            for (int i = 0; i < compareLength; i++)
            {
                if (uValue[i] != completeUValue[i])
                {
                    return new UserPassword() { Value = null, IsPassword = false };
                }
            }

            byte[] b = PadPassword(userPassword);
            return new UserPassword() { Value = b, IsPassword = true };
        }

        /// <summary>
        /// RC4 in place: the key is repeated across 256 slots to permute the state, and each byte
        /// is XORed with the next keystream byte, so a second run with the same key restores the
        /// input. An empty key throws DivideByZeroException in the modulo.
        /// </summary>
        private void RC4(ref byte[] bytes, byte[] key)
        {
            byte[] s = new byte[256];
            byte[] k = new byte[256];
            byte temp;
            int i, j;

            for (i = 0; i < 256; i++)
            {
                s[i] = (byte)i;
                k[i] = key[i % key.GetLength(0)];
            }
            j = 0;
            for (i = 0; i < 256; i++)
            {
                j = (j + s[i] + k[i]) % 256;
                temp = s[i];
                s[i] = s[j];
                s[j] = temp;
            }

            i = j = 0;
            for (int x = 0; x < bytes.GetLength(0); x++)
            {
                i = (i + 1) % 256;
                j = (j + s[i]) % 256;
                temp = s[i];
                s[i] = s[j];
                s[j] = temp;
                int t = (s[i] + s[j]) % 256;
                bytes[x] ^= s[t];
            }
        }
    }
}
