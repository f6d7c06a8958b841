using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes.Utils
{
  /// <summary>
  /// Theme action is an operation to perform on the theme.
  /// It can be executed only once using the <see cref="Do"/> method, but it should be re-executable -
  /// if the connection it used are broken by setting <see cref="Reset"/>.
  /// </summary>
  internal abstract class ThemeAction : ISerializable
  {
    // No need to make it virtual, since Reset method usually clear all fields,
    // even for derived classes
    public abstract void Reset();

    public abstract void Do(C1Theme oldTheme, C1Theme newTheme);

    #region Customized deserialization

    public virtual void ReadProp(Serializer serializer, string propName, Type type, string objectName)
    {
      // Any property name a derived action does not handle ends up here and aborts reading.
      throw new SerializerException(string.Format("Unknown property [{0}].", propName), serializer.Reader);
    }

    public virtual void Write(Serializer serializer)
    {
      // Action lists are only read from embedded resources, never written.
      throw new EShouldNeverBeHere();
    }

    public virtual void AfterDeserialization(Serializer serializer)
    {
    }

    #endregion
  }

  /// <summary>
  /// TaCopyValue is an action to perform on a pair of theme properties. It copies the value from one property to another.
  /// </summary>
  internal class TaCopyValue : ThemeAction
  {
    private const string c_propOldPath = "Old";
    private const string c_propNewPath = "New";

    private string _oldPath;
    private string _newPath;

    #region ThemeAction members

    public override void Reset()
    {
      _oldPath = null;
      _newPath = null;
    }

    #endregion

    #region Customized deserialization

    public override void ReadProp(Serializer serializer, string propName, Type type, string objectName)
    {
      switch (propName)
      {
        case c_propOldPath:
          _oldPath = serializer.ReadString();
          break;
        case c_propNewPath:
          _newPath = serializer.ReadString();
          break;
        default:
          base.ReadProp(serializer, propName, type, objectName);
          break;
      }
    }
    #endregion

    public override void Do(C1Theme oldTheme, C1Theme newTheme)
    {
      // Get old value.
      ThemePropBase oldProp = oldTheme.Children.GetItemByPath(_oldPath) as ThemePropBase;
      // A path missing from either theme makes this action a no-op rather than an error.
      if (oldProp == null)
        return;

      // Get new prop.
      ThemePropBase newProp = newTheme.Children.GetItemByPath(_newPath) as ThemePropBase;
      if (newProp == null)
        return;

      // Both props must be of the same concrete type for AssignValueFrom to copy a value;
      // mismatched pairs are skipped without error.
      if (oldProp.GetType() != newProp.GetType())
        return;

      // Assign the value.
      newProp.AssignValueFrom(oldProp);
      // Redirect references.
      newProp.RedirectReferences(newTheme);

      // Looks up the old path inside the new theme, so the legacy setting there can be turned into
      // a link to the new one.
      ThemePropBase propByOldPath = newTheme.Children.GetItemByPath(_oldPath) as ThemePropBase;
      if (propByOldPath == null || !propByOldPath.CanReference(newProp))
        return;

      // Make old prop reference the new one.
      propByOldPath.MakeEmpty();
      propByOldPath.Ref = newProp;
    }
  }

  /// <summary>
  /// ThemeActionList is a list of actions which can be performed on a theme.
  /// </summary>
  internal class ThemeActionList : List<ThemeAction>, ISerializable
  {
    #region ISerializable members

    // Simply delegate serialization management to each item.

    public void Reset()
    {
      Clear();
    }

    public void ReadProp(Serializer serializer, string propName, Type type, string objectName)
    {
      // Each serialized property is read as one nested action; anything that is not a ThemeAction
      // is dropped.
      ThemeAction ta = serializer.ReadObject() as ThemeAction;
      if (ta != null)
        Add(ta);
    }

    public void Write(Serializer serializer)
    {
      throw new EShouldNeverBeHere();
    }

    public void AfterDeserialization(Serializer serializer)
    {
    }

    #endregion

    /// <summary>
    /// Actions run in list order, so a later step can override or build on an earlier one.
    /// </summary>
    public void Do(C1Theme oldTheme, C1Theme newTheme)
    {
      foreach (ThemeAction ta in this)
        ta.Do(oldTheme, newTheme);
    }

    public static ThemeActionList Read(string resourceName)
    {
      // Returns null when the resource is absent; callers must handle that rather than an empty
      // list.
      Stream stm = typeof(C1Theme).Assembly.GetManifestResourceStream(resourceName);
      if (stm == null)
        return null;

      try
      {
        ThemeActionListSerializer ser = new ThemeActionListSerializer();
        ThemeActionList tal = new ThemeActionList();
        ser.Read(tal, stm);
        return tal;
      }
      finally
      {
        // The stream is released even if parsing throws.
        stm.Dispose();
      }
    }

    private class ThemeActionListSerializer : Serializer
    {
      #region Type info table

      private static readonly TypeInfoTable s_TypeInfoTable;

      static ThemeActionListSerializer()
      {
        s_TypeInfoTable = new TypeInfoTable();
        // Only CopyValue is a known action name; any other tag fails to deserialize.
        s_TypeInfoTable.Register(typeof(TaCopyValue), "CopyValue", delegate { return new TaCopyValue(); });
      }

      #endregion

      #region Serializer members

      /// <summary>
      /// Action lists carry no cross-object references, so reference resolution always yields null.
      /// </summary>
      protected override object GetReferenceValue(string refPath)
      {
        return null;
      }

      protected override string GetReferencePath(object refValue)
      {
        return null;
      }

      public override TypeInfoTable TypeInfoTable
      {
        get { return s_TypeInfoTable; }
      }

      #endregion
    }
  }
}
