/*
 * Field that holds an input pattern with its repeat count, maximum length and optional flag. The
 * three-argument constructor also builds Filter from the pattern through
 * PatternParser.ParsePattern, which throws FormatException for a pattern it rejects. Setting
 * Pattern later does not rebuild Filter, so the caller must keep the two in step.
 */
using System.ComponentModel;
using C1.Win.GaldaZo.GrapeCity.Text.Filters;

internal class PatternField : FieldBase
{
    public PatternField()
    {}
    
    public PatternField(string pattern, int repeatCount, int maxLength)
    {
        this.Pattern = pattern;
        this.RepeatCount = repeatCount;
        this.MaxLength = maxLength;
        this.Filter = PatternParser.ParsePattern(pattern);
    }

    [DefaultValue(1)]
    public int RepeatCount
    {
        get { return this.repeatCount; }
        set { this.repeatCount = value; }
    }
    private int repeatCount;

    [DefaultValue(65535)]
    public int MaxLength
    {
        get { return this.maxLength; }
        set { this.maxLength = value; }
    }
    private int maxLength;

    public bool IsOptional
    {
        get { return this.isOptional; }
        set { this.isOptional = value; }
    }
    private bool isOptional;

    [DefaultValue("")]
    public string Pattern
    {
        get { return this.pattern; }
        set { this.pattern = value; }
    }
    private string pattern;

    public CharacterFilter Filter
    {
        get { return this.filter; }
        set { this.filter = value; }
    }
    private CharacterFilter filter;
}
