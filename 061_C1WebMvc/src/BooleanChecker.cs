#if SCRIPTS
using System;
using System.Web.Mvc;
using System.Web.UI;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.GridExDefinitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides ASP.NET MVC interface for <see cref="Selector"/> with boolean field binding.
    /// </summary>
    /// <typeparam name="T">The type of data mapping to each rows of the <see cref="SelectorBase{T}.Grid"/>.</typeparam>
    [Scripts(typeof(BooleanChecker))]
    public class BooleanChecker<T> : SelectorBase<T>
    {
        internal override string ClientSubModule
        {
            get { return "grid.selector."; }
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanChecker{T}"/> class.
        /// </summary>
        /// <param name="grid">The <see cref="FlexGrid{T}"/> to use the <see cref="BooleanChecker{T}"/> binds to.</param>
        public BooleanChecker(FlexGridBase<T> grid) : base(grid)
        {
            if (grid == null) throw new ArgumentNullException("grid");
            this.Initialize();
        }
    }
}
#endif
