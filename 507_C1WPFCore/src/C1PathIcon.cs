/*
 * Clones a path icon and turns its Data string into the geometry that the vector icon base draws.
 */
using System.Windows.Media;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    partial class C1PathIcon
    {
        /// <summary>
        /// Creates a deep copy of the current control.
        /// </summary>
        /// <returns></returns>
        public C1PathIcon Clone()
        {
            return new C1PathIcon()
            {
                Data = Data,
                ViewBox = ViewBox,
                Foreground = Foreground,
                Background = Background
            };
        }

        protected override Geometry CreateGeometry()
        {
            // Geometry.Parse reads WPF path markup syntax and throws on text it cannot parse.
            return Geometry.Parse(Data);
        }
    }
}
