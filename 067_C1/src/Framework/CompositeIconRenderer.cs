/*
 * Renders a composite icon by stacking the images of one child renderer per contained icon into a
 * single cached bitmap. The constructor builds the child renderers from the composite's Icons
 * collection and then listens for changes to that collection. On any change it drops the cached
 * image and rebuilds every child. Size and drawing are delegated to the children: the children's
 * sizes combine into one bounding size, and their images are layered in collection order.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Drawing;
using System.Collections.Specialized;

namespace C1.Framework
{
    public class CompositeIconRenderer : IconRenderer
    {
        /// <summary>
        /// Holds one renderer per entry of the composite's Icons, in the same order. The list is
        /// cleared and refilled on every collection change, so renderer references taken from it
        /// earlier can go stale.
        /// </summary>
        public List<IconRenderer> IconRenderers { get; } = new List<IconRenderer>();

        bool _disposed;

        public CompositeIconRenderer(C1CompositeIcon icon, int deviceDpi = 96)
            : base(icon, deviceDpi)
        {
            RecreateRenderers();
            // Subscribed only after the first build, so the handler never runs against an empty
            // list. Dispose removes it again, because the collection's event otherwise keeps a
            // reference to this renderer.
            CompositeIcon.Icons.CollectionChanged += Icons_CollectionChanged;
        }

        private void Icons_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The cached bitmap was drawn from the old children, so it is dropped before the list
            // is rebuilt.
            ResetCache();
            RecreateRenderers();
        }

        protected override void Dispose(bool disposing)
        {
            // A repeated Dispose returns here, so base disposal and handler removal run at most
            // once.
            if (_disposed)
            {
                return;
            }
            base.Dispose(disposing);
            if (disposing)
            {
                C1CompositeIcon compositeIcon = CompositeIcon;
                ObservableCollection<C1Icon> icons = compositeIcon?.Icons;
                if (icons != null)
                {
                    icons.CollectionChanged -= Icons_CollectionChanged;
                }
            }
            _disposed = true;
        }

        private C1CompositeIcon CompositeIcon
        {
            get { return Icon as C1CompositeIcon; }
        }

        public override Size Size
        {
            get
            {
                Size size = base.Size;
                if (!size.IsEmpty)
                {
                    return size;
                }

                // With no explicit size, the result is the bounding box of all children: 16x16 and
                // 24x12 give 24x16.
                foreach (var renderer in IconRenderers)
                {
                    size = new Size(
                        System.Math.Max(size.Width, renderer.Size.Width),
                        System.Math.Max(size.Height, renderer.Size.Height));
                }
                return size;
            }
            set
            {
                // The value is forwarded only to the children; base.Size is left unchanged here.
                foreach (var renderer in IconRenderers)
                {
                    renderer.Size = value;
                }
            }
        }

        public override Image GetImage()
        {
            var size = ScaledSize;
            var img = CachedImage;
            if (img != null)
            {
                return img;
            }

            var width = size.Width;
            var height = size.Height;
            if (width <= 0 || height <= 0)
            {
                return null;
            }

            img = new Bitmap(width, height);
            using (var g = Graphics.FromImage(img))
            {
                g.Clear(BackColor);
                // Every child draws at the origin in list order, so later icons paint over earlier
                // ones; a child that returns null is skipped.
                foreach (var iconRenderer in IconRenderers)
                {
                    var itemImg = iconRenderer.GetImage();
                    if (itemImg != null)
                    {
                        g.DrawImage(itemImg, 0, 0);
                    }
                }
            }
            // Mirroring is applied once to the finished composite, after all children have drawn.
            if (RightToLeft)
            {
                img.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }
            CachedImage = img;
            return img;
        }

        private void RecreateRenderers()
        {
            IconRenderers.Clear();

            foreach (var item in CompositeIcon.Icons)
            {
                IconRenderers.Add(CreateRenderer(item, DeviceDpi));
            }
        }
    }
}
