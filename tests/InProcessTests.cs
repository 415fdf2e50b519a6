using System;
using System.IO;
using UnityEngine;

/// <summary>Tests that run the game's parts on the engine stand-in in this process: a fresh engine each test,
/// PlayerPrefs in a file of their own, new for each test run.</summary>
public abstract class InProcessTests : IDisposable
{
    /// <summary>
    /// One file per test run; the Guid keeps separate runs from sharing saved prefs.
    /// </summary>
    static readonly string Prefs = Path.Combine(Path.GetTempPath(), "dm3d-" + Guid.NewGuid() + ".json");

    protected InProcessTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Prefs);
        Engine.Reset();
    }

    public void Dispose() { Engine.Reset(); }
}
