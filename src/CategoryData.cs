/// <summary>
/// This class holds the data information of the screens.
/// </summary>
public class CategoryData
{
	/// <summary>
	/// Category key, also used as localization key and sprite name.
	/// </summary>
	public string categoryId;
	
	public CategoryData(string _categoryId)
	{
		categoryId = _categoryId;
	}
}
