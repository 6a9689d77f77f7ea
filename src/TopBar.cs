using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Title bar with a settings button, created once by ScreenManager and never set as the current
/// screen.
/// </summary>
public class TopBar : ScreenBase {
  public tk2dTextMesh txtTitle;
  public Button btnSettings;
  
  public void HideButtons(){
    btnSettings.gameObject.SetActive(false);
  }
  
  public void ShowButtons(){
    btnSettings.gameObject.SetActive(true);
  }
  
  protected override void RegisterButtons(){
    base.RegisterButtons();
    RegisterButton(btnSettings,Settings);
  }
  
  public void SetTitle(string txtId){
    txtTitle.text = NameCutter(Gc.Localization.GetText(txtId),13);
    txtTitle.Commit();
  }
  
  private void Settings(){
    SettingsData sd = new SettingsData();
    // A round's word stays pending, saved as its text in this language, until the round ends, so the
    // language stays locked until then.
    sd.lockLangbtn = Gc.UserInfo.wordPending != string.Empty;
    // True passes the current screen as the popup's owner, because the top bar never stops itself.
    OpenPopUp(Sc.SETTINGS,sd,true);
  }
  
  private string NameCutter(string name, int charactersCount){
    // Names of 13 or more characters keep their first 13 and get "...", so a 13-character title
    // becomes 16 characters.
    if(name.Length >= charactersCount){
        return name.Remove(charactersCount, name.Length - charactersCount) + "...";
    }
    return name;      
  }
}
