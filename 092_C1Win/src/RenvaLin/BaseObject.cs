 /*
  * Holds the state shared by scheduling objects: an ID, notes, an owning project and a dictionary
  * of custom field values, and moves it to and from XML. WriteElement wraps SaveAttributes and
  * then SaveElements in one element, and LoadObject reads it back through LoadAttributes and then
  * LoadElements; subclasses extend these virtual hooks. Field values travel as invariant strings
  * made by type converters, stored with their runtime type name so loading can find the converter
  * again. Notes and field setters raise PropertyChanged.
  */
 using System;
 using System.Xml;
 using System.Collections.Generic;
 using System.ComponentModel;
 using System.Drawing.Design;
 using System.Windows.Forms;
 using C1.Win.RenvaLin.Localization;
 using C1.MisaVia;

 namespace C1.Win.RenvaLin
 {
 public class BaseObject : BasePersistableObject, INotifyPropertyChanged
 {
 #region fields

 /// <summary>
 /// The ID starts from a random positive number; LoadAttributes replaces it with the stored id, or
 /// -1 when none is stored.
 /// </summary>
 private int _id = GanttHelpers.NextRandomPositive();
 private int _nextID;
 private Dictionary<string, object> _fieldValues = new Dictionary<string, object>();
 private string _notes = "";
 private Project _project;

 #endregion fields

 #region methods

 /// <summary>
 /// Throws InvalidCastException unless obj is a BaseObject. Entries go in with Add, so a key the
 /// target already holds throws ArgumentException. ICloneable values are cloned and others are
 /// shared by reference; ID, NextID and Project are not copied.
 /// </summary>
 internal virtual void CopyTo(object obj)
 {
 BaseObject baseObject = (BaseObject)obj;

 foreach (KeyValuePair<string,object> item in this.FieldValues)
 {
 object value = item.Value;
 if (value is ICloneable)
 value = ((ICloneable) value).Clone();
 baseObject._fieldValues.Add(item.Key, value);
 }

 baseObject._notes = this.Notes;
 }

 internal void WriteElement(XmlWriter writer, string nodeName)
 {
 writer.WriteStartElement(nodeName);

 this.SaveAttributes(writer);
 this.SaveElements(writer);

 writer.WriteEndElement();
 }

 internal void LoadObject(XmlNode node)
 {
 this.LoadAttributes(node);
 this.LoadElements(node);
 }

 internal virtual void SaveAttributes(XmlWriter writer)
 {
 XmlAttributeHelper.WriteAttributeString(writer, "notes", this.Notes, String.Empty);
 XmlAttributeHelper.WriteAttributeString(writer, "id", this.ID, -1);
 }

 internal virtual void LoadAttributes(XmlNode node)
 {
 this.Notes = XmlAttributeHelper.ReadAttribute(node, "notes", "");
 this.ID = XmlAttributeHelper.ReadAttribute(node, "id", -1);
 }

 internal virtual void SaveElements(XmlWriter writer)
 {
 this.SaveFieldValues(writer);
 }

 /// <summary>
 /// Null values and values whose type cannot convert both to and from string are skipped, so they
 /// are lost after a save and load. The wrapper element is still written when every entry is
 /// skipped.
 /// </summary>
 internal void SaveFieldValues(XmlWriter writer)
 {
 if (this.FieldValues.Count <= 0)
 return;
 writer.WriteStartElement("fieldValues");
 foreach (KeyValuePair<string, object> item in this.FieldValues)
 {
 object value = item.Value;

 if (value == null)
 continue;

 Type valueType = value.GetType();
 TypeConverter converter = TypeDescriptor.GetConverter(valueType);
 if (converter == null ||
 !converter.CanConvertFrom(typeof(string)) ||
 !converter.CanConvertTo(typeof(string))
 )
 continue;

 writer.WriteStartElement("fieldValue");
 XmlAttributeHelper.WriteAttributeString(writer, "key", item.Key, String.Empty);
 // Type.GetType in LoadFieldValues resolves this name only in the calling assembly or mscorlib;
 // entries whose type it cannot find are skipped on load.
 writer.WriteAttributeString("valueType", valueType.ToString());
 writer.WriteAttributeString("value",
 converter.ConvertToInvariantString(value));
 writer.WriteEndElement();
 }
 writer.WriteEndElement();
 }

 internal virtual void LoadElements(XmlNode node)
 {
 this.LoadFieldValues(node);
 }

 internal bool LoadFieldValues(XmlNode node)
 {
 XmlNodeList nodes = node.SelectNodes("fieldValues/fieldValue");
 // The result is true from the start when the counts differ. Otherwise each entry is compared:
 // with stored {a:1, b:2} and XML a=1, b=3, a matches and b differs, so it becomes true.
 bool changed = nodes.Count != this.FieldValues.Count;
 var fieldValues = new Dictionary<string, object>(nodes.Count);
 foreach (XmlNode item in node.SelectNodes("fieldValues/fieldValue"))
 {
 string key = XmlAttributeHelper.ReadAttribute(item, "key", String.Empty);
 string typeString = XmlAttributeHelper.ReadAttribute(item, "valueType", String.Empty);
 if (typeString.Length == 0)
 continue;
 Type valueType = Type.GetType(typeString);
 if (valueType == null)
 continue;
 TypeConverter converter = TypeDescriptor.GetConverter(valueType);
 if (converter == null ||
 !converter.CanConvertFrom(typeof(string))
 )
 continue;

 typeString = XmlAttributeHelper.ReadAttribute(item, "value", String.Empty);
 object value = converter.ConvertFromInvariantString(typeString);
 if (!changed)
 {
 object oldValue;
 changed = !this.FieldValues.TryGetValue(key, out oldValue) ||
 !value.Equals(oldValue);
 }
 // A key that appears twice in the XML makes Add throw.
 fieldValues.Add(key, value);
 }

 // The dictionary is also replaced when skipped entries leave fewer values, even if the method
 // then returns false.
 if (changed || this.FieldValues.Count != fieldValues.Count)
 this._fieldValues = fieldValues;

 return changed;
 }

 #endregion methods

 #region Public Properties

 /// <exclude />
 [Browsable(false)]
 [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
 public Project Project
 {
 get
 {
 return this._project;
 }
 }
 internal virtual void SetProject(Project project)
 {
 this._project = project;
 }

 /// <exclude />
 [Browsable(false)]
 [C1Description("BaseObject.ID", "Gets the object's autogenerated ID.")]
 public virtual int ID
 {
 get
 {
 return this._id;
 }
 set
 {
 this._id = value;
 }
 }

 /// <exclude />
 [Browsable(false)]
 [C1Description("BaseObject.NextID", "Gets the next object's ID in collection.")]
 public virtual int NextID
 {
 get
 {
 return this._nextID;
 }
 set
 {
 this._nextID = value;
 }
 }

 /// <summary>
 /// Specifies notes associated with this object.
 /// </summary>
 [C1Description("BaseObject.Notes", "Specifies notes associated with this object.")]
 [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor))]
 [DefaultValue("")]
 public virtual string Notes
 {
 get
 {
 return this._notes;
 }
 set
 {
 // Null becomes "", so Notes is never null and matches the default used when saving.
 if (value == null)
 value = "";
 if (this._notes != value)
 {
 this._notes = value;
 this.NotifyPropertyChanged("Notes");
 }
 }
 }

 internal Dictionary<string, object> FieldValues
 {
 get
 {
 return this._fieldValues;
 }
 }

 #endregion Public Properties

 #region INotifyPropertyChanged Members

 PropertyChangedEventHandler _propChange;

 /// <summary>
 /// Occurs when a property value changes.
 /// </summary>
 public event PropertyChangedEventHandler PropertyChanged
 {
 add
 {
 // Combines the handler with a snapshot and stores the result only if the field still holds that
 // snapshot; otherwise it retries with the newer value, so concurrent subscriptions are not lost.
 PropertyChangedEventHandler oldHandler = this._propChange;
 PropertyChangedEventHandler comparand;
 do
 {
 comparand = oldHandler;
 PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)System.Delegate.Combine(comparand, value);
 oldHandler =
 System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(
 ref this._propChange, newHandler, comparand);
 } while ((object)oldHandler != (object)comparand);
 }
 remove
 {
 PropertyChangedEventHandler oldHandler = this._propChange;
 PropertyChangedEventHandler comparand;
 do
 {
 comparand = oldHandler;
 PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)System.Delegate.Remove(comparand, value);
 oldHandler =
 System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(
 ref this._propChange, newHandler, comparand);
 } while ((object)oldHandler != (object)comparand);
 }
 }

 /// <summary>
 /// Raises the PropertyChanged event.
 /// </summary>
 /// <param name="e">Event arguments.</param>
 protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
 {
 if (this._propChange != null)
 {
 this._propChange(this, e);
 }
 }

 internal void NotifyPropertyChanged(string propertyName)
 {
 // IsEdit, from the base class, holds back notifications while an edit is in progress.
 if (!this.IsEdit)
 this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
 }

 #endregion

 #region Public Methods

 public virtual object GetFieldValue(string fieldName, object defaultValue)
 {
 // A null name returns null, not defaultValue.
 if (fieldName == null)
 return null;
 object value;
 if (!this.FieldValues.TryGetValue(fieldName, out value))
 return defaultValue;
 return value;
 }

 public virtual bool SetFieldValue(string fieldName, object value)
 {
 // A missing key compares as null, so setting null on an absent field returns false and raises no
 // event.
 if (object.Equals(this.GetFieldValue(fieldName, null), value))
 return false;
 if (value != null)
 this.FieldValues[fieldName] = value;
 else
 this.FieldValues.Remove(fieldName);
 // Raised directly, so unlike Notes this fires even while IsEdit is true.
 this.OnPropertyChanged(new PropertyChangedEventArgs(fieldName));
 return true;
 }
 #endregion
 internal bool UpdatingSuppressed
 {
 get
 {
 // Counts as suppressed whenever no project is assigned.
 return _project == null || _project.UpdatingSuppressed;
 }
 }
 }
 }
