/*
 * ScrollablePanel scrolls layerToScroll along one axis in response to EasyTouch drags. A drag that
 * starts inside thisCollider and leans toward the scroll axis sets a movement vector. Each frame
 * that vector decays by dragInertia, is clamped between minVel and maxVel, and is added to a
 * tracked position written to the layer. After release, a position beyond the limits from
 * CalculateLimits is eased back with relocateInertia. Start must run before scrolling works,
 * because it computes scale, orientation, limits and listeners. Events report when scrolling
 * starts, when a drag ends and when the panel comes to rest.
 */
using UnityEngine;

public class ScrollablePanel: MonoBehaviour
{
	/// <summary>
	/// Each frame the movement is multiplied by 1 - 0.08 = 0.92. A speed of 10 falls below minVel
	/// 0.1 after about 56 frames.
	/// </summary>
	public float dragInertia = 0.08f;
	public float relocateInertia = 0.15f;
	public float minVel = 0.1f;
	public float maxVel = 35f;
	public bool isRecursive = true;
	
	private tk2dCamera _appMainCamera;
	protected CameraResizer _camResizer;
	public tk2dCamera mainCamera;
	public Collider thisCollider;
	public GameObject layerToScroll;
	public GameObject scrollArea;
	
	protected ScrollOrientation _lastOrientation;
	public ScrollOrientation scrollOrientation;
	public bool ignoreDeactivated;
	public Vector2 posOffset;
	public Vector2 sizeOffset;
	
	protected Vector2 _orientation;
	protected Vector3 _minPos;
	protected Vector3 _minUpdatingPos;
	protected Vector3 _maxPos;
	protected Vector3 _position;
	protected Vector3 _lastPosition;
	protected Vector3 _movement;
	protected bool _isDragging;
	protected bool _isScrolling;
	
	private float _scale;
	private BooleanTester _scrollTester;
	
	public event System.Action onScrollStart;
	public event System.Action onScrollEnd;
	public event System.Action onDragEnd;
	
	
	protected bool isCameraMain { get { return mainCamera == _appMainCamera; } }
	protected bool isMoving { get {return _movement.x != 0 || _movement.y != 0;} }
	


	
	public bool isDragging  { get {return _isDragging;} }
	public bool isScrolling { get {return _isScrolling;} }
	protected float scale { get { return _scale; } }
	public virtual bool enableScroll {get;set;}
	
	public enum ScrollOrientation {Vertical,Horizontal}
	
	// Game Cycle Defaults
	
	protected virtual void Awake ()
	{
		_appMainCamera = GetAppMainCamera();
		// An assigned camera inherits its configuration from the app's main camera; otherwise the
		// main camera itself is used.
		if(mainCamera != null)	mainCamera.InheritConfig = _appMainCamera;
		else mainCamera = _appMainCamera.GetComponent<tk2dCamera>();
		
		_camResizer = mainCamera.GetComponent<CameraResizer>();
	}
	
	protected virtual tk2dCamera GetAppMainCamera()
	{
		return Camera.main.GetComponent<tk2dCamera>();
	}
	
	protected virtual void Start ()
	{
		UpdateClipArea();
		
		_scrollTester = new BooleanTester(true);
		_position = layerToScroll.transform.localPosition;
		AddVectors(ref _position,posOffset);
		
		CalculateScale();
		UpdateOrientation();
		CalculateLimits();
		AddListeners();
		// Only the tracked position is set here. The layer's transform moves on the next Updating.
		ResetPosition();
	}
	
	public virtual void ResetPosition()
	{
		switch(scrollOrientation)
		{
		// Horizontal panels start at the max x limit, where the layer's left edge meets the
		// collider's. Vertical panels start at the min y limit, where the tops meet.
		case ScrollOrientation.Horizontal: _position.x = _maxPos.x; break;
		case ScrollOrientation.Vertical:   _position.y = _minPos.y; break;
		}
	}
	
