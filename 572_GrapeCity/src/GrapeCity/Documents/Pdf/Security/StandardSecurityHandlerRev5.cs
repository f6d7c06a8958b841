using System;
using System.Linq;
using System.Text;
using GrapeCity.Documents.Pdf;
using System.Security.Cryptography;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Localization;
using System.ComponentModel;

namespace GrapeCity.Documents.Pdf.Security
{
	/// <summary>
	/// Revision 5 handler using AES-256 (CFM AESV3): the 32-byte file key is stored wrapped in OE
	/// and UE, each derived from a password with a single SHA-256 pass, and Perms is an encrypted
	/// copy of the permission flags used to check that key.
	/// </summary>
	internal class StandardSecurityHandlerRev5: StandardSecurityHandlerRev4
	{
		private protected byte[] _fileEncryptionKey;
		private protected byte[] _userValidationSalt;
		private protected byte[] _userKeySalt;
		private protected byte[] _ownerValidationSalt;
		private protected byte[] _ownerKeySalt;
		private protected byte[] _permsBytes;
		private protected byte[] _oe;
		private protected byte[] _ue;
		private protected byte[] _perms;

		public StandardSecurityHandlerRev5()
		{
			m_Revision = 5;
			m_Version = 5;
			m_EncryptionKeyLength = 256;
			m_EncryptionAlgorithm = EncryptionAlgorithm.AES;
		}

		bool GetEncryptValue(IPdfDictHolder pdh, string key)
		{
			string value;
			if (pdh.TryGetName(key, out value, true)
				&& value == "StdCF")
				return true;
			return false;
		}

		void CheckPassword(PdfPassword value)
		{
			if (value == null)
				return;
			if (value.BytesValue != null)
			{
				// Passwords are limited to 127 bytes of UTF-8; on decrypt, longer input is cut to
				// 127 instead of being rejected.
				if (value.BytesValue.Length > 127)
					throw new ArgumentException(Strings.Security_SSH5PasswordTooLong);
				return;
			}
			int len = Encoding.UTF8.GetByteCount(value.StringValue);
			if (len > 127)
				throw new ArgumentException(Strings.Security_SSH5PasswordTooLong);
		}

		private protected override void SetUserPassword(PdfPassword value)
		{
			CheckPassword(value);
			base.SetUserPassword(value);
		}

		private protected override void SetOwnerPassword(PdfPassword value)
		{
			CheckPassword(value);
			base.SetOwnerPassword(value);
		}

		private protected override void CheckCFMEntry(string value)
		{
			// AESV3 is valid only from revision 5 onward; Build has already left the algorithm as
			// AES, which the constructor set.
			if (value == "AESV3")
				return; 
			base.CheckCFMEntry(value);
		}

		protected override void SetEncryptionKeyLength(int value)
		{
			// The length is fixed at 256, so a valid value is accepted and simply not stored.
			if (value != 256)
				throw new ArgumentException(Strings.Security_SSH5InvalidKeyLength);
		}

		protected override void SetEncryptionAlgorithm(EncryptionAlgorithm value)
		{
			// Only AES is allowed; setting AES changes nothing because it is already the
			// algorithm.
			if (value != EncryptionAlgorithm.AES)
				throw new ArgumentException(Strings.Security_SSH5EncryptionAlgorithm);
		}

		private protected void PreparePasswords(out byte[] userPassword, out byte[] ownerPassword)
		{
			byte[] PreparePassword(byte[] bytes, string str)
			{
				// Byte passwords take precedence over string passwords; a missing password becomes
				// an empty array, so hashing still works with zero-length input.
				if (bytes != null && bytes.Length > 0)
					return bytes;
				if (!string.IsNullOrEmpty(str))
					return Encoding.UTF8.GetBytes(str);
				return new byte[] { };
			}

			userPassword = PreparePassword(UserPasswordBytes, UserPassword);
			ownerPassword = PreparePassword(OwnerPasswordBytes, OwnerPassword);
		}

		private protected byte[] GetBytes(byte[] bytes, int length)
		{
			// A preset value such as a test salt is used as given; otherwise fresh random bytes
			// are generated for each call.
			if (bytes != null)
				return bytes;
			var ret=new byte[length];
			using (var rng = RandomNumberGenerator.Create())
				rng.GetBytes(ret);
			return ret;
		}

		const int c_IVLength = 16;

