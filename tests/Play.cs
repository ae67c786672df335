using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scenes with a data folder of the test's own, and types lines as a user would.
/// </summary>
public abstract class Play : IDisposable
{
    readonly string data = Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N"));

    protected void Start(string scene)
    {
        Host.Start(scene, data);
    }

    /// <summary>The match with only the two test tanks on a plank that does not tip, once they have landed.</summary>
    protected void StartMatch(params string[] keep)
    {
        Start("Game");
        foreach (string name in new[] { "Spider", "Swinging Spider", "Shifter", "Side Diver", "Laser Boss", "Powerup" }.Except(keep))
            UnityEngine.Object.Destroy(Find(name));
        Get<Rigidbody2D>("Plank").isKinematic = true;
        Run("*50");
    }

    protected static Player One { get { return Get<Player>("Test Tank One"); } }
    protected static Player Two { get { return Get<Player>("Test Tank Two"); } }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Execute(line);
    }

    protected static GameObject Find(string name)
    {
        return EngineHost.Objects.FirstOrDefault(o => o.name == name);
    }

    protected static List<GameObject> All(string name)
    {
        return EngineHost.Objects.Where(o => o.name == name).ToList();
    }

    protected static T Get<T>(string name) where T : Component
    {
        return Find(name).GetComponent<T>();
    }

    protected static string Label(string name)
    {
        return Get<Text>(name).text;
    }

    /// <summary>A copy of the shot prefab that a tank fires, placed at a point.</summary>
    protected static GameObject ShootAt(Vector3 point)
    {
        return UnityEngine.Object.Instantiate(Get<Player>("Test Tank Two")._BulletObject, point - Vector3.up, Quaternion.identity);
    }

    public void Dispose()
    {
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }
}
