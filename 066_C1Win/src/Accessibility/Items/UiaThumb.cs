using C1.Win.Accessibility.Items.BaseInterfaces;
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Exposes a thumb for accessibility clients.
    /// </summary>
    public class UiaThumb : UiaItem, ITransformProvider
    {
        /// <summary>
        /// <see cref="IUiaTransformProvider"/>
        /// </summary>
        private IUiaTransformProvider transformProvider;

        /// <inheritdoc cref="UiaItem.UiaControlType"/>
        protected override int UiaControlType => ControlType.Thumb.Id;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaThumb"/> class.
        /// </summary>
        /// <param name="sourceItem">The <see cref="ISupportUia"/> item the uia element provider represents.</param>
        /// <param name="transformItem">Thumb is a part of.</param>
        /// <param name="uiaParent">Parent of uia element provider that represents sourceItem.</param>
        /// <param name="rootControl">Root control</param>
        /// <param name="uiaName">UIAutomation name</param>
        /// <param name="itemControl">Hosting control</param>
        /// <param name="objectToCache">Object used for obtaining specific accessibility properties.</param>
        /// <param name="sourceContainer">The <see cref="ISupportUiaContainer"/> item that contains the uia element provider.</param>
        public UiaThumb(ISupportUia sourceItem, IUiaTransformProvider transformItem, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            // The transform source is used with no null checks, so it must be supplied.
            transformProvider = transformItem;
        }

        /// <inheritdoc cref="UiaItem.GetPatternProvider(int)"/>
        public override object GetPatternProvider(int patternId)
        {
            // The transform pattern is always offered, since the thumb expects a source for it.
            if (patternId == TransformPatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return null;
        }

        /// <inheritdoc cref="ITransformProvider.CanMove"/>
        public bool CanMove => transformProvider.CanMove;

        /// <inheritdoc cref="ITransformProvider.CanResize"/>
        public bool CanResize => transformProvider.CanResize;

        /// <inheritdoc cref="ITransformProvider.CanRotate"/>
        public bool CanRotate => transformProvider.CanRotate;

        /// <inheritdoc cref="ITransformProvider.Move(double, double)"/>
        public void Move(double x, double y)
        {
            // Coordinates go to the source unchanged, so limits and units are its concern.
            transformProvider.Move(x, y);
        }

        /// <inheritdoc cref="ITransformProvider.Resize(double, double)"/>
        public void Resize(double width, double height)
        {
            transformProvider.Resize(width, height);
        }

        /// <inheritdoc cref="ITransformProvider.Rotate(double)"/>
        public void Rotate(double degrees)
        {
            transformProvider.Rotate(degrees);
        }
    }
}
