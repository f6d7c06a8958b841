using System;
using System.Collections.Generic;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
#else
using Windows.UI.Xaml;
using C1.Xaml;
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Represents the base collection of <see cref="Field"/> objects.
    /// </summary>
    public abstract class FieldCollection : ReportObjectCollection<FieldBase>
    {
        internal override bool InternalIsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Adds a field of the legacy 'do-it-all' Field type at the end of this collection.
        /// </summary>
        /// <param name="name">
        /// Name of the <see cref="Field"/> object to add.
        /// </param>
        /// <param name="text">
        /// Text of the field to add. Must not be null.  
        /// </param>
        /// <param name="left">
        /// Left of the field to add.
        /// </param>
        /// <param name="top">
        /// Top of the field to add.  
        /// </param>
        /// <param name="width">
        /// Width of the field to add. (Must be positive).  
        /// </param>
        /// <param name="height">
        /// Height of the field to add. (Must be positive).  
        /// </param>
        /// <exception cref="System.ArgumentException">
        ///     In case width or height is negative.  
        /// </exception>
        /// <returns>
        /// The added field.
        /// </returns>
        [Obsolete("This method adds a field of the legacy 'do-it-all' Field type, which usually is sub-optimal. In most situations it is better to create a suitable specialized field type (such as TextField) and add it to the Fields collection instead.")]
        public Field Add(string name, string text, double left, double top, double width, double height)
        {
            // Only negative sizes are rejected; zero width or height is accepted.
            if (width < 0 || height < 0)
            {
                throw new ArgumentException(Strings.InvalidFieldDimensions);
            }

            Field res = new Field();
            res.Name = name;
            res.Text = text;
            res.Left = left;
            res.Top = top;
            res.Width = width;
            res.Height = height;
            InternalAdd(res);
            return res;
        }

        /// <summary>
        /// Adds a field of the legacy 'do-it-all' Field type at the end of this collection.
        /// </summary>
        /// <param name="name">
        /// Name of the <see cref="Field"/> object to add.
        /// </param>
        /// <param name="text">
        /// Text of the <see cref="Field"/> object to add. Must not be null.  
        /// </param>
        /// <param name="rc">
        /// Rectangle that determines the location and size of the field to add.  
        /// </param>
        /// <returns>
        /// The added field.
        /// </returns>
        [Obsolete]
#if WINFORMS
        public Field Add(string name, string text, C1.Win.Interop.Rect rc)
#else
        public Field Add(string name, string text, Windows.Foundation.Rect rc)
#endif
        {
            return Add(name, text, rc.Left, rc.Top, rc.Width, rc.Height);
        }

        /// <summary>
        /// Adds a field at the end of this collection.
        /// </summary>
        /// <param name="field">
        /// The field to add.  
        /// </param>
        /// <returns>
        /// The added field.  
        /// </returns>
        public FieldBase Add(FieldBase field)
        {
            FieldBase res;
            // A field that already belongs to a report is cloned, so the original stays where it
            // is. Callers must use the returned field, which may not be the argument.
            if (field.ParentReport != null)
            {
                res = field.Clone();
            }
            else
            {
                res = field;
            }

            InternalAdd(res);
            return res;
        }

        /// <summary>
        /// Removes the <see cref="Field"/> at the specified index.
        /// </summary>
        /// <param name="index">
        /// The zero-based index of the <see cref="Field"/> to remove.
        /// </param>
        public void RemoveAt(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes the <see cref="Field"/> at the specified index. 
        /// </summary>
        /// <param name="index">
        /// The zero-based index of the <see cref="Field"/> to remove.
        /// </param>
        public void Remove(int index)
        {
            InternalRemoveAt(index);
        }

        /// <summary>
        /// Removes the <see cref="Field"/> with the specified name.
        /// </summary>
        /// <param name="name">
        /// The name of <see cref="Field"/> to remove.
        /// </param>
        public void Remove(string name)
        {
            // An unknown name is ignored silently.
            int index = IndexByName(name);
            if (index >= 0)
            {
                InternalRemoveAt(index);
            }
        }

        /// <summary>
        /// Removes the specified field.
        /// </summary>
        /// <param name="item">
        /// The <see cref="Field"/> to remove.
        /// </param>
        public void Remove(FieldBase item)
        {
            // An item not in this collection is ignored silently.
            int index = IndexOf(item);
            if (index >= 0)
            {
                InternalRemoveAt(index);
            }
        }
    }

    /// <summary>
    /// Has no storage of its own. Its items are the fields in the report's FieldList for which
    /// IsFieldBelongsToCollection returns true, kept in FieldList order.
    /// </summary>
    internal abstract class VirtualFieldCollection : FieldCollection
    {
        internal abstract bool IsFieldBelongsToCollection(FieldBase field);

        /// <summary>
        /// Any attempt to add through serialization throws InvalidOperationException.
        /// </summary>
        internal override void SerializeAdd(Object obj)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Adding means attaching the field to the report and appending it to the shared FieldList.
        /// Without a report, only ParentReport is set (to null).
        /// </summary>
        internal override void AddInt(FieldBase field)
        {
            BraneLia report = Report;

            field.ParentReport = report;

            if (report != null)
            {
                report.FieldList.Add(field);
            }
        }

        /// <summary>
        /// The index is resolved through the filtered indexer, so it counts only the fields of this
        /// collection, not positions in FieldList.
        /// </summary>
        internal override void RemoveAtInt(int index)
        {
            BraneLia report = Report;

            if (report != null)
            {
                FieldBase field = this[index];
                if (field != null)
                {
                    field.ParentReport = null;
                    report.FieldList.Remove(field);
                }
            }
        }

        internal override void ClearInt()
        {
            BraneLia report = Report;
            if (report == null)
            {
                return;
            }

            // Walks backwards so that RemoveAt does not shift the entries still to be visited.
            for (int i = report.FieldList.Count - 1; i >= 0; --i)
            {
                if (IsFieldBelongsToCollection(report.FieldList[i]))
                {
                    report.FieldList[i].ParentReport = null;
                    report.FieldList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Gets the field at the specified index.
        /// </summary>
        /// <param name="index">
        /// The zero-based index of the field to get.
        /// </param>
        /// <returns>
        /// The field at the specified index.  
        /// </returns>
        public override FieldBase this[int index]
        {
            get
            {
                if (index < 0)
                {
                    throw new ArgumentException(string.Format(Strings.IndexOutOfRange,index));
                }

                BraneLia report = Report;
                if (report == null)
                {
                    throw new ArgumentException(string.Format(Strings.IndexOutOfRange, index));
                }

                // Starts at -1 so that the first matching field is index 0. For FieldList
                // [a(match), b(no), c(match)], index 1 returns c.
                int count = -1;
                foreach (FieldBase @field in report.FieldList)
                {
                    if (IsFieldBelongsToCollection(@field))
                    {
                        ++count;
                        if (count == index)
                        {
                            return field;
                        }
                    }
                }

                // Each lookup is a linear scan, and an index past the last match throws
                // ArgumentException, not ArgumentOutOfRangeException.
                throw new ArgumentException(string.Format(Strings.IndexOutOfRange, index));
            }
        }

        /// <summary>
        /// Gets the number of items contained in the collection. Read-only.
        /// </summary>
        /// <returns>
        /// The number of items contained in the collection.
        /// </returns>
        public override int Count
        {
            get
            {
                BraneLia report = Report;
                // A collection with no report is empty rather than an error, unlike the indexer.
                if (report == null)
                {
                    return 0;
                }

                int res = 0;
                foreach (FieldBase @field in report.FieldList)
                {
                    if (IsFieldBelongsToCollection(@field))
                    {
                        ++res;
                    }
                }

                return res;
            }
        }
    }
}
