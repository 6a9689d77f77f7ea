/*
 * Extension helpers for lists, arrays, materials, game objects and cameras. Shuffle permutes a
 * list in place with cryptographic random bytes. Contains and IndexOf search any array linearly
 * with Equals. The remaining helpers toggle renderer visibility, set material alpha, find cameras
 * by name and merge renderer bounds over a hierarchy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public static class ExtensionMethod {
    
  /// <summary>
  /// Fisher-Yates with four random bytes per step.
  /// </summary>
  public static void Shuffle<T>(this IList<T> list)  {    
    RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
    int n = list.Count;
    while (n > 1) {
      byte[] box = new byte[4];
      do provider.GetBytes(box);
      while (!(BitConverter.ToUInt32(box, 0) < n * (UInt32.MaxValue / n)));
      // k lies in 0..n-1. After n is decremented, the chosen element is swapped into the last
      // unshuffled slot, which is then fixed.
      int k = (int)(BitConverter.ToUInt32(box, 0) % n);
      n--;
      T value = list[k];
      list[k] = list[n];
      list[n] = value;
    }
  }
  
  public static bool Contains(this Array array, System.Object obj) {
    foreach (System.Object o in array) {
      // obj must not be null, since Equals is called on it; null array elements are fine because
      // they are only passed as the argument.
      if (obj.Equals(o)) {
        return true;
      }
    }
    return false;
  }

  public static int IndexOf(this Array array, System.Object obj) {
    int i = 0;
    foreach (System.Object o in array) {
      if (obj.Equals(o)) {
        return i;
      }
      i++;
    }
    // IndexOf counts positions in enumeration order and returns -1 when no element is equal.
    return -1;
  }

  public static void SetAlpha(this UnityEngine.Material material, float value){
   material.color = new Color(material.color.r, material.color.g, material.color.b, value);
  }
  
  public static void Hide(this GameObject go, bool value) {
    // Only the object's own renderer is toggled; objects without one are left alone.
    if (go.renderer != null) go.renderer.enabled = !value;
  }
  
  public static void HideRecursively(this GameObject go, bool value) {
    // Only the object itself and its direct children are changed; grandchildren are not visited.
    for (int i = 0; i < go.transform.childCount; ++i) {
      go.transform.GetChild(i).gameObject.Hide(value);
    }
    go.Hide(value);
  }
  
  public static Camera GetCameraByName(this Camera camera, string name) {
    // Returns the first enabled camera with a matching name, or null when none matches.
    foreach (Camera c in Camera.allCameras) {
      if (c.name == name) {
        return c;
      }
    }
    return null;
  }

  public static Bounds CalculateBounds(GameObject obj) {
    return ExtensionMethod.CalculateBounds(obj, true);
  }

  public static Bounds CalculateBounds(GameObject obj, bool recursive) {
    return ExtensionMethod.CalculateBounds(obj, recursive, false);
  }

  public static Bounds CalculateBounds(this GameObject obj, bool recursive, bool ignoreDeactivated) {
    return ExtensionMethod.CalculateBounds(obj, obj.transform.position.z, recursive, ignoreDeactivated);
  }

  private static Bounds CalculateBounds(GameObject obj, float objZ, bool recursive, bool ignoreDeactivated) {

    // An object without a renderer contributes a zero-size box at its position, so its pivot is
    // still included in the merged bounds.
    Bounds bounds = obj.renderer != null ?
      obj.renderer.bounds :
      new Bounds(obj.transform.position, Vector3.zero);

    // Subtracting the root's z makes the result depth-relative to the object passed in. Every
    // recursive call receives the same objZ, so all boxes share that offset.
    bounds.center = new Vector3(bounds.center.x, bounds.center.y, bounds.center.z - objZ);
    for (int i = -1; ++i < obj.transform.childCount; ) {
      Transform child = obj.transform.GetChild(i);
      // activeSelf checks only the child's own flag. When ignoreDeactivated is set, an inactive
      // child and its whole subtree are skipped.
      if (!ignoreDeactivated || child.gameObject.activeSelf) {
        Bounds childBounds = recursive ? CalculateBounds(child.gameObject, objZ, recursive, ignoreDeactivated) : (child.renderer != null ? child.renderer.bounds : new Bounds(child.transform.position, Vector3.zero));
        // In the recursive case, the recursive call has already applied the z shift, so it is
        // added here only for direct, non-recursive child bounds.
        if (!recursive) childBounds.center = new Vector3(childBounds.center.x, childBounds.center.y, childBounds.center.z - objZ);
        bounds.Encapsulate(childBounds);
      }
    }
    return bounds;
  }

  public static void EnableCameras(this Camera camera, List<Camera> cameras, bool value) {
    foreach (Camera c in cameras) {
      // Null entries are skipped, so the list may hold cameras that have since been destroyed or
      // were never assigned.
      if (c != null)
        c.enabled = value;
    }
  }
}
