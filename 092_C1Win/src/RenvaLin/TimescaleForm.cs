/*
 * Edits the timescale of a RenvaLin view in a modal dialog: three tiers, each with units, count,
 * minimum cell width, fiscal-year flag, label instant, alignment and format, plus an appearance
 * page of toggles and colors. LoadSettings must run first. It stores the view, builds lists of
 * sample label formats for the view's culture, and copies the view's current values into the
 * controls. While the dialog is open, a units change refills that tier's format and example
 * drop-downs, a format edit re-renders the example from a fixed sample moment, and every edit sets
 * the ready flag. On OK, unchanged settings just close the dialog; otherwise the code checks that
 * no visible tier uses a larger unit value than a visible tier above it, then runs a command that
 * receives the old and new settings, with timescale layout held suspended from OnShown to
 * OnFormClosed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
    internal class TimescaleForm : Form
    {
        #region private sub-classes
        /// <summary>
        /// Pairs a format string with the text the example combo shows for it. That text is the
        /// sample moment rendered in the format, or the NoneListItem string when the format is
        /// empty. SetExamples fills the format list and the example list from the same TierLabel,
        /// so their indices stay aligned.
        /// </summary>
        private class TierLabel
        {
            /// <summary>
            /// Raw format string, returned unchanged by GetFormat and placed in the tier's format
            /// combo.
            /// </summary>
            private String format;

            /// <summary>
            /// Display text for the example combo, computed once in the constructor from the sample
            /// moment and culture passed in.
            /// </summary>
            private String text;

            /// <summary>
            /// An empty format skips GanttHelpers.FormatDate and shows Strings.Common.NoneListItem
            /// instead, so no entry has blank display text. format must not be null, because its
            /// Length is read.
            /// </summary>
            public TierLabel(DateTime time, CultureInfo cultureInfo,
                String format)
            {
                this.format = format;
                this.text =
                    (format.Length > 0)
                        ? GanttHelpers.FormatDate(time, format, cultureInfo)
                        : Strings.Common.NoneListItem;
            }

            /// <summary>
            /// Runs the three-argument constructor first and then appends suffix, so the suffix
            /// follows the rendered sample. For "uu:ii" with " (00...23)", the text is the sample
            /// in that format followed by " (00...23)". The suffix is for display only: GetFormat
            /// still returns the bare format, so the suffix never reaches the tier settings.
            /// </summary>
            public TierLabel(DateTime time, CultureInfo cultureInfo,
                String format, String suffix)
                : this(time, cultureInfo, format)
            {
                this.text += suffix;
            }

            public String GetFormat()
            {
                return format;
            }

            /// <summary>
            /// Read by SetExamples for the example combo, at the same index where GetFormat's value
            /// goes into the format combo.
            /// </summary>
            public String GetDisplayText()
            {
                return text;
            }
        }
        #endregion

        #region list of formats
        /// <summary>
        /// One list of sample formats per timescale unit, indexed by the unit's integer value,
        /// which is 8 minus the units combo index. LoadSettings allocates one slot per
        /// TimescaleUnits value and fills slots 0 to 8; SetExamples reads them.
        /// </summary>
        private List<TierLabel>[] tformatLists;
        #endregion

        /// <summary>
        /// The view being edited. It is assigned only in LoadSettings and is used by OnShown,
        /// OnFormClosed, btnOK_Click and SetExample, so LoadSettings must run before the form is
        /// shown.
        /// </summary>
        private RenvaLin view;

        /// <summary>
        /// Fixed sample moment that every example text is rendered from, both in the prebuilt
        /// TierLabel lists and in the live preview of SetExample.
        /// </summary>
        private DateTime otime;

        /// <summary>
        /// Set to true by every edit handler. LoadSettings resets it to false at its end, because
        /// loading values into the controls fires those same handlers. btnOK_Click reads it to
        /// decide whether to apply anything.
        /// </summary>
        private bool ready;

        #region controls
        private IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private CheckBox chkTopTier;
        private CheckBox chkMiddleTier;
        private CheckBox chkBottomTier;
        private GroupBox groupBox1;
        private TabControl tabControl1;
        private TabPage tpTopTier;
        private TabPage tpMiddleTier;
        private TabPage tpBottomTier;
        /// <summary>
        /// Units combos list the nine unit names in the order the constructor adds them, years
        /// first. The selected index maps to TimescaleUnits as 8 minus the index.
        /// </summary>
        private ComboBox cbTopUnits;
        private Label label3;
        private ComboBox cbMiddleUnits;
        private Label label4;
        private ComboBox cbBottomUnits;
        private Label label5;
        private NumericUpDown numBottomCount;
        private Label label6;
        private NumericUpDown numBottomMinWidth;
        private Label label7;
        private NumericUpDown numTopMinWidth;
        private Label label10;
        private NumericUpDown numTopCount;
        private Label label11;
        private NumericUpDown numMiddleMinWidth;
        private Label label8;
        private NumericUpDown numMiddleCount;
        private Label label9;
        private Label label12;
        /// <summary>
        /// Instant combos: the selected index is cast directly to ScaleLabelInstant, so the item
        /// order must follow that enum's numeric order.
        /// </summary>
        private ComboBox cbTopInstant;
        /// <summary>
        /// Align combos: the index is cast directly to ScaleLabelAlignment, so the constructor's
        /// item order must match that enum.
        /// </summary>
        private ComboBox cbTopAlign;
        private Label label13;
        private Label label14;
        /// <summary>
        /// Format combos are editable. The text may be any format string, not only a list item, and
        /// every text change refreshes the example.
        /// </summary>
        private ComboBox cbTopFormat;
        private Label label16;
        private ComboBox cbMiddleFormat;
        private ComboBox cbMiddleAlign;
        private Label label17;
        private ComboBox cbMiddleInstant;
        private Label label18;
        private Label label20;
        private ComboBox cbBottomFormat;
        private ComboBox cbBottomAlign;
        private Label label21;
        private ComboBox cbBottomInstant;
        private Label label22;
        /// <summary>
        /// Example combos hold sample texts parallel to the format combo's items. Choosing one
        /// copies its index to the format combo.
        /// </summary>
        private ComboBox cbTopExample;
        private Label label15;
        private ComboBox cbMiddleExample;
        private Label label19;
        private ComboBox cbBottomExample;
        private Label label23;
        private TabPage tpAppearance;
        /// <summary>
        /// chkShowNWT, chkShowToday and chkShowStartFinish each have a matching color picker. The
        /// picker's color is loaded and saved even when its checkbox is unchecked.
        /// </summary>
        private CheckBox chkShowNWT;
        private CheckBox chkShowToday;
        private ColorPicker cpTodayColor;
        private ColorPicker cpNWTColor;
        private CheckBox chkShowStartFinish;
        private ColorPicker cpMarqueeColor;
        private Label label26;
        private ColorPicker cpStartFinishColor;
        /// <summary>
        /// Per-tier fiscal-year flags, loaded from ScaleTier.UseFiscalYear and saved to
        /// TierSettings.UseFiscalYear.
        /// </summary>
        private CheckBox chkUseFYTop;
        private CheckBox chkUseFYMiddle;
        private CheckBox chkUseFYBottom;
        #endregion

        #region constructor
        /// <summary>
        /// The order matters. InitializeComponent creates the controls, InitUI replaces their
        /// built-in texts with localized strings, and then all tab pages are removed. Pages come
        /// back only for visible tiers, when ShowTierCheckedChanged or LoadSettings adds them.
        /// </summary>
        public TimescaleForm()
        {
            InitializeComponent();
            InitUI();
            tabControl1.TabPages.Clear();

            // The units list must stay in this order. Combo index i maps to unit value 8 - i, so
            // the first item (years) is value 8 and the last (minutes) is value 0, and btnOK_Click
            // compares those values.
            List<String> items = new List<String>();
            items.Add(Strings.Timescale.Units_Years);
            items.Add(Strings.Timescale.Units_HalfYears);
            items.Add(Strings.Timescale.Units_Quarters);
            items.Add(Strings.Timescale.Units_Months);
            items.Add(Strings.Timescale.Units_ThirdsOfMonths);
            items.Add(Strings.Timescale.Units_Weeks);
            items.Add(Strings.Timescale.Units_Days);
            items.Add(Strings.Timescale.Units_Hours);
            items.Add(Strings.Timescale.Units_Minutes);

            // The three tiers' collections receive the same strings in one loop, so all three
            // combos list them in the same order and one index means the same unit on every tier.
            ComboBox.ObjectCollection itemsTop, itemsMid, itemsBot;
            itemsTop = cbTopUnits.Items;
            itemsMid = cbMiddleUnits.Items;
            itemsBot = cbBottomUnits.Items;
            foreach (string item in items)
            {
                itemsTop.Add(item);
                itemsMid.Add(item);
                itemsBot.Add(item);
            }

            // Reused for the instant names. An item's position here is the ScaleLabelInstant value
            // that LoadSettings selects and btnOK_Click casts back.
            items.Clear();
            items.Add(Strings.Timescale.Instant_Start);
            items.Add(Strings.Timescale.Instant_End);
            items.Add(Strings.Timescale.Instant_Middle);
            items.Add(Strings.Timescale.Instant_Range);
            items.Add(Strings.Timescale.Instant_OverlappedRange);
            itemsTop = cbTopInstant.Items;
            itemsMid = cbMiddleInstant.Items;
            itemsBot = cbBottomInstant.Items;
            foreach (string item in items)
            {
                itemsTop.Add(item);
                itemsMid.Add(item);
                itemsBot.Add(item);
            }

            // Alignment names, indexed the same way by ScaleLabelAlignment value.
            items.Clear();
            items.Add(Strings.Timescale.Align_Left);
            items.Add(Strings.Timescale.Align_Center);
            items.Add(Strings.Timescale.Align_Right);
            items.Add(Strings.Timescale.Align_Justify);
            itemsTop = cbTopAlign.Items;
            itemsMid = cbMiddleAlign.Items;
            itemsBot = cbBottomAlign.Items;
            foreach (string item in items)
            {
                itemsTop.Add(item);
                itemsMid.Add(item);
                itemsBot.Add(item);
            }
        }
        #endregion

        #region services
        /// <summary>
        /// Overwrites the English texts set in InitializeComponent with localized strings. Each
        /// tier page's labels get the same set of strings, and the dialog title is set last.
        /// </summary>
        private void InitUI()
        {
            btnCancel.Text = Strings.Common.Cancel;
            btnOK.Text = Strings.Common.OK;
            chkTopTier.Text = Strings.Timescale.Top;
            chkMiddleTier.Text = Strings.Timescale.Middle;
            chkBottomTier.Text = Strings.Timescale.Bottom;
            groupBox1.Text = Strings.Timescale.VisibleTiers;
            tpTopTier.Text = Strings.Timescale.TopTier;
            label15.Text = Strings.Timescale.Example;
            label14.Text = Strings.Timescale.Format;
            label13.Text = Strings.Timescale.LabelAlign;
            label12.Text = Strings.Timescale.LabelInstant;
            label10.Text = Strings.Timescale.MinimalCellWidth;
            label11.Text = Strings.Timescale.Count;
            label3.Text = Strings.Timescale.Units;
            chkUseFYTop.Text = Strings.Timescale.UseFiscalYear;
            tpMiddleTier.Text = Strings.Timescale.MiddleTier;
            label19.Text = Strings.Timescale.Example;
            label16.Text = Strings.Timescale.Format;
            label17.Text = Strings.Timescale.LabelAlign;
            label18.Text = Strings.Timescale.LabelInstant;
            label8.Text = Strings.Timescale.MinimalCellWidth;
            label9.Text = Strings.Timescale.Count;
            label4.Text = Strings.Timescale.Units;
            chkUseFYMiddle.Text = Strings.Timescale.UseFiscalYear;
            tpBottomTier.Text = Strings.Timescale.BottomTier;
            label23.Text = Strings.Timescale.Example;
            label20.Text = Strings.Timescale.Format;
            label21.Text = Strings.Timescale.LabelAlign;
            label22.Text = Strings.Timescale.LabelInstant;
            label7.Text = Strings.Timescale.MinimalCellWidth;
            label6.Text = Strings.Timescale.Count;
            label5.Text = Strings.Timescale.Units;
            chkUseFYBottom.Text = Strings.Timescale.UseFiscalYear;
            tpAppearance.Text = Strings.Timescale.Appearance;
            chkShowNWT.Text = Strings.Timescale.NonworkingBrushColor;
            label26.Text = Strings.Timescale.TaskMarqueeColor;
            chkShowToday.Text = Strings.Timescale.TodayLineColor;
            chkShowStartFinish.Text = Strings.Timescale.ShowStartFinish;
            this.Text = Strings.Timescale.Title;
        }

        /// <summary>
        /// Must be called before the dialog is shown. It stores the view, takes the view's default
        /// font, builds the sample format lists for the view's culture, and then copies the current
        /// timescale and appearance values into the controls. Setting those controls fires their
        /// change handlers, which refill format lists, render examples and set ready; the last line
        /// clears that flag again.
        /// </summary>
        internal void LoadSettings(RenvaLin view)
        {
            this.view = view;
            Font = view.CreateDefaultFont();
            Timescale ts = view.Timescale;
            CultureInfo cultureInfo = view.CultureInfo;
            String culture = cultureInfo.Name;
            // Stored in otime below, so the prebuilt list texts here and the live preview in
            // SetExample render the same moment.
            DateTime otime = new DateTime(2009, 1, 28, 13, 45, 0);

            // One slot per TimescaleUnits value. Each branch below fills slots 0 to 8; any further
            // slot stays null.
            int count = Enum.GetValues(typeof(TimescaleUnits)).Length;
            tformatLists = new List<TierLabel>[count];
            this.otime = otime;
            // The culture name's prefix picks one of four sets of lists ("ko", "zh", "ja" or the
            // default branch). In every branch, the view's CultureInfo still formats the samples.
            if (culture.StartsWith("ko"))
            {
                // Slot 0 is shown for units combo index 8, the last units item. In general slot i
                // is shown for combo index 8 - i, so slot 8 belongs to the first units item.
                List<TierLabel> tformats = new List<TierLabel>();
                tformatLists[0] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "tt a:ii"));
                tformats.Add(new TierLabel(otime, cultureInfo, "uu:ii", " (00...23)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "i"));

                tformats = new List<TierLabel>();
                tformatLists[1] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnn d, tt a"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d, tt a"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d tt a"));
                tformats.Add(new TierLabel(otime, cultureInfo, "tt a:ii"));
                tformats.Add(new TierLabel(otime, cultureInfo, "tt a"));
                tformats.Add(new TierLabel(otime, cultureInfo, "a"));
                tformats.Add(new TierLabel(otime, cultureInfo, "uu:ii", " (00...23)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "uu", " (00...23)"));

                // Slot 2 belongs to combo index 6. The order of entries here is the order offered
                // in the drop-down, and the first entry is selected when the current format text
                // is not found.
                tformats = new List<TierLabel>();
                tformatLists[2] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "wd"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "wwww"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "sd"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www m/d/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d"));
                // The suffix marks the entry only in the example combo; the saved format is the
                // string before it.
                tformats.Add(new TierLabel(otime, cultureInfo, "d'일'", " (달의 날)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy'년' b", " (년의 날)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "b \\'yy", " (년의 날)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "b", " (년의 날)"));

                // Slot 3 belongs to combo index 5. As in every slot, each entry pairs a format
                // with its rendered sample.
                tformats = new List<TierLabel>();
                tformatLists[3] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn d, yyyy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn d'일'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "sd"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "d'일'", " (달의 날)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www m/d/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy k"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy k"));
                tformats.Add(new TierLabel(otime, cultureInfo, "k", " (주올해의)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www k"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w{1,2,3,4,5,6,7} k", " (일 주)"));

                tformats = new List<TierLabel>();
                tformatLists[4] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "d'일'", " (달의 날)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "e{B,M,E}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "e{시작,중간,끝}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/e{B,M,E}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn e{시작,중간,끝}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn e{B,M,E}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "sd"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/e{B,M,E}/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn e{B,M,E}, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn d, yyyy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy'년' nnnn e{시작,중간,끝}"));

                tformats = new List<TierLabel>();
                tformatLists[5] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn yyyy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/yy"));

                tformats = new List<TierLabel>();
                tformatLists[6] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "'올' q{1,2,3,4} '분기'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy'년 올' q{1,2,3,4} '분기'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'Qtr' q"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'Q'q \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'Q'q"));
                tformats.Add(new TierLabel(otime, cultureInfo, "q"));
                tformats.Add(new TierLabel(otime, cultureInfo, "q'Q'yy"));

                tformats = new List<TierLabel>();
                tformatLists[7] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "'년' h{상,하}'반기'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy'년' h{상,하}'반기'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "h{상,하}'반기'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'H'h \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'H'h"));
                tformats.Add(new TierLabel(otime, cultureInfo, "h"));
                tformats.Add(new TierLabel(otime, cultureInfo, "h'H'yy"));

                tformats = new List<TierLabel>();
                tformatLists[8] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "sy"));
            }
            else if (culture.StartsWith("zh"))
            {
                // Same slot layout as the "ko" branch. Entries at the same position can hold
                // different formats between branches.
                List<TierLabel> tformats = new List<TierLabel>();
                tformatLists[0] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "tt a:ii"));
                tformats.Add(new TierLabel(otime, cultureInfo, "uu:ii", " (00...23)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "i"));

                tformats = new List<TierLabel>();
                tformatLists[1] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnn d, tt a"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d, tt a"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d tt a"));
                tformats.Add(new TierLabel(otime, cultureInfo, "tt a:ii"));
                tformats.Add(new TierLabel(otime, cultureInfo, "tt a"));
                tformats.Add(new TierLabel(otime, cultureInfo, "a"));
                tformats.Add(new TierLabel(otime, cultureInfo, "uu:ii", " (00...23)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "uu", " (00...23)"));

                tformats = new List<TierLabel>();
                tformatLists[2] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "wd"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "wwww"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "sd"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www m/d/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "d'日'", " (月的一天)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "b yyyy", " (年中的一天)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "b \\'yy", " (年中的一天)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "b", " (年中的一天)"));

                tformats = new List<TierLabel>();
                tformatLists[3] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn d, yyyy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "sd"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "d'日'", " (月的一天)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www m/d/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy k"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy k"));
                tformats.Add(new TierLabel(otime, cultureInfo, "k", " (星期的一年)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www k"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w{1,2,3,4,5,6,7} k", " (日 周)"));

                tformats = new List<TierLabel>();
                tformatLists[4] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "d'日'", " (月的一天)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "e{B,M,E}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "e{上旬,中旬,下旬}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/e{B,M,E}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnne{上旬,中旬,下旬}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn e{B,M,E}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "sd"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/e{B,M,E}/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn e{B,M,E}, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn d, yyyy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy'年'nnnne{上旬,中旬,下旬}"));

                tformats = new List<TierLabel>();
                tformatLists[5] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn yyyy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/yy"));

                tformats = new List<TierLabel>();
                tformatLists[6] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "q{第一,第二,第三,第四}'季度'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy'年'q{第一,第二,第三,第四}'季度'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'Qtr' q"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'Q'q \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'Q'q"));
                tformats.Add(new TierLabel(otime, cultureInfo, "q"));
                tformats.Add(new TierLabel(otime, cultureInfo, "q'Q'yy"));

                tformats = new List<TierLabel>();
                tformatLists[7] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "h{上,下}'半年'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy'年'h{上,下}'半'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "h{上,下}'半'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'H'h \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'H'h"));
                tformats.Add(new TierLabel(otime, cultureInfo, "h"));
                tformats.Add(new TierLabel(otime, cultureInfo, "h'H'yy"));

                tformats = new List<TierLabel>();
                tformatLists[8] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "sy"));
            }
            else if (culture.StartsWith("ja"))
            {
                // In this branch, slots 2, 6 and 7 have different lengths than in the default
                // branch, so a position in one culture's list need not match the same position in
                // another. SetExamples therefore matches the current text with FindStringExact,
                // not by position.
                List<TierLabel> tformats = new List<TierLabel>();
                tformatLists[0] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "tt a:ii"));
                tformats.Add(new TierLabel(otime, cultureInfo, "uu:ii", " (00...23)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "i"));

                tformats = new List<TierLabel>();
                tformatLists[1] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "n d w, tt a"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n d, tt a'時'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d tt a"));
                tformats.Add(new TierLabel(otime, cultureInfo, "tt a:ii"));
                tformats.Add(new TierLabel(otime, cultureInfo, "tt a"));
                tformats.Add(new TierLabel(otime, cultureInfo, "a"));
                tformats.Add(new TierLabel(otime, cultureInfo, "uu:ii", " (00...23)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "uu", " (00...23)"));

                tformats = new List<TierLabel>();
                tformatLists[2] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "'yy, n, d, w"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn d'日' (www)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n d w"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n d wwww"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d w"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d wwww"));
                tformats.Add(new TierLabel(otime, cultureInfo, "d w"));
                tformats.Add(new TierLabel(otime, cultureInfo, "d wwww"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy, nnn, d,"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "wwww"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yy/m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "sd"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yy/mm/d w"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "d'日'", " (日にち)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy'年' '第'b'日'", " (年間通算日)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "b \\'yy", "(年間通算日)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'第'b'日'", " (年間通算日)"));

                tformats = new List<TierLabel>();
                tformatLists[3] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy'年'nnd'日'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy, nnn, d,"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nn d '日'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yy/m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "sd"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "d'日'", " (日にち)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "d w"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yy/mm/d w"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy, n, d, w"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnd'日' w"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n d w"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n d wwww"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d w"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d wwww"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy k"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy k"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'第'k'週'", "(年間通算週)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "k w"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'第'k'週' w{1,2,3,4,5,6,7} '日'", " (週間通算日)"));

                tformats = new List<TierLabel>();
                tformatLists[4] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "d'日'", " (日にち)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "e{B,M,E}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "e{上旬,中旬,下旬}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/e{B,M,E}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nn e{上旬,中旬,下旬}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n e{B,M,E}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nn d'日'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yy/m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "sd"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yy/m/e{B,M,E}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy, nnn, d,"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy, n, e{B,M,E}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy'年'nnd'日'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy'年'nne{上旬,中旬,下旬}"));

                tformats = new List<TierLabel>();
                tformatLists[5] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy'年' nn"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy n"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nn"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m'月'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "mm'月'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy m"));

                tformats = new List<TierLabel>();
                tformatLists[6] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "q{第1,第2,第3,第4}'四半期'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy'年' q{第1,第2,第3,第4}'四半期'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'Qtr' q"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy 'Q'q"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'Q'q"));
                tformats.Add(new TierLabel(otime, cultureInfo, "q"));

                tformats = new List<TierLabel>();
                tformatLists[7] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "h{上,下}'半期'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy'年' h{上,下}'期'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "h{上,下}'期'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy 'H'h"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'H'h"));
                tformats.Add(new TierLabel(otime, cultureInfo, "h"));

                tformats = new List<TierLabel>();
                tformatLists[8] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "sy"));
            }
            else
            {
                // Default branch for every culture name that does not start with "ko", "zh" or
                // "ja". Its hour formats order the tokens as "a:ii tt", where the other branches
                // use "tt a:ii".
                List<TierLabel> tformats = new List<TierLabel>();
                tformatLists[0] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "a:ii tt"));
                tformats.Add(new TierLabel(otime, cultureInfo, "uu:ii", " (00...23)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "i"));

                tformats = new List<TierLabel>();
                tformatLists[1] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnn d, a tt"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d, a tt"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d a tt"));
                tformats.Add(new TierLabel(otime, cultureInfo, "a:ii tt"));
                tformats.Add(new TierLabel(otime, cultureInfo, "a tt"));
                tformats.Add(new TierLabel(otime, cultureInfo, "a"));
                tformats.Add(new TierLabel(otime, cultureInfo, "uu:ii", " (00...23)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "uu", " (00...23)"));

                tformats = new List<TierLabel>();
                tformatLists[2] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "wd"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "wwww"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "sd"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www m/d/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "d", " (Day of Month)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "b yyyy", " (Day of Year)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "b \\'yy", " (Day of Year)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "b", " (Day of Year)"));

                tformats = new List<TierLabel>();
                tformatLists[3] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn d, yyyy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "sd"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "d", " (Day of Month)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www m/d/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w n d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "ww m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy k"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy k"));
                tformats.Add(new TierLabel(otime, cultureInfo, "k", " (Week of Year)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "www k"));
                tformats.Add(new TierLabel(otime, cultureInfo, "w{1,2,3,4,5,6,7} k", " (Day Week)"));

                tformats = new List<TierLabel>();
                tformatLists[4] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "d", " (Day of Month)"));
                tformats.Add(new TierLabel(otime, cultureInfo, "e{B,M,E}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "e{Beginning,Middle,End}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/e{B,M,E}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn e{Beginning,Middle,End}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn e{B,M,E}"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn d"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/d/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "sd"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/e{B,M,E}/yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn d, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn e{B,M,E}, \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn d, yyyy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn e{Beginning,Middle,End} yyyy"));

                tformats = new List<TierLabel>();
                tformatLists[5] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn yyyy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnnn"));
                tformats.Add(new TierLabel(otime, cultureInfo, "nnn"));
                tformats.Add(new TierLabel(otime, cultureInfo, "n"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "m/yy"));

                tformats = new List<TierLabel>();
                tformatLists[6] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "q{1st,2nd,3rd,4th} 'Quarter'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'Qtr' q, yyyy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'Qtr' q"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'Q'q \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'Q'q"));
                tformats.Add(new TierLabel(otime, cultureInfo, "q"));
                tformats.Add(new TierLabel(otime, cultureInfo, "q'Q'yy"));

                tformats = new List<TierLabel>();
                tformatLists[7] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "h{1st,2nd} 'Half'"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'Half' h, yyyy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'Half' h"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'H'h \\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "'H'h"));
                tformats.Add(new TierLabel(otime, cultureInfo, "h"));
                tformats.Add(new TierLabel(otime, cultureInfo, "h'H'yy"));

                tformats = new List<TierLabel>();
                tformatLists[8] = tformats;
                tformats.Add(new TierLabel(otime, cultureInfo, "yyyy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "\\'yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "yy"));
                tformats.Add(new TierLabel(otime, cultureInfo, "sy"));
            }

            ComboBoxNativeHelper.TrackComboBox(cbMiddleFormat);
            ComboBoxNativeHelper.TrackComboBox(cbBottomFormat);
            ComboBoxNativeHelper.TrackComboBox(cbTopFormat);

            // Each tier's units index is set before its format text. The SelectedIndexChanged
            // handler refills the format list and may select its first item, and the later Text
            // assignment then restores the tier's own format.
            ScaleTier tts = ts.TopTier;
            chkTopTier.Checked = tts.Visible;
            // Inverse of the mapping in btnOK_Click: a unit value of 5 selects combo index 3, and
            // index 3 maps back to 5.
            cbTopUnits.SelectedIndex = 8 - (int)tts.Units;
            numTopCount.Value = tts.Count;
            numTopMinWidth.Value = tts.MinWidth;
            chkUseFYTop.Checked = tts.UseFiscalYear;
            // Assigning SelectedIndex in code does not raise SelectionChangeCommitted, so the
            // instant and align assignments do not set ready; only their index equals the enum
            // value.
            cbTopInstant.SelectedIndex =
                (int)(ScaleLabelInstant)tts.Instant;
            cbTopAlign.SelectedIndex =
                (int)(ScaleLabelAlignment)tts.Align;
            // Fires TopFormatTextChangedHandler, which renders the example and sets ready to true;
            // that is why ready is reset at the end.
            cbTopFormat.Text = tts.Format;

            // The middle tier is loaded the same way: units first, so the list refill happens
            // before the format text is restored.
            ScaleTier mts = ts.MiddleTier;
            chkMiddleTier.Checked = mts.Visible;
            cbMiddleUnits.SelectedIndex = 8 - (int)mts.Units;
            numMiddleCount.Value = mts.Count;
            numMiddleMinWidth.Value = mts.MinWidth;
            chkUseFYMiddle.Checked = mts.UseFiscalYear;
            cbMiddleInstant.SelectedIndex = (int)mts.Instant;
            cbMiddleAlign.SelectedIndex = (int)mts.Align;
            cbMiddleFormat.Text = mts.Format;

            // The bottom tier is loaded the same way as the other two.
            ScaleTier bts = ts.BottomTier;
            chkBottomTier.Checked = bts.Visible;
            cbBottomUnits.SelectedIndex = 8 - (int)bts.Units;
            numBottomCount.Value = bts.Count;
            numBottomMinWidth.Value = bts.MinWidth;
            chkUseFYBottom.Checked = bts.UseFiscalYear;
            cbBottomInstant.SelectedIndex = (int)bts.Instant;
            cbBottomAlign.SelectedIndex = (int)bts.Align;
            cbBottomFormat.Text = bts.Format;

            // Appearance values are copied as they are. Each color is loaded even when its
            // checkbox is unchecked, and btnOK_Click saves it the same way.
            chkShowToday.Checked = view.ShowToday;
            cpTodayColor.Color = view.TodayLineColor;
            chkShowNWT.Checked = view.ShowNonworkingTime;
            cpNWTColor.Color = view.NonworkingTimeColor;
            chkShowStartFinish.Checked = view.ShowStartFinish;
            cpStartFinishColor.Color = view.StartFinishLineColor;
            cpMarqueeColor.Color = view.MarqueeColor;

            // ShowTierCheckedChanged adds pages only when a tier checkbox changes state. If no
            // tier is visible, none of the three checkboxes left its initial unchecked state, so
            // the page list is still empty; the appearance page is added here so the dialog shows
            // at least one page.
            if (tabControl1.TabPages.Count == 0)
            {
                tabControl1.TabPages.Add(tpAppearance);
            }
            // Loading values fired TextChanged, ValueChanged and CheckedChanged handlers that set
            // ready. Clearing it here means only later user edits count as changes.
            ready = false;
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Timescale layout is suspended once the dialog is visible, so edits do not relayout the
        /// chart. OnFormClosed resumes it, however the dialog closes. The validation-error path
        /// of btnOK_Click leaves it suspended, because the dialog stays open.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // view is assigned only by LoadSettings, so the dialog must not be shown before that
            // call.
            view.SuspendTimescaleLayout();
        }

        /// <summary>
        /// Resumes the timescale layout that OnShown suspended, after any command that OK ran.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);

            view.ResumeTimescaleLayout();
        }

        // Approve settings.
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Moving focus to the OK button takes it away from the edited control first. A number
            // typed but not yet committed in a NumericUpDown is then applied and raises
            // ValueChanged before ready is read.
            ActiveControl = btnOK;
            // ready is false when nothing has changed since LoadSettings. In that case no command
            // is built and no undo step is recorded.
            if (!ready)
            {
                Close();
                return;
            }

            // Maps the combo index back to a unit value as 8 - index: index 0 gives 8, and index 8
            // gives 0.
            TimescaleUnits topUnits = (TimescaleUnits)(8 - cbTopUnits.SelectedIndex);
            TimescaleUnits midUnits = (TimescaleUnits)(8 - cbMiddleUnits.SelectedIndex);
            TimescaleUnits botUnits = (TimescaleUnits)(8 - cbBottomUnits.SelectedIndex);
            bool topTierVisible = chkTopTier.Checked;
            bool middleTierVisible = chkMiddleTier.Checked;
            bool bottomTierVisible = chkBottomTier.Checked;

            // When the top tier is hidden, the comparison starts from TimescaleUnits.Years instead
            // of the top tier's units.
            TimescaleUnits topmostUnits =
                (topTierVisible) ? topUnits : TimescaleUnits.Years;
            // All checks run before returning. If both lower tiers fail, the bottom tier's page
            // and units combo end up selected, because they are set last.
            bool error = false;
            if (middleTierVisible)
            {
                // A lower tier may use the same unit value as the tier above, but not a larger
                // one. Example: top index 3 gives 5 and middle index 5 gives 3; 3 > 5 is false, so
                // the check passes. Middle index 1 gives 7, and 7 > 5 fails.
                if (midUnits > topmostUnits)
                {
                    tabControl1.SelectedTab = tpMiddleTier;
                    ActiveControl = cbMiddleUnits;
                    error = true;
                }
                // The middle units become the limit even when they just failed, so the bottom tier
                // is compared with the middle tier, not the top one.
                topmostUnits = midUnits;
            }
            // When the middle tier is hidden, the bottom tier is compared with the top tier's
            // units, or with Years if the top tier is hidden too.
            if (bottomTierVisible && botUnits > topmostUnits)
            {
                tabControl1.SelectedTab = tpBottomTier;
                ActiveControl = cbBottomUnits;
                error = true;
            }
            // On error nothing is applied and ready stays true, so a later OK click runs the
            // checks again.
            if (error)
            {
                MessageBox.Show(
                    Strings.Timescale.UnitSizeMismatch,
                    Strings.Timescale.Title, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            // Snapshot of the view's current settings, taken before the new ones are built, so the
            // command receives both states.
            TimescaleSettings oldSettings = new TimescaleSettings(this.view);
            // Filled entirely from the controls, including hidden tiers, whose units, counts and
            // formats are stored with Visible set to false.
            TimescaleSettings st = new TimescaleSettings();
            TierSettings stt = st.GetTopmostTier();
            stt.Visible = topTierVisible;
            stt.Units = topUnits;
            // The NumericUpDown maximums (at most 10000000) keep these decimals within Int32
            // range.
            stt.Count = Convert.ToInt32(numTopCount.Value);
            stt.MinWidth = Convert.ToInt32(numTopMinWidth.Value);
            stt.UseFiscalYear = chkUseFYTop.Checked;
            // The index-to-enum casts rely on the item order the constructor added.
            stt.Instant = (ScaleLabelInstant)cbTopInstant.SelectedIndex;
            stt.Align = (ScaleLabelAlignment)cbTopAlign.SelectedIndex;
            // The format text is saved as typed, without trimming, although SetExample trims it
            // for the preview.
            stt.Format = cbTopFormat.Text;
            TierSettings mst = st.GetMiddleTier();
            mst.Visible = middleTierVisible;
            mst.Units = midUnits;
            mst.Count = Convert.ToInt32(numMiddleCount.Value);
            mst.MinWidth = Convert.ToInt32(numMiddleMinWidth.Value);
            mst.UseFiscalYear = chkUseFYMiddle.Checked;
            mst.Instant = (ScaleLabelInstant)cbMiddleInstant.SelectedIndex;
            mst.Align = (ScaleLabelAlignment)cbMiddleAlign.SelectedIndex;
            mst.Format = cbMiddleFormat.Text;
            TierSettings bst = st.GetBottomTier();
            bst.Visible = bottomTierVisible;
            bst.Units = botUnits;
            bst.Count = Convert.ToInt32(numBottomCount.Value);
            bst.MinWidth = Convert.ToInt32(numBottomMinWidth.Value);
            bst.UseFiscalYear = chkUseFYBottom.Checked;
            bst.Instant = (ScaleLabelInstant)cbBottomInstant.SelectedIndex;
            bst.Align = (ScaleLabelAlignment)cbBottomAlign.SelectedIndex;
            bst.Format = cbBottomFormat.Text;
            // The appearance values are set on TimescaleSettings itself, not on a tier.
            st.ShowToday = chkShowToday.Checked;
            st.TodayLineColor = cpTodayColor.Color;
            st.ShowNonworkingTime = chkShowNWT.Checked;
            st.NonworkingTimeColor = cpNWTColor.Color;
            st.ShowStartFinish = chkShowStartFinish.Checked;
            st.StartFinishLineColor = cpStartFinishColor.Color;
            st.MarqueeColor = cpMarqueeColor.Color;
            // The command is executed before layout is resumed on closing, so the timescale is
            // laid out once with all the new values.
            new ReplaceA5ValueCommand(this.view, oldSettings, st).Execute();
            Close();
        }

        // Marks the settings as changed.
        private void ValueChangedHandler(object sender, EventArgs e)
        {
            ready = true;
        }

        // Marks the settings as changed.
        private void CheckedChangedHandler(object sender, EventArgs e)
        {
            ready = true;
        }

        // Shows the tab pages of the visible tiers.
        private void ShowTierCheckedChanged(object sender, EventArgs e)
        {
            // Rebuilds the page list from scratch in a fixed order (top, middle, bottom, then
            // appearance), so the page order does not depend on which box changed. All three tier
            // checkboxes are hooked to this handler, so LoadSettings' assignments run it too.
            TabControl.TabPageCollection tpcol = tabControl1.TabPages;
            tpcol.Clear();
            if (chkTopTier.Checked)
            {
                tpcol.Add(tpTopTier);
            }
            if (chkMiddleTier.Checked)
            {
                tpcol.Add(tpMiddleTier);
            }
            if (chkBottomTier.Checked)
            {
                tpcol.Add(tpBottomTier);
            }
            tpcol.Add(tpAppearance);
            // A change in tier visibility counts as an edit, so OK will apply it.
            ready = true;
        }

        /// <summary>
        /// Refills formatCB and exampleCB from the same TierLabel list, so item i of one matches
        /// item i of the other. index is the unit value (8 minus the units combo index); a negative
        /// index leaves both lists empty. Drawing is suspended on both combos while they are
        /// cleared and filled.
        /// </summary>
        private void SetExamples(ComboBox formatCB, ComboBox exampleCB,
            int index)
        {
            formatCB.BeginUpdate();
            exampleCB.BeginUpdate();
            ComboBox.ObjectCollection fitems = formatCB.Items;
            ComboBox.ObjectCollection eitems = exampleCB.Items;
            fitems.Clear();
            eitems.Clear();
            if (index >= 0)
            {
                foreach (TierLabel tf in tformatLists[index])
                {
                    fitems.Add(tf.GetFormat());
                    eitems.Add(tf.GetDisplayText());
                }
            }

            formatCB.EndUpdate();
            exampleCB.EndUpdate();
            // Keeps a typed format that exactly matches an item (FindStringExact ignores case).
            // Otherwise it selects the first format, which changes the text and, through the
            // TextChanged handler, updates the example and sets ready. An empty list leaves the
            // text as it is.
            if (formatCB.Items.Count > 0 &&
                formatCB.FindStringExact(formatCB.Text) == -1)
            {
                formatCB.SelectedIndex = 0;
            }
        }

        // Enumerate available formats.
        private void TopUnitsSelectedIndexChangedHandler(object sender,
            EventArgs e)
        {
            // Runs on every SelectedIndexChanged, including the assignment in LoadSettings, so the
            // format list always belongs to the selected unit.
            SetExamples(cbTopFormat, cbTopExample, 8 - cbTopUnits.SelectedIndex);
        }

        private void MiddleUnitsSelectedIndexChangedHandler(object sender,
            EventArgs e)
        {
            SetExamples(cbMiddleFormat, cbMiddleExample, 8 - cbMiddleUnits.SelectedIndex);
        }

        private void BottomUnitsSelectedIndexChangedHandler(object sender,
            EventArgs e)
        {
            SetExamples(cbBottomFormat, cbBottomExample, 8 - cbBottomUnits.SelectedIndex);
        }

        /// <summary>
        /// Trims the typed format and renders otime with the view's culture into the example
        /// combo's text; an empty or blank format clears the example. Runs on each keystroke and
        /// each list selection in the format combo, and always marks the settings as changed.
        /// </summary>
        private void SetExample(ComboBox formatCB, ComboBox exampleCB)
        {
            String text = formatCB.Text.Trim();
            if (text.Length > 0)
            {
                // Only the example combo's Text is set, so its selected item can differ from what
                // is shown while the user types.
                exampleCB.Text = GanttHelpers.FormatDate(otime, text, view.CultureInfo);
            }
            else
            {
                exampleCB.Text = String.Empty;
            }
            ready = true;
        }

        private void TopFormatTextChangedHandler(object sender, EventArgs e)
        {
            SetExample(cbTopFormat, cbTopExample);
        }

        private void MiddleFormatTextChangedHandler(object sender, EventArgs e)
        {
            SetExample(cbMiddleFormat, cbMiddleExample);
        }

        private void BottomFormatTextChangedHandler(object sender, EventArgs e)
        {
            SetExample(cbBottomFormat, cbBottomExample);
        }

        /// <summary>
        /// Copies the first combo's selected index to the second; a negative index (no selection)
        /// changes nothing. Callers pass the example combo first, so picking an example selects the
        /// format at the same position. That combo's TextChanged handler then refreshes the example
        /// text and sets ready.
        /// </summary>
        private void SetFormatIndex(ComboBox formatCB, ComboBox exampleCB)
        {
            int index = formatCB.SelectedIndex;
            if (index >= 0)
            {
                exampleCB.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Handles SelectionChangeCommitted, which is raised only for user choices, not for
        /// SelectedIndex assignments in code.
        /// </summary>
        private void TopExampleSelectionChangeCommittedHandler(object sender,
            EventArgs e)
        {
            SetFormatIndex(cbTopExample, cbTopFormat);
        }

        private void MiddleExampleSelectionChangeCommittedHandler(object sender,
            EventArgs e)
        {
            SetFormatIndex(cbMiddleExample, cbMiddleFormat);
        }

        private void BottomExampleSelectionChangeCommittedHandler(object sender,
            EventArgs e)
        {
            SetFormatIndex(cbBottomExample, cbBottomFormat);
        }
        #endregion

        #region designer
        /// <summary>
        /// Disposes the components container when disposing and when it is not null, then lets Form
        /// dispose the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and wires the controls. Unit combos raise SetExamples on SelectedIndexChanged and
        /// mark changes on SelectionChangeCommitted. Format combos are editable and call SetExample
        /// on TextChanged, and example combos call SetFormatIndex. Instant, align and units combos
        /// are DropDownList. Counts range from 1 up to 999999 for the top tier and 10000000 for the
        /// others, and minimum widths range from 5 to 500. Tier checkboxes call
        /// ShowTierCheckedChanged, and color pickers mark changes on ColorChangeCommitted. All four
        /// tab pages are added here but removed again by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.chkTopTier = new CheckBox();
            this.chkMiddleTier = new CheckBox();
            this.chkBottomTier = new CheckBox();
            this.cpTodayColor = new ColorPicker();
            this.cpMarqueeColor = new ColorPicker();
            this.cpNWTColor = new ColorPicker();
            this.cpStartFinishColor = new ColorPicker();
            this.groupBox1 = new GroupBox();
            this.tabControl1 = new TabControl();
            this.tpTopTier = new TabPage();
            this.cbTopExample = new ComboBox();
            this.label15 = new Label();
            this.label14 = new Label();
            this.cbTopFormat = new ComboBox();
            this.cbTopAlign = new ComboBox();
            this.label13 = new Label();
            this.cbTopInstant = new ComboBox();
            this.label12 = new Label();
            this.numTopMinWidth = new NumericUpDown();
            this.label10 = new Label();
            this.numTopCount = new NumericUpDown();
            this.label11 = new Label();
            this.cbTopUnits = new ComboBox();
            this.label3 = new Label();
            this.tpMiddleTier = new TabPage();
            this.cbMiddleExample = new ComboBox();
            this.label19 = new Label();
            this.label16 = new Label();
            this.cbMiddleFormat = new ComboBox();
            this.cbMiddleAlign = new ComboBox();
            this.label17 = new Label();
            this.cbMiddleInstant = new ComboBox();
            this.label18 = new Label();
            this.numMiddleMinWidth = new NumericUpDown();
            this.label8 = new Label();
            this.numMiddleCount = new NumericUpDown();
            this.label9 = new Label();
            this.cbMiddleUnits = new ComboBox();
            this.label4 = new Label();
            this.tpBottomTier = new TabPage();
            this.cbBottomExample = new ComboBox();
            this.label23 = new Label();
            this.label20 = new Label();
            this.cbBottomFormat = new ComboBox();
            this.cbBottomAlign = new ComboBox();
            this.label21 = new Label();
            this.cbBottomInstant = new ComboBox();
            this.label22 = new Label();
            this.numBottomMinWidth = new NumericUpDown();
            this.label7 = new Label();
            this.numBottomCount = new NumericUpDown();
            this.label6 = new Label();
            this.cbBottomUnits = new ComboBox();
            this.label5 = new Label();
            this.tpAppearance = new TabPage();
            this.chkShowNWT = new CheckBox();
            this.label26 = new Label();
            this.chkShowToday = new CheckBox();
            this.chkShowStartFinish = new CheckBox();
            this.chkUseFYTop = new CheckBox();
            this.chkUseFYMiddle = new CheckBox();
            this.chkUseFYBottom = new CheckBox();
            this.groupBox1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpTopTier.SuspendLayout();
            ((ISupportInitialize)this.numTopMinWidth).BeginInit();
            ((ISupportInitialize)this.numTopCount).BeginInit();
            this.tpMiddleTier.SuspendLayout();
            ((ISupportInitialize)this.numMiddleMinWidth).BeginInit();
            ((ISupportInitialize)this.numMiddleCount).BeginInit();
            this.tpBottomTier.SuspendLayout();
            ((ISupportInitialize)this.numBottomMinWidth).BeginInit();
            ((ISupportInitialize)this.numBottomCount).BeginInit();
            this.tpAppearance.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(359, 251);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(278, 251);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // chkTopTier
            // 
            this.chkTopTier.AutoSize = true;
            this.chkTopTier.Location = new Point(10, 23);
            this.chkTopTier.Name = "chkTopTier";
            this.chkTopTier.Size = new Size(47, 19);
            this.chkTopTier.TabIndex = 0;
            this.chkTopTier.Text = "Top";
            this.chkTopTier.UseVisualStyleBackColor = true;
            this.chkTopTier.CheckedChanged += new EventHandler(this.ShowTierCheckedChanged);
            // 
            // chkMiddleTier
            // 
            this.chkMiddleTier.AutoSize = true;
            this.chkMiddleTier.Location = new Point(90, 23);
            this.chkMiddleTier.Name = "chkMiddleTier";
            this.chkMiddleTier.Size = new Size(63, 19);
            this.chkMiddleTier.TabIndex = 1;
            this.chkMiddleTier.Text = "Middle";
            this.chkMiddleTier.UseVisualStyleBackColor = true;
            this.chkMiddleTier.CheckedChanged += new EventHandler(this.ShowTierCheckedChanged);
            // 
            // chkBottomTier
            // 
            this.chkBottomTier.AutoSize = true;
            this.chkBottomTier.Location = new Point(170, 23);
            this.chkBottomTier.Name = "chkBottomTier";
            this.chkBottomTier.Size = new Size(66, 19);
            this.chkBottomTier.TabIndex = 2;
            this.chkBottomTier.Text = "Bottom";
            this.chkBottomTier.UseVisualStyleBackColor = true;
            this.chkBottomTier.CheckedChanged += new EventHandler(this.ShowTierCheckedChanged);
            // 
            // cpTodayColor
            // 
            this.cpTodayColor.Location = new Point(22, 54);
            this.cpTodayColor.Name = "cpTodayColor";
            this.cpTodayColor.Size = new Size(121, 24);
            this.cpTodayColor.TabIndex = 2;
            this.cpTodayColor.ColorChangeCommitted += new EventHandler(this.ValueChangedHandler);
            // 
            // cpMarqueeColor
            // 
            this.cpMarqueeColor.FormattingEnabled = true;
            this.cpMarqueeColor.Location = new Point(24, 127);
            this.cpMarqueeColor.Name = "cpMarqueeColor";
            this.cpMarqueeColor.Size = new Size(121, 24);
            this.cpMarqueeColor.TabIndex = 4;
            this.cpMarqueeColor.ColorChangeCommitted += new EventHandler(this.ValueChangedHandler);
            // 
            // cpNWTColor
            // 
            this.cpNWTColor.Location = new Point(198, 54);
            this.cpNWTColor.Name = "cpNWTColor";
            this.cpNWTColor.Size = new Size(121, 24);
            this.cpNWTColor.TabIndex = 7;
            this.cpNWTColor.ColorChangeCommitted += new EventHandler(this.ValueChangedHandler);
            // 
            // cpStartFinishColor
            // 
            this.cpStartFinishColor.FormattingEnabled = true;
            this.cpStartFinishColor.Location = new Point(198, 127);
            this.cpStartFinishColor.Name = "cpStartFinishColor";
            this.cpStartFinishColor.Size = new Size(121, 24);
            this.cpStartFinishColor.TabIndex = 10;
            this.cpStartFinishColor.ColorChangeCommitted += new EventHandler(this.ValueChangedHandler);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkMiddleTier);
            this.groupBox1.Controls.Add(this.chkBottomTier);
            this.groupBox1.Controls.Add(this.chkTopTier);
            this.groupBox1.Location = new Point(8, 232);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(258, 50);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Visible Tiers";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpTopTier);
            this.tabControl1.Controls.Add(this.tpMiddleTier);
            this.tabControl1.Controls.Add(this.tpBottomTier);
            this.tabControl1.Controls.Add(this.tpAppearance);
            this.tabControl1.Location = new Point(12, 12);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(422, 212);
            this.tabControl1.TabIndex = 0;
            // 
            // tpTopTier
            // 
            this.tpTopTier.Controls.Add(this.cbTopExample);
            this.tpTopTier.Controls.Add(this.label15);
            this.tpTopTier.Controls.Add(this.label14);
            this.tpTopTier.Controls.Add(this.cbTopFormat);
            this.tpTopTier.Controls.Add(this.cbTopAlign);
            this.tpTopTier.Controls.Add(this.label13);
            this.tpTopTier.Controls.Add(this.cbTopInstant);
            this.tpTopTier.Controls.Add(this.label12);
            this.tpTopTier.Controls.Add(this.numTopMinWidth);
            this.tpTopTier.Controls.Add(this.label10);
            this.tpTopTier.Controls.Add(this.numTopCount);
            this.tpTopTier.Controls.Add(this.label11);
            this.tpTopTier.Controls.Add(this.cbTopUnits);
            this.tpTopTier.Controls.Add(this.label3);
            this.tpTopTier.Controls.Add(this.chkUseFYTop);
            this.tpTopTier.Location = new Point(4, 24);
            this.tpTopTier.Name = "tpTopTier";
            this.tpTopTier.Padding = new Padding(3);
            this.tpTopTier.Size = new Size(414, 184);
            this.tpTopTier.TabIndex = 0;
            this.tpTopTier.Text = "Top Tier";
            this.tpTopTier.UseVisualStyleBackColor = true;
            // 
            // cbTopExample
            // 
            this.cbTopExample.FormattingEnabled = true;
            this.cbTopExample.Location = new Point(15, 146);
            this.cbTopExample.Name = "cbTopExample";
            this.cbTopExample.Size = new Size(225, 23);
            this.cbTopExample.TabIndex = 10;
            this.cbTopExample.SelectionChangeCommitted += new EventHandler(this.TopExampleSelectionChangeCommittedHandler);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new Point(12, 128);
            this.label15.Name = "label15";
            this.label15.Size = new Size(54, 15);
            this.label15.TabIndex = 9;
            this.label15.Text = "Example:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new Point(12, 78);
            this.label14.Name = "label14";
            this.label14.Size = new Size(48, 15);
            this.label14.TabIndex = 7;
            this.label14.Text = "Format:";
            // 
            // cbTopFormat
            // 
            this.cbTopFormat.FormattingEnabled = true;
            this.cbTopFormat.Location = new Point(15, 96);
            this.cbTopFormat.Name = "cbTopFormat";
            this.cbTopFormat.Size = new Size(225, 23);
            this.cbTopFormat.TabIndex = 8;
            this.cbTopFormat.TextChanged += new EventHandler(this.TopFormatTextChangedHandler);
            // 
            // cbTopAlign
            // 
            this.cbTopAlign.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbTopAlign.FormattingEnabled = true;
            this.cbTopAlign.Location = new Point(256, 146);
            this.cbTopAlign.Name = "cbTopAlign";
            this.cbTopAlign.Size = new Size(96, 23);
            this.cbTopAlign.TabIndex = 14;
            this.cbTopAlign.SelectionChangeCommitted += new EventHandler(this.ValueChangedHandler);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new Point(253, 128);
            this.label13.Name = "label13";
            this.label13.Size = new Size(69, 15);
            this.label13.TabIndex = 13;
            this.label13.Text = "Label Align:";
            // 
            // cbTopInstant
            // 
            this.cbTopInstant.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbTopInstant.FormattingEnabled = true;
            this.cbTopInstant.Location = new Point(256, 96);
            this.cbTopInstant.Name = "cbTopInstant";
            this.cbTopInstant.Size = new Size(140, 23);
            this.cbTopInstant.TabIndex = 12;
            this.cbTopInstant.SelectionChangeCommitted += new EventHandler(this.ValueChangedHandler);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new Point(253, 78);
            this.label12.Name = "label12";
            this.label12.Size = new Size(77, 15);
            this.label12.TabIndex = 11;
            this.label12.Text = "Label Instant:";
            // 
            // numTopMinWidth
            // 
            this.numTopMinWidth.Location = new Point(256, 26);
            this.numTopMinWidth.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numTopMinWidth.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.numTopMinWidth.Name = "numTopMinWidth";
            this.numTopMinWidth.Size = new Size(70, 23);
            this.numTopMinWidth.TabIndex = 5;
            this.numTopMinWidth.TextAlign = HorizontalAlignment.Right;
            this.numTopMinWidth.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.numTopMinWidth.ValueChanged += new EventHandler(this.ValueChangedHandler);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(253, 8);
            this.label10.Name = "label10";
            this.label10.Size = new Size(112, 15);
            this.label10.TabIndex = 4;
            this.label10.Text = "Minimal Cell Width:";
            // 
            // numTopCount
            // 
            this.numTopCount.Location = new Point(170, 26);
            this.numTopCount.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
            this.numTopCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numTopCount.Name = "numTopCount";
            this.numTopCount.Size = new Size(70, 23);
            this.numTopCount.TabIndex = 3;
            this.numTopCount.TextAlign = HorizontalAlignment.Right;
            this.numTopCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numTopCount.ValueChanged += new EventHandler(this.ValueChangedHandler);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new Point(167, 8);
            this.label11.Name = "label11";
            this.label11.Size = new Size(43, 15);
            this.label11.TabIndex = 2;
            this.label11.Text = "Count:";
            // 
            // cbTopUnits
            // 
            this.cbTopUnits.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbTopUnits.FormattingEnabled = true;
            this.cbTopUnits.Location = new Point(15, 26);
            this.cbTopUnits.Name = "cbTopUnits";
            this.cbTopUnits.Size = new Size(140, 23);
            this.cbTopUnits.TabIndex = 1;
            this.cbTopUnits.SelectionChangeCommitted += new EventHandler(this.ValueChangedHandler);
            this.cbTopUnits.SelectedIndexChanged += new EventHandler(this.TopUnitsSelectedIndexChangedHandler);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 8);
            this.label3.Name = "label3";
            this.label3.Size = new Size(37, 15);
            this.label3.TabIndex = 0;
            this.label3.Text = "Units:";
            // 
            // tpMiddleTier
            // 
            this.tpMiddleTier.Controls.Add(this.cbMiddleExample);
            this.tpMiddleTier.Controls.Add(this.label19);
            this.tpMiddleTier.Controls.Add(this.label16);
            this.tpMiddleTier.Controls.Add(this.cbMiddleFormat);
            this.tpMiddleTier.Controls.Add(this.cbMiddleAlign);
            this.tpMiddleTier.Controls.Add(this.label17);
            this.tpMiddleTier.Controls.Add(this.cbMiddleInstant);
            this.tpMiddleTier.Controls.Add(this.label18);
            this.tpMiddleTier.Controls.Add(this.numMiddleMinWidth);
            this.tpMiddleTier.Controls.Add(this.label8);
            this.tpMiddleTier.Controls.Add(this.numMiddleCount);
            this.tpMiddleTier.Controls.Add(this.label9);
            this.tpMiddleTier.Controls.Add(this.cbMiddleUnits);
            this.tpMiddleTier.Controls.Add(this.label4);
            this.tpMiddleTier.Controls.Add(this.chkUseFYMiddle);
            this.tpMiddleTier.Location = new Point(4, 24);
            this.tpMiddleTier.Name = "tpMiddleTier";
            this.tpMiddleTier.Padding = new Padding(3);
            this.tpMiddleTier.Size = new Size(414, 184);
            this.tpMiddleTier.TabIndex = 1;
            this.tpMiddleTier.Text = "Middle Tier";
            this.tpMiddleTier.UseVisualStyleBackColor = true;
            // 
            // cbMiddleExample
            // 
            this.cbMiddleExample.FormattingEnabled = true;
            this.cbMiddleExample.Location = new Point(15, 146);
            this.cbMiddleExample.Name = "cbMiddleExample";
            this.cbMiddleExample.Size = new Size(225, 23);
            this.cbMiddleExample.TabIndex = 10;
            this.cbMiddleExample.SelectionChangeCommitted += new EventHandler(this.MiddleExampleSelectionChangeCommittedHandler);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new Point(12, 128);
            this.label19.Name = "label19";
            this.label19.Size = new Size(54, 15);
            this.label19.TabIndex = 9;
            this.label19.Text = "Example:";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new Point(12, 78);
            this.label16.Name = "label16";
            this.label16.Size = new Size(48, 15);
            this.label16.TabIndex = 7;
            this.label16.Text = "Format:";
            // 
            // cbMiddleFormat
            // 
            this.cbMiddleFormat.FormattingEnabled = true;
            this.cbMiddleFormat.Location = new Point(15, 96);
            this.cbMiddleFormat.Name = "cbMiddleFormat";
            this.cbMiddleFormat.Size = new Size(225, 23);
            this.cbMiddleFormat.TabIndex = 8;
            this.cbMiddleFormat.TextChanged += new EventHandler(this.MiddleFormatTextChangedHandler);
            // 
            // cbMiddleAlign
            // 
            this.cbMiddleAlign.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbMiddleAlign.FormattingEnabled = true;
            this.cbMiddleAlign.Location = new Point(256, 146);
            this.cbMiddleAlign.Name = "cbMiddleAlign";
            this.cbMiddleAlign.Size = new Size(96, 23);
            this.cbMiddleAlign.TabIndex = 14;
            this.cbMiddleAlign.SelectionChangeCommitted += new EventHandler(this.ValueChangedHandler);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new Point(253, 128);
            this.label17.Name = "label17";
            this.label17.Size = new Size(69, 15);
            this.label17.TabIndex = 13;
            this.label17.Text = "Label Align:";
            // 
            // cbMiddleInstant
            // 
            this.cbMiddleInstant.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbMiddleInstant.FormattingEnabled = true;
            this.cbMiddleInstant.Location = new Point(256, 96);
            this.cbMiddleInstant.Name = "cbMiddleInstant";
            this.cbMiddleInstant.Size = new Size(140, 23);
            this.cbMiddleInstant.TabIndex = 12;
            this.cbMiddleInstant.SelectionChangeCommitted += new EventHandler(this.ValueChangedHandler);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new Point(253, 78);
            this.label18.Name = "label18";
            this.label18.Size = new Size(77, 15);
            this.label18.TabIndex = 11;
            this.label18.Text = "Label Instant:";
            // 
            // numMiddleMinWidth
            // 
            this.numMiddleMinWidth.Location = new Point(256, 26);
            this.numMiddleMinWidth.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numMiddleMinWidth.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.numMiddleMinWidth.Name = "numMiddleMinWidth";
            this.numMiddleMinWidth.Size = new Size(70, 23);
            this.numMiddleMinWidth.TabIndex = 5;
            this.numMiddleMinWidth.TextAlign = HorizontalAlignment.Right;
            this.numMiddleMinWidth.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.numMiddleMinWidth.ValueChanged += new EventHandler(this.ValueChangedHandler);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(253, 8);
            this.label8.Name = "label8";
            this.label8.Size = new Size(112, 15);
            this.label8.TabIndex = 4;
            this.label8.Text = "Minimal Cell Width:";
            // 
            // numMiddleCount
            // 
            this.numMiddleCount.Location = new Point(170, 26);
            this.numMiddleCount.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.numMiddleCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numMiddleCount.Name = "numMiddleCount";
            this.numMiddleCount.Size = new Size(70, 23);
            this.numMiddleCount.TabIndex = 3;
            this.numMiddleCount.TextAlign = HorizontalAlignment.Right;
            this.numMiddleCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numMiddleCount.ValueChanged += new EventHandler(this.ValueChangedHandler);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(167, 8);
            this.label9.Name = "label9";
            this.label9.Size = new Size(43, 15);
            this.label9.TabIndex = 2;
            this.label9.Text = "Count:";
            // 
            // cbMiddleUnits
            // 
            this.cbMiddleUnits.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbMiddleUnits.FormattingEnabled = true;
            this.cbMiddleUnits.Location = new Point(15, 26);
            this.cbMiddleUnits.Name = "cbMiddleUnits";
            this.cbMiddleUnits.Size = new Size(140, 23);
            this.cbMiddleUnits.TabIndex = 1;
            this.cbMiddleUnits.SelectionChangeCommitted += new EventHandler(this.ValueChangedHandler);
            this.cbMiddleUnits.SelectedIndexChanged += new EventHandler(this.MiddleUnitsSelectedIndexChangedHandler);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(12, 8);
            this.label4.Name = "label4";
            this.label4.Size = new Size(37, 15);
            this.label4.TabIndex = 0;
            this.label4.Text = "Units:";
            // 
            // tpBottomTier
            // 
            this.tpBottomTier.Controls.Add(this.chkUseFYBottom);
            this.tpBottomTier.Controls.Add(this.cbBottomExample);
            this.tpBottomTier.Controls.Add(this.label23);
            this.tpBottomTier.Controls.Add(this.label20);
            this.tpBottomTier.Controls.Add(this.cbBottomFormat);
            this.tpBottomTier.Controls.Add(this.cbBottomAlign);
            this.tpBottomTier.Controls.Add(this.label21);
            this.tpBottomTier.Controls.Add(this.cbBottomInstant);
            this.tpBottomTier.Controls.Add(this.label22);
            this.tpBottomTier.Controls.Add(this.numBottomMinWidth);
            this.tpBottomTier.Controls.Add(this.label7);
            this.tpBottomTier.Controls.Add(this.numBottomCount);
            this.tpBottomTier.Controls.Add(this.label6);
            this.tpBottomTier.Controls.Add(this.cbBottomUnits);
            this.tpBottomTier.Controls.Add(this.label5);
            this.tpBottomTier.Location = new Point(4, 24);
            this.tpBottomTier.Name = "tpBottomTier";
            this.tpBottomTier.Size = new Size(414, 184);
            this.tpBottomTier.TabIndex = 2;
            this.tpBottomTier.Text = "Bottom Tier";
            this.tpBottomTier.UseVisualStyleBackColor = true;
            // 
            // cbBottomExample
            // 
            this.cbBottomExample.FormattingEnabled = true;
            this.cbBottomExample.Location = new Point(15, 146);
            this.cbBottomExample.Name = "cbBottomExample";
            this.cbBottomExample.Size = new Size(225, 23);
            this.cbBottomExample.TabIndex = 10;
            this.cbBottomExample.SelectionChangeCommitted += new EventHandler(this.BottomExampleSelectionChangeCommittedHandler);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new Point(12, 128);
            this.label23.Name = "label23";
            this.label23.Size = new Size(54, 15);
            this.label23.TabIndex = 9;
            this.label23.Text = "Example:";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new Point(12, 78);
            this.label20.Name = "label20";
            this.label20.Size = new Size(48, 15);
            this.label20.TabIndex = 7;
            this.label20.Text = "Format:";
            // 
            // cbBottomFormat
            // 
            this.cbBottomFormat.FormattingEnabled = true;
            this.cbBottomFormat.Location = new Point(15, 96);
            this.cbBottomFormat.Name = "cbBottomFormat";
            this.cbBottomFormat.Size = new Size(225, 23);
            this.cbBottomFormat.TabIndex = 8;
            this.cbBottomFormat.TextChanged += new EventHandler(this.BottomFormatTextChangedHandler);
            // 
            // cbBottomAlign
            // 
            this.cbBottomAlign.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbBottomAlign.FormattingEnabled = true;
            this.cbBottomAlign.Location = new Point(256, 146);
            this.cbBottomAlign.Name = "cbBottomAlign";
            this.cbBottomAlign.Size = new Size(96, 23);
            this.cbBottomAlign.TabIndex = 14;
            this.cbBottomAlign.SelectionChangeCommitted += new EventHandler(this.ValueChangedHandler);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new Point(253, 128);
            this.label21.Name = "label21";
            this.label21.Size = new Size(69, 15);
            this.label21.TabIndex = 13;
            this.label21.Text = "Label Align:";
            // 
            // cbBottomInstant
            // 
            this.cbBottomInstant.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbBottomInstant.FormattingEnabled = true;
            this.cbBottomInstant.Location = new Point(256, 96);
            this.cbBottomInstant.Name = "cbBottomInstant";
            this.cbBottomInstant.Size = new Size(140, 23);
            this.cbBottomInstant.TabIndex = 12;
            this.cbBottomInstant.SelectionChangeCommitted += new EventHandler(this.ValueChangedHandler);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new Point(253, 78);
            this.label22.Name = "label22";
            this.label22.Size = new Size(77, 15);
            this.label22.TabIndex = 11;
            this.label22.Text = "Label Instant:";
            // 
            // numBottomMinWidth
            // 
            this.numBottomMinWidth.Location = new Point(256, 26);
            this.numBottomMinWidth.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numBottomMinWidth.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.numBottomMinWidth.Name = "numBottomMinWidth";
            this.numBottomMinWidth.Size = new Size(70, 23);
            this.numBottomMinWidth.TabIndex = 5;
            this.numBottomMinWidth.TextAlign = HorizontalAlignment.Right;
            this.numBottomMinWidth.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.numBottomMinWidth.ValueChanged += new EventHandler(this.ValueChangedHandler);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(253, 8);
            this.label7.Name = "label7";
            this.label7.Size = new Size(112, 15);
            this.label7.TabIndex = 4;
            this.label7.Text = "Minimal Cell Width:";
            // 
            // numBottomCount
            // 
            this.numBottomCount.Location = new Point(170, 26);
            this.numBottomCount.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.numBottomCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numBottomCount.Name = "numBottomCount";
            this.numBottomCount.Size = new Size(70, 23);
            this.numBottomCount.TabIndex = 3;
            this.numBottomCount.TextAlign = HorizontalAlignment.Right;
            this.numBottomCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numBottomCount.ValueChanged += new EventHandler(this.ValueChangedHandler);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(167, 8);
            this.label6.Name = "label6";
            this.label6.Size = new Size(43, 15);
            this.label6.TabIndex = 2;
            this.label6.Text = "Count:";
            // 
            // cbBottomUnits
            // 
            this.cbBottomUnits.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbBottomUnits.FormattingEnabled = true;
            this.cbBottomUnits.Location = new Point(15, 26);
            this.cbBottomUnits.Name = "cbBottomUnits";
            this.cbBottomUnits.Size = new Size(140, 23);
            this.cbBottomUnits.TabIndex = 1;
            this.cbBottomUnits.SelectionChangeCommitted += new EventHandler(this.ValueChangedHandler);
            this.cbBottomUnits.SelectedIndexChanged += new EventHandler(this.BottomUnitsSelectedIndexChangedHandler);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(12, 8);
            this.label5.Name = "label5";
            this.label5.Size = new Size(37, 15);
            this.label5.TabIndex = 0;
            this.label5.Text = "Units:";
            // 
            // tpAppearance
            // 
            this.tpAppearance.Controls.Add(this.cpStartFinishColor);
            this.tpAppearance.Controls.Add(this.cpNWTColor);
            this.tpAppearance.Controls.Add(this.cpTodayColor);
            this.tpAppearance.Controls.Add(this.chkShowNWT);
            this.tpAppearance.Controls.Add(this.label26);
            this.tpAppearance.Controls.Add(this.chkShowToday);
            this.tpAppearance.Controls.Add(this.cpMarqueeColor);
            this.tpAppearance.Controls.Add(this.chkShowStartFinish);
            this.tpAppearance.Location = new Point(4, 24);
            this.tpAppearance.Name = "tpAppearance";
            this.tpAppearance.Size = new Size(414, 184);
            this.tpAppearance.TabIndex = 3;
            this.tpAppearance.Text = "Appearance";
            this.tpAppearance.UseVisualStyleBackColor = true;
            // 
            // chkShowNWT
            // 
            this.chkShowNWT.AutoSize = true;
            this.chkShowNWT.Location = new Point(198, 29);
            this.chkShowNWT.Name = "chkShowNWT";
            this.chkShowNWT.Size = new Size(190, 19);
            this.chkShowNWT.TabIndex = 5;
            this.chkShowNWT.Text = "Nonworking Time Brush Color:";
            this.chkShowNWT.UseVisualStyleBackColor = true;
            this.chkShowNWT.CheckedChanged += new EventHandler(this.CheckedChangedHandler);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new Point(21, 103);
            this.label26.Name = "label26";
            this.label26.Size = new Size(116, 15);
            this.label26.TabIndex = 3;
            this.label26.Text = "Task Marquee Color:";
            // 
            // chkShowToday
            // 
            this.chkShowToday.AutoSize = true;
            this.chkShowToday.Location = new Point(24, 29);
            this.chkShowToday.Name = "chkShowToday";
            this.chkShowToday.Size = new Size(119, 19);
            this.chkShowToday.TabIndex = 0;
            this.chkShowToday.Text = "Today Line Color:";
            this.chkShowToday.UseVisualStyleBackColor = true;
            this.chkShowToday.CheckedChanged += new EventHandler(this.CheckedChangedHandler);
            // 
            // chkShowStartFinish
            // 
            this.chkShowStartFinish.AutoSize = true;
            this.chkShowStartFinish.Location = new Point(198, 102);
            this.chkShowStartFinish.Name = "chkShowStartFinish";
            this.chkShowStartFinish.Size = new Size(186, 19);
            this.chkShowStartFinish.TabIndex = 8;
            this.chkShowStartFinish.Text = "Project Start/Finish Line Color:";
            this.chkShowStartFinish.UseVisualStyleBackColor = true;
            this.chkShowStartFinish.CheckedChanged += new EventHandler(this.CheckedChangedHandler);
            // 
            // chkUseFYTop
            // 
            this.chkUseFYTop.Location = new Point(170, 55);
            this.chkUseFYTop.Name = "chkUseFYTop";
            this.chkUseFYTop.Size = new Size(187, 22);
            this.chkUseFYTop.TabIndex = 6;
            this.chkUseFYTop.Text = "Use Fiscal Year";
            this.chkUseFYTop.UseVisualStyleBackColor = true;
            this.chkUseFYTop.CheckedChanged += new EventHandler(this.CheckedChangedHandler);
            // 
            // chkUseFYMiddle
            // 
            this.chkUseFYMiddle.Location = new Point(170, 55);
            this.chkUseFYMiddle.Name = "chkUseFYMiddle";
            this.chkUseFYMiddle.Size = new Size(187, 22);
            this.chkUseFYMiddle.TabIndex = 6;
            this.chkUseFYMiddle.Text = "Use Fiscal Year";
            this.chkUseFYMiddle.UseVisualStyleBackColor = true;
            this.chkUseFYMiddle.CheckedChanged += new EventHandler(this.CheckedChangedHandler);
            // 
            // chkUseFYBottom
            // 
            this.chkUseFYBottom.Location = new Point(170, 55);
            this.chkUseFYBottom.Name = "chkUseFYBottom";
            this.chkUseFYBottom.Size = new Size(187, 22);
            this.chkUseFYBottom.TabIndex = 6;
            this.chkUseFYBottom.Text = "Use Fiscal Year";
            this.chkUseFYBottom.UseVisualStyleBackColor = true;
            this.chkUseFYBottom.CheckedChanged += new EventHandler(this.CheckedChangedHandler);
            // 
            // TimescaleForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(7f, 15f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(446, 290);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TimescaleForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Timescale";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tpTopTier.ResumeLayout(false);
            this.tpTopTier.PerformLayout();
            ((ISupportInitialize)this.numTopMinWidth).EndInit();
            ((ISupportInitialize)this.numTopCount).EndInit();
            this.tpMiddleTier.ResumeLayout(false);
            this.tpMiddleTier.PerformLayout();
            ((ISupportInitialize)this.numMiddleMinWidth).EndInit();
            ((ISupportInitialize)this.numMiddleCount).EndInit();
            this.tpBottomTier.ResumeLayout(false);
            this.tpBottomTier.PerformLayout();
            ((ISupportInitialize)this.numBottomMinWidth).EndInit();
            ((ISupportInitialize)this.numBottomCount).EndInit();
            this.tpAppearance.ResumeLayout(false);
            this.tpAppearance.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
