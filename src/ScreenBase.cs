/*
 * Base behaviour for screens and popups. StartScreen runs a fixed chain of hooks, and the screen
 * becomes active only once ScreenReady runs; Update works only while it is active. GoTo stores the
 * destination and data in fields, optionally fades out, then CloseScreen destroys or stops this
 * screen and asks ScreenManager to build the destination. A screen given a previous screen stops
 * it, locking its unlocked buttons, and a closing popup resumes it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ScreenBase : MonoBehaviour {
 
  public tk2dTextMesh[] staticText;

  public bool hasAnimationIn = false;
  public bool hasAnimationOut = false;

  public ScreenAnimationManager ScreenAnimationManager;
  
  private string _destination;
  private bool _closeScreen;  
  private object _data;

  private List<Button> screenButtons;
  private List<Button> stoppedButtons = new List<Button>();

  protected ScreenBase _previousScreen;

  private bool _screenIsActive = false;
  public bool ScreenIsActive {
    get {
      return _screenIsActive;
    }
    set {
      _screenIsActive = value;
    }
  }

  private string _screenId;
  public string ScreenId {
    get {
      return _screenId;
    }
  }
  
  protected GameCenter Gc{
    get{
      return GameCenter.i;
    }
  }
  
  protected ScreenManager Sc{
    get{
      return GameCenter.i.ScreenManager;
    }
  }
  
  public void StartScreen(object parameters, string screenId) {
    _screenId = screenId;
    // Reset must come before RegisterButtons because it creates the list that RegisterButton
    // appends to; overrides need to call base.Reset.
    Reset();
    ReadParameters(parameters);
    OnUpdateText();
    RegisterButtons();
    Opening();
    // ScreenReady is the fade-in callback, so the screen becomes active and game touch returns
    // only after the animation ends.
    if(hasAnimationIn){
      ScreenAnimationManager.PlayFadeIn(ScreenReady);
    }else{
      ScreenReady();
    }
  }
  
  void Update () {
    // Screens stopped beneath a popup are inactive, so Escape and ScreenUpdate reach only the
    // active screen.
    if (!ScreenIsActive) return;
    ScreenUpdate();
    if (Input.GetKeyDown (KeyCode.Escape)) {
      OnBack();
    }
  }

  protected virtual void OnUpdateText(){
    if(staticText.Length == 0) return;

    foreach(tk2dTextMesh t in staticText){
      // Each static text mesh uses its GameObject name as the localization key.
      t.text = Gc.Localization.GetText(t.name);
      t.Commit();
    }
  }

  protected virtual void ScreenUpdate(){}
  protected virtual void OnBack(){}
  
  protected virtual void Reset(){
    screenButtons = new List<Button>();
  }
  
  protected virtual void ReadParameters(object parameters){}
  
  protected virtual void Opening(){
    this.gameObject.SetActive(true);
  }
  
  protected virtual void ScreenReady(){
    ScreenIsActive = true;
    Gc.ButtonsManager.EnableGameTouch();
  }
    
  protected virtual void RegisterButtons(){}
  
  protected void RegisterButton(Button btn, Action onTap){   
    // Null buttons are ignored, so optional button fields may be left unassigned.
    if(btn == null){
      return;
    }
    btn.TapRegistration(onTap);
    screenButtons.Add(btn);
  }
  

  #region GOTO
  protected void GoTo (string destination) {
    GoTo(destination, true, null, true);
  }

  protected void GoTo (string destination, bool closeScreen) {
    GoTo(destination, closeScreen, null, true);
  }

  protected void GoTo(string destination, object data) {
    GoTo(destination, true, data, true);
  }
  
  protected void GoTo(string destination, bool closeScreen, object data) {
    GoTo(destination, closeScreen, data, true);
  }

  private void GoTo (string destination, bool closeScreen, object data, bool final) {
    // Going to the screen already shown does nothing, as ScreenManager would ignore it anyway.
    if (Sc.ActualScreen != null && Sc.ActualScreen.ScreenId == destination) return;
    // Touch stays off until the destination screen's ScreenReady enables it again.
    Gc.ButtonsManager.DisableGameTouch();
    // These values are kept in fields because CloseScreen may run later as the fade-out callback.
    _destination = destination;
    _closeScreen = closeScreen;
    _data = data;
    
    // The fade-out plays only when this screen is being closed; a screen that is only stopped
    // stays visible.
    if(hasAnimationOut && closeScreen){
       ScreenAnimationManager.PlayFadeOut(CloseScreen);
    }else{
      CloseScreen();
    }
  }
  #endregion
  
  #region OPEN_POPUP
  protected virtual void OpenPopUp(string popUpId) {
    OpenPopUp(popUpId, null, false);
  }

  protected virtual void OpenPopUp(string popUpId, bool prevScreenIsActual) {
    OpenPopUp(popUpId, null, prevScreenIsActual);
  }

  protected virtual void OpenPopUp(string popUpId, object data) {
    OpenPopUp(popUpId, data, false);
  }
  
  protected virtual void OpenPopUp(string popUpId, object data, bool prevScreenIsActual) {
    Gc.ButtonsManager.DisableGameTouch();
    _data = data;
    // With prevScreenIsActual, the popup stops and later resumes the manager's current screen
    // instead of this one, as when TopBar opens settings over the screen beneath it.
    if(prevScreenIsActual){
      Sc.ShowPopUp(Sc.ActualScreen, popUpId, _data);
    }
    else{
      Sc.ShowPopUp(this, popUpId, _data);
    }
  }
  #endregion
  
  #region CLOSE_SCREENS

  private void CloseScreen () {
    if (_closeScreen){
      Dispose();
    }else{
      StopScreen();
    }
    
    // This still runs after Dispose, since Unity delays the destruction from Destroy until the end
    // of the frame.
    Sc.GoToDestination(_destination, _data);
  }

  protected virtual void ClosePopUp(){
    if(hasAnimationOut){
      ScreenAnimationManager.PlayFadeOut(PreDispose);
    }
    else{
      PreDispose();
    }   
  }

  #endregion
  
  protected virtual void Dispose(){
    Destroy (this.gameObject);
  }
  
  /// <summary>
  /// The previous screen is resumed before the popup destroys itself, which returns its locked
  /// buttons.
  /// </summary>
  protected virtual void PreDispose() {
    if(_previousScreen != null){
      _previousScreen.ResumeScreen();
    }
    DisposePopUp();
  }
  
  protected virtual void DisposePopUp() {
    Destroy (this.gameObject);
  }
  
  protected virtual void StopScreen () {
    // A second stop is a no-op; otherwise FindAll would find every button already locked and
    // overwrite stoppedButtons with an empty list, so resuming would unlock nothing.
    if (!ScreenIsActive) return;
    ScreenIsActive = false;
    // Only the buttons unlocked now are locked, so resuming leaves the screen's own locks in place.
    stoppedButtons = screenButtons.FindAll(b => !b.IsLocked);
    Gc.ButtonsManager.LockButtons(stoppedButtons);
  }
  
  public virtual void ResumeScreen () {
    if (ScreenIsActive)return;
    EnableTop();
    ScreenIsActive = true;
    OnUpdateText();
    Gc.ButtonsManager.EnableButtons(stoppedButtons);
  }

  public void SetPreviousScreen (ScreenBase sc) {
    if (sc == null) return;
    _previousScreen = sc;
    _previousScreen.StopScreen();
  }
  
  public virtual void ExternalCall(){}
  
  protected virtual void EnableTop(){
  }
}
