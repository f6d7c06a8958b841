using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;

namespace C1.Framework
{
    /// <summary>
    /// Base class of the icon definitions (bitmap, font, path, polygon, composite): the key, size,
    /// colors and padding they share, change notification and xml persistence.
    /// Written from its callers in this folder (C1BitmapIcon, C1FontIcon, C1VectorIcon, IconElement, IconSet).
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class C1Icon : INotifyPropertyChanged, ICloneable
    {
        private string _key;
        private Size _size = Size.Empty;
        private Color _color = Color.Empty;
        private Color _backColor = Color.Empty;
        private Thickness _padding = Thickness.Empty;

        protected C1Icon()
        {
        }

        protected C1Icon(string key)
        {
            _key = key;
        }

        protected C1Icon(string key, Size size, Color color) : this(key)
        {
            _size = size;
            _color = color;
        }

        protected C1Icon(string key, Size size, Color color, Color backColor) : this(key, size, color)
        {
            _backColor = backColor;
        }

        /// <summary>
        /// Occurs when a property of the icon changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        [DefaultValue(null)]
        public string Key
        {
            get { return _key; }
            set
            {
                if (_key != value)
                {
                    _key = value;
                    OnPropertyChanged("Key");
                }
            }
        }

        [DefaultValue(typeof(Size), "0,0")]
        public Size Size
        {
            get { return _size; }
            set
            {
                if (_size != value)
                {
                    _size = value;
                    OnPropertyChanged("Size");
                }
            }
        }

        [Browsable(false)]
        public int Width
        {
            get { return _size.Width; }
        }

        [Browsable(false)]
        public int Height
        {
            get { return _size.Height; }
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    OnPropertyChanged("Color");
                }
            }
        }

        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    _backColor = value;
                    OnPropertyChanged("BackColor");
                }
            }
        }

        public Thickness Padding
        {
            get { return _padding; }
            set
            {
                if (!_padding.Equals(value))
                {
                    _padding = value;
                    OnPropertyChanged("Padding");
                }
            }
        }

        [Browsable(false)]
        public bool IsEmptyColor
        {
            get { return _color.IsEmpty; }
        }

        [Browsable(false)]
        public bool IsEmptyBackColor
        {
            get { return _backColor.IsEmpty; }
        }

        /// <summary>
        /// Whether the icon scales freely to any size; bitmap and font icons do not.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual bool IsFreeScale
        {
            get { return false; }
        }

        public bool ShouldSerializeColor()
        {
            return !IsEmptyColor;
        }

        public bool ShouldSerializeBackColor()
        {
            return !IsEmptyBackColor;
        }

        public bool ShouldSerializePadding()
        {
            return !_padding.Equals(Thickness.Empty);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public abstract void WriteXml(XmlWriter writer);

        public abstract void ReadXml(XmlNode node);

        public abstract object Clone();
    }
}
