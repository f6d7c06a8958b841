/*
 * Typed list of a panel's rows. The indexer casts stored elements to TreeRow, Add accepts only
 * TreeRow, and Tree casts the owner back to the panel given to the constructor.
 */
using C1.Framework;

namespace C1.Win.TreeView
{
    internal class TreeRowCollection : ElementList
    {
        public TreeRowCollection(TreePanel tree)
            : base(tree)
        {
        }

        public TreePanel Tree
        {
            get 
            { 
                return (TreePanel)Owner; 
            }
        }

        public new TreeRow this[int index]
        {
            get 
            { 
                return (TreeRow)base[index]; 
            }
            set 
            { 
                base[index] = value; 
            }
        }

        public int Add(TreeRow value)
        {
            return base.Add(value);
        }
    }
}
