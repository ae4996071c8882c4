/*
 * Spins the object each frame by Rotation degrees per second, optionally on unscaled time so it
 * keeps turning while timeScale is zero.
 */
using UnityEngine;

public class SD_RotateObject : MonoBehaviour
{
    public Vector3 Rotation;
    private Transform Tr;

    public bool UseUnscaledTime;

    private void Start()
    {
        Tr = transform;
    }

    private void Update()
    {
        if (UseUnscaledTime)
            Tr.Rotate(Rotation * Time.unscaledDeltaTime);

        else
            Tr.Rotate(Rotation * Time.deltaTime);
    }
}
