using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a fresh launch: the host's scenes registered, nothing loaded, the game's
/// static state as at launch. Tests then drive the scenes through the host's typed commands.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
        Scenes.Register();
        GameModeManager.gameMode = GameMode.PlayerVsPlayer;
        GameManager.instance = null;
        Data.Reset();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands) Commands.Run(command);
    }

    protected static GameObject Find(string name) => Engine.Find(name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    protected static string TextOf(string name) => Get<Text>(name).text;
}
