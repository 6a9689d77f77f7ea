/*
 * Declares a screen with no behaviour beyond what ScreenBase provides.
 */
using UnityEngine;

public class Loader : ScreenBase {
}
