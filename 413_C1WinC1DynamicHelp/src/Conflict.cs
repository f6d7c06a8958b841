/*
 * Holds one static and one dynamic map item, plus a name and a UI element path, as plain settable
 * properties.
 */
namespace C1.Win.C1DynamicHelp
{
	public class Conflict
	{
		#region ** fields

		private MapItem _staticItem;
		private MapItem _dynamicItem;
		private string _name;
		private string _uiElementPath;

		#endregion

		#region ** ctor

		/// <summary>
		/// The two items are stored as given, null included; Name and UIElementPath stay null until
		/// assigned.
		/// </summary>
		internal Conflict(MapItem staticItem, MapItem dynamicItem)
		{
			_staticItem = staticItem;
			_dynamicItem = dynamicItem;
		}
		#endregion

		#region ** object model

		public MapItem StaticItem
		{
			get
			{
				return _staticItem;
			}
			set
			{
				_staticItem = value;
			}
		}

		public MapItem DynamicItem
		{
			get
			{
				return _dynamicItem;
			}
			set
			{
				_dynamicItem = value;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public string UIElementPath
		{
			get
			{
				return _uiElementPath;
			}
			set
			{
				_uiElementPath = value;
			}
		}

		#endregion
	}
}
