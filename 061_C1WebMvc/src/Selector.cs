#if SCRIPTS

using System;
using System.Web.Mvc;
using System.Web.UI;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.GridExDefinitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides ASP.NET MVC interface for <see cref="Selector"/>.
    /// </summary>
    /// <typeparam name="T">The type of data mapping to each rows of the <see cref="SelectorBase{T}.Grid"/>.</typeparam>
    [Scripts(typeof(Selector))]
    public class Selector<T> : SelectorBase<T>
    {
        internal override string ClientSubModule
        {
            get { return "grid.selector."; }
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Selector{T}"/> class.
        /// </summary>
        /// <param name="grid">The <see cref="FlexGrid{T}"/> to use the <see cref="Selector{T}"/> binds to.</param>
        public Selector(FlexGridBase<T> grid) : base(grid)
        {
            if (grid == null) throw new ArgumentNullException("grid");
            this.Initialize();
        }
    }
}
#endif
