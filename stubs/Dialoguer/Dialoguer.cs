// Stand-in for Dialoguer: Dialoguer, runs the game's dialogues (read from Data/dialogues.txt) phase by phase.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Dialoguer
{
	private const string DataPath = "Data/dialogues.txt";
	private const string EndLabel = "end";

	private static DialoguerEvents mEvents = new DialoguerEvents();
	private static Dictionary<string, List<DialoguerPhase>> dialogues;

	private static List<DialoguerPhase> current;
	private static int phaseIndex;
	private static DialoguerCallback currentCallback;

	static Dialoguer()
	{
		Engine.Resetting += () =>
		{
			mEvents = new DialoguerEvents();
			current = null;
			currentCallback = null;
		};
	}

	public static DialoguerEvents events
	{
		get { return mEvents; }
	}

	/// <summary>Reads the dialogue data (done once; starting a dialogue does it too if needed).</summary>
	public static void Initialize()
	{
		if (dialogues == null)
		{
			string data = Engine.ReadData(DataPath);
			if (data == null) throw new InvalidOperationException(DataPath + " is missing.");
			dialogues = Parse(data);
		}
	}

	/// <summary>
	/// Starts the dialogue (a running one is dropped): raises onStarted, then onTextPhase with its
	/// first phase. The callback runs after onEnded once the dialogue has gone past its end.
	/// </summary>
	public static void StartDialogue(DialoguerDialogues dialogue, DialoguerCallback callback)
	{
		Initialize();
		List<DialoguerPhase> phases;
		if (!dialogues.TryGetValue(dialogue.ToString(), out phases))
		{
			throw new ArgumentException("No dialogue [" + dialogue + "] in " + DataPath + ".");
		}

		current = phases;
		currentCallback = callback;
		mEvents.RaiseStarted();
		GoTo(0);
	}

	/// <summary>Continues a phase without answers (on one with answers, takes the first).</summary>
	public static void ContinueDialogue()
	{
		ContinueDialogue(0);
	}

	/// <summary>Moves on from the current phase; a phase with answers goes where the chosen one leads.</summary>
	public static void ContinueDialogue(int choice)
	{
		if (current == null) return;

		DialoguerPhase phase = current[phaseIndex];
		if (phase.targets != null && choice >= 0 && choice < phase.targets.Length)
		{
			GoTo(phase.targets[choice]);
		}
		else
		{
			GoTo(phase.next);
		}
	}

	/// <summary>Shows the phase at index, or ends the dialogue when there is none.</summary>
	private static void GoTo(int index)
	{
		if (index >= 0 && index < current.Count)
		{
			phaseIndex = index;
			DialoguerPhase phase = current[index];
			mEvents.RaiseTextPhase(new DialoguerTextData(phase.text, phase.choices));
			return;
		}

		DialoguerCallback callback = currentCallback;
		current = null;
		currentCallback = null;
		mEvents.RaiseEnded();
		if (callback != null) callback();
	}

	/// <summary>
	/// Reads the data: "[Name]" starts a dialogue, every other line is a phase
	/// ("text", "text -> label" or "text | answer -> label | answer -> label"), "*label" names the
	/// phase below it, "end" is the label past the last phase; blank lines and "#" lines are skipped.
	/// </summary>
	private static Dictionary<string, List<DialoguerPhase>> Parse(string data)
	{
		Dictionary<string, List<DialoguerPhase>> result = new Dictionary<string, List<DialoguerPhase>>();
		string name = null;
		List<string> lines = new List<string>();
		Dictionary<string, int> labels = new Dictionary<string, int>();

		foreach (string raw in data.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;

			if (line.StartsWith("[") && line.EndsWith("]"))
			{
				if (name != null) result[name] = BuildPhases(name, lines, labels);
				name = line.Substring(1, line.Length - 2).Trim();
				lines = new List<string>();
				labels = new Dictionary<string, int>();
			}
			else if (name == null)
			{
				throw new FormatException(DataPath + ": \"" + line + "\" comes before the first [Name].");
			}
			else if (line.StartsWith("*"))
			{
				labels[line.Substring(1).Trim()] = lines.Count;
			}
			else
			{
				lines.Add(line);
			}
		}
		if (name != null) result[name] = BuildPhases(name, lines, labels);
		return result;
	}

	private static List<DialoguerPhase> BuildPhases(string name, List<string> lines, Dictionary<string, int> labels)
	{
		labels[EndLabel] = lines.Count;
		List<DialoguerPhase> phases = new List<DialoguerPhase>();

		for (int i = 0; i < lines.Count; i++)
		{
			string[] parts = lines[i].Split('|');
			DialoguerPhase phase = new DialoguerPhase();
			phase.next = i + 1;

			string target;
			phase.text = SplitTarget(parts[0], out target);
			if (target != null) phase.next = Resolve(name, labels, target);

			if (parts.Length > 1)
			{
				phase.choices = new string[parts.Length - 1];
				phase.targets = new int[parts.Length - 1];
				for (int c = 1; c < parts.Length; c++)
				{
					phase.choices[c - 1] = SplitTarget(parts[c], out target);
					phase.targets[c - 1] = (target != null) ? Resolve(name, labels, target) : i + 1;
				}
			}
			phases.Add(phase);
		}
		return phases;
	}

	/// <summary>Splits "text -> label" into its text and label (null when there is no arrow).</summary>
	private static string SplitTarget(string part, out string target)
	{
		int arrow = part.LastIndexOf("->", StringComparison.Ordinal);
		if (arrow < 0)
		{
			target = null;
			return part.Trim();
		}
		target = part.Substring(arrow + 2).Trim();
		return part.Substring(0, arrow).Trim();
	}

	private static int Resolve(string name, Dictionary<string, int> labels, string label)
	{
		int index;
		if (!labels.TryGetValue(label, out index))
		{
			throw new FormatException(DataPath + ": [" + name + "] has no label *" + label + ".");
		}
		return index;
	}
}
