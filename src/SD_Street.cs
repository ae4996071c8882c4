/*
 * A pooled road piece. It finds its mesh renderers and collectables once, turns every collectable
 * back on each time it is enabled so a reused piece comes back full, and on ChangeLevel gives all
 * its renderers the environment material for the current level.
 */
using UnityEngine;

public class SD_Street : MonoBehaviour
{
    private MeshRenderer[] EnvMats;
    private SD_Collectables[] Collectables;

    [Header("Spawnpoint for next road piece")]
    public Transform Spawnpoint;

    private bool Setup;
    private void Start()
    {
        if (Setup)
            return;
        else
            Setup = true;

        EnvMats = GetComponentsInChildren<MeshRenderer>();
        Collectables = GetComponentsInChildren<SD_Collectables>();
    }

    /// <summary>
    /// OnEnable can run before Start, so it calls Start itself, and the Setup flag keeps the
    /// lookups to a single run.
    /// </summary>
    public void OnEnable()
    {
        Start();

        //enable all collectables
        for (int i = 0; i < Collectables.Length; i++)
            Collectables[i].gameObject.SetActive(true);
    }
    /// <summary>
    /// Game_Level must be a valid index into EnvironmentMaterials.
    /// </summary>
    public void ChangeLevel()
    {
        for (int i = 0; i < EnvMats.Length; i++)
            EnvMats[i].material = GE_GameManager.Instance.EnvironmentMaterials[GE_GameManager.Instance.Game_Level];
    }
}