		private protected override byte[] DecryptData(byte[] data, int length, EncryptionAlgorithm ea, int objID, int gen)
		{
			m_Aes.Key = m_AesKey;
			var iv = new byte[c_IVLength];
			// Each encrypted string or stream starts with its 16-byte IV, so the ciphertext begins
			// at offset 16 and is length - 16 bytes long.
			Array.Copy(data, iv, iv.Length);
			m_Aes.IV = iv;
			using var trans = m_Aes.CreateDecryptor();
			return trans.TransformFinalBlock(data, c_IVLength, length - c_IVLength);
		}

		private protected override byte[] EncryptData(byte[] data, int length, EncryptionAlgorithm ea, int objID, int gen)
		{
			m_Aes.Key = m_AesKey;
			// Without a preset IV the Aes instance's current IV is used, and that IV is written in
			// front of the output so DecryptData can read it back.
			if (m_AesIV != null)
				m_Aes.IV = m_AesIV;
			using var trans = m_Aes.CreateEncryptor();
			var encrypted = trans.TransformFinalBlock(data, 0, length);
			var ret = new byte[m_Aes.IV.Length + encrypted.Length];
			Array.Copy(m_Aes.IV, ret, m_Aes.IV.Length);
			Array.Copy(encrypted, 0, ret, m_Aes.IV.Length, encrypted.Length);
			return ret;
		}

		internal new EncryptionAlgorithm EncryptionAlgorithm
		{
			get { return EncryptionAlgorithm.AES; }
			set { }
		}

		internal new int EncryptionKeyLength
		{
			get { return 256; }
			set { }
		}

		internal override void Build(GcPdfDocument doc, IPdfDictHolder pdh)
		{
			base.Build(doc, pdh);
			// OE, UE and Perms are read without a null check, so a revision 5 dictionary lacking
			// any of them fails here.
			_oe = pdh.GetString("OE").ToArray();
			_ue = pdh.GetString("UE").ToArray();
			_perms = pdh.GetString("Perms").ToArray();
		}

		internal override void InitializeDecrypt(GcPdfDocument doc, PdfPassword password)
		{
			// r=5 (Acrobat 9)
			// ->extension level 3 of ISO 32000 specification

			byte[] GetPasswordBytes(PdfPassword pwd)
			{
				if (pwd == null)
					return new byte[] { };
				if (pwd.BytesValue != null)
					return pwd.BytesValue;
				return Encoding.UTF8.GetBytes(pwd.StringValue);
			}

			byte[] pwdBytes = GetPasswordBytes(password);
			if (pwdBytes.Length > 127)
				Array.Resize(ref pwdBytes, 127);
			byte[] tempKey;
			using (SHA256 sha = System.Security.Cryptography.SHA256.Create())
			{
				Array.Copy(pwdBytes, 0, m_Buf, 0, pwdBytes.Length);
				Array.Copy(m_OwnerKey, 32, m_Buf, pwdBytes.Length, 8); // Owner Validation Salt
				Array.Copy(m_UserKey, 0, m_Buf, pwdBytes.Length + 8, m_UserKey.Length);
				tempKey = sha.ComputeHash(m_Buf, 0, pwdBytes.Length + 8 + m_UserKey.Length);
			}
			// The owner password is tried first, so a password that matches both grants owner
			// access.
			if (GrapeCity.Documents.Common.Util.AreBytesEqual(tempKey, 0, m_OwnerKey, 0, 32))
			{
				m_AccessType = Security.AccessType.Owner;
				byte[] key;
				using (SHA256 sha = System.Security.Cryptography.SHA256.Create())
				{
					Array.Copy(pwdBytes, 0, m_Buf, 0, pwdBytes.Length);
					Array.Copy(m_OwnerKey, 40, m_Buf, pwdBytes.Length, 8); // Owner Key Salt
					Array.Copy(m_UserKey, 0, m_Buf, pwdBytes.Length + 8, m_UserKey.Length);
					key = sha.ComputeHash(m_Buf, 0, pwdBytes.Length + 8 + m_UserKey.Length);
				}
				using (Aes aes = System.Security.Cryptography.Aes.Create())
				{
					aes.Key = key;
					// OE and UE are each 32 bytes, exactly two AES blocks; they are decrypted with
					// a zero IV and no padding.
					aes.Padding = PaddingMode.None;
					aes.IV = new byte[aes.BlockSize / 8];
					using (var decryptor = aes.CreateDecryptor())
					{
						var fileEncryptionKey = decryptor.TransformFinalBlock(_oe, 0, _oe.Length);
						InitializeDecryptFinal(fileEncryptionKey);
						return;
					}
				}
			}

			using (SHA256 sha = System.Security.Cryptography.SHA256.Create())
			{
				Array.Copy(pwdBytes, 0, m_Buf, 0, pwdBytes.Length);
				Array.Copy(m_UserKey, 32, m_Buf, pwdBytes.Length, 8); // User Validation Salt
				// The user hash uses only the password and the salt, without U appended.
				tempKey = sha.ComputeHash(m_Buf, 0, pwdBytes.Length + 8);
			}
			if (GrapeCity.Documents.Common.Util.AreBytesEqual(tempKey, 0, m_UserKey, 0, 32))
			{
				m_AccessType = Security.AccessType.User;
				byte[] key;
				using (SHA256 sha = System.Security.Cryptography.SHA256.Create())
				{
					Array.Copy(pwdBytes, 0, m_Buf, 0, pwdBytes.Length);
					Array.Copy(m_UserKey, 40, m_Buf, pwdBytes.Length, 8); // User Key Salt
					key = sha.ComputeHash(m_Buf, 0, pwdBytes.Length + 8);
				}
				using (Aes aes = System.Security.Cryptography.Aes.Create())
				{
					aes.Key = key;
					aes.Padding = PaddingMode.None;
					aes.IV = new byte[aes.BlockSize / 8];
					using (var decryptor = aes.CreateDecryptor())
					{
						var fileEncryptionKey = decryptor.TransformFinalBlock(_ue, 0, _ue.Length);
						InitializeDecryptFinal(fileEncryptionKey);
						return;
					}
				}
			}
			// Neither hash matched, so the access type is marked invalid before throwing.
			m_AccessType = Security.AccessType.InvalidPassword;
			throw new PdfPasswordException();
		}

