/*
 * Drives the game from standard input: each line either clicks the interactable button named after
 * "click" or presses the listed keys for one frame, then runs 49 more frames and prints camera
 * position and fade alpha.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register();
Engine.Load(0);
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    var keys = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (keys.FirstOrDefault() == "click")
    {
        UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == line.Substring(6).Trim() && b.interactable)?.onClick();
        keys = new string[0];
    }
    Engine.Frame(keys.Select(Enum.Parse<KeyCode>).ToArray());
    for (int i = 1; i < 50 && !Engine.quit; i++)
    {
        Engine.Frame();
    }
    Console.WriteLine("camera " + GameObject.Find("Main Camera").transform.position + " fade " + GameObject.Find("Fade").GetComponent<Image>().color.a.ToString("0.##"));
}
