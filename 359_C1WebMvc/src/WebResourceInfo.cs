using System;
using System.Text;
using System.IO;

namespace C1.Web.Mvc
{
    class WebResourceInfo
    {
        #region ctor
        public WebResourceInfo(int key, string name, string contentType, System.Reflection.Assembly currentAssembly)
        {
            Key = key;
            Name = name;
            ContentType = contentType;
            _currentAssembly = currentAssembly;
        }
        #endregion

        #region private properties
        string _resourceContent;
        readonly System.Reflection.Assembly _currentAssembly;
        #endregion

        #region public properties

        public int Key { get; private set; }

        public string Name { get; private set; }

        public string ContentType { get; private set; }

        public string ResourceContent
        {
            get
            {
                return _resourceContent ?? (_resourceContent = GetResourceContent());
            }
        }

        public Encoding ResourceEncoding { get; private set; }
        #endregion

        #region private methods
        private string GetResourceContent()
        {
            try
            {
                using (var stream = _currentAssembly.GetManifestResourceStream(Name))
                {
                    if (null != stream)
                    {
                        using (var reader = new StreamReader(stream, true))
                        {
                            ResourceEncoding = reader.CurrentEncoding;
                            return reader.ReadToEnd() + Environment.NewLine;
                        }
                    }
                }
            }
            catch
            {
            }
            return String.Empty;
        }
        #region modified at 20120625
        #region write
        #region using response
        public void WriteContent(Stream stream)
        {
            if (String.IsNullOrEmpty(ResourceContent))
            {
                return;
            }
            var bytes = ResourceEncoding.GetBytes(ResourceContent);
            if (bytes.Length > -1)
            {
                stream.WriteAsync(bytes, 
                    0, bytes.Length
#if ASPNETCORE3
                    , default
#endif
                    ).GetAwaiter().GetResult();
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion
    }
}
