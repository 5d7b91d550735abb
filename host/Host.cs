/*
 * Drives the game from text lines. Start fixes the culture, resets Player, builds the scene and
 * runs one frame. Do then turns each line into a touch, an Escape key or a wait, each of which
 * advances frames through Player, and returns Screen's text. Touch looks for the named enabled
 * button on the newest shown canvas and hands the tap to whichever script that canvas carries.
 * Screen walks the shown canvases depth first and then drains Player.Shown, so each of those
 * messages is printed once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the game: builds the scene, runs frames, turns input lines into
/// touches and keys, and prints the screen.
/// </summary>
public static class Host
{
	public static void Start()
	{
		// Invariant culture keeps the "0.00" formats and float parsing on a decimal point,
		// whatever the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Player.Reset();
		Scene.Build();
		Player.Frame();
	}

	public static void Wait(float seconds)
	{
		// Frames run are seconds / FrameTime, rounded to even on a half. At a frame time of 0.02
		// s, "wait 0.5" runs 25 frames. A zero or negative wait runs none, and the loop stops as
		// soon as the player quits.
		for (int i = (int)Math.Round(seconds / Player.FrameTime); i > 0 && !Player.HasQuit; i--) Player.Frame();
	}

	public static void Key()
	{
		// Always Escape: the rest of a "key" line is ignored.
		Player.DeliverKey(KeyCode.Escape);
		Player.Frame();
	}

	// A tap is a touch down and up; the canvas's script gets what its switch expects.
	public static bool Click(string name) { return Touch(name, true, true); }
	public static bool Press(string name) { return Touch(name, true, false); }
	public static bool Release(string name) { return Touch(name, false, true); }

	static bool Touch(string name, bool down, bool up)
	{
		Button button = null;
		GameObject canvas = null;
		// Searches the newest canvas first and stops at the first match. This leaves canvas on the
		// one that owns the button, so a same-named button on an older canvas underneath never
		// gets the tap.
		for (int i = Canvases().Count - 1; i >= 0 && button == null; i--) {
			canvas = Canvases()[i];
			// The name must match exactly, and a disabled Button component is passed over.
			button = Array.Find(canvas.GetComponentsInChildren<Button>(), b => b.name == name && b.enabled);
		}
		if (button == null) return false;
		// ControlMobile gets down and up separately, so "press", then "wait", then "release" holds
		// a control. Other canvases act only on the up half, so a bare press there still returns
		// true and runs a frame but does nothing.
		ControlMobile controls = canvas.GetComponent<ControlMobile>();
		if (controls != null) {
			if (down) controls.onButtonPressed(name);
			if (up) controls.onButtonReleased(name);
		} else if (up) {
			if (canvas.GetComponent<MenuPrincipal>() != null) canvas.GetComponent<MenuPrincipal>().onButtonClick(name);
			if (canvas.GetComponent<MenuOpciones>() != null) canvas.GetComponent<MenuOpciones>().onClickButton(name);
			if (canvas.GetComponent<FinMision>() != null) canvas.GetComponent<FinMision>().onClickButton(name);
			// This script is given the Button itself rather than its name.
			if (canvas.GetComponent<EligeVehiculo>() != null) canvas.GetComponent<EligeVehiculo>().onButtonPressed(button);
			InGameGUIBehaviour hud = canvas.GetComponent<InGameGUIBehaviour>();
			// The HUD is routed by button name; any other name on it does nothing.
			if (hud != null && name == "Mensaje") hud.HideMensaje();
			if (hud != null && name == "btPausa") hud.ShowSettingsInGame();
		}
		// One frame runs after the handlers, so their effects are already on the following Screen.
		Player.Frame();
		return true;
	}

	// Canvases on screen, oldest first: enabled, and not faded out.
	static List<GameObject> Canvases()
	{
		List<GameObject> shown = new List<GameObject>();
		// Only objects with the default tag are considered; a canvas given another tag is never
		// listed or touchable.
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Untagged")) {
			Canvas canvas = go.GetComponent<Canvas>();
			CanvasGroup group = go.GetComponent<CanvasGroup>();
			// A canvas without a CanvasGroup counts as shown whenever its Canvas is enabled.
			if (canvas != null && canvas.enabled && (group == null || group.alpha > 0)) shown.Add(go);
		}
		return shown;
	}

	/// <summary>Runs one input line and returns what the screen then shows.</summary>
	public static string Do(string line)
	{
		// Splits into at most two parts, so a button name may contain spaces.
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		bool found = true;
		switch (words[0]) {
			case "click": found = Click(arg); break;
			case "press": found = Press(arg); break;
			case "release": found = Release(arg); break;
			case "key": Key(); break;
			// A non-numeric argument makes float.Parse throw out of Do.
			case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			// An empty line, like an unknown command below, returns without printing the screen.
			case "": return "";
			default: return "unknown line: " + line + " (click, press, release NAME; key Escape; wait SECONDS)\n";
		}
		// A missing button still prints the screen after the notice.
		return (found ? "" : "no button " + arg + " on the screen\n") + Screen();
	}

	public static string Screen()
	{
		StringBuilder s = new StringBuilder();
		s.AppendFormat("-- t = {0:0.00} s{1}\n", Time.realtimeSinceStartup, Time.timeScale == 0 ? " (paused)" : "");
		foreach (GameObject canvas in Canvases()) {
			s.Append("[" + canvas.name + "]\n");
			Describe(canvas.transform, s);
		}
		foreach (string box in Player.GuiBoxes) s.Append("box: " + box + "\n");
		foreach (string shown in Player.Shown) s.Append("shows: " + shown + "\n");
		// Cleared after printing, so each shown message appears only once.
		Player.Shown.Clear();
		return s.ToString();
	}

	static void Describe(Transform t, StringBuilder s)
	{
		for (int i = 0; i < t.childCount; i++) {
			Transform child = t.GetChild(i);
			CanvasGroup group = child.GetComponent<CanvasGroup>();
			// continue also skips the child's whole subtree, because the recursion comes after it.
			if (!child.gameObject.activeSelf || (group != null && group.alpha <= 0)) continue;
			Text text = child.GetComponent<Text>();
			Image image = child.GetComponent<Image>();
			RectTransform panel = child as RectTransform;
			if (child.GetComponent<Button>() != null) s.Append("  button " + child.name + "\n");
			if (text != null && text.enabled && text.text != "") s.Append("  " + child.name + ": " + text.text + "\n");
			if (image != null && image.enabled) {
				// overrideSprite takes precedence when it is set.
				Sprite sprite = image.overrideSprite ?? image.sprite;
				s.Append("  image " + child.name + ": " + (sprite != null ? sprite.name : "none"));
				// For example, a fuel bar at 0.35 prints " fill 0.35"; a full image prints no
				// fill.
				if (image.fillAmount < 1) s.AppendFormat(" fill {0:0.00}", image.fillAmount);
				// Only the z angle is printed; a needle turned 30 degrees in the canvas plane
				// prints " angle 30".
				if (child.rotation != Quaternion.identity) s.AppendFormat(" angle {0:0}", child.eulerAngles.z);
				s.Append("\n");
			}
			// These panels' anchored positions are printed so their slides can be followed. panel
			// is the child's RectTransform, or null for a plain Transform.
			if (Array.IndexOf(new[] { "Mision", "Puntos", "Mensaje", "Panel" }, child.name) >= 0) {
				s.Append("  " + child.name + " at " + panel.anchoredPosition + "\n");
			}
			// Recursion after the child's own lines gives a pre-order listing, with every depth at
			// the same indent.
			Describe(child, s);
		}
	}
}
