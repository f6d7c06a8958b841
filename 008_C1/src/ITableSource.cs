/// <summary>
/// Base class for table references.
/// </summary>
internal class ITableSource : EomBase
{
    //--------------------------------------------------------------
    #region Member list

    string _alias;
    /// <summary>
    /// The name starts empty while the alias starts null.
    /// </summary>
    string _name = "";
    #endregion

    //--------------------------------------------------------------
    #region Public methods

    /// <summary>
    /// Gets the name of the table being referenced.
    /// </summary>
    public string GetName()
    {
        return _name;
    }

    /// <summary>
    /// Sets the name of the table being referenced.
    /// </summary>
    public void SetName(string value)
    {
        _name = value;
    }

    /// <summary>
    /// Gets the alias of this reference.
    /// </summary>
    public string GetAlias()
    {
        return _alias;
    }

    /// <summary>
    /// Sets the alias of this reference.
    /// </summary>
    public void SetAlias(string value)
    {
        _alias = value;
    }

    /// <summary>
    /// Gets the display name. This is either the non-empty
    /// alias name, or the name of the table being referenced.
    /// </summary>
    public string GetDisplayName()
    {
        // An alias that is null or only whitespace falls back to the table name. For example,
        // alias "  " with name "Orders" gives "Orders".
        if (!StringHelper.IsNullOrWhiteSpace(this.GetAlias()))
        {
            return this.GetAlias();
        }
        return this.GetName();
    }
    #endregion
}
