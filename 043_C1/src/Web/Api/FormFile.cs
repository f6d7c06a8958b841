/*
 * Pairs a stream with its file extension; GetStream returns the stored stream as given, without
 * rewinding it.
 */
using System.IO;

namespace C1.Web.Api
{
    public class FormFile
    {
        private readonly Stream _stream;

        public FormFile(Stream stream, string @extension)
        {
            _stream = stream;
            Extension = @extension;
        }

        public Stream GetStream()
        {
            return _stream;
        }

        public string Extension { get; private set; }
    }
}
