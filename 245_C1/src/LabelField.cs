/*
 * Field that only holds a text string, set through the constructor or the Text property.
 */
using System.ComponentModel;

internal class LabelField : FieldBase
{
    public LabelField() 
    {}

    public LabelField(string text)
    {
        this.Text = text;
    }

    [Browsable(true)]
    [DefaultValue(" ")]
    public virtual string Text
    {
        get { return this.text; }
        set { this.text = value; }
    }
    private string text;
}
