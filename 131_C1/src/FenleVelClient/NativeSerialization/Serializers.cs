using System;
using System.Collections;
using System.Reflection;


namespace C1.FenleVelClient.NativeSerialization
{
  /// <summary>
  /// Base class for ArrayList-derived serializers (both the same type and with Ref).
  /// </summary>
  internal class ListSerializer : ObjectSerializerBase
  {
    #region singleton data

    public ListSerializer()
    {
    }

    /// <summary>
    /// Gets an instance of the ListSerializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly ListSerializer Instance = new ListSerializer();

    #endregion

    #region virtual customization

    /// <summary>
    /// Specifies whether single objects from the list utilize references.
    /// </summary>
    protected virtual bool ItemsCanBeReferenced
    {
      get { return true; }
    }

    /// <summary>
    /// Specifies whether single objects from the list are references.
    /// </summary>
    protected virtual bool ItemsAreReferences
    {
      get { return false; }
    }

    /// <summary>
    /// Specifies whether to throw exception or not then item can not be serialized.
    /// </summary>
    protected virtual bool ThrowExceptionIfItemCanNotBeSerialized
    {
      get { return true; }
    }
    #endregion

    #region serialize

    /// <summary>
    /// Serializes the object.
    /// </summary>
    /// <param name="writer">Writer to write the object to.</param>
    /// <param name="o">Object to be serialized.</param>
    /// <param name="writeType"></param>
    public override void Serialize(C1WriterBase writer, object o, bool writeType)
    {
      IList list = (IList)o;
      // The type is written ahead of the count, and Deserialize reads it with ReadObjType before
      // anything else.
      writer.WriteObjType(o, writeType);
      writer.WriteInt(list.Count);
      // With ItemsAreReferences every item is written only as a reference. Otherwise each item is
      // written through WriteObject, with ItemsCanBeReferenced and
      // ThrowExceptionIfItemCanNotBeSerialized passed along.
      if (ItemsAreReferences)
      {
        for (int i = 0; i < list.Count; i++)
          writer.WriteRef(list[i]);
      }
      else
      {
        for (int i = 0; i < list.Count; i++)
          writer.WriteObject(list[i], ItemsCanBeReferenced, ThrowExceptionIfItemCanNotBeSerialized);
      }
    }

    /// <summary>
    /// Deserializes the object from a stream.
    /// </summary>
    /// <param name="reader">Reader to read the object from.</param>
    /// <param name="type"></param>
    /// <param name="refId"></param>
    /// <param name="o">Object to be deserialized. May be null.</param>
    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      string typeName;
      int typeLen;

      reader.ReadObjType(out typeName, out typeLen);
      bool keepOldObject;
      // CheckObject may supply or replace o from the stored type name. Push and pop happen only
      // when the old object is not kept, and they must stay paired.
      reader.Serializer.CheckObject(typeName, typeLen, type, ref o, out keepOldObject);
      if (!keepOldObject)
      {
        reader.Serializer.PushDeserializedObject(o);
      }

      IList list = (IList)o;
      // Cleared so a reused list ends up with exactly the stored items and no leftovers.
      list.Clear();
      // Registered before the items are read, so references met while reading them can already
      // resolve to this list.
      reader.Serializer.AddRef(refId, o);
      int count = reader.ReadInt();

      if (ItemsAreReferences)
      {
        for (int i = 0; i < count; i++)
        {
          // The list itself is handed to ReadRef; nothing is added here.
          reader.ReadRef(list);
        }
      }
      else
      {
        // No type or serializer hint is passed; each item is appended in the order it comes back.
        for (int i = 0; i < count; i++)
          list.Add(reader.ReadObject(null, null, null));
      }

      if (!keepOldObject)
      {
        // Matches the push made above under the same condition.
        reader.Serializer.PopDeserializedObject();
      }
    }

