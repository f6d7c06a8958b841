using C1.WPF.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Shapes;
using Line = System.Windows.Shapes.Line;

namespace C1.WPF
{    
    /// <summary>
    /// Represents template of icon that creates new Icon objects for specific icon.
    /// </summary>
    [ContentProperty("Template")]
    public class C1IconTemplate
    {
        /// <summary>
        /// Only set by the Func constructor; CreateIcon falls back to it when Template is null.
        /// </summary>
        System.Func<C1Icon> _createIcon;

        /// <summary>
        /// Initializes a new instance of the C1IconTemplate class.
        /// </summary>
        public C1IconTemplate()
        {
        }

        /// <summary>
        /// Initializes a new instance of the C1IconTemplate class with the specified Func.
        /// </summary>
        /// <param name="createIcon">The method to create new instance of Icon.</param>
        public C1IconTemplate(Func<C1Icon> createIcon)
        {
            // A null createIcon is accepted here and makes CreateIcon return null unless Template
            // is set.
            _createIcon = createIcon;
        }

        /// <summary>
        /// data template.
        /// </summary>
        public DataTemplate Template
        {
            get;
            set;
        }

        /// <summary>
        /// Creates new instance of C1Icon based on C1IconTemplate.
        /// </summary>
        /// <returns>New instance of C1Icon.</returns>
        public C1Icon CreateIcon()
        {
            // Template wins over the factory when both are set. If the template's root is not a
            // C1Icon, the "as" cast returns null instead of throwing.
            if (Template != null)
                return Template.CreateContent() as C1Icon;
            // Each call runs the factory again, so every caller gets its own icon instance rather
            // than a shared one.
            if (_createIcon != null)
                return _createIcon();
            // Reached when neither Template nor a factory was given.
            return null;
        }

