/*
 * A screen subclass whose overrides only forward to ScreenBase, leaving the hooks for further
 * subclasses.
 */
using UnityEngine;

public class ScreenWithTopBar : ScreenBase {
	protected override void Opening(){
		base.Opening();
	}
	protected override void Dispose(){
		base.Dispose();
	}
  protected override void EnableTop(){
    base.EnableTop();
  }
}
