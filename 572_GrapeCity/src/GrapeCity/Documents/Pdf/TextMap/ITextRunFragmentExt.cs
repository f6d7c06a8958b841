/*
 * Finds a run fragment's points by adding up the Count of the fragments before it on its line to
 * get its start character, then asking the line for that range.
 */
using System;
using System.Linq;

namespace GrapeCity.Documents.Pdf.TextMap
{
    static class ITextRunFragmentExt
    {
        public static System.Drawing.PointF[] GetPoints(this ITextRunFragment runFragment)
        {
            var line = runFragment.Line;

            int startChar = 0;

            foreach(var rf in line.RunFragments)
            {
                if(rf == runFragment)
                    break;
                startChar += rf.Count;
            }

            return runFragment.Line.GetPoints(startChar, runFragment.Count);
        }
    }
}
