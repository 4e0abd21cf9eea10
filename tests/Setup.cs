using System;
using System.IO;
using UnityEngine;
using Xunit;

// One engine, one frame loop: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine for each test, in a working folder of its own that holds the game's Data/
/// (languages copied, Save/ empty).
/// </summary>
public abstract class EngineTest : IDisposable
{
    static readonly string home = Directory.GetCurrentDirectory();
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        Directory.SetCurrentDirectory(home);
        foreach (var f in Directory.GetFiles("Data", "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(Path.Combine(folder, Path.GetDirectoryName(f)));
            File.Copy(f, Path.Combine(folder, f));
        }
        Directory.CreateDirectory(Path.Combine(folder, "Data/Save"));
        Directory.SetCurrentDirectory(folder);
        Frames.Reset();
        UnityEngine.Random.InitState(7);
        GlobalGame.Language = "English";
        GlobalGame.SensitivityGame = 0.5f;
        GlobalGame.VolumeGame = 1;
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(home);
        Directory.Delete(folder, true);
    }
}
