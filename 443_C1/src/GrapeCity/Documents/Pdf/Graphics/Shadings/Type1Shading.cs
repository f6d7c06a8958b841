/*
 * Function-based shading that only reports its type, using the base reading and renderer.
 */
namespace GrapeCity.Documents.Pdf.Graphics.Shadings
{
    internal class Type1Shading : ShadingBase
    {
        public override ShadingType Type
        {
            get { return ShadingType.FunctionBased; }
        }
    }
}
