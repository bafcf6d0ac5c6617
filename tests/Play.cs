using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide host, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start (example/) on typed commands, as a player would, with its own settings file,
/// and collects what it prints.
/// </summary>
public class Play
{
	public readonly GameConsole Console = new GameConsole();
	readonly StringWriter output = new StringWriter();

	public Play(params string[] commands)
	{
		EngineHost.Reset();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "pool-tests-" + Guid.NewGuid() + ".txt");
		StorageManager.Reset();
		Run(() => Console.Start());
		Do(commands);
	}

	/// What has been printed so far.
	public string Output => output.ToString();

	public Play Do(params string[] commands)
	{
		Run(() => { foreach (string command in commands) Console.Execute(command); });
		return this;
	}

	public string Screen() => Console.Screen();

	void Run(Action action)
	{
		TextWriter previous = System.Console.Out;
		System.Console.SetOut(output);
		try { action(); }
		finally { System.Console.SetOut(previous); }
	}
}
