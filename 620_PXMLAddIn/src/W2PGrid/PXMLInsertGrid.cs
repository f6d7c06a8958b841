/*
 * Declares two classes named ThisGrid in separate namespaces. W2PGrid.ThisGrid holds a component
 * container it disposes when asked. FlexGrid.ThisGrid derives from the BrateTra grid, adds public
 * identifier constants and is the grid type PXML creates.
 */
#pragma warning disable 1591

namespace W2PGrid
{
    //--------------------------------------------------------------------------------
    //
    //  ThisGrid
    //

    class ThisGrid
    {

        /// <summary>
        /// Release resources
        /// </summary>
        protected void Dispose(bool disposing)
        {
            // The container is disposed only on explicit disposal and only once it exists.
            if (disposing && components != null)
            {
                components.Dispose ();
            }
        }
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();

        }
        private System.ComponentModel.IContainer components = null;
    }
}

namespace FlexGrid
{
    public class ThisGrid : C1.Win.BrateTra.BrateTra
    {
	    public const string ClassID      = "73ED6A9D-4E4B-4521-823C-F4A5BC8DCB3C";
	    public const string InterfaceID  = "01A4D93F-C962-478D-9376-B50C52ECC554";
	    public const string EventID      = "AD4FB6C2-3E13-4527-8324-4D7ACF3AB67A";
	
	    public ThisGrid()
	    {
		    InitializeComponent();
	    }
	
	    /// <summary>
	    /// Registers the grid with the container so it is disposed along with it.
	    /// </summary>
	    public ThisGrid(System.ComponentModel.IContainer container)
	    {
		    container.Add(this);
		    InitializeComponent();
	    }

	    private void InitializeComponent()
	    {
	    }
    }
}

#pragma warning restore 1591
