/*
 * Holds animation settings flags and update options, and reports animation as enabled when
 * Settings includes the Load flag or the Update flag.
 */
namespace DorviRo
{
    internal class AnimationHelperBase
    {
        public AnimationOptions UpdateOptions
        {
            get
            {
                return this._updateOptions;
            }
            set
            {
                this._updateOptions = value;
            }
        }
        public AnimationSettings Settings
        {
            get
            {
                return this._settings;
            }
            set
            {
                this._settings = value;
            }
        }
        public bool Enabled
        {
            get
            {
                return (this.Settings & AnimationSettings.Load) != AnimationSettings.None || (this.Settings & AnimationSettings.Update) != AnimationSettings.None;
            }
        }
        /// <summary>
        /// Starts with its own options object, so UpdateOptions is not null until a caller assigns
        /// null.
        /// </summary>
        private AnimationOptions _updateOptions = new AnimationOptions();
        private AnimationSettings _settings;

        public AnimationHelperBase()
        {
        }
    }
}
