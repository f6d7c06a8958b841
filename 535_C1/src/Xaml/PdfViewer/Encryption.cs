/*
 * Checks user and owner passwords against the O, U and P entries of a PDF standard security
 * handler, for revision 2 and above. CheckUserPassword derives the file key from the padded
 * password, the O and P entries and the first file ID. It then computes the U entry that key would
 * produce and compares it with the stored one. CheckOwnerPassword turns the owner password into an
 * RC4 key, decrypts the O entry back into a candidate user password and hands that candidate to
 * CheckUserPassword. PadPassword and the in-place RC4 routine are the building blocks these steps
 * share.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using Windows.ApplicationModel.Core;
using Windows.Foundation;
using Windows.Security.Cryptography;
using Windows.Security.Cryptography.Core;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI.Core;
using Windows.UI.Popups;
using Windows.UI.Text;
using Windows.UI.Xaml.Controls;
using Window = Windows.UI.Xaml.Window;


namespace C1.Xaml.PdfViewer
{
    class Encrypt
    {
        /// <summary>
        /// Returns the shared static table itself, not a copy, so a caller that encrypts in place
        /// must copy it first, as calculateUValue does.
        /// </summary>
        public byte[] Padding
        {
            get
            {
                return passwordPadding;
            }
        }

        /// <summary>
        /// Returns a new 32-byte array: the password's first 32 bytes, with the rest filled from
        /// the start of the padding table. A null password counts as empty and yields the whole
        /// table. A 3-byte password keeps its 3 bytes followed by the table's first 29, and a
        /// 40-byte one is cut to 32.
        /// </summary>
        public static byte[] PadPassword(byte[] password)
        {
            if (password == null)
            {
                password = new byte[0];
            }

            byte[] padded = new byte[32];
            int bytesBeforePad = password.Length > padded.Length ? padded.Length : password.Length;

            Array.Copy(password, 0, padded, 0, bytesBeforePad);

            if (password.Length < padded.Length)
            {
                Array.Copy(passwordPadding, 0, padded, password.Length, padded.Length - password.Length);
            }
            return padded;
        }

        /// <summary>
        /// Fixed 32-byte fill that PadPassword appends after the password and that calculateUValue
        /// encrypts for revision 2.
        /// </summary>
        private static readonly byte[] passwordPadding = {
            (byte)0x28 , (byte)0xBF , (byte)0x4E , (byte)0x5E , (byte)0x4E,
            (byte)0x75 , (byte)0x8A , (byte)0x41 , (byte)0x64 , (byte)0x00 ,
            (byte)0x4E , (byte)0x56 , (byte)0xFF , (byte)0xFA , (byte)0x01,
            (byte)0x08 , (byte)0x2E , (byte)0x2E , (byte)0x00 , (byte)0xB6 ,
            (byte)0xD0 , (byte)0x68 , (byte)0x3E , (byte)0x80 , (byte)0x2F,
            (byte)0x0C , (byte)0xA9 , (byte)0xFE , (byte)0x64 , (byte)0x53 ,
            (byte)0x69 , (byte)0x7A
        };
    }

    class StandardEncryption : Encrypt
    {
        /// <summary>
        /// Derives the file key by hashing the padded user password, the O entry, the P entry, the
        /// first file ID and, in one case, four 0xFF bytes. The first bytes of that hash form the
        /// key, and for revision 3 and above they are re-hashed 50 times. The key is 5 bytes for
        /// revision 2 and keyBitLength / 8 otherwise, for example 16 for 128 bits. keyBitLength
        /// must not exceed the hash length in bits, or the copies throw.
        /// </summary>
        private byte[] calculateGeneralEncryptionKey(byte[] userPassword, byte[] firstDocIdValue,
            int keyBitLength, int revision, byte[] oValue, int pValue, bool encryptMetadata)
        {
            var list = new List<Byte>();

            // Step 1 - Pad the user password to a length of 32
            byte[] padded = PadPassword(userPassword);
            list.AddRange(padded);

            // Step 2 - Pass the O-value
            list.AddRange(oValue);

            // Step 3 - Pass the P-value as unsigned int, low-order byte first
            list.Add((byte)(pValue & 0xFF));
            // Shifts and masks split P into four bytes, low byte first; the last cast keeps the
            // low eight bits, so P = -4 (0xFFFFFFFC) contributes FC FF FF FF.
            list.Add((byte)((pValue >> 8) & 0xFF));
            list.Add((byte)((pValue >> 16) & 0xFF));
            list.Add((byte)(pValue >> 24));

            // Step 4 - Pass the first element of the file’s file identifier array
            if (firstDocIdValue != null)
            {
                list.AddRange(firstDocIdValue);
            }

            // Step 5 - Pass this additional (revision 4 only)
            if (revision >= 4 && !encryptMetadata)
            {
                // Applies to every revision from 4 up, and only when metadata is left unencrypted.
                for (int i = 0; i < 4; i++)
                {
                    list.Add((byte)0xFF);
                }
            }

            var md5 = new global::MD5Managed();
            md5.ComputeHash(list.ToArray());

            var hash = md5.Hash;
            
            int length = revision == 2 ? 5 : keyBitLength / 8;
            var outputKey = new byte[length];
            var inputBytes = new byte[outputKey.Length];

            Array.Copy(hash, 0, inputBytes, 0, outputKey.Length);

            if (revision >= 3)
            {
                md5.Initialize();
                // Each round hashes only the current key-length prefix and keeps the first length
                // bytes of the new hash, so the key length stays the same across all 50 rounds.
                for (int i = 0; i < 50; i++)
                {
                    Array.Copy(md5.ComputeHash(inputBytes), 0, inputBytes, 0, outputKey.Length);

                    md5.Initialize();
                }
            }

            Array.Copy(inputBytes, 0, outputKey, 0, outputKey.Length);

            return outputKey;
        }

        /// <summary>
        /// Hashes the padded owner password, re-hashes 50 more times for revision 3 and above, and
        /// keeps the first keyBitLength / 8 bytes as the RC4 key for the O entry. A null owner
        /// password pads to the bare padding table.
        /// </summary>
        private byte[] getInitialOwnerPasswordKeyBytes(byte[] ownerPassword, int keyBitLength, int revision)
        {
            var md5 = new global::MD5Managed(); 
            md5.ComputeHash(PadPassword(ownerPassword));

            if (revision >= 3)
            {
                md5.Initialize();
                for (int i = 0; i < 50; i++)
                {
                    md5.ComputeHash(md5.Hash);
                }
            }

            var outputKey = new byte[keyBitLength / 8];
            Array.Copy(md5.Hash, 0, outputKey, 0, outputKey.Length);

            return outputKey;
        }

        /// <summary>
        /// Builds an O entry by RC4-encrypting the padded user password with the owner key. For
        /// revision 3 and above it encrypts 20 more times, with that key XORed byte by byte with
        /// the pass number 0 to 19.
        /// </summary>
        private byte[] calculuateOValue(byte[] ownerPassword, byte[] userPassword, int keyBitLength, int revision)
        {
            byte[] initialKeyBytes = getInitialOwnerPasswordKeyBytes(ownerPassword, keyBitLength, revision);

            var paddedUserPassword = new byte[32];
            Array.Copy(PadPassword(userPassword), 0, paddedUserPassword, 0, paddedUserPassword.Length);
            RC4(ref paddedUserPassword, initialKeyBytes);

            if (revision >= 3)
            {
                byte[] iterationKeyBytes = new byte[initialKeyBytes.Length];
                Array.Copy(paddedUserPassword, 0, iterationKeyBytes, 0, iterationKeyBytes.Length);

                // Step 5 - Do the following 20 times
                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < initialKeyBytes.Length; j++)
                    {
                        // XOR with the pass number; for example, key byte 0x3A in pass 5 becomes
                        // 0x3F.
                        iterationKeyBytes[j] = (byte)(initialKeyBytes[j] ^ i);
                    }
                    RC4(ref paddedUserPassword, iterationKeyBytes);
                }
            }

            return paddedUserPassword;
        }

        /// <summary>
        /// Undoes the O entry encryption with the owner key to recover a 32-byte candidate user
        /// password, then reports whether that candidate passes CheckUserPassword. Value holds the
        /// candidate even when IsPassword is false. Revisions below 2 throw, and an O entry shorter
        /// than 32 bytes makes the copy throw.
        /// </summary>
        public OwnerPassword CheckOwnerPassword(byte[] ownerPassword, byte[] firstDocIdValue,
            int keyBitLength, int revision, byte[] oValue, byte[] uValue, int pValue, bool encryptMetadata)
        {
            // Step 1 - Create RC4 (algorithm 3.4) key
            byte[] initialKeyBytes = getInitialOwnerPasswordKeyBytes(ownerPassword, keyBitLength, revision);

            // Step 2 - Decrypt the O value to get the user password
            byte[] userPassword;
            if (revision == 2)
            {
                userPassword = new byte[32];
                Array.Copy(oValue, 0, userPassword, 0, userPassword.Length);
                RC4(ref userPassword, initialKeyBytes);
            }
            else if (revision >= 3)
            {
                userPassword = new byte[32];
                Array.Copy(oValue, 0, userPassword, 0, userPassword.Length);

                byte[] iterationKeyBytes = new byte[initialKeyBytes.Length];
                // Runs the pass keys from 19 down to 0. RC4 only XORs a key-dependent stream into
                // the data, so applying the passes in reverse order peels off encryptions made
                // with keys 0 to 19 in ascending order.
                for (int i = 19; i >= 0; i--)
                {
                    for (int j = 0; j < initialKeyBytes.Length; j++)
                    {
                        iterationKeyBytes[j] = (byte)(initialKeyBytes[j] ^ i);
                    }
                    RC4(ref userPassword, iterationKeyBytes);
                }
            }
            else
            {
                throw new PdfPasswordException("Unsupported revision: " + revision);
            }

            // Step 3 - Now check if that was the correct owner password
            var userCheck = CheckUserPassword(userPassword, firstDocIdValue, keyBitLength, revision, oValue, uValue, pValue, encryptMetadata);

            return new OwnerPassword
            {
                Value = userPassword,
                IsPassword = userCheck.IsPassword
            };
        }

        /// <summary>
        /// Computes the expected 32-byte U entry from the file key. Revision 2 RC4-encrypts a copy
        /// of the padding table. Revision 3 and above hash the padding table and file ID, keep 16
        /// bytes, zero the other 16 and run 20 RC4 passes with the key XORed by the pass number.
        /// </summary>
        private byte[] calculateUValue(byte[] generalKey, byte[] firstDocIdValue, int revision)
        {
            if (revision == 2)
            {
                byte[] outputU = new byte[Padding.Length];
                Array.Copy(Padding, 0, outputU, 0, outputU.Length);

                RC4(ref outputU, generalKey);

                return outputU;
            }
            else if (revision >= 3)
            {
                byte[] outputU = new byte[32];

                global::MD5Managed md5 = new global::MD5Managed();           
                md5.Initialize();
                md5.TransformBlock(Padding, 0, Padding.Length, Padding, 0);
                
                if (firstDocIdValue != null)
                {
                    md5.TransformFinalBlock(firstDocIdValue, 0, firstDocIdValue.Length);
                }
                byte[] hash = md5.Hash;
                md5.Initialize();

                // Step 4 - Encrypt the 16-byte seed using the general encryption key
                Array.Copy(hash, 0, outputU, 0, 16);
                hash = new byte[generalKey.Length];

                // do not use arbitrary padding from here to 32 (not in the spec)
                for (int i = 16; i < 32; i++)
                {
                    outputU[i] = 0;
                }

                // 20 iterations of RC4
                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < generalKey.Length; j++)
                    {
                        // The round key holds key XOR pass number, generalKey.Length bytes.
                        hash[j] = (byte)(generalKey[j] ^ i);
                    }

                    RC4(ref outputU, hash);
                }

                return outputU;
            }
            else
            {
                throw new PdfPasswordException("Unsupported standard security handler revision " + revision);
            }
        }

        /// <summary>
        /// Compares the stored U entry with the one computed from this password. Revision 2
        /// compares all 32 bytes, and later revisions only the first 16, because calculateUValue
        /// zero-fills the rest. On a match Value is the padded password, truncated to 32 bytes; on
        /// a mismatch Value is null. A U entry whose length is not 32 throws.
        /// </summary>
        public UserPassword CheckUserPassword(byte[] userPassword, byte[] firstDocIdValue,
            int keyBitLength, int revision, byte[] oValue, byte[] uValue, int pValue, bool encryptMetadata)
        {
            byte[] generalKey = calculateGeneralEncryptionKey(userPassword, firstDocIdValue, keyBitLength, revision, oValue, pValue, encryptMetadata);
            byte[] computedValue = calculateUValue(generalKey, firstDocIdValue, revision);

            if (uValue.Length != computedValue.Length)
            {
                throw new PdfPasswordException("Improper U entry length; expected 32, is " + uValue.Length);
            }

            int numBytes = revision == 2 ? 32 : 16;

            for (int i = 0; i < numBytes; i++)
            {
                if (uValue[i] != computedValue[i])
                {
                    return new UserPassword
                    {
                        Value = null,
                        IsPassword = false
                    };
                }
            }

            byte[] passwordValue = PadPassword(userPassword);
            return new UserPassword
            {
                Value = passwordValue,
                IsPassword = true
            };
        }

        /// <summary>
        /// Encrypts or decrypts bytes in place. The key-scheduling loop permutes a 256-entry table
        /// using the key repeated cyclically, then each data byte is XORed with the next keystream
        /// byte, so calling it twice with the same key restores the input. The key must not be
        /// empty, since its length is used as a divisor.
        /// </summary>
        private void RC4(ref byte[] bytes, byte[] key)
        {
            byte[] s = new byte[256];
            byte[] k = new byte[256];
            byte temp;
            for (int i = 0; i < 256; i++)
            {
                s[i] = (byte)i;
                k[i] = key[i % key.GetLength(0)];
            }
            int j = 0;
            for (int i = 0; i < 256; i++)
            {
                j = (j + s[i] + k[i]) % 256;
                temp = s[i];
                s[i] = s[j];
                s[j] = temp;
            }
            int x, y;
            x = y = 0;
            for (int i = 0; i < bytes.GetLength(0); i++)
            {
                x = (x + 1) % 256;
                y = (y + s[x]) % 256;
                temp = s[x];
                s[x] = s[y];
                s[y] = temp;
                int t = (s[x] + s[y]) % 256;
                bytes[i] = (byte)(bytes[i] ^ s[t]);
            }
        }
    }
}
