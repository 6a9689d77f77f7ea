/// <summary>
/// This class holds the data information of the screens.
/// </summary>
public class CorrectData
{
	public string wordTarget;
	public string wordCategory;
	public string time;
	/// <summary>
	/// Soft cubes granted for the word; 1 to 5 have their own animations.
	/// </summary>
	public int cubesRewards;

	public CorrectData(string _wordTarget, string _wordCategory, string _time, int _cubesRewards)
	{
		wordTarget = _wordTarget;
		wordCategory = _wordCategory;
		time = _time;
		cubesRewards = _cubesRewards;
	}
}
