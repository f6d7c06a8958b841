using System;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;

using C1.Web.Mvc.Grid;

#if ASPNETCORE
using Microsoft.AspNetCore.Mvc;
#else
using System.Web.Mvc;
#endif

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a <see cref="BooleanChecker{T}"/> column for a <see cref="FlexGridBase{T}"/> control.
    /// </summary>
    /// <typeparam name="T">Type of object being wrapped by the <see cref="BooleanChecker{T}"/> object.</typeparam>
    [C1TagHelperName("bratetra-boolean-checker")]
    public class BooleanChecker<T> : SelectorBase<T>
    {
        private void Initialize()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanChecker{T}"/> class.
        /// </summary>
        /// <param name="grid"></param> 
        public BooleanChecker(FlexGridBase<T> grid) : base(grid) 
        {
            if (grid == null) throw new ArgumentNullException(nameof(grid));
            Initialize();
        }
    }
}
