/*
 * Runs a three-reel slot screen where each spin costs one hard-cash cube. A spin charges and saves
 * first. FillList and ThrowDice then roll the outcome against a localized win rate, and SetSlots
 * lays out the symbols, so the result is fixed before MoveRulets starts the reel clips one by one.
 * When the screen's animation ends, RuletsFinished either plays the win effects and later lets
 * OpenWonPopUp credit and save the prize, or unlocks input after a loss. The three ruletElements
 * pools are shared scratch state that SetSlots empties, so FillList must run before every
 * ThrowDice.
 */
using UnityEngine;
using System.Collections.Generic;

public class Lottery : ScreenWithTopBar {

   /// <summary>
   /// Reel objects; each plays a random clip from animationsNames when spun and RuletLotteryRepos
   /// when reset.
   /// </summary>
   public GameObject Rulet1;
   public GameObject Rulet2;
   public GameObject Rulet3;
   private Vector3 _r1tr;
   private Vector3 _r2tr;
   private Vector3 _r3tr;

   public string[] animationsNames;
   /// <summary>
   /// Reel sprites; SetSlots writes index 6 as the shown result and indices 0 to 5 as filler, so
   /// each of the three lists needs at least 7 entries.
   /// </summary>
   public List<tk2dBaseSprite> list1;
   public List<tk2dBaseSprite> list2; 
   public List<tk2dBaseSprite> list3;
   /// <summary>
   /// Symbol pools, seven names each from FillList; SetSlots removes every name it places, leaving
   /// each pool empty.
   /// </summary>
   private List<string> ruletElements1;
   private List<string> ruletElements2;
   private List<string> ruletElements3;
	/// <summary>
	/// Counts MoveRulets calls within one spin: 1, 2 and 3 start reels 1, 2 and 3, then it returns
	/// to 0.
	/// </summary>
	private int ruletQty;

   /// <summary>
   /// Prize symbol name for this spin, or "none" for a loss; ThrowDice sets it, and SetSlots,
   /// RuletsFinished and OpenWonPopUp read it.
   /// </summary>
   private	string _reward = "none";
   public GameObject Penguin;
   public UserDisplay userDisplay;
   public AnimationsCallbacks animCallbacks;
   public GameObject glowTop;
   public tk2dBaseSprite top;

   public Button btnProfile;
   public Button btnBack;
   public Button btnShop;
   public tk2dTextMesh numHardCash;

   public RielDetection riel;

	protected override void Opening ()
	{
      base.Opening();

      Gc.MonetizationManager.ShowBanner();

      Gc.GAnalyticsPlugin.LogEvent("[to]:[LOTTERY]:[HardCash]:["+Gc.UserInfo.GetHardCash+"]");
      userDisplay.FillPhoto();
      SetHardCash();
      _r1tr = Rulet1.transform.position;
      _r2tr = Rulet2.transform.position;
      _r3tr = Rulet3.transform.position;
      // Lays out an initial set of reels with the same FillList then ThrowDice pair a spin uses,
      // so symbols show before any spin.
      FillList();
      ThrowDice();
	}

   private void SetHardCash()
   {
      numHardCash.text = Gc.UserInfo.GetHardCash.ToString();
      numHardCash.Commit();
   }

	protected override void OnBack ()
	{
		base.OnBack ();
		// Back is locked during a spin, so back requests are ignored until the button is enabled
		// again.
		if (btnBack.IsLocked)
			return;
		GoBack ();
	}

   protected override void ScreenReady ()
   {
      base.ScreenReady ();

      riel.SetDefaultPos();
   }

   protected override void RegisterButtons ()
   {
      base.RegisterButtons ();
      RegisterButton (btnBack, GoBack);
      RegisterButton (btnShop, Shop);
      RegisterButton (btnProfile, OpenProfile);
   }

   private void OpenProfile()
   {
      GoTo (Sc.PROFILE);
   }

   private void Shop()
   {
		OpenPopUp(Sc.SHOP);
   }