	///<summary>
	//	Scale based in main camera and usefull to some mathematical operations.
	///</summary>
	protected void CalculateScale()
	{
		// Example: an override scale of 2 gives _scale 0.5, so a 20-pixel horizontal drag moves
		// the layer 10 units per frame.
		_scale = 1f/mainCamera.resolutionOverride[0].scale;
	}
	
	// Add/Remove Listeners
	
	///<summary>
	// Easy Touches listeners creation
	///</summary>
	protected virtual void AddListeners()	
	{
		EasyTouch.On_DragStart += StartDrag;
		EasyTouch.On_Drag += Dragging;
		EasyTouch.On_DragEnd += EndDrag;
		EasyTouch.On_TouchStart += ScreenTouched;
	}
	
	///<summary>
	// Easy Touches listeners destroy
	///</summary>
	protected virtual void RemoveListeners()
	{
		EasyTouch.On_DragStart -= StartDrag;
		EasyTouch.On_Drag -= Dragging;
		EasyTouch.On_DragEnd -= EndDrag;
		EasyTouch.On_TouchStart -= ScreenTouched;
	}
	
	protected virtual void OnDestroy()
	{
		RemoveListeners();
	}
	
	// Orientation definitions
	
	///<summary>
	/// Recalculates "_orientation" vector with Axis 1 only on the direction that this component need scroll.
	///</summary>
	protected void UpdateOrientation()
	{
		_lastOrientation = scrollOrientation;
		// Vertical gives (0,1) and horizontal gives (1,0). Multiplying by this masks drag movement
		// on the other axis.
		_orientation = new Vector2(scrollOrientation == ScrollOrientation.Vertical	? 0 : 1,
				   				   scrollOrientation == ScrollOrientation.Horizontal	? 0 : 1);
	}
	
	// Limits calculations
	
	///<summary>
	///	The pivot of "layerToScroll" must be the same of "collider" and "press area(scrollArea)" to works properly
	///<summary>
	public virtual void CalculateLimits ()
	{
		// The viewport is the collider attached to this GameObject, not thisCollider, measured
		// against the bounds of everything under scrollArea.
		CalculateLimits(scrollArea.CalculateBounds(isRecursive, ignoreDeactivated),
						collider.bounds);
	}
	
	///<summary>
	///	The pivot of "layerToScroll" must be the same of "collider" and "press area(scrollArea)" to works properly
	///<summary>
	protected virtual void CalculateLimits (Bounds layerBounds, Bounds colliderBounds)
	{
		var layerPosition = layerToScroll.transform.localPosition;

		// xValue is the layer x that lines up the layer's left edge with the collider's left edge,
		// and that becomes the max x limit.
		var xValue = layerPosition.x + colliderBounds.min.x - layerBounds.min.x;
		// Example: a layer 30 wide in a collider 10 wide gives min x = xValue - 20 (plus
		// sizeOffset.x). A layer no wider than the collider gives min equal to max, so it cannot
		// scroll.
		_minPos = new Vector3(xValue - (layerBounds.size.x > colliderBounds.size.x ? layerBounds.size.x - colliderBounds.size.x + sizeOffset.x : 0),
							  layerPosition.y + (colliderBounds.max.y - layerBounds.max.y));
		
		_maxPos = new Vector3(xValue,
					 		  _minPos.y + (layerBounds.size.y > colliderBounds.size.y ? layerBounds.size.y - colliderBounds.size.y + sizeOffset.y : 0));
		
		AddVectors(ref _minPos,posOffset);
		AddVectors(ref _maxPos,posOffset);
	}
	
	///<summary>
	// Add a value of Vector2 for a Vector3 ignoring "v2.z"
	///</summary>
	protected void AddVectors(ref Vector3 v1, Vector2 v2)
	{
		v1.x += v2.x;
		v1.y += v2.y;
	}
	
	
	protected void ScreenTouched(Gesture source)
	{
		if(!enableScroll) return;
		// Touching any picked object stops the current glide at once.
		if(source.pickObject != null) SetMovement(Vector2.zero);
	}
	
