/*
 * Holds a char array plus a mutable start/end window marking its unread part; readers advance
 * start as they consume characters, and hasMore reports whether any remain.
 */
namespace nu.validator.htmlparser.impl
{
    internal class UTF16Buffer
    {
        /*
            * Field layout
            */
        char[] buffer;
        int start;
        int end;

        public UTF16Buffer(char[] buffer, int start, int end)
        {
            this.buffer = buffer;
            this.start = start;
            this.end = end;
        }

        public int getStart()
        {
            return start;
        }

        public void setStart(int start)
        {
            this.start = start;
        }

        public char[] getBuffer()
        {
            return buffer;
        }

        public int getEnd()
        {
            return end;
        }

        public bool hasMore()
        {
            return start < end;
        }

        /// <summary>
        /// When the previous buffer ended in a carriage return, a leading line feed is skipped so a
        /// CR LF split across buffers counts once; buffer[start] is read unchecked, so call only
        /// while hasMore.
        /// </summary>
        public void adjust(bool lastWasCR)
        {
            if (lastWasCR && buffer[start] == '\n')
            {
                start++;
            }
        }

        public void setEnd(int end)
        {
            this.end = end;
        }
    }
}
