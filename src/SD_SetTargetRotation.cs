/*
 * SD_Car reads this on trigger entry and adds TargetY to its own heading.
 */
using UnityEngine;

public class SD_SetTargetRotation : MonoBehaviour
{
    [Header("Add to the auto rotation of the car.")]

    [Tooltip ("This number will be added on top of the current TargetY in SD_Car.cs")]
    public float TargetY;
}
