using System.ComponentModel;

namespace C1.Win.GaldaZoPanel
{
    // The members of InputComponent that the panel's later files call and 100's older InputComponent.cs lacks,
    // written from their callers (the components override them, the layout panels read their elements' state).
    public abstract partial class InputComponent
    {
        /// <summary>
        /// Gets or sets whether the item's width follows the width left in its row (the layout panel stretches it).
        /// </summary>
        [C1.Win.GaldaZoPanel.Localization.C1Category("Layout")]
        [DefaultValue(false)]
        public virtual bool AutoAdjustWidth
        {
            get { return this.XInputElement.AutoAdjustWidth; }
            set
            {
                if (this.XInputElement.AutoAdjustWidth != value)
                {
                    this.XInputElement.AutoAdjustWidth = value;
                    this.XInputElement.SetDirty();
                }
            }
        }
    }
}
