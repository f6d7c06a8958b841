// The UIKit types under the names the grid base, carried over from the Android grid (005), gives them.
global using View = UIKit.UIView;
global using ViewGroup = UIKit.UIView;
global using Color = UIKit.UIColor;
global using C1Point = CoreGraphics.CGPoint;
global using C1Rect = CoreGraphics.CGRect;
global using C1Size = CoreGraphics.CGSize;
global using C1Thickness = UIKit.UIEdgeInsets;
