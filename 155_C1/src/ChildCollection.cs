// In no part: where 019's NativeReader.ReadItems delivers a reference it reads (019's data binding: its data set,
// its parent outline): the referenced object is handed to the callback as soon as the reading has it, which may
// be after the reference itself is read (an object written later in the stream). Written from its callers.
using System;

/// <summary>The receiver of the object a reference names, told of it once it is read.</summary>
internal sealed class ChildCollection
{
    private readonly Action<object> _add;
    private bool _received;

    public ChildCollection(Action<object> add)
    {
        if (add == null)
            throw new ArgumentNullException(nameof(add));
        _add = add;
    }

    /// <summary>Whether the referenced object has been handed over.</summary>
    public bool Received
    {
        get { return _received; }
    }

    /// <summary>Hands the referenced object over.</summary>
    public void Add(object item)
    {
        _received = true;
        _add(item);
    }
}
