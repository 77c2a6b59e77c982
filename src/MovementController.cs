/*
 * Moves and turns this object each physics step in the XY plane. FixedUpdate runs one motion mode
 * chosen by the public flags: either heading for a point, which can be refreshed from a followed
 * object, or pushing along a stored direction. It then runs one turning mode, facing a look-at
 * object or turning with the current motion. Both motion methods build up the shared vecMoveAmount
 * by the acceleration and cap it at fMaxSpeed, and the turning code reads it back. The setters
 * only store values, and nothing moves while bStop is set.
 */
using UnityEngine;

public class MovementController : MonoBehaviour
{
	/* move to a position */
		// 지정된 오브젝트를 향해 이동
		// 지정된 오브젝트를 향해 바라보게끔 회전
	public float fMaxSpeed					= 10.0f;
	public float fAccelation				= 10.0f;
	public float fRotateionSpeed			= 1.0f;
	public GameObject objFollowTarget;
	public GameObject objLookAtTarget;
	public Vector3 vecMoveTarget;
	/// <summary>
	/// Displacement applied on each fixed step, so every speed here is in world units per step.
	/// </summary>
	private Vector2 vecMoveAmount			= new Vector2();
	private Vector2 vecMoveAccel			= new Vector2();
	public bool bStop						= true;
	public bool bXAxis						= true;
	public bool bYAxis						= true;
	
	public bool bMoveToTarget				= false;
	public bool bMoveToDirection			= false;
	public bool bFollowTarget				= false;
	public bool bLookAtTarget				= false;
	public bool bRotatetoDirection			= false;

	private Vector3 vecPreviousTarget		= new Vector3(999.0f, 999.0f, 999.0f);
	private float fPreviousMaxSpeed			= 0.0f;
	private float fPreviousAccelationDistance       = 0.0f;
	private float fCloseDist				= 10.0f;
	private float fStopDist					= 1.0f;
	private Vector3 vecDirection			= Vector3.zero;

	private OnCompleteCommand OnCallBack		= null;
	
	// initial position setting
	void Start() 
	{
		if(null != objFollowTarget)
		{
			/* follow position setting */
			vecMoveTarget					= objFollowTarget.transform.position;
		}
	}
	
	public void SetTarget(Vector3 vecTarget)
	{
		vecMoveTarget				= vecTarget;
	}
	/// <summary>
	/// Stores the object only; its position becomes vecMoveTarget on a step only while
	/// bFollowTarget is set.
	/// </summary>
	public void SetTarget(GameObject objTarget)
	{
		if(null == objTarget)
		{
			return;
		}
		
		objFollowTarget				= objTarget;
	}
	
	public void SetDirection(Vector3 vecTarget)
	{
		// A vector of length 1, to within float rounding, counts as a direction. Anything else is taken
		// as a world position and turned into the unit direction from this object; from the origin,
		// (3,4,0) gives (0.6,0.8,0).
		if(Mathf.Approximately(1, vecTarget.magnitude))
		{
			vecDirection			= vecTarget;
		}
		else
		{
			Vector3 vecCalibration	= vecTarget - this.gameObject.transform.position;
			vecDirection			= vecCalibration.normalized;
		}
	}
	
	public void SetCallback(OnCompleteCommand onCmd)
	{
		if(null == onCmd)
		{
			return;
		}
		
		OnCallBack					= onCmd;
	}
	
	void Update() 
	{
	}
	
	void FixedUpdate() 
	{
		if(bStop)
		{
			return;
		}
		
		// Moving to a target wins over moving along a direction, and look-at turning below wins
		// over turning with the motion.
		if(bMoveToTarget)
		{
			if(bFollowTarget)
			{
				vecMoveTarget	= objFollowTarget.transform.position;
			}
			MoveToTarget(vecMoveTarget);
		}
		else if(bMoveToDirection)
		{
			MoveToDirection(vecDirection);
		}
		
		if(bLookAtTarget && null != objLookAtTarget)
		{
			LookAtTarget(objLookAtTarget.transform.position);
		}
		else if(bRotatetoDirection)
		{
			RotateObject(vecMoveAmount);
		}
	}
	
