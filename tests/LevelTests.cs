/*
 * xUnit tests for level scripts: the level_01 pause menu, the level_04 pencil sequence, each
 * level's music master, the level_02 ambience, voice lines and the single-purpose triggers. Scene
 * tests load a level and drive it with held keys and frames. The others build objects with the
 * Game helpers and move a body into triggers. Music assembles a master with four clips and its
 * triggers, and the music tests read the current source through the master's a field, since a
 * crossfade can replace it. Elapsed time is frames times delta time, so Run(120, 0.1f) is 12
 * seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Game
{
    /// <summary>
    /// Looked up again on each use rather than cached.
    /// </summary>
    static PauseMenuManager Pause => GameObject.Find("PauseMenu").GetComponent<PauseMenuManager>();
    /// <summary>
    /// The text of a menu item's first child, which holds the item's current value.
    /// </summary>
    static string Value(int item) => Pause.menu_items[item].transform.GetChild(0).GetComponent<TextMesh>().text;
    // One accepted key, then the 0.2 s the menu waits before the next.
    static void Press(string key, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Hold(key);
            Run(1);
            Hold();
            // With the held frame, 13 frames at 1/60 s come to about 0.217 s, so the next Press
            // falls after the wait.
            Run(12);
        }
    }

    [Fact]
    public void BackOpensAndClosesThePauseMenuSlidingItInAndOutWhileThePlayerWaits()
    {
        Scene("level_01");
        // After these frames the closed menu sits at x -20.
        Run(15);
        Assert.True(Pos("PauseMenu") == new Vector3(-20, -100, 0));
        Press("Back");
        Assert.True(Pause.active_menu);
        // Three frames after opening, it has slid to x 0.
        Run(3);
        Assert.True(Pos("PauseMenu") == new Vector3(0, -100, 0));
        // Forward held for half a second while paused leaves the player at z 0.
        Hold("Vertical=1");
        Run(30);
        Assert.Equal(0, Pos("PlayerObject").z, 3);
        Hold();
        // Waits out the menu's key delay before Back closes it.
        Run(13);
        Press("Back");
        Assert.False(Pause.active_menu);
        Run(3);
        Assert.True(Pos("PauseMenu") == new Vector3(-20, -100, 0));
    }

    [Fact]
    public void UpAndDownWrapAndSideKeysChangeShowAndSaveTheSettingsWithinTheirBounds()
    {
        Scene("level_01");
        Run(12);
        Press("Back");
        // Up from the first item wraps to item 9, the last, which turns green.
        Press("Vertical=1");
        Assert.Equal(Color.green, Pause.menu_items[9].GetComponent<TextMesh>().color);
        Press("Vertical=-1", 2);
        // Two Downs reach item 1, where one Right shows False and saves shadow as -1.
        Press("Horizontal=1");
        Assert.Equal("False", Value(1));
        Assert.Equal(-1, PlayerPrefs.GetInt("shadow"));
        Press("Vertical=-1", 3);
        // Three more Downs reach item 4; after six Rights, cameraMove shows and saves 1.0, its
        // top.
        Press("Horizontal=1", 6);
        Assert.Equal("1.0", Value(4));
        Assert.Equal(1f, PlayerPrefs.GetFloat("cameraMove"));
        Press("Vertical=-1", 3);
        // After twelve Lefts, item 7 stops at 0.0 and musicVolume is saved as 0.
        Press("Horizontal=-1", 12);
        Assert.Equal("0.0", Value(7));
        Assert.Equal(0f, PlayerPrefs.GetFloat("musicVolume"));
        Press("Vertical=-1");
        // Two Rights on item 8 choose GUI 2, save controls as 2 and swap which controls camera is
        // enabled.
        Press("Horizontal=1", 2);
        Assert.Equal("GUI 2", Value(8));
        Assert.Equal(2, PlayerPrefs.GetInt("controls"));
        Assert.True(Pause.controls2Camera.enabled);
        Assert.False(Pause.controlsCamera.enabled);
    }

    [Fact]
    public void SelectOnTheFirstItemClosesAndOnTheLastLoadsTheSavedMenu()
    {
        Scene("level_01");
        Run(12);
        Press("Back");
        // Select on item 0 closes the menu.
        Press("Select");
        Assert.False(Pause.active_menu);
        // The save is set before reopening, so the last item, reached by wrapping up, loads
        // main_menu3. Select is held without the release frames of Press; one frame is enough for
        // the level to change.
        PlayerPrefs.SetInt("save", 3);
        Press("Back");
        Press("Vertical=1");
        Hold("Select");
        Run(1);
        Assert.Equal("main_menu3", Application.loadedLevelName);
    }

    [Fact]
    public void Level4SequenceRunsThePencilsStagesAndEndsSavingAtLeast4()
    {
        Scene("level_04");
        Transform pencil = GameObject.Find("Pencil").transform;
        TP_Camera tp = Camera.main.GetComponent<TP_Camera>();
        // Before the player is moved, the pencil sits at y 20.
        Run(60);
        Assert.Equal(20, pencil.position.y, 3);
        // After the player is put on Level04's position, 61 frames later the pencil's z is between
        // 205 and 215.
        Player.transform.position = Pos("Level04");
        Run(61);
        Assert.InRange(pencil.position.z, 205, 215);
        // A paper copy that has flown off is never pulled back to the paper scene.
        Transform paper = GameObject.Find("Drawing02").transform;
        var flown = new HashSet<Transform>();
        // At most 4000 frames, about 67 s, stopping as soon as the level changes. A copy counts as
        // flown once it is over 50 units from Drawing02, and any flown copy seen back within 50
        // fails the test.
        for (int i = 0; i < 4000 && Application.loadedLevelName == "level_04"; i++)
        {
            Run(1);
            foreach (Transform copy in paper)
                if (Vector3.Distance(copy.position, paper.position) > 50) flown.Add(copy);
                else Assert.DoesNotContain(copy, flown);
        }
        // At the end some copy has flown, main_menu4 is loaded with save 4, the pencil is above y
        // 250 and tp.move is false.
        Assert.NotEmpty(flown);
        Assert.Equal("main_menu4", Application.loadedLevelName);
        Assert.Equal(4, PlayerPrefs.GetInt("save"));
        Assert.True(pencil.position.y > 250);
        Assert.False(tp.move);
    }

    // A music master on its source, with four clips and a child trigger for each state.
    static (dynamic master, AudioSource first, OnTriggerChangeMusic[] triggers, List<AudioClip> clips) Music<T>(params int[] states) where T : MonoBehaviour, new()
    {
        // The master is dynamic so its a and audioClips fields can be set for any T; a T without
        // them fails at run time. Each clip lasts 300 s, longer than any music test runs; the
        // level 4 one runs about 204 s.
        GameObject g = Obj("Music");
        AudioSource a = g.AddComponent<AudioSource>();
        var clips = Enumerable.Range(0, 4).Select(i => Clip("clip" + i, 300)).ToList();
        a.clip = clips[0];
        dynamic master = g.AddComponent<T>();
        master.a = a;
        master.audioClips = clips;
        // Trigger i sits at z 10 × (i + 1), so two states give triggers at z 10 and 20, and each
        // becomes a child of the music object.
        var triggers = states.Select((s, i) => Trigger<OnTriggerChangeMusic>(0, 0, 10 * (i + 1))).ToArray();
        for (int i = 0; i < states.Length; i++)
        {
            triggers[i].transform.parent = g.transform;
            triggers[i].onTriggerState = states[i];
        }
        return (master, a, triggers, clips);
    }

    [Fact]
    public void Level1MusicCrossfadesToTheStateClipAtTheSettingThenStepsToClip2()
    {
        PlayerPrefs.SetFloat("musicVolume", 0.5f);
        var (m, first, t, clips) = Music<Level01_Master_Music>(1);
        Run(1);
        // 0.35 is 0.7 times the saved 0.5.
        Assert.Equal(0.35f, first.volume, 3);
        Enter(Body(), t[0]);
        Run(30);
        // The first source compares equal to null once destroyed, so the crossfade leaves a new
        // source in m.a, playing clips[1] at the same volume.
        AudioSource now = m.a;
        Assert.True(first == null);
        Assert.Same(clips[1], now.clip);
        Assert.Equal(0.35f, now.volume, 3);
        Assert.True(now.isPlaying);
        // Another 12 s at 0.1 s a frame steps the music on to clips[2].
        Run(120, 0.1f);
        Assert.Same(clips[2], m.a.clip);
    }

    [Fact]
    public void Level2MusicPlaysTheClipItHoldsAndFadesToClip1()
    {
        PlayerPrefs.SetFloat("musicVolume", 0.8f);
        var (m, first, t, clips) = Music<Level02_Master_Music>(1);
        Run(1);
        Assert.True(first.isPlaying);
        // Unlike level 1, level 2 plays at the saved 0.8 itself and keeps it after fading to
        // clips[1].
        Assert.Equal(0.8f, first.volume, 3);
        Enter(Body(), t[0]);
        Run(60);
        Assert.Same(clips[1], m.a.clip);
        Assert.Equal(0.8f, m.a.volume, 3);
    }

    [Fact]
    public void WithNoSavedMusicVolumeLevels1And2FadeToTheLevelTheyStartAt()
    {
        var (m1, _, t, _) = Music<Level01_Master_Music>(1);
        var (m2, _, _, _) = Music<Level02_Master_Music>(1);
        // Both masters' triggers sit at z 10, so one Enter puts the body in both; with no saved
        // volume, level 1 settles at 0.7 and level 2 at 1.
        Enter(Body(), t[0]);
        Run(90);
        Assert.Equal(0.7f, m1.a.volume, 3);
        Assert.Equal(1f, m2.a.volume, 3);
    }

    [Fact]
    public void Level3MusicSlowsTheFirstClipStepsToClip2AndPlaysClip3Once()
    {
        var (m, first, t, clips) = Music<Level03_Master_Music>(1, 3);
        CharacterController body = Body();
        Run(1);
        // Before any trigger, the first clip loops at pitch 0.92 and volume 0.3.
        Assert.Equal(0.92f, first.pitch, 3);
        Assert.True(first.loop);
        Assert.Equal(0.3f, first.volume, 3);
        Enter(body, t[0]);
        Run(60);
        Assert.Same(clips[1], m.a.clip);
        // Clips[1] is reached within 60 frames of state 1, and clips[2] 2.5 s later.
        Run(150);
        Assert.Same(clips[2], m.a.clip);
        Enter(body, t[1]);
        // Entering the state 3 trigger gives clips[3], played once at volume 0.3.
        Run(120);
        Assert.Same(clips[3], m.a.clip);
        Assert.False(m.a.loop);
        Assert.Equal(0.3f, m.a.volume, 3);
    }

    [Fact]
    public void Level4MusicWaitsFor115SecondsThenStepsThroughItsTimedStates()
    {
        var (m, first, t, clips) = Music<Level04_Master_Music>(1);
        Enter(Body(), t[0]);
        // 110 s in, the master still holds its first source; 7 s later it has faded to clips[1] at
        // volume 0.5.
        Run(1100, 0.1f);
        Assert.Same(first, m.a);
        Run(70, 0.1f);
        Assert.Same(clips[1], m.a.clip);
        Assert.Equal(0.5f, m.a.volume, 3);
        // Then 20 s more brings clips[2] at pitch 1.05, and 67 s more brings clips[3] without
        // looping.
        Run(200, 0.1f);
        Assert.Same(clips[2], m.a.clip);
        Assert.Equal(1.05f, m.a.pitch, 3);
        Run(670, 0.1f);
        Assert.Same(clips[3], m.a.clip);
        Assert.False(m.a.loop);
    }

    [Fact]
    public void Level5MusicJumpsStraightToClip2AndItsStateOnlyRises()
    {
        var (m, first, t, clips) = Music<Level05_Master_Music>(1, 2);
        CharacterController body = Body();
        Run(1);
        // Entering the state 2 trigger first goes straight to clips[2] at pitch 0.8 and volume
        // 0.6.
        Enter(body, t[1]);
        Run(60);
        Assert.Same(clips[2], m.a.clip);
        Assert.Equal(0.8f, m.a.pitch, 3);
        Assert.Equal(0.6f, m.a.volume, 3);
        AudioSource now = m.a;
        // Then entering the state 1 trigger keeps the same source, and only one AudioSource
        // remains on the music object and its children.
        Enter(body, t[0]);
        Run(60);
        Assert.Same(now, m.a);
        Assert.Single(now.gameObject.GetComponentsInChildren<AudioSource>());
    }

    [Fact]
    public void Level2AmbienceSwellsFrom60To91SecondsThenStopsWhileTheMusicPlaysOn()
    {
        Scene("level_02");
        AudioSource a = GameObject.Find("Ambience").GetComponent<AudioSource>();
        // 118 frames of 0.5 s is 59 s, and the ambience is silent. At 69 s the volume is near 0.2
        // and maxDistance near 515. At 94 s the ambience is silent and stopped, while the music
        // source above MusicTrigger still plays.
        Run(118, 0.5f);
        Assert.Equal(0, a.volume);
        Run(20, 0.5f);
        Assert.InRange(a.volume, 0.18f, 0.22f);
        Assert.InRange(a.maxDistance, 514, 516);
        Run(50, 0.5f);
        Assert.Equal(0, a.volume);
        Assert.False(a.isPlaying);
        Assert.True(GameObject.Find("MusicTrigger").transform.parent.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void VoiceLinesPlayInOrderAtTheVoiceVolumeAfterTheSilenceOnceEach()
    {
        PlayerPrefs.SetFloat("voiceVolume", 0.7f);
        AudioSource s = Obj().AddComponent<AudioSource>();
        Audio_PlayRandom voice = s.gameObject.AddComponent<Audio_PlayRandom>();
        voice.timeBetweenAudio = 2;
        voice.listOfAudio = new List<AudioClip> { Clip("one", 1), Clip("two", 1) };
        // 110 frames is about 1.83 s, inside the 2 s gap; by 125 frames, about 2.08 s, the first
        // line plays at the saved voice volume.
        Run(110);
        Assert.False(s.isPlaying);
        Run(15);
        Assert.Equal("one", s.clip.name);
        Assert.True(s.isPlaying);
        Assert.Equal(0.7f, s.volume, 3);
        // About 3.2 s later the second line is playing, and about 6.7 s after that nothing plays,
        // so neither repeats.
        Run(190);
        Assert.Equal("two", s.clip.name);
        Run(400);
        Assert.False(s.isPlaying);
    }

    [Fact]
    public void RandomRepeatedLinesKeepPlayingButNotAfterTheLevelEnded()
    {
        AudioSource s = Obj().AddComponent<AudioSource>();
        Audio_PlayRandom voice = s.gameObject.AddComponent<Audio_PlayRandom>();
        voice.timeBetweenAudio = 1;
        voice.random = voice.repeat = true;
        voice.listOfAudio = new List<AudioClip> { Clip("line", 1) };
        voice.tEnd = Obj().AddComponent<Trigger_EndLevel>();
        // With no voice volume saved, the line plays at 1 and keeps playing without being removed
        // from listOfAudio.
        Run(70);
        Assert.True(s.isPlaying);
        Assert.Equal(1, s.volume);
        Run(130);
        Assert.True(s.isPlaying);
        Assert.Single(voice.listOfAudio);
        Run(60);
        // Once tEnd reports the level ended, here with that component disabled, the source has
        // stopped 5 s later.
        voice.tEnd.endLevel = true;
        voice.tEnd.enabled = false;
        Run(300);
        Assert.False(s.isPlaying);
    }

    [Fact]
    public void TriggerAudioPlaysOnceQueuedWhileTheSourceIsBusy()
    {
        AudioSource s = Obj().AddComponent<AudioSource>();
        s.clip = Clip("busy", 1);
        s.Play();
        Trigger_Audio t = Trigger<Trigger_Audio>();
        t.audio = s;
        t.audio1 = Clip("line", 1);
        CharacterController body = Body();
        // In the frame of entry the busy clip keeps playing; a second later the queued line plays
        // at volume 1.
        Enter(body, t);
        Assert.Equal("busy", s.clip.name);
        Run(60);
        Assert.Equal("line", s.clip.name);
        Assert.True(s.isPlaying);
        Assert.Equal(1, s.volume);
        Leave(body);
        Run(60);
        // A second entry after leaving plays nothing.
        Enter(body, t);
        Assert.False(s.isPlaying);
    }

    [Fact]
    public void TheCollectableWandersIsSavedWhenTouchedAndIsOffOnTheNextLoad()
    {
        Trigger_Collectable c = Trigger<Trigger_Collectable>();
        c.whichCollectable = 2;
        Transform gem = Obj("gem", 0, 0, 0, c.transform).transform;
        // Within ten frames the child gem has moved from its start.
        Run(10);
        Assert.True(gem.localPosition != Vector3.zero);
        Enter(Body(), c);
        // Touching saves Collectable2 as 1 in the same frame; 60 frames later the trigger is
        // disabled.
        Assert.Equal(1, PlayerPrefs.GetInt("Collectable2"));
        Run(60);
        Assert.False(c.enabled);
        // After another load, a fresh trigger with the same number is disabled after its first
        // frame, because the saved key outlives the load.
        Host.Load("level_01");
        c = Trigger<Trigger_Collectable>();
        c.whichCollectable = 2;
        Obj("gem", 0, 0, 0, c.transform);
        Run(1);
        Assert.False(c.enabled);
    }

    [Fact]
    public void OnOffTriggerSwitchesItsObjects()
    {
        Trigger_On_Off t = Trigger<Trigger_On_Off>();
        t.turn_on = Obj("on");
        t.turn_off = Obj("off");
        // Its first frame turns turn_on off and leaves turn_off on; entering swaps them.
        Run(1);
        Assert.False(t.turn_on.activeSelf);
        Assert.True(t.turn_off.activeSelf);
        Enter(Body(), t);
        Assert.True(t.turn_on.activeSelf);
        Assert.False(t.turn_off.activeSelf);
    }

    [Fact]
    public void MoveTowardsTriggerStartsTheMoveAndTurnTowardItsTarget()
    {
        Trigger_MoveTowards t = Trigger<Trigger_MoveTowards>();
        t.moveTowardsMe = Obj("target", 0, 0, 30).transform;
        t.moveTowardsMe.eulerAngles = new Vector3(0, 90, 0);
        // Nothing moves before entry. Ten frames after it, counting Enter's one, z is 3 and the
        // yaw 1.5°, partway toward the target at z 30 facing 90°.
        Run(5);
        Assert.True(t.transform.position == Vector3.zero);
        Enter(Body(), t);
        Run(9);
        Assert.Equal(3, t.transform.position.z, 3);
        Assert.Equal(1.5f, t.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void RotateTriggerTurnsItsObjectForHalfASecond()
    {
        Trigger_Rotate t = Trigger<Trigger_Rotate>();
        t.rotateMe = Obj("door");
        t.rotateTo = new Vector3(0, 180, 0);
        Enter(Body(), t);
        // The yaw is checked 61 frames after entry and lies between 86° and 91°, not at rotateTo's
        // 180°.
        Run(60);
        Assert.InRange(t.rotateMe.transform.eulerAngles.y, 86, 91);
    }

    [Fact]
    public void ThoughtBubbleSwapsItsMaterialOnEnterAndLeave()
    {
        Trigger_Thought t = Trigger<Trigger_Thought>();
        t.thought_bubble = Obj("bubble");
        Renderer r = Rend(t.thought_bubble);
        t.thoughtOn = Mat("on");
        t.thoughtOff = Mat("off");
        CharacterController body = Body();
        // Enter shows thoughtOn and Leave shows thoughtOff, each within the one frame those
        // helpers run.
        Enter(body, t);
        Assert.Same(t.thoughtOn, r.sharedMaterial);
        Leave(body);
        Assert.Same(t.thoughtOff, r.sharedMaterial);
    }
}
