/*
 * Designer collection editor for Predecessor items. It supplies the item type and new instances to
 * the base editor, ties clones to the source's owning task and labels items by their predecessor
 * task.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace C1.Win.RenvaLin.Design
{
    internal class PredecessorCollectionEditor : BaseCollectionEditor
    {
        public PredecessorCollectionEditor(Type type) : base(type) { }

        #region overrides
        protected override Type CreateCollectionItemType()
        {
            return typeof(Predecessor);
        }

        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(Predecessor) };
        }

        protected override object CreateInstanceDirect(Type itemType)
        {
            return new Predecessor();
        }

		protected override object PrepareClone(object obj, object sourceObj)
		{
			Predecessor predecessor = (Predecessor)obj;
			Predecessor sourcePrecessor = (Predecessor)sourceObj;

			// The clone joins the source's owner task.
			predecessor.SetOwner(sourcePrecessor.OwnerTask);
			return obj;
		}

		protected override string GetDisplayText(object value)
		{
			if (value != null)
			{
				Task task = ((Predecessor)value).PredecessorTask;
				if (task != null)
					return task.Name;
			}

			// Without a predecessor task, the label is the text after the last dot of the type
			// name, so "A.B.Predecessor" becomes "Predecessor".
			string name = value.GetType().ToString();
			return name.Substring( name.LastIndexOf( '.' ) + 1 );
		}

		#endregion

    }
}
