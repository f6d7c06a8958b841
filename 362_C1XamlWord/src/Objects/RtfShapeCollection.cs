// The shapes of a drawing canvas (RtfDrawingCanvas.Shapes). No UWP part declares it (types.tsv); written from
// its callers: the canvas adds, counts, indexes, enumerates and clears its shapes; the canvas writes them itself.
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
    /// The shapes of a drawing canvas.
    /// </summary>
    public class RtfShapeCollection : RtfCollection
    {
        internal RtfShapeCollection(RtfObject owner)
            : base(owner)
        {
        }

        public new RtfShape this[int index]
        {
            get { return (RtfShape)base[index]; }
            set { base[index] = value; }
        }

        public override RtfCollection Clone(RtfObject owner)
        {
            var shapes = new RtfShapeCollection(owner);
            foreach (RtfShape shape in List)
                shapes.Add(shape.Clone());
            return shapes;
        }

        internal override bool OnValidate(RtfObject obj)
        {
            if (!(obj is RtfShape))
                throw new ArgumentException("Collection for only RtfShape objects.");
            return base.OnValidate(obj);
        }

        internal override void Read(RtfReader reader)
        {
        }

        internal override void Write(RtfWriter writer)
        {
            foreach (RtfShape shape in List)
                shape.Write(writer);
        }




        internal override void Write(TextWriter writer)
        {
        }
    }
}
