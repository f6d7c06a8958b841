/*
 * Makes the nullable date-time drop-down editor edit dates only, by returning true from DateOnly.
 */
namespace C1.Win.RenvaLin.Design
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class NullableDateEditor : NullableDateTimeEditor
    {
        protected override bool DateOnly
        {
            get { return true; }
        }
    }
}
