/*
 * Implements the strikethrough toggle. The tool builds its icon from inline path data and passes
 * reading, writing and checked-state calculation to C1StrikethroughAction. Setting a value adds
 * the strikethrough decoration to each run in the range and keeps its other decorations. Setting
 * null removes only that decoration and leaves the others; a collection left empty becomes null.
 * The tool shows checked only when the selection has at least one run and every run carries
 * strikethrough.
 */
using System;
using System.Linq;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox {
    internal class C1StrikethroughAction {
        /// <summary>
        /// A null value means remove. Any other value contributes only its first element, so a
        /// non-null value must hold at least one decoration.
        /// </summary>
        internal static void SetValue(C1TextRange range, C1TextDecorationCollection value) {
            foreach (C1Run r in range.Runs) {
                // A fresh collection is built for each run, so no two runs end up sharing a
                // collection instance.
                C1TextDecorationCollection textDecorationCollection = new C1TextDecorationCollection();
                if (value == null) {
                    // A run with null decorations is read as an empty collection.
                    foreach (C1TextDecoration textDecoration in r.TextDecorations ?? new C1TextDecorationCollection()) {
                        textDecorationCollection.Add(textDecoration);
                    }
                    // Only the first decoration of Strikethrough is removed. For example, a run
                    // with [Underline, Strikethrough] ends with [Underline]. A run with just
                    // [Strikethrough] ends with an empty collection, which is then replaced by
                    // null.
                    textDecorationCollection.Remove(C1TextDecorations.Strikethrough[0]);
                    if (textDecorationCollection.Count == 0) 
                        textDecorationCollection = null;
                } else if (r.TextDecorations == null) {
                    // A run with no decorations gets a collection holding only the decoration
                    // being added.
                    textDecorationCollection.Add(value[0]);
                } else if (r.TextDecorations.Contains(value[0])) {
                    // Runs that already have the decoration are left untouched, which avoids
                    // adding a duplicate entry.
                    continue;
                } else {
                    // Existing decorations are copied first, so an underline, for example,
                    // survives when strikethrough is added.
                    foreach (C1TextDecoration textDecoration in r.TextDecorations) {
                        textDecorationCollection.Add(textDecoration);
                    }
                    textDecorationCollection.Add(value[0]);
                }
                r.TextDecorations = null;
                r.TextDecorations = textDecorationCollection;
            }
        }

        internal static C1TextDecorationCollection GetValue(C1TextRange range) {
            // Returns the range's decorations unchanged; the checked state is not derived from
            // this value but from the per-run test in Update.
            return range.TextDecorations;
        }

        internal static bool Update(C1RichTextBox rtb, C1TextDecorationCollection CheckedValue) {
            // Any() is needed because All() returns true for an empty sequence, so a selection
            // with no runs would otherwise show as checked. A run with null decorations counts as
            // not struck. Example: runs [Strikethrough] and [Underline] give false.
            return rtb != null && rtb.Selection.Runs.Any() && rtb.Selection.Runs.All(r => r.TextDecorations != null && r.TextDecorations.Contains(CheckedValue[0]));
        }
    }
    
    /// <summary>
    /// Represents the tool to set or remove strikethrough. 
    /// </summary>
    public class C1StrikethroughTool : C1ApplicationBarToggleButton<C1TextDecorationCollection> {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1StrikethroughTool"/> class.
        /// </summary>
        public C1StrikethroughTool() {
            // The path markup is parsed in the constructor, so every tool instance builds its own
            // Geometry object.
            Geometry geometry = (Geometry)XamlReader.Load("<Geometry xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'>M20.982075,13.986253 L21.013754,14.148301 C21.129925,14.693412 21.30418,15.142458 21.536524,15.495439 C22.188868,16.496298 23.055683,16.996727 24.136969,16.996727 C24.968039,16.996727 25.676235,16.641512 26.26156,15.93108 C26.627386,15.487061 26.878893,14.883341 27.016079,14.119921 L27.037645,13.986253 z M5.6068721,13.986253 L5.5684247,14.007502 C5.5454907,14.020942 5.5239701,14.034363 5.5038638,14.047768 C5.0123706,14.396281 4.7666245,14.838625 4.7666245,15.3748 C4.7666245,15.902037 4.9632211,16.357784 5.3564157,16.742044 C5.7496104,17.126303 6.2500396,17.318432 6.8577042,17.318432 C7.5368576,17.318432 8.1847353,17.095024 8.8013363,16.648212 C9.2570848,16.308638 9.556448,15.893102 9.6994286,15.401608 C9.7792959,15.140224 9.8267174,14.687111 9.841692,14.042271 L9.8427525,13.986253 z M23.989521,7.9755931 C23.08696,7.9755931 22.336315,8.3263416 21.737589,9.0278358 C21.363384,9.4662704 21.106117,10.046951 20.965792,10.769879 L20.928034,10.986253 L27.023052,10.986253 L27.015137,10.93492 C26.876904,10.131008 26.623478,9.5042496 26.254858,9.0546446 C25.665066,8.3352776 24.909952,7.9755931 23.989521,7.9755931 z M17.099682,0 L20.866306,0 L20.866306,7.0775013 C22.028015,5.7549391 23.404198,5.093657 24.994848,5.0936561 C26.728477,5.093657 28.162745,5.7214284 29.297647,6.9769688 C30.148823,7.9186254 30.680809,9.1681633 30.893602,10.725582 L30.924261,10.986253 L31,10.986253 C31.552284,10.986253 32,11.433968 32,11.986253 L32,12.986253 C32,13.538538 31.552284,13.986253 31,13.986253 L30.90513,13.986253 L30.891508,14.103899 C30.674526,15.717449 30.132069,17.016834 29.264135,18.002054 C28.106892,19.315681 26.70167,19.972494 25.048466,19.972494 C24.235268,19.972494 23.433241,19.769194 22.642384,19.362597 C21.851526,18.955997 21.170137,18.355034 20.598219,17.55971 L20.598219,19.650789 L17.099682,19.650789 L17.099682,13.986253 L13.515288,13.986253 L13.506266,14.972669 C13.506266,16.223742 13.566586,17.14641 13.687225,17.740669 C13.807864,18.334929 14.033504,18.971634 14.364145,19.650789 L10.637733,19.650789 C10.539434,19.400574 10.418796,19.029722 10.275816,18.538227 C10.213262,18.314821 10.168581,18.167374 10.141772,18.095884 C9.4983635,18.721422 8.8102722,19.190575 8.0775013,19.503342 C7.3447285,19.816109 6.5628076,19.972494 5.7317381,19.972494 C4.2661948,19.972494 3.111186,19.574831 2.2667117,18.779507 C1.4222369,17.984182 0.99999964,16.978855 0.99999952,15.763526 C0.99999964,15.16033 1.1080723,14.606143 1.3242173,14.100966 L1.3782628,13.986253 L1,13.986253 C0.44771522,13.986253 0,13.538538 0,12.986253 L0,11.986253 C0,11.433968 0.44771522,10.986253 1,10.986253 L7.6647973,10.986253 L7.6795058,10.98304 C8.6575003,10.765325 9.3799572,10.558167 9.8468761,10.361569 L9.8468761,9.9862471 C9.8468761,9.2624121 9.6681509,8.7463446 9.3107023,8.4380436 C8.9532518,8.1297436 8.2785664,7.9755931 7.2866435,7.9755931 C6.6164255,7.9755931 6.0936556,8.1074038 5.7183337,8.3710222 C5.3430114,8.6346416 5.0391793,9.0970926 4.8068376,9.7583733 L1.3887258,9.1417732 C1.7729843,7.7655921 2.4342661,6.7468605 3.372571,6.0855789 C4.3108759,5.4242978 5.7049294,5.093657 7.5547304,5.0936561 C9.2347431,5.093657 10.485817,5.2924886 11.307951,5.6901503 C12.130085,6.0878134 12.708707,6.5927105 13.043816,7.2048426 C13.378924,7.8169756 13.546479,8.9407072 13.546479,10.576039 L13.542727,10.986253 L17.099682,10.986253 z</Geometry>");
            Icon = new PathIcon { Data = geometry };
            Label = Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_Strikethrough_Header;

        }

        /// <summary>
        /// Sets a new attribute value.
        /// </summary>
        /// <param name="range">C1TextRange.</param>
        /// <param name="value">New attribute value.</param>
        protected override void SetValue(C1TextRange range, C1TextDecorationCollection value) {
            C1StrikethroughAction.SetValue(range, value);
        }

        /// <summary>
        /// Gets attribute value.
        /// </summary>
        /// <param name="range">C1TextRange.</param>
        /// <returns>Attribute value.</returns>
        protected override C1TextDecorationCollection GetValue(C1TextRange range) {
            return C1StrikethroughAction.GetValue(range);
        }

        /// <summary> 
        /// Gets value when the toggle button is checked. 
        /// </summary> 
        protected override C1TextDecorationCollection CheckedValue => C1TextDecorations.Strikethrough;

        /// <summary> 
        /// Gets value when the toggle button is unchecked. 
        /// </summary> 
        protected override C1TextDecorationCollection UnCheckedValue => null;
        /// <summary>
        /// Updates the tool with data taken from RichTextBox.
        /// </summary>
        public override void Update() {
            // IsChecked comes from the all-runs test, so a selection that is only partly struck
            // shows as unchecked.
            IsChecked = C1StrikethroughAction.Update(RichTextBox, CheckedValue);
        }
    }
}
