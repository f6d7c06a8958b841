/*
 * Holds two internal helpers and a public state enum. StyledProperty keeps one value and re-raises
 * that value's PropertyChanged under its own name until it is disposed. XmlUtil reads and writes
 * typed XML attributes against a default: writers leave out an attribute equal to its default, and
 * readers return the default when it is missing, so values survive a round trip when both sides
 * pass the same defaults. Images come from a file path or from base64 binary-serialized data, and
 * view tags are stored as hex. In ItemState, HotSelected and HotPressed each equal Hot plus the
 * matching Selected or Pressed value.
 */
using System;
using System.Drawing;
using System.ComponentModel;

using C1.Win.C1Gauge;
using System.Xml;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Listeners subscribe to this wrapper instead of to the value, and the wrapper follows
	/// whichever value is current.
	/// </summary>
	internal class StyledProperty : INotifyPropertyChanged, IDisposable
	{
		object _value;
        PropertyChangedEventHandler _propertyChanged;
        StyledPropertyInfo _propertyInfo;
        /// <summary>
        /// Set by Dispose, after which notifications from the held value are dropped.
        /// </summary>
        bool _isDisposed = false;

		public StyledProperty(StyledPropertyInfo info)
		{
			PropertyInfo = info;
		}

		#region Internal properties

        internal bool IsDisposed
        {
            get { return _isDisposed; }
            private set { _isDisposed = value; }
        }

		#endregion Internal properties

		#region Public properties

        public StyledPropertyInfo PropertyInfo
        {
            get { return _propertyInfo; }
            private set { _propertyInfo = value; }
        }

        public object Value
        {
            get { return _value; }
            set
            {
                // This compares references on object. Detaching from the old value before
                // attaching to the new one keeps exactly one handler, on the current value only.
                if (value != _value)
                {
                    INotifyPropertyChanged notify = _value as INotifyPropertyChanged;
                    if (notify != null)
                        notify.PropertyChanged -= OnPropertyChanged;
                    _value = value;
                    notify = _value as INotifyPropertyChanged;
                    if (notify != null)
                        notify.PropertyChanged += OnPropertyChanged;
                }
            }
        }

		#endregion Public properties

		#region Public events

		/// <summary>
		/// Both accessors use a compare-and-swap loop: build the new delegate from a snapshot and
		/// publish it only if no other thread has changed the field meanwhile, otherwise retry from
		/// the fresh value.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler handler = _propertyChanged;
				PropertyChangedEventHandler oldValue;
				do
				{
					oldValue = handler;
					PropertyChangedEventHandler newValue = (PropertyChangedEventHandler)Delegate.Combine(oldValue, value);
					// CompareExchange returns the value it found, so equality with oldValue means
					// the swap happened and the loop ends.
					handler = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newValue, oldValue);
				} while (handler != oldValue);
			}
			remove
			{
				PropertyChangedEventHandler handler = _propertyChanged;
				PropertyChangedEventHandler oldValue;
				do
				{
					oldValue = handler;
					PropertyChangedEventHandler newValue = (PropertyChangedEventHandler)Delegate.Remove(oldValue, value);
					handler = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newValue, oldValue);
				} while (handler != oldValue);
			}
		}

		#endregion Public events

		#region Protected methods

		/// <summary>
		/// Attached to the held value's event. The sender is replaced by this wrapper, while the
		/// event args, and with them the property name, pass through unchanged.
		/// </summary>
		protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!IsDisposed)
			{
				_propertyChanged?.Invoke(this, e);
			}
		}

		/// <summary>
		/// Only the disposing path does work. The held value is not disposed, only detached, and
		/// the flag is set first so a notification arriving during disposal is ignored.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				IsDisposed = true;
                INotifyPropertyChanged notify = _value as INotifyPropertyChanged;
                if (notify != null)
                    notify.PropertyChanged -= OnPropertyChanged;
			}
		}

		#endregion Protected methods

		#region IDisposable members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion IDisposable members
	}

    internal static class XmlUtil
    {
        // node containing all default values - just for convenience, not actually used in the XML
        static XmlElement _emptyNode;
        /// <summary>
        /// The placeholder element belongs to a private document and never gets attributes, so
        /// every Read on it yields the default.
        /// </summary>
        static XmlUtil()
        {
            XmlDocument doc = new XmlDocument();
            _emptyNode = doc.CreateElement("dummy");
        }
        internal static XmlElement EmptyNode
        {
            get { return _emptyNode; }
        }

        /// <summary>
        /// Returning the placeholder instead of null lets callers chain Read calls on a missing
        /// section and receive defaults throughout.
        /// </summary>
        internal static XmlNode GetSubNode(XmlNode node, string subNodeName)
        {
            XmlNode sub = node.SelectSingleNode(subNodeName);
            if (sub == null)
                sub = _emptyNode;
            return sub;
        }

        /// <summary>
        /// A missing attribute gives defVal, while a malformed one makes Parse throw. Numbers use
        /// the invariant culture, so "1.5" reads the same on any machine.
        /// </summary>
        internal static bool Read(XmlNode node, string attName, bool defVal)
        {
            XmlAttribute att = node.Attributes[attName];
            return att != null ? bool.Parse(att.Value) : defVal;
        }
        internal static double Read(XmlNode node, string attName, double defVal)
        {
            XmlAttribute att = node.Attributes[attName];
            return att != null ? double.Parse(att.Value, CultureInfo.InvariantCulture) : defVal;
        }
        internal static float Read(XmlNode node, string attName, float defVal)
        {
            XmlAttribute att = node.Attributes[attName];
            return att != null ? float.Parse(att.Value, CultureInfo.InvariantCulture) : defVal;
        }
        internal static int Read(XmlNode node, string attName, int defVal)
        {
            XmlAttribute att = node.Attributes[attName];
            return att != null ? int.Parse(att.Value, CultureInfo.InvariantCulture) : defVal;
        }
        internal static string Read(XmlNode node, string attName, string defVal)
        {
            XmlAttribute att = node.Attributes[attName];
            return att != null ? att.Value : defVal;
        }

        /// <summary>
        /// A file reference takes priority over embedded data, and null means neither produced an
        /// image.
        /// </summary>
        internal static Image ReadImage(XmlNode node, string prefix)
        {
            // try reading image from file
            XmlAttribute att = node.Attributes[prefix + "File"];
            if (att != null)
            {
                string fileName = att.Value;
                // Relative names are resolved against the folder of the document's BaseURI. If
                // that folder text begins with the six characters file:\ they are stripped to
                // leave a plain path.
                if (!Path.IsPathRooted(fileName) && node.BaseURI.Length > 0)
                {
                    string dir = Path.GetDirectoryName(node.BaseURI);
                    if (dir.StartsWith("file:\\"))
                        dir = dir.Substring(6);
                    fileName = Path.Combine(dir, fileName);
                }
                // A missing file does not throw; control falls through to the base64 attempt.
                if (File.Exists(fileName))
                    return Image.FromFile(fileName);
            }

            // try reading from bitmap
            att = node.Attributes[prefix + "Base64"];
            if (att != null)
            {
                // Invalid base64 throws FormatException here, which is not caught. Only a
                // SerializationException becomes null.
                MemoryStream memStream = new MemoryStream(Convert.FromBase64String(att.Value));
                BinaryFormatter bf = new BinaryFormatter();
                // The binder limits which types the formatter may create from the stream.
                bf.Binder = new ImageBinder();
                try
                {
                    return bf.Deserialize(memStream) as Image;
                }
                catch (SerializationException)
                {
                    return null;
                }
            }

            return null;
        }

        // only lets image types be created while deserializing
        sealed class ImageBinder : SerializationBinder
        {
            /// <summary>
            /// An unknown type name or a type not derived from Image throws, and ReadImage turns
            /// that exception into a null result.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type != null && typeof(Image).IsAssignableFrom(type))
                    return type;
                throw new SerializationException("Type not allowed: " + typeName);
            }
        }

        /// <summary>
        /// The tag is parsed as hex, so "1F" gives 31. A missing or empty attribute instead draws a
        /// new id from GaugeUtils.NextUniqueId.
        /// </summary>
        internal static long ReadViewTag(XmlNode node)
        {
            XmlAttribute att = node.Attributes["viewTag"];
            return (att != null && att.Value.Length > 0)
                ? long.Parse(att.Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                : GaugeUtils.NextUniqueId();
        }
        /// <summary>
        /// Every Write overload skips the attribute when the value equals its default, which keeps
        /// the output small.
        /// </summary>
        internal static void Write(XmlWriter writer, string attName, bool value, bool defVal)
        {
            if (value != defVal)
                writer.WriteAttributeString(attName, value.ToString());
        }
        internal static void Write(XmlWriter writer, string attName, double value, double defVal)
        {
            // Equals is used rather than !=, so a NaN value with a NaN default counts as equal and
            // is not written.
            if (!value.Equals(defVal))
                writer.WriteAttributeString(attName, value.ToString(CultureInfo.InvariantCulture));
        }
        internal static void Write(XmlWriter writer, string attName, float value, float defVal)
        {
            if (!value.Equals(defVal))
                writer.WriteAttributeString(attName, value.ToString(CultureInfo.InvariantCulture));
        }
        internal static void Write(XmlWriter writer, string attName, int value, int defVal)
        {
            if (value != defVal)
                writer.WriteAttributeString(attName, value.ToString(CultureInfo.InvariantCulture));
        }
        internal static void Write(XmlWriter writer, string attName, string value, string defVal)
        {
            // A null value is written as an empty string, so null and "" both match an
            // empty-string default.
            if (value == null)
                value = string.Empty;
            if (value != defVal)
                writer.WriteAttributeString(attName, value);
        }

        /// <summary>
        /// A null image writes nothing, which ReadImage later reads back as null.
        /// </summary>
        internal static void WriteImage(XmlWriter writer, string prefix, Image image)
        {
            if (image != null)
            {
                MemoryStream memStream = new MemoryStream();
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(memStream, image);
                // GetBuffer can return more bytes than were written, so the length limits the
                // encoding to the serialized data.
                string str = Convert.ToBase64String(memStream.GetBuffer(), 0, (int)memStream.Length);
                writer.WriteAttributeString(prefix + "Base64", str);
            }
        }

        internal static void WriteViewTag(XmlWriter writer, long value)
        {
            // "X" writes upper-case hex with no prefix, the form ReadViewTag parses with
            // HexNumber; for example, 255 is written as "FF".
            writer.WriteAttributeString("viewTag", value.ToString("X",CultureInfo.InvariantCulture));
        }
    }

    //----------------------------------------------------------------------------
    /// <summary>
    /// Determines whether a <see cref="C1Gauge"/> item is in the normal, hot, selected, or pressed state.
    /// </summary>
    public enum ItemState
    {
        /// <summary>
        /// Item is in the normal state.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Item is in the hot state.
        /// </summary>
        Hot = 1,
        /// <summary>
        /// Item is in the selected state.
        /// </summary>
        Selected = 2,
        /// <summary>
        /// Item is in the hot and selected state.
        /// </summary>
        HotSelected = 3,
        /// <summary>
        /// Item is in the pressed state.
        /// </summary>
        Pressed = 4,
        /// <summary>
        /// Item is in the hot and pressed state.
        /// </summary>
        HotPressed = 5
    }
}
