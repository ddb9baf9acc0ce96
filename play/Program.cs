// The start: does the engine's part. Loads "Menu", then reads commands from standard input, one a line,
// until the input ends: wait S, down X Y, move X Y, up, tap X Y, press NAME, show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		// Scenes must be registered and Menu loaded before the first command, since every command
		// acts on the objects of the current scene.
		Scenes.Start();
		string line;
		// Input is read until it ends, and lines holding only spaces are skipped, so Run always
		// gets at least one word.
		while ((line = Console.ReadLine()) != null)
			if (line.Trim().Length > 0) Run(line);
	}

	public static void Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Every word after the command becomes a number, or NaN when it does not parse, so a bad
		// argument fails the guards below: "down 10 x" gives [10, NaN], point is false and the
		// line is reported as malformed.
		var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
		bool point = numbers.Length == 2 && !numbers.Any(float.IsNaN);
		switch (words[0])
		{
			// A negative or NaN duration fails the guard, since NaN >= 0 is false.
			case "wait" when numbers.Length == 1 && numbers[0] >= 0: Engine.Run(numbers[0]); return;
			case "down" when point: Input.Press(numbers[0], numbers[1]); return;
			case "move" when point: Input.Move(numbers[0], numbers[1]); return;
			case "up" when words.Length == 1: Input.Release(); return;
			// One frame runs between press and release, so scripts that poll GetMouseButtonDown
			// see the press before Input.EndFrame clears it.
			case "tap" when point: Input.Press(numbers[0], numbers[1]); Engine.Frame(); Input.Release(); return;
			case "press" when words.Length == 2:
				if (!Press(words[1])) Console.WriteLine($"no {words[1]} button on the screen");
				return;
			case "show" when words.Length == 1: Show(); return;
		}
		Console.WriteLine($"unknown or malformed command: {line}");
	}

	// Clicks an on-screen button as its onClick would.
	static bool Press(string button)
	{
		var gyro = Find<GyroCam>();
		// Each name resolves to a handler only when its component exists in the live scene, and
		// gyro also needs its button object to be active; otherwise click stays null and Press
		// returns false.
		Action click = button switch
		{
			"vr" => Find<EnableCardboard>() is EnableCardboard vr ? vr.CardboardButtonClicked : null,
			"gyro" => gyro != null && gyro.GyroButtonGO.activeSelf ? gyro.SetGyroInput : null,
			"manual" => gyro != null ? gyro.SetManualInput : null,
			"restart" => Find<UI_Restart>() is UI_Restart restart ? restart.Restart : null,
			_ => null
		};
		click?.Invoke();
		return click != null;
	}

	static T Find<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

	// What the screen shows, a line each.
	public static void Show()
	{
		Console.WriteLine($"scene {Engine.SceneName}, time {Time.time:F2}");
		foreach (var component in Engine.Live())
			switch (component)
			{
				case Text text: Console.WriteLine($"text {text.gameObject.name}: {text.text}"); break;
				case Image image: Console.WriteLine($"image {image.gameObject.name}: fill {image.fillAmount:F3}, sprite {image.sprite?.name}"); break;
				case Canvas canvas: Console.WriteLine($"canvas {canvas.gameObject.name}: {(canvas.enabled ? "shown" : "hidden")}"); break;
			}
		Console.WriteLine($"vr mode: {(Cardboard.SDK.VRModeEnabled ? "on" : "off")}");
		Console.WriteLine($"camera rotation: {UnityEngine.Camera.main.transform.rotation.eulerAngles}");
		foreach (var made in Engine.Objects.Where(g => g.cloned))
			Console.WriteLine($"object {made.name} at {made.transform.position}");
	}
}
