/// <summary>
/// Detects edges in a boolean signal. Each updateStates call compares the new value with the stored
/// last value and sets three flags: false-to-true, true-to-false, and any change. Each test method
/// overwrites last, so updateStates restores it between calls, and all three tests compare against
/// the same prior value.
/// </summary>
public class BooleanTester
{
  public bool current;
  public bool last;

  protected bool _changeToPositive;
  protected bool _changeToNegative;
  protected bool _toggle;

  public bool changeToPositive {
    get {
      return _changeToPositive;
    }
  }

  public bool changeToNegative {
    get {
      return _changeToNegative;
    }
  }

  public bool toggle {
    get {
      return _toggle;
    }
  }

  public BooleanTester() : this(false) {
    
  }

  /// <summary>
  /// last seeds the first comparison; for example, BooleanTester(true) followed by
  /// updateStates(false) sets changeToNegative and toggle.
  /// </summary>
  public BooleanTester(bool last) {
    this.current = false;
    this.last = last;
  }

  public void updateStates(bool newState) {
    bool lastState = last;
    _changeToPositive = testPositiveOn(newState);
    // testPositiveOn has already set last to newState; without this restore, testNegativeOn would
    // compute !x && x and always report false.
    last = lastState;
    _changeToNegative = testNegativeOn(newState);
    last = lastState;
    _toggle = testToggleOn(newState);
  }

  protected bool testPositiveOn(bool newState){
    current = newState;
    bool result = current && !last;
    last = current;
    return result;
  }

  protected bool testNegativeOn(bool newState){
    current = newState;
    bool result = !current && last;
    last = current;
    return result;
  }

  protected bool testToggleOn(bool newState){
    current = newState;
    bool result = current != last;
    last = current;
    return result;
  }
}