	// Drag Control
	
	protected void StartDrag(Gesture source)
	{
		// The drag is ignored when scrolling is disabled or when it starts outside thisCollider.
		// With no thisCollider set, a drag may start anywhere.
		if(!enableScroll || thisCollider != null && !IsInInputArea(source.pickCamera.ScreenToWorldPoint(source.startPosition))) return;
		
		var absDelta = new Vector2(Mathf.Abs(source.deltaPosition.x), Mathf.Abs(source.deltaPosition.y));
		// The first delta must lean toward the scroll axis. On a vertical panel a delta of (5,2)
		// is not taken, so sideways swipes pass through.
		_isDragging = (scrollOrientation == ScrollOrientation.Horizontal 	&& absDelta.x > absDelta.y) ||
					  (scrollOrientation == ScrollOrientation.Vertical 		&& absDelta.y > absDelta.x);
        _isScrolling = _isDragging;
		
		if(_isDragging) DispatchScrollStartEvent();
	}
	
	protected bool IsInInputArea(Vector3 touchPos)
	{
		var colliderBounds = thisCollider.bounds;
		// Depth is copied from the collider so only x and y decide the hit.
		touchPos.z = colliderBounds.center.z;
		return colliderBounds.Contains(touchPos);
	}
	
	protected void DispatchScrollStartEvent()
	{
		var del = onScrollStart;
		if(del != null) del();
	}
	
	protected void Dragging(Gesture source)
	{
		if(!_isDragging || source.deltaPosition.sqrMagnitude == 0) return;
		
		SetMovement(source.deltaPosition);
	}
	
	private void SetMovement(Vector2 deltaPosition)
	{
		// Both axes follow camera scale; y also takes a fixed 0.08.
		_movement.x = deltaPosition.x * _orientation.x * _scale;
		// Example: a y delta of 50 at _scale 0.5 gives 50 × 0.5 × 0.08 = 2 units of movement.
		_movement.y = deltaPosition.y * _orientation.y * _scale * 0.08f;
	}
	
	protected virtual void EndDrag(Gesture source)
	{
		// onDragEnd fires only for drags that became scrolls. Movement is left alone, so the panel
		// glides on.
		if(_isDragging)
		{
			var del = onDragEnd;
			if(del != null) del();
		}
		_isDragging = false;
	}
	
	private bool _isUpdating;
	protected void Update ()
	{
		// Together with LateUpdate, this guard limits Updating to one run per frame.
		if(!_isUpdating)
		{
			_isUpdating = true;
			Updating();
		}
	}
	
	/// This is for test if <b>Update</b> method is already called. Resets on "LateUpdate"
	protected void LateUpdate()
	{
		_isUpdating = false;
	}
	
	protected virtual void Updating ()
	{
		UpdateMovement();
		
		// The transform is written only when it differs from the tracked position.
		if(layerToScroll.transform.localPosition != _position) layerToScroll.transform.localPosition = _position;
		
		CheckMinMovement();
		// The tester is fed true when the panel is released and did not move this frame. EndScroll
		// runs when its changeToPositive flag is set.
		_scrollTester.updateStates(!_isDragging && _position == _lastPosition);
		
		if(_scrollTester.changeToPositive) EndScroll();
		
		_lastPosition = _position;
	}
	
	///<summary>
	// Updating work if component is anchored.
	///</summary>
	protected virtual void UpdateMovement ()
	{
		_movement *= 1 - dragInertia;
		
		// Each step is clamped before use: 50 becomes 35, and -0.05 becomes 0.
		_position.x += GetClampAxis(_movement.x);
		_position.y += GetClampAxis(_movement.y);

		TestLimits();
	}
	
	///<summary>
	// Zeroing component's movement
	///</summary>
	protected virtual void CheckMinMovement ()
	{
		if(Mathf.Abs(_movement.x) < minVel) _movement.x = 0;
		if(Mathf.Abs(_movement.y) < minVel) _movement.y = 0;
	}
	
