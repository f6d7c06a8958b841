/*
 * Handler signature for style changes, receiving a sender and AttributeEventArgs.
 */
namespace C1.Win.C1List.Styles {
	internal delegate void StyleChangedHandler(object sender, AttributeEventArgs e);
} // C1.Win.C1List.Styles
