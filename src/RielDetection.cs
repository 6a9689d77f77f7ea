using UnityEngine;

/// <summary>
/// Lets the btnRulet object be dragged vertically along a rail; reaching the trigger fires the
/// screen's ExternalCall.
/// </summary>
public class RielDetection : MonoBehaviour {
	
	public ScreenBase screen;
	
	/// <summary>
	/// The can drag.
	/// </summary>
	private bool canDrag = false;
	
	/// <summary>
	/// The btn ruleta obj.
	/// </summary>
	public GameObject btnRuletObj;
	
	/// <summary>
	/// The default position.
	/// </summary>
	private Vector3 btnDefaultPos;
	
	private bool _alreadyDrop = false;
	
	void Start ()
	{
		
		// Static EasyTouch events; they are removed in OnDestroy so a destroyed instance is not
		// called back.
		EasyTouch.On_DragStart += HandleOn_DragStart;
		EasyTouch.On_Drag += HandleOn_Drag;
		EasyTouch.On_DragEnd += HandleOn_DragEnd;
	}
		
	private void HandleOn_DragEnd (Gesture gesture)
	{
		
		if(!canDrag)
			return;
		
		ForceDragEnd();
	}
		
	/// <summary>
	/// Handles the on_ drag.
	/// </summary>
	/// <param name='gesture'>
	/// Gesture.
	/// </param>
	private void HandleOn_Drag (Gesture gesture)
	{
		if(!canDrag)
			return;
		
		// Keeps x and z of the picked object and follows only the touch's world y.
		Vector3 pos = new Vector3(gesture.pickObject.transform.position.x,
			gesture.GetTouchToWordlPoint (0).y,
									  gesture.pickObject.transform.position.z);

		gesture.pickObject.transform.position = pos;
	}
		
	/// <summary>
	/// Handles the on_ drag start.
	/// </summary>
	/// <param name='gesture'>
	/// Gesture.
	/// </param>
	private void HandleOn_DragStart (Gesture gesture)
	{
		if(_alreadyDrop)
			return;
		
		if(gesture == null)
			return;
		
		if(gesture.pickObject == null)
			return;
		
		if(gesture.pickObject.name != "btnRulet")
			return;
		
		// A drag starting with upward motion is ignored, so only downward pulls arm dragging.
		if(gesture.deltaPosition.y > 0f)
			return;
		
		canDrag = true;
	}
	
	/// <summary>
	/// Must be called before any drag ends, or the button bounces back to the zero vector.
	/// </summary>
	public void SetDefaultPos(){
		
		btnDefaultPos = btnRuletObj.transform.position;
	}
	
	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name='c'>
	/// C.
	/// </param>
	void OnTriggerEnter(Collider c){
		
		// Snaps the button back before notifying the screen, so a drag cannot continue past the
		// trigger.
		ForceDragEnd();
		
		screen.ExternalCall();
		
	}
	
	public void DisableRiel(){
		
		_alreadyDrop = true;
	}
	
	public void EnableRiel(){
		
		_alreadyDrop = false;
	}
	
	private void ForceDragEnd(){
		
		iTween.MoveTo(btnRuletObj, iTween.Hash("position", btnDefaultPos, "time", 1, "easetype", iTween.EaseType.easeOutBounce));
		
		canDrag = false;
	}
	
	void OnDestroy(){
		
		EasyTouch.On_DragStart -= HandleOn_DragStart;
		EasyTouch.On_Drag -= HandleOn_Drag;
		EasyTouch.On_DragEnd -= HandleOn_DragEnd;
	}
}
