/*
 * Holds the command and glyph images used by the CalviNix controls as shared static fields. They
 * are loaded once from the assembly's embedded resources when the class is first used. Drawing
 * code passes one of these images to GetCachedImage. That method clones it, keys out a background
 * colour, can recolour its foreground, and trims the caller's target rectangle to the image size.
 * Prepared images are kept in a per-thread dictionary, so each thread builds its own copy of a
 * given image and colour combination.
 */
using System;using System.Collections.Generic;using System.Text;using System.Drawing;using System.Collections;using System.Reflection;using System.Threading;using System.Drawing.Imaging;
namespace C1.Win.CalviNix{
#pragma warning disable 1591
/// <summary>
/// Every image field is assigned once in the static constructor and read-only afterwards. These
/// instances are shared by all callers.
/// </summary>
internal static class CommandImages{public static readonly Image ArrowUp;public static readonly Image ArrowDown;public static readonly Image Blank;
public static readonly Image BlankSmall;public static readonly Image NewPage;public static readonly Image EditPages;public static readonly Image TabArea;public static readonly Image AppearanceProp;
public static readonly Image BehaviorProp;public static readonly Image ColorProp;public static readonly Image Props;public static readonly Image NewToolBar;public static readonly Image LinkProp;
public static readonly Image CommandProp;public static readonly Image Delete;public static readonly Image Layout;public static readonly Image NewLink;public static readonly Image LinkCommand;
public static readonly Image EditLinks;public static readonly Image DelLink;public static readonly Image MenuAppearance;public static readonly Image MenuProps;public static readonly Image MenuSideBarProps;
public static readonly Image NewNavSectionHeader;public static readonly Image NewNavHorzRule;public static readonly Image NewNavPanel;public static readonly Image Grip;public static readonly Image GripRotated;
public static readonly Image MoreSmall;public static readonly Image CollapseLeft;public static readonly Image CollapseRight;public static readonly Image CollapseTop;public static readonly Image CollapseBottom;
public static readonly Image CollapseLeft2010;public static readonly Image CollapseRight2010;public static readonly Image CollapseTop2010;public static readonly Image CollapseBottom2010;public static readonly Image Close;
/// <summary>
/// The field is ThreadStatic, so every thread starts with null and the getter creates that thread's
/// dictionary on first access. A field initializer would run only once and leave other threads with
/// null. Because each thread has its own dictionary, no locking is needed around it.
/// </summary>
[ThreadStatic]private static Dictionary<string,Image> cache;private static Dictionary<string,Image> Cache{get{if (cache==null){cache=new Dictionary<string,Image>();}return cache;}}
/// <summary>
/// A resource that cannot be found makes LoadEmbeddedImage throw. In a static constructor this
/// surfaces as a TypeInitializationException on first use of the class.
/// </summary>
static CommandImages(){ArrowUp=ResourceHelper.LoadEmbeddedImage("ArrowUp.bmp");ArrowDown=ResourceHelper.LoadEmbeddedImage("ArrowDown.bmp");Blank=ResourceHelper.LoadEmbeddedImage("Blank.bmp");BlankSmall=ResourceHelper.LoadEmbeddedImage("BlankSmall.bmp");NewPage=ResourceHelper.LoadEmbeddedImage("NewPage.png");
EditPages=ResourceHelper.LoadEmbeddedImage("EditPages.png");TabArea=ResourceHelper.LoadEmbeddedImage("TabArea.png");AppearanceProp=ResourceHelper.LoadEmbeddedImage("AppearanceProp.png");BehaviorProp=ResourceHelper.LoadEmbeddedImage("BehaviorProp.png");ColorProp=ResourceHelper.LoadEmbeddedImage("ColorProp.png");Props=ResourceHelper.LoadEmbeddedImage("Props.png");
NewToolBar=ResourceHelper.LoadEmbeddedImage("NewToolBar.png");LinkProp=ResourceHelper.LoadEmbeddedImage("LinkProp.png");CommandProp=ResourceHelper.LoadEmbeddedImage("CommandProp.png");Delete=ResourceHelper.LoadEmbeddedImage("Delete.png");Layout=ResourceHelper.LoadEmbeddedImage("Layout.png");NewLink=ResourceHelper.LoadEmbeddedImage("NewLink.png");
LinkCommand=ResourceHelper.LoadEmbeddedImage("LinkCommand.png");EditLinks=ResourceHelper.LoadEmbeddedImage("EditLinks.png");DelLink=ResourceHelper.LoadEmbeddedImage("DelLink.png");MenuAppearance=ResourceHelper.LoadEmbeddedImage("MenuAppearance.png");MenuProps=ResourceHelper.LoadEmbeddedImage("MenuProps.png");MenuSideBarProps=ResourceHelper.LoadEmbeddedImage("MenuSideBarProps.png");
// GripRotated loads its own copy of Grip.bmp, so rotating it by 270 degrees at the end leaves Grip
// unchanged. The rotation changes the image in place and swaps its width and height.
NewNavSectionHeader=ResourceHelper.LoadEmbeddedImage("NewNavSectionHdr.png");NewNavHorzRule=ResourceHelper.LoadEmbeddedImage("NewNavHorzRule.png");NewNavPanel=ResourceHelper.LoadEmbeddedImage("NewNavPanel.png");Grip=ResourceHelper.LoadEmbeddedImage("Grip.bmp");GripRotated=ResourceHelper.LoadEmbeddedImage("Grip.bmp");MoreSmall=ResourceHelper.LoadEmbeddedImage("MoreSmall.bmp");CollapseLeft=ResourceHelper.LoadEmbeddedImage("CollapseLeft.bmp");CollapseRight=ResourceHelper.LoadEmbeddedImage("CollapseRight.bmp");CollapseTop=ResourceHelper.LoadEmbeddedImage("CollapseTop.bmp");CollapseBottom=ResourceHelper.LoadEmbeddedImage("CollapseBottom.bmp");CollapseLeft2010=ResourceHelper.LoadEmbeddedImage("CollapseLeft2010.bmp");CollapseRight2010=ResourceHelper.LoadEmbeddedImage("CollapseRight2010.bmp");CollapseTop2010=ResourceHelper.LoadEmbeddedImage("CollapseTop2010.bmp");CollapseBottom2010=ResourceHelper.LoadEmbeddedImage("CollapseBottom2010.bmp");Close=ResourceHelper.LoadEmbeddedImage("Close.bmp");((Bitmap)GripRotated).RotateFlip(RotateFlipType.Rotate270FlipNone);}
/// <summary>
/// Works on a clone of source, so the shared static image is not altered by transparency or
/// tinting. Empty bounds return null before any work is done.
/// </summary>
private static Image PrepareImage(Image source,Color transparentColor,ref Rectangle bounds){if (bounds==Rectangle.Empty){return null;}Image image=(Image)source.Clone();if (image==null){return null;}Color keyColor=Color.Empty;
// The transparency key is the given colour, or otherwise the bitmap's bottom-left pixel. Icons are
// skipped, as are keys that are empty, zero ARGB or Transparent.
if (!transparentColor.IsEmpty){keyColor=transparentColor;}else if (image is Bitmap){keyColor=((Bitmap)image).GetPixel(0,image.Height-1);}if (image!=null&&image is Bitmap&&!image.RawFormat.Equals(ImageFormat.Icon)&&keyColor!=Color.Empty&&keyColor!=Color.FromArgb(0)&&keyColor!=Color.Transparent){((Bitmap)image).MakeTransparent(keyColor);}
// Shrinks bounds to at most the image size and centres it in the original area. The offset is
// computed before Width and Height are overwritten. Example: bounds (0,0,20,20) with a 16x16 image
// become (2,2,16,16). A 24x24 image keeps the 20x20 bounds with no offset.
int width=Math.Min(bounds.Width,image.Width);int height=Math.Min(bounds.Height,image.Height);bounds.Offset((bounds.Width-width)/2,(bounds.Height-height)/2);bounds.Width=width;bounds.Height=height;return image;}
/// <summary>
/// After transparency is applied, every pixel that differs from the bottom-left pixel is painted
/// foreColor, giving a single-colour silhouette. An Empty or Transparent foreColor, or a non-bitmap
/// image, returns the untinted image. Each pixel is read and written one at a time, so the cost
/// grows with image area.
/// </summary>
private static Image PrepareTintedImage(Image source,Color transparentColor,Color foreColor,ref Rectangle bounds){if (bounds==Rectangle.Empty){return null;}Image image=PrepareImage(source,transparentColor,ref bounds);if (image==null||foreColor==Color.Empty||foreColor==Color.Transparent||!(image is Bitmap)){return image;}Bitmap bitmap=(Bitmap)image;Color backColor=bitmap.GetPixel(0,bitmap.Height-1);for (int x=0;x<bitmap.Width;x++){for (int y=0;y<bitmap.Height;y++){if (bitmap.GetPixel(x,y)!=backColor){bitmap.SetPixel(x,y,foreColor);}}}return image;}
/// <summary>
/// The key combines the source hash code with both colours' ToString text, for example "123:Color
/// [Magenta]:Color [Empty]". Results are cached per thread; empty bounds give null and are not cached.
/// </summary>
public static Image GetCachedImage(Image source,Color transparentColor,Color foreColor,ref Rectangle bounds){if (bounds==Rectangle.Empty){return null;}string key=string.Format("{0}:{1}:{2}",source.GetHashCode(),transparentColor.ToString(),foreColor.ToString());Image image=null;if (!Cache.ContainsKey(key)){image=PrepareTintedImage(source,transparentColor,foreColor,ref bounds);Cache.Add(key,image);}else{image=Cache[key];if (image!=null){int width=Math.Min(bounds.Width,image.Width);int height=Math.Min(bounds.Height,image.Height);bounds.Offset((bounds.Width-width)/2,(bounds.Height-height)/2);bounds.Width=width;bounds.Height=height;}}return image;}}
#pragma warning restore 1591
}
