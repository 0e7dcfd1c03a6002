// The start: boots the game like the phone and runs a player's typed commands, from a file or standard input.
using System;
using System.IO;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tableclothpull");
			string commandFile = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) dataDir = args[++i];
				else if (commandFile == null) commandFile = args[i];
			}

			Game game = new Game();
			game.Start(dataDir);
			TextReader input = commandFile != null ? new StreamReader(commandFile) : Console.In;
			string line;
			while (!game.Quitted && (line = input.ReadLine()) != null)
			{
				game.Run(line);
			}
			game.End();
			return 0;
		}
	}
}
