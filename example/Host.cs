/*
 * Drives the game the way a player would. The constructor builds the assets, registers both scene
 * builders, loads Menu and plays one frame, so every Start has run before the first action. Do
 * splits a line into words and picks an action by its first word and word count. Tap presses a
 * button found by name and turns failures into text. Show prints a snapshot of the screen and the
 * world, read from live objects and from private fields.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The host's part: starts the game on the Menu scene and plays a player's typed actions.
/// </summary>
public class Host
{
    /// <summary>
    /// Returned for an empty line, an unknown action, or a known one with the wrong word count or a
    /// number that does not parse.
    /// </summary>
    public const string Actions = "actions: tap NAME | axis NAME VALUE | wait SECONDS | lang NAME | show\n";

    public readonly GameAssets assets = new GameAssets();

    public Host()
    {
        Scenes.Register(assets);
        Engine.LoadScene("Menu");
        // Run(0) still plays one frame, since Run never plays fewer than one.
        Engine.Run(0);
    }

    /// <summary>Plays one action and returns what it prints.</summary>
    public string Do(string line)
    {
        // Extra spaces give no empty words; an empty line leaves no words and falls through to the
        // usage text.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var invariant = CultureInfo.InvariantCulture;
        switch (words.Length > 0 ? words[0] : "")
        {
            case "tap" when words.Length == 2:
                return Tap(words[1]);
            // The invariant culture makes axis Vertical 0.5 parse with a dot decimal point under
            // any locale.
            case "axis" when words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, invariant, out float value):
                CrossPlatformInputManager.SetAxis(words[1], value);
                return "";
            // Each frame is Engine.FrameTime long, so wait 1 plays 50 frames.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, invariant, out float seconds):
                Engine.Run(seconds);
                return "";
            // Case is ignored, so lang russian works; the CurrentLanguage setter also raises
            // languageChanged.
            case "lang" when words.Length == 2 && Enum.TryParse(words[1], true, out Language language):
                LocalizationSettings.Instance.CurrentLanguage = language;
                return "";
            case "show" when words.Length == 1:
                return Show();
            default:
                return Actions;
        }
    }

    private static string Tap(string name)
    {
        // If several buttons share the name, the first one FindObjectsOfType returns is pressed.
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        if (button == null) return "no button " + name + " on screen\n";
        if (!button.interactable) return name + " is not interactable\n";
        // An exception from a click handler comes back as its type name and message instead of
        // ending the host's read loop.
        try { button.onClick.Invoke(); }
        catch (Exception e) { return e.GetType().Name + ": " + e.Message + "\n"; }
        return "";
    }

    /// <summary>The screen: every active text, picture, slider and button, then the world.</summary>
    public static string Show()
    {
        var screen = new StringBuilder("scene " + Engine.SceneName + "\n");
        foreach (MonoBehaviour c in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            string shown = c switch
            {
                Text t => "text " + t.name + ": " + t.text,
                TextMeshProUGUI t => "text " + t.name + ": " + t.text,
                Image i => "picture " + i.name + ": " + i.sprite,
                Slider s => "slider " + s.name + ": " + s.value.ToString("0.00", CultureInfo.InvariantCulture),
                Button b => "button " + b.name + (b.interactable ? "" : " (off)"),
                _ => null,
            };
            if (shown != null) screen.Append("  " + shown + "\n");
        }
        foreach (PlayerInstance player in UnityEngine.Object.FindObjectsOfType<PlayerInstance>())
        {
            // _instance is PlayerInstance's private model object. Before the model exists the null
            // checks leave skin null, so the line prints an empty colour and texture none.
            Material skin = Engine.Get<GameObject>(player, "_instance")?.GetComponentInChildren<Renderer>().sharedMaterials[0];
            screen.Append("  model: " + skin?.color + ", texture " + (skin?.mainTexture?.name ?? "none") + "\n");
        }
        foreach (MovementController mover in UnityEngine.Object.FindObjectsOfType<MovementController>())
        {
            Vector3 forward = mover.transform.forward;
            // Heading in degrees from +z toward +x, shifted into 0 to 360: forward (1, 0, 0) gives
            // 90, (0, 0, -1) gives 180, and (-1, 0, 0) gives -90 + 360 = 270.
            double heading = (Math.Atan2(forward.x, forward.z) * 180 / Math.PI + 360) % 360;
            // GrabController's private _current is the held pick-up, and it is null when nothing
            // is held.
            PickUp held = Engine.Get<PickUp>(mover.GetComponent<GrabController>(), "_current");
            screen.Append("  player " + mover.transform.position + " heading " + heading.ToString("0", CultureInfo.InvariantCulture)
                + ", speed " + mover.GetComponentInChildren<Animator>().GetFloat("Speed").ToString("0.0", CultureInfo.InvariantCulture)
                + ", holding " + (held == null ? "nothing" : held.name) + "\n");
        }
        foreach (ConveyorController belt in UnityEngine.Object.FindObjectsOfType<ConveyorController>())
        {
            // Only Item objects that are in the belt's private _controlledMovables list are
            // printed, each with its z to one decimal.
            var items = UnityEngine.Object.FindObjectsOfType<Item>().Where(Engine.Get<System.Collections.IList>(belt, "_controlledMovables").Contains);
            screen.Append("  " + belt.name + ":" + string.Concat(items.Select(i => " " + i.name + " z " + i.transform.position.z.ToString("0.0", CultureInfo.InvariantCulture))) + "\n");
        }
        foreach (Camera camera in UnityEngine.Object.FindObjectsOfType<Camera>())
            screen.Append("  camera " + camera.transform.position + "\n");
        return screen.ToString();
    }
}
