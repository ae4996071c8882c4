/*
 * Tracks whether one vehicle is unlocked, saved in PlayerPrefs under the GameObject name plus
 * "_Unlocked". An Unlocked tick in the Inspector writes the key in Awake, Start reloads the field
 * from the key, UnlockVehicle writes both, and IsUnlocked reads the key directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SD_VehicleModel : MonoBehaviour
{
    public int Price;
    public bool Unlocked;

    [Tooltip("These wheels will rotate when drifting")]
    public Transform[] FrontWheels;

    [Tooltip("particle systems to emit skidmarks")]
    public ParticleSystem[] SkidMarks;

    //save vehicles that start unlocked
    private void Awake()
    {
        if (Unlocked)
            PlayerPrefs.SetInt(transform.name + "_Unlocked", 1);
    }

    private void Start()
    {
        // The key depends on the object's name, so renaming the object reads a different key and
        // the vehicle shows as locked.
        if (PlayerPrefs.GetInt(transform.name + "_Unlocked") == 1)
            Unlocked = true;
        else
            Unlocked = false;
    }

    public void UnlockVehicle()
    {
        PlayerPrefs.SetInt(transform.name + "_Unlocked", 1);
        Unlocked = true;
    }

    public bool IsUnlocked()
    {
        return PlayerPrefs.GetInt(transform.name + "_Unlocked") == 1;
    }
}
