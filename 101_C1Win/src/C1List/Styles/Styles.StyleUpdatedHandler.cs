/*
 * Handler signature for style updates, receiving a sender and StyleEventArgs.
 */
namespace C1.Win.C1List.Styles {
	internal delegate void StyleUpdatedHandler(object sender, StyleEventArgs e);
} // C1.Win.C1List.Styles
