namespace C1.Win.GaldaZo
{
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Win.C1Themes.Shared;

    /// <summary>
    /// Represents a custom border around the render area.
    /// </summary>
    internal class ThemedBorder
    {
        /// <summary>
        /// Transparent by default, so a border never read from a theme draws nothing visible.
        /// </summary>
        private Color m_color;
        private Padding m_thickness;
        private ThemedBorderEdges m_borderEdges;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThemedBorder"/> class.
        /// </summary>
        internal ThemedBorder()
        {
            // The edges object is created here, so ReadBorder can call BorderEdges.Read without a
            // null check unless a caller assigns null.
            this.BorderEdges = new ThemedBorderEdges();
            this.Color = Color.Transparent;
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the <see cref="Color"/> of the border.
        /// </summary>
        public Color Color
        {
            get
            {
                return this.m_color;
            }

            set
            {
                this.m_color = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Thickness"/> of the border.
        /// </summary>
        public Padding Thickness
        {
            get
            {
                return this.m_thickness;
            }

            set
            {
                this.m_thickness = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ThemedBorderEdges"/> to determine color of each border edge.
        /// If this value is <code>null</code>, the <see cref="Color"/> will be used for each edge.
        /// </summary>
        public ThemedBorderEdges BorderEdges
        {
            get
            {
                return this.m_borderEdges;
            }

            set
            {
                this.m_borderEdges = value;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Reads a border object from the themed xml file described in c1theme.
        /// </summary>
        /// <param name="proxy">Theme document proxy</param>
        /// <param name="path">Path to the border requested</param>
        public void ReadBorder(C1ThemeProxy proxy, string path)
        {
            // read color
            if (proxy.HasValue(path + "\\Color"))
            {
                // Only keys present in the theme are applied, so values already set stay in place
                // when a theme leaves them out.
                this.Color = proxy.GetColor(path + "\\Color");
            }

            // read thickness
            if (proxy.HasValue(path + "\\Thickness"))
            {
                // Thickness keeps its default of zero on all sides when the theme has no Thickness
                // entry.
                this.Thickness = proxy.GetThickness(path + "\\Thickness");
            }

            // read individual border edges
            this.BorderEdges.Read(proxy, path + "\\BorderEdges");
        }

        #endregion Public Methods

        #region Inner Class
        /// <summary>
        /// Holds optional per-edge colors; an Empty edge falls back to the parent border color when
        /// drawing.
        /// </summary>
        internal class ThemedBorderEdges
        {
            private Color m_left;
            private Color m_right;
            private Color m_top;
            private Color m_bottom;

            /// <summary>
            /// Represents custom edges for a themeable border.
            /// </summary>
            internal ThemedBorderEdges()
            {
                // Empty is the "not overridden" marker; it is distinct from Transparent, which is
                // an explicit color.
                this.Left = Color.Empty;
                this.Right = Color.Empty;
                this.Top = Color.Empty;
                this.Bottom = Color.Empty;
            }

            /// <summary>
            /// Each edge is read separately, so a theme can override any subset, for example only
            /// Bottom.
            /// </summary>
            internal void Read(C1ThemeProxy proxy, string path)
            {
                // read Left/Right/Top/Bottom
                if (proxy.HasValue(path + "\\Left"))
                {
                    this.Left = proxy.GetColor(path + "\\Left");
                }

                if (proxy.HasValue(path + "\\Right"))
                {
                    this.Right = proxy.GetColor(path + "\\Right");
                }

                if (proxy.HasValue(path + "\\Top"))
                {
                    this.Top = proxy.GetColor(path + "\\Top");
                }

                if (proxy.HasValue(path + "\\Bottom"))
                {
                    this.Bottom = proxy.GetColor(path + "\\Bottom");
                }
            }

            #region Public Properties

            /// <summary>
            /// Gets or sets the <see cref="Color" /> for the left edge. If empty,
            /// the parent <see cref="ThemedBorder.Color" /> will be used.
            /// </summary>
            public Color Left
            {
                get
                {
                    return this.m_left;
                }

                set
                {
                    this.m_left = value;
                }
            }

            /// <summary>
            /// Gets or sets the <see cref="Color" /> for the top edge. If empty,
            /// the parent <see cref="ThemedBorder.Color" /> will be used.
            /// </summary>
            public Color Top
            {
                get
                {
                    return this.m_top;
                }

                set
                {
                    this.m_top = value;
                }
            }

            /// <summary>
            /// Gets or sets the <see cref="Color" /> for the right edge. If empty,
            /// the parent <see cref="ThemedBorder.Color" /> will be used.
            /// </summary>
            public Color Right
            {
                get
                {
                    return this.m_right;
                }

                set
                {
                    this.m_right = value;
                }
            }

            /// <summary>
            /// Gets or sets the <see cref="Color" /> for the bottom edge. If empty,
            /// the parent <see cref="ThemedBorder.Color" /> will be used.
            /// </summary>
            public Color Bottom
            {
                get
                {
                    return this.m_bottom;
                }

                set
                {
                    this.m_bottom = value;
                }
            }

            /// <summary>
            /// Gets a value indicating if all of the colors are Empty or Transparent.
            /// </summary>
            public bool IsEmpty
            {
                get
                {
                    // Empty and Transparent both count as unset here, so a border whose edges are
                    // all Transparent can still take the square fast path in DrawThemedBox.
                    return (this.Left.IsEmpty || this.Left == Color.Transparent)
                        && (this.Right.IsEmpty || this.Right == Color.Transparent) 
                        && (this.Top.IsEmpty || this.Top == Color.Transparent)
                        && (this.Bottom.IsEmpty || this.Bottom == Color.Transparent);
                }
            }

            #endregion Public Properties
        }
        #endregion Inner Class

    }
}
