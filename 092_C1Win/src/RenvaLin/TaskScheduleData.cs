/*
 * Holds scheduling values for one task: start and finish offsets, a constraint type and date,
 * early and late start and finish dates, and a critical flag. Each value has a plain get and set
 * method pair with no validation, no change notification and no link to other values, so
 * consistency between them is left to the callers. Dates are nullable, and every field starts at
 * its type's default.
 */
namespace C1.Win.RenvaLin
{
    using System;

    internal class TaskScheduleData
    {
        /// <summary>
        /// Stored as given, with no range or sign check.
        /// </summary>
        private double startOffset;
        private double finishOffset;
        /// <summary>
        /// The constraint type and its date are stored separately, and neither setter checks the
        /// other.
        /// </summary>
        private ConstraintType constraint;
        private DateTime? constraintDate;
        /// <summary>
        /// The setters do not enforce any ordering between the early and late dates; for example,
        /// an early finish before the early start is accepted.
        /// </summary>
        private DateTime? earlyStart;

        private DateTime? earlyFinish;

        private DateTime? lateStart;

        private DateTime? lateFinish;

        /// <summary>
        /// Starts false and changes only through SetIsCritical; nothing here derives it from the
        /// dates.
        /// </summary>
        private bool isCritical;

        public double GetStartOffset()
        {
            return this.startOffset;
        }

        public void SetStartOffset(double value)
        {
            this.startOffset = value;
        }

        public double GetFinishOffset()
        {
            return this.finishOffset;
        }

        public void SetFinishOffset(double value)
        {
            this.finishOffset = value;
        }

        public ConstraintType GetConstraint()
        {
            return this.constraint;
        }

        public void SetConstraint(ConstraintType value)
        {
            this.constraint = value;
        }

        public DateTime? GetConstraintDate()
        {
            return this.constraintDate;
        }

        public void SetConstraintDate(DateTime? value)
        {
            this.constraintDate = value;
        }

        public DateTime? GetEarlyStart()
        {
            return this.earlyStart;
        }

        public void SetEarlyStart(DateTime? value)
        {
            this.earlyStart = value;
        }

        public DateTime? GetEarlyFinish()
        {
            return this.earlyFinish;
        }

        public void SetEarlyFinish(DateTime? value)
        {
            this.earlyFinish = value;
        }

        public DateTime? GetLateStart()
        {
            return this.lateStart;
        }

        public void SetLateStart(DateTime? value)
        {
            this.lateStart = value;
        }

        public DateTime? GetLateFinish()
        {
            return this.lateFinish;
        }

        public void SetLateFinish(DateTime? value)
        {
            this.lateFinish = value;
        }

        public bool GetIsCritical()
        {
            return this.isCritical;
        }

        public void SetIsCritical(bool value)
        {
            this.isCritical = value;
        }
    }
}