   private void GoBack()
   {
      GoTo(Sc.CATEGORIES);
   }

   /// <summary>
   /// All three pools get the same seven names in the same order; the index rolls in SetSlots rely
   /// on this order, with joker at index 6.
   /// </summary>
   private void FillList()
   {
      ruletElements1 = new List<string>();
      ruletElements1.Add("smallGoldCube"); 
      ruletElements1.Add("mediumIceCube");
      ruletElements1.Add("smallIceCube");
      ruletElements1.Add("largeIceCubes");
      ruletElements1.Add("bigIceCube");
      ruletElements1.Add("mediumGoldCube");
      ruletElements1.Add("joker");

      ruletElements2 = new List<string>();
      ruletElements2.Add("smallGoldCube"); 
      ruletElements2.Add("mediumIceCube");
      ruletElements2.Add("smallIceCube");
      ruletElements2.Add("largeIceCubes");
      ruletElements2.Add("bigIceCube");
      ruletElements2.Add("mediumGoldCube");
      ruletElements2.Add("joker");

      ruletElements3 = new List<string>();
      ruletElements3.Add("smallGoldCube"); 
      ruletElements3.Add("mediumIceCube");
      ruletElements3.Add("smallIceCube");
      ruletElements3.Add("largeIceCubes");
      ruletElements3.Add("bigIceCube");
      ruletElements3.Add("mediumGoldCube");
      ruletElements3.Add("joker");
   }

   private void ThrowDice()
   {
        _reward = "none";

        // Random.Range with ints excludes the maximum, so rnd is 0..99 and a rate of 20 wins on 20
        // of the 100 values.
        int rnd = Random.Range(0, 100);
        // The win rate is read as localized text; Convert.ToInt32 throws if it is not a whole
        // number.
        int win = System.Convert.ToInt32(Gc.Localization.GetText("numRateLottery"));
        if (rnd < win)
        {
            _reward = RandomReward();
            Gc.GAnalyticsPlugin.LogEvent("[LOTTERY]:[RewardWon]:[" + _reward + "]");
        }
        SetSlots();
   }

   protected override void OnUpdateText()
   {
       base.OnUpdateText();
       SetHardCash();
   }
   /// <summary>
   /// Puts each reel's result at index 6, then shuffles the six names left in its pool into indices
   /// 0 to 5.
   /// </summary>
   private void SetSlots()
   {
      // Loss layout: reels 1 and 3 roll 0..5, so neither shows joker, and rnd3 is rerolled until
      // it differs from rnd1, so those two reels never match. Reel 2 rolls 0..6 and can show
      // joker. Example: rnd1 = 2 puts smallIceCube on reel 1, and reel 3 gets any index from 0..5
      // except 2.
      if(_reward=="none")
      {
        int rnd1 = Random.Range(0,6);
        list1[6].SetSprite(ruletElements1[rnd1]);
        ruletElements1.Remove(ruletElements1[rnd1]);
        
        int rnd2 = Random.Range(0,7);
        list2[6].SetSprite(ruletElements2[rnd2]);
        ruletElements2.Remove(ruletElements2[rnd2]);

        int rnd3 = Random.Range(0,6);
        while(rnd3==rnd1)
        rnd3 = Random.Range(0,6);

        list3[6].SetSprite(ruletElements3[rnd3]);
        ruletElements3.Remove(ruletElements3[rnd3]);
      }
      else
      {
        list1[6].SetSprite(_reward);
        ruletElements1.Remove(_reward);
        
        // Win layout: every reel shows the prize, except that reel 2 shows joker when rndJoker is
        // 1 or 4, which is 2 of the 10 values, so 20% of wins.
        int rndJoker = Random.Range(0,10);
        if(rndJoker==1||rndJoker==4)
        {
           list2[6].SetSprite("joker");
        }
         else
        list2[6].SetSprite(_reward);
        ruletElements2.Remove(_reward);

        list3[6].SetSprite(_reward);
        ruletElements3.Remove(_reward);
      }

     
     // fill first list
     int count1 = ruletElements1.Count;
	   for (int i = 0; i < count1; i++) {
           int rnd = Random.Range(0, ruletElements1.Count);
           list1[i].SetSprite(ruletElements1[rnd]);
           ruletElements1.Remove(ruletElements1[rnd]);
       }

       int count2 = ruletElements2.Count;
       for (int i = 0; i < count2; i++)
       {
           int rnd = Random.Range(0, ruletElements2.Count);
           list2[i].SetSprite(ruletElements2[rnd]);
           ruletElements2.Remove(ruletElements2[rnd]);
		   }

       int count3 = ruletElements3.Count;
       for (int i = 0; i < count3; i++)
       {
           int rnd = Random.Range(0, ruletElements3.Count);
           list3[i].SetSprite(ruletElements3[rnd]);
           ruletElements3.Remove(ruletElements3[rnd]);
       }
   }

