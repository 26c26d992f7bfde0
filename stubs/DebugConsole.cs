// Stand-in for DebugConsole, an on-screen log kept out of this project: each line goes to the standard output.
using System;

public class DebugConsole
{
	public static void Log (string message)
	{
		Console.WriteLine (message);
	}
}
