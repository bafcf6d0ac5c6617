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

	public Play(params string[] commands) : this(null, commands) { }

	/// setup runs on fresh default settings, before the game starts.
	public Play(Action setup, params string[] commands)
	{
		EngineHost.Reset();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "pool-tests-" + Guid.NewGuid() + ".txt");
		StorageManager.Reset();
		setup?.Invoke();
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

	/// Runs game seconds until the condition holds: the computer thinks on a worker thread in real time.
	public void WaitUntil(Func<bool> condition, int realSeconds = 60)
	{
		DateTime end = DateTime.Now.AddSeconds(realSeconds);
		while (!condition() && DateTime.Now < end) Do("wait 1");
		Do("wait 15");
	}

	void Run(Action action)
	{
		TextWriter previous = System.Console.Out;
		System.Console.SetOut(output);
		try { action(); }
		finally { System.Console.SetOut(previous); }
	}
}
