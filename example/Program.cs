using System;

/// <summary>
/// The start: loads the "Menu" scene and runs the game while it reads typed commands, one a line,
/// from standard input (see README).
/// </summary>
public static class Program
{
	public static void Main()
	{
		GameConsole console = new GameConsole();
		console.Start();
		string line;
		while ((line = Console.ReadLine()) != null && console.Execute(line)) { }
	}
}
