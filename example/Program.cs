// The host program in the engine's place: starts the game at the Home scene and plays the commands
// read from standard input, one a line, each followed by one frame. The tests make the same calls.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.Write(Command(line));
	}

	// Resets the engine and loads Home, as starting the game does.
	public static void Start()
	{
		Engine.Reset();
		Engine.SceneBuilder = Scenes.Build;
		Application.LoadLevel("Home");
		Engine.Frame();
	}

	// Runs one command; returns what it prints.
	public static string Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return "";
		string output = "";
		GameObject target = words.Length > 1 ? Engine.Objects.FirstOrDefault(o => o.name == words[1]) : null;
		float[] numbers = words.Skip(2).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
		if ((words[0] == "tap" && words.Length == 2) || (words[0] == "drag" && words.Length == 6 && !numbers.Any(float.IsNaN)))
		{
			BoxCollider box = target?.GetComponent<BoxCollider>();
			if (target == null)
				return "no active object named " + words[1] + "\n";
			if (box != null && !box.enabled)
				output = words[1] + " takes no touch: its collider is off\n";
			else if (words[0] == "tap")
			{
				target.SendMessage("OnMouseDown");
				target.SendMessage("OnMouseUp");
				target.SendMessage("OnClick");
			}
			else
			{
				Engine.SetMouse(numbers[0], numbers[1]);
				target.SendMessage("OnMouseDown");
				Engine.SetMouse(numbers[2], numbers[3]);
				target.SendMessage("OnMouseDrag");
				target.SendMessage("OnMouseUp");
			}
		}
		else if (words[0] == "key" && words.Length == 2 && words[1] == "escape")
		{
			Engine.HoldKey(KeyCode.Escape);
			return "";
		}
		else if (words[0] == "wait" && words.Length == 2 && numbers.Length == 0 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
		{
			Engine.Run(seconds);
		}
		else if (words[0] == "show" && words.Length == 1)
			output = Show();
		else
			return "unknown command: " + line + " (tap NAME, drag NAME X1 Y1 X2 Y2, key escape, wait SECONDS, show)\n";
		Engine.Frame();
		return output;
	}

	// The scene, what takes touches, each active label and sprite, the ships, enemies, bosses, items and bullets, the
	// URL last opened, whether Quit was called, and the music playing.
	static string Show()
	{
		var text = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		var buttons = Engine.Objects.Where(o => o.GetComponent<BoxCollider>() is BoxCollider box && box.enabled);
		text.Append("touch: " + string.Join(" ", buttons.Select(o => o.name)) + "\n");
		foreach (var go in Engine.Objects)
		{
			if (go.GetComponent<UILabel>() is UILabel label)
				text.Append("label " + go.name + ": " + label.text + "\n");
			if (go.GetComponent<tk2dTextMesh>() is tk2dTextMesh mesh)
				text.Append("label " + go.name + ": " + mesh.text + "\n");
			if (go.GetComponent<UISprite>() is UISprite sprite && sprite.enabled)
				text.Append("sprite " + go.name + ": " + sprite.spriteName + "\n");
			if (go.GetComponent<tk2dClippedSprite>() is tk2dClippedSprite bar)
				text.Append("sprite " + go.name + ": clipped to x " + bar.ClipRect.x.ToString("0.00", CultureInfo.InvariantCulture) + "\n");
			if (go.tag == "Player" || go.tag == "enemy" || go.tag == "boss" || go.tag == "itemEnemy"
				|| go.tag == "bullet" || go.tag == "bulletEnemy")
				text.Append(go.tag + " " + go.name + " at " + go.transform.position + "\n");
		}
		AudioSource music = UnityEngine.Object.FindObjectOfType<TCore.SoundManager>()?.music;
		text.Append("url " + (Engine.LastUrl ?? "none") + "\nquit " + (Engine.QuitCalled ? "yes" : "no") + "\n");
		text.Append("music " + (music != null && music.isPlaying ? music.clip.name : "none") + "\n");
		return text.ToString();
	}
}
