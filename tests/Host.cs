using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's scene is static: tests run one at a time, each on a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Host {

	protected Host() {
		Engine.Reset();
		Layouts.Register();
	}

	protected static void Run(float seconds) {
		for (int i = 0; i < Math.Round(seconds / 0.02f); i++) {
			Engine.Frame(0.02f);
		}
	}

	// The menu, after its first frame.
	protected static void LoadMenu() {
		Application.LoadLevel(0);
		Run(0.02f);
	}

	// Level 1 as the menu loads it, before its first frame.
	protected static void LoadBattle() {
		LoadMenu();
		Application.LoadLevel(1);
	}

	protected static string Output(Action action) {
		TextWriter old = Console.Out;
		var text = new StringWriter();
		Console.SetOut(text);
		try {
			action();
		} finally {
			Console.SetOut(old);
		}
		return text.ToString();
	}
}
