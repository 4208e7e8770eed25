// The scenes that the scripts load by name, built in code with the game's own scripts on their
// objects. Materials, textures, clips and movies are blank placeholders: a name, and for clips and
// movies a length (a clip holds a plain tone).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        var scenes = new Dictionary<string, Action>
        {
            ["intro"] = () => { Make("Initialize").AddComponent<Initialize_Game>(); Movie("main_menu"); },
            ["opening_cutscene"] = () => Movie("loading_screen"),
            ["loading_screen"] = LoadingScreen,
        };
        foreach (string menu in new[] { "main_menu", "main_menu1", "main_menu2", "main_menu3", "main_menu4", "main_menu5" })
            scenes[menu] = MainMenu;
        for (int n = 1; n <= 5; n++)
        {
            int level = n;
            scenes["level_0" + n] = () => Level(level);
        }
        foreach (var scene in scenes)
            Host.builders[scene.Key] = () => { Console.WriteLine("loaded " + scene.Key); scene.Value(); };
    }

    static GameObject Make(string name, Vector3 position = default, Transform parent = null)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = position;
        return g;
    }

    static Material Mat(string name)
    {
        var m = new Material(name);
        m.mainTexture = new Texture2D(1, 1) { name = name };
        return m;
    }

    static List<Material> Mats(string name, int count) => Enumerable.Range(0, count).Select(i => Mat(name + i)).ToList();

    static GameObject Quad(string name, Vector3 position, Transform parent, Material m, bool collider = false)
    {
        GameObject g = Make(name, position, parent);
        g.AddComponent<Renderer>().sharedMaterial = m;
        if (collider) g.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.01f);
        return g;
    }

    static T Trigger<T>(string name, Vector3 position, Vector3 size) where T : MonoBehaviour, new()
    {
        GameObject g = Make(name, position);
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        return g.AddComponent<T>();
    }

    static AudioClip Clip(string name, float seconds)
    {
        const int rate = 8000;
        AudioClip clip = AudioClip.Create(name, (int)(seconds * rate), 1, rate, false);
        clip.SetData(Enumerable.Range(0, clip.samples).Select(i => 0.5f * Mathf.Sin(2 * 3.14159f * 440 * i / rate)).ToArray(), 0);
        return clip;
    }

    static List<AudioClip> Clips(string name, int count, float seconds) => Enumerable.Range(0, count).Select(i => Clip(name + i, seconds)).ToList();

    static void Movie(string loadLevel)
    {
        Material screen = Mat("movie");
        screen.mainTexture = new MovieTexture(3) { name = "movie" };
        Quad("Movie", Vector3.zero, null, screen).AddComponent<PlayMovie>().loadLevel = loadLevel;
    }

    static void LoadingScreen()
    {
        GameObject word = Quad("Loading", Vector3.zero, null, Mat("word"));
        word.AddComponent<Loading>().words = Mats("word", 3);
        Loading_Animation dots = Quad("Dots", new Vector3(0, -1, 0), null, Mat("dots")).AddComponent<Loading_Animation>();
        dots.m1 = Mat("dots1");
        dots.m2 = Mat("dots2");
    }

    static void MainMenu()
    {
        string[] screens = { "Title", "Menu", "Level1", "Level2", "Level3", "Level4", "Level5", "Options" };
        Main_Menu.MenuState[][] choices =
        {
            new[] { Main_Menu.MenuState.Menu },
            new[] { Main_Menu.MenuState.Level1, Main_Menu.MenuState.Level2, Main_Menu.MenuState.Level3, Main_Menu.MenuState.Level4, Main_Menu.MenuState.Level5, Main_Menu.MenuState.PlayAll, Main_Menu.MenuState.Options, Main_Menu.MenuState.Quit },
            new[] { Main_Menu.MenuState.PlayLevel1 }, new[] { Main_Menu.MenuState.PlayLevel2 }, new[] { Main_Menu.MenuState.PlayLevel3 },
            new[] { Main_Menu.MenuState.PlayLevel4 }, new[] { Main_Menu.MenuState.PlayLevel5 },
            new[] { Main_Menu.MenuState.Controls, Main_Menu.MenuState.Credits, Main_Menu.MenuState.Gallery, Main_Menu.MenuState.Script, Main_Menu.MenuState.Music, Main_Menu.MenuState.ResetSave },
        };
        GameObject main = Make("Main Camera", new Vector3(0, 0, -10));
        main.tag = "MainCamera";
        main.AddComponent<Camera>();
        GameObject holder = Make("Main_Menu");
        AudioSource track = holder.AddComponent<AudioSource>();
        Main_Menu menu = holder.AddComponent<Main_Menu>();
        for (int i = 0; i < screens.Length; i++)
        {
            Vector3 place = new Vector3(i * 20, 0, -10);
            Camera marker = Make(screens[i] + "Camera", place).AddComponent<Camera>();
            marker.enabled = false;
            typeof(Main_Menu).GetField(screens[i] + "Camera").SetValue(menu, marker);
            Main_Menu_Submenu submenu = Make(screens[i] + "Object", place).AddComponent<Main_Menu_Submenu>();
            typeof(Main_Menu).GetField(screens[i] + "Object").SetValue(menu, submenu.gameObject);
            for (int j = 0; j < choices[i].Length; j++)
            {
                string name = choices[i][j].ToString();
                GameObject element = Quad(name, new Vector3(0, 2 - j * 0.6f, 10), submenu.transform, Mat(name), true);
                element.transform.localScale = new Vector3(2, 0.5f, 1);
                submenu.menu_elements.Add(element);
                submenu.menu_state_elements.Add(choices[i][j]);
            }
        }
        foreach (string overlay in new[] { "Controls", "Credits", "Gallery", "Script", "Music", "Reset" })
            typeof(Main_Menu).GetField(overlay + "Object").SetValue(menu, Quad(overlay + "Screen", new Vector3(140, 0, 0), null, Mat(overlay)));
        menu.gallery = Mats("gallery", 27);
        menu.unlockGallery = Mats("locked", 2);
        menu.script = Mats("script", 3);
        menu.music = Mats("music", 4);
        menu.musicClips = Clips("menu_music", 5, 30);
        // The menu track, playing from the start.
        track.clip = menu.musicClips[4];
        track.loop = true;
        track.Play();
    }

    static void Level(int n)
    {
        Make("Ground", new Vector3(0, -0.5f, 50)).AddComponent<BoxCollider>().size = new Vector3(100, 1, 200);

        GameObject player = Make("PlayerObject", new Vector3(0, 1, 0));
        player.AddComponent<CharacterController>();
        PlayerMove pm = player.AddComponent<PlayerMove>();
        string[] parts = { "head", "body", "legs" };
        for (int p = 0; p < 3; p++)
            for (int k = 1; k <= 3; k++)
            {
                GameObject piece = Make(parts[p] + "0" + k, new Vector3(0, 0.6f - p * 0.6f, 0), player.transform);
                Quad("curve01", Vector3.zero, piece.transform, Mat(piece.name + "_curve"));
                GameObject view = Quad("view", Vector3.zero, piece.transform, Mat(piece.name + "_view"), true);
                view.layer = 20;
                view.GetComponent<BoxCollider>().size = Vector3.one;
                typeof(PlayerMove).GetField(piece.name).SetValue(pm, piece);
            }
        // The pieces worn at the start are available.
        pm.powerup_available[0] = pm.powerup_available[3] = pm.powerup_available[6] = true;
        pm.powerup_camera = Make("PowerupCamera", new Vector3(0, -50, 0)).AddComponent<Camera>();
        for (int i = 0; i < 4; i++) pm.powerup_object[i] = Quad("Powerup" + i, new Vector3(i, 0, 2), pm.powerup_camera.transform, null);
        pm.powerup_materials = Mats("powerup", 11).ToArray();
        for (int i = 0; i < 9; i++) pm.gui2Objects[i] = Quad("Panel" + i, new Vector3(-5, i, 2), pm.powerup_camera.transform, null);
        pm.gui2Materials = Mats("panel", 19).ToArray();
        pm.endLevelAnimations = Mats("walkoff", 5);
        pm.endLevelMoveTowards = Make("EndLevelTarget", new Vector3(0, 1, 60));
        pm.pencil_curves = Make("PencilCurves");
        Material curve = Mat("pencil_curve");
        for (int i = 0; i < 2; i++) Quad("Curve" + i, new Vector3(i * 3, 0, 20), pm.pencil_curves.transform, curve);

        GameObject cam = Make("Main Camera", new Vector3(0, 3, -6));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        TP_Camera tp = cam.AddComponent<TP_Camera>();

        PauseMenuManager pause = Make("PauseMenu", new Vector3(0, -100, 0)).AddComponent<PauseMenuManager>();
        string[] items = { "Resume", "Shadow", "Camera X", "Camera Y", "Camera Move", "Camera Zoom", "Voice", "Music", "Controls", "Main Menu" };
        for (int i = 0; i < items.Length; i++)
        {
            GameObject item = Make(items[i], new Vector3(0, -i * 0.5f, 0), pause.transform);
            item.AddComponent<TextMesh>().text = items[i];
            if (i >= 1 && i <= 8) Make("Value", new Vector3(3, 0, 0), item.transform).AddComponent<TextMesh>();
            pause.menu_items.Add(item);
        }
        pause.controlsCamera = Make("ControlsCamera").AddComponent<Camera>();
        pause.controls2Camera = Make("Controls2Camera").AddComponent<Camera>();
        pm.pauseMenu = pause;
        Make("Shadow", new Vector3(0, 5, 0)).AddComponent<Projector>().gameObject.AddComponent<Shadow_Activate>();

        GameObject music = Make("Music");
        AudioSource source = music.AddComponent<AudioSource>();
        List<AudioClip> clips = Clips("level" + n + "_music", 4, 20);
        source.clip = clips[0];
        source.loop = true;
        MonoBehaviour master = n switch
        {
            1 => music.AddComponent<Level01_Master_Music>(),
            2 => music.AddComponent<Level02_Master_Music>(),
            3 => music.AddComponent<Level03_Master_Music>(),
            4 => music.AddComponent<Level04_Master_Music>(),
            _ => music.AddComponent<Level05_Master_Music>(),
        };
        ((dynamic)master).a = source;
        ((dynamic)master).audioClips = clips;
        OnTriggerChangeMusic change = Trigger<OnTriggerChangeMusic>("MusicTrigger", new Vector3(0, 1, 10), new Vector3(6, 4, 1));
        change.transform.parent = music.transform;
        change.onTriggerState = 1;
        if (n == 2)
        {
            GameObject ambience = Make("Ambience");
            AudioSource wind = ambience.AddComponent<AudioSource>();
            wind.clip = Clip("ambience", 20);
            wind.loop = true;
            wind.volume = 0;
            wind.Play();
            ambience.AddComponent<Level02_Master>().otherSources.Add(wind);
        }

        Trigger_Powerup powerup = Trigger<Trigger_Powerup>("Powerup", new Vector3(0, 1, 5), Vector3.one);
        powerup.p = pm;
        powerup.turn_on = new[] { 7, 4, 5, 2, 8 }[n - 1];
        powerup.turn_off = Make("Particles", Vector3.zero, powerup.transform);
        powerup.turn_off.AddComponent<ParticleSystem>();
        powerup.powerup_texture_ob = Quad("PowerupTexture", Vector3.zero, powerup.transform, Mat("powerup_texture"));
        powerup.powerup_texture_ob2 = Quad("PowerupTexture2", Vector3.zero, powerup.transform, Mat("powerup_texture2"));

        Trigger_Collectable collectable = Trigger<Trigger_Collectable>("Collectable", new Vector3(0, 1, 15), Vector3.one);
        collectable.whichCollectable = n - 1;
        Quad("Gem", Vector3.zero, collectable.transform, Mat("gem"));

        if (n != 4)
        {
            Trigger_EndLevel end = Trigger<Trigger_EndLevel>("EndLevel", new Vector3(0, 1, 30), new Vector3(6, 4, 2));
            end.level = n;
            end.playerMove = pm;
            end.tp_camera = tp;
            return;
        }
        Level04_Master l4 = Trigger<Level04_Master>("Level04", new Vector3(0, 1, 20), new Vector3(6, 4, 2));
        GameObject pencil = Make("Pencil", new Vector3(0, 20, 60));
        AudioSource scratch = pencil.AddComponent<AudioSource>();
        scratch.clip = Clip("pencil", 0.5f);
        scratch.Play();
        l4.pencilCenter = pencil.transform;
        l4.player = player.transform;
        l4.drawingEnvironments = Make("Drawing01").transform;
        l4.drawingEnvironments02 = Make("Drawing02", new Vector3(0, 0, 60)).transform;
        l4.dE02_paper = Quad("Paper", Vector3.zero, l4.drawingEnvironments02, Mat("paper"));
        l4.drawingEnvironments03 = Make("Drawing03", new Vector3(0, 0, 60)).transform;
        l4.mList = Mats("paper", 3);
        l4.a02 = Clip("a02", 2);
        l4.a03 = Clip("a03", 3);
        l4.endLevelCamera = Make("EndLevelCamera", new Vector3(0, 10, 40)).transform;
    }
}
