using System.Collections;

namespace C1.ZenraFen
{
    internal class FieldComparer : System.Collections.IComparer
    {
        /// <summary>
        /// order by zorder for overlapping fields, then Y, then border style, then X
        /// 
        /// handle proper painting so the text is not hidden by a background
        /// 
        /// </summary>

        public int Compare(object x, object y)
        {
            Field _xprc = (Field)x;
            Field _yprc = (Field)y;
            int ans = 0;
            // compare zorders
            if( (_xprc.Top >= _yprc.Top && _xprc.Top <= _yprc.Top + _yprc.Height) ||
                (_yprc.Top >= _xprc.Top && _yprc.Top <= _xprc.Top + _xprc.Height))
            {
                ans = _xprc.ZOrder - _yprc.ZOrder;
                if (ans != 0)
                    return ans;
            }
            //compare Ys
            ans = (int)(_xprc.Top * 100.0f - _yprc.Top * 100.0f);
            if (ans != 0)
                return ans;
            // Border style is compared in reverse, so higher values sort first among fields on the
            // same row.
            ans = (int)_yprc.BorderStyle - (int)_xprc.BorderStyle;
            if (ans != 0)
                return ans;
            // compare Xs
            ans = (int)(_xprc.Left*100.0f - _yprc.Left *100.0f);

            return ans;
        }
    }
}
