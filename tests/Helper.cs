/*
 * Shared base for the xUnit test classes. The constructor resets Host before each test, and static
 * helpers build objects, materials, clips, cameras and trigger boxes, hold input and advance
 * frames. Run steps Host and then fails the test if Host.errors holds anything. Enter, Leave and
 * Scene all call Run, so they check for errors too. Tests run one at a time because Host, Input
 * and PlayerPrefs are static state that every test shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty stand-in: no scene, settings, input or time.</summary>
public abstract class Game
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this reset runs before every one.
    /// </summary>
    protected Game() { Host.Reset(); }

    protected static GameObject Obj(string name = "o", float x = 0, float y = 0, float z = 0, Transform parent = null)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    protected static Material Mat(string name) => new Material(name);
    protected static List<Material> Mats(int count) => Enumerable.Range(0, count).Select(i => Mat("m" + i)).ToList();
    protected static Texture2D Tex(string name) => new Texture2D(1, 1) { name = name };
    protected static Renderer Rend(GameObject g, string material = "m") { var r = g.AddComponent<Renderer>(); r.sharedMaterial = Mat(material); return r; }

    protected static AudioClip Clip(string name, float seconds, float level = 0.5f)
    {
        // One channel at 1000 samples a second, so 1.5 seconds gives 1500 samples; each sample is
        // level times the sine of its index.
        AudioClip c = AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
        c.SetData(Enumerable.Range(0, c.samples).Select(i => level * Mathf.Sin(i)).ToArray(), 0);
        return c;
    }

    protected static Camera MainCamera(float x = 0, float y = 0, float z = -10)
    {
        GameObject g = Obj("Main Camera", x, y, z);
        // The tag lets Camera.main return this camera.
        g.tag = "MainCamera";
        return g.AddComponent<Camera>();
    }

    /// <summary>A trigger box with the script on it.</summary>
    protected static T Trigger<T>(float x = 0, float y = 0, float z = 0) where T : MonoBehaviour, new()
    {
        GameObject g = Obj(typeof(T).Name, x, y, z);
        g.AddComponent<BoxCollider>().isTrigger = true;
        return g.AddComponent<T>();
    }

    /// <summary>A moving body away from everything; Enter puts it into a trigger.</summary>
    protected static CharacterController Body() => Obj("Body", 0, 100, 0).AddComponent<CharacterController>();
    /// <summary>
    /// Each moves the body and runs one frame so the move is seen; Leave returns it to the height
    /// Body starts at, 100 above the origin.
    /// </summary>
    protected static void Enter(CharacterController body, Component trigger) { body.transform.position = trigger.transform.position; Run(1); }
    protected static void Leave(CharacterController body) { body.transform.position = new Vector3(0, 100, 0); Run(1); }

    protected static void Hold(params string[] inputs)
    {
        // Releasing first makes each call replace what was held, and Hold() with no arguments
        // releases everything. An argument with one '=' sets an axis, so "Vertical=-1" sets
        // Vertical to -1; any other string holds a button of that name.
        Input.ReleaseAll();
        foreach (string i in inputs)
        {
            string[] pair = i.Split('=');
            if (pair.Length == 2) Input.SetAxis(pair[0], float.Parse(pair[1]));
            else Input.SetButton(i, true);
        }
    }

    /// <summary>Runs frames; no script may have thrown.</summary>
    protected static void Run(int frames, float deltaTime = 1 / 60f)
    {
        Host.Frames(frames, deltaTime);
        // Checked after all the frames, so an error in any of them fails the test.
        Assert.Empty(Host.errors);
    }

    /// <summary>Builds a scene of the example, as the game loads it, and starts it.</summary>
    protected static void Scene(string name)
    {
        Scenes.Register();
        Host.Load(name);
        Run(1);
    }

    protected static PlayerMove Player => PlayerMove.Instance;
    protected static Vector3 Pos(string name) => GameObject.Find(name).transform.position;
}
