namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Specifies where to generate AutoIncrement values for inserting records. Used by primary key fields.
	/// </summary>
	 public enum AutoIncrementEnum
	{
		/// <summary>
		/// Auto increment is disabled for the field.
		/// </summary>
		None =0,
		/// <summary>
		/// Unlike ClientAndServer, these pick one side no matter what the field type is.
		/// </summary>
		Client =1,
		Server =2,
		/// <summary>
		/// <see cref="C1DataSet"/> determines to use client or server value depending on the field type: 
		/// client - for numerical, server - for nonnumerical fields.
		/// </summary>
		ClientAndServer =3
	}
}
