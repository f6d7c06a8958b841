using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Xaml.Excel
{
  /// <summary>
  /// The class represents a collection of embedded objects in a worksheet.
  /// </summary>
  public class ShapeCollection : IEnumerable
  {
    /// <summary>
    /// A shape's Id decides lookup and containment, not the object reference; removal looks for
    /// the shape itself first.
    /// </summary>
    private XLSheet _sheet;
    private List<XLShape> _list;

    internal ShapeCollection(XLSheet sheet)
    {
      _list = new List<XLShape>();
      _sheet = sheet;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return _list.GetEnumerator();
    }

    /// <summary>
    /// Gets a shape by its index in a collection.
    /// </summary>
    /// <param name="index">Index of a shape.</param>
    /// <returns>Found instance of <see cref="XLShape"/> or null if an object was not found.</returns>
    public XLShape this[int index]
    {
      get
      {
        // An index out of range throws instead of returning null.
        return _list[index];
      }
    }

    /// <summary>
    /// Gets the number of simple shapes in a collection.
    /// </summary>
    /// <value>
    /// Number of simple shapes in a collection.
    ///  </value>
    public int Count
    {
      get
      {
        return _list.Count;
      }
    }

    /// <summary>
    /// Gets a sheet where the current collection is contained.
    /// </summary>
    public XLSheet Sheet
    {
      get
      {
        return _sheet;
      }
    }

    /// <summary>
    /// Determines whether a shape is contained in a collection.
    /// </summary>
    /// <param name="shape">Desired shape.</param>
    /// <returns>true if a shape is found, otherwise false.</returns>
    public bool Contains(XLShape shape)
    {
      // A null shape throws here.
      return Contains(shape.Id);
    }

    /// <summary>
    /// Determines whether a shape with the specified identifier is contained in a collection.
    /// </summary>
    /// <param name="id">Shape identifier.</param>
    /// <returns>true if a shape with the identifier is found, otherwise false.</returns>
    public bool Contains(int id)
    {
      return IndexOf(id) != -1;
    }

    /// <summary>
    /// Gets the index of a shape.
    /// </summary>
    /// <param name="shape">Instance of <see cref="XLShape"/>.</param>
    /// <returns>Index of a shape.</returns>
    public int IndexOf(XLShape shape)
    {
      return IndexOf(shape.Id);
    }

    /// <summary>
    /// Gets the index of a shape with identifier specified.
    /// </summary>
    /// <param name="id">Shape identifier.</param>
    /// <returns>Index of a shape.</returns>
    public int IndexOf(int id)
    {
      for (int i = 0; i < _list.Count; i++)
      {
        // Returns the first match, so with duplicate Ids only the first one is found.
        if (this[i].Id == id)
          return i;
      }

      return -1;
    }

    /// <summary>
    /// Removes a shape from a collection.
    /// </summary>
    /// <param name="shape">Instance of <see cref="XLShape"/>.</param>
    /// <returns>true if a shape was removed, otherwise false.</returns>
    public bool Remove(XLShape shape)
    {
      // Removes the shape itself; a shape not in the list removes the first one with its Id.
      int index = _list.IndexOf(shape);
      if (index >= 0)
      {
        _list.RemoveAt(index);
        return true;
      }
      return shape == null ? false : Remove(shape.Id);

    }

    /// <summary>
    /// Removes a shape from a collection.
    /// </summary>
    /// <param name="id">Shape identifier.</param>
    /// <returns>true if a shape was removed, otherwise false.</returns>
    public bool Remove(int id)
    {
      int index = IndexOf(id);
      if (index < 0) return false;

      _list.RemoveAt(index);
      return true;
    }

    /// <summary>
    /// Adds a new shape into a collection as the last member.
    /// </summary>
    /// <param name="shape">Instance of <see cref="XLShape"/> to add.</param>
    /// <returns>Added shape object or null, if the shape to add is empty (<see cref="XLShape.IsEmpty"/> == true).</returns>
    public XLShape Add(XLShape shape)
    {
      return Insert(_list.Count, shape);
    }

    /// <summary>
    /// Inserts a shape at the specified position.
    /// </summary>
    /// <param name="index">The zero-based index at which shape should be inserted.</param>
    /// <param name="shape">Instance of <see cref="XLShape"/> to add.</param>    
    /// <returns>Inserted shape object or <c>null</c>, if the picture to insert is empty (<see cref="XLShape.IsEmpty"/> == true).</returns>
    /// <exception cref="ArgumentException">Shape is already in a sheet</exception>
    /// <remarks>See: <see cref="System.Collections.Generic.List{T}.Insert"/> for details.</remarks>
    public virtual XLShape Insert(int index, XLShape shape)
    {
      // Empty shapes are skipped quietly and null is returned; a null shape throws.
      if (shape.IsEmpty)
        return null;

      // Only a shape that already has a sheet and whose Id is in this collection is refused; a
      // shape owned by another sheet is taken over without being removed there.
      if (shape.Sheet != null && Contains(shape))
        throw new ArgumentException(Strings.ShapeAlreadyInSheet); // shape is already in a sheet

      // Setting the owner before inserting means the shape reports this sheet as its own.
      shape._sheet = _sheet;
      _list.Insert(index, shape);
      return shape;
    }

    internal void RemoveAt(int index)
    {
      _list.RemoveAt(index);
    }

    /// <summary>
    /// Clones go through Add, so any clone that reports itself empty is dropped from the new
    /// collection.
    /// </summary>
    internal ShapeCollection Clone(XLSheet sheet)
    {
      ShapeCollection newList = new ShapeCollection(sheet);
      foreach (XLShape shape in this)
      {
        newList.Add(shape.Clone());
      }
      return newList;
    }
  }
}
