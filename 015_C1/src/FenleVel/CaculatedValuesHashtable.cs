/*
 * Stores calculated property values by integer key and uses a PropDependencies object to record
 * which values depend on bound data, along with a decimal data version. ClearDataIndependentValues
 * keeps values marked as dependent and removes all others. Removing any value also clears its
 * dependency flag.
 */
using System.Drawing.Text;
using System.ComponentModel;

namespace C1.FenleVel
{
	/// <include file='Doc/CaculatedValuesHashtable.uex' path='docs/doc[@for="CaculatedValuesHashtable"]/*'/>
	public class CaculatedValuesHashtable : PropsHashtable
	{
		private PropDependencies m_Dependency;

		/// <include file='Doc/CaculatedValuesHashtable.uex' path='docs/doc[@for="CaculatedValuesHashtable.ClearDataIndependentValues"]/*'/>
		public void ClearDataIndependentValues()
		{
			// The loop runs backwards because DeletePropValue removes entries, so indices above
			// the current one may shift while lower ones stay valid.
			for (int i = Count - 1; i >= 0; i--)
			{
				if (!IsDataDependent(Keys[i]))
				{
					DeletePropValue(Keys[i]);
				}
			}
		}

		#region overrides

		/// <include file='Doc/CaculatedValuesHashtable.uex' path='docs/doc[@for="CaculatedValuesHashtable.DeletePropValue"]/*'/>
		public override void DeletePropValue(int propKey)
		{
			base.DeletePropValue (propKey);
			// Clearing the flag stops a value stored later under the same key from inheriting the
			// old dependency.
			m_Dependency.SetDependent(propKey, false);
		}

		#endregion overrides

		#region DataBinding

		/// <include file='Doc/CaculatedValuesHashtable.uex' path='docs/doc[@for="CaculatedValuesHashtable.SetPropValue"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetPropValue(int propKey, object value, bool dataDependent)
		{
			m_Dependency.SetDependent(propKey, dataDependent);
			SetPropValue(propKey, value);
		}

		/// <include file='Doc/CaculatedValuesHashtable.uex' path='docs/doc[@for="CaculatedValuesHashtable.IsDataDependent"]/*'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsDataDependent(int propKey)
		{
			return m_Dependency.IsDependent(propKey);
		}

		internal decimal GetDataVersion()
		{
			return m_Dependency.GetDataVersion();
		}

		internal void SetDataVersion(decimal version)
		{
			m_Dependency.SetDataVersion(version);
		}
		#endregion DataBinding
	}
}
