/*
 * Represents one dependency link from an owner task to the task it depends on. The link holds a
 * direct Task reference or a numeric task ID, and an ID-only link is resolved by scanning the
 * owner's project task list. Setting the ID, type or lag raises a "Predecessors" property change
 * on the owner task. The owner is assigned through SetOwnerTask, which PredecessorCollection calls
 * when the link is inserted or replaced. XML output skips any attribute that still holds its
 * default (-1, FinishToStart, 0.0), and reading restores those defaults for missing attributes.
 */
namespace C1.Win.RenvaLin
{
    using System;
    using System.ComponentModel;
    using System.Xml;
    using C1.Win.RenvaLin.Localization;

    [TypeConverter(typeof(PredecessorConverter))]
    public partial class Predecessor : ICloneable
    {
        /// <summary>
        /// Null until a collection adopts this link; while null, NotifyChanged does nothing and an
        /// ID-only link cannot be resolved through PredecessorTask.
        /// </summary>
        private Task ownerTask;
        /// <summary>
        /// A direct task reference; when set, it takes priority over predecessorTaskID in both the
        /// ID getter and FindPredecessorTask.
        /// </summary>
        private Task predecessorTask;
        private PredecessorType predecessorType;
        private double lag;
        /// <summary>
        /// -1 means no predecessor; it is also the default that WriteXml omits.
        /// </summary>
        private int predecessorTaskID = -1;

        public Predecessor()
        {
        }

        /// <summary>
        /// Only the ID is stored here; it is matched to a Task later, once an owner with a project
        /// is available.
        /// </summary>
        public Predecessor(int taskID, PredecessorType predecessorType, double lag)
        {
            this.predecessorTaskID = taskID;
            this.predecessorType = predecessorType;
            this.lag = lag;
        }

        #region ICloneable
        /// <summary>
        /// The ID is read through the property, so a linked task's current ID is copied; the owner
        /// and the direct task reference are not carried over, and the copy starts unowned.
        /// </summary>
        object ICloneable.Clone()
        {
            return new Predecessor
            {
                predecessorTaskID = this.PredecessorTaskID,
                predecessorType = this.predecessorType,
                lag = this.lag,
            };
        }
        #endregion ICloneable

        internal void WriteXml(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            XmlAttributeHelper.WriteAttributeIf(writer, "predecessorTaskID", this.PredecessorTaskID, -1);
            XmlAttributeHelper.WriteAttributeIf(writer, "predecessorType", this.PredecessorType, PredecessorType.FinishToStart);
            XmlAttributeHelper.WriteAttributeIf(writer, "lag", this.Lag, 0.0);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Each value goes through its setter, so the owner is notified once per value that
        /// actually changes; an absent attribute resets that value to its default rather than
        /// keeping the current one.
        /// </summary>
        internal void ReadXml(XmlNode node)
        {
            this.PredecessorTaskID = XmlAttributeHelper.ParseAttribute(node, "predecessorTaskID", -1);
            this.PredecessorType = XmlAttributeHelper.ParseAttribute(node, "predecessorType", PredecessorType.FinishToStart);
            this.Lag = XmlAttributeHelper.ParseAttribute(node, "lag", 0.0);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Task OwnerTask { get { return this.ownerTask; } }

        internal void SetOwnerTask(Task task)
        {
            this.ownerTask = task;
        }

        [Browsable(false)]
        [DefaultValue(0)]
        public int PredecessorTaskID
        {
            get
            {
                // A linked task reports its own live ID; for example, a link to a task whose ID is
                // 7 returns 7 even if the stored field still holds -1.
                if (this.predecessorTask != null)
                    return this.predecessorTask.ID;

                return this.predecessorTaskID;
            }

            set
            {
                // When a task reference exists, it is dropped and a notification is raised even if
                // the ID is unchanged, so assigning an ID always turns the link back into an
                // ID-only link.
                if (this.predecessorTask != null || this.predecessorTaskID != value)
                {
                    this.predecessorTaskID = value;
                    this.predecessorTask = null;
                    this.NotifyChanged();
                }
            }
        }

        [DefaultValue(null)]
        [C1Description("Predecessor.PredecessorTask", "Specifies the predecessor task.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(PredecessorTaskConverter))]
        public Task PredecessorTask
        {
            // The link resolves against the owner's project, so an unowned ID-only link returns
            // null.
            get { return this.FindPredecessorTask(this.ownerTask); }

            set
            {
                // Assigning null maps to the ID -1, which clears the link.
                int id = (value != null) ? value.ID : -1;
                // The ID change goes through the property descriptor instead of the field, so the
                // change passes through the component model and the setter raises its
                // notification.
                if (this.predecessorTaskID != id)
                    TypeDescriptor.GetProperties(this)["PredecessorTaskID"].SetValue(this, id);

                // This must come after the ID update, because the PredecessorTaskID setter clears
                // predecessorTask; assigning the reference first would lose it.
                this.predecessorTask = value;
            }
        }

        [C1Description("Predecessor.PredecessorType", "Specifies the type of dependency between tasks.")]
        [DefaultValue(PredecessorType.FinishToStart)]
        public PredecessorType PredecessorType
        {
            get { return this.predecessorType; }

            set
            {
                if (this.predecessorType != value)
                {
                    this.predecessorType = value;
                    this.NotifyChanged();
                }
            }
        }

        [DefaultValue(0.0)]
        [C1Description("Predecessor.Lag", "Specifies a delay between two tasks, in days.")]
        public double Lag
        {
            get { return this.lag; }

            set
            {
                if (this.lag != value)
                {
                    this.lag = value;
                    this.NotifyChanged();
                }
            }
        }

        /// <summary>
        /// The search is linear over the project's tasks and returns the first task whose ID
        /// matches. It returns null when the ID is -1, when baseTask or its project is null, or
        /// when no task matches.
        /// </summary>
        internal Task FindPredecessorTask(BaseTask baseTask)
        {
            if (this.predecessorTask != null)
                return this.predecessorTask;

            int predID = this.predecessorTaskID;
            if (predID != -1 && baseTask != null && baseTask.Project != null)
            {
                TaskCollection tasks = baseTask.Project.Tasks;
                foreach (Task t in tasks)
                {
                    if (t.ID == predID)
                        return t;
                }
            }

            return null;
        }

        internal void NotifyChanged()
        {
            // An unowned link changes silently; once owned, every real change is reported under
            // the owner's "Predecessors" property.
            if (this.ownerTask != null)
                this.ownerTask.OnPropertyChanged("Predecessors");
        }

        /// <summary>
        /// Compares the lag, the stored ID field and the type, ignoring the owner and the direct
        /// task reference; PredecessorCollection.ReadXml depends on this through List.Contains.
        /// </summary>
        public override bool Equals(object obj)
        {
            Predecessor p = (Predecessor)obj;

            return (this.lag == p.lag) &&
                   (this.predecessorTaskID == p.predecessorTaskID) &&
                   (this.predecessorType == p.PredecessorType);
        }

        internal string BuildLinkTooltip()
        {
            // The array is indexed by the enum's numeric value, so this order must match
            // PredecessorType's values 0 to 3.
            string[] types =
            {
                Strings.Task.PredecessorType_FS,
                Strings.Task.PredecessorType_SS,
                Strings.Task.PredecessorType_FF,
                Strings.Task.PredecessorType_SF,
            };

            // Passes the predecessor's name, the owner's name, the localized type text and the
            // lag, in that order, to the localized format string.
            return string.Format(Strings.Task.LinkTooltip, this.PredecessorTask.Name, this.OwnerTask.Name, types[(int)this.PredecessorType], this.Lag);
        }
    }
}
