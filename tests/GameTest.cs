// Test base: a fresh world per test, booted through the host as the start command does, with the console captured.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public abstract class GameTest : IDisposable
	{
		protected readonly string Data = Path.Combine(Path.GetTempPath(), "tcp-test-" + Guid.NewGuid().ToString("N"));
		protected Host.Game Game;
		private readonly StringWriter output = new StringWriter();
		private readonly TextWriter console = Console.Out;
		private readonly string lcAll = Environment.GetEnvironmentVariable("LC_ALL");
		private readonly string lang = Environment.GetEnvironmentVariable("LANG");

		// Every test starts on an English device.
		protected GameTest()
		{
			Language("en_US.UTF-8");
			Console.SetOut(output);
			Boot();
		}

		// Starts the program again on the same save folder, as a second launch does.
		protected void Boot()
		{
			Game = new Host.Game();
			Game.Start(Data);
		}

		// Sets the device language as the stand-in reads it; Dispose puts the machine's back.
		protected static void Language(string value)
		{
			Environment.SetEnvironmentVariable("LC_ALL", null);
			Environment.SetEnvironmentVariable("LANG", value);
		}

		protected void Restart()
		{
			Game.End();
			Boot();
		}

		// Runs command lines as a player types them; returns what they printed, game lines included.
		protected string Run(params string[] lines)
		{
			int from = output.GetStringBuilder().Length;
			foreach (string line in lines) Game.Run(line);
			return output.ToString().Substring(from);
		}

		protected string Look()
		{
			return Game.Look();
		}

		protected static T Find<T>(string name) where T : Component
		{
			GameObject go = Host.Game.FindActive(name);
			return go == null ? null : go.GetComponent<T>();
		}

		protected static int Points
		{
			get { return PlayerPrefs.GetInt(Define.SAVE_POINT, 0); }
		}

		public void Dispose()
		{
			Game.End();
			Console.SetOut(console);
			Environment.SetEnvironmentVariable("LC_ALL", lcAll);
			Environment.SetEnvironmentVariable("LANG", lang);
			try { Directory.Delete(Data, true); } catch (IOException) { }
		}
	}
}