	protected virtual void EndScroll()
	{
		_isScrolling = false;
		
		var del = onScrollEnd;
		if(del != null) del();
	}
	///<summary>
	// Testing and relocating component rigths to its limits(minimum and maximun)
	///</summary>
	protected virtual void TestLimits ()
	{
		// Limits are skipped while dragging, so the user can pull past the ends and the panel
		// springs back only after release.
		if(!_isDragging)
		{
			// Picks up an orientation changed in the inspector at run time.
			if(scrollOrientation != _lastOrientation)
				UpdateOrientation();
			
			if(scrollOrientation == ScrollOrientation.Vertical)
			{
				if(_position.y < _minPos.y)
				{
					_position.y = CalculateFinalPos(_position.y,_minPos.y);
					// Hitting a limit zeroes all movement, so inertia cannot carry the layer
					// further out.
					_movement  *= 0;
				}
				else if(_position.y > _maxPos.y)
				{
					_position.y = CalculateFinalPos(_position.y,_maxPos.y);
					_movement  *= 0;
				}
			}
			
			if(scrollOrientation == ScrollOrientation.Horizontal)
			{
				if(_position.x < _minPos.x)
				{
					_position.x = CalculateFinalPos(_position.x, _minPos.x);
					_movement  *= 0;
				}
				else if(_position.x > _maxPos.x)
				{
					_position.x = CalculateFinalPos(_position.x, _maxPos.x);
					_movement  *= 0;
				}
			}
		}
	}
	
	protected virtual float CalculateFinalPos(float current, float limit)
	{
		// Example: at -10 with a limit of 0, the step is 1.5, giving -8.5. Once the remaining gap
		// is under about 0.67 (0.1 / 0.15), the position snaps to the limit.
		var move = (limit - current) * relocateInertia;
		return Mathf.Abs(move) < minVel ? limit : current + move;
	}
	
	private float GetClampAxis(float value)
	{
		return Mathf.Abs(value) < minVel ? 0 : value > maxVel ? maxVel : value < -maxVel ? -maxVel : value; 
	}
	
	protected void UpdateClipArea()
	{
		// Skipped when the panel draws with the app's main camera or has no CameraResizer.
		if(isCameraMain || _camResizer == null) return;
		
		var region = mainCamera.viewportRegion;
		var extra = _camResizer.extraResolution;
		switch(scrollOrientation)
		{
		// Widens the region across the axis that does not scroll by the resizer's extra
		// resolution, moving its start back by half to keep it centred.
		case ScrollOrientation.Horizontal: region.y -= extra.y / 2; region.w += extra.y; break;
		case ScrollOrientation.Vertical: region.x -= extra.x / 2; region.z += extra.x; break;
		}
		
		mainCamera.viewportRegion = region;
	}

	public virtual Vector2 GetPositionRatio()
	{
		var isHorizontal = scrollOrientation == ScrollOrientation.Horizontal;
		// Horizontal gives 0 at max x and 1 at min x; vertical gives 0 at min y and 1 at max y.
		// Example: min x -20, max x 0, position -5 gives 0.25.
		return new Vector2(	isHorizontal ?	(_position.x - _maxPos.x) / (_minPos.x - _maxPos.x) : 0,
							isHorizontal ?	0 : (_position.y - _minPos.y) / (_maxPos.y - _minPos.y));
	}
	
	public virtual void SetPosition(float posRatio)
	{
		// This is the inverse of GetPositionRatio: 0.25 with min -20 and max 0 gives -5. Ratios
		// outside 0 to 1 land past a limit and are eased back once the panel is released.
		if(scrollOrientation == ScrollOrientation.Horizontal)
		     _position.x = posRatio * (_minPos.x - _maxPos.x) + _maxPos.x;
		else _position.y = posRatio * (_maxPos.y - _minPos.y) + _minPos.y;
	}
}
