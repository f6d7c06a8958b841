using System;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Wraps a struct so node fields convert implicitly both ways, letting the arithmetic below mix
    /// it with plain values.
    /// </summary>
    internal struct Value<T> where T : struct
    {
        public static implicit operator Value<T>(T value)
        {
            return new Value<T> { _value = value };
        }

        public static implicit operator T(Value<T> value)
        {
            return value._value;
        }

        private T _value;
    }

    /// <summary>
    /// Holds a length that should stay at zero or above, though the conversion in itself does not
    /// enforce this.
    /// </summary>
    internal struct PositiveDoubleValue
    {
        public static implicit operator PositiveDoubleValue(double value)
        {
            return new PositiveDoubleValue { _value = value };
        }

        public static implicit operator double(PositiveDoubleValue value)
        {
            return value._value;
        }

        // protected invariant:
        //   _value >= 0
        private Value<double> _value;
    }

    /// <summary>
    /// Nodes are used in determining the layout of items. The tree is built up at each layout
    /// pass over all the items, and it's not really something you could store somewhere in an
    /// instance variable - if you changed any item in the tree, you'd need to rebuild the tree.
    /// 
    /// This class is pretty incestuous and it's not officially sanctioned "by the book" to just go 
    /// down the hierarchy chain and interact with sibling instance variables - therefore you will
    /// find quite a few reach-down calls in the C1DockControlPanel along with inheritance hiding.
    /// </summary>
    internal abstract class Node
    {
        public ParentNode Parent;
        public PositiveDoubleValue ActualSplitterLength;
        public PositiveDoubleValue ActualLength;
        public PositiveDoubleValue MarginLo;
        public PositiveDoubleValue MaxGrowthLo;
        public PositiveDoubleValue MaxGrowthHi;
        public Value<bool> IsFill;                  // true is node wants to grow along the axis
        public Value<uint> TabControlCount;         // count of tab controls that hang off this node
        public PositiveDoubleValue DesiredSplitterLength;
        public PositiveDoubleValue DesiredLength;

        internal virtual void WalkDown()
        {
        }

        // traverse the node tree from top to bottom
        public static void WalkDown(Node root, double availableSize)
        {
            // The root's splitter share cannot exceed the space it gets; margins start at zero at
            // the panel origin.
            root.ActualSplitterLength = Math.Min(root.DesiredSplitterLength, availableSize);
            root.ActualLength = availableSize;
            root.MarginLo = root.MaxGrowthLo = root.MaxGrowthHi = 0.0;
            root.WalkDown();
        }
    }

    internal abstract class ParentNode : Node
    {
        /// <summary>
        /// Sets the parent links so each node can find its ancestor after the tree is built.
        /// </summary>
        public ParentNode(Node lo, Node hi)
        {
            Lo = lo;
            Hi = hi;
            lo.Parent = this;
            hi.Parent = this;
        }

        public Node Lo { get; private set; } // bottom
        public Node Hi { get; private set; } // top

        internal override void WalkDown()
        {
            Lo.WalkDown();
            Hi.WalkDown();
        }
    };

    internal class SeqNode : ParentNode
    {
        public SeqNode(Node lo, Node hi)
            : base(lo, hi)
        {
            // Along the axis the sizes add up, e.g. lo 100 and hi 250 gives DesiredLength 350.
            IsFill = (bool)lo.IsFill || (bool)hi.IsFill;
            TabControlCount = (uint)lo.TabControlCount + (uint)hi.TabControlCount;
            DesiredSplitterLength = (double)lo.DesiredSplitterLength + (double)hi.DesiredSplitterLength;
            DesiredLength = (double)lo.DesiredLength + (double)hi.DesiredLength;
        }

        // Partitions "parentActualLength" according to a ratio loDesiredLength/parentDesiredLength;
        // the result is returned in loActualLength & hiActualLength, the remainder going into hiActualLength.
        // Since all lengths only make sense as long as they're rounded to a whole pixel,
        // loActualLength is rounded down.
        //
        // NOTE: according to the 'tabControlCount' values we might decide to weigh things differently,
        // for instance if we had four tab control sides on the left and two on the right, and no desire-
        // sizes of importance, we'd ideally want a 2/3 - 1/3 split, so we'd partition by counts.
        private static void Partition(uint parentCount, uint loCount, double parentDesiredLength,
                                      double loDesiredLength, double parentActualLength,
                                      out double loActualLength, out double hiActualLength)
        {
            double totDesiredLength, loRelDesiredLength;
            // With no tab controls the space is split in half, e.g. 301 gives 150 and 151.
            if (parentCount == 0)
            {
                // this is a very rare corner case - it occurs when there are no tab controls
                totDesiredLength = 2;
                loRelDesiredLength = 1;
            }
            else if (parentDesiredLength == 0)
            {
                totDesiredLength = parentCount;
                loRelDesiredLength = loCount;
            }
            else
            {
                totDesiredLength = parentDesiredLength;
                loRelDesiredLength = loDesiredLength;
            }

            loActualLength = parentActualLength * loRelDesiredLength / totDesiredLength;
            // Flooring Lo and giving Hi the rest keeps the sum exactly parentActualLength, e.g.
            // 101 at half gives 50 and 51.
            loActualLength = Math.Floor(loActualLength);
            hiActualLength = parentActualLength - loActualLength;
        }

        internal override void WalkDown()
        {
            // Lo takes its splitter share first, up to what it desires, and Hi gets whatever is
            // left.
            Lo.ActualSplitterLength = Math.Min(ActualSplitterLength, Lo.DesiredSplitterLength);
            Hi.ActualSplitterLength = ActualSplitterLength - Lo.ActualSplitterLength;

            // Two fill nodes, or two non-fill nodes, share the space in proportion; otherwise the
            // non-fill side gets its desired length and the fill side takes the rest.
            if ((bool)Lo.IsFill == (bool)Hi.IsFill) // if both nodes are to be stretched alike
            {
                // available for dividing up
                double actualSplitNodeLessSplitterLength = ActualLength - ActualSplitterLength;

                // a.k.a. the splitNode desires
                double desiredSplitNodeLessSplitterLength = DesiredLength - DesiredSplitterLength;
                double loNodeDesiredLengthLessSplitterLength = Lo.DesiredLength - Lo.DesiredSplitterLength;
                double loNodeActualLengthLessSplitterLength, hiNodeActualLengthLessSplitterLength;

                // partition the free space into bits appropriate for this node, using the desired size of the node as ratio
                Partition(TabControlCount,
                          Lo.TabControlCount,
                          desiredSplitNodeLessSplitterLength,
                          loNodeDesiredLengthLessSplitterLength,
                          actualSplitNodeLessSplitterLength,
                          out loNodeActualLengthLessSplitterLength,
                          out hiNodeActualLengthLessSplitterLength);

                Lo.ActualLength = Lo.ActualSplitterLength + loNodeActualLengthLessSplitterLength;
                Hi.ActualLength = Hi.ActualSplitterLength + hiNodeActualLengthLessSplitterLength;
            }
            else if ((bool)Hi.IsFill) // Hi is the only one to be stretched, Lo is just there to fill folks out
            {
                // if there is less room than the hiNodes desire (the default) and the sizes were
                // of the appropriate type than let the hiNode (always starting with a trivial hi) grow
                if (ActualLength <= (double)Lo.DesiredLength + (double)Hi.DesiredSplitterLength)
                {
                    Hi.ActualLength = Hi.ActualSplitterLength;
                    Lo.ActualLength = ActualLength - Hi.ActualLength;
                }
                else
                {
                    Lo.ActualLength = Lo.DesiredLength;
                    Hi.ActualLength = ActualLength - Lo.ActualLength;
                }
            }
            else
            {
                // if there is less room than the Lo nodes desire (the default) and the sizes were
                // of the appropriate type than let the hiNode (always starting with a trivial hi) grow
                if (ActualLength <= (double)Hi.DesiredLength + (double)Lo.DesiredSplitterLength)
                {
                    Lo.ActualLength = Lo.ActualSplitterLength;
                    Hi.ActualLength = ActualLength - Lo.ActualLength;
                }
                else
                {
                    Hi.ActualLength = Hi.DesiredLength;
                    Lo.ActualLength = ActualLength - Hi.ActualLength;
                }
            }

            Lo.MarginLo = MarginLo;
            Hi.MarginLo = MarginLo + Lo.ActualLength;
            Lo.MaxGrowthLo = MaxGrowthLo;
            // Lo can grow by Hi's length less Hi's splitter, plus what the parent already allows
            // on the Hi side.
            Lo.MaxGrowthHi = Hi.ActualLength - Hi.ActualSplitterLength + MaxGrowthHi;
            Hi.MaxGrowthHi = MaxGrowthHi;
            Hi.MaxGrowthLo = Lo.ActualLength - Lo.ActualSplitterLength + MaxGrowthLo;
            base.WalkDown();
        }
    }

    internal class ParNode : ParentNode
    {
        public ParNode(Node lo, Node hi)
            : base(lo, hi)
        {
            IsFill = lo.IsFill || hi.IsFill;
            // Across the axis the children overlap, so the parent desires the larger of the two.
            TabControlCount = Math.Max(lo.TabControlCount, hi.TabControlCount);
            DesiredSplitterLength = Math.Max(lo.DesiredSplitterLength, hi.DesiredSplitterLength);
            DesiredLength = Math.Max(lo.DesiredLength, hi.DesiredLength);
        }

        internal override void WalkDown()
        {
            Lo.ActualSplitterLength = Math.Min(Lo.DesiredSplitterLength, ActualSplitterLength);
            Hi.ActualSplitterLength = Math.Min(Hi.DesiredSplitterLength, ActualSplitterLength);
            // Both children span the parent's full cross-axis length and start at the same margin.
            Lo.ActualLength = ActualLength;
            Hi.ActualLength = ActualLength;

            Lo.MarginLo = MarginLo;
            Hi.MarginLo = MarginLo;
            Lo.MaxGrowthLo = MaxGrowthLo;
            Lo.MaxGrowthHi = MaxGrowthHi;
            Hi.MaxGrowthLo = MaxGrowthLo;
            Hi.MaxGrowthHi = MaxGrowthHi;
            base.WalkDown();
        }
    }

    internal class LeafNode : Node
    {
        public C1DockTabControl TabControl;
    }
}
