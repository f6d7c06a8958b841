using System;
using System.Xml;

namespace C1.Win.RenvaLin
{
  /// <summary>
  /// Provides the abstract class for the custom task filter.
  /// </summary>
  /// <code>
  /// using System;
  /// using System.Collections.Generic;
  /// using System.Linq;
  /// using System.Text;
  /// using C1.Win.RenvaLin;
  /// 
  /// namespace C1.Win.RenvaLin_Sample
  /// {
  ///  class NumberFilter : BaseTaskFilter
  ///  {
  ///    public override bool ApplyFilter(BaseTask task)
  ///    {
  ///      try
  ///      {
  ///        int i = Int32.Parse(task.Name);
  ///        return true;
  ///      }
  ///      catch
  ///      {
  ///        return false;
  ///      }
  ///    }
  /// 
  ///    public override object Clone()
  ///    {
  ///      return new NumberFilter();
  ///    }
  ///   }
  /// }
  /// </code>
  public abstract class BaseTaskFilter : ICloneable
  {
    /// <summary>
    /// IDs are random positive numbers, so -1 stays free as the "not set" default in XML.
    /// </summary>
    private int _id = GanttHelpers.NextRandomPositive();

    /// <summary>
    /// Defines the filter ID.
    /// </summary>
    public int ID
    {
      get { return _id; }
      set { _id = value; }
    }

    /// <summary>
    /// Creates a deep copy of the <see cref="BaseTaskFilter"/> instance.
    /// </summary>
    public abstract object Clone();

    /// <summary>
    /// Apply filter.
    /// </summary>
    /// <param name="task">The <see cref="BaseTask"/> to filter.</param>
    /// <returns>Returns a boolean value that indicates whether the specified task meets the filtering criteria.</returns>
    public abstract bool ApplyFilter(BaseTask task);

    /// <summary>
    /// Gets the filter editor.
    /// </summary>
    /// <returns>The <see cref="ITaskFilterEditor"/> instance.</returns>
    internal virtual ITaskFilterEditor GetEditor()
    {
      return null;
    }

    internal virtual void Initialize(RenvaLin ganttView)
    {

    }

    /// <summary>
    /// Subclasses normally extend SaveAttributes and SaveElements rather than this, so attributes
    /// are written before child elements as XmlWriter requires.
    /// </summary>
    internal virtual void Save(System.Xml.XmlWriter writer, string elementName)
    {
      writer.WriteStartElement(elementName);
      SaveAttributes(writer);
      SaveElements(writer);
      writer.WriteEndElement();
    }

    internal virtual void Load(XmlNode node)
    {
      LoadAttributes(node);
      LoadElements(node);
    }

    internal abstract string NodeName { get; }

    internal virtual void SaveAttributes(XmlWriter writer)
    {
      // The id is written with -1 as its default.
      XmlAttributeHelper.WriteAttribute(writer, "id", ID, -1);
    }

    internal virtual void SaveElements(XmlWriter writer)
    {
    }

    internal virtual void LoadAttributes(XmlNode node)
    {
      // A missing id attribute reads as -1, not a new random ID.
      ID = XmlAttributeHelper.ReadInt(node, "id", -1);
    }

    internal virtual void LoadElements(XmlNode node)
    {
    }
  }
}
