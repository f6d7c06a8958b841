/// <summary>
/// Holds one mutable string value, which starts empty rather than null.
/// </summary>
internal class TextHolder : ITableSource
{
	public string GetValue()
	{
		return this.m_value;
	}

	public void SetValue(string value)
	{
		this.m_value = value;
	}

	private string m_value = "";
}
