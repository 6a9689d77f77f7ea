// Stand-in for 2D Toolkit (tk2d): sprites are only their name, text meshes only their text; the camera keeps its
// native resolution and overrides, and each frame sizes its Unity camera to show the screen at orthographicPixelsPerMeter
// (the toolkit's default, 100) times the first override's scale. Each sprite and text brings a Renderer, as the
// toolkit's meshes do.
using System;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public string spriteName = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public void SetSprite(string newSpriteName) { spriteName = newSpriteName; }
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions;
}

[RequireComponent(typeof(Renderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int maxChars = 16;
	public void Commit() { }
}

[Serializable]
public class tk2dCameraResolutionOverride
{
	public float scale = 1;
}

public class tk2dCamera : MonoBehaviour
{
	public int nativeResolutionWidth = 640;
	public int nativeResolutionHeight = 960;
	public tk2dCameraResolutionOverride[] resolutionOverride = { new tk2dCameraResolutionOverride() };
	public tk2dCamera InheritConfig;
	public Vector4 viewportRegion;
	public float orthographicPixelsPerMeter = 100;

	void LateUpdate()
	{
		Camera cam = GetComponent<Camera>();
		if (cam != null) cam.orthographicSize = Screen.height / 2f / (orthographicPixelsPerMeter * resolutionOverride[0].scale);
	}
}