		void InitializeDecryptFinal(byte[] fileEncryptionKey)
		{
			using (Aes aes = System.Security.Cryptography.Aes.Create())
			{
				aes.Key = fileEncryptionKey;
				aes.Mode = CipherMode.ECB;
				aes.Padding = PaddingMode.None;
				aes.IV = new byte[aes.BlockSize / 8];
				using (var decryptor = aes.CreateDecryptor())
				{
					var buf = decryptor.TransformFinalBlock(_perms, 0, _perms.Length);
					// Bytes 9 to 11 of the decrypted Perms are the fixed marker written by
					// InitializeEncrypt; a mismatch means the recovered file key is wrong.
					if (buf[9] != 0x61 || buf[10] != 0x64 || buf[11] != 0x62)
						throw new PdfException(Strings.Security_InvalidStandardSecurityHandler5);
					// Bytes 0 to 3 hold P in little-endian order and must match the dictionary's
					// P, so permissions cannot be changed without the key. For example, P = -4
					// gives FC FF FF FF.
					if ((buf[0] | ((uint)(buf[1] << 8))
						| ((uint)(buf[2] << 16)) | ((uint)(buf[3] << 24)))
						!= (uint)m_Permissons)
						throw new PdfException(Strings.Security_InvalidStandardSecurityHandler5);
				}
			}

			var inst = this;
			inst.m_AesKey = fileEncryptionKey;
		}

