/*
 * Forwards the given properties, with fixed constant arguments, to the text-based about-form base
 * constructor.
 */
namespace C1.Util.Licensing
{
    internal class AboutGauge : PlatformIndependantTextAboutForm
    {
        public AboutGauge(AboutFormProperties properties)
            : base(12, 1, properties, "!")
        {
        }
    }
}
