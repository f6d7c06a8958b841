// In no part under C1.FenleVel: the document's dictionary of named images and icons and the links to it that a
// style's background image and a render image hold (017's DictionaryIconLink derives from the link base), written
// from their callers: the print document that makes its dictionary, 015's Style (its background image),
// 519's RenderImage and image collector, the RDL importer and report images that add named images, the XLS
// exporter that takes a style's background image.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using C1.FenleVel.Localization;

namespace C1.FenleVel
{
    /// <summary>An object whose links name items of a dictionary: it tells which dictionary.</summary>
    public interface IDictionaryItemLinkOwner
    {
        Dictionary Dictionary { get; }
    }

    /// <summary>A named item of the document's dictionary.</summary>
    public abstract class DictionaryItem : NamedCollectionItem
    {
        protected DictionaryItem()
        {
        }

        protected DictionaryItem(string name)
            : base(CheckName(name))
        {
        }

        private static string CheckName(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException(Strings.DictionaryItem.Errors.NameCantBeNullOrEmpty, "name");
            return name;
        }
    }

    /// <summary>An image of the dictionary, drawn wherever a link names it.</summary>
    public class DictionaryImage : DictionaryItem
    {
        private Image _image;

        public DictionaryImage()
        {
        }

        public DictionaryImage(string name, Image image)
            : base(name)
        {
            _image = image;
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; }
        }
    }

    /// <summary>An icon of the dictionary.</summary>
    public class DictionaryIcon : DictionaryItem
    {
        private Icon _icon;

        public DictionaryIcon()
        {
        }

        public DictionaryIcon(string name, Icon icon)
            : base(name)
        {
            _icon = icon;
        }

        public Icon Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }
    }

    /// <summary>The document's named images and icons; a name stands once.</summary>
    public class Dictionary : NamedCollection
    {
        internal Dictionary(ICollectionOwner owner)
            : base(owner)
        {
        }

        protected internal override Type GetItemType()
        {
            return typeof(DictionaryItem);
        }

        public new DictionaryItem this[int index]
        {
            get { return (DictionaryItem)GetByIndex(index); }
        }

        /// <summary>The item of the name (case ignored), or null.</summary>
        public new DictionaryItem this[string name]
        {
            get { return (DictionaryItem)FindByName(name); }
        }

        public int Add(DictionaryItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (string.IsNullOrEmpty(item.Name))
                throw new ArgumentException(Strings.DictionaryItem.Errors.NameCantBeNullOrEmpty, "item");
            if (ContainsItemName(item.Name))
                throw new ArgumentException(string.Format(Strings.Dictionary.Errors.NameAlreadyExists, item.Name), "item");
            return base.Add(item);
        }

        public bool ContainsItemName(string name)
        {
            return !string.IsNullOrEmpty(name) && Contains(name);
        }
    }

    /// <summary>A link to data that is either the link's own or a named item of its owner's dictionary: naming
    /// an item drops the own data, setting own data drops the name.</summary>
    public abstract partial class DictionaryItemLink
    {
        private IDictionaryItemLinkOwner _owner;
        [System.Xml.Serialization.XmlAttribute("Name")]
        private string _itemName;
        private object _data;

        internal DictionaryItemLink()
        {
        }

        public DictionaryItemLink(IDictionaryItemLinkOwner owner)
        {
            _owner = owner;
        }

        public IDictionaryItemLinkOwner Owner
        {
            get { return _owner; }
        }

        /// <summary>The name of the dictionary item the link stands for, or null when it holds its own data.</summary>
        public string ItemName
        {
            get { return _itemName; }
            set
            {
                _itemName = string.IsNullOrEmpty(value) ? null : value;
                if (_itemName != null)
                    _data = null;
            }
        }

        /// <summary>The link's own data (what the serializers write), whatever its name.</summary>
        protected object DataInt
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>The data of the dictionary item the link names, or null.</summary>
        protected abstract object GetItemData();

        /// <summary>The data the link stands for: the named item's, or its own.</summary>
        protected object Data
        {
            get { return _itemName != null ? GetItemData() : _data; }
            set
            {
                _data = value;
                _itemName = null;
            }
        }

        /// <summary>Whether the link names an item or holds data.</summary>
        public bool HasData
        {
            get { return _itemName != null || _data != null; }
        }

        public bool ShouldSerialize()
        {
            return HasData;
        }

        public virtual void AssignFrom(DictionaryItemLink source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            _itemName = source._itemName;
            _data = source._data;
        }
    }

    /// <summary>A link to an image: a style's background image, a render image's picture.</summary>
    public class DictionaryImageLink : DictionaryItemLink
    {
        /// <summary>An image taken for drawing (GetRef); disposing gives it back.</summary>
        public sealed class ImageLinkData : IDisposable
        {
            private Image _image;

            internal ImageLinkData(Image image)
            {
                _image = image;
            }

            /// <summary>The image, or null after Dispose.</summary>
            public Image Image
            {
                get { return _image; }
            }

            /// <summary>Gives the image back (it belongs to the link or the dictionary, which keep it).</summary>
            public void Dispose()
            {
                _image = null;
            }
        }

        internal DictionaryImageLink()
        {
        }

        public DictionaryImageLink(IDictionaryItemLinkOwner owner)
            : base(owner)
        {
        }

        protected override object GetItemData()
        {
            if (Owner == null || Owner.Dictionary == null)
                return null;
            DictionaryImage image = Owner.Dictionary[ItemName] as DictionaryImage;
            return image != null ? image.Image : null;
        }

        public Image Image
        {
            get { return (Image)Data; }
            set { Data = value; }
        }

        /// <summary>The image when it is a metafile, else null; setting it sets the image.</summary>
        public Metafile Metafile
        {
            get { return Image as Metafile; }
            set { Image = value; }
        }

        // the C1d form (102's DictionaryImageLink): the link's own image as 017's compressed image data
        private bool ShouldSerializeImage()
        {
            return DataInt is Image;
        }

        [System.Xml.Serialization.XmlElement("Image")]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
        private C1.FenleVel.Serialization.C1DImageData SerializeImage
        {
            get { return new C1.FenleVel.Serialization.C1DImageData((Image)DataInt); }
            set { DataInt = value.Image; }
        }

        /// <summary>The image the link stands for now, taken for drawing.</summary>
        internal ImageLinkData GetRef()
        {
            return new ImageLinkData(Image);
        }
    }
}
