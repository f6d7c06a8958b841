using System;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.C1DynamicHelp
{
	/// <summary>
	/// Obsolete, for binary compatibility only.
	/// </summary>
	public class UIElementInfo
	{
		private object _uiElement;
		private string _name;
		private object _parent;

		/// <summary>
		/// Obsolete, for binary compatibility only.
		/// </summary>
		public UIElementInfo(object uiElement) : this(uiElement, "", null)
		{
		}

		/// <summary>
		/// Obsolete, for binary compatibility only.
		/// </summary>
		public UIElementInfo(object uiElement, string name, object parent)
		{
			// The null check is the only rule this class enforces; name and parent may be null or
			// empty, and UIElement has no setter, so the element stays non-null for the object's
			// lifetime.
			if (uiElement == null)
			{
				throw new ArgumentNullException("uiElement");
			}

			_uiElement = uiElement;
			_name = name;
			_parent = parent;
		}

		/// <summary>
		/// Obsolete, for binary compatibility only.
		/// </summary>
		public object UIElement
		{
			get { return _uiElement; }
		}

		/// <summary>
		/// Obsolete, for binary compatibility only.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Obsolete, for binary compatibility only.
		/// </summary>
		public object Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}
	}

	/// <summary>
	/// Obsolete, for binary compatibility only.
	/// </summary>
	public class Conflict
	{
		private MapItem _staticItem;
		private MapItem _dynamicItem;
		private string _name;
		private string _uiElementPath;

		/// <summary>
		/// Nothing is validated here: either item may be null, and Name and UIElementPath start as
		/// null until set.
		/// </summary>
		internal Conflict(MapItem i1, MapItem i2)
		{
			// The first argument always becomes StaticItem and the second DynamicItem, so callers
			// must pass them in that order.
			_staticItem = i1;
			_dynamicItem = i2;
		}

		/// <summary>
		/// Represents static help items information. This is an unbound property.
		/// </summary>
		public MapItem StaticItem
		{
			get { return _staticItem; }
			set { _staticItem = value; }
		}

		/// <summary>
		/// <para>Represents dynamic help items information. This is an unbound property.</para>
		/// </summary>
		public MapItem DynamicItem
		{
			get { return _dynamicItem; }
			set { _dynamicItem = value; }
		}

		/// <summary>
		/// <para>Represents the name of <see cref='C1.Win.C1DynamicHelp.C1DynamicHelp'/> component conflict. This is an unbound property.</para>
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// <para>Represents the UI element path of <see cref='C1.Win.C1DynamicHelp.C1DynamicHelp'/> component conflict. This is an unbound property.</para>
		/// </summary>
		public string UIElementPath
		{
			get { return _uiElementPath; }
			set { _uiElementPath = value; }
		}
	}
}
