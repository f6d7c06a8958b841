/*
 * Models a revision-4 standard PDF security handler that chooses an encryption algorithm
 * separately for strings, streams and embedded files. Build reads the encryption dictionary: the
 * CFM name of the single StdCF crypt filter selects RC4 or AES, and StrF, StmF and EFF set the
 * flags that say which kinds of data use it. GetStringAlgorithm and GetStreamAlgorithm turn those
 * flags into an algorithm, or null for no encryption. The algorithm and key-length setters keep
 * AES tied to a 128-bit key.
 */
using System;
using GrapeCity.Documents.Pdf;
using System.Security.Cryptography;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Localization;
using System.ComponentModel;

namespace GrapeCity.Documents.Pdf.Security
{
	internal class StandardSecurityHandlerRev4 : StandardSecurityHandlerRev3
	{
		private protected EncryptionAlgorithm m_EncryptionAlgorithm;

		bool _encryptStrings;
		bool _encryptStreams;
		/// <summary>
		/// Null means embedded files follow the stream setting; Build sets a value only when the
		/// dictionary has an EFF entry.
		/// </summary>
		bool? _encryptEmbeddedFiles;

		public StandardSecurityHandlerRev4()
		{
			m_Revision = 4;
			m_Version = 4;
			m_EncryptionKeyLength = 128;
			m_EncryptionAlgorithm = EncryptionAlgorithm.AES;

			_encryptStrings = true;
			_encryptStreams = true;
			_encryptEmbeddedFiles = null;
		}

		bool? GetEncryptValue(IPdfDictHolder pdh, string key, bool? defValue)
		{
			string value;
			if (pdh.TryGetName(key, out value, true)
				&& value == "StdCF")
				return true;
			return defValue;
		}

		private protected virtual void CheckCFMEntry(string value)
		{
			// Build calls this for any CFM value other than V2 or AESV2, so at this level every
			// other value throws.
			throw new PdfException(string.Format(Strings.Parser_UnknownEncryptionAlgorithm, value));
		}

		protected override void SetEncryptionKeyLength(int value)
		{
			// With AES only 128 is accepted, so setting 40 throws; with RC4 the value goes on to
			// the base check.
			if (m_EncryptionAlgorithm == EncryptionAlgorithm.AES &&
				value != 128)
				throw  new ArgumentException(Strings.Security_InvalidEncriptionKeyLength2);
			base.SetEncryptionKeyLength(value);
		}

		protected virtual void SetEncryptionAlgorithm(EncryptionAlgorithm value)
		{
			m_EncryptionAlgorithm = value;
			// Choosing AES writes 128 straight into the field, without the length check; choosing
			// RC4 keeps the current length.
			if (m_EncryptionAlgorithm == EncryptionAlgorithm.AES)
				m_EncryptionKeyLength = 128;
		}

		internal override EncryptionAlgorithm? GetStringAlgorithm()
		{
			if (!_encryptStrings)
				return null;
			return m_EncryptionAlgorithm;
		}

		internal override EncryptionAlgorithm? GetStreamAlgorithm(EncryptionStreamType est)
		{
			switch (est)
			{
				case EncryptionStreamType.EmbeddedFile:
					// An explicit EFF entry wins over StmF: StmF=StdCF with EFF=Identity yields
					// null for embedded files.
					if (_encryptEmbeddedFiles != null)
					{
						if ((bool)_encryptEmbeddedFiles)
							return m_EncryptionAlgorithm;
						return null;
					}
					else
					{
						if (!_encryptStreams)
							return null;
						return m_EncryptionAlgorithm;
					}
				case EncryptionStreamType.Metadata:
					if (!m_EncryptMetadata)
						return null;
					return m_EncryptionAlgorithm;
				// Cross-reference streams are never encrypted, whatever the flags say.
				case EncryptionStreamType.CrossReferenceStream:
					return null;
				default:
					if (!_encryptStreams)
						return null;
					return m_EncryptionAlgorithm;
			}
		}

		internal override void Build(GcPdfDocument doc, IPdfDictHolder pdh)
		{
			base.Build(doc, pdh);
			if (!pdh.TryGetBool("EncryptMetadata", out m_EncryptMetadata))
				m_EncryptMetadata = true;
			IPdfDictHolder dict;
			if (pdh.TryGetDict("CF", out dict))
			{
				// Exactly one crypt filter is allowed; if it is not named StdCF, the algorithm
				// keeps its earlier value.
				if (dict.Value.Count != 1)
					throw new PdfException(Strings.Parser_InvalidStandardSecurityHandler);
				if (dict.TryGetDict("StdCF", out var stdCF))
				{
					string cfm;
					if (!stdCF.TryGetName("CFM", out cfm, true))
						throw new PdfException(Strings.Parser_InvalidStandardSecurityHandler);
					switch (cfm)
					{
						case "V2":
							m_EncryptionAlgorithm = EncryptionAlgorithm.RC4;
							break;
						case "AESV2":
							m_EncryptionAlgorithm = EncryptionAlgorithm.AES;
							break;
						default:
							CheckCFMEntry(cfm);
							break;
					}
				}
			}
			string s;
			// A missing StrF or StmF gives false, unlike the constructor default of true, so
			// parsed files without these entries leave strings or streams unencrypted.
			_encryptStrings = pdh.TryGetName("StrF", out s, true)
				&& s == "StdCF";
			_encryptStreams = pdh.TryGetName("StmF", out s, true)
				&& s == "StdCF";
			if (pdh.TryGetName("EFF", out s, true))
				_encryptEmbeddedFiles = s == "StdCF";
			else
				_encryptEmbeddedFiles = null;
		}

		public override void AssignFrom(SecurityHandlerBase source) 
		{
			base.AssignFrom(source);
			// A source that is not a Rev4 handler leaves the settings at this level unchanged.
			if (!(source is StandardSecurityHandlerRev4 std))
				return;
			m_EncryptionAlgorithm = std.m_EncryptionAlgorithm;
			_encryptStrings = std._encryptStrings;
			_encryptStreams = std._encryptStreams;
			_encryptEmbeddedFiles = std._encryptEmbeddedFiles;
		}

		public bool EncryptMetadata
		{
			get{ return m_EncryptMetadata; }
			set{ m_EncryptMetadata = value; }
		}

		public EncryptionAlgorithm EncryptionAlgorithm
		{
			get { return m_EncryptionAlgorithm; }
			set
			{
				// Routed through the virtual setter so that choosing AES also resets the key
				// length to 128.
				SetEncryptionAlgorithm(value);
			}
		}

		public bool EncryptStrings
		{
			get { return _encryptStrings; }
			set { _encryptStrings = value; }
		}

		public bool EncryptStreams
		{
			get { return _encryptStreams; }
			set { _encryptStreams = value; }
		}

		internal bool? EncryptEmbeddedFiles
		{
			get { return _encryptEmbeddedFiles; }
			set { _encryptEmbeddedFiles = value; }
		}

		/// <summary>
		/// Gets or sets a 16-byte initialization vector (IV) for the cypher-block chaining (CBC) encryption mode.
		/// Used for testing and debugging.
		/// </summary>
		/// <value>A 16-byte IV.</value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] AesIV
		{
			get { return m_AesIV; }
			set { m_AesIV = value; }
		}
	}
}
