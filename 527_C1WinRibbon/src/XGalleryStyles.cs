namespace C1.Win.Ribbon
{
    internal enum XGalleryStyles
    {
        /// <summary>
        /// The scroll and drop-down buttons are slots that the gallery fills; item styles split
        /// into outer and inner boxes.
        /// </summary>
        Gallery,
        OuterPanel,				// Around all the buttons in a Gallery	
        UpScrollButton,			// Scroll up button - This is a slot  	
        DownScrollButton,			// Scroll down button - This is a slot  
        DropDownButton,			// DropDown button - This is a slot     
        GripHandle,				// Unique thumb handle for gallery grip panel  
        GripPanel,				// Unique content panel for gallery grip panel 
        TopGripPanel,				// Unique TOP content panel for gallery grip panel 
	    ItemOuter,				// OUTER for the gallery item
	    ItemInner,				// INNER for the gallery item
  }
}
