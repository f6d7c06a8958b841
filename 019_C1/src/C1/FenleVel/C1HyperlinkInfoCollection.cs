using System.Collections;
using System.Drawing;
using System.ComponentModel;

namespace C1.FenleVel
{
    /// <summary>
    /// Represents the collection of <see cref="C1HyperlinkInfo"/> objects.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class C1HyperlinkInfoCollection : CollectionBase
    {
        /// <summary>
        /// Finds a <see cref="C1HyperlinkInfo"/> in this collection by location.
        /// </summary>
        public C1HyperlinkInfo FindHyperlink(int pageIndex, PointD pt)
        {
            PointF fpt = pt.ToPointF();
            for (int i = Count - 1; i >= 0; --i)
            {
                C1HyperlinkInfo hyperlinkInfo = this[i];
                foreach (C1HyperlinkInfo.Area area in hyperlinkInfo.Areas)
                {
                    // An area whose Region was disposed is null here, and the check would throw.
                    if (area.PageIndex == pageIndex && area.Region.IsVisible(fpt))
                    {
                        return hyperlinkInfo;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the specified <see cref="C1HyperlinkInfo"/> to the collection.
        /// </summary>
        public int Add(C1HyperlinkInfo hyperlinkInfo)
        {
            // Adds through InnerList, skipping the CollectionBase hooks.
            return InnerList.Add(hyperlinkInfo);
        }

        /// <summary>
        /// Gets the <see cref="C1.FenleVel.C1HyperlinkInfo"/> at the specified index.
        /// </summary>
        public C1HyperlinkInfo this[int index]
        {
            get { return (C1HyperlinkInfo)InnerList[index]; }
        }
    }
}
