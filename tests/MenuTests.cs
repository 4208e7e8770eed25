/*
 * xUnit tests for the start-up and menu scripts: the default save, the intro movie, the main_menu
 * states, the loading screens and the on-screen GUI button. Menu tests load main_menu with Scene,
 * then either press keys or set the static Main_Menu.currentState directly through Go. They check
 * the resulting state, Application.loadedLevelName or PlayerPrefs. Press here holds its keys for
 * one frame and then releases them, so nothing stays held into the next step.
 */
using UnityEngine;
using Xunit;
using static Main_Menu.MenuState;

public class MenuTests : Game
{
    /// <summary>
    /// Each screen's submenu is on the object named after it plus Object, and its current page is
    /// the material on the one named plus Screen.
    /// </summary>
    static Main_Menu_Submenu Submenu(string screen) => GameObject.Find(screen + "Object").GetComponent<Main_Menu_Submenu>();
    static string Shown(string name) => GameObject.Find(name + "Screen").GetComponent<Renderer>().sharedMaterial.name;
    static void Press(params string[] keys) { Hold(keys); Run(1); Hold(); }
    static void Go(Main_Menu.MenuState state) { Main_Menu.currentState = state; Run(1); }
    // The height on screen of element j of a menu screen, 10 units ahead of its camera.
    static float ScreenY(int j) => 360 + (2 - 0.6f * j) / 10 / 0.57735f * 360;

    [Fact]
    public void MissingSaveBecomesZeroAndASetOneIsKept()
    {
        Obj().AddComponent<Initialize_Game>();
        // The first frame creates save as 0; a save of 3 set afterwards survives the next frame.
        Run(1);
        Assert.True(PlayerPrefs.HasKey("save"));
        Assert.Equal(0, PlayerPrefs.GetInt("save"));
        PlayerPrefs.SetInt("save", 3);
        Run(1);
        Assert.Equal(3, PlayerPrefs.GetInt("save"));
    }

    /// <summary>
    /// A renderer whose material carries a movie of the given length, with PlayMovie on the same
    /// object.
    /// </summary>
    static PlayMovie Movie(float seconds)
    {
        Material screen = Mat("movie");
        screen.mainTexture = new MovieTexture(seconds);
        GameObject g = Obj();
        g.AddComponent<Renderer>().sharedMaterial = screen;
        return g.AddComponent<PlayMovie>();
    }

    [Fact]
    public void TheMovieEndsIntoTheMenuForTheSavedProgress()
    {
        PlayerPrefs.SetInt("save", 2);
        Movie(1);
        // At 50 frames, inside the 1 s movie, nothing is loaded yet; by 70 frames the menu for
        // save 2, main_menu2, is.
        Run(50);
        Assert.Equal("", Application.loadedLevelName);
        Run(20);
        Assert.Equal("main_menu2", Application.loadedLevelName);
    }

    [Fact]
    public void AHeldButtonSkipsTheMovieAndASetLoadLevelIsKept()
    {
        PlayerPrefs.SetInt("save", 5);
        Movie(10).loadLevel = "loading_screen";
        Run(5);
        Assert.Equal("", Application.loadedLevelName);
        // A button held for one frame skips to the loadLevel set. A second movie without one,
        // skipped with Back, loads main_menu5 for save 5.
        Press("Power Menu 1");
        Assert.Equal("loading_screen", Application.loadedLevelName);
        Movie(10);
        Press("Back");
        Assert.Equal("main_menu5", Application.loadedLevelName);
    }

    [Fact]
    public void TitleLeavesOnAnyKeyAndTheCameraGlidesToTheMenuScreen()
    {
        Scene("main_menu");
        // The title waits for a key. After Jump, the camera is between x 0 and 20 half a second
        // in, and at MenuCamera's position after 300 more frames.
        Run(60);
        Assert.Equal(Title, Main_Menu.currentState);
        Press("Jump");
        Assert.Equal(Menu, Main_Menu.currentState);
        Run(30);
        Assert.InRange(Camera.main.transform.position.x, 0.001f, 19.999f);
        Run(300);
        Assert.True(Camera.main.transform.position == Pos("MenuCamera"));
    }

    [Fact]
    public void KeysMoveTheSelectionWithinTheListAndSelectEntersItsState()
    {
        Scene("main_menu");
        Press("Jump");
        Run(300);
        Main_Menu_Submenu menu = Submenu("Menu");
        // Up on the first element stays at 0 rather than wrapping.
        Press("Vertical=1");
        Assert.Equal(0, menu.currentIndex);
        Run(15);
        // Horizontal held for 14 frames, then released, leaves element 2 selected in green and
        // element 1 black.
        Hold("Horizontal=1");
        Run(14);
        Press();
        Assert.Equal(2, menu.currentIndex);
        Assert.Equal(Color.green, menu.menu_elements[2].GetComponent<Renderer>().sharedMaterial.color);
        Assert.Equal(Color.black, menu.menu_elements[1].GetComponent<Renderer>().sharedMaterial.color);
        // Down held for 200 frames stops at the last element, whose Select enters Quit.
        Hold("Vertical=-1");
        Run(200);
        Assert.Equal(menu.menu_elements.Count - 1, menu.currentIndex);
        Press("Select");
        Assert.Equal(Quit, Main_Menu.currentState);
    }

