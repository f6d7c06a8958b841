/*
 * Gives chart objects a saved name. The name lives in one field. The shared props table writes it
 * only when it is not null or empty and reads it back as a string. Setting it through the property
 * goes through SetName, so an owner that implements INamedObjectOwner can check the new name
 * first.
 */
using C1.Win.Localization;
using System.ComponentModel;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.FlexChart
{
	public abstract class ChartNamedObject : ChartObject, INamedObject
	{
		string _name;

		static readonly PropsTable<ChartNamedObject> s_PropsTable = new PropsTable<ChartNamedObject>();

		internal class PropsTable<T> : C1PropsTable<T> where T : ChartNamedObject
		{
			public PropsTable()
			{
				RegisterProp(
					c_Name,
					delegate(C1WriterBase w, T o)
					{
						w.WriteIfNotNullOrEmpty(c_Name, o._name);
					},
					delegate(C1ReaderBase r, T o)
					{
						// Reading assigns the field directly, so no owner name check runs while
						// loading.
						o._name = r.ReadString();
					});
			}

			public const string c_Name = "Name";
		}

		/// <summary>
		/// CheckName gets both the old and the new name before _name changes, so the owner still
		/// sees the current name while it checks.
		/// </summary>
		protected virtual void SetName(string value)
		{
			if (Owner is INamedObjectOwner)
				((INamedObjectOwner)Owner).CheckName(this, _name, value);

			_name = value;
		}

		/// <summary>
		/// The copy's type comes from the subclass's CreateSame, and AssignFrom then copies the
		/// state into it.
		/// </summary>
		public ChartNamedObject Clone()
		{
			ChartNamedObject result = (ChartNamedObject)CreateSame();
			result.AssignFrom(this);
			return result;
		}

		#region Properties
		[DefaultValue(null)]
		[C1Category(typeof(AttrStrings), "Design")]
		[C1Description(typeof(AttrStrings), "FlexChartNamedObject.Name", "Specifies the name of the object.")]
		[ParenthesizePropertyName(true)]
		[MergablePropertyAttribute(false)]
		public string Name
		{
			get { return _name; }
			set
			{
				// An equal name returns early, so setting the same name never reaches the owner's
				// check.
				if (_name == value)
					return;
				SetName(value);
			}
		}
		#endregion
	}
}
