/*
 * Holds interactive sort settings as an expression plus the scope and target names it applies to.
 * All three are plain fields that AssignFrom copies by assignment.
 */
using C1.FenleVel;
using C1.FenleVel.Serialization;
using System.Xml.Serialization;
using System.Drawing.Design;

namespace C1.FendaRio.Rdl2008
{
	[C1ClassSerialization(true)]
	public class UserSort
	{
		[XmlElement("SortExpression")]
		private RdlObject _sortExpression;
		[XmlElement("SortExpressionScope")]
		private string _sortExpressionScope;
		[XmlElement("SortTarget")]
		private string _sortTarget;

		/// <summary>
		/// Returns true when any one of the three is set; with all three null or empty there is
		/// nothing to write.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return !RdlObject.IsNullOrEmpty(_sortExpression) || !string.IsNullOrEmpty(_sortExpressionScope) || !string.IsNullOrEmpty(_sortTarget);
		}

		public void AssignFrom(UserSort source)
		{
			_sortExpression = source._sortExpression;
			_sortExpressionScope = source._sortExpressionScope;
			_sortTarget = source._sortTarget;
		}

		public RdlObject SortExpression
		{
			get { return _sortExpression; }
			set { _sortExpression = value; }
		}

		public string SortExpressionScope
		{
			get { return _sortExpressionScope; }
			set { _sortExpressionScope = value; }
		}

		public string SortTarget
		{
			get { return _sortTarget; }
			set { _sortTarget = value; }
		}
	}
}
