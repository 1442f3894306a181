// The start command: boots the game and reads one command a line from standard input, printing
// the text on screen after each command when it has changed. It ends at the end of input or when
// the game quits.
using System;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int i = Array.IndexOf(args, "--stage");
			var host = new GameHost(i >= 0 && i + 1 < args.Length ? args[i + 1] : null);
			string shown = null, line;
			host.Frames(1);
			do
			{
				var screen = host.Screen();
				if (screen != shown) { Console.WriteLine("----\n" + screen); shown = screen; }
				if (host.Quit) break;
				line = Console.ReadLine();
				if (line != null && !host.Command(line)) Console.WriteLine("? unknown command: " + line);
			} while (line != null);
			return 0;
		}
	}
}
