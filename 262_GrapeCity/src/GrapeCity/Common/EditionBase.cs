/*
 * Base edition with an empty id and name and no product code. Its version comes from the executing
 * assembly and is checked against version-stamped keys.
 */
using System;
using System.Reflection;

namespace GrapeCity.Common
{
    internal class EditionBase : ProductInfoBase
    {
        public override Guid ProductId => Guid.Empty;

        public override string ProductName => string.Empty;

        public override Version ProductVersion => Assembly.GetExecutingAssembly().GetName().Version;

        public virtual string ProductCode => null;
    }
}
