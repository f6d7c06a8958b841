// Written for this build from its callers: 109's PdfFilter (the report's PDF export) sets the document information,
// the open password and permissions, and the font embedding of the written TorveRexDocument (TorveRexDocumentBase.cs);
// the writer classes read the security as doc.Security (GetStreamLength). No part holds these types.
// SecurityProfile is the PDF standard security handler, revision 3 (RC4 with a 128-bit key; PDF 1.4, algorithms 3.1,
// 3.2, 3.3 and 3.5): once an open password is set, the strings and streams of the saved file are encrypted.
using System;
using System.Security.Cryptography;
using System.Text;

namespace C1.TorveRex
{
	/// <summary>
	/// How the document's TrueType fonts are embedded.
	/// </summary>
	internal enum FontEmbedding
	{
		/// <summary>Not embedded: a reader substitutes them.</summary>
		None,
		/// <summary>The glyphs the document uses are embedded (a subset of each font).</summary>
		KeepSubset,
	}

	/// <summary>
	/// The document information dictionary (/Info) of the saved file.
	/// </summary>
	internal class DocumentInfo
	{
		internal string Title;
		internal string Author;
		internal string Subject;
		internal string Keywords;
		internal string Creator;
		internal string Producer;

		// writes the dictionary (entries with no value are left out) and gives its object, or 0 when all are empty
		internal int Write(TorveRexDocumentBase doc)
		{
			string[] values = { Title, Author, Subject, Keywords, Creator, Producer };
			if (Array.TrueForAll(values, string.IsNullOrEmpty))
				return 0;
			int id = doc.BeginObj("Info");
			doc.BeginDict();
			doc.AddDictEntry("Title", Title, true);
			doc.AddDictEntry("Author", Author, true);
			doc.AddDictEntry("Subject", Subject, true);
			doc.AddDictEntry("Keywords", Keywords, true);
			doc.AddDictEntry("Creator", Creator, true);
			doc.AddDictEntry("Producer", Producer, true);
			doc.EndDict();
			doc.EndObj();
			return id;
		}
	}

	/// <summary>
	/// The document's security: the password that opens it and what a reader may do with it (the standard security
	/// handler). With no password the file is not encrypted and the permissions are not written.
	/// </summary>
	internal class SecurityProfile
	{
		// the padding string of the standard security handler
		static readonly byte[] _pad = {
			0x28, 0xBF, 0x4E, 0x5E, 0x4E, 0x75, 0x8A, 0x41, 0x64, 0x00, 0x4E, 0x56, 0xFF, 0xFA, 0x01, 0x08,
			0x2E, 0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80, 0x2F, 0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A };
		const int KeyLength = 16;

		string _password;
		bool _allowEdit = true;
		bool _allowPrint = true;
		// written from 443's PdfFilter (the document library's PDF export): the owner password, the copy and note
		// permissions, the encryption kind
		string _ownerPassword;
		bool _allowCopy = true;
		bool _allowAnnots = true;
		PdfEncryptionType _encryption = PdfEncryptionType.Standard128;
		// the owner and user entries and the file key of the document being saved
		byte[] _o, _u, _key;

		/// <summary>Sets the password the document opens with; an empty one removes it.</summary>
		internal void Open(string password)
		{
			_password = password;
		}

		/// <summary>Whether a reader may change the document (its content, notes, form fields, pages).</summary>
		internal bool AllowEdit
		{
			get { return _allowEdit && _allowAnnots; }
			set { _allowEdit = _allowAnnots = value; }
		}

		/// <summary>The password the document opens with (as <see cref="Open"/>).</summary>
		internal string UserPassword
		{
			get { return _password; }
			set { _password = value; }
		}

		/// <summary>The password that lifts the permissions; with none, the open password stands for it.</summary>
		internal string OwnerPassword
		{
			get { return _ownerPassword; }
			set { _ownerPassword = value; }
		}

		/// <summary>Whether a reader may copy the text and images.</summary>
		internal bool AllowCopyContent
		{
			get { return _allowCopy; }
			set { _allowCopy = value; }
		}

		/// <summary>Whether a reader may add and change notes and fill in form fields.</summary>
		internal bool AllowEditAnnotations
		{
			get { return _allowAnnots; }
			set { _allowAnnots = value; }
		}

