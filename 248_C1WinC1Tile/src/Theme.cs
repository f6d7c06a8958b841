/*
 * Supplies the tile renderer's fixed colors and the bitmaps embedded as manifest resources in the
 * executing assembly. The check-mark and scroll-arrow images are loaded once in the static
 * constructor by matching resource name suffixes, and they stay for the life of the type. The
 * number, star and symbol strips are loaded lazily by their getters through LoadImage, and
 * ClearCache drops them so the next getter call reloads them. LockObj guards the constructor loop
 * and ClearCache, while the getters read and write their fields without taking it.
 */
using System;
using System.Reflection;
using System.Drawing;

namespace C1.Win.C1Tile
{
    internal static class Theme
    {
        internal static readonly Color
            DesignSelectedColor1 = Color.Black,
            DesignSelectedColor2 = Color.White,
            DesignHotGroupColor1 = Color.Olive,
            DesignHotGroupColor2 = Color.Yellow,
            DesignHotTileColor1 = Color.Green,
            DesignHotTileColor2 = Color.LimeGreen,

            DefaultTileBackColor = Color.SeaGreen,
            DefaultTileForeColor = Color.White,
            DefaultHotBorderColor = Color.Silver,
            DefaultFocusedBorderColor = Color.White,
            DefaultCheckBorderColor = Color.FromArgb(255, 0x09, 0x68, 0xC5),
            DefaultCheckMarkColor = Color.White,
            DefaultCheckWaitingColor = Color.FromArgb(255, 160, 160, 160),
            DefaultTileBorderColor = Color.FromArgb(32, 255, 255, 255),

            DefaultThumbBorderColor = Color.FromArgb(125, 153, 153, 153),
            DefaultThumbInnerColor = Color.FromArgb(255, 205, 205, 205),
            ResizingRectColor = Color.Red,
            StdTrackColor = Color.FromArgb(224, 160, 160, 160),

            W8TrackColor = Color.FromArgb(0x59, 0xD4, 0xD4, 0xD4),
            W8PressedThumbBorderColor = Color.FromArgb(0xF3, 0x58, 0x58, 0x58),
            W8PressedThumbInnerColor = Color.FromArgb(0xBD, 0x28, 0x28, 0x28),
            W8HotThumbBorderColor = Color.FromArgb(0x9F, 0xC0, 0xC0, 0xC0),
            W8HotThumbInnerColor = Color.FromArgb(0xFF, 0xDA, 0xDA, 0xDA);

        /// <summary>
        /// Set only by the static constructor; an image whose resource name is not found stays
        /// null.
        /// </summary>
        internal static readonly Image
            CheckCorner, CheckMark, // Check
            W8ArrDownHot, W8ArrDownNormal, W8ArrDownPressed, // Arrows:
            W8ArrLeftHot, W8ArrLeftNormal, W8ArrLeftPressed,
            W8ArrRightHot, W8ArrRightNormal, W8ArrRightPressed,
            W8ArrUpHot, W8ArrUpNormal, W8ArrUpPressed;

        /// <summary>
        /// Lazy caches behind the Get methods; null means either not yet loaded or cleared by
        /// ClearCache.
        /// </summary>
        private static Image
            _numbers, _stars,
            _symbols16, _symbols24, _symbols32, _symbols40, _symbols48, _symbols56, _symbols64, _symbols80, _symbols96; // symbols

        internal const int
            NumberRows = 101, StarsRows = 11, SymbolColumns = 24;

        /// <summary>
        /// Internal, so other code can synchronize on the same object that the static constructor
        /// and ClearCache lock.
        /// </summary>
        internal static object LockObj = new object();

        /// <summary>
        /// Reads the resource name list once and walks it a single time, giving each image the
        /// first name that ends with its suffix. Because of the else-if chain, a name fills at most
        /// one image. The null test on each field keeps a later matching name from replacing an
        /// image that is already loaded.
        /// </summary>
        static Theme() {
            Assembly this_ = Assembly.GetExecutingAssembly();

            // do this only once
            string[] names = this_.GetManifestResourceNames();
            // Taken so that this loop and ClearCache share one lock.
            lock (LockObj) {
                for (int i = 0; i < names.Length; i++) {
                    string name = names[i];

                    // check
                    if (CheckCorner == null && name.EndsWith(".CheckCorner.png"))
                        CheckCorner = new Bitmap(this_.GetManifestResourceStream(name));
                    else if (CheckMark == null && name.EndsWith(".CheckMark.png"))
                        CheckMark = new Bitmap(this_.GetManifestResourceStream(name));

                    // arrows
                    else if (W8ArrDownHot == null && name.EndsWith(".W8ArrDownHot.png"))
                        W8ArrDownHot = new Bitmap(this_.GetManifestResourceStream(name));
                    else if (W8ArrDownNormal == null && name.EndsWith(".W8ArrDownNormal.png"))
                        W8ArrDownNormal = new Bitmap(this_.GetManifestResourceStream(name));
                    else if (W8ArrDownPressed == null && name.EndsWith(".W8ArrDownPressed.png"))
                        W8ArrDownPressed = new Bitmap(this_.GetManifestResourceStream(name));

                    else if (W8ArrLeftHot == null && name.EndsWith(".W8ArrLeftHot.png"))
                        W8ArrLeftHot = new Bitmap(this_.GetManifestResourceStream(name));
                    else if (W8ArrLeftNormal == null && name.EndsWith(".W8ArrLeftNormal.png"))
                        W8ArrLeftNormal = new Bitmap(this_.GetManifestResourceStream(name));
                    else if (W8ArrLeftPressed == null && name.EndsWith(".W8ArrLeftPressed.png"))
                        W8ArrLeftPressed = new Bitmap(this_.GetManifestResourceStream(name));

                    else if (W8ArrRightHot == null && name.EndsWith(".W8ArrRightHot.png"))
                        W8ArrRightHot = new Bitmap(this_.GetManifestResourceStream(name));
                    else if (W8ArrRightNormal == null && name.EndsWith(".W8ArrRightNormal.png"))
                        W8ArrRightNormal = new Bitmap(this_.GetManifestResourceStream(name));
                    else if (W8ArrRightPressed == null && name.EndsWith(".W8ArrRightPressed.png"))
                        W8ArrRightPressed = new Bitmap(this_.GetManifestResourceStream(name));

                    else if (W8ArrUpHot == null && name.EndsWith(".W8ArrUpHot.png"))
                        W8ArrUpHot = new Bitmap(this_.GetManifestResourceStream(name));
                    else if (W8ArrUpNormal == null && name.EndsWith(".W8ArrUpNormal.png"))
                        W8ArrUpNormal = new Bitmap(this_.GetManifestResourceStream(name));
                    else if (W8ArrUpPressed == null && name.EndsWith(".W8ArrUpPressed.png"))
                        W8ArrUpPressed = new Bitmap(this_.GetManifestResourceStream(name));

                }
            }
        }