    [Fact]
    public void TheMouseOverAnElementSelectsItAndAClickEntersItsState()
    {
        Scene("main_menu");
        Press("Jump");
        Run(300);
        // For j = 2 the height is 360 + (2 − 1.2) / 10 / 0.57735 × 360 ≈ 409.9 pixels. Pointing
        // there selects element 2, and mouse button 0 enters Level3, where the menu stays 300
        // frames later.
        Input.mousePosition = new Vector3(640, ScreenY(2), 0);
        Run(1);
        Assert.Equal(2, Submenu("Menu").currentIndex);
        Input.SetMouseButton(0, true);
        Run(1);
        Assert.Equal(Level3, Main_Menu.currentState);
        Run(300);
        Assert.Equal(Level3, Main_Menu.currentState);
    }

    [Fact]
    public void BackReturnsToTheTitle()
    {
        Scene("main_menu");
        Go(Options);
        Run(300);
        // Back from Options, after 300 frames, goes to Title.
        Press("Back");
        Assert.Equal(Title, Main_Menu.currentState);
    }

    [Fact]
    public void PlayLevel1AndPlayAllOpenWithTheCutsceneOfLevel1()
    {
        Scene("main_menu");
        PlayerPrefs.SetInt("PlayAll", 1);
        // PlayLevel1 loads opening_cutscene, sets level_01 as the level to load and clears
        // PlayAll; PlayAll loads the same cutscene but sets PlayAll to 1.
        Go(PlayLevel1);
        Assert.Equal("opening_cutscene", Application.loadedLevelName);
        Assert.Equal("level_01", PlayerPrefs.GetString("loading"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayAll"));
        Scene("main_menu");
        Go(PlayAll);
        Assert.Equal("opening_cutscene", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("PlayAll"));
    }

    [Fact]
    public void LaterLevelsLoadOnlyWhenTheSaveAllowsThem()
    {
        Scene("main_menu");
        PlayerPrefs.SetInt("save", 1);
        PlayerPrefs.SetInt("PlayAll", 1);
        // With save 1, PlayLevel3 becomes the Level3 state with no load; with save 2 it loads
        // loading_screen for level_03 and clears PlayAll.
        Go(PlayLevel3);
        Assert.Equal(Level3, Main_Menu.currentState);
        Assert.Equal("main_menu", Application.loadedLevelName);
        PlayerPrefs.SetInt("save", 2);
        Go(PlayLevel3);
        Assert.Equal("loading_screen", Application.loadedLevelName);
        Assert.Equal("level_03", PlayerPrefs.GetString("loading"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayAll"));
    }

    [Fact]
    public void DemoBlocksTheLaterLevelsAndQuitQuits()
    {
        Scene("main_menu");
        // In demo mode even save 5 leaves PlayLevel2 and PlayLevel4 in their Level states, and
        // PlayAll returns to Menu without loading; Quit sets Host.quit.
        GameObject.Find("Main_Menu").GetComponent<Main_Menu>().demo = true;
        PlayerPrefs.SetInt("save", 5);
        Go(PlayLevel2);
        Assert.Equal(Level2, Main_Menu.currentState);
        Go(PlayLevel4);
        Assert.Equal(Level4, Main_Menu.currentState);
        Go(PlayAll);
        Assert.Equal("main_menu", Application.loadedLevelName);
        Assert.Equal(Menu, Main_Menu.currentState);
        Go(Quit);
        Assert.True(Host.quit);
    }

    [Fact]
    public void CreditsReturnToOptionsOnAKeyAfterHalfASecond()
    {
        Scene("main_menu");
        Go(Credits);
        Assert.NotNull(GameObject.Find("CreditsScreen"));
        // Jump right on entry is ignored. After 40 more frames it returns to Options, and the
        // credits screen object is gone one frame later.
        Press("Jump");
        Run(1);
        Assert.Equal(Credits, Main_Menu.currentState);
        Run(40);
        Press("Jump");
        Run(1);
        Assert.Equal(Options, Main_Menu.currentState);
        Run(1);
        Assert.Null(GameObject.Find("CreditsScreen"));
    }

    [Fact]
    public void GalleryEntriesFrom25AreLockedUntilTheirCollectableIsSaved()
    {
        Scene("main_menu");
        Go(Gallery);
        Hold("Horizontal=1");
        // After 405 frames of Right the page shows locked0. Once Collectable1 is saved, 16 more
        // frames show gallery26, and 16 frames of Left show locked0 again.
        Run(405);
        Assert.Equal("locked0", Shown("Gallery"));
        PlayerPrefs.SetInt("Collectable1", 1);
        Run(16);
        Assert.Equal("gallery26", Shown("Gallery"));
        Hold("Horizontal=-1");
        Run(16);
        Assert.Equal("locked0", Shown("Gallery"));
    }

    [Fact]
    public void ScriptAndMusicPagesTurnAndTheMusicPageChangesTheClip()
    {
        Scene("main_menu");
        AudioSource source = GameObject.Find("Main_Menu").GetComponent<AudioSource>();
        Go(Script);
        // 16 frames of Down turn the script to page 1. In Music the source starts on menu_music0,
        // and each page change plays the matching clip: page 1 after 16 frames, page 3 after 60
        // more. Options switches the clip to menu_music4.
        Hold("Vertical=-1");
        Run(16);
        Assert.Equal("script1", Shown("Script"));
        Hold();
        Go(Music);
        Assert.Equal("menu_music0", source.clip.name);
        Hold("Horizontal=1");
        Run(16);
        Assert.Equal("music1", Shown("Music"));
        Assert.Equal("menu_music1", source.clip.name);
        Assert.True(source.isPlaying);
        Run(60);
        Assert.Equal("music3", Shown("Music"));
        Assert.Equal("menu_music3", source.clip.name);
        Go(Options);
        Assert.Equal("menu_music4", source.clip.name);
    }

    [Fact]
    public void ResetSaveClearsProgressOnSelectAndBackReturns()
    {
        Scene("main_menu");
        PlayerPrefs.SetInt("save", 4);
        PlayerPrefs.SetInt("Collectable3", 1);
        Go(ResetSave);
        // Back right after entering is ignored; after 40 frames it returns to Options.
        Press("Back");
        Assert.Equal(ResetSave, Main_Menu.currentState);
        Run(40);
        Press("Back");
        Assert.Equal(Options, Main_Menu.currentState);
        Go(ResetSave);
        Run(40);
        // Select after the delay zeroes save and Collectable3 and loads intro. The default of 1
        // passed to GetInt shows that Collectable3 is set to 0, not deleted.
        Press("Select");
        Assert.Equal(0, PlayerPrefs.GetInt("save"));
        Assert.Equal(0, PlayerPrefs.GetInt("Collectable3", 1));
        Assert.Equal("intro", Application.loadedLevelName);
    }

    [Fact]
    public void LoadingShowsAWordAndLoadsTheLevelNamed()
    {
        PlayerPrefs.SetString("loading", "level_03");
        Renderer r = Obj().AddComponent<Renderer>();
        Loading loading = r.gameObject.AddComponent<Loading>();
        loading.words = Mats(3);
        // One frame loads the level named in the loading key and shows one of the words.
        Run(1);
        Assert.Equal("level_03", Application.loadedLevelName);
        Assert.Contains(r.sharedMaterial, loading.words);
    }

    [Fact]
    public void LoadingAnimationAlternatesEveryFifthOfASecond()
    {
        Renderer r = Obj().AddComponent<Renderer>();
        Loading_Animation a = r.gameObject.AddComponent<Loading_Animation>();
        a.m1 = Mat("1");
        a.m2 = Mat("2");
        // Checks at 13, 26 and 39 frames, about 0.22, 0.43 and 0.65 s, each land in a different
        // fifth of a second.
        Run(13);
        Assert.Same(a.m1, r.sharedMaterial);
        Run(13);
        Assert.Same(a.m2, r.sharedMaterial);
        Run(13);
        Assert.Same(a.m1, r.sharedMaterial);
    }

    [Fact]
    public void AMouseButtonHeldOverTheOnScreenButtonPressesItForAMoment()
    {
        MainCamera();
        GUI_Move button = Obj("Button").AddComponent<GUI_Move>();
        button.gameObject.AddComponent<BoxCollider>();
        // The camera sits at z -10 and the pointer at (640, 360); hovering alone does not press.
        Input.mousePosition = new Vector3(640, 360, 0);
        Run(1);
        Assert.False(button.isPressed);
        // Mouse button 1 held for one frame shows as pressed 5 frames later and as released 10
        // frames after that.
        Input.SetMouseButton(1, true);
        Run(1);
        Input.SetMouseButton(1, false);
        Run(5);
        Assert.True(button.isPressed);
        Run(10);
        Assert.False(button.isPressed);
    }
}
