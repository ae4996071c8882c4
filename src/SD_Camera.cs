using UnityEngine;

/// <summary>
/// Follows Target with smoothing: yaw follows the car and roll tilts during drifts. On death, the
/// child camera pulls back and looks at the car.
/// </summary>
public class SD_Camera : MonoBehaviour
{
    //Camera Speed
    public float Speed = 5;

    //Target and Position:
    public Transform Target;
    public Vector3 OffSet;
    Transform Tr;
    Vector3 TargetPosition;

    Vector3 ChildCameraStartPosition; //the starting local position of the camera that will move on gameover
    Transform ChildCamera; //declared here but assigned in Start()

    //Rotation with Rigidbody:
    bool Follow_Mode = true; //default on

    public SD_Car Car;

    float CameraLerp;

    // Start is called before the first frame update
    void Start()
    {
        Tr = transform;
        ChildCamera = Tr.GetChild(0);
        ChildCameraStartPosition = ChildCamera.localPosition;
    }
    // LateUpdate is called once per frame
    void LateUpdate()
    {
        if (Target == null) return;

        //Position:
        TargetPosition = Target.position + OffSet;
        // The camera keeps its own height and only follows the car on X and Z.
        TargetPosition.y = Tr.position.y;

        // At 60 fps with Speed 5 each frame closes about 8% of the gap. At timeScale 0 deltaTime
        // is 0, so the camera freezes.
        Tr.position = Vector3.Lerp(Tr.position, TargetPosition, Time.deltaTime * Speed);

        //Rotation:
        if (Follow_Mode)
        {
            if(Car == null)
            {
                // Unity treats a destroyed SD_Car as null, so after a restart the script is
                // fetched again from the new Target.
                Car = Target.GetComponent<SD_Car>();
            }
            //If player is drifting, camera should also drift, as this is excplicitly for this game we dont need to check for tag.
            if (Car != null && Car.Drifting && !Car.Destroyed)
            {
                //Need to lerp the rotation back and forth depending on the drifting. Need to drift while rotating back to 0
                if (Car.RotateResult.x > 0)
                {
                    // When RotateResult.x is exactly 0, the previous roll target of +30, -30 or 0
                    // is kept.
                    CameraLerp = 30;
                }
                else if(Car.RotateResult.x < 0)
                {
                    CameraLerp = -30;
                }
            }
            else
            {
                CameraLerp = 0;                
            }

            //Here the camera will follow the car on the y axis, but lerp on the z axis while drifting.
            Tr.eulerAngles = new Vector3(0, Mathf.LerpAngle(Tr.eulerAngles.y, Target.eulerAngles.y, Time.deltaTime * Speed), Mathf.LerpAngle(Tr.localEulerAngles.z, CameraLerp, Time.deltaTime * 2));
        }
        else //camera has ended, look at the player on game over
        {
            ChildCamera.LookAt(Target);
            // Local position (0,7,-7) puts the view behind and above the car.
            ChildCamera.localPosition = Vector3.Lerp(ChildCamera.localPosition, new Vector3(0,7,-7), Time.deltaTime * Speed);
        }

    }

    public void DeathMode() //this is called when the player gets destroyed. camera will stop following and instead move back for a good view.
    {
        Follow_Mode = false;
    }
    /// <summary>
    /// Uses ChildCamera, so it needs this component's Start to have run first.
    /// </summary>
    public void FollowMode() //this is called when a game is launched. it will reset positions incase of replay.
    {
        ChildCamera.localPosition = ChildCameraStartPosition;
        ChildCamera.localEulerAngles = new Vector3(45, 0, 0);
        Tr.eulerAngles = Vector3.zero;
        CameraLerp = 0;
        Follow_Mode = true;
    }
}
