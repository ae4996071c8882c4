using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of world-space bursts and UI coin and score icons; a request is dropped silently when
/// every pooled item is busy.
/// </summary>
public class SD_ParticleManager : MonoBehaviour
{
    public static SD_ParticleManager Instance;

    #region particles
    public ParticleSystem[] PS_Coins, PS_Crates, PS_Explosion;
    public SD_UiCoin[] UI_Coins, UI_Score;
    private ParticleSystem[] TempArray;

    private void Awake()
    {
        //singleton
        Instance = this;
    }
    public enum Particles
    {
        Coins,
        Crates,
        Explosion
    }

    //spawn particle effects in world space
    public void SpawnParticleEffect(Particles Particle, Vector3 pos)
    {
        //store reference particle array
        TempArray = (ParticleSystem[])GetType().GetField("PS_" + Particle).GetValue(this);

        //go through all particle pools
        for (int i = 0; i < TempArray.Length; i++)
        {
            //if not playing
            if (TempArray[i].isEmitting == false)
            {
                //set position
                TempArray[i].transform.position = pos;

                //play particles
                TempArray[i].Play();

                //dont return to loop
                return;
            }
        }
    }
    #endregion particles
    #region uiparticles
    public void SpawnCoinEffect(int CoinAmount, RectTransform Rt, RectTransform Tar)
    {
        StartCoroutine(DelayedCoin(CoinAmount, Rt, Tar));
    }

    private IEnumerator DelayedCoin(int CoinAmount, RectTransform Rt, RectTransform Tar)
    {
        //never go over pool total
        if (CoinAmount >= UI_Coins.Length)
            CoinAmount = UI_Coins.Length - 1;

        //go through loop of amount
        for (int i = 0; i < CoinAmount; i++)
        {
            //go through pool
            for (int j = 0; j < UI_Coins.Length; j++)
            {
                //if pool unused
                if (UI_Coins[j].gameObject.activeSelf == false)
                {
                    //enable coin and position
                    UI_Coins[j].EnableCoin(Rt, Tar);
                    UI_Coins[j].gameObject.SetActive(true);

                    //break out of loop
                    break;
                }
            }

            //wait a couple frames
            yield return new WaitForSeconds(.1f);
        }
    }

    public void SpawnScoreEffect(int CoinAmount, RectTransform Rt, RectTransform Tar)
    {
        StartCoroutine(DelayedScore(CoinAmount, Rt, Tar));
    }

    private IEnumerator DelayedScore(int CoinAmount, RectTransform Rt, RectTransform Tar)
    {
        //go through loop of amount
        for (int i = 0; i < CoinAmount; i++)
        {
            //go through pool
            for (int j = 0; j < UI_Score.Length; j++)
            {
                //if pool unused
                if (UI_Score[j].gameObject.activeSelf == false)
                {
                    //enable coin and position
                    UI_Score[j].EnableCoin(Rt, Tar);
                    UI_Score[j].gameObject.SetActive(true);

                    //break out of loop
                    break;
                }
            }

            //wait a couple frames
            yield return new WaitForSeconds(.1f);
        }
    }
    #endregion uiparticles
}
