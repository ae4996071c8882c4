using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the Unity player does with the scene: loads it, plays frames, and passes on the player's
/// touches and button presses.
/// </summary>
public static class Player
{
    public static void Launch(string prefsFile, LogCallback log = null)
    {
        Engine.Reset();
        Application.logMessageReceived += log;
        PlayerPrefs.FilePath = prefsFile;
        PlayerPrefs.Load();
        Scene.Build();
        Engine.Load();
        Engine.Frame();
    }

    //a press reaches a button only while it is active and interactable
    public static bool Click(string name, int n = 1)
    {
        GameObject g = Scene.Find(name, n);
        Button button = g == null ? null : g.GetComponent<Button>();
        if (button == null || !button.interactable)
        {
            Console.WriteLine(button == null ? "no button " + name : name + " can't be pressed");
            return false;
        }
        button.onClick.Invoke();
        Engine.Frame();
        return true;
    }

    public static void Hold()
    {
        Input.Finger = true;
        Engine.Frame();
    }

    public static void Release()
    {
        Input.Finger = false;
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30)); i++)
            Engine.Frame();
    }

    //the screen: active panels, texts and buttons, the menu car's model, and during a run the car and the road
    public static string Show()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("panels: " + string.Join(", ", Scene.Panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        GE_GameManager gm = GE_GameManager.Instance;
        if (gm.UI_MainMenu.activeInHierarchy || gm.UI_LevelVehicleSelection.activeInHierarchy)
            s.AppendLine("vehicle: " + Model(gm.MenuCar));
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
            s.AppendLine(t.name + ": " + t.text);
        foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
            s.AppendLine("[" + b.name + "]" + (b.interactable ? "" : " can't be pressed"));
        foreach (SD_Car car in UnityEngine.Object.FindObjectsOfType<SD_Car>().Where(c => c.enabled))
        {
            s.AppendLine(string.Format(CultureInfo.InvariantCulture, "car {5} at x {0:0.0}, z {1:0.0}, heading {2:0}{3}{4}", car.transform.position.x, car.transform.position.z,
                car.transform.eulerAngles.y, car.InRangeSling != null ? ", in a sling's range" : "", car.Destroyed ? ", crashed" : "", Model(car.Car)));
            s.AppendLine("road: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<SD_Street>().SelectMany(p => p.GetComponentsInChildren<MeshRenderer>()).Select(r => r.material.name).Distinct()));
        }
        return s.ToString();
    }

    //the name of the car's active vehicle model, the only one shown
    public static string Model(SD_FollowCar car)
    {
        return car.VehicleModels.Single(m => m.activeSelf).name;
    }
}
