// The start: loads the scene and plays the host's part, running frames from the commands typed on
// standard input, one a line, until the input ends. See README.md.
using System;
using UnityEngine;
using UnityEngine.UI;

Scene.Load();
// One frame runs before the first command is read, so even a show typed first sees the scene after
// a frame.
Frames(1);
string line;
while ((line = Console.ReadLine()) != null)
{
    // Repeated spaces count as one separator and a blank line gives no words, so it is skipped
    // silently.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    string command = words[0];
    // Each command needs its exact word count; wait with no number or an extra word falls through
    // to the unknown-command message. The frames variable declared here is reused by hold.
    if (command == "wait" && words.Length == 2 && int.TryParse(words[1], out int frames))
    {
        Frames(frames);
    }
    else if (command == "hold" && words.Length == 3 && Enum.TryParse(words[1], true, out KeyCode key) && int.TryParse(words[2], out frames))
    {
        Hold(key, frames);
    }
    else if (command == "press" && words.Length == 2 && Enum.TryParse(words[1], true, out key))
    {
        Hold(key, 1);
    }
    else if (command == "click" && words.Length > 1)
    {
        // The path is the rest of the line after the command word, with inner spaces kept, so
        // names such as Main Camera work; it takes the slash form that show prints, as
        // /PlanetInterface/Repair.
        string path = line.Substring(line.IndexOf("click") + 5).Trim();
        Button button = GameObject.Find(path)?.GetComponent<Button>();
        if (button == null)
        {
            Console.WriteLine("no active button at " + path);
        }
        else if (!button.interactable)
        {
            Console.WriteLine(path + " is not interactable");
        }
        else
        {
            button.onClick.Invoke();
            Frames(1);
        }
    }
    else if (command == "show" && words.Length == 1)
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine(PathOf(text.transform) + ": " + text.text);
        }
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            Console.WriteLine("button " + PathOf(button.transform) + (button.interactable ? "" : " (not interactable)"));
        }
        foreach (SpriteRenderer sprite in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
        {
            if (sprite.enabled && sprite.sprite != null)
            {
                // Degrees counterclockwise from facing up.
                double angle = Math.Round(2 * Math.Atan2(sprite.transform.rotation.z, sprite.transform.rotation.w) * 180 / Math.PI);
                // Twice atan2(z, w) lies in (-360, 360]; this folds it into (-180, 180], so 270
                // becomes -90.
                angle = angle > 180 ? angle - 360 : angle <= -180 ? angle + 360 : angle;
                Console.WriteLine(sprite.gameObject.name + " at (" + Math.Round(sprite.transform.position.x, 1) + ", " + Math.Round(sprite.transform.position.y, 1) + ") facing " + angle);
            }
        }
    }
    else
    {
        // Key names are parsed ignoring case, so press space works as well as press Space.
        Console.WriteLine("unknown command: " + line.Trim() + " (commands: wait N, hold KEY N, press KEY, click PATH, show; keys: " + string.Join(", ", Enum.GetNames<KeyCode>()) + ")");
    }
}
Host.Quit();

static void Frames(int count)
{
    for (int i = 0; i < count; i++)
    {
        Host.RunFrame();
    }
}

// With 0 frames the key is held and released again before any frame runs.
static void Hold(KeyCode key, int frames)
{
    Input.Hold(key);
    Frames(frames);
    Input.Release(key);
}

// Joins names from the root down: a Text named Name under Planet1 under Navigation gives
// /Navigation/Planet1/Name.
static string PathOf(Transform transform) => (transform.parent == null ? "" : PathOf(transform.parent)) + "/" + transform.gameObject.name;
