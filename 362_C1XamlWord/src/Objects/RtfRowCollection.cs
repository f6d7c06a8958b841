using System;
using System.IO;
using System.Xml;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// Represents row collection.
    /// </summary>
    public class RtfRowCollection : RtfCollection
    {
        //-----------------------------------------------------------------------
        #region ** ctor

        internal RtfRowCollection(RtfTable owner) : base(owner)
        {
        }

        #endregion ** ctor

        //-----------------------------------------------------------------------
        #region ** reader & writer

        internal override void Read(RtfReader reader)
        {
            for (;;)
            {
                // Each row starts at trowd; the first non-trowd token ends the table.
                if (reader.Name != "trowd")
                {
                    break;
                }
                var row = new RtfRow(this);
                row.Read(reader);
                // Rows without a completed cell are read, and so consumed, but not kept.
                if (row.CompleteCells > 0)
                {
                    Add(row);
                }
                for (;;)
                {
                    if (!reader.Read())
                    {
                        return;
                    }
                    // Skips spaces, closed groups and row markers between rows, stopping at the
                    // next real token.
                    if (!reader.IsSpace && !reader.IsClosedGroup && reader.Name != "row")
                    {
                        break;
                    }
                }
            }
            // Gives the non-row token back so the caller reads it.
            reader.Repeat();
        }

        internal override void Write(RtfWriter writer)
        {
            int count = Count;
            for (int i = 0; i < count; ++i)
            {
                this[i].Write(writer);
            }
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
        }

        #endregion ** reader & writer

        //-----------------------------------------------------------------------
        #region **object model

        /// <summary>
        /// Gets or sets a row by index.
        /// </summary>
        /// <param name="index">row index.</param>
        /// <returns>The row is specified by index row.</returns>
        public new RtfRow this[int index]
        {
            get
            {
                return (RtfRow) base[index];
            }
            set
            {
                base[index] = value;
            }
        }

        #endregion **object model

        //-----------------------------------------------------------------------
        #region ** object overrides

        /// <summary>
        /// Clone object.
        /// </summary>
        /// <param name="owner">The owner of collection.</param>
        /// <returns>Cloned object.</returns>
        public override RtfCollection Clone(RtfObject owner)
        {
            if (!(owner is RtfTable))
            {
                throw new FormatException("The owner is RTF table only.");
            }

            // Clears and refills the target table's own Rows and returns it, rather than creating
            // a new collection.
            var res = ((RtfTable)owner).Rows;
            res.Clear();

            int count = Count;
            for (int i = 0; i < count; ++i)
            {
                var row = (RtfRow)this[i].Clone();
                res.Add(row);
            }
            return res;
        }

        internal override bool OnValidate(RtfObject obj)
        {
            // Adding anything other than an RtfRow throws.
            if (!(obj is RtfRow))
            {
                throw new ArgumentException("Need real RTF row object.");
            }
            return base.OnValidate(obj);
        }

        #endregion ** object overrides
    }
}
