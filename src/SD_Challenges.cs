/*
 * Runs the challenge list and the completion banner. Start clones one row per Challenge in array
 * order, so row and challenge indexes match. Progress counters are stored in PlayerPrefs under
 * "Challenge_" plus the kind name, for example "Challenge_Crates", and completion flags under
 * "Challenge_" plus the challenge Name. Gameplay code raises a counter and then calls
 * CheckChallenges, which marks newly reached challenges and slides the banner in.
 * OpenChallengeMenu refreshes the progress texts and finished states.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SD_Challenges : MonoBehaviour
{
    public static SD_Challenges Instance;

    #region basic
    public RectTransform UI_Pop;
    public Text ChallangeName;
    public Challenge[] Challenges;

    public SD_ChallengeItemUI ChallengeItemUI;
    private List<SD_ChallengeItemUI> SpawnChallenges = new List<SD_ChallengeItemUI>();
    private GameObject SpawnedUI;
    private bool ShowPop;
    /// <summary>
    /// Counts frames, not seconds: the banner stays for 90 frames, which is three seconds at 30
    /// frames per second.
    /// </summary>
    private int UnscaledTimer;

    private void Awake()
    {
        Instance = this;
        // The banner rests at y 70, hidden, and moves to -50 while shown.
        UI_Pop.anchoredPosition = new Vector2(0, 70);
    }

    private void Start()
    {
        //spawn the challenges at 'start'
        for (int i = 0; i < Challenges.Length; i++)
        {
            // Each new clone becomes the template for the next one, and all clones are placed
            // under the first template's parent.
            ChallengeItemUI = Instantiate(ChallengeItemUI, Vector3.zero, Quaternion.identity, ChallengeItemUI.transform.parent).GetComponent<SD_ChallengeItemUI>();
            ChallengeItemUI.Name.text = Challenges[i].Name;
            ChallengeItemUI.Counter.text = i + "";
            ChallengeItemUI.Reward.text = Challenges[i].RewardValue + "";
            ChallengeItemUI.CurrentAndTotal.text = "0/0";
            ChallengeItemUI.Description.text = Challenges[i].Description;
            ChallengeItemUI.gameObject.SetActive(true);

            ChallengeItemUI.challenge = Challenges[i];

            SpawnChallenges.Add(ChallengeItemUI);
        }
    }

    private void Update()
    {
        //ui overlay position
        if (ShowPop)
        {
            UnscaledTimer++;
            if (UnscaledTimer >= 90)
                ShowPop = false;

            // Vector2.Lerp clamps t to 1, so with t at 2 the banner jumps straight to its target
            // position.
            UI_Pop.anchoredPosition = Vector2.Lerp(UI_Pop.anchoredPosition, new Vector2(0, -50), 2f);
        }
        else
            UI_Pop.anchoredPosition = Vector2.Lerp(UI_Pop.anchoredPosition, new Vector2(0, 70), 2f);
    }
    #endregion basic

    #region openmenu
    /// <summary>
    /// The count shown is clamped to the requirement. For example, with RequiredValue 10 and a
    /// stored count of 14, the row reads "10/10" and the challenge is marked finished.
    /// </summary>
    public void OpenChallengeMenu()
    {
        for (int i = 0; i < SpawnChallenges.Count; i++)
        {
            //set text
            SpawnChallenges[i].CurrentAndTotal.text = Mathf.Clamp(PlayerPrefs.GetInt("Challenge_" + Challenges[i].ChallengeValue), 0, Challenges[i].RequiredValue) + "/" + Challenges[i].RequiredValue;

            //set ui finished or not
            if (PlayerPrefs.GetInt("Challenge_" + Challenges[i].ChallengeValue) >= Challenges[i].RequiredValue)
                PlayerPrefs.SetInt("Challenge_" + Challenges[i].Name, 1);

            //challenge finished
            SpawnChallenges[i].SetFinished(PlayerPrefs.GetInt("Challenge_" + Challenges[i].Name) == 1);
        }
    }
    #endregion openmenu

    #region challenge_event
    //challenge values
    public enum ChallengeValues
    {
        Score,  //in game
        Crates, //in game
        Coins,  //anywhere
        Crashed,//anywhere
    }

    /// <summary>
    /// Checks only challenges of the given kind that are not yet finished. The caller must store
    /// the new counter first, because this method only reads it.
    /// </summary>
    public void CheckChallenges(ChallengeValues Value)
    {
        //for every challenge
        for (int i = 0; i < Challenges.Length; i++)
        {
            //if the challenge value matches the given value
            if (Challenges[i].ChallengeValue == Value)
            {
                //if the challenge is not yet finished
                if (PlayerPrefs.GetInt("Challenge_" + Challenges[i].Name) == 0)
                {
                    //if the value is reached
                    if (PlayerPrefs.GetInt("Challenge_" + Challenges[i].ChallengeValue) >= Challenges[i].RequiredValue)
                    {
                        //set as finished
                        PlayerPrefs.SetInt("Challenge_" + Challenges[i].Name, 1);

                        //ui event when completed
                        ChallengeCompleted(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resetting the timer means a second completion restarts the full 90-frame banner.
    /// </summary>
    public void ChallengeCompleted(int i)
    {
        //sound / visual event
        GE_SoundManager.Instance.PlaySound(GE_SoundManager.Instance.Sound_WOF_Reward);
        ShowPop = true;
        UnscaledTimer = 0;
        ChallangeName.text = Challenges[i].Name;
    }
    #endregion challenge_event
}
/// <summary>
/// RequiredValue is the counter threshold for completion, and RewardValue is the number of coins
/// paid on claim.
/// </summary>
[System.Serializable]
public class Challenge
{
    public string Name, Description;
    public SD_Challenges.ChallengeValues ChallengeValue;
    public int RequiredValue = 1, RewardValue = 1;
}
