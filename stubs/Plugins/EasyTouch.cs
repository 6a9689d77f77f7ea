// Stand-in for EasyTouch: the static touch events the game listens to, raised by the host (the device's touch input)
// with a Gesture whose positions and deltas are screen pixels, as the device reports them.
using UnityEngine;

public class Gesture
{
	public GameObject pickObject;
	public Vector2 position, startPosition, deltaPosition;
	public Camera pickCamera;
	public Vector3 GetTouchToWordlPoint(float z) { return pickCamera.ScreenToWorldPoint(new Vector3(position.x, position.y, z)); }
}

public class EasyTouch : MonoBehaviour
{
	public delegate void TouchHandler(Gesture gesture);
	public static event TouchHandler On_TouchStart, On_SimpleTap, On_DragStart, On_Drag, On_DragEnd;

	static Gesture Make(GameObject pick, Vector2 start, Vector2 pos, Vector2 delta)
	{
		return new Gesture { pickObject = pick, startPosition = start, position = pos, deltaPosition = delta, pickCamera = Camera.main };
	}

	/// <summary>A finger touches the object and lifts: touch start, then simple tap.</summary>
	public static void Tap(GameObject pick)
	{
		Vector2 p = Camera.main.WorldToScreenPoint(pick.transform.position);
		if (On_TouchStart != null) On_TouchStart(Make(pick, p, p, Vector2.zero));
		if (On_SimpleTap != null) On_SimpleTap(Make(pick, p, p, Vector2.zero));
	}

	public static void DragStart(GameObject pick, Vector2 start, Vector2 delta) { if (On_DragStart != null) On_DragStart(Make(pick, start, start, delta)); }
	public static void Drag(GameObject pick, Vector2 start, Vector2 pos, Vector2 delta) { if (On_Drag != null) On_Drag(Make(pick, start, pos, delta)); }
	public static void DragEnd(GameObject pick, Vector2 start, Vector2 pos) { if (On_DragEnd != null) On_DragEnd(Make(pick, start, pos, Vector2.zero)); }

	/// <summary>Forgets every listener (a fresh start in the same process).</summary>
	public static void ClearListeners() { On_TouchStart = On_SimpleTap = On_DragStart = On_Drag = On_DragEnd = null; }
}
