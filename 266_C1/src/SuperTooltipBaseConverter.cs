/*
 * Converter for the tooltip base component type that always reports its properties as available,
 * so property grids can expand it.
 */
using System.ComponentModel;

internal class SuperTooltipBaseConverter : ComponentConverter
{
    public SuperTooltipBaseConverter() : base(typeof(C1.Win.SuperTooltip.C1SuperTooltipBase))
    {
    }

    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
        return true;
    }
}
