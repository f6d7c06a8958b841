#if WPF
using System.Windows;
#else
using Windows.Foundation;
#endif

namespace C1.Xaml.Document.Pdf
{
    internal abstract class PdfRectTextBlock : PdfTextBlock<PdfRectChar>
    {
        public const double c_Pixel = 2.0;
        public Point TL;  // Left Top coordinated of block.
        public Point BR;  // Right Bottom coordinated of block.

        private void AddSize(PdfRectTextBlock tb, double size) {
            // Prepare coordinates
            var br = tb.Normalize(tb.BR);

            // Change coordinates to add a space
            br.X += size;

            // Set Text Block BR
            tb.BR = tb.Normalize(br);
        }

        private void AddEmptyChar(PdfRectTextBlock tb, PdfRectChar nextChar, double size) 
        {
            if (FC.L(size, c_Pixel))
            {
                // Simply adds to next char size
                nextChar.Size += size;
            }
            else
            {
                // Creates empty char
                var ec = new PdfRectChar()
                {
                    Empty = true,
                    Index = tb[tb.Count - 1].NextIndex,
                    Size = size,
                    Length = 1,
                };
                // Add space to text block text.
                tb.Text += " ";

                // Add and set new bounds
                tb.Add(ec);
            }
        }

        private void InsertEmptyChar(PdfRectTextBlock tb, PdfRectChar priorChar, double size) {
            if (FC.L(size, c_Pixel))
            {
                // Simply adds to prior char size
                priorChar.Size += size;
            }
            else
            {
                // Creates empty char
                var ec = new PdfRectChar()
                {
                    Empty = true,
                    Index = 0,
                    Size = size,
                    Length = 1,
                };

                tb.Text = " " + tb.Text;

                foreach (var item in tb)
                {
                    ++item.Index;
                }

                tb.Insert(0, ec);
            }
        }

        protected Point Normalize(Point pt) {
            return Normalize(pt.X, pt.Y);
        }

