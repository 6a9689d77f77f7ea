/*
 * Category picker pop-up. It hides the banner while open and shows it again on dispose. It labels
 * the six category buttons with localized names cut by NameCutter and locks the buttons of
 * completed categories. A tap passes that category's id to the caller's callback and then closes
 * the pop-up.
 */
using UnityEngine;
using System;

public class PChooseCategory : ScreenBase {

	public Button btnTools;
	public Button btnJobs;
	public Button btnCountries;
	public Button btnFood;
    public Button btnFruits;
    public Button btnAnimals;

    public tk2dTextMesh txtTootls;
    public tk2dTextMesh txtCountries;
    public tk2dTextMesh txtJobs;
    public tk2dTextMesh txtFruits;
    public tk2dTextMesh txtFood;
    public tk2dTextMesh txtAnimals;

	private PChooseCategoryData _data;
	protected override void ReadParameters (object parameters)
	{
		base.ReadParameters (parameters);
		_data = (PChooseCategoryData)parameters;
	}

	protected override void Opening ()
	{
		base.Opening ();
        Gc.MonetizationManager.HideBanner();
        // Each name is cut at 13 characters so it fits its button label.
        txtTootls.text = NameCutter(Gc.Localization.GetText("tools"),13);
        txtTootls.Commit();

        txtCountries.text = NameCutter(Gc.Localization.GetText("countries"),13);
        txtCountries.Commit();

        txtJobs.text = NameCutter(Gc.Localization.GetText("jobs"), 13);
        txtJobs.Commit();

        txtFruits.text = NameCutter(Gc.Localization.GetText("fruits"), 13);
        txtFruits.Commit();

        txtFood.text = NameCutter(Gc.Localization.GetText("food"), 13);
        txtFood.Commit();

        txtAnimals.text = NameCutter(Gc.Localization.GetText("animals"), 13);
        txtAnimals.Commit();
        // Buttons of categories Gc.Words reports as completed are locked.
        if (Gc.Words.isToolsCompleted())
            btnTools.LockButton();
        if (Gc.Words.isCountriesCompleted())
            btnCountries.LockButton();
        if (Gc.Words.isAnimalsCompleted())
            btnAnimals.LockButton();
        if (Gc.Words.isFruitsCompleted())
            btnFruits.LockButton();
        if (Gc.Words.isFoodCompleted())
            btnFood.LockButton();
        if (Gc.Words.isJobsCompleted())
            btnJobs.LockButton();
	}

	protected override void RegisterButtons ()
	{
		base.RegisterButtons ();
		RegisterButton(btnTools,ChooseCat("tools"));
		RegisterButton(btnJobs,ChooseCat("jobs"));
        RegisterButton(btnAnimals, ChooseCat("animals"));
        RegisterButton(btnCountries, ChooseCat("countries"));
        RegisterButton(btnFood, ChooseCat("food"));
        RegisterButton(btnFruits, ChooseCat("fruits"));
	}

	/// <summary>
	/// Builds one handler per button; each closure keeps its own cat, and the callback runs before
	/// ClosePopUp.
	/// </summary>
	public Action ChooseCat(string cat)
	{
		return () => 
		{
			_data.callback.Invoke(cat);
			ClosePopUp();
		};
	}

    /// <summary>
    /// A name of 13 or more characters keeps its first 13 and gets "..." appended. A 15-character
    /// name becomes 13 characters plus "...", and a name of exactly 13 gets "..." with nothing
    /// removed.
    /// </summary>
    private string NameCutter(string name, int charactersCount)
    {
        if (name.Length >= charactersCount)
        {
            return name.Remove(charactersCount, name.Length - charactersCount)+"...";
        }

        return name;
    }

    protected override void DisposePopUp()
    {
        Gc.MonetizationManager.ShowBanner();
        base.DisposePopUp();
    }
}

public class PChooseCategoryData {
	public System.Action<string> callback;
}
