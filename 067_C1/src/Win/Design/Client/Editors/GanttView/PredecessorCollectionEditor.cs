/*
 * Collection editor that passes its collection type to BaseCollectionEditor and overrides only
 * Name, which returns a fixed type-name string; everything else is inherited.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace C1.Win.Design.Client.Editors.GanttView
{
    class PredecessorCollectionEditor : BaseCollectionEditor
    {
        public PredecessorCollectionEditor(Type collectionType)
            : base(collectionType)
        {
        }

        protected override string Name
        {
            get { return "C1.Win.GanttView.Design.PredecessorCollectionEditor"; }
        }
    }
}
