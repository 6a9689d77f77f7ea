/*
 * At start, sets the scale of the tk2d camera's first resolution override so the native resolution
 * fits the screen, and records how many scaled pixels the screen has beyond the native size. The
 * scale stays 1 while the screen is at least the native size and no larger than fullArea on both
 * axes. Otherwise it is the smaller of the width and height ratios.
 */
using UnityEngine;

[RequireComponent (typeof(tk2dCamera))]
public class CameraResizer : MonoBehaviour {
  public Vector2 fullArea;
  private tk2dCamera _camera;
  private Vector2 _extraResolution;

  public Vector2 extraResolution {
    get {
      return _extraResolution;
    }
  }
  
  void Start () {
    _camera = this.gameObject.GetComponent<tk2dCamera>();

    Debug.Log("Resolution override Length" + _camera.resolutionOverride.Length);
    // With no override configured, nothing is scaled and extraResolution stays at its default zero
    // vector.
    if (_camera.resolutionOverride.Length > 0) {
      tk2dCameraResolutionOverride resOverride = _camera.resolutionOverride[0];
      float scale = GetScale(_camera);
      resOverride.scale = scale;
      // Example: a 1280x720 screen, native 640x480, and fullArea smaller than the screen give
      // scale = min(2, 1.5) = 1.5, extra x = 1280/1.5 - 640 ≈ 213.3 and extra y = 720/1.5 - 480 =
      // 0.
      _extraResolution.x = (Screen.width / scale) - _camera.nativeResolutionWidth;
      _extraResolution.y = (Screen.height / scale) - _camera.nativeResolutionHeight;
      Debug.Log("****Scale: " + scale + " ** Extra: " + _extraResolution);
    }
  }

  private float GetScale(tk2dCamera cam) {
    Debug.Log("****Screen H: " + Screen.height + " ** Screen W: " + Screen.width + " ** Native H: " + cam.nativeResolutionHeight + " ** Native W: " + cam.nativeResolutionWidth);
    if ((Screen.width < cam.nativeResolutionWidth ||
         Screen.height < cam.nativeResolutionHeight ||
         Screen.width > fullArea.x ||
         Screen.height > fullArea.y) ) {
      return Mathf.Min(
        (float)Screen.width / cam.nativeResolutionWidth,
        (float)Screen.height / cam.nativeResolutionHeight
      );
    }
    return 1.0f;
  }
  
  /// <summary>
  /// Applies the same rule as GetScale but fetches the camera itself, so it does not depend on
  /// Start having run.
  /// </summary>
  public float getScaleFactor() {
    tk2dCamera cam = this.GetComponent<tk2dCamera>();
  
    if ((Screen.width < cam.nativeResolutionWidth ||
         Screen.height < cam.nativeResolutionHeight ||
         Screen.width > fullArea.x ||
         Screen.height > fullArea.y) ) {
      return Mathf.Min(
        (float)Screen.width / cam.nativeResolutionWidth,
        (float)Screen.height / cam.nativeResolutionHeight
      );
    }
    return 1.0f;
  }
}