    #endregion
  }

  /// <summary>
  ///Serializer for list with items that are references
  /// </summary>
  internal class ListRefsSerializer : ListSerializer
  {
    /// <summary>
    /// Specifies whether single objects from the list utilize references.
    /// </summary>
    protected override bool ItemsCanBeReferenced
    {
      get { return false; }
    }
    /// <summary>
    /// Specifies whether single objects from the list are references.
    /// </summary>
    protected override bool ItemsAreReferences
    {
      get { return true; }
    }

    #region singleton data

    /// <summary>
    /// Public constructor.
    /// </summary>
    public ListRefsSerializer()
    {
    }

    /// <summary>
    /// Gets an instance of the ListRefsSerializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly ListRefsSerializer Instance = new ListRefsSerializer();

    #endregion
  }

  /// <summary>
  /// Serializer for list with items that are not referenced.
  /// </summary>
  internal class ListItemsNoReferencedSerializer : ListSerializer
  {
    /// <summary>
    /// Specifies whether single objects from the list utilize references.
    /// </summary>
    protected override bool ItemsCanBeReferenced
    {
      get { return false; }
    }
    /// <summary>
    /// Specifies whether single objects from the list are references.
    /// </summary>
    protected override bool ItemsAreReferences
    {
      get { return false; }
    }

    #region singleton data

    /// <summary>
    /// Public constructor.
    /// </summary>
    public ListItemsNoReferencedSerializer()
    {
    }

    /// <summary>
    /// Gets an instance of the ListItemsNoReferencedSerializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly ListItemsNoReferencedSerializer Instance = new ListItemsNoReferencedSerializer();

    #endregion
  }

  /// <summary>
  /// Serializer for FastList object.
  /// </summary>
  internal class FastListSerializer : ListSerializer
  {
    #region singleton data

    /// <summary>
    /// Public constructor.
    /// </summary>
    public FastListSerializer()
    {
    }

    /// <summary>
    /// Gets an instance of the FastListSerializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly FastListSerializer Instance = new FastListSerializer();

    #endregion

    /// <summary>
    /// Deserializes the object from a stream.
    /// </summary>
    /// <param name="reader">Reader to read the object from.</param>
    /// <param name="type"></param>
    /// <param name="refId"></param>
    /// <param name="o">Object to be deserialized. May be null.</param>
    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      string typeName;
      int typeLen;

      reader.ReadObjType(out typeName, out typeLen);
      bool keepOldObject;
      reader.Serializer.CheckObject(typeName, typeLen, type, ref o, out keepOldObject);
      if (!keepOldObject)
      {
        reader.Serializer.PushDeserializedObject(o);
      }

      // AddWhenDeserialize appends without the sorted insert or the duplicate check, so the binary
      // search in FastList works only if the stored items are already in sorted order.
      C1.FenleVelClient.Util.FastList list = (C1.FenleVelClient.Util.FastList)o;
      list.Clear();
      reader.Serializer.AddRef(refId, o);
      int count = reader.ReadInt();

      if (ItemsAreReferences)
      {
        for (int i = 0; i < count; i++)
          reader.ReadRef(list);
      }
      else
      {
        for (int i = 0; i < count; i++)
          list.AddWhenDeserialize(reader.ReadObject(null, null, null));
      }

      if (!keepOldObject)
      {
        reader.Serializer.PopDeserializedObject();
      }
    }

  }

  /// <summary>
  /// Serializer for OwnedCollectionBase. It also sets the collection's owner to the serializer's
  /// current parent object.
  /// </summary>
  internal class OwnedCollectionBaseSerializer : ListSerializer
  {
    #region singleton data

    /// <summary>
    /// Public constructor.
    /// </summary>
    public OwnedCollectionBaseSerializer()
    {
    }

    /// <summary>
    /// Gets an instance of the OwnedCollectionBaseSerializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly OwnedCollectionBaseSerializer Instance = new OwnedCollectionBaseSerializer();

    #endregion

    /// <summary>
    /// Deserializes the object from a stream.
    /// </summary>
    /// <param name="reader">Reader to read the object from.</param>
    /// <param name="type"></param>
    /// <param name="refId"></param>
    /// <param name="o">Object to be deserialized. May be null.</param>
    public override void Deserialize(C1ReaderBase reader, Type type, int refId, ref object o)
    {
      string typeName;
      int typeLen;

      reader.ReadObjType(out typeName, out typeLen);
      bool keepOldObject;
      reader.Serializer.CheckObject(typeName, typeLen, type, ref o, out keepOldObject);
      if (!keepOldObject)
      {
        reader.Serializer.PushDeserializedObject(o);
      }

      OwnedCollectionBase list = (OwnedCollectionBase)o;
      // Owner is assigned before the collection is cleared and before any item is added.
      list.Owner = reader.Serializer.ParentObject;
      list.Clear();
      reader.Serializer.AddRef(refId, o);
      int count = reader.ReadInt();

      if (ItemsAreReferences)
      {
        for (int i = 0; i < count; i++)
          reader.ReadRef(list);
      }
      else
      {
        for (int i = 0; i < count; i++)
          list.AddWhenDeserialize(reader.ReadObject(null, null, null));
      }

      if (!keepOldObject)
      {
        reader.Serializer.PopDeserializedObject();
      }
    }
    
  }

  /// <summary>
  /// Owned collection whose items are written and read as references.
  /// </summary>
  internal class OwnedCollectionBaseRefsSerializer : OwnedCollectionBaseSerializer
  {
    #region singleton data

    /// <summary>
    /// Public constructor.
    /// </summary>
    public OwnedCollectionBaseRefsSerializer()
    {
    }

    /// <summary>
    /// Gets an instance of the OwnedCollectionBaseRefsSerializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly OwnedCollectionBaseRefsSerializer Instance = new OwnedCollectionBaseRefsSerializer();

    #endregion

    /// <summary>
    /// Specifies whether single objects from the list utilize references.
    /// </summary>
    protected override bool ItemsCanBeReferenced
    {
      get { return false; }
    }
    /// <summary>
    /// Specifies whether single objects from the list are references.
    /// </summary>
    protected override bool ItemsAreReferences
    {
      get { return true; }
    }
  }


  /// <summary>
  /// Owned collection whose items are always written in full, never as references.
  /// </summary>
  internal class OwnedCollectionBaseItemsNoReferencedSerializer : OwnedCollectionBaseSerializer
  {
    #region singleton data

    /// <summary>
    /// Public constructor.
    /// </summary>
    public OwnedCollectionBaseItemsNoReferencedSerializer()
    {
    }

    /// <summary>
    /// Gets an instance of the OwnedCollectionBaseItemsNoReferencedSerializer.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    public static readonly OwnedCollectionBaseItemsNoReferencedSerializer Instance = new OwnedCollectionBaseItemsNoReferencedSerializer();

    #endregion

    /// <summary>
    /// Specifies whether single objects from the list utilize references.
    /// </summary>
    protected override bool ItemsCanBeReferenced
    {
      get { return false; }
    }
    /// <summary>
    /// Specifies whether single objects from the list are references.
    /// </summary>
    protected override bool ItemsAreReferences
    {
      get { return false; }
    }
  }
}
