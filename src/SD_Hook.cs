using UnityEngine;

/// <summary>
/// Draws the grapple rope from the car to the hook head, reeling it out to the sling or back in.
/// </summary>
public class SD_Hook : MonoBehaviour
{
    public LineRenderer Line;
    public Transform Hook;

    #region variables
    public Vector3 HookTarget;
    public bool Hooked;
    public float HookSpeed = 5f;

    //private
    private Transform Tr;
    #endregion variables

    #region rope
    //setup
    private void Start()
    {
        Tr = transform;
        HookTarget = Tr.position;
    }

    //rope management
    private void Update()
    {
        //hook back when not hooked (inside your vehicle)
        if (!Hooked)
            Hook.localPosition = Vector3.Lerp(Hook.localPosition, Vector3.zero, Time.deltaTime * HookSpeed);

        //hook out when hooked (outside your vehicle) (towards target)
        else
            Hook.position = Vector3.Lerp(Hook.position, HookTarget, Time.deltaTime * HookSpeed);

        //line
        Line.SetPosition(0, Tr.position);
        Line.SetPosition(1, Hook.position);
    }
    #endregion rope

    #region calledfromothers
    //set unhooked
    public void DisableHook()
    {
        Hooked = false;
    }

    //set target and move towards it
    public void SetHookTarget(Vector3 pos)
    {
        // The target keeps the car's height, so the rope stays level with the car.
        HookTarget = new Vector3(pos.x, Tr.position.y, pos.z);
        Hooked = true;
    }
    #endregion calledfromothers
}
