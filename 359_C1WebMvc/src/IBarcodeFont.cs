using C1.Web.Mvc.Chart;

    namespace C1.Web.Mvc
    {
        /// <summary>
        /// Defines barcode options related to font.
        /// </summary>
        public interface IBarcodeFont
        {
            /// <summary>
            /// Specifies the name of the font family that is used to draw barcode text label.
            /// </summary>
            string FontFamily
            {
                // Every font setting is a plain string, so no value is checked or parsed here.
                get;
                set;

            }

            /// <summary>
            /// Gets or sets a string that specifies the font style that is used to draw barcode text label. 
            /// </summary>
            string FontStyle
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets a string as a font weight that is used to draw barcode text label.
            /// </summary>
            string FontWeight
            {
                get;
                set;
            }

            /// <summary>
            /// Gets or sets the decoration effect.
            /// </summary>
            string TextDecoration
            {
                // Like the other members, this is a string that can be read and replaced.
                get;
                set;
            }
            /// <summary>
            /// Gets or sets the horizontal text alignment.
            /// </summary>

            string TextAlign
            {
                // Alignment is a free string rather than an enum, so any value is accepted.
                get;
                set;
            }

            /// <summary>
            /// Gets or sets a string as font size that is used to draw barcode text label. 
            /// </summary>
            string FontSize
            {
                // The size is a string rather than a number, so a unit can go with it.
                get;
                set;

            }

        }

    }
