/*
 * Describes one styled property by the key it is stored under and the type its values must have or
 * derive from; both are set once, at construction.
 */
using System;

namespace C1.Win.C1Themes
{
    internal class StyledPropertyInfo
    {
        #region members
        private Type _type;

        private string _name;
        #endregion

        #region public/internal
        public Type Type
        {
            get { return _type; }
            private set { _type = value; }
        }


        public string Name
        {
            get { return _name; }
            private set { _name = value; }
        }
        #endregion

        #region ctor
        public StyledPropertyInfo(string name, Type type)
        {
            this.Name = name;
            this.Type = type;
        }
        #endregion
    }
}