   /// <summary>
   /// Maps a roll of 0..99 to a prize: 0-1 largeIceCubes (2%), 2-4 bigIceCube (3%), 5-9
   /// mediumGoldCube (5%), 10-29 smallGoldCube (20%), 30-49 mediumIceCube (20%), 50-99 smallIceCube
   /// (50%). Example: q = 37 passes q &gt;= 10 and falls in 30..49, so mediumIceCube.
   /// </summary>
   private string RandomReward()
   {
      int q = Random.Range(0,100);

      if(q>= 10 )
      {
         if(q>=10&&q<30)
            return "smallGoldCube";
         else if(q>=30&&q<50)
            return "mediumIceCube";
         else 
         return "smallIceCube";      
      }
      else if(q>=0&&q<2)
         return "largeIceCubes";
      else if(q>=2&&q<5)
         return "bigIceCube";
      else 
         return "mediumGoldCube";
   }

   /// <summary>
   /// Spin entry. The cube is charged and saved before anything else, and back, shop and reel drag
   /// stay locked until RuletsFinished unlocks them, or on a win until the prize pop-up opens.
   /// </summary>
   public override void ExternalCall ()
   {
		base.ExternalCall();
      // With no cubes the spin is refused before anything is charged or locked.
      if(Gc.UserInfo.GetHardCash <= 0)
      {
         OpenNomoreGold();
         return;
      }

      AudioManager.instance.PlaySound(23);
      Gc.UserInfo.SetHardCash(-1);
      SetHardCash();
      Gc.PersistData.SaveUserInfo();
      Gc.ButtonsManager.DisableGameTouch();
      btnBack.LockButton();
      btnShop.LockButton();
      riel.DisableRiel();
      // This spin's outcome is rolled and laid out before the reels move.
      FillList();
      ThrowDice();

      // RuletsFinished is set as the end callback of animCallbacks before the screen's own
      // animation starts.
      animCallbacks.SetEndCallback(RuletsFinished);
      animation.Play();
      // MoveRulets first runs at 0.1 s and then every 0.6 s, so the reels start at 0.1, 0.7 and
      // 1.3 s; the third call cancels the repeat.
      InvokeRepeating("MoveRulets",0.1f,0.6f);
   }

   private void MoveRulets()
   {
       ruletQty++;
       int anm = Random.Range(0, animationsNames.Length);
	   // Resetting ruletQty to 0 on the third reel lets the next spin start again at reel 1.
	   if(ruletQty == 1)
		   Rulet1.animation.Play(animationsNames[anm]);
	   else if(ruletQty == 2)
		   Rulet2.animation.Play(animationsNames[anm]);
	   else if(ruletQty == 3)
       {
		   Rulet3.animation.Play(animationsNames[anm]);
           ruletQty = 0;
           CancelInvoke("MoveRulets");
       }
   }

