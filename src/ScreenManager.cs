/*
 * Creates screens, popups and components from Resources prefabs named by the id strings. It tracks
 * the current screen in sB and the last popup in popUpSB. GoToDestination instantiates the prefab,
 * hands it the old current screen as its previous screen, and starts it; the old screen has
 * already destroyed or stopped itself in CloseScreen. The top bar is built in the constructor but
 * never becomes the current screen. Self popups share one instance that queues requests.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenManager {
  public readonly string GAMEPLAY = "Gameplay";
  public readonly string TOP = "TopBar";
  public readonly string INIT_MENU = "InitMenu";
  public readonly string CATEGORIES = "Categories";
  public readonly string CATEGORY = "Category";
  public readonly string COMPOSER = "Screens/Composer";
  public readonly string SHOP = "Shop";
  public readonly string LOTTERY = "Lottery";
  public readonly string PROFILE = "Profile";
  public readonly string SETTINGS = "Settings";
  public readonly string P_LOTTERY_REWARD = "PLotteryReward";
  public readonly string P_ERROR = "PError";
  public readonly string P_HOWTO = "PHowTo";
  public readonly string P_LOTTERY_HELP = "PLottery";
  public readonly string P_CATEGORIES_HELP = "PCategories";
  public readonly string P_ICECUBE_HELP = "PIceCubes";
  public readonly string P_GOLDICE_HELP = "PGoldIce";
  public readonly string P_GOLDICEWON = "PGoldIceWon";
  public readonly string P_NOGOLDCUBES = "PNoGoldCubes";
  public readonly string P_SHUFFLE_HELP = "PShuffle";
  public readonly string P_RESIGN_HELP = "PResign";
  public readonly string P_NEXTWORD = "PNextWord";
  public readonly string P_FIRSTLETTER_HELP = "PFirstLetter";
  public readonly string P_FBHELP = "FbHelp";
  public readonly string P_CHOOSE = "PChooseCategory";
  public readonly string P_CATEGORYWON = "PCatWon";
  public readonly string P_ALLUNLOCK = "PAllUnlock";
  public readonly string P_CAT_PENDING = "PCategoryPending";
  public readonly string P_GAME_PENDING = "PGamePending";
  public readonly string P_CHOOSE_LANG = "PChooseLang";
  public readonly string P_CANTPOST = "PCantPost";
  public readonly string P_SURERESIGN = "PSureResign";
  public readonly string P_POST_SUCCEED = "PPostSucceed";
  public readonly string P_RATE = "PRateApp";
  public readonly string P_PURCHASE_SUCCESS = "PPurchaseSuccess";
  public readonly string P_INVITE = "PInviteHelp";
  public readonly string P_INVITED_FRIENDS = "PInvitedFriends";
  public readonly string P_QUIT = "PQuit";
  public readonly string P_VERSION = "PVersionNeeded";
  public readonly string P_SHARE = "PShare";
  public readonly string P_PU_HELP = "PPuHelp";
  public readonly string P_FEWCUBES = "PFewCubes";
  public readonly string SP_CASHDISPLAY = "SelfCashDisplay";
  public readonly string P_LIKE = "PLike";
  public readonly string P_ADS = "PAds";
  public readonly string SHOP_TILE = "ShopTile";
  public readonly string CORRECT = "Correct";
  public readonly string INCORRECT = "Incorrect";
  public readonly string LOADER = "Loader";

  /// <summary>
  /// sB is the current screen, popUpSB the last popup opened, and componentSB the last component
  /// created.
  /// </summary>
  private ScreenBase sB, popUpSB, componentSB;
  private SelfPopUp selPopUpSP;
  public ScreenBase previousScreen;
  private List<ScreenBase> _screens = new List<ScreenBase>();

  public ScreenManager(){
    CreateTopBar();
  }
  
  public ScreenBase ActualScreen{
    get{return sB;}
  }
  
  public void CreateTopBar(){
    GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(TOP));
    sB = go.GetComponent<ScreenBase>();
    // The constructor writes to GameCenter.i, so that instance must exist before a ScreenManager
    // is built.
    GameCenter.i.topBar = go.GetComponent<TopBar>();
    sB.StartScreen(null,TOP);
    go.SetActive(true);  
    // Clearing sB keeps the top bar from being ActualScreen, and from being passed as the previous
    // screen, and so stopped, on the first GoToDestination.
    sB = null;
  }

  private ScreenBase _loader;
  public void OpenLoader(){
    GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(LOADER));
    // Each call replaces _loader, so CloseLoader destroys only the latest loader.
    _loader = go.GetComponent<ScreenBase>();
    _loader.StartScreen(null,LOADER);
  }

  public void CloseLoader(){
    if(_loader != null){
      GameObject.Destroy(_loader.gameObject);
    }
  }
  
  public void GoToDestination(string destination) {
    GoToDestination(destination, null, true);
  }
  
  public void GoToDestination(string destination, object data) {
    GoToDestination(destination, data, true);
  }
  
  public void GoToDestination(string destination, object data, bool final) {
    // Requesting the current screen's id does nothing, so a duplicate of the same prefab is never
    // created.
    if (sB != null && sB.ScreenId == destination) return;
    ScreenBase last = sB;
    GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(destination)); 
    sB = go.GetComponent<ScreenBase>();
    // last is null for the first screen, which SetPreviousScreen ignores. Otherwise it is stopped,
    // which is a no-op if CloseScreen already stopped it.
    sB.SetPreviousScreen(last);
    sB.StartScreen(data, destination);
  }
  
  public void ShowPopUp(ScreenBase screen, string destination, object data){
    // Only the last popup is tracked; the same popup id cannot open twice, but a different id
    // stacks on top. Touch, turned off by the caller's OpenPopUp, comes back for the popup shown.
    if(popUpSB != null && popUpSB.ScreenId == destination){
      GameCenter.i.ButtonsManager.EnableGameTouch();
      return;
    }

    GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(destination)); 
    popUpSB = go.GetComponent<ScreenBase>();
    // The opener is stopped, locking its buttons, until the popup's PreDispose resumes it.
    popUpSB.SetPreviousScreen(screen);
    popUpSB.StartScreen(data, destination);
  }
  
  public ScreenBase CreateComponent(string component, Transform placeHolder){    
    // The component is created at the placeholder's position and then parented to it. It is
    // started but never becomes the current screen or gets a previous screen.
    GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(component), placeHolder.position, Quaternion.identity);
    componentSB = go.GetComponent<ScreenBase>();
    componentSB.StartScreen(null, component);   
    go.transform.parent = placeHolder;
    return componentSB;
  } 
  
  public void CreateSelfPopUp(string selfPopup, object obj){
    // After the existing self popup is destroyed, Unity's overloaded null comparison treats the
    // field as null, so the next request creates a fresh instance.
    if(selPopUpSP == null){
      GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(selfPopup));
      selPopUpSP = go.GetComponent<SelfPopUp>();
      selPopUpSP.AddRequest(obj);
      selPopUpSP.StartSelfPopUp();
    }else{
      selPopUpSP.AddRequest(obj);
    }
  }
}
