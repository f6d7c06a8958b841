/*
 * Typed list of GridColumn elements owned by a TreePanel. It sits on top of ElementList, casts on
 * read and forwards Add to the base list, which returns the index.
 */
using C1.Framework;
using C1.Win.TreeView;

namespace C1.Win.TreeView
{
    internal class TreeColumnCollection : ElementList
    {
        #region Constructors (1) 

        public TreeColumnCollection(TreePanel tree)
            : base(tree)
        {
        }

        #endregion Constructors 

        #region Properties (2) 

        public TreePanel Tree
        {
            get { return (TreePanel)Owner; }
        }

        public new GridColumn this[int index]
        {
            // The cast throws InvalidCastException if the slot holds an element that is not a
            // GridColumn.
            get { return (GridColumn)base[index]; }
            set { base[index] = value; }
        }

        #endregion Properties    

        #region Methods (2) 

        public int Add(GridColumn value)
        {
            return base.Add(value);
        }

        public int Add()
        {
            // Appends a default-constructed column and returns the index the base list reports.
            return Add(new GridColumn());
        }

        #endregion Methods 
    }
}
