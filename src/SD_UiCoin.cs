using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// A pooled UI icon that drifts sideways, then homes on a target or keeps moving, and fades out.
/// </summary>
public class SD_UiCoin : MonoBehaviour
{
    #region effect
    private Image Img;
    private RectTransform Tr;
    private bool Setup;
    private Vector2 Target;
    private float Speed = 100, FallTimer;
    private Color C;
    private float Horizontal;
    #endregion effect
    #region start
    private void Start()
    {
        if (Setup)
            return;
        Setup = true;

        Tr = GetComponent<RectTransform>();
        Img = GetComponent<Image>();
    }
    #endregion start
    #region effect
    //active the effect
    public void EnableCoin(RectTransform Rt, RectTransform Tar)
    {
        //make sure all set
        Start();

        //anchors and positions are the same as the object
        Tr.anchorMax = Rt.anchorMax;
        Tr.anchorMin = Rt.anchorMin;
        // Copies the source's anchors and offset so the icon starts over it.
        Tr.anchoredPosition = Rt.anchoredPosition;

        //target transform should follow target image
        if (Tar != null)
            Target = Tar.position;

        //targeted?
        else
            Target = Vector2.zero;
        
        //basic
        FallTimer = 0;
        C = Img.color;
        // From alpha .75, fading at 0.5 per second, the icon disables after about 1.5 s.
        C.a = .75f;
        Img.color = C;

        //horizontal speed
        Horizontal = Random.Range(-Speed / 3, Speed / 3);
    }

    //animate until slowly dissapear
    private void Update()
    {
        //animate up and towards target eventually
        FallTimer += Time.deltaTime;
        if (FallTimer > .5f)
        {
            //should come back to target coin
            if (Target != Vector2.zero)
                Tr.position = Vector2.Lerp(Tr.position, Target, Time.deltaTime);
        }
        else
            Tr.Translate(Horizontal * Time.deltaTime, -Speed * Time.deltaTime, 0);

        //cannot target coin, so continue falling
        if (FallTimer > .5f && Target == Vector2.zero)
            Tr.Translate(Horizontal * Time.deltaTime, -Speed * Time.deltaTime, 0);

        //slowly disappear
        C = Img.color;
        C.a -= Time.deltaTime/2f;
        Img.color = C;

        //disable when trasparent
        if (C.a <= 0)
            gameObject.SetActive(false);
    }
    #endregion effect
}
