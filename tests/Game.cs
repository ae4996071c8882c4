using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test launches the scene afresh, as example/ does, with no object, pref or static instance
/// left from another test; it records the log and fails on any script exception.
/// </summary>
public class Game : IDisposable
{
    protected readonly List<string> Log = new List<string>();
    protected readonly string Prefs = Path.GetTempFileName();

    public Game()
    {
        Launch();
    }

    //the scripts' static instances, as a new start of the game finds them
    protected static void ResetScripts()
    {
        foreach (Type t in typeof(GE_GameManager).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly && !f.FieldType.IsValueType && f.FieldType != typeof(string))
                    f.SetValue(null, null);
    }

    protected void Launch()
    {
        ResetScripts();
        Log.Clear();
        Player.Launch(Prefs, (message, trace, type) => Log.Add(message));
        UnityEngine.Random.InitState(1);
    }

    //saves these prefs and launches again, as a player quitting and coming back
    protected void Relaunch(params (string, int)[] prefs)
    {
        foreach ((string key, int value) in prefs)
            PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
        Launch();
    }

    public void Dispose()
    {
        File.Delete(Prefs);
        Assert.Empty(Engine.Errors);
    }

    protected static GE_GameManager GM => GE_GameManager.Instance;
    protected static SD_Car Car => UnityEngine.Object.FindObjectsOfType<SD_Car>().FirstOrDefault(c => c.enabled);
    protected static string Text(string name, int n = 1) => Scene.Find(name, n).GetComponent<Text>().text;
    protected static bool Shown(string name) => Scene.Find(name) != null;
    protected static void Click(string name, int n = 1) => Assert.True(Player.Click(name, n), name);

    //drives on without holding until the car hits a wall, and waits for the level-failed screen
    protected static void Crash()
    {
        Drive(60, () => Car.Destroyed, false);
        Assert.True(Car.Destroyed);
        Player.Wait(2.1f);
    }

    static float Off(SD_Car car) => Quaternion.Angle(car.transform.rotation, Quaternion.Euler(0, car.TargetY, 0));

    //drives for that many seconds, holding at each sling as the player would and letting go once
    //the car heads along the curve; a frame function may stop it early
    protected static void Drive(float seconds, Func<bool> until = null, bool steer = true)
    {
        for (int i = 0; i < seconds * 30 && !(until != null && until()); i++)
        {
            SD_Car car = Car;
            if (car == null || car.Destroyed || !steer)
                Engine.Frame();
            else if (!Input.Finger && car.InRangeSling != null && car.transform.InverseTransformPoint(car.InRangeSling.transform.position).z < 0.5f && Off(car) > 45)
                Player.Hold();
            else if (Input.Finger && Off(car) < 15)
                Player.Release();
            else
                Engine.Frame();
        }
    }
}
