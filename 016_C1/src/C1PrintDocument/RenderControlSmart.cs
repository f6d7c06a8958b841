using C1.C1PrintDocument.DocEngine.Src;
using System.Windows.Forms;

namespace C1.C1PrintDocument
{
    /// <summary>
    /// The <see cref="RenderControlSmart"/> class is use to render an image of a control.
    /// </summary>
    public class RenderControlSmart : RenderControlImageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderControlSmart"/> class.
        /// </summary>
        /// <param name="document">
        /// The <see cref="C1PrintDocument"/> object to use.
        /// </param>
        public RenderControlSmart(C1PrintDocument document)
            : this((IDocumentElement)document)
        {
        }

        internal RenderControlSmart(IDocumentElement parentElement)
            : base(parentElement)
        {
            base.AutoWidth = true;
            base.AutoHeight = true;
            // Base value kept consistent with the CanSplit override, which always returns false.
            base.CanSplit = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not this render element can split.
        /// </summary>
        public override bool CanSplit
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the render element should expand its width if the contents of the render element needs a larger width.
        /// </summary>
        /// <remarks>
        /// The AutoWidth property cannot be modified when using this class. Always set to true.
        /// </remarks>
        public override bool AutoWidth
        {
            get { return true; }
            // Setter ignores its value; the element must always size to the generated layout.
            set {  }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the render element should expand its height if the contents of the render element needs a larger height.
        /// </summary>
        /// <remarks>
        /// The AutoHeight property cannot be modified when using this class. Always set to true.
        /// </remarks>
        public override bool AutoHeight
        {
            get { return true; }
            set { }
        }
        #region IDocumentElement overrides

        /// <inheritdoc/>
        protected override Drawel CreateDrawel()
        {
            return new DrawelArea("ControlSmartImage");
        }

        /// <inheritdoc/>
        protected override void GenerateContent(double availableHeightMm, out double generatedHeightMm, Drawel content, Drawel parentDrawel, out bool finished)
        {
            // Base call sets the out parameters so the null-control return still leaves them
            // assigned.
            base.GenerateContent(availableHeightMm, out generatedHeightMm, content, parentDrawel, out finished);

            if (Control == null)
            {
                return;
            }

            ControlSliceRenderer ctrlImgOption;
            // The second argument is passed as -1 unchanged; its meaning is not shown here.
            ctrlImgOption= new ControlSliceRenderer(Control, -1);
            ctrlImgOption.ClientAreaOnly = Style.ControlImageClientAreaOnly;
            
            IDrawel ctrlDrawel;
            // Available height is passed in, yet the element never splits, so the layout itself
            // must fit; a null drawel adds nothing.
            ctrlImgOption.GetControlSmartImage(availableHeightMm, out ctrlDrawel);

            if (ctrlDrawel != null)
            {
                content.AppendChild(ctrlDrawel);
            }
            
            // Reported height comes from the renderer's measurement, not from the element's
            // content box.
            generatedHeightMm = ctrlImgOption.measuredHeightMm;
            // Always finished, so content is never carried to the next page.
            finished = true;
        }

        /// <inheritdoc/>
        protected override int GetPrintableWidthPxOfControl()
        {
            int result = 0;
            if (Control != null)
            {
                // Client size is used only when client-area-only printing is asked for and the
                // control cannot print itself; otherwise the full outer width, and 0 with no
                // control.
                result = this.Style.ControlImageClientAreaOnly && !C1PrintDocument.CanPrintControl(Control)
                    ? Control.ClientSize.Width : Control.Width;
            }
            return result;
        }
        
        /// <inheritdoc/>
        protected override int GetPrintableHeightPxOfControl()
        {
            int result = 0;
            if (Control != null)
            {
                result = this.Style.ControlImageClientAreaOnly && !C1PrintDocument.CanPrintControl(Control)
                    ? Control.ClientSize.Height : Control.Height;
            }
            return result;
        }
        #endregion
    }

    /// <summary>
    /// Square table of flags between control index pairs, plus one integer per control.
    /// </summary>
    internal class ControlLayoutGrid{

        private bool[,] mCtrlRelation = null;
        private int[] mFather = null;

        public ControlLayoutGrid(int ctrlCount)
        {
            // Checked casts make a negative count throw OverflowException instead of creating odd
            // array sizes; a count of 0 gives empty arrays.
            mCtrlRelation = new bool[checked((uint)ctrlCount), checked((uint)ctrlCount)];
            mFather = new int[checked((uint)ctrlCount)];
        }

        public bool this[int i, int j]
        {
            get { return mCtrlRelation[i, j]; }
            set { mCtrlRelation[i,j]= value; }
        }

        public int ControlCount
        {
            get { 
                // Row count equals the constructor's count; the null check only matters if the
                // arrays were never created.
                return mCtrlRelation == null ? 0 : mCtrlRelation.GetLength(0);
            }
        }

        //relation storage
        public int GetCtrlSize(int index)
        {
            // Despite the name, this reads the per-control integer from the same array that
            // SetCtrlSize writes.
            return mFather[index];
        }

        public void SetCtrlSize(int index, int value)
        {
            mFather[index] = value;
        }

        //get full copy
        public bool[,] ClonePairFlags()
        {
            // The clone is shallow, but bool values make it a full copy, so changes to it never
            // reach this grid.
            return (bool[,])mCtrlRelation.Clone();
        }
    }
}
