using System.Collections.Generic;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Html;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a node in the tree.
    /// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
    [C1.Web.Mvc.Serialization.C1Item]
	public partial class TreeNode
	{
		#region fields
		/// <summary>
		/// Keys are property names; the converter writes them in Pascal case.
		/// </summary>
		private Dictionary<string, object> _dataItem;
		#endregion

		#region methods methods
		private Dictionary<string, object> _GetDataItem()
		{
			// Created on first read so DataItem is never null and entries can be added directly.
			return _dataItem ?? (_dataItem = new Dictionary<string, object>());
		}
		#endregion
		#region initialization
		private void Initialize()
		{
		}
		#endregion
		#region Object Model
		/// <summary>
		/// Gets or sets the node's level in the tree.
		/// </summary>
		public int Level { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this node is checked.
		/// </summary>
		public bool IsChecked { get; set; }

		/// <summary>
		/// Gets or sets custom data item associated with the header data of the node. 
		/// </summary>
		[JsonConverter(typeof(PascalCaseJsonConverter))]
		public Dictionary<string, object> DataItem 
		{ 
			get { return _GetDataItem(); } 
		}
		#endregion
	}
}
