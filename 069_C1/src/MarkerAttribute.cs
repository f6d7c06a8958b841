/*
 * Declares an internal attribute with no members, used only as a marker.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

internal class MarkerAttribute : Attribute
{

}
