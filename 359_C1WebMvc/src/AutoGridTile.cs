using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines a tile that resides in a <see cref="AutoGridGroup"/>.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    public partial class AutoGridTile : GridTile
    {
        #region ctor
        /// <summary>
        /// Creates an instance of AutoGridTile.
        /// </summary>
        public AutoGridTile()
        {
            // No defaults beyond those GridTile sets, such as AllowResize true.
            Initialize();
        }
        #endregion ctor
        private void Initialize()
        {
        }
    }
}
