using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	// Does Unity's part: loads the bindings and the scenes, runs the frame loop on the keys read from the input,
	// and prints what a player would see (log lines and the texts on screen).
	public static class Program
	{
		public static int Main()
		{
			Run(Console.In, Console.Out);
			return 0;
		}

		public static void Setup()
		{
			Engine.Reset();
			// Reads bindings.txt beside the executable, one tab-separated binding per line.
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "bindings.txt")))
			{
				string[] f = line.Split('\t');
				// Lines starting with '#' and lines with fewer than two fields are skipped.
				if (line.StartsWith("#") || f.Length < 2)
					continue;
				// A third field is read in the invariant culture, so 0.5 parses whatever the
				// locale. Without a third field the value is 0.
				Engine.Bind(f[0], f[1], f.Length > 2 ? float.Parse(f[2], System.Globalization.CultureInfo.InvariantCulture) : 0f);
			}
			Scenes.Register();
		}

		// One input line a frame: the keys held in it (an empty line holds none); "wait N" runs N frames.
		public static void Run(TextReader input, TextWriter output)
		{
			// Plain log lines print as they are; other types get their type as a prefix.
			Engine.Log = (type, message) => output.WriteLine((type == LogType.Log ? "" : type + ": ") + message);
			Setup();
			var screen = new Screen(output);
			Engine.LoadLevel(0);
			screen.Print();
			string line;
			while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
			{
				string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				int frames;
				// Only an exact "wait N" waits. "wait" alone or "wait x" holds those words as keys
				// for one frame, and "wait 0" runs no frame.
				if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out frames))
					words = new string[0];
				else
					frames = 1;
				Engine.Hold(words);
				for (int i = 0; i < frames && !Engine.QuitRequested; i++)
				{
					Engine.Frame();
					screen.Print();
				}
			}
		}

		// The texts of the visible TextMesh objects, printed when they change.
		class Screen
		{
			readonly TextWriter output;
			string last = "";

			public Screen(TextWriter output) { this.output = output; }

			public void Print()
			{
				var texts = UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)).Cast<TextMesh>()
					.Where(t => t.renderer == null || t.renderer.enabled)
					.Select(t => t.text).Where(t => !string.IsNullOrEmpty(t));
				string now = string.Join(" | ", texts);
				// Unchanged or empty screens print nothing. last is still updated, so a text that
				// disappears and comes back prints again.
				if (now != last && now.Length > 0)
					output.WriteLine("[screen] " + now);
				last = now;
			}
		}
	}
}
