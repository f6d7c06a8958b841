/*
 * Records report warnings as a description plus the object that caused them, and gathers them in a
 * list typed for Warning.
 */
using System.Collections;
using C1.FenleVel;

namespace C1.FendaRio
{
    public class Warning
    {
        private Warning()
        {
        }

        public Warning(string description, object source)
            : this()
        {
            _description = description;
            _source = source;
        }

        public string Description
        {
            get
            {
                // Never returns null; a missing description reads as an empty string.
                if (_description != null)
                {
                    return _description;
                }
                return string.Empty;
            }
        }

        public object Source
        {
            get
            {
                return _source;
            }
        }

        private string _description;
        private object _source;
    }

    public class WarningCollection : CollectionBase
    {
        /// <summary>
        /// Adds through InnerList and returns the new item's index. The indexer's cast relies on
        /// only Warning items being stored.
        /// </summary>
        public int Add(Warning item)
        {
            return this.InnerList.Add(item);
        }

        public Warning this[int index]
        {
            get
            {
                return (Warning)InnerList[index];
            }

        }

    }
}
