namespace C1.FenleVelClient.Serialization
{
	/// <summary>
	/// Binary data (an image's or a metafile's bytes) as the XML serializer writes it: the dictionary
	/// images hand their data over in it. Written from its callers.
	/// </summary>
	internal class C1DData
	{
		private byte[] _data;

		public C1DData()
		{
		}

		public C1DData(byte[] data)
		{
			_data = data;
		}

		public byte[] Data
		{
			get { return _data; }
			set { _data = value; }
		}
	}
}
