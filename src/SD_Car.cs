/*
 * Drives the player car forward and steers it around sling posts. Each frame it moves forward at
 * Speed and adds one to GE_GameManager's distance every half second. While Drifting it yaws toward
 * the side of the hooked sling; otherwise it eases back toward the road heading TargetY. Trigger
 * volumes set InRangeSling and add to TargetY. A press starts a drift only with a sling in range
 * and passes the sling to SD_Hook and SD_FollowCar; a release clears the drift in both. Setting
 * Destroyed stops all per-frame work.
 */
using UnityEngine;

public class SD_Car : MonoBehaviour
{
    /// <summary>
    /// Copies of Speed and RotationSpeed taken once in Start, so other code can change the live
    /// values and still restore the originals.
    /// </summary>
    [HideInInspector]
    public float BaseSpeed, BaseRotationSpeed;
    public float Speed = 5, RotationSpeed = 100;
    public SD_Hook Hook;
    public SD_Sling InRangeSling;
    /// <summary>
    /// TargetY is the road heading in degrees that the car eases back to, built up by trigger
    /// volumes. DriftTime is the yaw offset SD_FollowCar adds while drifting.
    /// </summary>
    public float TargetY, DriftTime;
    /// <summary>
    /// Sling position in the car's local space; a positive x means the sling is to the right, so
    /// the car turns with positive yaw and the follower car swings the same way.
    /// </summary>
    public Vector3 RotateResult;
    public SD_FollowCar Car;

    public bool Drifting, Destroyed;

    #region privates
    private Transform Tr;
    private Quaternion TempQuaternion;
    private float Angle, DistanceTimer;

    private bool Setup;
    #endregion privates
    #region setup
    /// <summary>
    /// Repeated calls return early, so the Base values keep the first Speed and RotationSpeed even
    /// if Start is called again later.
    /// </summary>
    public void Start()
    {
        if (Setup)
            return;
        Setup = true;

        BaseSpeed = Speed;
        BaseRotationSpeed = RotationSpeed;

        Tr = transform;
    }
    #endregion setup
    #region update
    private void Update()
    {
        //player destroyed
        if (Destroyed)
            return;

        //stop drifting
        if (Input.GetMouseButtonUp(0))
        {
            // On release, the hook is retracted and SD_FollowCar records its remaining angle to
            // the target, which it uses to blend its catch-up after the drift.
            Drifting = false;
            DriftTime = 0;
            Hook.DisableHook();
            Car.StopDrifting();
        }

        //tap
        if (Input.GetMouseButtonDown(0))
            TapToDrift();

        //add to distance
        DistanceTimer += Time.deltaTime;
        // DistanceTimer resets to zero once it passes 0.5 s, so distance rises about twice per
        // second and any leftover time past 0.5 is dropped.
        if (DistanceTimer > .5f)
        {
            DistanceTimer = 0;
            GE_GameManager.Instance.Distance += 1;
        }

        //move forward
        Tr.Translate(0, 0, Speed * Time.deltaTime);

        //drift
        if (Drifting)
        {
            //rotate depending on target (relative position)
            if (RotateResult.x > 0)
                Tr.Rotate(0, RotationSpeed * Time.deltaTime, 0);
            else
                Tr.Rotate(0, -RotationSpeed * Time.deltaTime, 0);

            //add drifttime (indicator of swerve)
            DriftTime += Time.deltaTime * 100;
            // A tap sets DriftTime to 45 and it then grows by 100 per second, so after 0.3 s it is
            // 75 and from 0.45 s on it stays at 90.
            DriftTime = Mathf.Clamp(DriftTime, 45, 90);
        }
        //not drifting
        else
        {
            //calculate target rotation
            TempQuaternion = Tr.rotation;
            // The target rotation keeps only the yaw TargetY. The car eases toward it only while
            // within 45 degrees, so a larger heading left by a drift is kept.
            TempQuaternion.eulerAngles = new Vector3(0, TargetY, 0);

            //get angle to target rotation
            Angle = Quaternion.Angle(Tr.rotation, TempQuaternion);

            //if angle is smaller than 45 degrees
            if (Angle < 45)
            {
                //rotate
                Tr.eulerAngles = new Vector3(0, Mathf.LerpAngle(Tr.eulerAngles.y, TargetY, Time.deltaTime * 5f));
            }
        }
    }
    #endregion update
    #region collisionchecks
    /// <summary>
    /// One collider can carry any of these tags, and each matching tag runs its own action.
    /// </summary>
    private void OnTriggerEnter(Collider collision)
    {
        //spawn next piece
        if (collision.CompareTag("SpawnNextPiece"))
            GE_GameManager.Instance.SpawnNextPiece(true);

        //set target rotation depending on curved road
        if (collision.CompareTag("SetTargetRotation"))
            TargetY += collision.GetComponent<SD_SetTargetRotation>().TargetY;

        //detect sling
        if (collision.CompareTag("SlingTarget"))
        {
            InRangeSling = collision.GetComponent<SD_Sling>();

            // Entering a new sling while the button is still held re-targets the drift to that
            // sling without a new press.
            if (Drifting)
                TapToDrift();
        }
    }
    /// <summary>
    /// InRangeSling is cleared only when the car leaves that same sling, so leaving an older
    /// overlapping sling does not drop a newer one.
    /// </summary>
    private void OnTriggerExit(Collider collision)
    {
        //leaving sling
        if (collision.CompareTag("SlingTarget"))
            if (InRangeSling == collision.GetComponent<SD_Sling>())
                InRangeSling = null;
    }
    #endregion collisionchecks

    /// <summary>
    /// Does nothing without a sling in range, so a press elsewhere leaves Drifting false. A new
    /// drift always restarts DriftTime at 45.
    /// </summary>
    private void TapToDrift()
    {
        //if im in range of a sling
        if (InRangeSling != null)
        {
            //drift
            Drifting = true;

            //rotation
            RotateResult = Tr.InverseTransformPoint(InRangeSling.transform.position);

            //drifting bonus
            DriftTime = 45;

            //call to other clasess
            Hook.SetHookTarget(InRangeSling.transform.position);
            Car.StartDrifting();
        }
    }
}
