using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The stand-in's scene is static: each test starts from a clean scene and save, and keeps what
// the scripts write to the console.
public abstract class SceneTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Output = new StringWriter();

    protected SceneTest()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        Console.SetOut(Output);
    }

    public void Dispose() => Console.SetOut(console);
}
