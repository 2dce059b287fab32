using System;
using System.IO;
using UnityEngine;

namespace GameHost
{
	/// <summary>
	/// The console start: builds the named scene, runs one frame, then turns each input line into a
	/// command until the input ends, `quit` is typed or the game asks to quit (Application.Quit).
	/// </summary>
	public static class Program
	{
		public const string DefaultScene = "Home";

		public static int Main(string[] args)
		{
			// Scene names may contain spaces ("Level 1"), so every argument is part of the name.
			string scene = args.Length > 0 ? string.Join(" ", args).Trim() : DefaultScene;
			if (scene.Length == 0)
				scene = DefaultScene;
			Run(scene, Console.In, Console.Out);
			return 0;
		}

		/// <summary>
		/// Runs one session on a fresh engine: output goes to the given writer, lines are read from
		/// the given reader. Typed lines are echoed ("> line") unless they come from a terminal, so a
		/// piped session reads as a transcript.
		/// </summary>
		public static void Run(string scene, TextReader input, TextWriter output)
		{
			Engine.Reset();
			Engine.Output = output;
			Engine.SceneBuilder = SceneRegistry.Build;
			Engine.QuitRequested = false;
			bool echo = input != Console.In || Console.IsInputRedirected;

			// `load` builds the scene and runs its first frame.
			Commands.Execute("load " + scene);

			string line;
			while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
			{
				if (echo && line.Trim().Length > 0)
					Engine.Print("> " + line.Trim());
				if (!Commands.Execute(line))
					break;
			}
			output.Flush();
		}
	}
}