   // Cuando todos los rulets terminaran
   private void RuletsFinished()
   {
      // A win returns early and leaves input locked; a loss plays the error sound, offers the
      // no-gold pop-up when no cubes remain, and then unlocks what ExternalCall locked.
      if(_reward != "none")
      {
         AudioManager.instance.PlaySound(AudioManager.SLOT_WIN);
         top.SetSprite("loterryTopWon");
         Penguin.animation.Play();
         top.animation.Play();
         // The won pop-up opens 2 s later so the penguin and top-bar animations can play first;
         // input stays locked until it opens.
         Invoke("OpenWonPopUp",2);
         return;
      }
      else
      {
         AudioManager.instance.PlaySound(AudioManager.ERROR);
         if(Gc.UserInfo.GetHardCash <= 0)
         {
             OpenNomoreGold();
         }
      }
      Gc.ButtonsManager.EnableGameTouch();
      btnBack.EnableButton();
      btnShop.EnableButton();
      riel.EnableRiel();
   }

   /// <summary>
   /// Opens the no-gold pop-up with GoBack and Shop as its two actions.
   /// </summary>
   private void OpenNomoreGold()
   {
      PopUpGenericData popUpData =
         new PopUpGenericData(GoBack,Shop,true);
      OpenPopUp(Sc.P_NOGOLDCUBES,popUpData);
   }

   /// <summary>
   /// OpenWonPopUp sets these and Share reads them later from the prize pop-up.
   /// </summary>
   private string rewardTxtId;
   private string rewardImgUrl;
   private int rewardAmount;
   /// <summary>
   /// Maps the reward name to its amount, share text id and share image. The amount is kept in
   /// rewardAmount so Share can reuse it after this method returns.
   /// </summary>
   private void OpenWonPopUp()
   {
        string quantity = string.Empty;
        bool isSoftCash = false;
        switch(_reward)
        {

            case "smallGoldCube":
                isSoftCash = false;
                rewardAmount = Gc.Localization.GetIntFromText("rSmallGC");
                quantity="x"+Gc.Localization.GetText("rSmallGC");
                rewardTxtId = "postGoldReward";
                rewardImgUrl = "http://imagizer.imageshack.us/v2/xq90/844/aoxh.png";
                break;
            case "mediumGoldCube":
                isSoftCash = false;
                quantity = "x"+Gc.Localization.GetText("rMediumGC");
                rewardAmount = Gc.Localization.GetIntFromText("rMediumGC");
                rewardTxtId = "postGoldReward";
                rewardImgUrl = "http://imagizer.imageshack.us/v2/xq90/844/7m40.png";
                break;
            case "smallIceCube":
                isSoftCash = true;
                quantity="x"+Gc.Localization.GetText("rSmallIC");
                rewardAmount = Gc.Localization.GetIntFromText("rSmallIC");
                rewardTxtId = "postIceReward";
                rewardImgUrl = "http://imagizer.imageshack.us/v2/xq90/843/xdbu.png";
                break;
            case "mediumIceCube":
                isSoftCash = true;
                quantity = "x"+Gc.Localization.GetText("rMediumIC");
                rewardAmount = Gc.Localization.GetIntFromText("rMediumIC");
                rewardTxtId = "postIceReward";
                rewardImgUrl = "http://imagizer.imageshack.us/v2/xq90/841/2edp.png";
                break;
            case "bigIceCube":
                isSoftCash = true;
                quantity = "x"+Gc.Localization.GetText("rBigIC");
                rewardAmount = Gc.Localization.GetIntFromText("rBigIC");
                rewardTxtId = "postIceReward";
                rewardImgUrl = "http://imagizer.imageshack.us/v2/xq90/834/ppmv.png";
                break;
            case "largeIceCubes":
                isSoftCash = true;
                quantity="x"+Gc.Localization.GetText("rLargeIC");
                rewardAmount = Gc.Localization.GetIntFromText("rLargeIC");
                rewardTxtId = "postIceReward";
                rewardImgUrl = "http://imagizer.imageshack.us/v2/xq90/841/sz1s.png";
                break;
        }

        // The display gets the balance before the prize plus the amount to add, because the credit
        // happens just after; for gold prizes actualSoftCash holds the hard-cash balance.
        SelfCashDisplayData cashData = new SelfCashDisplayData();
        cashData.actualSoftCash = isSoftCash ? Gc.UserInfo.GetSoftCash : Gc.UserInfo.GetHardCash;
        cashData.cashToAdd = rewardAmount;
        cashData.isSoftCash = isSoftCash;
        Sc.CreateSelfPopUp(Sc.SP_CASHDISPLAY, cashData);

        // The prize is credited and saved before the prize pop-up opens, so it counts whichever
        // button the player presses.
        if (isSoftCash)
        {
            Gc.UserInfo.SetSoftCash(rewardAmount);
        }
        else
        {
            Gc.UserInfo.SetHardCash(rewardAmount);
        }
        Gc.PersistData.SaveUserInfo();

		PLotteryRewardData rewardData = new PLotteryRewardData();
		rewardData.rewardId = _reward;
		rewardData.rewardQty = quantity;
		rewardData.callback = PopUpCallback;
		rewardData.shareCall = Share;
		// Back, shop and reel drag are unlocked here because RuletsFinished returned before its
		// unlock step on a win.
		btnBack.EnableButton();
		btnShop.EnableButton();
		riel.EnableRiel();
		OpenPopUp(Sc.P_LOTTERY_REWARD,rewardData);
   }

