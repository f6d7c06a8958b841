using C1.Win.Accessibility.Items.BaseInterfaces;
using C1.Win.Internal;
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Exposes a tool bar for accessibility clients.
    /// </summary>
    public class UiaToolBar : UiaItem, ITransformProvider, IDockProvider, IExpandCollapseProvider
    {
        /// <summary>
        /// <see cref="IUiaExpandCollapseProvider"/>
        /// </summary>
        private IUiaExpandCollapseProvider expandCollapseProvider;

        /// <summary>
        /// <see cref="IUiaTransformProvider"/>
        /// </summary>
        private IUiaTransformProvider transformProvider;

        /// <summary>
        /// <see cref="IUiaDockProvider"/>
        /// </summary>
        private IUiaDockProvider dockProvider;

        /// <inheritdoc cref="UiaItem.UiaControlType"/>
        protected override int UiaControlType => ControlType.ToolBar.Id;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaToolBar"/> class.
        /// </summary>
        /// <param name="sourceItem">The <see cref="ISupportUia"/> item the uia element provider represents.</param>
        /// <param name="sourceContainer">The <see cref="ISupportUiaContainer"/> item that contains the uia element provider.</param>
        /// <param name="uiaParent">Parent of uia element provider that represents sourceItem.</param>
        /// <param name="rootControl">Root control</param>
        /// <param name="expandCollapseItem">Tool bar is a part of.</param>
        /// <param name="transformItem">Tool bar is a part of.</param>
        /// <param name="dockItem">Tool bar is a part of.</param>
        /// <param name="uiaName">UIAutomation name</param>
        /// <param name="itemControl">Hosting control</param>
        /// <param name="objectToCache">Object used for obtaining specific accessibility properties.</param>
        public UiaToolBar(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, UiaItem uiaParent = null, Control rootControl = null, IUiaExpandCollapseProvider expandCollapseItem = null, IUiaTransformProvider transformItem = null, IUiaDockProvider dockItem = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName,  itemControl, objectToCache)
        {
            // All three sources are optional. A pattern is offered only when its source exists,
            // and members have fallbacks for null.
            expandCollapseProvider = expandCollapseItem;
            transformProvider = transformItem;
            dockProvider = dockItem;
        }

        /// <inheritdoc cref="UiaItem.GetPatternProvider(int)"/>
        public override object GetPatternProvider(int patternId)
        {
            // Each pattern is checked against its own source, so a toolbar can expose any subset
            // of the three.
            if (expandCollapseProvider != null && patternId == ExpandCollapsePatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            if (transformProvider != null && patternId == TransformPatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            if (dockProvider != null && patternId == DockPatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return null;
        }

        /// <inheritdoc cref="IExpandCollapseProvider.ExpandCollapseState"/>
        public ExpandCollapseState ExpandCollapseState => expandCollapseProvider == null ? ExpandCollapseState.Collapsed : expandCollapseProvider.ExpandCollapseState;

        /// <inheritdoc cref="IExpandCollapseProvider.Expand"/>
        public void Expand()
        {
            // The null-conditional calls turn expand and collapse into no-ops without a source.
            expandCollapseProvider?.ExpandExt(this);
        }

        /// <inheritdoc cref="IExpandCollapseProvider.Collapse"/>
        public void Collapse()
        {
            expandCollapseProvider?.CollapseExt(this);
        }

        /// <inheritdoc cref="IDockProvider.DockPosition"/>
        public DockPosition DockPosition => dockProvider == null ? DockPosition.None : dockProvider.DockPosition;

        /// <inheritdoc cref="IDockProvider.SetDockPosition(DockPosition)"/>
        public void SetDockPosition(DockPosition dockPosition)
        {
            dockProvider?.SetDockPosition(dockPosition);
        }

        /// <inheritdoc cref="ITransformProvider.CanMove"/>
        public bool CanMove => transformProvider != null && transformProvider.CanMove;

        /// <inheritdoc cref="ITransformProvider.CanResize"/>
        public bool CanResize => transformProvider != null && transformProvider.CanResize;

        /// <inheritdoc cref="ITransformProvider.CanRotate"/>
        public bool CanRotate => transformProvider != null && transformProvider.CanRotate;

        /// <inheritdoc cref="ITransformProvider.Move(double, double)"/>
        public void Move(double x, double y)
        {
            transformProvider?.Move(x, y);
        }

        /// <inheritdoc cref="ITransformProvider.Resize(double, double)"/>
        public void Resize(double width, double height)
        {
            transformProvider?.Resize(width, height);
        }

        /// <inheritdoc cref="ITransformProvider.Rotate(double)"/>
        public void Rotate(double degrees)
        {
            transformProvider?.Rotate(degrees);
        }
    }
}
