/*
 * Tracks, for six fixed word categories, which localization keys the player has still to guess and
 * which have been won, and keeps the won lists in storage between runs. The constructor copies the
 * given key lists, loads any saved won lists and removes won keys from the remaining lists.
 * GetWord picks a random remaining key and returns its localized text; WordCompleted maps that
 * text back to its key, moves the key to the won list and saves. Completion checks and percentages
 * compare each won list's size with the category total fixed at construction. ResetGame restores
 * the remaining lists from untouched copies and saves empty won lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Words
{
    /// <summary>
    /// The six lists supply the keys for the category ids "tools", "jobs", "animals", "countries",
    /// "fruits" and "food", the only ids the methods below accept.
    /// </summary>
    public Words(List<string> _toolsKeys, List<string> _jobsKeys, List<string> _animalsKeys, List<string> _countriesKeys, List<string> _fruitsKeys, List<string> _foodKeys)
    {
        // Separate copies kept for ResetGame, so removals from the working lists never reach them
        // or the caller's lists.
        toolsKeysOriginal = new List<string>(_toolsKeys);
        jobsKeysOriginal = new List<string>(_jobsKeys);
        animalsKeysOriginal = new List<string>(_animalsKeys);
        countriesKeysOriginal = new List<string>(_countriesKeys);
        fruitsKeysOriginal = new List<string>(_fruitsKeys);
        foodKeysOriginal = new List<string>(_foodKeys);
    

        // Working lists that GetWord draws from; they start full and lose keys as they are won.
        toolsKeys = new List<string>(_toolsKeys);
        jobsKeys = new List<string>(_jobsKeys);
        animalsKeys = new List<string>(_animalsKeys);
        countriesKeys = new List<string>(_countriesKeys);
        fruitsKeys = new List<string>(_fruitsKeys);
        foodKeys = new List<string>(_foodKeys);
		
		// Totals are taken once here and are what completion and percentages compare against; a
		// key repeated in the input counts twice.
		toolsCount = _toolsKeys.Count;
		jobsCount = _jobsKeys.Count;
		animalsCount = _animalsKeys.Count;
		countriesCount = _countriesKeys.Count;
		fruitsCount = _fruitsKeys.Count;
		foodCount = _foodKeys.Count;

        // Must run before the loops below: until it runs, the won lists are the empty ones from
        // the field initializers, and it replaces each with the saved list when its tag exists.
        LoadData();
		
		// Drops keys won in an earlier run so GetWord won't offer them again; a saved key no
		// longer in the given list is skipped by the Contains check, and List.Remove takes out
		// only the first match.
		foreach(var word in toolsKeysWon)
		{
			if(toolsKeys.Contains(word))
			{
				toolsKeys.Remove(word);
			}
		}
		foreach(var word in animalsKeysWon)
		{
			if(animalsKeys.Contains(word))
			{
				animalsKeys.Remove(word);
			}
		}
		foreach(var word in countriesKeysWon)
		{
			if(countriesKeys.Contains(word))
			{
				countriesKeys.Remove(word);
			}
		}
		foreach(var word in jobsKeysWon)
		{
			if(jobsKeys.Contains(word))
			{
				jobsKeys.Remove(word);
			}
		}
		foreach(var word in fruitsKeysWon)
		{
			if(fruitsKeys.Contains(word))
			{
				fruitsKeys.Remove(word);
			}
		}
		foreach(var word in foodKeysWon)
		{
			if(foodKeys.Contains(word))
			{
				foodKeys.Remove(word);
			}
		}
    }

    /// <summary>
    /// Keys the player has guessed, per category; LoadData may swap these for the saved lists and
    /// SaveLists writes them back.
    /// </summary>
    List<string> toolsKeysWon = new List<string>();
    List<string> jobsKeysWon = new List<string>();
    List<string> animalsKeysWon = new List<string>();
    List<string> countriesKeysWon = new List<string>();
    List<string> fruitsKeysWon = new List<string>();
    List<string> foodKeysWon = new List<string>();

    List<string> toolsKeysOriginal = new List<string>();
    List<string> jobsKeysOriginal = new List<string>();
    List<string> animalsKeysOriginal = new List<string>();
    List<string> countriesKeysOriginal = new List<string>();
    List<string> fruitsKeysOriginal = new List<string>();
    List<string> foodKeysOriginal = new List<string>();

    List<string> toolsKeys;
    List<string> jobsKeys;
    List<string> animalsKeys;
    List<string> countriesKeys;
    List<string> fruitsKeys;
    List<string> foodKeys;
 

	/// <summary>
	/// Size of each list passed to the constructor; never changed afterwards, not even by
	/// ResetGame.
	/// </summary>
	int toolsCount;
	int jobsCount;
	int animalsCount;
	int countriesCount;
	int fruitsCount;
	int foodCount;


    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so with 4 remaining keys the index is
    /// 0 to 3. The chosen key is not removed here; it stays available, and can be picked again,
    /// until WordCompleted removes it.
    /// </summary>
    public string GetWord(string categoryId)
    {
        int randomIndex = 0;
        string id = string.Empty;
        switch (categoryId)
        {
            case "tools":
                {
                    randomIndex = UnityEngine.Random.Range(0, toolsKeys.Count);
                    id = toolsKeys[randomIndex];
                    break;
                }
            case "countries":
                {
                    randomIndex = UnityEngine.Random.Range(0, countriesKeys.Count);
                    id = countriesKeys[randomIndex];
                    break;
                }
            case "animals":
                {
                    randomIndex = UnityEngine.Random.Range(0, animalsKeys.Count);
                    id = animalsKeys[randomIndex];
                    break;
                }
            case "fruits":
                {
                    randomIndex = UnityEngine.Random.Range(0, fruitsKeys.Count);
                    id = fruitsKeys[randomIndex];
                    break;
                }
            case "food":
                {
                    randomIndex = UnityEngine.Random.Range(0, foodKeys.Count);
                    id = foodKeys[randomIndex];
                    break;
                }
            case "jobs":
                {
                    randomIndex = UnityEngine.Random.Range(0, jobsKeys.Count);
                    id = jobsKeys[randomIndex];
                    break;
                }
            default:
                Debug.Log("Category is not the same");
                break;
        }
        // Returns display text, not the key; WordCompleted expects this same text back and turns
        // it into a key again with GetTextId.
        return GameCenter.i.Localization.GetText(id);
    }

    /// <summary>
    /// True when exactly one key of the category is not yet won, judged from counts alone: 10 total
    /// and 9 won gives true, 10 and 10 gives false. Unknown ids give false.
    /// </summary>
    public bool isLastWord (string categoryId) {
        switch (categoryId) {
        case "tools":
            {
                return GetAllToolsCount - GetToolsWonCount == 1;
            }
        case "countries":
            {
                return GetAllCountriesCount - GetCountriesWonCount == 1;
            }
        case "animals":
            {
                return GetAllAnimalsCount - GetAnimalsWonCount == 1;
            }
        case "fruits":
            {
                return GetAllFruitsCount - GetFruitsWonCount == 1;
            }
        case "food":
            {
                return GetAllFoodCount - GetFoodWonCount == 1;
            }
        case "jobs":
            {
                return GetAllJobsCount - GetJobsWonCount == 1;
            }
        default:
            return false;
        }
    }

    /// <summary>
    /// word is the localized text as returned by GetWord. Remove leaves the list unchanged if the
    /// key isn't there, while Add always appends, so a repeat call for the same word adds it to the
    /// won list a second time.
    /// </summary>
    public void WordCompleted(string categoryId,string word)
    {
        switch (categoryId)
        {
            case "tools":
                {
                    toolsKeys.Remove(GameCenter.i.Localization.GetTextId(word));
                    toolsKeysWon.Add(GameCenter.i.Localization.GetTextId(word));
                    break;
                }
            case "countries":
                {
                    countriesKeys.Remove(GameCenter.i.Localization.GetTextId(word));
                    countriesKeysWon.Add(GameCenter.i.Localization.GetTextId(word));
                    break;
                }
            case "animals":
                {
                    animalsKeys.Remove(GameCenter.i.Localization.GetTextId(word));
                    animalsKeysWon.Add(GameCenter.i.Localization.GetTextId(word));
                    break;
                }
            case "fruits":
                {
                    fruitsKeys.Remove(GameCenter.i.Localization.GetTextId(word));
                    fruitsKeysWon.Add(GameCenter.i.Localization.GetTextId(word));
                    break;
                }
            case "food":
                {
                    foodKeys.Remove(GameCenter.i.Localization.GetTextId(word));
                    foodKeysWon.Add(GameCenter.i.Localization.GetTextId(word));
                    break;
                }
            case "jobs":
                {
                    jobsKeys.Remove(GameCenter.i.Localization.GetTextId(word));
                    jobsKeysWon.Add(GameCenter.i.Localization.GetTextId(word));
                    break;
                }
            default:
                Debug.Log("Category is not the same");
                break;
        }
        // Runs after every call, including for an unknown category, which changes nothing but
        // still writes all six lists.
        SaveLists();
    }

    /// <summary>
    /// Unknown ids give false rather than an error.
    /// </summary>
    public bool IsCategoryCompleted(string  categoryId)
    {
        switch (categoryId)
        {

            case "tools": { return isToolsCompleted(); }
            case "countries": { return isCountriesCompleted(); }
            case "animals":  { return isAnimalsCompleted(); }
            case "fruits":  {return isFruitsCompleted(); }
            case "food":  {return isFoodCompleted(); }
            case "jobs": {return isJobsCompleted(); }
            default: return false;
        }
    }

    /// <summary>
    /// Each check uses == against the total, so a won list longer than its total, as from repeated
    /// WordCompleted calls, counts as not complete.
    /// </summary>
    public bool IsGameCompleted()
    {
        if(isToolsCompleted() && isJobsCompleted() && isAnimalsCompleted() && isCountriesCompleted() && isFoodCompleted() && isFruitsCompleted())
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// Complete means the won count equals the total exactly: 12 of 12 is complete, 11 of 12 is
    /// not. A category built from an empty list is complete from the start, since 0 equals 0.
    /// </summary>
    public bool isToolsCompleted()
    {
        return toolsKeysWon.Count == toolsCount;
    }
    public bool isJobsCompleted()
    {
        return jobsKeysWon.Count == jobsCount;
    }
    public bool isAnimalsCompleted()
    {
        return animalsKeysWon.Count == animalsCount;
    }
    public bool isFruitsCompleted()
    {
        return fruitsKeysWon.Count == fruitsCount;
    }
    public bool isFoodCompleted()
    {
        return foodKeysWon.Count == foodCount;
    }
    public bool isCountriesCompleted()
    {
        return countriesKeysWon.Count == countriesCount;
    }





    /// <summary>
    /// Won counts read the won lists live; the GetAll...Count properties below return the fixed
    /// totals.
    /// </summary>
    public int GetToolsWonCount {
        get { return toolsKeysWon.Count; }
    }
    public int GetJobsWonCount
    {
        get { return jobsKeysWon.Count; }
    }
    public int GetAnimalsWonCount
    {
        get { return animalsKeysWon.Count; }
    }
    public int GetFruitsWonCount
    {
        get { return fruitsKeysWon.Count ; }
    }
    public int GetFoodWonCount
    {
        get { return foodKeysWon.Count; }
    }
    public int GetCountriesWonCount
    {
        get { return countriesKeysWon.Count ; }
    }
    public int GetAllToolsCount
    {
        get { return toolsCount; }
    }
    public int GetAllJobsCount
    {
        get { return jobsCount; }
    }
    public int GetAllAnimalsCount
    {
        get { return animalsCount; }
    }
    public int GetAllFruitsCount
    {
        get { return fruitsCount ; }
    }
    public int GetAllFoodCount
    {
        get { return foodCount; }
    }
    public int GetAllCountriesCount
    {
        get { return countriesCount; }
    }

    /// <summary>
    /// Unlike the other category switches, an unknown id throws a UnityException here instead of
    /// returning a default.
    /// </summary>
    public string GetCategoryPercent(string id)
    {
        switch (id)
        {
            case "tools": {return GetToolsPercent();}
            case "countries": { return GetCountriesPercent(); }
            case "animals": { return GetAnimalsPercent(); }
            case "fruits": { return GetFruitsPercent(); }
            case "food": { return GetFoodPercent(); }
            case "jobs": { return GetJobsPercent(); }
            default: { throw new UnityException("BadcategroyId"); }
        }
    }

    /// <summary>
    /// One decimal: 2 of 3 gives "66.7%". The decimal separator follows the current culture. A
    /// category with no words gives "NaN%".
    /// </summary>
    string GetToolsPercent()
    {
        return ((toolsKeysWon.Count * 100f)/toolsCount).ToString("0.0") + "%";
    }
    /// <summary>
    /// Same formula and format as the tools version, over the jobs lists.
    /// </summary>
    string GetJobsPercent()
    {
        return ((jobsKeysWon.Count * 100f) / jobsCount).ToString("0.0") + "%";
    }
    string GetCountriesPercent()
    {
        return ((countriesKeysWon.Count * 100f) / countriesCount).ToString("0.0") + "%";
    }
    string GetAnimalsPercent()
    {
        return ((animalsKeysWon.Count * 100f) / animalsCount).ToString("0.0") + "%";
    }
    string GetFruitsPercent()
    {
        return ((fruitsKeysWon.Count * 100f) / fruitsCount).ToString("0.0") + "%";
    }
    string GetFoodPercent()
    {
        return ((foodKeysWon.Count * 100f) / foodCount).ToString("0.0") + "%";
    }


   /// <summary>
   /// Float division: 2 of 3 returns 66.67.
   /// </summary>
   public float GetToolsPercentFloat () {
        return ((toolsKeysWon.Count * 100f) / toolsCount);
    }
    /// <summary>
    /// Same formula for each category; with a total of 0 and none won, 0f divided by 0 yields NaN
    /// rather than an exception.
    /// </summary>
    public float GetJobsPercentFloat()
    {
        return ((jobsKeysWon.Count * 100f) / jobsCount);
    }
    public float GetCountriesPercentFloat()
    {
        return ((countriesKeysWon.Count * 100f) / countriesCount);
    }
    public float GetAnimalsPercentFloat()
    {
        return ((animalsKeysWon.Count * 100f) / animalsCount);
    }
    public float GetFruitsPercentFloat()
    {
        return ((fruitsKeysWon.Count * 100f) / fruitsCount);
    }
    public float GetFoodPercentFloat()
    {
        return((foodKeysWon.Count * 100f) / foodCount);
    }




    /// <summary>
    /// Writes all six won lists, each under its own tag in the same file; the remaining lists are
    /// never saved, as the constructor rebuilds them from the originals minus the won keys.
    /// </summary>
    void SaveLists()
    {
        ES2.Save(toolsKeysWon, PathBuilder("tkw!"));
        ES2.Save(animalsKeysWon, PathBuilder("akw!"));
        ES2.Save(fruitsKeysWon, PathBuilder("fkw!"));
        ES2.Save(foodKeysWon, PathBuilder("fokw!"));
        ES2.Save(countriesKeysWon, PathBuilder("ckw!"));
        ES2.Save(jobsKeysWon, PathBuilder("jkw!"));
    }

    /// <summary>
    /// New copies rather than the originals themselves, so later removals leave the originals
    /// intact for the next reset.
    /// </summary>
    public void ResetGame()
    {
        toolsKeys = new List<string>(toolsKeysOriginal);
        jobsKeys = new List<string>(jobsKeysOriginal);
        animalsKeys = new List<string>(animalsKeysOriginal);
        countriesKeys = new List<string>(countriesKeysOriginal);
        fruitsKeys = new List<string>(fruitsKeysOriginal);
        foodKeys = new List<string>(foodKeysOriginal);

        // Cleared in place, then saved, so the stored lists become empty and a later LoadData
        // restores nothing won.
        toolsKeysWon.Clear();
        animalsKeysWon.Clear();
        fruitsKeysWon.Clear();
        foodKeysWon.Clear();
        jobsKeysWon.Clear();
        countriesKeysWon.Clear();

        SaveLists();
    }


    /// <summary>
    /// A tag missing from storage leaves that won list as it is, which is empty on a first run.
    /// Loaded lists replace the field objects outright.
    /// </summary>
    void LoadData()
    {
        if (ES2.Exists(PathBuilder("tkw!")))
        {
            toolsKeysWon = ES2.LoadList<string>(PathBuilder("tkw!"));
        }
        if (ES2.Exists(PathBuilder("akw!")))
        {
            animalsKeysWon = ES2.LoadList<string>(PathBuilder("akw!"));
        }
        if (ES2.Exists(PathBuilder("fkw!")))
        {
            fruitsKeysWon = ES2.LoadList<string>(PathBuilder("fkw!"));
        }
        if (ES2.Exists(PathBuilder("fokw!")))
        {
            foodKeysWon = ES2.LoadList<string>(PathBuilder("fokw!"));
        }
        if (ES2.Exists(PathBuilder("ckw!")))
        {
            countriesKeysWon = ES2.LoadList<string>(PathBuilder("ckw!"));
        }
        if (ES2.Exists(PathBuilder("jkw!")))
        {
            jobsKeysWon = ES2.LoadList<string>(PathBuilder("jkw!"));
        }

    }

   /// <summary>
   /// All six tags share this file name and settings; only the tag differs between saves.
   /// </summary>
   string _pathStart = "pp_db.txt?encrypt=true&tag=";
   string  _pathEnd = "&password=SAVE_PASSWORD_PLACEHOLDER";
   /// <summary>
   /// Wraps the tag between the two fixed parts: tag "jkw!" gives _pathStart + "jkw!" + _pathEnd.
   /// Save, Exists and LoadList must receive the same built string for a tag to match.
   /// </summary>
   string PathBuilder(string tagName)
    {
        return _pathStart + tagName + _pathEnd;
    }
}