	void MoveToTarget(Vector3 vecTarget)
	{
		if(bXAxis && !bYAxis)
		{
			vecTarget.y = this.gameObject.transform.position.y;
		}
		else if(!bXAxis && bYAxis)
		{
			vecTarget.x = this.gameObject.transform.position.x;
		}
		else if(!bXAxis && !bYAxis)
		{
			return;
		}
		// A new target resets the braking record and re-aims the current speed, keeping its size
		// and changing only its direction.
		if(vecPreviousTarget != vecTarget)
		{
			fPreviousMaxSpeed	= 0.0f;
			fPreviousAccelationDistance = 0.0f;
			vecPreviousTarget	= vecTarget;
			vecDirection		= vecTarget - this.gameObject.transform.position;
			vecMoveAmount		= vecDirection.normalized * vecMoveAmount.magnitude;
		}
		
		Debug.DrawRay(this.gameObject.transform.position, vecDirection.normalized * 30.0f, Color.blue);
			
		float fDist				= Vector3.Distance(vecTarget, this.gameObject.transform.position);
		// A followed target leaves bMoveToTarget on, so the callback can run again on each step
		// spent within range.
		if(fDist <= fStopDist)
		{	
			if(!bFollowTarget)
			{
				bMoveToTarget					= false;
			}
			vecMoveAmount						= Vector2.zero;
			vecDirection						= Vector2.zero;
			fPreviousMaxSpeed					= 0.0f;
			fPreviousAccelationDistance			= 0.0f;

			if(null != OnCallBack)
			{
				OnCallBack();
			}
		}

		if(0 != fAccelation)
		{
			vecMoveAccel					= vecDirection.normalized * fAccelation * Time.fixedDeltaTime;
			// Braking distance is v²/(2a), with a as the per-step speed change. With fAccelation
			// 10 and a 0.02 s step, a = 0.2, and a peak of 2 gives 4/0.4 = 10 units, so braking
			// starts 10 units out.
			float fStartAccel				= (fPreviousMaxSpeed * fPreviousMaxSpeed) / (2 * vecMoveAccel.magnitude);
			if(fDist <= fStartAccel)
			{
				vecMoveAmount				-= vecMoveAccel;
			}
			else
			{
				vecMoveAmount				+= vecMoveAccel;
			}

			if(vecMoveAmount.magnitude > fMaxSpeed)
			{
				vecMoveAmount				= vecDirection.normalized * fMaxSpeed;
			}
			
			// The peak speed is tracked for the braking distance and forgotten once speed falls
			// below 0.1 per step.
			if(vecMoveAmount.magnitude > fPreviousMaxSpeed)
			{
				fPreviousMaxSpeed			= vecMoveAmount.magnitude;
			}
			else if(vecMoveAmount.magnitude < 0.1f)
			{
				fPreviousMaxSpeed			= 0.0f;
			}
		}
		else
		{
			vecMoveAmount					= vecDirection.normalized* fMaxSpeed;
		}

		this.gameObject.transform.Translate(vecMoveAmount, Space.World);
	}
	
	/// <summary>
	/// The Vector3 direction passed in arrives as a Vector2, so its z part is dropped.
	/// </summary>
	void MoveToDirection(Vector2 vecDirection)
	{
		if(0 != fAccelation)
		{
			vecMoveAccel					= vecDirection.normalized * fAccelation * Time.fixedDeltaTime;
			vecMoveAmount					+= vecMoveAccel;
		
			if(vecMoveAmount.magnitude > fMaxSpeed)
			{
				vecMoveAmount				= vecDirection.normalized * fMaxSpeed;
			}
		}
		else
		{
			vecMoveAmount					= vecDirection.normalized * fMaxSpeed;
		}
		
		// Axis locks act after the cap: direction (0.6,0.8) at fMaxSpeed 10 gives (6,8), and
		// locking x leaves a speed of 8.
		if(!bXAxis)
		{
			vecMoveAmount.x = 0.0f;
		}
		if(!bYAxis)
		{
			vecMoveAmount.y = 0.0f;
		}
		
		this.gameObject.transform.Translate(vecMoveAmount, Space.World);
	}

	void RotateObject(Vector3 vecMoveAmount)
	{
		float fSign				= Mathf.Sign(vecMoveAmount.x);
		// The angle is measured from straight down and signed by x, so moving right gives +90 on
		// z. Mathf.Sign treats 0 as positive, so moving straight up gives +180.
		float fAngle			= fSign * Vector3.Angle(vecMoveAmount, Vector3.down);
		Vector3 vecRotate		= new Vector3(0.0f, 0.0f, fAngle);
		Quaternion quatRotate	= Quaternion.Euler(vecRotate);
		// Each step closes fixedDeltaTime times fRotateionSpeed of the remaining turn, 0.02 at
		// speed 1, so turning slows as it nears the angle.
		this.gameObject.transform.rotation = Quaternion.Lerp(this.gameObject.transform.rotation, quatRotate, Time.fixedDeltaTime * fRotateionSpeed);
	}
	
	void LookAtTarget(Vector3 vecTargetPos)
	{
		float fSign				= Mathf.Sign(vecTargetPos.x - this.gameObject.transform.position.x);
		float fAngle			= fSign * Vector3.Angle(vecTargetPos - this.gameObject.transform.position, Vector3.down);
		Vector3 vecRotate		= new Vector3(0.0f, 0.0f, fAngle);
		Quaternion quatRotate	= Quaternion.Euler(vecRotate);
		this.gameObject.transform.rotation = Quaternion.Lerp(this.gameObject.transform.rotation, quatRotate, Time.fixedDeltaTime * fRotateionSpeed);
	}
}