		internal override void InitializeEncrypt(GcPdfDocument doc)
		{
			// r=5 (Acrobat 9)
			// ->extension level 3 of ISO 32000 specification

			PreparePasswords(out var userPassword, out var ownerPassword);
			// Salts and the file key are random unless preset. U must be built before O because
			// the owner hashes include all 48 bytes of U.
			var key = GetBytes(_fileEncryptionKey, 32);
			var userValidationSalt = GetBytes(_userValidationSalt, 8);
			var userKeySalt = GetBytes(_userKeySalt, 8);
			byte[] hash;
			using (SHA256 sha = System.Security.Cryptography.SHA256.Create())
			{
				Array.Copy(userPassword, 0, m_Buf, 0, userPassword.Length);
				Array.Copy(userValidationSalt, 0, m_Buf, userPassword.Length, userValidationSalt.Length);
				hash = sha.ComputeHash(m_Buf, 0, userPassword.Length + userValidationSalt.Length);
			};
			m_UserKey = new byte[48];
			Array.Copy(hash, m_UserKey, hash.Length);
			Array.Copy(userValidationSalt, 0, m_UserKey, hash.Length, userValidationSalt.Length);
			Array.Copy(userKeySalt, 0, m_UserKey, hash.Length + userValidationSalt.Length, userKeySalt.Length);

			using (SHA256 sha = System.Security.Cryptography.SHA256.Create())
			{
				Array.Copy(userPassword, 0, m_Buf, 0, userPassword.Length);
				Array.Copy(userKeySalt, 0, m_Buf, userPassword.Length, userKeySalt.Length);
				hash = sha.ComputeHash(m_Buf, 0, userPassword.Length + userKeySalt.Length);
			};
			using (Aes aes = System.Security.Cryptography.Aes.Create())
			{
				aes.Key = hash;
				aes.Padding = PaddingMode.None;
				aes.IV = new byte[aes.BlockSize / 8];
				using (var encryptor = aes.CreateEncryptor())
					_ue = encryptor.TransformFinalBlock(key, 0, key.Length);
			}

			var ownerValidationSalt = GetBytes(_ownerValidationSalt, 8);
			var ownerKeySalt = GetBytes(_ownerKeySalt, 8);

			using (SHA256 sha = System.Security.Cryptography.SHA256.Create())
			{
				Array.Copy(ownerPassword, 0, m_Buf, 0, ownerPassword.Length);
				Array.Copy(ownerValidationSalt, 0, m_Buf, ownerPassword.Length, ownerValidationSalt.Length);
				Array.Copy(m_UserKey, 0, m_Buf, ownerPassword.Length + ownerValidationSalt.Length, m_UserKey.Length);
				hash = sha.ComputeHash(m_Buf, 0, ownerPassword.Length + ownerValidationSalt.Length + m_UserKey.Length);
			};
			m_OwnerKey = new byte[48];
			Array.Copy(hash, m_OwnerKey, hash.Length);
			Array.Copy(ownerValidationSalt, 0, m_OwnerKey, hash.Length, ownerValidationSalt.Length);
			Array.Copy(ownerKeySalt, 0, m_OwnerKey, hash.Length + ownerValidationSalt.Length, ownerKeySalt.Length);

			using (SHA256 sha = System.Security.Cryptography.SHA256.Create())
			{
				Array.Copy(ownerPassword, 0, m_Buf, 0, ownerPassword.Length);
				Array.Copy(ownerKeySalt, 0, m_Buf, ownerPassword.Length, ownerKeySalt.Length);
				Array.Copy(m_UserKey, 0, m_Buf, ownerPassword.Length + ownerKeySalt.Length, m_UserKey.Length);
				hash = sha.ComputeHash(m_Buf, 0, ownerPassword.Length + ownerKeySalt.Length + m_UserKey.Length);
			};
			using (Aes aes = System.Security.Cryptography.Aes.Create())
			{
				aes.Key = hash;
				aes.Padding = PaddingMode.None;
				aes.IV = new byte[aes.BlockSize / 8];
				using (var encryptor = aes.CreateEncryptor())
					_oe = encryptor.TransformFinalBlock(key, 0, key.Length);
			}

			/*  If EncryptMetadata is false, the upper 32 bits of the permissions flags must be all ones.
				We extend P, the lowest 32 bits of the permissions flags, with ones.
				Perms has bit-depth 64  */
			ulong p = (uint)m_Permissons;
			// Sets bits 32 to 63 to ones, so bytes 4 to 7 of Perms are always 0xFF; byte 8 is 'T'
			// or 'F' for EncryptMetadata.
			p |= ~0xFFFFFFFFUL;
			for(int i=0; i<8; i++)
			{
				m_Buf[i] = (byte)(p & 0xFFUL);
				p >>= 8;
			}
			m_Buf[8] = m_EncryptMetadata ? (byte)0x54 : (byte)0x46;
			m_Buf[9] = 0x61;
			m_Buf[10] = 0x64;
			m_Buf[11] = 0x62;
			var rndByte = GetBytes(_permsBytes, 4);
			m_Buf[12] = rndByte[0];
			m_Buf[13] = rndByte[1];
			m_Buf[14] = rndByte[2];
			m_Buf[15] = rndByte[3];
			using (Aes aes = System.Security.Cryptography.Aes.Create())
			{
				aes.Key = key;
				aes.Mode = CipherMode.ECB;
				aes.Padding = PaddingMode.None;
				aes.IV = new byte[aes.BlockSize / 8];
				using (var encryptor = aes.CreateEncryptor())
					_perms = encryptor.TransformFinalBlock(m_Buf, 0, c_IVLength);
			}

			m_AesKey = key;
		}

