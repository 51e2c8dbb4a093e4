using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, as Unity's is, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game at Select as the example does and plays it through the example's input.</summary>
public abstract class Play
{
    protected readonly StringWriter output = new StringWriter();

    protected Play() => Game.Start(output);

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Game.Command(line);
        }
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
}
