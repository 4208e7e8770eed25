// The host's part of the game: builds the scene that the scripts load by name and runs frames of
// 1/60 s on typed input. Each line is "FRAMES [INPUT ...]", with those inputs held: a button name,
// Name=value for an axis, mouse0 / mouse1, mouse=X,Y; "_" stands for a space in a name.
using System;
using System.Linq;
using UnityEngine;

PlayerPrefs.UseFile("PlayerPrefs.txt");
Scenes.Register();
Host.Load(args.Length > 0 ? args[0] : "intro");
string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || !int.TryParse(words[0], out int frames)) continue;
    Input.ReleaseAll();
    foreach (string word in words.Skip(1).Select(w => w.Replace('_', ' ')))
    {
        string[] pair = word.Split('=');
        if (word == "mouse0" || word == "mouse1") Input.SetMouseButton(word[5] - '0', true);
        else if (pair[0] == "mouse")
        {
            float[] xy = pair[1].Split(',').Select(float.Parse).ToArray();
            Input.mousePosition = new Vector3(xy[0], xy[1], 0);
        }
        else if (pair.Length == 2) Input.SetAxis(pair[0], float.Parse(pair[1]));
        else Input.SetButton(word, true);
    }
    Host.Frames(frames);
}
Console.WriteLine("scene " + Application.loadedLevelName);
GameObject player = GameObject.Find("PlayerObject");
if (player != null) Console.WriteLine("player " + player.transform.position);
foreach (var pref in PlayerPrefs.All) Console.WriteLine(pref.Key + " = " + pref.Value);