		/// <summary>
		/// The encryption: Standard128 (RC4, 128-bit key, revision 3) when a password is set; NotPermit writes the file
		/// unencrypted whatever the passwords. The 40-bit and AES handlers are not written.
		/// </summary>
		internal PdfEncryptionType Encryption
		{
			get { return _encryption; }
			set
			{
				if (value != PdfEncryptionType.Standard128 && value != PdfEncryptionType.NotPermit)
					throw new NotSupportedException("Only the 128-bit RC4 standard security handler is written (" + value + ").");
				_encryption = value;
			}
		}

		/// <summary>Whether a reader may print the document.</summary>
		internal bool AllowPrint
		{
			get { return _allowPrint; }
			set { _allowPrint = value; }
		}

		// form fields may be edited unless the permissions forbid it
		internal bool AllowEditContent
		{
			get { return _allowEdit; }
			set { _allowEdit = value; }
		}

		internal bool IsEncrypted
		{
			get { return _encryption != PdfEncryptionType.NotPermit && !(string.IsNullOrEmpty(_password) && string.IsNullOrEmpty(_ownerPassword)); }
		}

		// the permission flags (P): bits 7, 8 and 13-32 set; text extraction for accessibility always allowed
		internal int Permissions
		{
			get
			{
				int p = unchecked((int)0xFFFFF0C0) | 512;
				if (_allowCopy)
					p |= 16;
				if (_allowPrint)
					p |= 4 | 2048;
				if (_allowEdit)
					p |= 8 | 1024;
				if (_allowAnnots)
					p |= 32 | 256;
				return p;
			}
		}

		// RC4 keeps the length of what it encrypts
		internal int GetStreamLength(byte[] data)
		{
			return data.Length;
		}

		// makes the owner and user entries and the file key for the file identifier (before the objects are written)
		internal void Prepare(byte[] fileID)
		{
			_o = _u = _key = null;
			if (!IsEncrypted)
				return;
			byte[] pw = Pad(_password);
			using (MD5 md5 = MD5.Create())
			{
				// algorithm 3.3: the owner entry; with no owner password the open password stands for it
				byte[] hash = md5.ComputeHash(string.IsNullOrEmpty(_ownerPassword) ? pw : Pad(_ownerPassword));
				for (int i = 0; i < 50; i++)
					hash = md5.ComputeHash(hash, 0, KeyLength);
				byte[] ownerKey = Sub(hash, KeyLength);
				_o = Rc4Rounds(ownerKey, pw);

				// algorithm 3.2: the file key from the padded password, O, P and the first file identifier
				byte[] p = BitConverter.GetBytes(Permissions);
				if (!BitConverter.IsLittleEndian)
					Array.Reverse(p);
				hash = md5.ComputeHash(Concat(pw, _o, p, fileID));
				for (int i = 0; i < 50; i++)
					hash = md5.ComputeHash(hash, 0, KeyLength);
				_key = Sub(hash, KeyLength);

				// algorithm 3.5: the user entry
				byte[] u = Rc4Rounds(_key, md5.ComputeHash(Concat(_pad, fileID)));
				_u = Concat(u, Sub(_pad, 16));
			}
		}

		// algorithm 3.1: the data encrypted with the key of its object (generation 0)
		internal byte[] Encrypt(int objID, byte[] data)
		{
			return Crypt(_key, objID, 0, data);
		}

		// algorithm 3.1 with a file key of any length and a generation: RC4 under the object's key, which both
		// encrypts and decrypts (014's reader, PdfDocument, decrypts a saved file's strings and streams with it)
		internal static byte[] Crypt(byte[] fileKey, int objID, int generation, byte[] data)
		{
			int n = fileKey.Length;
			byte[] key = new byte[n + 5];
			Buffer.BlockCopy(fileKey, 0, key, 0, n);
			key[n] = (byte)objID;
			key[n + 1] = (byte)(objID >> 8);
			key[n + 2] = (byte)(objID >> 16);
			key[n + 3] = (byte)generation;
			key[n + 4] = (byte)(generation >> 8);
			using (MD5 md5 = MD5.Create())
				return Rc4(Sub(md5.ComputeHash(key), Math.Min(n + 5, 16)), data);
		}

