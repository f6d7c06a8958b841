/*
 * Keeps a scrolling panel of node controls and drawn links in step with a bound data object whose
 * node and link lists come from four abstract hooks in subclasses. Assigning DataSource first
 * restores saved node positions from the LayoutXml string, but only into an empty diagram, and
 * then RefreshItems reconciles the visuals against the current data lists. Selection is kept as a
 * pair: the data object asked for and the visual found for it, which is highlighted and scrolled
 * into view. Mouse handlers send drags to whichever of a node tracker or a link dragger is active,
 * and they raise the content-changed and context-menu callbacks. Painting clips out node bounds so
 * links draw only on the background. LayoutXml must be set before DataSource for a saved layout to
 * take effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

internal abstract class DiagramBase : DiagramView
{
	/// <summary>
	/// Element and attribute names of the layout XML written by Serialize and read by Deserialize;
	/// renaming any of them makes saved layouts restore no nodes, because Deserialize returns an
	/// empty list when the root, Nodes or Node element is missing.
	/// </summary>
	private const string _DiagramDataStringFormat = "C1Diagram";
	private const string _NodesTag = "Nodes";
	private const string _NodeTag = "Node";
	private const string _NameAttribute = "DesigningObjectName";
	private const string _NodeLocationTag = "Location";
	private const string _NodeXAttribute = "X";
	private const string _NodeYAttribute = "Y";
	private const string _NodeSizeTag = "Size";
	private const string _NodeWidthAttribute = "Width";
	private const string _NodeHeightAttribute = "Height";

	/// <summary>
	/// Starting values of the layout properties further down, in pixels.
	/// </summary>
	private const int DefaultHorizontalNodeSpacing = 60;
	private const int DefaultVerticalNodeSpacing = 30;
	private const int DefaultLeftPadding = 10;
	private const int DefaultTopPadding = 10;

	private object _boundObject = null;
	/// <summary>
	/// At most one of tracker and dragger is non-null, since both Begin methods refuse to start
	/// while IsDragging; while either is set the panel holds mouse capture.
	/// </summary>
	private DragTracker tracker = null;
	private LinkDragger dragger = null;
	/// <summary>
	/// The data object last passed to SelectObject; _currentHotSelection is the node, node item or
	/// link that SearchForObject found for it and that is currently highlighted.
	/// </summary>
	private object _currentSelection = null;
	private object _currentHotSelection = null;
	/// <summary>
	/// Layout XML kept by the LayoutXml setter; it is read only when DataSource changes while the
	/// diagram has no nodes.
	/// </summary>
	private string _diagramData = null;

	/// <summary>
	/// Set while the handle-created handler realizes child controls, so SelectAndNotify raises
	/// nothing during that time.
	/// </summary>
	private bool _initializing = false;

	private DiagramChangedHandler contentChanged;
	private ItemChangedHandler contextMenuRequested;

	/// <summary>
	/// List position is the index used by GetNode and RemoveNodeAt, and the order in which
	/// auto-placement and hit searches scan nodes.
	/// </summary>
	private List<BoundNodeVisual> nodes = new List<BoundNodeVisual>();
	private List<DiagramLink> links = new List<DiagramLink>();

	private int horizontalNodeSpacing = DefaultHorizontalNodeSpacing;
	private int verticalNodeSpacing = DefaultVerticalNodeSpacing;
	private int leftPadding = DefaultLeftPadding;
	private int topPadding = DefaultTopPadding;

	#region ** Abstract methods/properties

	protected abstract IList NodeDataItems();

	protected abstract IList LinkDataItems();

	/// <summary>
	/// Deserialize also calls this with null to build a placeholder node that carries only saved
	/// search text, size and position.
	/// </summary>
	protected abstract BoundNodeVisual CreateNode(object dataNode);

	protected abstract DiagramLink CreateLink(object dataLink);

	#endregion ** Abstract methods/properties

	#region ** ctor/dtor

	/// <summary>
	/// Constructs new instance of the diagram.
	/// </summary>
	public DiagramBase()
	{
		// Once the panel has a window, the handler creates the child node controls and re-applies
		// the selection, which can only scroll into view when a handle exists.
		GetDiagramPanel().HandleCreated += new EventHandler(ctlDiagram_HandleCreated);
	}

	#endregion ** ctor/dtor

	#region ** public object

	public object DataSource
	{
		get
		{
			return _boundObject;
		}
		set
		{
			// Reference comparison, so assigning the same object again does no restore and no
			// refresh.
			if (_boundObject != value)
			{
				_boundObject = value;
				// Saved positions omit the scroll offset, and adding AutoScrollPosition, which is
				// zero or negative, puts it back. For example, X 100 saved while scrolled 40 to
				// the right gives 100 + (-40) = 60. AddNode(false) keeps that location.
				if (!StringHelper.EmptyOrNull(_diagramData) && NodeCount == 0)
				{
					IList<BoundNodeVisual> nodes = Deserialize(_diagramData);
					foreach (BoundNodeVisual node in nodes)
					{
						Point location = node.Location;
						location.Offset(GetDiagramPanel().AutoScrollPosition);
						node.Location = location;
						AddNode(node, false);
					}
				}
				// RefreshItems then keeps each restored node whose MatchesSource accepts a data
				// item and removes the others.
				RefreshItems();
			}
		}
	}

	/// <summary>
	/// The getter serializes the live nodes and the setter only stores the string, so reading right
	/// after writing returns the current layout, not the stored text.
	/// </summary>
	public string LayoutXml
	{
		get
		{
			return Serialize();
		}
		set
		{
			_diagramData = value;
		}
	}

	#endregion ** public object

	#region ** public events

	public void AddContentChanged(DiagramChangedHandler handler)
	{
		contentChanged += handler;
	}

	public void RemoveContentChanged(DiagramChangedHandler handler)
	{
		contentChanged -= handler;
	}

	public void AddContextMenuRequested(ItemChangedHandler handler)
	{
		contextMenuRequested += handler;
	}

	public void RemoveContextMenuRequested(ItemChangedHandler handler)
	{
		contextMenuRequested -= handler;
	}

	#endregion ** public events

	#region ** public methods

	/// <summary>
	/// Reconciles nodes, then links, in the same way. Each existing visual is refreshed and tested
	/// against every data item. A match nulls that item in the copy, so it is not created again,
	/// and nulls the visual in the removal array, so it survives. Visuals left in the removal array
	/// are then deleted, and the items left in the copy get new visuals. Example: nodes for A and B
	/// with data B and C leaves B, removes A, and auto-places a new node for C.
	/// </summary>
	public void RefreshItems()
	{
		// refresh nodes
		IList dataItems = NodeDataItems();
		// A copy, so matched entries can be nulled without touching the subclass's list.
		object[] dataObjectsArray = new object[dataItems.Count];
		dataItems.CopyTo(dataObjectsArray, 0);

		// delete nodes that have no matching data
		BoundNodeVisual[] nodesArray = new BoundNodeVisual[NodeCount];
		for (int node = nodesArray.Length - 1; node >= 0; node--)
		{
			BoundNodeVisual aNode = GetNode(node);
			aNode.Refresh();
			nodesArray[node] = aNode;

			for (int data = 0; data < dataObjectsArray.Length; data++)
			{
				// Reads the source list, not the copy, so an item already matched by one node can
				// still keep another node alive.
				object dataItem = dataItems[data];
				if (aNode.MatchesSource(dataItem))
				{
					dataObjectsArray[data] = null;
					nodesArray[node] = null;
				}
			}
		}

		// Deleting from the highest index down keeps the lower indexes in nodesArray aligned with
		// the list.
		for (int node = nodesArray.Length - 1; node >= 0; node--)
		{
			if (nodesArray[node] != null)
				RemoveNodeAt(node);
		}

		// create new nodes
		for (int data = 0; data < dataObjectsArray.Length; data++)
		{
			if (dataObjectsArray[data] != null)
			{
				BoundNodeVisual newNode = CreateNode(dataObjectsArray[data]);
				AddNode(newNode, true);
			}
		}

		// refresh links
		dataItems = LinkDataItems();
		dataObjectsArray = new object[dataItems.Count];
		dataItems.CopyTo(dataObjectsArray, 0);

		// delete links that have no matching data
		DiagramLink[] linksArray = new DiagramLink[LinkCount];
		for (int link = linksArray.Length - 1; link >= 0; link--)
		{
			DiagramLink aLink = GetLink(link);
			aLink.Refresh();
			linksArray[link] = aLink;

			for (int data = 0; data < dataObjectsArray.Length; data++)
			{
				object dataItem = dataItems[data];
				if (aLink.IsBoundTo(dataItem))
				{
					dataObjectsArray[data] = null;
					linksArray[link] = null;
				}
			}
		}

		for (int link = linksArray.Length - 1; link >= 0; link--)
		{
			if (linksArray[link] != null)
				RemoveLinkAt(link);
		}

		// create new links
		for (int data = 0; data < dataObjectsArray.Length; data++)
		{
			if (dataObjectsArray[data] != null)
			{
				DiagramLink newLink = CreateLink(dataObjectsArray[data]);
				AddLink(newLink);
			}
		}

		// force redraw
		GetDiagramPanel().Invalidate(true);
	}

	/// <summary>
	/// The early return uses reference equality, which is why callers pass null first when they
	/// need the highlight re-applied. Null clears the highlight, because SearchForObject returns
	/// null for it.
	/// </summary>
	public void SelectObject(object node)
	{

		if (_currentSelection == node)
			return ;

		_currentSelection = node;

		if (_currentHotSelection != null)
			HiliteObject(_currentHotSelection, false);
		
		_currentHotSelection = SearchForObject(node);
		if (_currentHotSelection != null)
		{
			HiliteObject(_currentHotSelection, true);
			BringNodeIntoView();
		}

	}

	/// <summary>
	/// Refreshes whatever visual stands for item: a whole node also refreshes its links, a node
	/// item refreshes only itself, and a link repaints the panel. An item with no visual does
	/// nothing.
	/// </summary>
	public void ActivateItem(object item)
	{
		object obj = SearchForObject(item);
		if (obj is BoundNodeVisual)
		{
			((BoundNodeVisual)obj).Refresh();
			RefreshLinks((BoundNodeVisual)obj);
			return;
		}
		if (obj is NodeItem)
		{
			((NodeItem)obj).Refresh();
			return;
		}
		if (obj is DiagramLink)
		{
			((DiagramLink)obj).Refresh();
			GetDiagramPanel().Invalidate(false);
		}
	}

	internal void SelectAndNotify(object node)
	{
		if (_initializing)
			return;

		SelectObject(node);
		// Raised on every call outside initialization, even when the selection did not change.
		OnContentChanged(new DiagramChangedArgs());
	}

	#endregion ** public methods

	#region ** Internal methods/properties

	internal object SelectedObject
	{
		get { return _currentSelection; }
	}		

	internal object SelectedItem
	{
		get { return _currentHotSelection; }
	}

	protected virtual void OnContentChanged(DiagramChangedArgs e)
	{
		if (contentChanged != null)
			contentChanged(this, e);
	}

	#endregion ** Internal methods/properties

	#region ** Nodes

	public int NodeCount
	{
		get
		{
			return nodes.Count;
		}
	}

	public BoundNodeVisual GetNode(int index)
	{
		return nodes[index];
	}

	/// <summary>
	/// Clearing Parent takes the control off the panel; links that point at the node stay in the
	/// links list.
	/// </summary>
	public void RemoveNodeAt(int index)
	{
		nodes[index].Parent = null; // remove container/parent
		nodes.RemoveAt(index);

	}

	public void RemoveNode(BoundNodeVisual nodeToRemove)
	{
		if (nodeToRemove == null)
			return ;

		int index = nodes.IndexOf(nodeToRemove);
		if (index != -1)
			RemoveNodeAt(index);
	}

	/// <summary>
	/// The location is computed before the node joins the list, so the node is not part of its own
	/// placement scan or overlap test. Returns the new index.
	/// </summary>
	public int AddNode(BoundNodeVisual node, bool autoLocate)
	{
		Point nodeLocation = autoLocate ? GetNextNodeLocation(node.Size) : node.Location;
		nodes.Add(node);
		node.Location = nodeLocation;

		node.Parent = GetDiagramPanel();
		node.Visible = true;

		return nodes.Count - 1;
	}

	/// <summary>
	/// Returns the first node in list order whose MatchesSource accepts o.
	/// </summary>
	public BoundNodeVisual FindNode(object o)
	{
		if (o == null)
			return null;

		for (int i = 0; i < NodeCount; i++)
		{
			BoundNodeVisual aNode = GetNode(i);
			if (aNode.MatchesSource(o))
				return aNode;
		}

		return null;
	}

	internal void OnNodeHidden(BoundNodeVisual node)
	{
		BringNodeDown(node);
		GetDiagramPanel().Invalidate(false);
	}

	internal void OnNodeDetached(BoundNodeVisual node)
	{
		BringNodeDown(node);
		GetDiagramPanel().Invalidate(false);
	}

	#endregion ** Nodes

	#region ** Links

	public int LinkCount
	{
		get { return links.Count; }
	}

	public DiagramLink GetLink(int index)
	{
		return links[index];
	}

	/// <summary>
	/// Does not repaint; RefreshItems invalidates the panel after all its removals.
	/// </summary>
	public void RemoveLinkAt(int index)
	{
		links.RemoveAt(index);
	}

	public void RemoveLink(DiagramLink linkToRemove)
	{
		if (linkToRemove == null)
			return;

		int index = links.IndexOf(linkToRemove);
		if (index != -1)
			RemoveLinkAt(index);
	}

	public int AddLink(DiagramLink link)
	{
		links.Add(link);
		GetDiagramPanel().Invalidate(true);

		return links.Count - 1;
	}

	#endregion ** Links

	#region ** Layout properties

	public int HorizontalSpacing2
	{
		get { return horizontalNodeSpacing; }
		set { horizontalNodeSpacing = value; }
	}

	public int VerticalSpacing2
	{
		get { return verticalNodeSpacing; }
		set { verticalNodeSpacing = value; }
	}

	public int LeftMargin
	{
		get { return leftPadding; }
		set { leftPadding = value; }
	}

	public int TopMargin2
	{
		get { return topPadding; }
		set { topPadding = value; }
	}

	#endregion ** Layout properties

	#region ** Private methods

	/// <summary>
	/// Iterates a snapshot array of the panel's controls rather than the live collection. The
	/// following SelectObject(null) resets the stored selection, so the second call is not skipped
	/// by the same-object check and highlights and scrolls again now that the handle exists.
	/// </summary>
	private void ctlDiagram_HandleCreated(object sender, EventArgs e)
	{
		_initializing = true;
		object oldSelection = SelectedObject;

		try
		{
			this.GetDiagramPanel().CreateControl();
			Control[] shadowArray = new Control[this.GetDiagramPanel().Controls.Count];
			this.GetDiagramPanel().Controls.CopyTo(shadowArray, 0);

			foreach (Control c in shadowArray)
			{
				c.CreateControl();
			}
		}
		finally
		{
			_initializing = false;
		}

		SelectObject(null);
		SelectObject(oldSelection);
	}

	/// <summary>
	/// Picks the node with the greatest Bottom, and among equal Bottoms the one with the greatest
	/// Right. The new node goes to its right at the same Top, one HorizontalSpacing2 apart, if it
	/// fits the panel width less LeftMargin and overlaps nothing. Otherwise it starts a new row at
	/// LeftMargin, TopMargin2 below maxY. Example: last node Right 200, Top 10, Bottom 50, new
	/// width 100, margin 10: a 400-wide panel gives (260,10), since 360 &lt; 390; a 350-wide panel
	/// gives (10,60). An empty diagram gives (10,10).
	/// </summary>
	private Point GetNextNodeLocation(Size nodeSize)
	{
		int maxY = 0;
		int maxX = 0;
		BoundNodeVisual foundNode = null;
		for (int node = 0; node < nodes.Count; node++)
		{
			BoundNodeVisual aNode = nodes[node];
			if (aNode.Bottom >= maxY)
			{
				if (aNode.Bottom != maxY || aNode.Right > maxX)
				{
					maxX = aNode.Right;
					maxY = aNode.Bottom;
					foundNode = aNode;
				}
			}
		}

		if (foundNode != null)
		{
			int candidateX = foundNode.Right + this.HorizontalSpacing2;
			if (candidateX + nodeSize.Width < GetDiagramPanel().ClientRectangle.Width - this.LeftMargin)
			{
				Rectangle candidaterect = new Rectangle(candidateX, foundNode.Top,
					nodeSize.Width, nodeSize.Height);
				if (DoesNodeIntersect(candidaterect) == false)
					return candidaterect.Location;
			}
		}

		return new Point(this.LeftMargin, maxY + this.TopMargin2);
	}

	private bool DoesNodeIntersect(Rectangle candidateRect)
	{
		foreach (BoundNodeVisual node in nodes)
		{
			// Rectangle.IntersectsWith uses strict comparisons, so rectangles that only share an
			// edge do not count as overlapping.
			if (candidateRect.IntersectsWith(node.Bounds))
				return true;
		}

		return false;
	}

	#endregion ** Private methods

	#region ** mouse events handling

	private bool IsDragging
	{
		get { return tracker != null || dragger != null; }
	}

	/// <summary>
	/// Ignored while any drag is active. Capture keeps mouse moves arriving at the panel outside
	/// its bounds. The tracker's Anchor is in its own control's coordinates and is mapped through
	/// screen space into panel client coordinates.
	/// </summary>
	internal void BeginNodeDrag(DragTracker tracker)
	{
		if (IsDragging)
			return;

		this.tracker = tracker;
		GetDiagramPanel().Capture = true;
		// tracker location must be converted to relative location, which is relative to the parent
		Point rslocation = GetDiagramPanel().PointToClient(tracker.GetControl().PointToScreen(tracker.Anchor));
		tracker.MoveTo(rslocation, false);
	}

	/// <summary>
	/// The dragger starts from the current mouse position, mapped into panel client coordinates,
	/// not from a stored anchor.
	/// </summary>
	internal void BeginLinkDrag(LinkDragger dragger)
	{
		if (IsDragging)
			return;

		this.dragger = dragger;
		GetDiagramPanel().Capture = true;
		GetDiagramPanel().Cursor = dragger.GetCursor();
		// dragger location must be converted to relative location, which is relative to the parent
		Point mouseLoc = GetDiagramPanel().PointToClient(Control.MousePosition);
		dragger.Drag(mouseLoc, false);
	}

	/// <summary>
	/// Handles a mouse button press on the diagram.
	/// </summary>
	/// <param name="e">
	/// A System.Windows.Forms.MouseEventArgs that contains the event data.
	/// </param>
	protected override void OnMouseDown(MouseEventArgs e)
	{
		// The first link in list order whose HitTest accepts the point gets selected; a click on
		// empty background clears the selection. Both paths raise content-changed.
		DiagramLink link = FindLinkAt(e.Location);
		if (link != null)
		{
			SelectAndNotify(link.DataItem);
			return;
		}
		SelectAndNotify(null);
	}

	/// <summary>
	/// Handles a mouse move on the diagram.
	/// </summary>
	/// <param name="e">
	/// A System.Windows.Forms.MouseEventArgs that contains the event data.
	/// </param>
	protected override void OnMouseMove(MouseEventArgs e)
	{
		if (tracker != null)
			tracker.MoveTo(e.Location, false);
		else if (dragger != null)
		{
			GetDiagramPanel().Cursor = dragger.GetCursor();
			dragger.Drag(e.Location, false);
		}
	}

	/// <summary>
	/// Handles a mouse button release on the diagram.
	/// </summary>
	/// <param name="e">
	/// A System.Windows.Forms.MouseEventArgs that contains the event data.
	/// </param>
	protected override void OnMouseUp(MouseEventArgs e)
	{
		// A left release makes a final move with the finishing flag set, clears the drag state and
		// releases capture. For a link, EndDrag runs before the final Drag and the cursor is
		// reset. A right release opens the context menu unless a node drag is active.
		if (e.Button == MouseButtons.Left)
		{
			if (tracker != null)
			{
				tracker.MoveTo(e.Location, true);
				tracker = null;
				GetDiagramPanel().Capture = false;
			}
			else if (dragger != null)
			{
				dragger.EndDrag();
				dragger.Drag(e.Location, true);
				dragger = null;
				GetDiagramPanel().Capture = false;
				GetDiagramPanel().Cursor = Cursors.Default;
			}
		}
		else if (e.Button == MouseButtons.Right)
		{
			if (tracker == null)
			{
				ShowContextMenu(e.Location);
			}
		}
	}

	private DiagramLink FindLinkAt(Point p)
	{
		for (int i = 0; i < LinkCount; i++)
		{
			DiagramLink link = GetLink(i);

			if (link.HitTest(p))
				return link;
		}

		return null;
	}

	/// <summary>
	/// Skipped when a visual is highlighted but no data object is selected. Otherwise listeners may
	/// set a menu on the args, which is shown at p in panel coordinates.
	/// </summary>
	internal void ShowContextMenu(Point p)
	{
		if (SelectedItem != null && SelectedObject == null)
			return;

		ChangeEventArgs menu = new ChangeEventArgs(SelectedObject);
		OnContextMenuRequested(menu);
		if (menu.ContextMenuStrip != null)
			menu.ContextMenuStrip.Show(GetDiagramPanel(), p);
	}

	/// <summary>
	/// Gives listeners a chance to provide the context menu.
	/// </summary>
	/// <param name="menu">The context menu request.</param>
	protected virtual void OnContextMenuRequested(ChangeEventArgs menu)
	{
		if (contextMenuRequested != null)
		{
			contextMenuRequested(this, menu);
		}
	}

	#endregion ** mouse events handling

	#region ** OnPaint

	/// <summary>
	/// Links are painted under a clip that excludes node bounds, so they never draw over nodes. The
	/// client rectangle is shifted by the negated scroll position. For example,
	/// AutoScrollPosition.Y of -40 gives an area starting at Y 40. Only links whose Region meets
	/// that area are painted.
	/// </summary>
	protected override void OnDiagramPaint(PaintEventArgs e)
	{
		e.Graphics.Clip = GetBackgroundComplementedClip(e);
		Rectangle clipArea = GetDiagramPanel().ClientRectangle;
		Point scrollLoc = GetDiagramPanel().AutoScrollPosition;
		clipArea.Offset(-scrollLoc.X, -GetDiagramPanel().AutoScrollPosition.Y);
		for (int l = 0; l < LinkCount; l++)
		{
			DiagramLink link = GetLink(l);
			if (link.Region.IntersectsWith(clipArea))
				link.Paint(e.Graphics);
		}
	}

	protected override void OnCustomPaint(PaintEventArgs e)
	{
		e.Graphics.Clip = GetBackgroundComplementedClip(e);
		base.OnCustomPaint(e);
	}

	#endregion ** OnPaint

	/// <summary>
	/// Starts from the rectangle being repainted and subtracts every node's Bounds.
	/// </summary>
	private Region GetBackgroundComplementedClip(PaintEventArgs e)
	{
		Region clip = new Region(e.ClipRectangle);

		for (int i = 0; i < NodeCount; i++)
		{
			BoundNodeVisual node = GetNode(i);
			clip.Exclude(node.Bounds);
		}

		return clip;
	}

	#region ** XML serialization

	/// <summary>
	/// Writes one Node element per node, in list order. Each holds the search text as its name, a
	/// Location with the scroll offset removed so it does not depend on the current scroll, and a
	/// Size. An empty diagram yields the root with an empty Nodes element.
	/// </summary>
	private string Serialize()
	{
		XmlDocument doc = new XmlDocument();

		XmlNode rootNode = doc.CreateElement(_DiagramDataStringFormat);
		rootNode = doc.AppendChild(rootNode);

		XmlNode nodesNode = doc.CreateElement(_NodesTag);
		nodesNode = rootNode.AppendChild(nodesNode);

		for (int i = 0; i < this.NodeCount; i++)
		{
			BoundNodeVisual node = GetNode(i);
			XmlNode nodeNode = doc.CreateElement(_NodeTag);
			nodeNode = nodesNode.AppendChild(nodeNode);

			// add node name attribute
			XmlAttribute nodeName = doc.CreateAttribute(_NameAttribute);
			nodeName.Value = node.GetSearchText();
			nodeNode.Attributes.Append(nodeName);

			// add node location node
			XmlNode locationNode = doc.CreateElement(_NodeLocationTag);
			locationNode = nodeNode.AppendChild(locationNode);

			// add location x,y attributes
			Point location = new Point(node.Left - GetDiagramPanel().AutoScrollPosition.X, node.Top - GetDiagramPanel().AutoScrollPosition.Y);
			XmlAttribute xLoc = doc.CreateAttribute(_NodeXAttribute);
			xLoc.Value = location.X.ToString();
			locationNode.Attributes.Append(xLoc);

			XmlAttribute yLoc = doc.CreateAttribute(_NodeYAttribute);
			yLoc.Value = location.Y.ToString();
			locationNode.Attributes.Append(yLoc);

			// add size node
			XmlNode sizeNode = doc.CreateElement(_NodeSizeTag);
			sizeNode = nodeNode.AppendChild(sizeNode);
			
			// add width/height attributes
			XmlAttribute width = doc.CreateAttribute(_NodeWidthAttribute);
			width.Value = node.Width.ToString();
			sizeNode.Attributes.Append(width);

			XmlAttribute height = doc.CreateAttribute(_NodeHeightAttribute);
			height.Value = node.Height.ToString();
			sizeNode.Attributes.Append(height);
		}

		string r = doc.OuterXml;
		return r;
	}

	/// <summary>
	/// Returns an empty list instead of throwing on empty text, unparsable XML or missing elements,
	/// and the null XmlResolver keeps external resources from being resolved. Only the first root
	/// and first Nodes element are read, and GetElementsByTagName searches all descendants. A Node
	/// without the name attribute is skipped. A missing or bad coordinate falls back to the left or
	/// top margin, and a missing dimension keeps CreateNode's default size.
	/// </summary>
	private IList<BoundNodeVisual> Deserialize(string xmlData)
	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		IList<BoundNodeVisual> result = new List<BoundNodeVisual>();

		if (StringHelper.EmptyOrNull(xmlData))
			return result;

		StringReader reader = new StringReader(xmlData);
		try
		{
			doc.Load(reader);
		}
		catch
		{
			return result;
		}

		XmlNodeList mainNodes = doc.GetElementsByTagName(_DiagramDataStringFormat);
		if (mainNodes == null || mainNodes.Count == 0)
			return result;

		XmlElement rootElement = mainNodes[0] as XmlElement;
		if (rootElement == null)
			return result;

		mainNodes = rootElement.GetElementsByTagName(_NodesTag);
		if (mainNodes == null || mainNodes.Count == 0)
			return result;

		XmlElement nodesElement = mainNodes[0] as XmlElement;
		if (nodesElement == null)
			return result;

		mainNodes = nodesElement.GetElementsByTagName(_NodeTag);
		if (mainNodes == null || mainNodes.Count == 0)
			return result;

		foreach (XmlNode node in mainNodes)
		{
			XmlElement nodeElement = node as XmlElement;
			if (nodeElement != null)
			{
				XmlAttribute nodeName = nodeElement.Attributes.GetNamedItem(_NameAttribute) as XmlAttribute;
				if (nodeName != null)
				{
					BoundNodeVisual displayNode = CreateNode(null);
					displayNode.SetSearchText(nodeName.Value);
					XmlNodeList detailNodes = nodeElement.GetElementsByTagName(_NodeLocationTag);
					Point location = new Point(LeftMargin, TopMargin2);
					if (detailNodes != null && detailNodes.Count > 0)
					{
						XmlNode locationNode = detailNodes[0];
						int value;
						if (GetXmlNodeValue(locationNode, _NodeXAttribute, out value))
							location.X = value;
						if (GetXmlNodeValue(locationNode, _NodeYAttribute, out value))
							location.Y = value;
					}

					displayNode.Location = location;
					Size size = displayNode.Size;
					detailNodes = nodeElement.GetElementsByTagName(_NodeSizeTag);
					if (detailNodes != null && detailNodes.Count > 0)
					{
						XmlNode sizeNode = detailNodes[0];
						int value;
						if (GetXmlNodeValue(sizeNode, _NodeWidthAttribute, out value))
							size.Width = value;
						if (GetXmlNodeValue(sizeNode, _NodeHeightAttribute, out value))
							size.Height = value;

						displayNode.Size = size;
					}

					result.Add(displayNode);
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Returns false, with outVal 0, when the attribute is missing or empty or is not an integer.
	/// </summary>
	private bool GetXmlNodeValue(XmlNode locationNode, string nodeName, out int outVal)
	{
		outVal = 0;
		XmlAttribute xLoc = locationNode.Attributes.GetNamedItem(nodeName) as XmlAttribute;
		if (xLoc == null || StringHelper.EmptyOrNull(xLoc.Value))
			return false;

		return int.TryParse(xLoc.Value, out outVal);
	}

	#endregion ** XML serialization

	#region ** helpers

	/// <summary>
	/// Matches on the From or To reference; the Contains check keeps a link listed twice in links
	/// from being returned twice.
	/// </summary>
	private IList<DiagramLink> GetLinksForNode(BoundNodeVisual node)
	{
		List<DiagramLink> result = new List<DiagramLink>();
		if (node == null)
			return result;

		for (int i = 0; i < LinkCount; i++)
		{
			DiagramLink link = GetLink(i);
			if (link.From == node || link.To == node)
			{
				if (!result.Contains(link))
					result.Add(link);
			}
		}

		return result;
	}

	/// <summary>
	/// Pushes each link attached to the node down, and repaints only if the node has any links.
	/// </summary>
	private void BringNodeDown(BoundNodeVisual node)
	{
		IList<DiagramLink> links = GetLinksForNode(node);
		if (links.Count > 0)
		{
			foreach (DiagramLink link in links)
			{
				link.BringLinkDown();
			}

			GetDiagramPanel().Invalidate(false);
		}
	}

	private void RefreshLinks(BoundNodeVisual node)
	{
		IList<DiagramLink> links = GetLinksForNode(node);
		if (links.Count > 0)
		{
			foreach (DiagramLink link in links)
			{
				link.Refresh();
			}

			GetDiagramPanel().Invalidate(false);
		}
	}

	/// <summary>
	/// Search order: for each node, the node itself before its inner items; then the links. The
	/// first hit wins, so a node that matches shadows an item or link bound to the same object.
	/// </summary>
	public object SearchForObject(object obj)
	{
		if (obj == null)
			return null;

		for (int i = 0; i < NodeCount; i++)
		{
			BoundNodeVisual node = GetNode(i);
			if (node.MatchesSource(obj))
				return node;
			int innerLink = node.FindItemIndex(obj);
			if (innerLink != -1)
				return ((NodeVisualBase)node).GetItemAt(innerLink);
		}

		for (int l = 0; l < this.LinkCount; l++)
		{
			DiagramLink link = GetLink(l);
			if (link.IsBoundTo(obj))
				return link;
		}

		return null;
	}

	/// <summary>
	/// For a node item, the owning node applies the active state with that item; for a whole node
	/// the item argument is null. Links only set their flag and repaint the panel.
	/// </summary>
	private void HiliteObject(object obj, bool hilite)
	{
		if (obj == null)
			return;

		BoundNodeVisual node = obj as BoundNodeVisual;
		NodeItem ddl = obj as NodeItem;
		if (ddl != null)
			node = ddl.GetOwner();

		if (node != null)
		{
			node.ApplyActiveState(ddl, hilite);
			return;
		}

		DiagramLink link = obj as DiagramLink;
		if (link != null)
		{
			link.Hilite = hilite;
			GetDiagramPanel().Invalidate(false);
		}
	}

	/// <summary>
	/// Scrolls only when the highlighted visual is a whole node and the panel has a handle; node
	/// items and links are never scrolled into view.
	/// </summary>
	private void BringNodeIntoView()
	{
		if (GetDiagramPanel().IsHandleCreated && SelectedItem is BoundNodeVisual)
			GetDiagramPanel().ScrollControlIntoView((BoundNodeVisual)SelectedItem);
	}

	#endregion ** helpers
}
