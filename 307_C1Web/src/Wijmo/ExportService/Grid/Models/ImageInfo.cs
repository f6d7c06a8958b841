/*
 * Image cell value: a source URL and optional size, with the image loaded lazily from the resource
 * manager that the source was registered with.
 */
using System.Drawing;
using Newtonsoft.Json;
using C1.Web.Wijmo.ExportService.Grid.Models.ImageRes;

namespace C1.Web.Wijmo.ExportService.Grid.Models
{
    public class ImageInfo
    {
        readonly object _mutex = new object();
        bool _imageInitialized;
        Image _image;
        string _src;

        public string Src
        {
            get { return _src; }
            // Changing the source clears the loaded flag, so the next Image read fetches again.
            set { _src = value; _imageInitialized = false; }
        }
        public float? Width { get; set; }
        public float? Height { get; set; }

        [JsonIgnore]
        internal Image Image
        {
            get
            {
                // Double-checked lock: the manager is asked once per source value even when
                // several threads read at once.
                if (!_imageInitialized)
                {
                    lock (_mutex)
                    {
                        if (!_imageInitialized)
                        {
                            _image = Resources.GetImage(Src);
                            _imageInitialized = true;
                        }
                    }
                }
                return _image;
            }
        }

        private ImageResourceManager _resources;

        [JsonIgnore]
        internal ImageResourceManager Resources
        {
            get { return _resources; }
            // Setting the manager registers the current Src with it, so Src must be assigned
            // first, as the runner's object initializer does.
            set { _resources = value;  _resources.RegistImage(Src); }
        }
    }
}
