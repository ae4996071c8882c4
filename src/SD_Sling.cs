/*
 * Marks a sling post that SD_Car detects through trigger callbacks.
 */
using UnityEngine;

public class SD_Sling : MonoBehaviour
{
    public float TargetY;

    private void Start()
    {
    }
}
