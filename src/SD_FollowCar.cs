/*
 * Moves the visible car model after the invisible Target, which SD_Car drives. While drifting it
 * slides toward the target and faces the target's heading offset by DriftTime. After a drift it
 * blends toward the target in proportion to how far its rotation still differs. SD_Car calls
 * StartDrifting and StopDrifting, which turn the front wheels and the skid effects on and off.
 * Triggers here collect coins, crates and score, and a Death collision or Finish trigger ends the
 * run through one shared Destroyed flag.
 */
using UnityEngine;

public class SD_FollowCar : MonoBehaviour
{
    [HideInInspector]
    public float BaseRotationSpeed;
    public float RotationSpeed = 5f;
    public Transform Target;
    public SD_Car Car;
    public SD_VehicleModel VehicleModel;

    public GameObject[] VehicleModels;

    #region private
    private Transform Tr;
    private bool Destroyed;

    private Vector3 lookPos;
    private Quaternion TempQuaternion;
    /// <summary>
    /// AfterAngle is the angle to the target saved when a drift ends, and it serves as the divisor
    /// that scales the catch-up blend.
    /// </summary>
    private float AfterAngle, Angle, Percentage, PercentageInversed;

    private bool Setup;
    #endregion private

    #region setup
    /// <summary>
    /// Loads the saved vehicle index, which is 0 when nothing is saved, and activates that model.
    /// </summary>
    public void Start()
    {
        if (Setup)
            return;
        Setup = true;

        //setup
        Tr = transform;
        BaseRotationSpeed = RotationSpeed;

        //selected vehicle
        SetSelectedVehicle(PlayerPrefs.GetInt("SelectedVehicle"));
    }
    #endregion setup

    #region update
    private void Update()
    {
        //player destroyed
        if (Destroyed)
            return;

        //calculate target rotation
        lookPos = Target.position - Tr.position;
        // Flattening the direction to the ground plane keeps LookRotation from pitching the car.
        lookPos.y = 0;
        TempQuaternion = Quaternion.LookRotation(lookPos);

        //drifting
        if (Car.Drifting)
        {
            //move towards target
            Tr.position = Vector3.Lerp(Tr.position, Target.position, Time.deltaTime * Car.Speed);

            //target should rotate the car accordingly
            if (Car.RotateResult.x > 0)
                TempQuaternion.eulerAngles = new Vector3(0, Target.transform.eulerAngles.y + Car.DriftTime, 0);
            else
                TempQuaternion.eulerAngles = new Vector3(0, Target.transform.eulerAngles.y - Car.DriftTime, 0);
        }
        //not drifting
        else
        {
            //smoothly follow while rotating to target
            Angle = Quaternion.Angle(Tr.rotation, Target.rotation);
            // Within 20 degrees of the target's rotation it just drives straight at Car.Speed.
            if (Angle < 20)
                Tr.Translate(0, 0, Car.Speed * Time.deltaTime);
            else
            {
                // Example: with AfterAngle 60 and Angle 30, Percentage is 0.5 and
                // PercentageInversed is 0.5, so the pull toward the target and the forward motion
                // each run at half weight. As the angle shrinks, the forward share grows.
                Percentage = Angle / AfterAngle;
                PercentageInversed = (Percentage - 1) * -1;

                Tr.position = Vector3.Lerp(Tr.position, Target.position, Time.deltaTime * Car.Speed * Percentage);
                Tr.Translate(0, 0, Time.deltaTime * Car.Speed * PercentageInversed);
            }
        }

        //rotate
        Tr.rotation = Quaternion.Slerp(Tr.rotation, TempQuaternion, Time.deltaTime * RotationSpeed);
    }
    #endregion update

    #region drifting
    //start drifting (set wheels and vehicle effects)
    public void StartDrifting()
    {
        // Front wheels are turned 60 degrees toward the sling side, matching the sign of
        // RotateResult.x that SD_Car uses for its yaw.
        if (Car.RotateResult.x > 0)
        {
            for (int i = 0; i < VehicleModel.FrontWheels.Length; i++)
                VehicleModel.FrontWheels[i].localEulerAngles = new Vector3(0, 60, 0);
        }
        else
        {
            for (int i = 0; i < VehicleModel.FrontWheels.Length; i++)
                VehicleModel.FrontWheels[i].localEulerAngles = new Vector3(0, -60, 0);
        }

        // Also turns the skid sound on through GE_SoundManager.
        EmitSkidMarks(true);
    }

