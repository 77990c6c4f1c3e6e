/// <summary>
/// Internal struct pairing a name with x and y float values.
/// </summary>
struct ToolBarData
{
	public string name;
	public float x;
	public float y;
}
