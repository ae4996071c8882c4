/*
 * One row in the challenge list. Three objects show the not finished, finished and claimed states,
 * and the claimed state is saved in PlayerPrefs under the challenge name. SD_Challenges fills in
 * the texts and the challenge and calls SetFinished, and ClaimReward pays the reward once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SD_ChallengeItemUI : MonoBehaviour
{

    public Text Name;
    public Text Description;
    public Text Counter;
    public Text CurrentAndTotal;
    public Text Reward;

    public GameObject Finished;
    public GameObject NotFinished;
    public GameObject Claimed;

    #region challenge
    [HideInInspector]
    public Challenge challenge;

    /// <summary>
    /// A saved claimed flag overrides SET, so a claimed row always shows only the Claimed object.
    /// </summary>
    public void SetFinished(bool SET)
    {
        //visual changes
        Finished.SetActive(SET);
        NotFinished.SetActive(!SET);
        Claimed.SetActive(false);

        //when reward is claimed
        if (PlayerPrefs.GetInt("Challenge_Claimed_" + Name.text) == 1)
        {
            Claimed.SetActive(true);
            Finished.SetActive(false);
            NotFinished.SetActive(false);
        }
    }

    /// <summary>
    /// Pays only when the row is shown as finished and the flag is still 0. The flag is written
    /// before the coins are added, so a second click finds 1 and does nothing.
    /// </summary>
    public void ClaimReward()
    {
        //if unlocked and not yet claimed
        if (Finished.activeSelf)
            if (PlayerPrefs.GetInt("Challenge_Claimed_" + Name.text) == 0)
            {
                //basic stuff
                PlayerPrefs.SetInt("Challenge_Claimed_" + Name.text, 1);
                Claimed.SetActive(true);
                Finished.SetActive(false);
                NotFinished.SetActive(false);

                //sound
                GE_SoundManager.Instance.PlaySound(GE_SoundManager.Instance.Sound_WOF_Reward);

                //reward coins
                GE_GameManager.Instance.AddCoins(challenge.RewardValue);
            }
    }
    #endregion challenge
}