        #region Template
        /// <summary>
        /// Returns C1IconTemplate of the "Edit" icon.
        /// </summary>
        public static C1IconTemplate Edit
        {
            // Each static template holds a factory, not an icon, so one template can feed many
            // controls without sharing an element.
            get;
            private set;
        } = new C1IconTemplate(() => new C1PathIcon()
        {
            Data = "M1.5117188,9.0410156 L1.03125,10.96875 L2.9589844,10.488281 C2.9199219,10.308594 2.8564453,10.138672 2.7685547,9.9785156 C2.6806641,9.8183594 2.5742188,9.6757813 2.4492188,9.5507813 C2.3242188,9.4257813 2.1816406,9.3193359 2.0214844,9.2314453 C1.861328,9.1435547 1.6914061,9.0800781 1.5117188,9.0410156 z M8.25,2.0332031 L1.9101563,8.3671875 C2.3242188,8.5039063 2.6806641,8.7216797 2.9794922,9.0205078 C3.2783201,9.3193359 3.4960935,9.6757813 3.6328125,10.089844 L9.9667969,3.75 z M10.03125,0.75 C9.8828125,0.75 9.7529297,0.77050781 9.6416016,0.81152344 C9.5302734,0.85253906 9.4267578,0.90820313 9.3310547,0.97851563 C9.2353516,1.0488281 9.1445313,1.1289063 9.0585938,1.21875 C8.9726563,1.3085938 8.8808594,1.4023438 8.7832031,1.5 L10.5,3.2167969 C10.597656,3.1191406 10.691406,3.0273438 10.78125,2.9414063 C10.871094,2.8554688 10.951172,2.7646484 11.021484,2.6689453 C11.091797,2.5732422 11.147461,2.4697266 11.188477,2.3583984 C11.229492,2.2470703 11.25,2.1171875 11.25,1.96875 C11.25,1.8007813 11.217773,1.6435547 11.15332,1.4970703 C11.088867,1.3505859 11.000977,1.2216797 10.889648,1.1103516 C10.77832,0.99902344 10.649414,0.91113281 10.50293,0.84667969 C10.356445,0.78222656 10.199219,0.75 10.03125,0.75 z M10.037109,0 C10.306641,0 10.560547,0.051757813 10.798828,0.15527344 C11.037109,0.25878906 11.245117,0.39941406 11.422852,0.57714844 C11.600586,0.75488281 11.741211,0.96289063 11.844727,1.2011719 C11.948242,1.4394531 12,1.6933594 12,1.9628906 C12,2.2207031 11.951172,2.4707031 11.853516,2.7128906 C11.755859,2.9550781 11.613281,3.1699219 11.425781,3.3574219 L3.7089844,11.074219 L0,12 L0.92578125,8.2910156 L8.6425781,0.57421875 C8.8300781,0.38671875 9.0449219,0.24414063 9.2871094,0.14648438 C9.5292969,0.048828125 9.7792969,0 10.037109,0 z"
        });
        /// <summary>
        /// Returns C1IconTemplate of the "Asterisk" icon.
        /// </summary>
        public static C1IconTemplate Asterisk
        {
            get;
            private set;
        } = new C1IconTemplate(() => new C1PathIcon()
        {
            Data = "M5.625,0 L6.375,0 L6.375,5.3496094 L11.009766,2.671875 L11.384766,3.328125 L6.75,6 L11.384766,8.671875 L11.009766,9.328125 L6.375,6.6503906 L6.375,12 L5.625,12 L5.625,6.6503906 L0.99023438,9.328125 L0.61523438,8.671875 L5.25,6 L0.61523438,3.328125 L0.99023438,2.671875 L5.625,5.3496094 z"
        });
        /// <summary>
        /// Returns C1IconTemplate of the "ArrowUp" icon.
        /// This template works both for Icon and PathIcon.
        /// </summary>
        public static C1IconTemplate ArrowUp
        {
            get;
            private set;
        } = new C1IconTemplate(() => new C1PathIcon()
        {
            Data = "M6,0.03515625 L11.513672,5.5488281 10.986328,6.0761719 6.375,1.4648438 6.375,13.249968 5.625,13.249968 5.625,1.4648438 1.0136719,6.0761719 0.48632821,5.5488281 z"
        });
        /// <summary>
        /// Returns C1IconTemplate of the "ArrowDown" icon.
        /// This template works both for Icon and PathIcon.
        /// </summary>
        public static C1IconTemplate ArrowDown
        {
            get;
            private set;
        } = new C1IconTemplate(() => new C1PathIcon()
        {
            Data = "M5.8200994,0.03191798 L5.9252143,11.817633 10.495504,7.1649453 11.027561,7.6876123 5.5629587,13.250737 0,7.7859656 0.52265072,7.2538917 5.1751995,11.824322 5.0700846,0.038607212 z"
        });
        /// <summary>
        /// Returns C1IconTemplate of the "ChevronUp" icon.
        /// This template works both for Icon and PathIcon.
        /// </summary>
        public static C1IconTemplate ChevronUp
        {
            get;
            private set;
        } = new C1IconTemplate(() => new C1PathIcon()
        {
            Data = "M6,2.4667969 L11.982422,8.4550781 L11.455078,8.9824219 L6,3.5332031 L0.54492182,8.9824219 L0.017578125,8.4550781 z"
        });
        /// <summary>
        /// Returns C1IconTemplate of the "ChevronDown" icon.
        /// This template works both for Icon and PathIcon.
        /// </summary>
        public static C1IconTemplate ChevronDown
        {
            get;
            private set;
        } = new C1IconTemplate(() => new C1PathIcon()
        {
            Data = "M0.63867193,2.7363281 L6,8.0976563 L11.361328,2.7363281 L11.888672,3.2636719 L6,9.1523438 L0.11132813,3.2636719 z"
        });
        /// <summary>
        /// Returns C1IconTemplate of the "ChevronLeft" icon.
        /// This template works both for Icon and PathIcon.
        /// </summary>
        public static C1IconTemplate ChevronLeft
        {
            get;
            private set;
        } = new C1IconTemplate(() => new C1PathIcon()
        {
            Data = "M8.4550781,0.017578125 L8.9824219,0.54492182 L3.5332031,6 L8.9824219,11.455078 L8.4550781,11.982422 L2.4667969,6 z"
        });
        /// <summary>
        /// Returns C1IconTemplate of the "ChevronRight" icon.
        /// This template works both for Icon and PathIcon.
        /// </summary>
        public static C1IconTemplate ChevronRight
        {
            get;
            private set;
        } = new C1IconTemplate(() => new C1PathIcon()
        {
            Data = "M3.5449219,0.017578125 L9.5332031,6 L3.5449219,11.982422 L3.0175781,11.455078 L8.4667969,6 L3.0175781,0.54492182 z"
        });
        /// <summary>
        /// Returns C1IconTemplate of the "TriangleNorth" icon.        
        /// </summary>
        public static C1IconTemplate TriangleNorth
        {
            // The triangles are drawn in a 12 by 8 box (8 by 12 for east and west), so the side
            // pointing the way of the name is the wide one.
            get;
            private set;
        } = new C1IconTemplate(() => new C1PolygonIcon()
        {
            IsClosed = true,
            Points = new Point[] {
                new Point(0, 8),
                new Point(12, 8),
                new Point(6, 0)
            }
        });
        /// <summary>
        /// Returns C1IconTemplate of the "TriangleSouth" icon.       
        /// </summary>
        public static C1IconTemplate TriangleSouth
        {
            get;
            private set;
        } = new C1IconTemplate(() => new C1PolygonIcon()
        {
            IsClosed = true,
            Points = new Point[] {
                new Point(0, 0),
                new Point(12, 0),
                new Point(6, 8)
            }
        });

