/*
 * Moves a passenger along a chain of waypoints, either getting on or getting off. WalkToTarget
 * picks the start waypoint, records the direction in inGetOnState and computes walkTime.
 * StartWalkToTarget then sets walkToTarget, and from that point Update turns the passenger toward
 * walkPoints[nowPoint] each frame, moves it forward and eases its height toward the ground sampled
 * by SetGroundPosition. Update also plays sounds from SoundsStmosphere and advances nowPoint once
 * the passenger is within 0.3 units. At the last point, or on SkipWalk, FinishWalkToTarget tweens
 * to the final pose, hides or shrinks a passenger that got on, and posts "FreshGoodCount".
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DancePeople : MonoBehaviour {
    /// <summary>
    /// Ordered path. The last element is the destination whose ground position and rotation end the
    /// walk.
    /// </summary>
    public Transform[] walkPoints;
    //---------------------------------
    // Data member:
    //---------------------------------   

    public int nowPoint;
   	/// <summary>
   	/// True while the current walk is a get-on route. WalkToTarget reads the old value before
   	/// replacing it with isGetIn.
   	/// </summary>
   	public bool inGetOnState = true;
    public int groundDetectOffset = 1;

    public float walkForwardSpeed = 1f;
    public float walkUpSpeed = .5f;

    public bool walkToTarget;
    /// <summary>
    /// When a get-on walk ends, the object is deactivated if this is true; otherwise it is shrunk
    /// to 0.01 scale.
    /// </summary>
    public bool disableObjectWhenFinishGetOn;

    public LayerMask groundLayer;

    public float walkTime;
    public Vector3 newTargetPosition;
    public Vector3 forwardTargetPoisiton;
    public Vector3 currentDistanceVector;
    public Collider rayCastCollider;

    /// <summary>
    /// Look-ahead in seconds. Distance ahead is walkForwardSpeed times this, for example 1 times
    /// 0.5 = 0.5 units.
    /// </summary>
    public float detectAdvanceTime = .5f;

    public bool isChild = false;

    // 性别
    public bool isMale = true;

    //---------------------------------
    // Logic functions:
    //---------------------------------
    private bool isWalkForward;
    // Use this for initialization
    void Start()
    {        
        PlayStand();
    }

   

    public void HandUp()
    {		
		GetComponent<Animator>().CrossFade("HandUp", .1f);

		if (!isChild) {

			if(isMale)
			{
				MasterAudio.PlaySound("Male_Hello");
			}
			else
			{
				MasterAudio.PlaySound("Female_Hello");

			}
		}

		else {
			// Random.Range with ints excludes the upper bound, so it returns 0 or 1 and each voice
			// has an even chance.
			if(Random.Range(0,2) == 1)
			{
				MasterAudio.PlaySound("Female_Hello");
			}
			else
			{
				MasterAudio.PlaySound("Male_Hello");
			}
		}





    }

    /// <summary>
    /// Sums horizontal distances from the current position to walkPoints[nowPoint], then between
    /// each later pair of points. For example, segments of 3 and 4 at speed 1 give 7 seconds. The
    /// result is 0 when nowPoint is at or past the end.
    /// </summary>
    public float CaculateWalkTime()
    {
        float distance = 0;
        Vector3 vector = Vector3.zero;

        for (int i = nowPoint; i < walkPoints.Length; i++)
        {
            if (i == nowPoint)
            {
                vector = walkPoints[i].position - transform.position;
            }
            else
            {
                vector = walkPoints[i].position - walkPoints[i - 1].position;
            }
            vector.y = 0;
            distance += vector.magnitude;
        }
        walkTime = distance / walkForwardSpeed;
        return walkTime;
    }

    public void WalkToTarget(Transform[] points, bool isGetIn, bool startWalk)
    {
        walkPoints = points;
        if (isGetIn)
        {
            // A positive local x means the passenger stands on the +x side of the last point. The
            // walk then starts at the inverseGetInPointCount index from where the passenger
            // already is, with no teleport.
            if (walkPoints[walkPoints.Length - 1].InverseTransformPoint(transform.position).x > 0)
            {
                nowPoint = CarParkGameRule.instanse.busRoadInfo.inverseGetInPointCount;
            }
            else
            {
                nowPoint = 0;
                transform.position = walkPoints[0].position;
                // The rotation snaps only when the previous walk was a get-off, because
                // inGetOnState still holds that earlier state here.
                if (!inGetOnState)
                {
                    transform.rotation = walkPoints[nowPoint].rotation;
                }
            }

        }
        else
        {
            nowPoint = 0;
            transform.position = walkPoints[0].position;
            if (!inGetOnState)
            {
                transform.rotation = walkPoints[nowPoint].rotation;
            }

        }
        // Assigned after the branches so the checks above see the previous state.
        inGetOnState = isGetIn;
        CaculateWalkTime();
        // With startWalk false, a caller can read walkTime first and call StartWalkToTarget later.
        if (startWalk) StartWalkToTarget();
    }


    public void SkipWalk()
    {
        if (walkToTarget)
        {
            // Acts only during a walk; it ends the walk with a 0.1 s tween and an instant stand
            // pose.
            FinishWalkToTarget(0.1f, true);
        }
    }

    public void WalkToForward()
    {
        // Once set, Update moves the passenger 10 units per second along its facing, snapped to
        // the ground, separately from the waypoint walk.
        isWalkForward = true;
    }

    public void StartWalkToTarget()
    {
        walkToTarget = true;
        PlayWalk();
        gameObject.SetActive(true);
        if (!disableObjectWhenFinishGetOn)
        {
            // Undoes the 0.01 shrink left by an earlier get-on.
            transform.localScale = Vector3.one;
        }
    }

    [ContextMenu("PlayWalk")]
    public void PlayWalk()
    {
        GetComponent<Animator>().CrossFade("IdleWalk", .1f);
    }

    private void FinishWalkToTarget(float crossFadeTime, bool withoutTween)
    {
        walkToTarget = false;
        if (inGetOnState)
        {
            if (disableObjectWhenFinishGetOn)
            {
                gameObject.SetActive(false);
            }
            else
            {
                transform.localScale = Vector3.one* 0.01f;
            }
        }
        newTargetPosition = GetGroundPosition(walkPoints[walkPoints.Length - 1].position);
        // Both branches tween the same way; withoutTween only picks an instant stand pose over a
        // crossfade. SetUpdate(true) runs the tweens on unscaled time, so Time.timeScale does not
        // affect them.
        if (withoutTween)
        {
            transform.DOMove(newTargetPosition, crossFadeTime).SetUpdate(true);
            transform.DORotate(walkPoints[walkPoints.Length - 1].rotation.eulerAngles, crossFadeTime).SetUpdate(true);
            PlayStand();
        }
        else
        {
            transform.DOMove(newTargetPosition, crossFadeTime).SetUpdate(true);
            transform.DORotate(walkPoints[walkPoints.Length - 1].rotation.eulerAngles, crossFadeTime).SetUpdate(true);
            PlayStand(crossFadeTime);
        }

        NotificationCenter.DefaultCenter.PostNotification(this, "FreshGoodCount");
    }

    private void PlayStand(float crossFadeTime)
    {
        GetComponent<Animator>().CrossFade("IdleStand", crossFadeTime);
    }

    [ContextMenu("PlayStand")]
    private void PlayStand()
    {
        GetComponent<Animator>().Play("IdleStand");
    }

    private void SetSpeed()
    {
        GetComponent<Animator>().speed = 1;
    }


    // Update is called once per frame
    void Update()
    {
        if(isWalkForward)
        {
            Vector3 newPos = transform.position + transform.forward * 10 * Time.deltaTime;
            newPos = GetGroundPosition(newPos);
            transform.position = newPos;
        }
        if (walkToTarget)
        {
            // Facing the waypoint only serves to read its yaw. The rotation is then restored, so
            // the turn is limited to yaw at 300 degrees per second.
            var lastQuaternion = transform.rotation;
            transform.forward = walkPoints[nowPoint].position - transform.position;
            var newForward = new Vector3(0, transform.eulerAngles.y, 0);
            transform.rotation = lastQuaternion;
            
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(newForward), 300 * Time.deltaTime);

           
           

            transform.Translate(0, 0, walkForwardSpeed * Time.deltaTime);
            currentDistanceVector = transform.position - walkPoints[nowPoint].position;
            currentDistanceVector.y = 0;
            // Away from the waypoint, the ground is sampled both under the passenger and ahead,
            // and the higher height wins, so a slope is climbed early. Near the waypoint, the
            // ground under the waypoint is the target.
            if (currentDistanceVector.magnitude > walkForwardSpeed * detectAdvanceTime)
            {
                newTargetPosition = GetGroundPosition(transform.position);
                forwardTargetPoisiton = GetGroundPosition(transform.position + transform.forward * walkForwardSpeed * detectAdvanceTime);
                if (forwardTargetPoisiton.y > newTargetPosition.y)
                {
                    newTargetPosition.y = forwardTargetPoisiton.y;
                }
            }
            else
            {
                newTargetPosition = GetGroundPosition(walkPoints[nowPoint].position);
            }

            // A dead zone of walkUpSpeed times 0.05 (0.025 units at 0.5) stops the height from
            // jittering around the target.
            if (transform.position.y > newTargetPosition.y + walkUpSpeed * 0.05f)
            {
                transform.Translate(0, -walkUpSpeed * Time.deltaTime, 0);
            }
            else if (transform.position.y < newTargetPosition.y - walkUpSpeed * 0.05f)
            {
                transform.Translate(0, walkUpSpeed * Time.deltaTime, 0);
            }
            if (inGetOnState)
            {
                // Get-on sounds fire while heading to the last point and within
                // getOnDistanceOffset of it.
                if (nowPoint == walkPoints.Length - 1 && currentDistanceVector.magnitude <= SoundsStmosphere.Instance.getOnDistanceOffset)
                {
                    SoundsStmosphere.Instance.PlayRandomGetOnSounds();
                }
            }
            else
            {

                // Get-off sounds fire while heading to the second point and at least
                // getOffDistanceOffset from the first.
                if (nowPoint == 1)
                {
                    var distance = transform.position - walkPoints[nowPoint - 1].position;
                    distance.y = 0;
                    if (distance.magnitude >= SoundsStmosphere.Instance.getOffDistanceOffset)
                    {
                        SoundsStmosphere.Instance.PlayRandomGetOffSounds();
                    }
                }
            }
            

            // A 0.3-unit arrival radius advances the index. Passing the last point finishes with a
            // 0.5 s crossfade; on a get-on route, each new waypoint updates the walk animation
            // instead.
            if (currentDistanceVector.magnitude < 0.3f)
            {
                nowPoint++;
                if (nowPoint == walkPoints.Length)
                {
                    FinishWalkToTarget(.5f, false);
                }
                else
                {
                    if(inGetOnState)
                    {
                        CheckUpHillState();
                    }
                }
            }
        }
    }

    void CheckUpHillState()
    {
        // A waypoint whose name contains "UphillWalk" selects the uphill animation; any other
        // waypoint uses the normal walk.
        if (walkPoints[nowPoint].name.Contains("UphillWalk"))
        {
            GetComponent<Animator>().CrossFade("UphillWalk", .5f);
        }
        else
        {
            PlayWalk();
        }
    }
    public Vector3 GetGroundPosition(Vector3 sourcePosition)
    {
        return SetGroundPosition.GetGroundPosition(sourcePosition, groundDetectOffset, groundLayer);
    }

    /// <summary>
    /// True when a path is set and either no walk is running or the current route is a get-off.
    /// </summary>
    public bool HasGetOn()
    {
        if (walkPoints.Length > 0)
        {
            if (!walkToTarget || !inGetOnState)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True only when a path is set, no walk is running and the last route was a get-off.
    /// </summary>
    public bool HasGetOff()
    {
        if (walkPoints.Length > 0)
        {
            if (!walkToTarget && !inGetOnState)
            {
                return true;
            }
        }
        return false;
    }
}
