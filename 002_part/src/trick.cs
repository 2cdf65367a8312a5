/// <summary>
/// Holds a trick's name, color, quantity and score; getTricknum returns quantity.
/// </summary>
public class trick
{
	public string name;
	public string color = string.Empty;
	public int quantity;
	public int score;

	public int getTricknum ()
	{
		return quantity;
	}
}
