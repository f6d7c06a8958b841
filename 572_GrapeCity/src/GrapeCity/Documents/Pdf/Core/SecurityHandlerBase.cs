// The document's security as the parser and the token writer use it (the handler that decrypts a loaded file, the
// one that encrypts on writing) and the base of the standard security handlers (Security/*.cs). Written from their
// callers: only the members they use.
using System;
using System.IO;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Security
{
    internal class SecurityParams
    {
        /// <summary>
        /// The handler built from a loaded file's encryption dictionary.
        /// </summary>
        public SecurityHandlerBase DecryptHandler { get; set; }

        /// <summary>
        /// The handler that strings and streams are encrypted with when they are written; null writes them plain.
        /// </summary>
        public SecurityHandlerBase EncryptHandler { get; set; }

        public void Reset()
        {
            DecryptHandler?.Dispose();
            DecryptHandler = null;
        }
    }

    internal abstract class SecurityHandlerBase : IDisposable
    {
        private protected string m_Filter;
        private protected int m_Version;
        private protected int m_EncryptionKeyLength;

        /// <summary>
        /// The handler named by the encryption dictionary's Filter (only Standard), for its revision R.
        /// </summary>
        internal static SecurityHandlerBase Create(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            string filter = pdh.GetName("Filter");
            if (filter != "Standard")
                throw new PdfException(string.Format("Unsupported security handler: {0}.", filter));
            SecurityHandlerBase handler;
            switch (pdh.GetInt("R"))
            {
                case 2:
                    handler = new StandardSecurityHandlerRev2();
                    break;
                case 3:
                    handler = new StandardSecurityHandlerRev3();
                    break;
                case 4:
                    handler = new StandardSecurityHandlerRev4();
                    break;
                case 5:
                    handler = new StandardSecurityHandlerRev5();
                    break;
                case 6:
                    handler = new StandardSecurityHandlerRev6();
                    break;
                default:
                    throw new PdfException(string.Format("Unsupported revision of the standard security handler: {0}.", pdh.GetInt("R")));
            }
            handler.Build(doc, pdh);
            return handler;
        }

        public string Filter => m_Filter;

        public int Version => m_Version;

        /// <summary>
        /// Reads the entries common to all handlers: V and Length.
        /// </summary>
        internal virtual void Build(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            m_Version = pdh.GetInt("V", 0);
        }

        internal abstract void InitializeEncrypt(GcPdfDocument doc);

        internal abstract void InitializeDecrypt(GcPdfDocument doc, PdfPassword password);

        internal abstract void DecryptString(PdfString ps, int objID, int gen);

        internal abstract void DecryptStream(Stream src, Stream dst, int length, EncryptionStreamType est, int objID, int gen);

        internal abstract byte[] EncryptString(byte[] data, int objID, int gen);

        internal abstract byte[] EncryptStream(byte[] data, int length, EncryptionStreamType est, int objID, int gen);

        internal abstract int GetEncryptedStreamLength(int length, EncryptionStreamType est);

        public virtual void AssignFrom(SecurityHandlerBase source)
        {
            m_Filter = source.m_Filter;
            m_Version = source.m_Version;
            m_EncryptionKeyLength = source.m_EncryptionKeyLength;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}

namespace GrapeCity.Documents.Pdf.Security
{
    /// <summary>
    /// The RC4 stream cipher of the standard security handler: keyed, then applied in place (encrypting and
    /// decrypting are the same).
    /// </summary>
    internal class RC4
    {
        private readonly byte[] _s = new byte[256];

        public void SetKey(byte[] key)
        {
            SetKey(key, key.Length);
        }

        public void SetKey(byte[] key, int length)
        {
            SetKey(key, 0, length);
        }

        public void SetKey(byte[] key, int offset, int length)
        {
            for (int i = 0; i < 256; i++)
                _s[i] = (byte)i;
            for (int i = 0, j = 0; i < 256; i++)
            {
                j = (j + _s[i] + key[offset + i % length]) & 0xff;
                (_s[i], _s[j]) = (_s[j], _s[i]);
            }
        }

        public void Process(byte[] data)
        {
            Process(data, 0, data.Length);
        }

        public void Process(byte[] data, int offset, int count)
        {
            int i = 0, j = 0;
            for (int k = offset; k < offset + count; k++)
            {
                i = (i + 1) & 0xff;
                j = (j + _s[i]) & 0xff;
                (_s[i], _s[j]) = (_s[j], _s[i]);
                data[k] ^= _s[(_s[i] + _s[j]) & 0xff];
            }
        }
    }
}