		// the reader's side of algorithms 3.2 and 3.5 (revisions 2 and 3): the file key that a password gives for a
		// saved file's /O, /U, /P and first file identifier, or null when the password does not open it (its /U differs)
		internal static byte[] OpenKey(string password, byte[] o, byte[] u, int permissions, byte[] fileID, int revision, int keyLength)
		{
			byte[] p = BitConverter.GetBytes(permissions);
			if (!BitConverter.IsLittleEndian)
				Array.Reverse(p);
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Concat(Pad(password), o, p, fileID));
				if (revision >= 3)
				{
					for (int i = 0; i < 50; i++)
						hash = md5.ComputeHash(hash, 0, keyLength);
				}
				byte[] key = Sub(hash, keyLength);
				byte[] check = revision >= 3 ? Rc4Rounds(key, md5.ComputeHash(Concat(_pad, fileID))) : Rc4(key, _pad);
				for (int i = 0; i < check.Length; i++)
				{
					if (u == null || i >= u.Length || u[i] != check[i])
						return null;
				}
				return key;
			}
		}

		// writes the encryption dictionary and gives its object, or 0 when the document is not encrypted
		internal int Write(TorveRexDocumentBase doc)
		{
			if (!IsEncrypted)
				return 0;
			int id = doc.BeginObj("Encrypt");
			doc.BeginDict();
			doc.AddDictEntry("Filter", "/Standard");
			doc.AddDictEntry("V", 2);
			doc.AddDictEntry("R", 3);
			doc.AddDictEntry("Length", 8 * KeyLength);
			doc.AddDictEntry("O", TorveRexDocumentBase.FmtHex(_o));
			doc.AddDictEntry("U", TorveRexDocumentBase.FmtHex(_u));
			doc.AddDictEntry("P", Permissions);
			doc.EndDict();
			doc.EndObj();
			return id;
		}

		// the password's bytes padded (or cut) to 32 with the padding string
		static byte[] Pad(string password)
		{
			byte[] pw = Encoding.GetEncoding(28591).GetBytes(password ?? string.Empty);
			byte[] padded = new byte[32];
			int n = Math.Min(32, pw.Length);
			Buffer.BlockCopy(pw, 0, padded, 0, n);
			Buffer.BlockCopy(_pad, 0, padded, n, 32 - n);
			return padded;
		}

		// revision 3: RC4 with the key, then 19 more times with the key's bytes XORed with the round number
		static byte[] Rc4Rounds(byte[] key, byte[] data)
		{
			data = Rc4(key, data);
			byte[] k = new byte[key.Length];
			for (int i = 1; i <= 19; i++)
			{
				for (int j = 0; j < key.Length; j++)
					k[j] = (byte)(key[j] ^ i);
				data = Rc4(k, data);
			}
			return data;
		}

		static byte[] Rc4(byte[] key, byte[] data)
		{
			byte[] s = new byte[256];
			for (int i = 0; i < 256; i++)
				s[i] = (byte)i;
			for (int i = 0, j = 0; i < 256; i++)
			{
				j = (j + s[i] + key[i % key.Length]) & 255;
				byte t = s[i]; s[i] = s[j]; s[j] = t;
			}
			byte[] result = new byte[data.Length];
			for (int n = 0, i = 0, j = 0; n < data.Length; n++)
			{
				i = (i + 1) & 255;
				j = (j + s[i]) & 255;
				byte t = s[i]; s[i] = s[j]; s[j] = t;
				result[n] = (byte)(data[n] ^ s[(s[i] + s[j]) & 255]);
			}
			return result;
		}

		static byte[] Sub(byte[] bytes, int count)
		{
			byte[] sub = new byte[count];
			Buffer.BlockCopy(bytes, 0, sub, 0, count);
			return sub;
		}

		static byte[] Concat(params byte[][] parts)
		{
			int length = 0;
			foreach (byte[] part in parts)
				length += part.Length;
			byte[] all = new byte[length];
			int at = 0;
			foreach (byte[] part in parts)
			{
				Buffer.BlockCopy(part, 0, all, at, part.Length);
				at += part.Length;
			}
			return all;
		}
	}
}
