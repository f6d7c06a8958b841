/*
 * Holds a file extension and a function that supplies the file's stream. Read calls that function
 * on every call and rewinds any non-null result. The Stream constructor wraps a fixed stream, so
 * each Read returns that same instance rewound.
 */
using System;
using System.IO;

namespace C1.Web.Api
{
    internal class FileStorage
    {
        private readonly Func<Stream> _reader;

        public FileStorage(Func<Stream> reader, string @extension)
        {
            _reader = reader;
            Extension = @extension;
        }

        public FileStorage(Stream stream, string @extension)
            : this(() => stream, @extension)
        {
        }

        public string Extension { get; private set; }

        public virtual Stream Read()
        {
            var stream = _reader();
            if (stream != null)
            {
                stream.Position = 0;
            }
            return stream;
        }
    }
}
