using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// OnEnable runs before Start and on every re-enable, so an already bought no-ads greys the button
/// whenever it appears. Start registers it so a live purchase can grey it too.
/// </summary>
public class RemoveAds : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        GE_GameManager.Instance.List_RemoveAdsButtons.Add(gameObject); //add this button to the list in the gamemanager, so the button can be disabled if the purchase is bought in the mainmenu.
    }

    void OnEnable()
    {
        if (PlayerPrefs.GetInt("iapnoads") == 1)
        {
            GetComponent<Button>().interactable = false; //If user had already purchased it, we need to disable the buttons.
        }
    }

    public void PurchaseRemoveAds()
    {
        IAP_Manager.Instance.BuyNonConsumable(); //We use the singleton, but this funciton call can be used anywhere on the scene (i think)
    }
}
