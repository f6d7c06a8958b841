/*
 * Builds, once per process, a table of named paper sizes with their dimensions, and a two-way
 * mapping between the library's C1PaperSize values and the Windows PrintMediaSize values. The
 * static constructor fills PaperSizes first and then calls Register for each mapped pair, writing
 * it into two dictionaries that stay mirror images of each other. Callers can look up a Paper by
 * C1PaperSize, by PrintMediaSize (translated through the mapping), or by physical width and
 * height. The dimension search scans PaperSizes in insertion order and returns the first entry
 * that Utils.SamePaperSizes accepts. No code in this class changes the tables after type
 * initialization.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Windows.Graphics.Printing;
using System.Collections.ObjectModel;
using Windows.Foundation;

namespace C1.Xaml.Document
{
    /// <summary>
    /// All state lives in static fields that the static constructor fills. The constructor throws
    /// if PaperSizes gets a duplicate key or if Register sees a repeated key on either side. The
    /// runtime then reports a TypeInitializationException, and every later use of this class fails.
    /// Any edit to the paper list or the mappings must therefore keep both the C1PaperSize keys and
    /// the PrintMediaSize values unique. PrintMediaSize.PrinterCustom, exposed as CustomPaperSize,
    /// is never passed to Register, so TryToC1PaperSize returns false for it.
    /// </summary>
    internal static class C1PaperSizeConverter
    {
        /// <summary>
        /// The master list of known papers, keyed by C1PaperSize and kept in the order the static
        /// constructor adds them. That order decides which entry wins when several papers share the
        /// same dimensions in FindPaper. The field is readonly, but the collection itself is not:
        /// the reference cannot be replaced, yet items can still be added or removed through it.
        /// Both PaperByPaperSize overloads read from it.
        /// </summary>
        public static readonly PaperSizeCollection PaperSizes;
        // Custom mapping to Windows specific PrintMediaSize.Other item
        public const PrintMediaSize CustomPaperSize = PrintMediaSize.PrinterCustom;

        #region Paper setups

        /// <summary>
        /// One row of the paper table. It holds the C1PaperSize key, the two dimensions as Unit
        /// values, and a display text. All fields are public and writable. Width and Height carry
        /// their own unit, millimetres or inches, so code comparing two papers must convert them to
        /// a common unit first, as FindPaper does.
        /// </summary>
        public class Paper
        {
            /// <summary>
            /// This is the key PaperSizeCollection indexes by, read through GetKeyForItem when the
            /// item is added. If the field is reassigned after the Paper is in the collection, the
            /// lookup dictionary still holds the old key, and lookups by the new value fail.
            /// KeyedCollection expects such key changes to go through its ChangeItemKey method.
            /// </summary>
            public C1PaperSize Size;
            /// <summary>
            /// Width and Height are given in portrait order for most entries; the rows for rotated
            /// sizes store them already swapped, for example A4Rotated as 297 by 210 mm. The Custom
            /// entry uses Unit.Zero for both.
            /// </summary>
            public Unit Width;
            public Unit Height;
            /// <summary>
            /// This is display text only: no lookup in this class reads it, so it does not need to
            /// be unique.
            /// </summary>
            public string Description;

            /// <summary>
            /// Stores the four values without any checks. Zero, mixed-unit or swapped dimensions
            /// are all accepted, as the Custom row and the rotated rows rely on.
            /// </summary>
            public Paper(C1PaperSize size, Unit width, Unit height, string description)
            {
                Size = size;
                Width = width;
                Height = height;
                Description = description;
            }
        }

        /// <summary>
        /// A KeyedCollection keeps items in insertion order for enumeration and also indexes them
        /// by C1PaperSize. Adding a second Paper with a key already present throws
        /// ArgumentException. The indexer throws KeyNotFoundException for an absent key, while
        /// FindPaper returns null instead.
        /// </summary>
        public class PaperSizeCollection : KeyedCollection<C1PaperSize, Paper>
        {
            /// <summary>
            /// KeyedCollection calls this on every insert to get the dictionary key, so the key is
            /// whatever Size holds at that moment.
            /// </summary>
            protected override C1PaperSize GetKeyForItem(Paper item)
            {
                return item.Size;
            }

            /// <summary>
            /// A lookup that never throws for a missing key. It goes straight to the underlying
            /// dictionary and returns the stored Paper, or null when the key is absent. This is the
            /// path PaperByPaperSize(C1PaperSize) uses.
            /// </summary>
            public Paper FindPaper(C1PaperSize ps)
            {
                // KeyedCollection exposes Dictionary as null until it has built its lookup table,
                // for example while the collection is still empty. Returning null here avoids
                // dereferencing it in that state.
                if (Dictionary == null)
                    return null;

                Paper p;
                // TryGetValue leaves p at null on a miss. The explicit return null makes that
                // outcome visible rather than relying on the out value.
                if (!Dictionary.TryGetValue(ps, out p))
                    return null;
                return p;
            }
        }

        #endregion

        /// <summary>
        /// Maps library paper sizes to Windows media sizes. Only Register writes to it, and always
        /// together with s_ToKnown, so each key here appears as a value there and the reverse.
        /// Sizes that were never registered, such as A4Small, Custom or USStandardFanfold, have no
        /// entry, and TryFromC1PaperSize returns false for them.
        /// </summary>
        private static Dictionary<C1PaperSize, PrintMediaSize> s_FromKnown;
        /// <summary>
        /// The reverse of s_FromKnown, used by TryToC1PaperSize and therefore by
        /// PaperByPaperSize(PrintMediaSize). A PrintMediaSize value may occur only once across all
        /// Register calls, otherwise the reverse lookup would be ambiguous and Register throws.
        /// </summary>
        private static Dictionary<PrintMediaSize, C1PaperSize> s_ToKnown;

        //
        // Paper sizes
        //
        static C1PaperSizeConverter()
        {
            // The collection and both dictionaries must exist before any Add or Register call
            // below. Register reads both dictionaries and would fail with a null reference if this
            // order changed.
            PaperSizes = new PaperSizeCollection();
            s_FromKnown = new Dictionary<C1PaperSize, PrintMediaSize>();
            s_ToKnown = new Dictionary<PrintMediaSize, C1PaperSize>();

            #region Paper list

            // The position of each row matters for FindPaper, which returns the first match. Where
            // rows share dimensions, the earlier row wins. For example, 210 by 297 mm appears for
            // A4, A4Small and A4Transverse, and A4 is reached first. Likewise 8.5 by 11 inches
            // appears for Letter, LetterSmall and Note, and Letter comes first. Each C1PaperSize
            // may appear only once in this list.
            PaperSizes.Add(new Paper(C1PaperSize.A2, new Unit(420, UnitTypeEnum.Mm), new Unit(594, UnitTypeEnum.Mm), "A2"));
            PaperSizes.Add(new Paper(C1PaperSize.A3, new Unit(297, UnitTypeEnum.Mm), new Unit(420, UnitTypeEnum.Mm), "A3"));
            PaperSizes.Add(new Paper(C1PaperSize.A3Extra, new Unit(322, UnitTypeEnum.Mm), new Unit(445, UnitTypeEnum.Mm), "A3 Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.A3ExtraTransverse, new Unit(322, UnitTypeEnum.Mm), new Unit(445, UnitTypeEnum.Mm), "A3 Extra Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.A3Rotated, new Unit(420, UnitTypeEnum.Mm), new Unit(297, UnitTypeEnum.Mm), "A3 Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.A3Transverse, new Unit(297, UnitTypeEnum.Mm), new Unit(420, UnitTypeEnum.Mm), "A3 Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.A4, new Unit(210, UnitTypeEnum.Mm), new Unit(297, UnitTypeEnum.Mm), "A4"));
            PaperSizes.Add(new Paper(C1PaperSize.A4Extra, new Unit(236, UnitTypeEnum.Mm), new Unit(322, UnitTypeEnum.Mm), "A4 Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.A4Plus, new Unit(210, UnitTypeEnum.Mm), new Unit(330, UnitTypeEnum.Mm), "A4 Plus"));
            PaperSizes.Add(new Paper(C1PaperSize.A4Rotated, new Unit(297, UnitTypeEnum.Mm), new Unit(210, UnitTypeEnum.Mm), "A4 Rotated"));
            // Same dimensions as A4 on the line above, so a dimension search stops at A4 before
            // reaching this row. A4Small is also absent from the Register calls below.
            PaperSizes.Add(new Paper(C1PaperSize.A4Small, new Unit(210, UnitTypeEnum.Mm), new Unit(297, UnitTypeEnum.Mm), "A4 Small"));
            PaperSizes.Add(new Paper(C1PaperSize.A4Transverse, new Unit(210, UnitTypeEnum.Mm), new Unit(297, UnitTypeEnum.Mm), "A4 Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.A5, new Unit(148, UnitTypeEnum.Mm), new Unit(210, UnitTypeEnum.Mm), "A5"));
            PaperSizes.Add(new Paper(C1PaperSize.A5Extra, new Unit(174, UnitTypeEnum.Mm), new Unit(235, UnitTypeEnum.Mm), "A5 Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.A5Rotated, new Unit(210, UnitTypeEnum.Mm), new Unit(148, UnitTypeEnum.Mm), "A5 Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.A5Transverse, new Unit(148, UnitTypeEnum.Mm), new Unit(210, UnitTypeEnum.Mm), "A5 Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.A6, new Unit(105, UnitTypeEnum.Mm), new Unit(148, UnitTypeEnum.Mm), "A6"));
            PaperSizes.Add(new Paper(C1PaperSize.A6Rotated, new Unit(148, UnitTypeEnum.Mm), new Unit(105, UnitTypeEnum.Mm), "A6 Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.APlus, new Unit(227, UnitTypeEnum.Mm), new Unit(356, UnitTypeEnum.Mm), "A Plus"));
            PaperSizes.Add(new Paper(C1PaperSize.B4, new Unit(257, UnitTypeEnum.Mm), new Unit(364, UnitTypeEnum.Mm), "B4"));
            PaperSizes.Add(new Paper(C1PaperSize.B4Envelope, new Unit(250, UnitTypeEnum.Mm), new Unit(353, UnitTypeEnum.Mm), "B4 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.B4JisRotated, new Unit(364, UnitTypeEnum.Mm), new Unit(257, UnitTypeEnum.Mm), "JIS B4 Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.B5, new Unit(182, UnitTypeEnum.Mm), new Unit(257, UnitTypeEnum.Mm), "B5"));
            PaperSizes.Add(new Paper(C1PaperSize.B5Envelope, new Unit(176, UnitTypeEnum.Mm), new Unit(250, UnitTypeEnum.Mm), "B5 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.B5Extra, new Unit(201, UnitTypeEnum.Mm), new Unit(276, UnitTypeEnum.Mm), "ISO B5 Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.B5JisRotated, new Unit(257, UnitTypeEnum.Mm), new Unit(182, UnitTypeEnum.Mm), "JIS B5 Rotated"));
            // This row is the one that Register later pairs with PrintMediaSize.JisB5, so a JisB5
            // lookup returns this Paper, 182 by 257 mm. The B5 row above has the same size but no
            // mapping.
            PaperSizes.Add(new Paper(C1PaperSize.B5Transverse, new Unit(182, UnitTypeEnum.Mm), new Unit(257, UnitTypeEnum.Mm), "JIS B5 Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.B6Envelope, new Unit(176, UnitTypeEnum.Mm), new Unit(125, UnitTypeEnum.Mm), "B6 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.B6Jis, new Unit(128, UnitTypeEnum.Mm), new Unit(182, UnitTypeEnum.Mm), "JIS B6"));
            PaperSizes.Add(new Paper(C1PaperSize.B6JisRotated, new Unit(182, UnitTypeEnum.Mm), new Unit(128, UnitTypeEnum.Mm), "JIS B6 Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.BPlus, new Unit(305, UnitTypeEnum.Mm), new Unit(487, UnitTypeEnum.Mm), "B Plus"));
            PaperSizes.Add(new Paper(C1PaperSize.C3Envelope, new Unit(324, UnitTypeEnum.Mm), new Unit(458, UnitTypeEnum.Mm), "C3 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.C4Envelope, new Unit(229, UnitTypeEnum.Mm), new Unit(324, UnitTypeEnum.Mm), "C4 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.C5Envelope, new Unit(162, UnitTypeEnum.Mm), new Unit(229, UnitTypeEnum.Mm), "C5 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.C65Envelope, new Unit(114, UnitTypeEnum.Mm), new Unit(229, UnitTypeEnum.Mm), "C65 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.C6Envelope, new Unit(114, UnitTypeEnum.Mm), new Unit(162, UnitTypeEnum.Mm), "C6 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.CSheet, new Unit(17, UnitTypeEnum.Inch), new Unit(22, UnitTypeEnum.Inch), "C"));
            // The only row with zero dimensions. PaperByPaperSize(PrintMediaSize) refuses to
            // return it, while PaperByPaperSize(C1PaperSize) and FindPaper can still return it.
            // For FindPaper, that requires Utils.SamePaperSizes to accept the zero size as a
            // match.
            PaperSizes.Add(new Paper(C1PaperSize.Custom, Unit.Zero, Unit.Zero, "The paper size is defined by the user."));
            PaperSizes.Add(new Paper(C1PaperSize.DLEnvelope, new Unit(110, UnitTypeEnum.Mm), new Unit(220, UnitTypeEnum.Mm), "DL Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.DSheet, new Unit(22, UnitTypeEnum.Inch), new Unit(34, UnitTypeEnum.Inch), "D Sheet"));
            PaperSizes.Add(new Paper(C1PaperSize.ESheet, new Unit(34, UnitTypeEnum.Inch), new Unit(44, UnitTypeEnum.Inch), "E Sheet"));
            PaperSizes.Add(new Paper(C1PaperSize.Executive, new Unit(7.25, UnitTypeEnum.Inch), new Unit(10.5, UnitTypeEnum.Inch), "Executive"));
            PaperSizes.Add(new Paper(C1PaperSize.Folio, new Unit(8.5, UnitTypeEnum.Inch), new Unit(13, UnitTypeEnum.Inch), "Folio"));
            // Same 8.5 by 13 inch size as Folio on the line above, so a dimension search returns
            // Folio. Both rows are registered, each to its own PrintMediaSize.
            PaperSizes.Add(new Paper(C1PaperSize.GermanLegalFanfold, new Unit(8.5, UnitTypeEnum.Inch), new Unit(13, UnitTypeEnum.Inch), "German Legal Fanfold"));
            PaperSizes.Add(new Paper(C1PaperSize.GermanStandardFanfold, new Unit(8.5, UnitTypeEnum.Inch), new Unit(12, UnitTypeEnum.Inch), "German Standard Fanfold"));
            PaperSizes.Add(new Paper(C1PaperSize.InviteEnvelope, new Unit(220, UnitTypeEnum.Mm), new Unit(220, UnitTypeEnum.Mm), "Invite Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoB4, new Unit(250, UnitTypeEnum.Mm), new Unit(353, UnitTypeEnum.Mm), "ISO B4"));
            PaperSizes.Add(new Paper(C1PaperSize.ItalyEnvelope, new Unit(110, UnitTypeEnum.Mm), new Unit(230, UnitTypeEnum.Mm), "Italy Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseDoublePostcard, new Unit(200, UnitTypeEnum.Mm), new Unit(148, UnitTypeEnum.Mm), "Japanese Double Postcard"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseDoublePostcardRotated, new Unit(148, UnitTypeEnum.Mm), new Unit(200, UnitTypeEnum.Mm), "Japanese Rotated Double Postcard"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeChouNumber3, new Unit(120, UnitTypeEnum.Mm), new Unit(235, UnitTypeEnum.Mm), "Japanese Chou #3 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeChouNumber3Rotated, new Unit(235, UnitTypeEnum.Mm), new Unit(120, UnitTypeEnum.Mm), "Japanese Rotated Chou #3 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeChouNumber4, new Unit(90, UnitTypeEnum.Mm), new Unit(205, UnitTypeEnum.Mm), "Japanese Chou #4 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeChouNumber4Rotated, new Unit(205, UnitTypeEnum.Mm), new Unit(90, UnitTypeEnum.Mm), "Japanese Rotated Chou #4 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeKakuNumber2, new Unit(240, UnitTypeEnum.Mm), new Unit(332, UnitTypeEnum.Mm), "Japanese Kaku #2 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeKakuNumber2Rotated, new Unit(332, UnitTypeEnum.Mm), new Unit(240, UnitTypeEnum.Mm), "Japanese Rotated Kaku #2 envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeKakuNumber3, new Unit(216, UnitTypeEnum.Mm), new Unit(270, UnitTypeEnum.Mm), "Japanese Kaku #3 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeKakuNumber3Rotated, new Unit(270, UnitTypeEnum.Mm), new Unit(216, UnitTypeEnum.Mm), "Japanese Rotated Kaku #3 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeYouNumber4, new Unit(105, UnitTypeEnum.Mm), new Unit(235, UnitTypeEnum.Mm), "Japanese You #4 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapaneseEnvelopeYouNumber4Rotated, new Unit(235, UnitTypeEnum.Mm), new Unit(105, UnitTypeEnum.Mm), "Japanese You #4 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanesePostcard, new Unit(100, UnitTypeEnum.Mm), new Unit(148, UnitTypeEnum.Mm), "Japanese Postcard"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanesePostcardRotated, new Unit(148, UnitTypeEnum.Mm), new Unit(100, UnitTypeEnum.Mm), "Japanese Rotated Postcard"));
            PaperSizes.Add(new Paper(C1PaperSize.Ledger, new Unit(17, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "Ledger"));
            PaperSizes.Add(new Paper(C1PaperSize.Legal, new Unit(8.5, UnitTypeEnum.Inch), new Unit(14, UnitTypeEnum.Inch), "Legal"));
            PaperSizes.Add(new Paper(C1PaperSize.LegalExtra, new Unit(9.275, UnitTypeEnum.Inch), new Unit(15, UnitTypeEnum.Inch), "Legal Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.Letter, new Unit(8.5, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "Letter"));
            PaperSizes.Add(new Paper(C1PaperSize.LetterExtra, new Unit(9.275, UnitTypeEnum.Inch), new Unit(12, UnitTypeEnum.Inch), "Letter Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.LetterExtraTransverse, new Unit(9.275, UnitTypeEnum.Inch), new Unit(12, UnitTypeEnum.Inch), "Letter Extra Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.LetterPlus, new Unit(8.5, UnitTypeEnum.Inch), new Unit(12.69, UnitTypeEnum.Inch), "Letter Plus"));
            PaperSizes.Add(new Paper(C1PaperSize.LetterRotated, new Unit(11, UnitTypeEnum.Inch), new Unit(8.5, UnitTypeEnum.Inch), "Letter Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.LetterSmall, new Unit(8.5, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "Letter Small"));
            PaperSizes.Add(new Paper(C1PaperSize.LetterTransverse, new Unit(8.275, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "Letter Transverse"));
            PaperSizes.Add(new Paper(C1PaperSize.MonarchEnvelope, new Unit(3.875, UnitTypeEnum.Inch), new Unit(7.5, UnitTypeEnum.Inch), "Monarch Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.Note, new Unit(8.5, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "Note"));
            PaperSizes.Add(new Paper(C1PaperSize.Number10Envelope, new Unit(4.125, UnitTypeEnum.Inch), new Unit(9.5, UnitTypeEnum.Inch), "#10 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.Number11Envelope, new Unit(4.5, UnitTypeEnum.Inch), new Unit(10.375, UnitTypeEnum.Inch), "#11 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.Number12Envelope, new Unit(4.75, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "#12 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.Number14Envelope, new Unit(5, UnitTypeEnum.Inch), new Unit(11.5, UnitTypeEnum.Inch), "#14 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.Number9Envelope, new Unit(3.875, UnitTypeEnum.Inch), new Unit(8.875, UnitTypeEnum.Inch), "#9 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PersonalEnvelope, new Unit(3.625, UnitTypeEnum.Inch), new Unit(6.5, UnitTypeEnum.Inch), "6 3/4 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.Prc16K, new Unit(146, UnitTypeEnum.Mm), new Unit(215, UnitTypeEnum.Mm), "People's Republic of China 16K"));
            PaperSizes.Add(new Paper(C1PaperSize.Prc16KRotated, new Unit(215, UnitTypeEnum.Mm), new Unit(146, UnitTypeEnum.Mm), "People's Republic of China 16K Eotated"));
            PaperSizes.Add(new Paper(C1PaperSize.Prc32K, new Unit(97, UnitTypeEnum.Mm), new Unit(151, UnitTypeEnum.Mm), "People's Republic of China 32K"));
            // Prc32KBig has the same 97 by 151 mm as Prc32K above, and its rotated row repeats
            // Prc32KRotated's 151 by 97. Dimension searches therefore return the plain Prc32K
            // rows. Prc32KBigRotated is not passed to Register.
            PaperSizes.Add(new Paper(C1PaperSize.Prc32KBig, new Unit(97, UnitTypeEnum.Mm), new Unit(151, UnitTypeEnum.Mm), "People's Republic of China 32K Big"));
            PaperSizes.Add(new Paper(C1PaperSize.Prc32KBigRotated, new Unit(151, UnitTypeEnum.Mm), new Unit(97, UnitTypeEnum.Mm), "People's Republic of China 32K Big"));
            PaperSizes.Add(new Paper(C1PaperSize.Prc32KRotated, new Unit(151, UnitTypeEnum.Mm), new Unit(97, UnitTypeEnum.Mm), "People's Republic of China 32K Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber1, new Unit(102, UnitTypeEnum.Mm), new Unit(165, UnitTypeEnum.Mm), "People's Republic of China #1 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber10, new Unit(324, UnitTypeEnum.Mm), new Unit(458, UnitTypeEnum.Mm), "People's Republic of China #10 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber10Rotated, new Unit(458, UnitTypeEnum.Mm), new Unit(324, UnitTypeEnum.Mm), "People's Republic of China #10 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber1Rotated, new Unit(165, UnitTypeEnum.Mm), new Unit(102, UnitTypeEnum.Mm), "People's Republic of China #1 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber2, new Unit(102, UnitTypeEnum.Mm), new Unit(176, UnitTypeEnum.Mm), "People's Republic of China #2 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber2Rotated, new Unit(176, UnitTypeEnum.Mm), new Unit(102, UnitTypeEnum.Mm), "People's Republic of China #2 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber3, new Unit(125, UnitTypeEnum.Mm), new Unit(176, UnitTypeEnum.Mm), "People's Republic of China #3 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber3Rotated, new Unit(176, UnitTypeEnum.Mm), new Unit(125, UnitTypeEnum.Mm), "People's Republic of China #3 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber4, new Unit(110, UnitTypeEnum.Mm), new Unit(208, UnitTypeEnum.Mm), "People's Republic of China #4 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber4Rotated, new Unit(208, UnitTypeEnum.Mm), new Unit(110, UnitTypeEnum.Mm), "People's Republic of China #4 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber5, new Unit(110, UnitTypeEnum.Mm), new Unit(220, UnitTypeEnum.Mm), "People's Republic of China #5 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber5Rotated, new Unit(220, UnitTypeEnum.Mm), new Unit(110, UnitTypeEnum.Mm), "People's Republic of China #5 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber6, new Unit(120, UnitTypeEnum.Mm), new Unit(230, UnitTypeEnum.Mm), "People's Republic of China #6 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber6Rotated, new Unit(230, UnitTypeEnum.Mm), new Unit(120, UnitTypeEnum.Mm), "People's Republic of China #6 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber7, new Unit(160, UnitTypeEnum.Mm), new Unit(230, UnitTypeEnum.Mm), "People's Republic of China #7 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber7Rotated, new Unit(230, UnitTypeEnum.Mm), new Unit(160, UnitTypeEnum.Mm), "People's Republic of China #7 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber8, new Unit(120, UnitTypeEnum.Mm), new Unit(309, UnitTypeEnum.Mm), "People's Republic of China #8 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber8Rotated, new Unit(309, UnitTypeEnum.Mm), new Unit(120, UnitTypeEnum.Mm), "People's Republic of China #8 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber9, new Unit(229, UnitTypeEnum.Mm), new Unit(324, UnitTypeEnum.Mm), "People's Republic of China #9 Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.PrcEnvelopeNumber9Rotated, new Unit(324, UnitTypeEnum.Mm), new Unit(229, UnitTypeEnum.Mm), "People's Republic of China #9 Rotated Envelope"));
            PaperSizes.Add(new Paper(C1PaperSize.Quarto, new Unit(215, UnitTypeEnum.Mm), new Unit(275, UnitTypeEnum.Mm), "Quarto"));
            PaperSizes.Add(new Paper(C1PaperSize.Standard10x11, new Unit(10, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "10 x 11 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Standard10x14, new Unit(10, UnitTypeEnum.Inch), new Unit(14, UnitTypeEnum.Inch), "10 x 14 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Standard11x17, new Unit(11, UnitTypeEnum.Inch), new Unit(17, UnitTypeEnum.Inch), "11 x 17 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Standard12x11, new Unit(12, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "12 x 11 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Standard15x11, new Unit(15, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "15 x 11 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Standard9x11, new Unit(9, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "9 x 11 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Statement, new Unit(5.5, UnitTypeEnum.Inch), new Unit(8.5, UnitTypeEnum.Inch), "5.5 x 8.5 in."));
            PaperSizes.Add(new Paper(C1PaperSize.Tabloid, new Unit(11, UnitTypeEnum.Inch), new Unit(17, UnitTypeEnum.Inch), "Tabloid"));
            PaperSizes.Add(new Paper(C1PaperSize.TabloidExtra, new Unit(11.69, UnitTypeEnum.Inch), new Unit(18, UnitTypeEnum.Inch), "Tabloid Extra"));
            PaperSizes.Add(new Paper(C1PaperSize.USStandardFanfold, new Unit(14.875, UnitTypeEnum.Inch), new Unit(11, UnitTypeEnum.Inch), "US Standard Fanfold"));
            PaperSizes.Add(new Paper(C1PaperSize.A0, new Unit(841, UnitTypeEnum.Mm), new Unit(1189, UnitTypeEnum.Mm), "A0"));
            PaperSizes.Add(new Paper(C1PaperSize.A1, new Unit(594, UnitTypeEnum.Mm), new Unit(841, UnitTypeEnum.Mm), "A1"));
            PaperSizes.Add(new Paper(C1PaperSize.A7, new Unit(74, UnitTypeEnum.Mm), new Unit(105, UnitTypeEnum.Mm), "A7"));
            PaperSizes.Add(new Paper(C1PaperSize.A8, new Unit(52, UnitTypeEnum.Mm), new Unit(74, UnitTypeEnum.Mm), "A8"));
            PaperSizes.Add(new Paper(C1PaperSize.A9, new Unit(37, UnitTypeEnum.Mm), new Unit(52, UnitTypeEnum.Mm), "A9"));
            PaperSizes.Add(new Paper(C1PaperSize.A10, new Unit(26, UnitTypeEnum.Mm), new Unit(37, UnitTypeEnum.Mm), "A10"));
            PaperSizes.Add(new Paper(C1PaperSize.B0, new Unit(1000, UnitTypeEnum.Mm), new Unit(1414, UnitTypeEnum.Mm), "B0"));
            PaperSizes.Add(new Paper(C1PaperSize.B1, new Unit(707, UnitTypeEnum.Mm), new Unit(1000, UnitTypeEnum.Mm), "B1"));
            PaperSizes.Add(new Paper(C1PaperSize.B2, new Unit(500, UnitTypeEnum.Mm), new Unit(707, UnitTypeEnum.Mm), "B2"));
            PaperSizes.Add(new Paper(C1PaperSize.B3, new Unit(353, UnitTypeEnum.Mm), new Unit(500, UnitTypeEnum.Mm), "B3"));
            PaperSizes.Add(new Paper(C1PaperSize.B7, new Unit(88, UnitTypeEnum.Mm), new Unit(125, UnitTypeEnum.Mm), "B7"));
            PaperSizes.Add(new Paper(C1PaperSize.B8, new Unit(62, UnitTypeEnum.Mm), new Unit(88, UnitTypeEnum.Mm), "B8"));
            PaperSizes.Add(new Paper(C1PaperSize.B9, new Unit(44, UnitTypeEnum.Mm), new Unit(62, UnitTypeEnum.Mm), "B9"));
            PaperSizes.Add(new Paper(C1PaperSize.B10, new Unit(31, UnitTypeEnum.Mm), new Unit(44, UnitTypeEnum.Mm), "B10"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC0, new Unit(917, UnitTypeEnum.Mm), new Unit(1297, UnitTypeEnum.Mm), "IsoC0"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC1, new Unit(648, UnitTypeEnum.Mm), new Unit(917, UnitTypeEnum.Mm), "IsoC1"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC2, new Unit(458, UnitTypeEnum.Mm), new Unit(648, UnitTypeEnum.Mm), "IsoC2"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC3, new Unit(324, UnitTypeEnum.Mm), new Unit(458, UnitTypeEnum.Mm), "IsoC3"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC4, new Unit(229, UnitTypeEnum.Mm), new Unit(324, UnitTypeEnum.Mm), "IsoC4"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC5, new Unit(162, UnitTypeEnum.Mm), new Unit(229, UnitTypeEnum.Mm), "IsoC5"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC6, new Unit(114, UnitTypeEnum.Mm), new Unit(162, UnitTypeEnum.Mm), "IsoC6"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC7, new Unit(81, UnitTypeEnum.Mm), new Unit(114, UnitTypeEnum.Mm), "IsoC7"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC8, new Unit(57, UnitTypeEnum.Mm), new Unit(81, UnitTypeEnum.Mm), "IsoC8"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC9, new Unit(40, UnitTypeEnum.Mm), new Unit(57, UnitTypeEnum.Mm), "IsoC9"));
            PaperSizes.Add(new Paper(C1PaperSize.IsoC10, new Unit(28, UnitTypeEnum.Mm), new Unit(40, UnitTypeEnum.Mm), "IsoC10"));
            PaperSizes.Add(new Paper(C1PaperSize.ISODLEnvelopeRotated, new Unit(220, UnitTypeEnum.Mm), new Unit(110, UnitTypeEnum.Mm), "DL Envelope Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.ISOSRA3, new Unit(450, UnitTypeEnum.Mm), new Unit(320, UnitTypeEnum.Mm), "SRA3"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanQuadrupleHagakiPostcard, new Unit(148, UnitTypeEnum.Mm), new Unit(200, UnitTypeEnum.Mm), "Japan Quadruple Hagaki Postcard"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB0, new Unit(1030, UnitTypeEnum.Mm), new Unit(1456, UnitTypeEnum.Mm), "Jis B0"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB1, new Unit(728, UnitTypeEnum.Mm), new Unit(1030, UnitTypeEnum.Mm), "Jis B1"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB2, new Unit(515, UnitTypeEnum.Mm), new Unit(728, UnitTypeEnum.Mm), "Jis B2"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB3, new Unit(364, UnitTypeEnum.Mm), new Unit(515, UnitTypeEnum.Mm), "Jis B3"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB4, new Unit(257, UnitTypeEnum.Mm), new Unit(364, UnitTypeEnum.Mm), "Jis B4"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB7, new Unit(91, UnitTypeEnum.Mm), new Unit(128, UnitTypeEnum.Mm), "Jis B7"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB8, new Unit(64, UnitTypeEnum.Mm), new Unit(91, UnitTypeEnum.Mm), "Jis B8"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB9, new Unit(45, UnitTypeEnum.Mm), new Unit(64, UnitTypeEnum.Mm), "Jis B9"));
            PaperSizes.Add(new Paper(C1PaperSize.JISB10, new Unit(32, UnitTypeEnum.Mm), new Unit(45, UnitTypeEnum.Mm), "Jis B10"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaArchitectureASheet, new Unit(9, UnitTypeEnum.Inch), new Unit(12, UnitTypeEnum.Inch), "Arch A"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaArchitectureBSheet, new Unit(12, UnitTypeEnum.Inch), new Unit(18, UnitTypeEnum.Inch), "Arch B"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaArchitectureCSheet, new Unit(18, UnitTypeEnum.Inch), new Unit(24, UnitTypeEnum.Inch), "Arch C"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaArchitectureDSheet, new Unit(24, UnitTypeEnum.Inch), new Unit(36, UnitTypeEnum.Inch), "Arch D"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaArchitectureESheet, new Unit(36, UnitTypeEnum.Inch), new Unit(48, UnitTypeEnum.Inch), "Arch E"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaNumber10EnvelopeRotated, new Unit(9.5, UnitTypeEnum.Inch), new Unit(4.125, UnitTypeEnum.Inch), "NorthAmericaNumber10EnvelopeRotated"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaSuperA, new Unit(227, UnitTypeEnum.Mm), new Unit(356, UnitTypeEnum.Mm), "Super A"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmericaSuperB, new Unit(305, UnitTypeEnum.Mm), new Unit(487, UnitTypeEnum.Mm), "Super B"));
            PaperSizes.Add(new Paper(C1PaperSize.A3Plus, new Unit(329, UnitTypeEnum.Mm), new Unit(483, UnitTypeEnum.Mm), "A3 Plus"));
            // All roll entries share the same Unit height in inches and differ only in width. A
            // dimension search therefore needs both values to match: for example, a 4 inch wide
            // request that uses this height reaches Roll04Inch.
            PaperSizes.Add(new Paper(C1PaperSize.Roll04Inch, new Unit(4, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 4 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll06Inch, new Unit(6, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 6 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll08Inch, new Unit(8, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 8 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll12Inch, new Unit(12, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 12 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll15Inch, new Unit(15, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 15 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll18Inch, new Unit(18, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 18 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll22Inch, new Unit(22, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 22 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll24Inch, new Unit(24, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 24 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll30Inch, new Unit(30, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 30 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll36Inch, new Unit(36, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 36 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.Roll54Inch, new Unit(54, UnitTypeEnum.Inch), new Unit(457.2, UnitTypeEnum.Inch), "Roll 54 inch"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanDoubleHagakiPostcardRotated, new Unit(148, UnitTypeEnum.Mm), new Unit(200, UnitTypeEnum.Mm), "Japan Double Hagaki Postcard Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanLPhoto, new Unit(89, UnitTypeEnum.Mm), new Unit(130, UnitTypeEnum.Mm), "Japan L Photo"));
            PaperSizes.Add(new Paper(C1PaperSize.Japan2LPhoto, new Unit(127, UnitTypeEnum.Mm), new Unit(130, UnitTypeEnum.Mm), "Japan L Photo"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanYou1Envelope, new Unit(118, UnitTypeEnum.Mm), new Unit(173, UnitTypeEnum.Mm), "You 1"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanYou2Envelope, new Unit(114, UnitTypeEnum.Mm), new Unit(162, UnitTypeEnum.Mm), "You 2"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanYou3Envelope, new Unit(98, UnitTypeEnum.Mm), new Unit(148, UnitTypeEnum.Mm), "You 3"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanYou6Envelope, new Unit(98, UnitTypeEnum.Mm), new Unit(190, UnitTypeEnum.Mm), "You 6"));
            PaperSizes.Add(new Paper(C1PaperSize.JapanYou6EnvelopeRotated, new Unit(190, UnitTypeEnum.Mm), new Unit(98, UnitTypeEnum.Mm), "You 6 Rotated"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica4x6, new Unit(4, UnitTypeEnum.Inch), new Unit(6, UnitTypeEnum.Inch), "North America 4x6"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica4x8, new Unit(4, UnitTypeEnum.Inch), new Unit(8, UnitTypeEnum.Inch), "North America 4x8"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica5x7, new Unit(5, UnitTypeEnum.Inch), new Unit(7, UnitTypeEnum.Inch), "North America 5x7"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica8x10, new Unit(8, UnitTypeEnum.Inch), new Unit(10, UnitTypeEnum.Inch), "North America 8x10"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica10x12, new Unit(10, UnitTypeEnum.Inch), new Unit(12, UnitTypeEnum.Inch), "North America 10x12"));
            PaperSizes.Add(new Paper(C1PaperSize.NorthAmerica14x17, new Unit(14, UnitTypeEnum.Inch), new Unit(17, UnitTypeEnum.Inch), "North America 14x17"));
            PaperSizes.Add(new Paper(C1PaperSize.BusinessCard, new Unit(55, UnitTypeEnum.Mm), new Unit(88, UnitTypeEnum.Mm), "Business Card"));
            PaperSizes.Add(new Paper(C1PaperSize.CreditCard, new Unit(53.98, UnitTypeEnum.Mm), new Unit(85.6, UnitTypeEnum.Mm), "Credit Card"));

            #endregion

            // 
            // Mapping to known Windows PrinMediaSize items
            //
            Register(C1PaperSize.Letter, PrintMediaSize.NorthAmericaLetter);
            // Each call here, like the Letter call just above, writes one pair into both
            // dictionaries. Any C1PaperSize left out of these calls still appears in PaperSizes
            // and can be found by dimensions or by its own key, but it has no Windows counterpart
            // in either direction.
            Register(C1PaperSize.Tabloid, PrintMediaSize.NorthAmericaTabloid);
            Register(C1PaperSize.Legal, PrintMediaSize.NorthAmericaLegal);
            Register(C1PaperSize.Statement, PrintMediaSize.NorthAmericaStatement);
            Register(C1PaperSize.Executive, PrintMediaSize.NorthAmericaExecutive);
            Register(C1PaperSize.A2, PrintMediaSize.IsoA2);
            Register(C1PaperSize.A3, PrintMediaSize.IsoA3);
            Register(C1PaperSize.A4, PrintMediaSize.IsoA4);
            Register(C1PaperSize.A5, PrintMediaSize.IsoA5);
            Register(C1PaperSize.A6, PrintMediaSize.IsoA6);
            Register(C1PaperSize.IsoB4, PrintMediaSize.IsoB4);
            Register(C1PaperSize.A3Extra, PrintMediaSize.IsoA3Extra);
            Register(C1PaperSize.A5Extra, PrintMediaSize.IsoA5Extra);
            Register(C1PaperSize.B5Extra, PrintMediaSize.IsoB5Extra);
            Register(C1PaperSize.Folio, PrintMediaSize.OtherMetricFolio);
            Register(C1PaperSize.Quarto, PrintMediaSize.NorthAmericaQuarto);
            Register(C1PaperSize.Standard10x14, PrintMediaSize.NorthAmerica10x14);
            Register(C1PaperSize.Note, PrintMediaSize.NorthAmericaNote);
            Register(C1PaperSize.Number9Envelope, PrintMediaSize.NorthAmericaNumber9Envelope);
            Register(C1PaperSize.Number10Envelope, PrintMediaSize.NorthAmericaNumber10Envelope);
            Register(C1PaperSize.Number11Envelope, PrintMediaSize.NorthAmericaNumber11Envelope);
            Register(C1PaperSize.Number12Envelope, PrintMediaSize.NorthAmericaNumber12Envelope);
            Register(C1PaperSize.Number14Envelope, PrintMediaSize.NorthAmericaNumber14Envelope);
            Register(C1PaperSize.CSheet, PrintMediaSize.NorthAmericaCSheet);
            Register(C1PaperSize.DSheet, PrintMediaSize.NorthAmericaDSheet);
            Register(C1PaperSize.ESheet, PrintMediaSize.NorthAmericaESheet);
            Register(C1PaperSize.DLEnvelope, PrintMediaSize.IsoDLEnvelope);
            Register(C1PaperSize.C5Envelope, PrintMediaSize.IsoC5Envelope);
            Register(C1PaperSize.C3Envelope, PrintMediaSize.IsoC3Envelope);
            Register(C1PaperSize.C4Envelope, PrintMediaSize.IsoC4Envelope);
            Register(C1PaperSize.C6Envelope, PrintMediaSize.IsoC6Envelope);
            Register(C1PaperSize.C65Envelope, PrintMediaSize.IsoC6C5Envelope);
            Register(C1PaperSize.B4Envelope, PrintMediaSize.IsoB4Envelope);
            Register(C1PaperSize.B5Envelope, PrintMediaSize.IsoB5Envelope);
            Register(C1PaperSize.ItalyEnvelope, PrintMediaSize.OtherMetricItalianEnvelope);
            Register(C1PaperSize.MonarchEnvelope, PrintMediaSize.NorthAmericaMonarchEnvelope);
            Register(C1PaperSize.PersonalEnvelope, PrintMediaSize.NorthAmericaPersonalEnvelope);
            // German Standard Fanfold is mapped to the Windows German Standard Fanfold value, and
            // US Standard Fanfold is left unregistered, since it has a different size. That keeps
            // the reverse lookup unique, since each Windows value may be registered only once.
            Register(C1PaperSize.GermanStandardFanfold, PrintMediaSize.NorthAmericaGermanStandardFanfold);
            Register(C1PaperSize.GermanLegalFanfold, PrintMediaSize.NorthAmericaGermanLegalFanfold);
            Register(C1PaperSize.JapanesePostcard, PrintMediaSize.JapanHagakiPostcard);
            Register(C1PaperSize.Standard9x11, PrintMediaSize.NorthAmerica9x11);
            Register(C1PaperSize.Standard10x11, PrintMediaSize.NorthAmerica10x11);
            Register(C1PaperSize.InviteEnvelope, PrintMediaSize.OtherMetricInviteEnvelope);
            Register(C1PaperSize.LetterExtra, PrintMediaSize.NorthAmericaLetterExtra);
            Register(C1PaperSize.LegalExtra, PrintMediaSize.NorthAmericaLegalExtra);
            Register(C1PaperSize.TabloidExtra, PrintMediaSize.NorthAmericaTabloidExtra);
            Register(C1PaperSize.A4Extra, PrintMediaSize.IsoA4Extra);
            Register(C1PaperSize.LetterPlus, PrintMediaSize.NorthAmericaLetterPlus);
            Register(C1PaperSize.A4Plus, PrintMediaSize.OtherMetricA4Plus);
            // This pair is not the B5 row. JisB5 translates back to B5Transverse, and
            // TryFromC1PaperSize(C1PaperSize.B5) returns false because B5 is never registered.
            Register(C1PaperSize.B5Transverse, PrintMediaSize.JisB5);
            Register(C1PaperSize.JapaneseDoublePostcard, PrintMediaSize.JapanDoubleHagakiPostcard);
            Register(C1PaperSize.JapaneseEnvelopeKakuNumber2, PrintMediaSize.JapanKaku2Envelope);
            Register(C1PaperSize.JapaneseEnvelopeKakuNumber3, PrintMediaSize.JapanKaku3Envelope);
            Register(C1PaperSize.JapaneseEnvelopeChouNumber3, PrintMediaSize.JapanChou3Envelope);
            Register(C1PaperSize.JapaneseEnvelopeChouNumber4, PrintMediaSize.JapanChou4Envelope);
            Register(C1PaperSize.LetterRotated, PrintMediaSize.NorthAmericaLetterRotated);
            Register(C1PaperSize.A3Rotated, PrintMediaSize.IsoA3Rotated);
            Register(C1PaperSize.A4Rotated, PrintMediaSize.IsoA4Rotated);
            Register(C1PaperSize.A5Rotated, PrintMediaSize.IsoA5Rotated);
            Register(C1PaperSize.B4JisRotated, PrintMediaSize.JisB4Rotated);
            Register(C1PaperSize.B5JisRotated, PrintMediaSize.JisB5Rotated);
            Register(C1PaperSize.JapanesePostcardRotated, PrintMediaSize.JapanHagakiPostcardRotated);
            Register(C1PaperSize.A6Rotated, PrintMediaSize.IsoA6Rotated);
            Register(C1PaperSize.JapaneseEnvelopeKakuNumber2Rotated, PrintMediaSize.JapanKaku2EnvelopeRotated);
            Register(C1PaperSize.JapaneseEnvelopeKakuNumber3Rotated, PrintMediaSize.JapanKaku3EnvelopeRotated);
            Register(C1PaperSize.JapaneseEnvelopeChouNumber3Rotated, PrintMediaSize.JapanChou3EnvelopeRotated);
            Register(C1PaperSize.JapaneseEnvelopeChouNumber4Rotated, PrintMediaSize.JapanChou4EnvelopeRotated);
            Register(C1PaperSize.B6Jis, PrintMediaSize.JisB6);
            Register(C1PaperSize.B6JisRotated, PrintMediaSize.JisB6Rotated);
            Register(C1PaperSize.JapaneseEnvelopeYouNumber4, PrintMediaSize.JapanYou4Envelope);
            Register(C1PaperSize.JapaneseEnvelopeYouNumber4Rotated, PrintMediaSize.JapanYou4EnvelopeRotated);
            Register(C1PaperSize.Prc16K, PrintMediaSize.Prc16K);
            Register(C1PaperSize.Prc32K, PrintMediaSize.Prc32K);
            Register(C1PaperSize.Prc32KBig, PrintMediaSize.Prc32KBig);
            Register(C1PaperSize.PrcEnvelopeNumber1, PrintMediaSize.Prc1Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber2, PrintMediaSize.Prc2Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber3, PrintMediaSize.Prc3Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber4, PrintMediaSize.Prc4Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber5, PrintMediaSize.Prc5Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber6, PrintMediaSize.Prc6Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber7, PrintMediaSize.Prc7Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber8, PrintMediaSize.Prc8Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber9, PrintMediaSize.Prc9Envelope);
            Register(C1PaperSize.PrcEnvelopeNumber10, PrintMediaSize.Prc10Envelope);
            Register(C1PaperSize.Prc16KRotated, PrintMediaSize.Prc16KRotated);
            Register(C1PaperSize.Prc32KRotated, PrintMediaSize.Prc32KRotated);
            Register(C1PaperSize.PrcEnvelopeNumber1Rotated, PrintMediaSize.Prc1EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber2Rotated, PrintMediaSize.Prc2EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber3Rotated, PrintMediaSize.Prc3EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber4Rotated, PrintMediaSize.Prc4EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber5Rotated, PrintMediaSize.Prc5EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber6Rotated, PrintMediaSize.Prc6EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber7Rotated, PrintMediaSize.Prc7EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber8Rotated, PrintMediaSize.Prc8EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber9Rotated, PrintMediaSize.Prc9EnvelopeRotated);
            Register(C1PaperSize.PrcEnvelopeNumber10Rotated, PrintMediaSize.Prc10EnvelopeRotated);
            Register(C1PaperSize.A0, PrintMediaSize.IsoA0);
            Register(C1PaperSize.A1, PrintMediaSize.IsoA1);
            Register(C1PaperSize.A7, PrintMediaSize.IsoA7);
            Register(C1PaperSize.A8, PrintMediaSize.IsoA8);
            Register(C1PaperSize.A9, PrintMediaSize.IsoA9);
            Register(C1PaperSize.A10, PrintMediaSize.IsoA10);
            Register(C1PaperSize.B0, PrintMediaSize.IsoB0);
            Register(C1PaperSize.B1, PrintMediaSize.IsoB1);
            Register(C1PaperSize.B2, PrintMediaSize.IsoB2);
            Register(C1PaperSize.B3, PrintMediaSize.IsoB3);
            Register(C1PaperSize.B7, PrintMediaSize.IsoB7);
            Register(C1PaperSize.B8, PrintMediaSize.IsoB8);
            Register(C1PaperSize.B9, PrintMediaSize.IsoB9);
            Register(C1PaperSize.B10, PrintMediaSize.IsoB10);
            Register(C1PaperSize.IsoC0, PrintMediaSize.IsoC0);
            Register(C1PaperSize.IsoC1, PrintMediaSize.IsoC1);
            Register(C1PaperSize.IsoC2, PrintMediaSize.IsoC2);
            Register(C1PaperSize.IsoC3, PrintMediaSize.IsoC3);
            Register(C1PaperSize.IsoC4, PrintMediaSize.IsoC4);
            Register(C1PaperSize.IsoC5, PrintMediaSize.IsoC5);
            Register(C1PaperSize.IsoC6, PrintMediaSize.IsoC6);
            Register(C1PaperSize.IsoC7, PrintMediaSize.IsoC7);
            Register(C1PaperSize.IsoC8, PrintMediaSize.IsoC8);
            Register(C1PaperSize.IsoC9, PrintMediaSize.IsoC9);
            Register(C1PaperSize.IsoC10, PrintMediaSize.IsoC10);
            Register(C1PaperSize.ISODLEnvelopeRotated, PrintMediaSize.IsoDLEnvelopeRotated);
            Register(C1PaperSize.ISOSRA3, PrintMediaSize.IsoSRA3);
            Register(C1PaperSize.JapanQuadrupleHagakiPostcard, PrintMediaSize.JapanQuadrupleHagakiPostcard);
            Register(C1PaperSize.JISB0, PrintMediaSize.JisB0);
            Register(C1PaperSize.JISB1, PrintMediaSize.JisB1);
            Register(C1PaperSize.JISB2, PrintMediaSize.JisB2);
            Register(C1PaperSize.JISB3, PrintMediaSize.JisB3);
            Register(C1PaperSize.JISB4, PrintMediaSize.JisB4);
            Register(C1PaperSize.JISB7, PrintMediaSize.JisB7);
            Register(C1PaperSize.JISB8, PrintMediaSize.JisB8);
            Register(C1PaperSize.JISB9, PrintMediaSize.JisB9);
            Register(C1PaperSize.JISB10, PrintMediaSize.JisB10);
            Register(C1PaperSize.Standard11x17, PrintMediaSize.NorthAmerica11x17);
            Register(C1PaperSize.NorthAmericaArchitectureASheet, PrintMediaSize.NorthAmericaArchitectureASheet);
            Register(C1PaperSize.NorthAmericaArchitectureBSheet, PrintMediaSize.NorthAmericaArchitectureBSheet);
            Register(C1PaperSize.NorthAmericaArchitectureCSheet, PrintMediaSize.NorthAmericaArchitectureCSheet);
            Register(C1PaperSize.NorthAmericaArchitectureDSheet, PrintMediaSize.NorthAmericaArchitectureDSheet);
            Register(C1PaperSize.NorthAmericaArchitectureESheet, PrintMediaSize.NorthAmericaArchitectureESheet);
            Register(C1PaperSize.NorthAmericaNumber10EnvelopeRotated, PrintMediaSize.NorthAmericaNumber10EnvelopeRotated);
            Register(C1PaperSize.NorthAmericaSuperA, PrintMediaSize.NorthAmericaSuperA);
            Register(C1PaperSize.NorthAmericaSuperB, PrintMediaSize.NorthAmericaSuperB);
            Register(C1PaperSize.A3Plus, PrintMediaSize.OtherMetricA3Plus);
            Register(C1PaperSize.Roll04Inch, PrintMediaSize.Roll04Inch);
            Register(C1PaperSize.Roll06Inch, PrintMediaSize.Roll06Inch);
            Register(C1PaperSize.Roll08Inch, PrintMediaSize.Roll08Inch);
            Register(C1PaperSize.Roll12Inch, PrintMediaSize.Roll12Inch);
            Register(C1PaperSize.Roll15Inch, PrintMediaSize.Roll15Inch);
            Register(C1PaperSize.Roll18Inch, PrintMediaSize.Roll18Inch);
            Register(C1PaperSize.Roll22Inch, PrintMediaSize.Roll22Inch);
            Register(C1PaperSize.Roll24Inch, PrintMediaSize.Roll24Inch);
            Register(C1PaperSize.Roll30Inch, PrintMediaSize.Roll30Inch);
            Register(C1PaperSize.Roll36Inch, PrintMediaSize.Roll36Inch);
            Register(C1PaperSize.Roll54Inch, PrintMediaSize.Roll54Inch);
            Register(C1PaperSize.JapanDoubleHagakiPostcardRotated, PrintMediaSize.JapanDoubleHagakiPostcardRotated);
            Register(C1PaperSize.JapanLPhoto, PrintMediaSize.JapanLPhoto);
            Register(C1PaperSize.Japan2LPhoto, PrintMediaSize.Japan2LPhoto);
            Register(C1PaperSize.JapanYou1Envelope, PrintMediaSize.JapanYou1Envelope);
            Register(C1PaperSize.JapanYou2Envelope, PrintMediaSize.JapanYou2Envelope);
            Register(C1PaperSize.JapanYou3Envelope, PrintMediaSize.JapanYou3Envelope);
            Register(C1PaperSize.JapanYou6Envelope, PrintMediaSize.JapanYou6Envelope);
            Register(C1PaperSize.JapanYou6EnvelopeRotated, PrintMediaSize.JapanYou6EnvelopeRotated);
            Register(C1PaperSize.NorthAmerica4x6, PrintMediaSize.NorthAmerica4x6);
            Register(C1PaperSize.NorthAmerica4x8, PrintMediaSize.NorthAmerica4x8);
            Register(C1PaperSize.NorthAmerica5x7, PrintMediaSize.NorthAmerica5x7);
            Register(C1PaperSize.NorthAmerica8x10, PrintMediaSize.NorthAmerica8x10);
            Register(C1PaperSize.NorthAmerica10x12, PrintMediaSize.NorthAmerica10x12);
            Register(C1PaperSize.NorthAmerica14x17, PrintMediaSize.NorthAmerica14x17);
            Register(C1PaperSize.BusinessCard, PrintMediaSize.BusinessCard);
            Register(C1PaperSize.CreditCard, PrintMediaSize.CreditCard);
        }

        /// <summary>
        /// Adds one mapping to both directions at once. It throws ArgumentException if either value
        /// has already been used, which during the static constructor makes the whole type fail to
        /// initialize.
        /// </summary>
        private static void Register(C1PaperSize cps, PrintMediaSize ps)
        {
            // Both dictionaries are checked before either is changed, so a rejected pair leaves
            // them unchanged and still mirrored. Checking only one side would let a repeated
            // PrintMediaSize silently overwrite the earlier reverse mapping, or make the second
            // Add throw after the first had already succeeded.
            if (s_FromKnown.ContainsKey(cps) || s_ToKnown.ContainsKey(ps))
                throw new ArgumentException();

            // Dictionary.Add would also throw on a duplicate key, but the check above guarantees
            // that neither Add here can fail, so the two dictionaries are always updated together.
            s_FromKnown.Add(cps, ps);
            s_ToKnown.Add(ps, cps);
        }

        #region Known paper sizes

        /// <summary>
        /// Translates a Windows media size to the library's enum. It returns false, with cps left
        /// at its default value, for any PrintMediaSize not registered above, including
        /// PrinterCustom.
        /// </summary>
        public static bool TryToC1PaperSize(PrintMediaSize ps, out C1PaperSize cps)
        {
            return s_ToKnown.TryGetValue(ps, out cps);
        }

        /// <summary>
        /// Translates a library paper size to the Windows media size. It returns false, with ps
        /// left at its default value, for sizes without a Register call, such as Custom, A4Small or
        /// Prc32KBigRotated.
        /// </summary>
        public static bool TryFromC1PaperSize(C1PaperSize cps, out PrintMediaSize ps)
        {
            return s_FromKnown.TryGetValue(cps, out ps);
        }

        #endregion

        #region Paper search

        /// <summary>
        /// Finds a table entry by physical size rather than by key. The landscape flag says that
        /// width and height are given in landscape order, so they are swapped back to portrait
        /// before comparing. Both sides are converted to UnitTypeEnum.InHs, so a request in
        /// millimetres can match an entry defined in inches and the reverse. It returns the first
        /// entry in PaperSizes that Utils.SamePaperSizes accepts, or null.
        /// </summary>
        public static Paper FindPaper(bool landscape, Unit width, Unit height)
        {
            // Width and height are parameters passed by value, so this swap changes only the local
            // copies, never the caller's variables. Example: landscape true with 11 by 8.5 inches
            // becomes 8.5 by 11, which reaches Letter, provided SamePaperSizes compares width with
            // width.
            if (landscape)
                Utils.Swap(ref width, ref height);

            // try known paper sizes
            Size swh = new Size(width.Convert(UnitTypeEnum.InHs), height.Convert(UnitTypeEnum.InHs));
            // A linear scan in insertion order, so the cost grows with the size of the table. The
            // first match wins, which makes the row order in the static constructor part of this
            // method's behaviour.
            foreach (var paper in PaperSizes)
            {
                // The entry's dimensions are converted on every iteration rather than cached.
                // Adding rows therefore adds conversion work to each search.
                Size psh = new Size(paper.Width.Convert(UnitTypeEnum.InHs), paper.Height.Convert(UnitTypeEnum.InHs));
                // Whatever tolerance or orientation rule applies lives in Utils.SamePaperSizes;
                // this loop only takes its yes or no for each entry.
                if (Utils.SamePaperSizes(swh, psh))
                    return paper;
            }

            // Reached when no entry matches, including for an empty PaperSizes.
            return null;
        }

        /// <summary>
        /// Goes from a Windows media size to a Paper in two steps: first through the s_ToKnown
        /// mapping, then by key into PaperSizes. It returns null when the media size is not
        /// registered, or when it maps to Custom.
        /// </summary>
        public static Paper PaperByPaperSize(PrintMediaSize ps)
        {
            C1PaperSize cps;
            if (!C1PaperSizeConverter.TryToC1PaperSize(ps, out cps))
                return null;

            // No Register call maps anything to Custom. This check keeps the zero-sized Custom row
            // from being returned if such a mapping is ever registered.
            if (cps == C1PaperSize.Custom)
                return null;

            // The indexer throws KeyNotFoundException if a registered C1PaperSize has no row in
            // PaperSizes. A mapping added to Register therefore also needs a matching Paper row,
            // while the other overload would just return null.
            return PaperSizes[cps];
        }

        /// <summary>
        /// Unlike the PrintMediaSize overload, this one does not filter out Custom: passing
        /// C1PaperSize.Custom returns the row with zero width and height. Any key missing from
        /// PaperSizes gives null rather than an exception.
        /// </summary>
        public static Paper PaperByPaperSize(C1PaperSize ps)
        {
            return PaperSizes.FindPaper(ps);
        }
        #endregion
    }
}
