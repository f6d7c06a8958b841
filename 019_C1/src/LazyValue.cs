/// <summary>
/// Fetches a value from a ValueSource on first read of Value and caches it until Reset; Load marks
/// it loaded whatever TryGetValue returns, so a failed lookup is not retried.
/// </summary>
class LazyValue : ValueHolder
{
    private ValueSource _source; // item
    private bool _loaded;
    private object _value; // value
    internal LazyValue(ValueSource source)
    {
        _source = source;
    }

    internal override ValueSource Item // item
    {
        get
        {
            return _source;
        }
    }

    internal override bool IsLoaded
    {
        get
        {
            return _loaded;
        }
    }

    internal override string Name // item name
    {
        get
        {
            return _source.Name;
        }
    }

    internal override void Load()
    {
        if (_loaded)
            return;

        _source.TryGetValue(base.c, out _value);
        _loaded = true;
    }

    internal override void Reset()
    {
        // Clearing the flag lets the next Value read query the source again.
        _loaded = false;
        _value = null;
    }

    public override object Value // value
    {
        get
        {
            Load();
            return _value;
        }
    }
}