        /// <summary>
        /// Only sets the lazy strip references to null, so the next Get call loads a fresh Bitmap
        /// from resources; the check and arrow images loaded by the constructor are kept.
        /// </summary>
        internal static void ClearCache() {
            lock (LockObj) {
                _numbers = null;
                _stars = null;
                _symbols16 = null;
                _symbols24 = null;
                _symbols32 = null;
                _symbols40 = null;
                _symbols48 = null;
                _symbols56 = null;
                _symbols64 = null;
                _symbols80 = null;
                _symbols96 = null;
            }
        }

        /// <summary>
        /// Loads on the first call and then returns the cached strip. If no resource matches,
        /// LoadImage returns null, nothing is cached, and the search runs again on every call.
        /// </summary>
        internal static Image GetNumbers() {
            if (_numbers == null) {
                _numbers = LoadImage(".Numbers.png");
            }

            return _numbers;
        }

        internal static Image GetStars() {
            if (_stars == null) {
                _stars = LoadImage(".Stars.png");
            }

            return _stars;
        }

        /// <summary>
        /// Uses the same lazy pattern as GetNumbers. Each pixel size from 16 to 96 has its own
        /// cache, so asking for the 48 strip never loads the 32 strip.
        /// </summary>
        internal static Image GetSymbols16() {
            if (_symbols16 == null) {
                _symbols16 = LoadImage(".Symbols16.png");
            }

            return _symbols16;
        }

        internal static Image GetSymbols24() {
            if (_symbols24 == null) {
                _symbols24 = LoadImage(".Symbols24.png");
            }

            return _symbols24;
        }

        internal static Image GetSymbols32() {
            if (_symbols32 == null) {
                _symbols32 = LoadImage(".Symbols32.png");
            }

            return _symbols32;
        }

        internal static Image GetSymbols40() {
            if (_symbols40 == null) {
                _symbols40 = LoadImage(".Symbols40.png");
            }

            return _symbols40;
        }

        internal static Image GetSymbols48() {
            if (_symbols48 == null) {
                _symbols48 = LoadImage(".Symbols48.png");
            }

            return _symbols48;
        }

        internal static Image GetSymbols56() {
            if (_symbols56 == null) {
                _symbols56 = LoadImage(".Symbols56.png");
            }

            return _symbols56;
        }

        internal static Image GetSymbols64() {
            if (_symbols64 == null) {
                _symbols64 = LoadImage(".Symbols64.png");
            }

            return _symbols64;
        }

        internal static Image GetSymbols80() {
            if (_symbols80 == null) {
                _symbols80 = LoadImage(".Symbols80.png");
            }

            return _symbols80;
        }

        /// <summary>
        /// The largest symbol strip, cached the same way as the smaller sizes.
        /// </summary>
        internal static Image GetSymbols96() {
            if (_symbols96 == null) {
                _symbols96 = LoadImage(".Symbols96.png");
            }

            return _symbols96;
        }

        /// <summary>
        /// Returns a new Bitmap over the first manifest resource whose full name ends with
        /// fileName, or null if none does. The callers' leading dot means ".Symbols16.png" matches
        /// a name such as "Res.Symbols16.png" but not "MySymbols16.png".
        /// </summary>
        private static Image LoadImage(string fileName) {
            Assembly this_ = Assembly.GetExecutingAssembly();
            string[] names = this_.GetManifestResourceNames();
            for (int i = 0; i < names.Length; i++) {
                string name = names[i];
                if (name.EndsWith(fileName)) {
                    // The stream is left open because a Bitmap built from a stream depends on that
                    // stream for as long as the bitmap is in use.
                    return new Bitmap(this_.GetManifestResourceStream(name));
                }
            }
            return null;
        }
    }
}
