/*
 * Implements the revision 6 standard PDF security handler: AES-256 encryption whose password
 * checks rest on an iterated SHA-256/384/512 and AES hash. GetHash is the shared hash step.
 * InitializeEncrypt uses it to build the 48-byte U and O entries, wraps a 32-byte file key into UE
 * and OE, and seals the permissions into a 16-byte Perms block. InitializeDecrypt reverses this:
 * it tries the password as owner first, then as user, unwraps the file key from OE or UE, and
 * checks Perms against the stored permissions. Both methods use the inherited m_Buf as scratch
 * space and store the file key in m_AesKey.
 */
using System;
using System.Text;
using System.Numerics;
using System.Security.Cryptography;
using GrapeCity.Documents.Pdf.Localization;
using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Security
{
	// http://www.adobe.com/content/dam/acom/en/devnet/acrobat/pdfs/adobe_supplement_iso32000.pdf
	internal class StandardSecurityHandlerRev6 : StandardSecurityHandlerRev5
	{
		public StandardSecurityHandlerRev6()
		{
			m_Revision = 6;
			m_Version = 5;
			m_EncryptionKeyLength = 256;
			m_EncryptionAlgorithm = EncryptionAlgorithm.AES;
		}
		/// <summary>
		/// Returns a new array holding length bytes of src from startIndex. Array.Copy throws if
		/// that range runs past src, so callers need K to be at least 32 bytes and U at least 48.
		/// </summary>
		private protected byte[] Take(byte[] src, int startIndex, int length)
		{
			byte[] ret = new byte[length];
			Array.Copy(src, startIndex, ret, 0, length);
			return ret;
		}
		/// <summary>
		/// Returns a 32-byte hash of length bytes of data, salted in every round by password and,
		/// for owner checks, the 48-byte user key. A null or empty password or user key is simply
		/// left out of each round's input.
		/// </summary>
		private protected byte[] GetHash(byte[] data, int startIndex, int length, byte[] password, byte[] userKey)
		{
			byte[] K;
			byte[] E;

			using (var md = SHA256.Create())
			{
				// The starting K is the SHA-256 of the input, so it is 32 bytes.
				K = md.ComputeHash(data, startIndex, length);
			}

			using var aes = Aes.Create();
			aes.Mode = System.Security.Cryptography.CipherMode.CBC;
			aes.Padding = System.Security.Cryptography.PaddingMode.None;
			int round = 0;
			do
			{
				// Each round builds k1 from 64 copies of password || K || userKey. Because its
				// length is 64 times a count, it is always a whole number of 16-byte AES blocks,
				// which PaddingMode.None requires. For example, a 5-byte password, a 32-byte K and
				// no user key give 64 * 37 = 2368 bytes.
				byte[] k1 = new byte[64 * ((password == null ? 0 : password.Length) + K.Length + (userKey == null ? 0 : userKey.Length))];
				int index = 0;
				for (int i = 0; i < 64; i++)
				{
					if (password != null && password.Length > 0)
					{
						Array.Copy(password, 0, k1, index, password.Length);
						index += password.Length;
					}
					Array.Copy(K, 0, k1, index, K.Length);
					index += K.Length;
					if (userKey != null && userKey.Length > 0)
					{
						Array.Copy(userKey, 0, k1, index, userKey.Length);
						index += userKey.Length;
					}
				}

				// AES-128-CBC is keyed with the first 16 bytes of K and uses the next 16 bytes as
				// the IV, so E has the same length as k1.
				aes.Key = Take(K, 0, 16);
				aes.IV = Take(K, 16, 16);
				using (ICryptoTransform encrypt = aes.CreateEncryptor())
				{
					E = encrypt.TransformFinalBlock(k1, 0, k1.Length);
				}
				// Copies E's first 16 bytes in reverse order, so that BigInteger, which reads
				// little-endian, sees them as one big-endian number. The four zero bytes on top
				// keep the number non-negative. The remainder 0, 1 or 2 picks SHA-256, SHA-384 or
				// SHA-512, so the next K is 32, 48 or 64 bytes.
				byte[] tmp = new byte[20];
				for (int i = 0; i < 16; i++)
				{
					tmp[i] = E[15 - i];
				}
				int mod = Math.Abs((int)(new BigInteger(tmp) % 3));
				switch (mod)
				{
					case 0:
						using (var md = SHA256.Create())
						{
							K = md.ComputeHash(E, 0, E.Length);
						}
						break;
					case 1:
						using (var md = SHA384.Create())
						{
							K = md.ComputeHash(E, 0, E.Length);
						}
						break;
					case 2:
						using (var md = SHA512.Create())
						{
							K = md.ComputeHash(E, 0, E.Length);
						}
						break;
					default:
						throw new InvalidOperationException();
				}
				// round is incremented before the loop test, so at least 64 rounds always run.
				// After that, the loop stops once E's last byte is at most round - 32; for
				// example, after round 64 it ends if that byte is 32 or less.
				round++;
			} while (round < 64 || (E[E.Length - 1] > round - 32));

			// Only the first 32 bytes of the final K are returned, whichever SHA variant produced
			// it.
			return Take(K, 0, 32);
		}
		internal override void InitializeEncrypt(GcPdfDocument doc)
		{
			// The salts and the 32-byte file key from GetBytes are all carried into U, O, UE, OE
			// and Perms, so decryption can recover them later.
			PreparePasswords(out var userPassword, out var ownerPassword);
			byte[] fileEncryptionKey = GetBytes(_fileEncryptionKey, 32);
			byte[] userValidationSalt = GetBytes(_userValidationSalt, 8);

			byte[] userKeySalt = GetBytes(_userKeySalt, 8);

			// m_Buf is shared scratch space, so each run of copies has to come directly before the
			// GetHash call that reads it.
			Array.Copy(userPassword, 0, m_Buf, 0, userPassword.Length);
			Array.Copy(userValidationSalt, 0, m_Buf, userPassword.Length, userValidationSalt.Length);
			byte[] hash = GetHash(m_Buf, 0, userPassword.Length + userValidationSalt.Length, userPassword, null);
			// U is 48 bytes: the 32-byte hash, then the validation salt at 32..39 and the key salt
			// at 40..47. These are the offsets InitializeDecrypt reads back.
			m_UserKey = new byte[48];
			Array.Copy(hash, m_UserKey, hash.Length);
			Array.Copy(userValidationSalt, 0, m_UserKey, hash.Length, userValidationSalt.Length);
			Array.Copy(userKeySalt, 0, m_UserKey, hash.Length + userValidationSalt.Length, userKeySalt.Length);
			Array.Copy(userPassword, 0, m_Buf, 0, userPassword.Length);
			Array.Copy(userKeySalt, 0, m_Buf, userPassword.Length, userKeySalt.Length);
			// A hash of the password and the key salt gives the key that wraps the file key into
			// UE.
			hash = GetHash(m_Buf, 0, userPassword.Length + userKeySalt.Length, userPassword, null);
			using (var aes = Aes.Create())
			{
				aes.Mode = System.Security.Cryptography.CipherMode.CBC;
				aes.Padding = System.Security.Cryptography.PaddingMode.None;
				// AES-256-CBC is used with a zero IV and no padding. The 32-byte file key is
				// exactly two blocks, so UE comes out as 32 bytes.
				aes.Key = hash;
				aes.IV = new byte[(aes.BlockSize / 8)];
				using (ICryptoTransform encrypt = aes.CreateEncryptor())
				{
					_ue = encrypt.TransformFinalBlock(fileEncryptionKey, 0, fileEncryptionKey.Length);
				}
			}

			// The owner entries follow the user ones, but each hash input has the full 48-byte U
			// appended and U is also passed to GetHash. That is why U must be built first.
			byte[] ownerValidationSalt = GetBytes(_ownerValidationSalt, 8);
			byte[] ownerKeySalt = GetBytes(_ownerKeySalt, 8);
			Array.Copy(ownerPassword, 0, m_Buf, 0, ownerPassword.Length);
			Array.Copy(ownerValidationSalt, 0, m_Buf, ownerPassword.Length, ownerValidationSalt.Length);
			Array.Copy(m_UserKey, 0, m_Buf, ownerPassword.Length + ownerValidationSalt.Length, m_UserKey.Length);
			hash = GetHash(m_Buf, 0, ownerPassword.Length + ownerValidationSalt.Length + m_UserKey.Length, ownerPassword, m_UserKey);
			m_OwnerKey = new byte[48];
			Array.Copy(hash, m_OwnerKey, hash.Length);
			Array.Copy(ownerValidationSalt, 0, m_OwnerKey, hash.Length, ownerValidationSalt.Length);
			Array.Copy(ownerKeySalt, 0, m_OwnerKey, hash.Length + ownerValidationSalt.Length, ownerKeySalt.Length);
			Array.Copy(ownerPassword, 0, m_Buf, 0, ownerPassword.Length);
			Array.Copy(ownerKeySalt, 0, m_Buf, ownerPassword.Length, ownerKeySalt.Length);
			Array.Copy(m_UserKey, 0, m_Buf, ownerPassword.Length + ownerKeySalt.Length, m_UserKey.Length);
			hash = GetHash(m_Buf, 0, ownerPassword.Length + ownerKeySalt.Length + m_UserKey.Length, ownerPassword, m_UserKey);
			using (var aes = Aes.Create())
			{
				aes.Mode = System.Security.Cryptography.CipherMode.CBC;
				aes.Padding = System.Security.Cryptography.PaddingMode.None;
				aes.Key = hash;
				aes.IV = new byte[(aes.BlockSize / 8)];
				using (ICryptoTransform encrypt = aes.CreateEncryptor())
				{
					_oe = encrypt.TransformFinalBlock(fileEncryptionKey, 0, fileEncryptionKey.Length);
				}
			}

			// Perms plaintext starts with the 32-bit permissions widened to 64 bits with the upper
			// half all ones, written little-endian into bytes 0..7. For example, 0xFFFFF0C4 gives
			// C4 F0 FF FF FF FF FF FF.
			ulong permissions = (uint)m_Permissons;
			permissions = (permissions | 0xFFFFFFFF00000000u);
			for (int i = 0; i < 8; i++)
			{
				m_Buf[i] = (byte)(permissions & 0xff);
				permissions >>= 8;
			}
			// Byte 8 is 'T' or 'F' depending on m_EncryptMetadata. Bytes 9..11 are the marker that
			// InitializeDecrypt checks, and bytes 12..15 come from GetBytes.
			m_Buf[8] = m_EncryptMetadata ? (byte)0x54 : (byte)0x46;
			m_Buf[9] = (byte)0x61;
			m_Buf[10] = (byte)0x64;
			m_Buf[11] = (byte)0x62;
			byte[] permsRandomBytes = GetBytes(_permsBytes, 4);
			m_Buf[12] = permsRandomBytes[0];
			m_Buf[13] = permsRandomBytes[1];
			m_Buf[14] = permsRandomBytes[2];
			m_Buf[15] = permsRandomBytes[3];

			// The single 16-byte block is encrypted with AES-256-ECB under the file key itself;
			// ECB does not use the IV.
			using (var aes = Aes.Create())
			{
				aes.Key = fileEncryptionKey;
				aes.Mode = System.Security.Cryptography.CipherMode.ECB;
				aes.Padding = System.Security.Cryptography.PaddingMode.None;
				aes.IV = new byte[(aes.BlockSize / 8)];
				using (ICryptoTransform encrypt = aes.CreateEncryptor())
				{
					_perms = encrypt.TransformFinalBlock(m_Buf, 0, 16);
				}
			}

			m_AesKey = fileEncryptionKey;
		}

		internal override void InitializeDecrypt(GcPdfDocument doc, PdfPassword password)
		{
			// A null password is treated as empty. Bytes take priority over the string, which is
			// otherwise UTF-8 encoded.
			byte[] key;
			if (password == null)
			{
				key = new byte[0];
			}
			else
			{
				if (password.BytesValue != null)
				{
					key = password.BytesValue;
				}
				else
				{
					key = Encoding.UTF8.GetBytes(password.StringValue);
				}
			}
			// Only the first 127 bytes of the password take part in the hashing.
			if (key.Length > 127)
			{
				Array.Resize(ref key, 127);
			}

			// Owner test: hash(password || O validation salt at 32..39 || the first 48 bytes of U)
			// must match the first 32 bytes of O.
			Array.Copy(key, 0, m_Buf, 0, key.Length);
			Array.Copy(m_OwnerKey, 32, m_Buf, key.Length, 8);
			byte[] ukey = Take(m_UserKey, 0, 48);
			Array.Copy(ukey, 0, m_Buf, key.Length + 8, ukey.Length);
			if (GrapeCity.Documents.Common.Util.AreBytesEqual(GetHash(m_Buf, 0, key.Length + 8 + ukey.Length, key, ukey), 0, m_OwnerKey, 0, 32))
			{
				m_AccessType = Security.AccessType.Owner;
				// The owner key salt at O bytes 40..47 gives the key that unwraps OE into the file
				// key.
				Array.Copy(key, 0, m_Buf, 0, key.Length);
				Array.Copy(m_OwnerKey, 40, m_Buf, key.Length, 8);
				Array.Copy(ukey, 0, m_Buf, key.Length + 8, ukey.Length);
				byte[] hashKey = GetHash(m_Buf, 0, key.Length + 8 + ukey.Length, key, ukey);
				using (var aes = Aes.Create())
				{
					aes.Mode = System.Security.Cryptography.CipherMode.CBC;
					aes.Padding = System.Security.Cryptography.PaddingMode.None;
					aes.Key = hashKey;
					aes.IV = new byte[(aes.BlockSize / 8)];
					using (ICryptoTransform decrypt = aes.CreateDecryptor())
					{
						key = decrypt.TransformFinalBlock(_oe, 0, _oe.Length);
					}
				}
			}
			else
			{
				// The password is tried as the user password only when the owner test fails. This
				// hash takes U's validation salt and leaves U itself out.
				Array.Copy(key, 0, m_Buf, 0, key.Length);
				Array.Copy(m_UserKey, 32, m_Buf, key.Length, 8);
				if (GrapeCity.Documents.Common.Util.AreBytesEqual(GetHash(m_Buf, 0, key.Length + 8, key, null), 0, m_UserKey, 0, 32))
				{
					m_AccessType = Security.AccessType.User;

					Array.Copy(key, 0, m_Buf, 0, key.Length);
					Array.Copy(m_UserKey, 40, m_Buf, key.Length, 8);
					byte[] hashKey = GetHash(m_Buf, 0, key.Length + 8, key, null);
					using (var aes = Aes.Create())
					{
						aes.Mode = System.Security.Cryptography.CipherMode.CBC;
						aes.Padding = System.Security.Cryptography.PaddingMode.None;
						aes.Key = hashKey;
						aes.IV = new byte[(aes.BlockSize / 8)];
						using (ICryptoTransform decrypt = aes.CreateDecryptor())
						{
							key = decrypt.TransformFinalBlock(_ue, 0, _ue.Length);
						}
					}
				}
				else
				{
					// When neither test matches, the access type is recorded before the exception,
					// and m_AesKey is left as it was.
					m_AccessType = Security.AccessType.InvalidPassword;
					throw new PdfPasswordException();
				}
			}

			// The recovered file key decrypts Perms as a check. Bytes 9..11 must read "adb", and
			// bytes 0..3 read little-endian must equal the low 32 bits of m_Permissons; otherwise
			// a PdfException is thrown.
			using (var aes = Aes.Create())
			{
				aes.Mode = System.Security.Cryptography.CipherMode.ECB;
				aes.Padding = System.Security.Cryptography.PaddingMode.None;
				aes.Key = key;
				aes.IV = new byte[(aes.BlockSize / 8)];
				using (ICryptoTransform decrypt = aes.CreateDecryptor())
				{
					var permsBytes = decrypt.TransformFinalBlock(_perms, 0, _perms.Length);

					// check
					if (permsBytes[9] != (byte)'a' || permsBytes[10] != (byte)'d' || permsBytes[11] != (byte)'b')
					{
						throw new PdfException(Strings.Security_InvalidStandardSecurityHandler5);
					}
					if ((permsBytes[0] | (permsBytes[1] << 8) | (permsBytes[2] << 16) | (permsBytes[3] << 24)) != (int)(uint)(m_Permissons))
					{
						throw new PdfException(Strings.Security_InvalidStandardSecurityHandler5);
					}
				}
			}

			m_AesKey = key;
		}
	}
}
