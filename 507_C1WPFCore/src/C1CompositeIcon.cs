/*
 * Copies a composite icon by cloning each part icon into the Icons collection of a new instance.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using C1.Util.Licensing;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    partial class C1CompositeIcon
    {
        /// <summary>
        /// Creates a deep copy of the current <see cref="C1CompositeIcon"/>.
        /// </summary>
        /// <returns></returns>
        public C1CompositeIcon Clone()
        {
            C1CompositeIcon iconCopy = new C1CompositeIcon();

            // A null part stays null in the copy because of the null-conditional call.
            foreach (C1Icon icon in Icons)
                iconCopy.Icons.Add(icon?.Clone());

            iconCopy.Foreground = Foreground;
            iconCopy.Background = Background;

            return iconCopy;
        }
    }
}
