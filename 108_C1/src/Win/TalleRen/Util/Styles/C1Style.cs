/*
 * Declares the internal StyleChangedHandler delegate, which receives a sender object and a
 * StyleEventArgs instance.
 */
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using C1.Win.TalleRen.Util;
using C1.Win.TalleRen.Util.Styles;

namespace C1.Win.TalleRen.Util.Styles
{
	internal delegate void StyleChangedHandler( object sender, StyleEventArgs e ); 

}