        /// <summary>
        /// Returns C1IconTemplate of the "TriangleEast" icon.       
        /// </summary>
        public static C1IconTemplate TriangleEast
        {
            get;
            private set;
        } = new C1IconTemplate(() => new C1PolygonIcon()
        {
            IsClosed = true,
            Points = new Point[] {
                new Point(0, 0),
                new Point(0, 12),
                new Point(8, 6)
            }
        });
        /// <summary>
        /// Returns C1IconTemplate of the "TriangleWest" icon.       
        /// </summary>
        public static C1IconTemplate TriangleWest
        {
            get;
            private set;
        } = new C1IconTemplate(() => new C1PolygonIcon()
        {
            IsClosed = true,
            Points = new Point[] {
                new Point(8, 0),
                new Point(8, 12),
                new Point(0, 6)
            }
        });
        /// <summary>
        /// Returns C1IconTemplate of the "TriangleSouthEast" icon.
        /// </summary>
        public static C1IconTemplate TriangleSouthEast
        {
            // Right-angled triangles in an 8 by 8 box, with the right angle at the corner the name
            // gives.
            get;
            private set;
        } = new C1IconTemplate(() => new C1PolygonIcon()
        {
            IsClosed = true,
            Points = new Point[] {
                new Point(0, 8),
                new Point(8, 8),
                new Point(8, 0)
            }
        });
        /// <summary>
        /// Returns C1IconTemplate of the "TriangleNorthEast" icon.
        /// </summary>
        public static C1IconTemplate TriangleNorthEast
        {
            get;
            private set;
        } = new C1IconTemplate(() => new C1PolygonIcon()
        {
            IsClosed = true,
            Points = new Point[] {
                new Point(8, 0),
                new Point(8, 8),
                new Point(0, 0)
            }
        });
        /// <summary>
        /// Returns C1IconTemplate of the "Star5" icon.
        /// </summary>
        public static C1IconTemplate Star5
        {
            get;
            private set;
        } = new C1IconTemplate(() =>
        {
            // The star is built in a 100 by 100 box and relies on the icon to scale it to its real
            // size.
            var bounds = new Size(100, 100);
            const int angles = 5;
            double cx = bounds.Width / 2d;
            double cy = bounds.Height / 2d;
            var starWings = new Point[angles];
            // The five vertices lie on a circle of radius 50 around (50,50). Stepping through them
            // in order i*2 mod 5 (0,2,4,1,3) joins every second point, which draws a pentagram
            // rather than a pentagon.
            for (int i = 0; i < angles; i++)
            {
                // 1.2566370614359172 is 2π/5 (72°). Sin is used for X and minus cos for Y so that
                // the first vertex (i=0) sits at the top, at (50,0). For i=1 the index 2 gives
                // 144°, so X≈79.4 and Y≈90.5.
                starWings[i].X = (float)(cx + Math.Sin(1.2566370614359172 * ((i * 2) % angles)) * bounds.Width / 2);
                starWings[i].Y = (float)(cy - Math.Cos(1.2566370614359172 * ((i * 2) % angles)) * bounds.Height / 2);
            }
            // Points is the array filled in this call, so no two icons share it.
            return new C1PolygonIcon()
            {
                IsClosed = true,
                Points = starWings
            };
        });
        #endregion
    }
}