    //stop drifting (set wheels and vehicle effects and after angle)
    public void StopDrifting()
    {
        //save angle for distance calculation
        AfterAngle = Quaternion.Angle(Tr.rotation, Target.rotation);

        //set wheels
        for (int i = 0; i < VehicleModel.FrontWheels.Length; i++)
            VehicleModel.FrontWheels[i].localEulerAngles = Vector3.zero;

        //end drifting
        EmitSkidMarks(false);
    }
    #endregion drifting
    #region collision
    /// <summary>
    /// Only solid collisions tagged Death destroy the car; trigger volumes are handled separately.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        //destroy
        if (collision.transform.CompareTag("Death"))
            DestroyCar();
    }

    private void OnTriggerEnter(Collider collision)
    {
        //coin
        if (collision.CompareTag("Coin"))
        {
            // The coin is deactivated at once, so it cannot be collected twice, and SD_Street
            // re-enables it when the road piece is enabled again.
            collision.gameObject.SetActive(false);
            GE_SoundManager.Instance.PlaySound(GE_SoundManager.Instance.Sound_Collectable);

            SD_ParticleManager.Instance.SpawnParticleEffect(SD_ParticleManager.Particles.Coins, collision.transform.position);
            SD_ParticleManager.Instance.SpawnCoinEffect(1, GE_GameManager.Instance.UI_CenterPosition, GE_GameManager.Instance.UI_CoinPosition);
            GE_GameManager.Instance.AddCoins(1);
        }

        //distane
        if (collision.CompareTag("AddScore"))
        {
            GE_GameManager.Instance.AddScoreDistance(1);
        }

        //crate
        if (collision.CompareTag("Crate"))
        {
            //disable crate
            collision.gameObject.SetActive(false);

            //challenge
            PlayerPrefs.SetInt("Challenge_" + SD_Challenges.ChallengeValues.Crates, PlayerPrefs.GetInt("Challenge_" + SD_Challenges.ChallengeValues.Crates) + 1);

            //challenge check
            SD_Challenges.Instance.CheckChallenges(SD_Challenges.ChallengeValues.Crates);

            //sound
            GE_SoundManager.Instance.PlaySound(GE_SoundManager.Instance.Sound_Crate);

            //particles
            SD_ParticleManager.Instance.SpawnParticleEffect(SD_ParticleManager.Particles.Crates, collision.transform.position);
            // Two score sprites are spawned 0.1 s apart. With a null target, SD_UiCoin keeps
            // falling and fading instead of flying to a UI element.
            SD_ParticleManager.Instance.SpawnScoreEffect(2, GE_GameManager.Instance.UI_ScorePosition, null);

            //score
            GE_GameManager.Instance.AddScoreDistance(-2);
        }

        //anything tagged as finish
        if (collision.CompareTag("Finish"))
            FinishCar();
    }
    #endregion collision

    #region destroy player
    /// <summary>
    /// Shares the Destroyed flag with FinishCar, so only the first of death or finish runs.
    /// </summary>
    public void DestroyCar()
    {
        //player can only destroy once
        if (Destroyed)
            return;

        Destroyed = true;
        // Also sets SD_Car's flag, so that script stops moving the target and the model freezes.
        Car.Destroyed = true;

        //camera destroy mode
        GE_GameManager.Instance.Cam.DeathMode();

        //sound / particle
        GE_SoundManager.Instance.PlaySound(GE_SoundManager.Instance.Sound_Explotion);
        SD_ParticleManager.Instance.SpawnParticleEffect(SD_ParticleManager.Particles.Explosion, Tr.position);

        //level failed after delay
        GE_GameManager.Instance.DelayedFunction(GE_GameManager.Instance.LevelFailed, 2);

        //sounds
        GE_SoundManager.Instance.EngineSound(false);
        GE_SoundManager.Instance.SkidSound(false);
    }

    //player finished a level (temp)
    public void FinishCar()
    {
        //player can only finish once
        if (Destroyed)
            return;

        // Finishing uses the same freeze path as death but calls ChallengeFinished after 1 second
        // instead of LevelFailed after 2.
        Destroyed = true;
        Car.Destroyed = true;

        //camera death mode
        GE_GameManager.Instance.Cam.DeathMode();

        //go to finish screen
        GE_GameManager.Instance.DelayedFunction(GE_GameManager.Instance.ChallengeFinished, 1);

        //sounds
        GE_SoundManager.Instance.EngineSound(false);
        GE_SoundManager.Instance.SkidSound(false);
    }
    #endregion destroy player

    #region drifting_skidmarks
    //activate effects / skidmarks
    public void EmitSkidMarks(bool SET)
    {
        // The first child of each skid system must hold a ParticleSystem, which is used for the
        // sparks.
        for (int i = 0; i < VehicleModel.SkidMarks.Length; i++)
        {
            //skidmeshes
            ParticleSystem.EmissionModule em = VehicleModel.SkidMarks[i].emission;
            // EmissionModule is a struct that acts as a handle to the system, so setting enabled
            // here changes the particle system itself.
            em.enabled = SET;

            //skidsparks
            em = VehicleModel.SkidMarks[i].transform.GetChild(0).GetComponent<ParticleSystem>().emission;
            em.enabled = SET;
        }

        //enable or disable sound
        GE_SoundManager.Instance.SkidSound(SET);
    }
    #endregion drifting_skidmarks
    #region selected_vehicle
    /// <summary>
    /// Num must be a valid index into VehicleModels, because an index out of range throws before
    /// any model is activated.
    /// </summary>
    public void SetSelectedVehicle(int Num)
    {
        //disable all
        for (int i = 0; i < VehicleModels.Length; i++)
            VehicleModels[i].SetActive(false);

        //enable one
        VehicleModels[Num].SetActive(true);
        // VehicleModel is replaced before EmitSkidMarks runs, so the skid effects are switched off
        // on the newly active model.
        VehicleModel = VehicleModels[Num].GetComponent<SD_VehicleModel>();
        EmitSkidMarks(false);
    }
    #endregion selected_vehicle
}