        // Main Algorithm
        // L N R
        // R N L
        // T M B
        // B M T
        // Commun side: character is BR or BL
        public override bool Combine(IPdfTextBlock tb) {
            var tb2 = (PdfRectTextBlock)tb;

            int sign = Sign;

            // Prepare coordinates
            var tl1 = Normalize(TL);
            var br1 = Normalize(BR);
            var tl2 = tb2.Normalize(tb2.TL);
            var br2 = tb2.Normalize(tb2.BR);

            // Chech if there is any intersection
            if (FC.GetIntersection(tl1.Y, br1.Y, tl2.Y, br2.Y) < 0.5)
            {
                return false;
            }

            double size = (tl1.X - br2.X) * sign;

            if (FC.GEQ(size, 0) || FC.GEQ(size + this[0].Size, 0))
            { // It's LNR or RNL
                // Add empty char or append current char size.
                AddEmptyChar(tb2, this[0], size);

                // Shift indices of all characters
                foreach (var item in this)
                {
                    item.Index += tb2.Text.Length;
                }

                // Insert characters of tb2 into this
                for (var i = tb2.Count - 1; i >= 0; i--)
                {
                    Insert(0, tb2[i]);
                }

                Text = tb2.Text + Text;

                // Set new bounds
                tl1.X = tl2.X;
            }
            else
            {
                size = (tl2.X - br1.X) * sign;

                if (FC.GEQ(size, 0) || FC.GEQ(size + this[this.Count - 1].Size, 0))
                { // It's LRN or RLN
                    // Add empty char or append current char size.
                    AddEmptyChar(this, this[this.Count - 1], size);

                    // Copy all characters to their
                    foreach (var item in tb2)
                    {
                        item.Index += this.Text.Length;
                        Add(item);
                    }

                    // Append text of tb2 to this
                    Text += tb2.Text;

                    // Set new bounds
                    br1.X = br2.X;
                }
                else
                {
                    // It`s NTL'!! Find where to put
                    var x = tl1.X;
                    var isFitFound = false;

                    // Find empty char
                    for (var i = 0; i < Count; i++)
                    {
                        // Empty char detection
                        if (this[i].Empty)
                        {
                            // Compute
                            var size1 = (tl2.X - x) * sign;
                            // Check prior char
                            if (FC.GEQ(size1, 0) ||
                                FC.GEQ(size1 + this[i - 1].Size, 0))
                            {
                                var size2 = (x + this[i].Size - br2.X) * sign;
                                // Check next char
                                if (FC.GEQ(size2, 0) ||
                                    FC.GEQ(size2 + this[i + 1].Size, 0))
                                {
                                    // Add empty chars or append current char size.
                                    InsertEmptyChar(tb2, this[i - 1], size1);
                                    AddEmptyChar(tb2, this[i + 1], size2);

                                    var oldIndex = this[i].Index;

                                    // Remove empty char
                                    RemoveAt(i);
                                    for (var j = i; j < Count; j++)
                                    {
                                        this[j].Index += tb2.Text.Length - 1;
                                    }

                                    for (var j = tb2.Count - 1; j >= 0; j--)
                                    {
                                        tb2[j].Index += oldIndex;
                                        Insert(i, tb2[j]);
                                    }

                                    Text = Text.Substring(0, oldIndex) + tb2.Text + Text.Substring(oldIndex + 1);

                                    // Set new bounds
                                    isFitFound = true;
                                    break;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }

                        x += this[i].Size * sign;
                    }
                    if (!isFitFound)
                    {
                        return false; // or something wrong.
                    }
                }
            }

            // Extend vertical bounds
            if (tl1.Y < br1.Y)
            {
                tl1.Y = System.Math.Min(tl1.Y, tl2.Y);
                br1.Y = System.Math.Max(br1.Y, br2.Y);
            }
            else
            {
                tl1.Y = System.Math.Max(tl1.Y, tl2.Y);
                br1.Y = System.Math.Min(br1.Y, br2.Y);
            }

            TL = Normalize(tl1);
            BR = Normalize(br1);

            return true;
        }

        public override C1TextBlockCoords GetCoords(int startIndex, int length) {
            var tl = Normalize(TL);
            var br = Normalize(BR);
            var sign = Sign;

            for (var i = 0; i < startIndex; i++)
            {
                tl.X += (this[i].Size) * sign;
            }

            {
                int endIndex = length == -1 ? Count - 1 : startIndex + length - 1;

                for (var i = Count - 1; i > endIndex; i--)
                {
                    br.X -= (this[i].Size) * sign;
                }
            }

            return new C1TextBlockCoords()
            {
                TL = Normalize(tl),
                TR = Normalize(br.X, tl.Y),
                BR = Normalize(br),
                BL = Normalize(tl.X, br.Y)
            };
        }

        public override C1TextBlockCoords GetCoords() {
            var tl = Normalize(TL);
            var br = Normalize(BR);
            return new C1TextBlockCoords()
            {
                TL = Normalize(tl),
                TR = Normalize(br.X, tl.Y),
                BR = Normalize(br),
                BL = Normalize(tl.X, br.Y)
            };
        }

        public override void GetCharAt(Point pt, out int charIndex, out bool isTrailing, out C1CaretCoords before, out C1CaretCoords after) {
            pt = Normalize(pt);
            var tl = Normalize(TL);
            var br = Normalize(BR);
            var sign = Sign;

            double tx, bx;
            if (FC.LEQ((pt.X - tl.X) * sign, 0))
            {
                charIndex = 0;
                isTrailing = false;
                tx = tl.X;
                bx = tl.X + (this[0].Size) * sign;
            }
            else
            {
                tx = tl.X;
                bx = tl.X;
                isTrailing = false; // Because it's in out of text block

                // Find char
                for (charIndex = 0; charIndex < Count; charIndex++)
                {
                    var ch = this[charIndex];
                    bx = tx + (ch.Size) * sign;
                    if (FC.LEQ((pt.X - (tx + ch.Size / 2 * sign)) * sign, 0))
                    {
                        isTrailing = false;
                        break;
                    }
                    else if (FC.L((pt.X - (tx + ch.Size * sign)) * sign, 0))
                    {
                        isTrailing = true;
                        break;
                    }
                    tx = bx;
                }

                // Out of block
                if (charIndex >= Count)
                {
                    charIndex = Count - 1;
                    isTrailing = true;

                    tx = br.X - (this[Count - 1].Size) * sign;
                    bx = br.X;
                }
            }

            before = new C1CaretCoords(Normalize(tx, tl.Y), Normalize(tx, br.Y));
            after = new C1CaretCoords(Normalize(bx, tl.Y), Normalize(bx, br.Y));

            return;
        }

        private double GetDistance(double pos, double min, double max, int sign) {
            if (FC.L((pos - min) * sign, 0))
            {
                return (min - pos) * sign;
            }
            else if (FC.G((pos - max) * sign, 0))
            {
                return (pos - max) * sign;
            }

            return 0;
        }

        public override bool HitTest(int blockIndex, Point pt, ref PdfPageTextMap.FindNearestTextBlockInfo fntbi) {
            pt = Normalize(pt);
            var tl = Normalize(TL);
            var br = Normalize(BR);
            var sign = Sign;
            var pSign = PSign;

            if (FC.L((pt.Y - tl.Y) * pSign, 0))
            {
                double dist = (tl.Y - pt.Y) * pSign;
                double hoff = GetDistance(pt.X, tl.X, br.X, sign);

                if (fntbi.BottomBI == -1 || FC.G(fntbi.BottomVDist, dist) || FC.EQ(fntbi.BottomVDist, dist) && FC.G(fntbi.BottomHDist, hoff))
                {
                    fntbi.BottomBI = blockIndex;
                    fntbi.BottomVDist = dist;
                    fntbi.BottomHDist = hoff;
                }

                return false;
            }

            if (FC.G((pt.Y - br.Y) * pSign, 0))
            {
                double dist = (pt.Y - br.Y) * pSign;
                double hoff = GetDistance(pt.X, tl.X, br.X, sign);

                if (fntbi.TopBI == -1 || FC.G(fntbi.TopVDist, dist) || FC.EQ(fntbi.TopVDist, dist) && FC.G(fntbi.TopHDist, hoff))
                {
                    fntbi.TopBI = blockIndex;
                    fntbi.TopVDist = dist;
                    fntbi.TopHDist = hoff;
                }

                return false;
            }

            if (FC.L((pt.X - tl.X) * sign, 0))
            {
                double dist = (tl.X - pt.X) * sign;

                if (fntbi.RightBI == -1 || FC.G(fntbi.RightDist, dist))
                {
                    fntbi.RightBI = blockIndex;
                    fntbi.RightDist = dist;
                }

                return false;
            }

            if (FC.G((pt.X - br.X) * sign, 0))
            {
                double dist = (pt.X - br.X) * sign;

                if (fntbi.LeftBI == -1 || FC.G(fntbi.LeftDist, dist))
                {
                    fntbi.LeftBI = blockIndex;
                    fntbi.LeftDist = dist;
                }

                return false;
            }

            return true;
        }

        public double GetSumCharSize()
        {
            double result = 0;

            foreach (var ch in this)
                result += ch.Size;

            return result;
        }

        public void SetBounds(Point tl, Point bl)
        {
            var size = Normalize(GetSumCharSize() * Sign, Normalize(bl.X - tl.X, bl.Y - tl.Y).Y);

            TL = tl;
            BR = new Point(TL.X + size.X, tl.Y + size.Y);
        }

        protected abstract int Sign
        {
            get;
        }

        protected abstract int PSign
        {
            get;
        }

        protected abstract Point Normalize(double x, double y);

        public abstract void SetVBounds(double blockTop, double blockLeft, double blockRight, double blockHeight);
    }
}
