using UnityEngine;

/// <summary>
/// A collectable that resets to its authored spot each time it is enabled, then applies a random
/// offset.
/// </summary>
public class SD_Collectables : MonoBehaviour
{
    public Vector3 MaxOffSet;
    public bool RandomStartingRotation;

    private Transform Tr;
    private Vector3 StartRotation, StartPosition;

    private void Awake()
    {
        //save starting position and rotation
        Tr = transform;
        StartRotation = Tr.eulerAngles;
        // Saves the local position so a reused road piece can be moved without losing the
        // collectable's spot on it.
        StartPosition = Tr.localPosition;
    }

    //when enabled
    private void OnEnable()
    {
        //put back at start rotation and position
        ResetCollectable();

        //find random position
        Tr.Translate(Random.Range(-MaxOffSet.x, MaxOffSet.x), Random.Range(-MaxOffSet.y, MaxOffSet.y), Random.Range(-MaxOffSet.z, MaxOffSet.z));

        //if random starting rotation
        if (RandomStartingRotation)
            Tr.Rotate(0, Random.Range(0, 360), 0);

        //change elevation
        if (Random.Range(0, 100) < 33)
            Tr.Translate(0f, -25f, 0f);
    }

    //put back rotation and position
    public void ResetCollectable()
    {
        // World euler angles are restored, not local, so this assumes the parent piece has the
        // same rotation as when Awake ran.
        Tr.eulerAngles = StartRotation;
        Tr.localPosition = StartPosition;
    }
}
