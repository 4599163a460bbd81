/// <summary>
/// A grid coordinate: x along world X, y along world Z.
/// </summary>
[System.Serializable]
public struct Int2
{
	public int x;
	
	public int y;
	
	public Int2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
