/*
 * Derives and checks the passwords and keys of the PDF standard security handler for revisions 2
 * and up. It encrypts and decrypts each string and stream with RC4 or AES, using a key built for
 * each object. For encryption the passwords are set first; InitializeEncrypt then computes the
 * owner entry, the file key and the user entry, in that order. For decryption, Build must first
 * load R, O, U and P from the encryption dictionary; InitializeDecrypt then tests the given
 * password as the user password, then as the owner password. Both initializers leave the file key
 * at the head of two scratch buffers, which DecryptData and EncryptData extend with the object and
 * generation numbers before hashing; one MD5, RC4 and Aes object and these buffers are shared by
 * every call on an instance, so calls must not overlap.
 */
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Pdf.Spec;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace GrapeCity.Documents.Pdf.Security
{
    /// <summary>
    /// Subclasses choose the string and stream algorithms by overriding GetStringAlgorithm and
    /// GetStreamAlgorithm; this base returns RC4 for both, and a null result from either makes the
    /// callers below pass data through unchanged.
    /// </summary>
    internal abstract class StandardSecurityHandler : SecurityHandlerBase
    {
        #region private static readonly byte[] s_PasswordPadding
        /// <summary>
        /// SPEC 3.5.2.
        /// </summary>
        static readonly byte[] s_PasswordPadding = new byte[]
        {
            0x28, 0xBF, 0x4E, 0x5E, 0x4E, 0x75, 0x8A, 0x41, 0x64, 0x00, 0x4E, 0x56, 0xFF, 0xFA, 0x01, 0x08,
            0x2E, 0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80, 0x2F, 0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A
        };
        #endregion // s_PasswordPadding

        #region Permissions
        /// <summary>
        /// SPEC 3.5.2. Table 22
        /// </summary>
        internal enum Permissions : uint
        {
            /// <summary>
            /// All keeps every bit set except the two lowest; read as a signed 32-bit P value it is
            /// -4.
            /// </summary>
            All = uint.MaxValue - 3,// all permissions except 0b11
            Revision3Permissions = 3840,
            /// <summary>
            /// The masks group bits that the Rev3 properties set or clear together: PrintingMask is
            /// bits 2 and 11, EditingMask bits 3, 5, 8 and 10, CopyContentMask bits 4 and 9.
            /// </summary>
            PrintingMask = (1 << 2) + (1 << 11),
            EditingMask = (1 << 3) + (1 << 5) + (1 << 8) + (1 << 10),
            CopyContentMask = (1 << 4) + (1 << 9),
            Print = 1 << 2, // all revisions
            CreateModifyFormFields = 1 << 3,//r2, !r3
            ExtractContent = 1 << 4,// all revisions
            CreateModifyAnnotationsFillFieldValues = 1 << 5,
            FillFieldValues = 1 << 8,
            ExtractContentDisabilities = 1 << 9, //r2!r3
            AssembleDocument = 1 << 10,
            QualityPrint = 1 << 11
        }
        #endregion // Permissions

        #region private fields
        /// <summary>
        /// Per-object RC4 key material: the file key followed by five bytes that DecryptData and
        /// EncryptData overwrite with the object and generation numbers on every call.
        /// </summary>
        private byte[] _rc4Key;
        private System.Security.Cryptography.MD5 _md5;
        private RC4 _rc4;
        #endregion // private fields

        #region private protected fields
        /// <summary>
        /// Laid out like _rc4Key but with four fixed bytes after the five per-object slots, so its
        /// MD5 differs from the RC4 one; filled by InitializeEncrypt or InitializeDecrypt.
        /// </summary>
        private protected byte[] m_AesKey;
        private protected System.Security.Cryptography.Aes m_Aes;
        /// <summary>
        /// Shared scratch space for the key derivations; an input longer than its 1024 bytes gets a
        /// fresh array instead.
        /// </summary>
        private protected byte[] m_Buf = new byte[1024]; // to prevent memory allocation
        /// <summary>
        /// The O entry, read by Build or computed by InitializeEncrypt; it is hashed into the file
        /// key, so it must be set before CalculateGeneralEncryptionKey runs.
        /// </summary>
        private protected byte[] m_OwnerKey;
        private protected byte[] m_UserKey;
        private protected PdfPassword m_UserPassword;
        private protected PdfPassword m_OwnerPassword;
        #endregion // private protected fields

        #region internal fields
        /// <summary>
        /// Hashed into the file key as four little-endian bytes; for example All gives FC FF FF FF.
        /// </summary>
        internal Permissions m_Permissons = Permissions.All;
        internal int m_Revision;
        internal bool m_EncryptMetadata;
        internal byte[] m_AesIV;
        /// <summary>
        /// Stays null until InitializeDecrypt sets it to User, Owner or InvalidPassword.
        /// </summary>
        internal AccessType? m_AccessType;// when decrypting
        #endregion // internal fields

        #region ctor
        /// <summary>
        /// Metadata is encrypted by default, which keeps the four 0xFF bytes out of the file key
        /// for revision 4 and up.
        /// </summary>
        internal StandardSecurityHandler()
        {
            _md5 = System.Security.Cryptography.MD5.Create();
            _rc4 = new RC4();
            m_Aes = System.Security.Cryptography.Aes.Create();
            m_Filter = "Standard";
            m_EncryptMetadata = true;
        }
        #endregion // ctor

        #region overrides
        /// <summary>
        /// Nulling the fields after disposal makes a second call skip the MD5 and Aes disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_md5 != null)
            {
                _md5.Dispose();
                _md5 = null;
            }
            if (m_Aes != null)
            {
                m_Aes.Dispose();
                m_Aes = null;
            }
            _rc4 = null;
        }
        #endregion // overrides

        #region impl. SPEC 3.5.2
        // key length in bytes, limited by the size of the MD5 hash it is taken from
        private int GetKeyByteLength()
        {
            // The length is stored in bits: 40 gives 5 bytes, 128 gives 16, while 256 gives 32 and
            // is rejected.
            int n = m_EncryptionKeyLength / 8;
            if (n < 1 || n > 16)
                throw new PdfException(string.Format("Unsupported encryption key length: {0}.", m_EncryptionKeyLength));
            return n;
        }

        /// <summary>
        /// Produces exactly 32 bytes: the password bytes cut to 32, or followed by the leading
        /// bytes of s_PasswordPadding; a 5-byte password gets the first 27 padding bytes. A null
        /// password and an empty one both give the padding unchanged.
        /// </summary>
        byte[] GetPaddedPassword(PdfPassword password)
        {
            var result = new byte[32];

            if (password == null)
            {
                Array.Copy(s_PasswordPadding, result, 32);
                return result;
            }

            byte[] bf;
            if (password.BytesValue != null)
                bf = password.BytesValue;
            else
            {
                // The string is converted from UTF-16 to the system default code page; if that
                // throws, the low 8 bits of each char are used instead.
                try
                {
                    var src = Encoding.Unicode.GetBytes(password.StringValue);
                    bf = Encoding.Convert(Encoding.Unicode, Encoding.Default, src);
                }
                catch
                {
                    bf = new byte[password.StringValue.Length];
                    for (int i = 0; i < password.StringValue.Length; i++)
                        bf[i] = (byte)password.StringValue[i];
                }
            }

            if (bf.Length < 32)
            {
                Array.Copy(bf, result, bf.Length);
                Array.Copy(s_PasswordPadding, 0, result, bf.Length, 32 - bf.Length);
            }
            else
                Array.Copy(bf, result, 32);

            return result;
        }
        // SPEC ALG 3.5
        byte[] CalculateUserKey(byte[] permanentID, byte[] generalEncyptionKey)
        {
            // Revision 2: U is the 32 padding bytes encrypted with RC4 under the file key.
            if (m_Revision == 2)
            {
                _rc4.SetKey(generalEncyptionKey);
                var res = (byte[])s_PasswordPadding.Clone();
                _rc4.Process(res);
                return res;
            }
            // Revision 3 and up: MD5 of the padding followed by the permanent ID, then 20 RC4
            // passes over the result, pass t using the file key with every byte XORed with t, for
            // t from 0 to 19.
            if (m_Revision >= 3)
            {
                int required = s_PasswordPadding.Length + (permanentID != null ? permanentID.Length : 0);
                var buf = required <= m_Buf.Length ? m_Buf : new byte[required];
                int index = 0;
                Array.Copy(s_PasswordPadding, 0, buf, index, s_PasswordPadding.Length);
                index += s_PasswordPadding.Length;
                if (permanentID != null)
                {
                    Array.Copy(permanentID, 0, buf, index, permanentID.Length);
                    index += permanentID.Length;
                }
                _md5.Initialize();
                var bs = _md5.ComputeHash(buf, 0, index);
                var res = new byte[32];
                Array.Copy(bs, 0, res, 0, 16);
                for (int i = 16; i < 32; i++)
                    m_Buf[i] = 0;

                var key = new byte[generalEncyptionKey.Length];

                for (int t = 0; t < 20; t++)
                {
                    for (int i = 0; i < generalEncyptionKey.Length; i++)
                        key[i] = (byte)(generalEncyptionKey[i] ^ t);

                    _rc4.SetKey(key);
                    _rc4.Process(res);
                }

                return res;
            }
            // Revisions below 2 are rejected.
            throw new PdfException(string.Format(Strings.Parser_StandardSecurityHandlerUnsupportedRevision, m_Revision));
        }
        byte[] CalculateGeneralEncryptionKey(byte[] permanentID, byte[] paddedPassword)
        {
            int n = GetKeyByteLength();
            // Room for the padded password, O, four P bytes, the ID and the optional four metadata
            // bytes; the last four are always counted even when unused.
            int required = paddedPassword.Length + m_OwnerKey.Length + 4 + (permanentID != null ? permanentID.Length : 0) + 4;
            var buf = required <= m_Buf.Length ? m_Buf : new byte[required];

            int index = 0;
            Array.Copy(paddedPassword, buf, paddedPassword.Length);
            index += paddedPassword.Length;
            Array.Copy(m_OwnerKey, 0, buf, index, m_OwnerKey.Length);
            index += m_OwnerKey.Length;
            // Permissions go in low byte first; P = -4 (0xFFFFFFFC) appends FC FF FF FF.
            buf[index++] = (byte)((uint)m_Permissons & 0xff);
            buf[index++] = (byte)(((uint)m_Permissons >> 8) & 0xff);
            buf[index++] = (byte)(((uint)m_Permissons >> 16) & 0xff);
            buf[index++] = (byte)(((uint)m_Permissons >> 24) & 0xff);

            if (permanentID != null)
            {
                Array.Copy(permanentID, 0, buf, index, permanentID.Length);
                index += permanentID.Length;
            }

            // With revision 4 or higher and unencrypted metadata, four 0xFF bytes are added, so
            // the same password yields a different key when that flag changes.
            if (m_Revision >= 4 && !m_EncryptMetadata)
            {
                buf[index++] = 0xff;
                buf[index++] = 0xff;
                buf[index++] = 0xff;
                buf[index++] = 0xff;
            }

            _md5.Initialize();
            var bs = _md5.ComputeHash(buf, 0, index);

            // Revision 3 and up rehashes 50 times, each time only the first n bytes; for a 40-bit
            // key that is 5 bytes, not the whole 16-byte hash.
            if (m_Revision >= 3)
            {
                for (int i = 0; i < 50; i++)
                {
                    Array.Copy(bs, buf, n);
                    _md5.Initialize();
                    bs = _md5.ComputeHash(buf, 0, n);
                }
            }

            var result = new byte[n];
            Array.Copy(bs, result, n);
            return result;
        }
        // SPEC step 8 for 3.3 and 1.4
        byte[] CalculateInitialOwnerPasswordKeyBytes(byte[] paddedPassword)
        {
            // MD5 of the padded owner password; revision 3 and up rehashes all 16 bytes 50 times,
            // unlike the n bytes of the file key loop, and only the first n bytes become the RC4
            // key.
            _md5.Initialize();
            var k = _md5.ComputeHash(paddedPassword);
            if (m_Revision >= 3)
            {
                for (int i = 0; i < 50; i++)
                {
                    _md5.Initialize();
                    k = _md5.ComputeHash(k);
                }
            }

            var result = new byte[GetKeyByteLength()];
            Array.Copy(k, result, result.Length);
            return result;
        }
        // SPEC ALG 3.7 for 3.3 and 1.4
        bool IsUserPassword(byte[] permanentID, byte[] paddedPassword)
        {
            // Recomputes U from the candidate padded password and compares it with the stored U.
            var bs = CalculateGeneralEncryptionKey(permanentID, paddedPassword);
            var compare = CalculateUserKey(permanentID, bs);

            // CalculateUserKey always returns 32 bytes, so a stored U of any other length fails
            // here.
            if (m_UserKey.Length != compare.Length)
                return false;

            // Revision 2 compares all 32 bytes; revision 3 and up compares only the first 16.
            int n = m_Revision == 2 ? 32 : 16;
            for (int i = 0; i < n; i++)
                if (m_UserKey[i] != compare[i])
                    return false;
            return true;
        }
        // SPEC ALG 3.3
        byte[] CalculateOwnerKey(byte[] ownerPassword, byte[] userPassword)
        {
            // SPEC ALG 3.3
            var k = CalculateInitialOwnerPasswordKeyBytes(ownerPassword);

            // O is the padded user password encrypted with RC4 under the owner key; revision 3 and
            // up adds 19 more passes with the key XORed with t for t from 1 to 19, the first pass
            // being the t = 0 case.
            var result = (byte[])userPassword.Clone();
            _rc4.SetKey(k);
            _rc4.Process(result);
            if (m_Revision >= 3)
            {
                var key = new byte[k.Length];
                for (int t = 1; t <= 19; t++)
                {
                    for (int i = 0; i < k.Length; i++)
                        key[i] = (byte)(k[i] ^ t);
                    _rc4.SetKey(key);
                    _rc4.Process(result);
                }
            }
            return result;
        }
        // SPEC ALG 3.7 for 3.3 and 1.4
        bool IsOwnerPassword(byte[] permanentID, byte[] paddedPassword, out byte[] userPassword)
        {
            // SPEC step 8 of 3.7
            var k = CalculateInitialOwnerPasswordKeyBytes(paddedPassword);

            // Undoes CalculateOwnerKey: because RC4 XORs a keystream, decrypting O with the same
            // keys in reverse order (t from 19 down to 0) recovers the padded user password if the
            // candidate is the owner password.
            userPassword = (byte[])m_OwnerKey.Clone();

            if (m_Revision == 2)
            {
                _rc4.SetKey(k);
                _rc4.Process(userPassword);
            }
            else if (m_Revision >= 3)
            {
                var key = new byte[k.Length];
                for (int t = 19; t >= 0; t--)
                {
                    for (int i = 0; i < k.Length; i++)
                        key[i] = (byte)(k[i] ^ t);
                    _rc4.SetKey(key);
                    _rc4.Process(userPassword);
                }
            }
            else
                throw new PdfException(string.Format(Strings.Parser_StandardSecurityHandlerUnsupportedRevision, m_Revision));

            // The owner password is accepted only when the recovered value passes as the user
            // password; the caller then derives the file key from that value.
            return IsUserPassword(permanentID, userPassword);
        }
        #endregion impl. SPEC 3.5.2
        /// <summary>
        /// The public password properties route through these virtual setters, so derived handlers
        /// can react to a change.
        /// </summary>
        private protected virtual void SetUserPassword(PdfPassword value)
        {
            m_UserPassword = value;
        }

        private protected virtual void SetOwnerPassword(PdfPassword value)
        {
            m_OwnerPassword = value;
        }
        private protected virtual byte[] DecryptData(byte[] data, int length, EncryptionAlgorithm ea, int objID, int gen)
        {
            // Both branches write the low three bytes of the object number and the low two bytes
            // of the generation right after the file key at index n, then hash the whole buffer;
            // an initializer must have filled _rc4Key or m_AesKey first.
            int keyLength = m_EncryptionKeyLength / 8;
            int idx = keyLength;
            byte[] key;
            byte[] result;
            switch (ea)
            {
                case EncryptionAlgorithm.RC4:
                    {
                        _rc4Key[idx++] = (byte)(objID & 0xff);
                        _rc4Key[idx++] = (byte)((objID >> 8) & 0xff);
                        _rc4Key[idx++] = (byte)((objID >> 16) & 0xff);
                        _rc4Key[idx++] = (byte)(gen & 0xff);
                        _rc4Key[idx++] = (byte)((gen >> 8) & 0xff);

                        _md5.Initialize();
                        key = _md5.ComputeHash(_rc4Key);
                        // The RC4 key is the first min(n + 5, 16) bytes of the hash: a 40-bit file
                        // key gives 10 bytes, a 128-bit one gives min(21, 16) = 16.
                        _rc4.SetKey(key, 0, Math.Min(keyLength + 5, 16));
                        // The data is cloned so the caller's array keeps the ciphertext; RC4
                        // output has the same length as its input.
                        result = (byte[])data.Clone();
                        _rc4.Process(result);
                        return result;
                    }
                case EncryptionAlgorithm.AES:
                    {
                        m_AesKey[idx++] = (byte)(objID & 0xff);
                        m_AesKey[idx++] = (byte)((objID >> 8) & 0xff);
                        m_AesKey[idx++] = (byte)((objID >> 16) & 0xff);
                        m_AesKey[idx++] = (byte)(gen & 0xff);
                        m_AesKey[idx++] = (byte)((gen >> 8) & 0xff);

                        _md5.Initialize();
                        // Hashing the whole buffer, including the four fixed bytes, gives a
                        // 16-byte AES-128 key.
                        key = _md5.ComputeHash(m_AesKey);
                        m_Aes.Key = key;
                        // The first block of data is the IV and the remaining length minus
                        // blockSize bytes are decrypted; with the .NET defaults of CBC and PKCS7
                        // padding, a 48-byte input of IV plus 32 cipher bytes for a 20-byte text
                        // yields those 20 bytes.
                        int blockSize = m_Aes.BlockSize / 8;
                        var iv = new byte[blockSize];
                        Array.Copy(data, 0, iv, 0, iv.Length);
                        m_Aes.IV = iv;

                        using (var tf = m_Aes.CreateDecryptor())
                            result = tf.TransformFinalBlock(data, blockSize, length - blockSize);
                        return result;
                    }
                default:
                    throw new InvalidOperationException();
            }
        }
        // encrypt with given type
        // arguments must contain all the parameters necessary for Encrypt method
        private protected virtual byte[] EncryptData(byte[] data, int length, EncryptionAlgorithm ea, int objID, int gen)
        {
            // Derives the per-object key the same way as DecryptData, so both must see the same
            // file key, object and generation.
            int keyLength = m_EncryptionKeyLength / 8;
            int idx = keyLength;
            byte[] key;
            byte[] result;
            switch (ea)
            {
                case EncryptionAlgorithm.RC4:
                    {
                        _rc4Key[idx++] = (byte)(objID & 0xff);
                        _rc4Key[idx++] = (byte)((objID >> 8) & 0xff);
                        _rc4Key[idx++] = (byte)((objID >> 16) & 0xff);
                        _rc4Key[idx++] = (byte)(gen & 0xff);
                        _rc4Key[idx++] = (byte)((gen >> 8) & 0xff);

                        _md5.Initialize();
                        key = _md5.ComputeHash(_rc4Key);
                        _rc4.SetKey(key, 0, Math.Min(keyLength + 5, 16));
                        result = (byte[])data.Clone();
                        _rc4.Process(result);
                        return result;
                    }
                case EncryptionAlgorithm.AES:
                    {
                        m_AesKey[idx++] = (byte)(objID & 0xff);
                        m_AesKey[idx++] = (byte)((objID >> 8) & 0xff);
                        m_AesKey[idx++] = (byte)((objID >> 16) & 0xff);
                        m_AesKey[idx++] = (byte)(gen & 0xff);
                        m_AesKey[idx++] = (byte)((gen >> 8) & 0xff);

                        _md5.Initialize();
                        key = _md5.ComputeHash(m_AesKey);
                        m_Aes.Key = key;
                        // Without m_AesIV the IV that m_Aes currently holds is used, whether
                        // Aes.Create generated it or the last DecryptData call set it.
                        if (m_AesIV != null)
                            m_Aes.IV = m_AesIV;
                        // write AES salt
                        using (var tf = m_Aes.CreateEncryptor())
                        {
                            // The IV is written in front of the ciphertext so that DecryptData can
                            // read it back from the first block.
                            var data1 = tf.TransformFinalBlock(data, 0, length);
                            result = new byte[m_Aes.IV.Length + data1.Length];
                            Array.Copy(m_Aes.IV, result, m_Aes.IV.Length);
                            Array.Copy(data1, 0, result, m_Aes.IV.Length, data1.Length);
                        }

                        return result;
                    }
                default:
                    throw new InvalidOperationException();

            }
        }


        public int Revision => m_Revision;
        #region PdfSecurityHandler impl.
        // converts object to xref, icomp etc
        internal override void Build(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            // P is cast through uint to keep the bit pattern of a negative value, so -4 becomes
            // 0xFFFFFFFC.
            base.Build(doc, pdh);

            m_Revision = pdh.GetInt("R");
            m_OwnerKey = pdh.GetString("O").ToArray();
            m_UserKey = pdh.GetString("U").ToArray();
            m_Permissons = (Permissions)(uint)pdh.GetInt("P");
        }

        // initialize values to Encrypt
        // assume passwords are set
        internal override void InitializeEncrypt(GcPdfDocument doc)
        {
            // O is computed before the file key because CalculateGeneralEncryptionKey hashes
            // m_OwnerKey; U is then derived from that key.
            var paddedOwnerPassword = GetPaddedPassword(m_OwnerPassword);
            var paddedUserPassword = GetPaddedPassword(m_UserPassword);

            var id = doc.FileID != null ? doc.FileID.PermanentID : null;
            m_OwnerKey = CalculateOwnerKey(paddedOwnerPassword, paddedUserPassword);

            var key = CalculateGeneralEncryptionKey(id, paddedUserPassword);
            m_UserKey = CalculateUserKey(id, key);

            // The file key is copied to the head of both buffers; the trailing per-object bytes
            // are filled on each call.
            _rc4Key = new byte[key.Length + 5];
            Array.Copy(key, _rc4Key, key.Length);

            m_AesKey = new byte[key.Length + 5 + 4];
            Array.Copy(key, m_AesKey, key.Length);
            // Four fixed bytes close the AES buffer, after the five per-object slots.
            m_AesKey[m_AesKey.Length - 4] = (byte)0x73;
            m_AesKey[m_AesKey.Length - 3] = (byte)0x41;
            m_AesKey[m_AesKey.Length - 2] = (byte)0x6c;
            m_AesKey[m_AesKey.Length - 1] = (byte)0x54;
        }

        // initialize values to Decrypt
        internal override void InitializeDecrypt(GcPdfDocument doc, PdfPassword password)
        {
            // Holds the padded given password, whichever role it turns out to match.
            var paddedOwnerPassword = GetPaddedPassword(password);
            var id = doc.FileID != null ? doc.FileID.PermanentID : null;
            byte[] bs;
            // A null password is tried only as the user password, which then equals the bare
            // padding.
            if (password == null)
            {
                if (IsUserPassword(id, paddedOwnerPassword))
                {
                    m_AccessType = Security.AccessType.User;
                }
                else
                {
                    m_AccessType = Security.AccessType.InvalidPassword;
                    throw new PdfPasswordException();
                }
            }
            else if (IsUserPassword(id, paddedOwnerPassword))
            {
                m_AccessType = Security.AccessType.User;
            }
            else if (IsOwnerPassword(id, paddedOwnerPassword, out bs))
            {
                // For an owner match, the recovered padded user password replaces the given one,
                // because the file key is always derived from the user password.
                m_AccessType = Security.AccessType.Owner;
                paddedOwnerPassword = bs;
            }
            else
            {
                m_AccessType = Security.AccessType.InvalidPassword;
                throw new PdfPasswordException();
            }

            // Rebuilds the same key buffers as InitializeEncrypt.
            var key = CalculateGeneralEncryptionKey(id, paddedOwnerPassword);

            _rc4Key = new byte[key.Length + 5];
            Array.Copy(key, _rc4Key, key.Length);

            m_AesKey = new byte[key.Length + 5 + 4];
            Array.Copy(key, m_AesKey, key.Length);
            m_AesKey[m_AesKey.Length - 4] = (byte)0x73;
            m_AesKey[m_AesKey.Length - 3] = (byte)0x41;
            m_AesKey[m_AesKey.Length - 2] = (byte)0x6c;
            m_AesKey[m_AesKey.Length - 1] = (byte)0x54;
        }

        /// <summary>
        /// A null result here would leave strings unencrypted; this base never returns null.
        /// </summary>
        internal virtual EncryptionAlgorithm? GetStringAlgorithm()
        {
            return EncryptionAlgorithm.RC4;
        }
        internal virtual EncryptionAlgorithm? GetStreamAlgorithm(EncryptionStreamType est)
        {
            return EncryptionAlgorithm.RC4;
        }

        internal override void DecryptString(PdfString ps, int objID, int gen)
        {
            var encryptionAlgorithm = this.GetStringAlgorithm();
            if (encryptionAlgorithm == null)
                return;
            // Decrypts in place, copying the result back over the string's bytes.
            byte[] data = DecryptData(ps.ToArray(), ps.Count, encryptionAlgorithm.Value, objID, gen);
            for (int i = 0; i < data.Length; i++)
                ps[i] = data[i];
            // AES output is shorter than its input, so the leftover tail is removed: a 48-byte
            // string decrypting to 20 bytes calls RemoveRange(20, 28).
            if (data.Length < ps.Count)
                ps.RemoveRange(data.Length, ps.Count - data.Length);
        }

        // src has lengthtoread bytes
        internal override void DecryptStream(Stream src, Stream dst, int length, EncryptionStreamType est, int objID, int gen)
        {
            // The whole encrypted block is read into memory before it is processed.
            var data = new byte[length];
            src.Read(data, 0, data.Length);

            var encryptionAlgorithm = this.GetStreamAlgorithm(est);
            // With no algorithm the bytes are copied to dst unchanged.
            if (encryptionAlgorithm != null)
                data = DecryptData(data, data.Length, encryptionAlgorithm.Value, objID, gen);

            dst.Write(data, 0, data.Length);
        }

        // format depends on filter, not the algorithm used to encrypt
        internal override byte[] EncryptString(byte[] data, int objID, int gen)
        {
            // Strings are encrypted whole, with the object and generation numbers selecting the
            // key.
            var encryptionAlgorithm = GetStringAlgorithm();
            if (encryptionAlgorithm != null)
                return EncryptData(data, data.Length, encryptionAlgorithm.Value, objID, gen);
            return data;
        }

        internal override byte[] EncryptStream(byte[] data, int length, EncryptionStreamType est, int objID, int gen)
        {
            var encryptionAlgorithm = GetStreamAlgorithm(est);
            if (encryptionAlgorithm != null)
                return EncryptData(data, data.Length, encryptionAlgorithm.Value, objID, gen);
            return data;
        }

        internal override int GetEncryptedStreamLength(int length, EncryptionStreamType est)
        {
            // to get encrypted lemgth we need to know how much is needed to chunk data.
            // only AES adds 16 bytes of IV in front of the padded data
            var encryptionAlgorithm = GetStreamAlgorithm(est);
            // AES output is 16 IV bytes plus data padded to whole blocks: length 20 gives 16 + 32
            // = 48, and length 16 also gives 48, since PKCS7 adds a full block when the data is
            // aligned; the mask also clears the sign bit.
            if (encryptionAlgorithm != null && encryptionAlgorithm.Value == EncryptionAlgorithm.AES)
                return (length & 0x7ffffff0) + 32;// IV plus padded blocks
            return length;
        }
        #endregion // PdfSecurityHandler impl.

        internal byte[] OwnerKey { get { return m_OwnerKey; } }
        internal byte[] UserKey { get { return m_UserKey; } }

        #region public members
        /// <summary>
        /// Copies the passwords, permissions and metadata flag but neither keys nor revision, so an
        /// initializer must run on this instance before it encrypts or decrypts.
        /// </summary>
        public override void AssignFrom(SecurityHandlerBase source)
        {
            base.AssignFrom(source);
            var sh = source as StandardSecurityHandler;
            if (sh == null)
                return;
            m_OwnerPassword = sh.m_OwnerPassword;
            m_UserPassword = sh.m_UserPassword;
            m_Permissons = sh.m_Permissons;
            m_EncryptMetadata = sh.m_EncryptMetadata;
        }

        public AccessType? AccessType { get { return m_AccessType; } }

        public string UserPassword
        {
            get { return m_UserPassword?.StringValue; }
            set
            {
                // Strings compare by value, so setting the same text again does nothing.
                if (m_UserPassword?.StringValue == value)
                    return;
                SetUserPassword(PdfPassword.Create(value));
            }
        }
        public byte[] UserPasswordBytes
        {
            get { return m_UserPassword?.BytesValue; }
            set
            {
                // == on arrays compares references: the same array instance is ignored, but a new
                // array with equal contents still replaces the password.
                if (m_UserPassword?.BytesValue == value)
                    return;
                SetUserPassword(PdfPassword.Create(value));
            }
        }

        public string OwnerPassword
        {
            get { return m_OwnerPassword?.StringValue; }
            set
            {
                if (m_OwnerPassword?.StringValue == value)
                    return;
                SetOwnerPassword(PdfPassword.Create(value));
            }
        }

        public byte[] OwnerPasswordBytes
        {
            get { return m_OwnerPassword?.BytesValue; }
            set
            {
                if (m_OwnerPassword?.BytesValue == value)
                    return;
                SetOwnerPassword(PdfPassword.Create(value));
            }
        }
        #endregion // public methods

    }

    /// <summary>
    /// A fixed 40-bit key, so GetKeyByteLength returns 5.
    /// </summary>
    internal class StandardSecurityHandlerRev2 : StandardSecurityHandler
    {
        public StandardSecurityHandlerRev2()
        {
            m_Revision = 2;
            m_Version = 1;
            m_EncryptionKeyLength = 40;
        }

        //flags
        public bool AllowPrint
        {
            // Each flag sets or clears a single bit and leaves the others untouched.
            get { return (this.m_Permissons & Permissions.Print) != 0; }
            set
            {
                if (value)
                    this.m_Permissons |= Permissions.Print;
                else
                    this.m_Permissons &= ~Permissions.Print;
            }
        }
        public bool AllowEditContent
        {
            // Edit content maps to bit 3, CreateModifyFormFields.
            get { return (this.m_Permissons & Permissions.CreateModifyFormFields) != 0; }
            set
            {
                if (value)
                    this.m_Permissons |= Permissions.CreateModifyFormFields;
                else
                    this.m_Permissons &= ~Permissions.CreateModifyFormFields;
            }
        }
        public bool AllowCopyContent
        {
            get { return (this.m_Permissons & Permissions.ExtractContent) != 0; }
            set
            {
                if (value)
                    this.m_Permissons |= Permissions.ExtractContent;
                else
                    this.m_Permissons &= ~Permissions.ExtractContent;
            }
        }
        public bool AllowEditAnnotations
        {
            get { return (this.m_Permissons & Permissions.CreateModifyAnnotationsFillFieldValues) != 0; }
            set
            {
                if (value)
                    this.m_Permissons |= Permissions.CreateModifyAnnotationsFillFieldValues;
                else
                    this.m_Permissons &= ~Permissions.CreateModifyAnnotationsFillFieldValues;
            }
        }
    }

    internal class StandardSecurityHandlerRev3 : StandardSecurityHandler
    {
        /// <summary>
        /// The 128-bit default can be replaced by Build from the Length entry or through
        /// EncryptionKeyLength.
        /// </summary>
        public StandardSecurityHandlerRev3()
        {
            m_Revision = 3;
            m_Version = 2;
            m_EncryptionKeyLength = 128;
        }

        /// <summary>
        /// No range check here; EncryptionKeyLength validates before calling this.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void SetEncryptionKeyLength(int value)
        {
            this.m_EncryptionKeyLength = value;
        }

        internal override void Build(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            base.Build(doc, pdh);
            int n;
            // Length is optional; when it is missing the current key length stays.
            if (pdh.TryGetInt("Length", out n))
            {
                m_EncryptionKeyLength = n;
            }
        }

        public PrintingPermissions PrintingPermissions
        {
            get
            {
                // With the Print bit cleared the result is Disabled whatever QualityPrint holds;
                // Print without QualityPrint gives LowResolution.
                if ((m_Permissons & Permissions.Print) == 0)
                    return PrintingPermissions.Disabled;
                if ((m_Permissons & Permissions.QualityPrint) == 0)
                    return PrintingPermissions.LowResolution;
                return PrintingPermissions.Enabled;
            }

            set
            {
                // Clears both printing bits, then sets none for Disabled, bit 2 for LowResolution
                // and bits 2 and 11 for Enabled; an unlisted value leaves m at 0, which gives
                // Disabled.
                Permissions m = 0;
                switch (value)
                {
                    case PrintingPermissions.Disabled:
                        break;
                    case PrintingPermissions.LowResolution:
                        m = Permissions.Print;
                        break;
                    case PrintingPermissions.Enabled:
                        m = Permissions.PrintingMask;
                        break;
                }
                m_Permissons = (m_Permissons & ~Permissions.PrintingMask) | m;
            }
        }

        public EditingPermissions EditingPermissions
        {
            get
            {
                // Each of the four editing bits maps to one EditingPermissions flag.
                EditingPermissions result = Security.EditingPermissions.Disabled;
                if ((m_Permissons & Permissions.CreateModifyFormFields) != 0)
                    result |= Security.EditingPermissions.CreateModifyFormFields;
                if ((m_Permissons & Permissions.CreateModifyAnnotationsFillFieldValues) != 0)
                    result |= Security.EditingPermissions.CreateModifyAnnotationsFillFieldValues;
                if ((m_Permissons & Permissions.FillFieldValues) != 0)
                    result |= Security.EditingPermissions.FillFieldValues;
                if ((m_Permissons & Permissions.AssembleDocument) != 0)
                    result |= Security.EditingPermissions.AssembleDocument;
                return result;
            }

            set
            {
                // Replaces all four editing bits at once, so a flag missing from value clears its
                // bit.
                Permissions f = 0;
                if ((value & Security.EditingPermissions.CreateModifyFormFields) != 0)
                    f |= Permissions.CreateModifyFormFields;
                if ((value & Security.EditingPermissions.CreateModifyAnnotationsFillFieldValues) != 0)
                    f |= Permissions.CreateModifyAnnotationsFillFieldValues;
                if ((value & Security.EditingPermissions.FillFieldValues) != 0)
                    f |= Permissions.FillFieldValues;
                if ((value & Security.EditingPermissions.AssembleDocument) != 0)
                    f |= Permissions.AssembleDocument;

                this.m_Permissons = (this.m_Permissons & ~Permissions.EditingMask) | f;
            }
        }

        [Obsolete("Use CopyContent and CopyContentAccessibility")]
        public CopyContentPermissions CopyContentPermissions
        {
            get
            {
                // Reports Enabled when either bit 4 or bit 9 is set.
                if ((m_Permissons & Permissions.CopyContentMask) != 0)
                    return CopyContentPermissions.Enabled;
                else
                    return CopyContentPermissions.Disabled;
            }
            set
            {
                // A zero value sets both copy bits; any other value clears both.
                Permissions p = 0;
                if (value == 0)
                    p = Permissions.CopyContentMask;
                this.m_Permissons = (this.m_Permissons & ~Permissions.CopyContentMask) | p;
            }
        }

        /// <summary>
        /// Unlike CopyContentPermissions, this touches only bit 4.
        /// </summary>
        public bool CopyContent
        {
            get
            {
                return (m_Permissons & Permissions.ExtractContent) != 0;
            }
            set
            {
                if (value)
                    m_Permissons |= Permissions.ExtractContent;
                else
                    m_Permissons &= ~Permissions.ExtractContent;
            }
        }
        /// <summary>
        /// Touches only bit 9.
        /// </summary>
        public bool CopyContentAccessibility
        {
            get
            {
                return (m_Permissons & Permissions.ExtractContentDisabilities) != 0;
            }
            set
            {
                if (value)
                    m_Permissons |= Permissions.ExtractContentDisabilities;
                else
                    m_Permissons &= ~Permissions.ExtractContentDisabilities;
            }
        }

        public int EncryptionKeyLength
        {
            get { return this.m_EncryptionKeyLength; }
            set
            {
                //verify range:40 ~ 128. multiple of 8
                if (this.m_EncryptionKeyLength == value)
                    return;

                // Values from 40 to 128 in steps of 8 give 5 to 16 key bytes, the range
                // GetKeyByteLength accepts; an unchanged value returns before this check.
                if (value < 40 || value > 128 || value % 8 != 0)
                    throw new ArgumentException();

                this.SetEncryptionKeyLength(value);
            }
        }
    }
}
