using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
	/// Represents animations involved in <see cref="System.Collections.ObjectModel.ObservableCollection{T}"/> update in <see cref="GridBase"/> class.
	/// </summary>
    public class GridUpdateAnimation : C1Animation
    {
        /// <summary>
        /// Creates new instance of <see cref="GridUpdateAnimation"/> class.
        /// </summary>
        public GridUpdateAnimation()
        {
        }
    }
}