   /// <summary>
   /// Posts the localized share text with the player's first name and rewardAmount filled in, plus
   /// the reward image, and then resets the reels. The prize pop-up's share path does not run
   /// PopUpCallback, so the reset happens here.
   /// </summary>
   private void Share()
   {
       Dictionary<string, string> dic = new Dictionary<string, string>();
       dic.Add("user",Gc.UserInfo.FirstName);
       dic.Add("qty",rewardAmount+"");
       Gc.GAnalyticsPlugin.LogEvent("[LOTTERY]:[Sharing]:[Reward]");
       Gc.FacebookPlugin.ShareMessageWithLinkAndImage(Gc.Localization.GetText(rewardTxtId,dic),rewardImgUrl,ShareCallback);
       CleanRulets();
   }
    
   private void ShareCallback(string error)
   {
       // Any error text other than empty, including null, counts as a failure and opens the error
       // pop-up.
       if (error != string.Empty)
       {
           Gc.GAnalyticsPlugin.LogEvent("[LOTTERY]:[Sharing]:[Reward]:[Failed]");
           OpenPopUp(Sc.P_ERROR);
       }
       else
       {
           Gc.GAnalyticsPlugin.LogEvent("[LOTTERY]:[Sharing]:[Reward]:[Succeed]");
       }
   }

   /// <summary>
   /// Runs from the prize pop-up's OK button: it resets the reels, then offers the no-gold pop-up
   /// when no cubes remain.
   /// </summary>
   private void PopUpCallback()
   {
      CleanRulets();
      if(Gc.UserInfo.GetHardCash <= 0)
      {
         OpenNomoreGold();
      }
   }

   private void CleanRulets()
   {
      // Rolls a new layout, which also sets _reward again, so the reels at rest show fresh
      // symbols. It then stops the reel and penguin clips, plays the reposition clip on each reel
      // and restores the top bar.
      FillList();
      ThrowDice();
      Rulet1.animation.Stop();
      Rulet2.animation.Stop();
      Rulet3.animation.Stop();
      Penguin.animation.Stop();

      Rulet1.animation.Play("RuletLotteryRepos");
      Rulet2.animation.Play("RuletLotteryRepos");
      Rulet3.animation.Play("RuletLotteryRepos");
      glowTop.SetActive(false);
      top.animation.Stop();
      top.SetSprite("loterryTop"); 
   }
   protected override void Dispose()
   {
      base.Dispose();
   }
}
