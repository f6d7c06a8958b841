/*
 * Collection of ParameterValue items owned by an ICollectionOwner, with an indexer typed to
 * ParameterValue.
 */
using System;
using C1.FenleVel;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
  [C1ClassSerialization(true)]
  public class ParameterValues : OwnedCollection
  {
    public ParameterValues(ICollectionOwner owner)
      : base(owner)
    {
    }

    protected internal override Type GetItemType()
    {
      return typeof(ParameterValue);
    }

    #region Public Properties

    /// <summary>
    /// The getter casts the stored item; the setter passes through SetByIndex.
    /// </summary>
    public new ParameterValue this[int index]
    {
      get { return (ParameterValue)GetByIndex(index); }
      set { SetByIndex(index, value); }
    }

    #endregion
  }
}
