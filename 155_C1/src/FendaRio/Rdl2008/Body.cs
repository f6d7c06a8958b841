using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace C1.FendaRio.Rdl2008
{
    /// <summary>
    /// Represents the body of a report.
    /// </summary>
    [C1ClassSerialization(true)]
    public class Body : ReportElement, ICollectionOwner, IReportElementOwner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Body"/> class.
        /// </summary>
        public Body(FendaRioReport owner)
            : base(owner)
        {
            // The collection must exist before Clear, which empties it.
            this._reportItems = new ReportItems(this);
            Clear();
        }

        protected override void ScriptHostOwnerGetChildren(List<IScriptHostOwner> children)
        {
            base.ScriptHostOwnerGetChildren(children);
            foreach (ReportItem item in _reportItems)
            {
                children.Add(item);
            }
        }

        /// <summary>
        /// Assign properties from source object.
        /// </summary>
        public override void AssignFrom(ReportElement source)
        {
            // The base fields are always copied; items and height are copied only when the source
            // is also a Body.
            base.AssignFrom(source);
            Body body = source as Body;
            if (body != null)
            {
                this._reportItems.AssignFrom(body._reportItems);
                this._height = body._height;
            }
        }

        /// <summary>
        /// Resets all properties to their default values.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            this._reportItems.Clear();
            // A null height means unset, as ReportSize.IsNullOrEmpty treats it.
            this._height = null;
        }

        /// <summary>
        /// Gets the report that owns this body.
        /// </summary>
        public new FendaRioReport Owner
        {
            get { return (FendaRioReport)base.Owner; }
        }

        /// <summary>
        /// Gets the collection of report items contained in the body.
        /// </summary>
        public ReportItems ReportItems
        {
            get { return this._reportItems; }
        }

        /// <summary>
        /// Gets or sets the height of the body.
        /// </summary>
        public ReportSize Height
        {
            get { return this._height; }
            set { this._height = value; }
        }

        #region ICollectionOwner
        void ICollectionOwner.OnClear(object sender)
        {
        }
        void ICollectionOwner.OnClearComplete(object sender)
        {
        }
        void ICollectionOwner.OnInsert(object sender, int index, object item)
        {
        }
        void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
        {
        }
        void ICollectionOwner.OnRemove(object sender, int index, object item)
        {
        }
        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
        {
        }
        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
        {
        }
        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
        {
        }
        #endregion

        #region IReportElementOwner
        FendaRioReport IReportElementOwner.Report
        {
            get { return Owner; }
        }
        #endregion

        [XmlElement("ReportItems")]
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ReportItems _reportItems;
        [XmlElement("Height")]
        private ReportSize _height;
    }
}