		public override void AssignFrom(SecurityHandlerBase source)
		{
			base.AssignFrom(source);
			// The AES-256 invariant is restored after the base copy, since the source may be a
			// Rev4 handler with other settings.
			m_EncryptionKeyLength = 256;
			m_EncryptionAlgorithm = EncryptionAlgorithm.AES;
			if (!(source is StandardSecurityHandlerRev5 std))
				return;
			_fileEncryptionKey = std._fileEncryptionKey;
			_userValidationSalt = std._userValidationSalt;
			_userKeySalt = std._userKeySalt;
			_ownerValidationSalt = std._ownerValidationSalt;
			_ownerKeySalt = std._ownerKeySalt;
			_permsBytes = std._permsBytes;
		}

		/// <summary>
		/// Gets or sets 4 random bytes for generating the Perms entry.
		/// Used for testing and debugging.
		/// </summary>
		/// <value>An array of 4 random bytes used for generating the Perms entry.</value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] PermsBytes
		{
			get { return _permsBytes; }
			set
			{
				if (value != null && value.Length != 4)
					throw new ArgumentException();
				_permsBytes = value;
			}
		}

		/// <summary>
		/// Gets or sets a validation salt for the user password.
		/// The validation salt is a sequence of 8 bytes, hashed with the user password to form the user key,
		/// which is used to check the validity of the user password.
		/// The salt is generated randomly by default.
		/// Used for testing and debugging.
		/// </summary>
		/// <value>Validation salt  for the user password.</value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] UserValidationSalt
		{
			get { return _userValidationSalt; }
			set
			{
				if (value != null && value.Length != 8)
					throw new ArgumentException();
				_userValidationSalt = value;
			}
		}

		/// <summary>
		/// Gets or sets a key salt for the user password.
		/// The key salt is a sequence of 8 bytes, hashed with the user password to form an intermediate key,
		/// from which the encrypted file encryption key is recovered.
		/// The salt is generated randomly by default.
		/// Used for testing and debugging.
		/// </summary>
		/// <value>Key salt for the user password.</value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] UserKeySalt
		{
			get { return _userKeySalt; }
			set
			{
				if (value != null && value.Length != 8)
					throw new ArgumentException();
				_userKeySalt = value;
			}
		}

		/// <summary>
		/// Gets or sets a validation salt for the owner password.
		/// The validation salt is a sequence of 8 bytes, hashed with the owner password to form the owner key,
		/// which is used to check the validity of the owner password.
		/// The salt is generated randomly by default.
		/// Used for testing and debugging.
		/// </summary>
		/// <value>Validation salt for the owner password.</value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] OwnerValidationSalt
		{
			get { return _ownerValidationSalt; }
			set
			{
				if (value != null && value.Length != 8)
					throw new ArgumentException();
				_ownerValidationSalt = value;
			}
		}

		/// <summary>
		/// Gets or sets a key salt for the owner password.
		/// The key salt is a sequence of 8 bytes, hashed with the owner password, and along with the user key,
		/// to form an intermediate key, from which the encrypted file encryption key is recovered.
		/// The salt is generated randomly by default.
		/// Used for testing and debugging.
		/// </summary>
		/// <value>Key salt for the owner password.</value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] OwnerKeySalt
		{
			get { return _ownerKeySalt; }
			set
			{
				if (value != null && value.Length != 8)
					throw new ArgumentException();
				_ownerKeySalt = value;
			}
		}

		/// <summary>
		/// Gets or sets the file encryption key.
		/// The file encryption key is the master encryption key for the document,
		/// which is encrypted and stored along with other encryption data.
		/// This encrypted file encryption key is tHat is used by the security handler for encrypting and decrypting
		/// documents and their metadata.
		/// The file encryption key is generated randomly by default.
		/// Used for testing and debugging.
		/// </summary>
		/// <value>File encryption key.</value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] FileEncryptionKey
		{
			get { return _fileEncryptionKey; }
			set
			{
				if (value != null && value.Length != 32)
					throw new ArgumentException();
				_fileEncryptionKey = value;
			}
		}
	}
}
