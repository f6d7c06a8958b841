/*
 * Abstract Field subclass whose fields count as editable unless IsEditable is overridden.
 */
using C1.Win.GaldaZo.GrapeCity.Editors.Fields;

internal abstract class FieldBase : Field
{
    internal virtual bool IsEditable
    {
        get
        {
            return true;
        }
    }

    protected FieldBase()
    { }
}
