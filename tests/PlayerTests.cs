/*
 * Drives whole scenes through the shared Game base class and checks the player, its camera and the
 * level triggers. A test loads a level or builds objects by hand, sets held inputs with Hold,
 * advances with Run(n) and then asserts on positions, materials and saved PlayerPrefs. Hold
 * replaces the previously held inputs, so a bare Hold() releases everything. Settings written to
 * PlayerPrefs, such as the camera options, shadow, save and PlayAll, are read by the code under
 * test while it runs.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Game
{
    static Vector3 At => Pos("PlayerObject");
    static string Shown(GameObject g) => g.GetComponent<Renderer>().sharedMaterial.name;
    /// <summary>
    /// Transform.Find returns null when a piece has no child named curve01, so a missing child
    /// fails the test with a NullReferenceException.
    /// </summary>
    static Renderer Curve(GameObject piece) => piece.transform.Find("curve01").GetComponent<Renderer>();

    [Fact]
    public void TheAxesMoveThePlayerAlongTheCamerasYawAndLegs03RunsThreeTimesAsFast()
    {
        Scene("level_01");
        Hold("Vertical=1");
        Run(60);
        // At this rate the player moves forward about 4 units in 60 steps. The second leg below
        // uses the same 4 units along x, and the third uses 12 units.
        Assert.InRange(At.z, 3.9f, 4.1f);
        Assert.Equal(1, At.y, 3);
        // Disabling TP_Camera stops it from overwriting the yaw set by hand, so the 90 degree turn
        // holds and forward becomes +x.
        Camera.main.GetComponent<TP_Camera>().enabled = false;
        Camera.main.transform.eulerAngles = new Vector3(0, 90, 0);
        Run(60);
        Assert.InRange(At.x, 3.9f, 4.1f);
        Player.legs = Player.legs03;
        Run(60);
        // legs03 runs three times as fast: x goes from 4 to 16, which is 12 units in the same 60
        // steps where the normal legs covered 4.
        Assert.InRange(At.x, 15.8f, 16.2f);
        Hold("Vertical=1", "Horizontal=1");
        Run(1);
        // The diagonal input adds 45 degrees to the camera's yaw of 90, which gives 135.
        Assert.Equal(135, Player.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void TheOnScreenButtonsMoveThePlayer()
    {
        Scene("level_01");
        foreach (string name in new[] { "left", "right", "up", "down", "leftDown", "rightDown", "leftUp", "rightUp" })
            typeof(PlayerMove).GetField(name).SetValue(Player, Obj(name).AddComponent<GUI_Move>());
        Player.up.isPressed = true;
        Run(6);
        // Six steps with the up button pressed move about 0.4 units, the same rate as the axis.
        Assert.InRange(At.z, 0.3f, 0.5f);
    }

    [Fact]
    public void Legs02JumpsTheFallLandsOnTheGroundAndHead02Floats()
    {
        Scene("level_01");
        Player.legs = Player.legs02;
        Run(30);
        // legs02 alone lifts the player above 3 within 30 steps.
        Assert.True(At.y > 3);
        Player.legs = Player.legs01;
        Run(300);
        // After switching back to legs01 the fall ends on the ground at y = 1.
        Assert.Equal(1, At.y, 3);
        Player.legs = Player.legs02;
        Run(20);
        Player.legs = Player.legs01;
        Player.head = Player.head02;
        // The height is sampled mid-jump, so a matching height 60 steps later shows head02 holding
        // the player in the air.
        float y = At.y;
        Run(60);
        Assert.Equal(y, At.y, 3);
    }

    [Fact]
    public void PowerMenuShowsAvailableOrLockedPiecesGrowsInAndEquipsOnlyAnAvailablePiece()
    {
        Scene("level_01");
        Hold("Power Menu 2");
        Run(1);
        Assert.Equal(2, Player.mode);
        Assert.True(Player.powerup_camera.enabled);
        // Material index 3 marks the piece on object 0. Objects 2 and 1 show indexes 9 and 10.
        Assert.Same(Player.powerup_materials[3], Player.powerup_object[0].GetComponent<Renderer>().sharedMaterial);
        Assert.Same(Player.powerup_materials[9], Player.powerup_object[2].GetComponent<Renderer>().sharedMaterial);
        Assert.Same(Player.powerup_materials[10], Player.powerup_object[1].GetComponent<Renderer>().sharedMaterial);
        // The first object starts at scale 0.55 and grows to about 1 within 12 steps.
        Assert.Equal(0.55f, Player.powerup_object[0].transform.localScale.x, 3);
        Hold("Select Horizontal=1");
        Run(12);
        Assert.Equal(2, Player.mode);
        // While powerup_available[4] is false, selecting does not equip body02 and the menu stays
        // in mode 2.
        Assert.Same(Player.body01, Player.body);
        Assert.InRange(Player.powerup_object[0].transform.localScale.x, 0.99f, 1.06f);
        Player.powerup_available[4] = true;
        Run(1);
        // Once the piece becomes available, the still-held select equips it, returns to mode 0 and
        // turns off the menu camera.
        Assert.Same(Player.body02, Player.body);
        Assert.Equal(0, Player.mode);
        Assert.False(Player.powerup_camera.enabled);
        Hold("Power Menu 3");
        Run(1);
        Hold("Select Vertical=-1");
        Run(1);
        Assert.Equal(0, Player.mode);
        // The legs stay legs01 and the mode stays 0 after these two inputs.
        Assert.Same(Player.legs01, Player.legs);
    }

    [Fact]
    public void QuickSelectEquipsOnlyAvailablePiecesHead03ShowsTheCurvesAndThePanelFollows()
    {
        Scene("level_01");
        Material curve = GameObject.Find("Curve0").GetComponent<Renderer>().sharedMaterial;
        // The curve material starts fully transparent and becomes opaque only while head03 is
        // worn.
        Assert.Equal(0, curve.color.a);
        Hold("Quick Select Power 3");
        Run(1);
        Assert.Same(Player.head01, Player.head);
        // In these tests quick select number n checks powerup_available[n - 1], so power 3 uses
        // index 2 and power 5 uses index 4.
        Player.powerup_available[2] = true;
        Run(1);
        Assert.Same(Player.head03, Player.head);
        Assert.Equal(1, curve.color.a);
        Hold();
        Run(12);
        // After 12 steps with no input, the panel objects show the materials named here for the
        // head03 selection and then for the head01 selection.
        Assert.Equal("panel11", Shown(Player.gui2Objects[2]));
        Assert.Equal("panel18", Shown(Player.gui2Objects[1]));
        Hold("Quick Select Power 1");
        Run(1);
        Assert.Same(Player.head01, Player.head);
        Assert.Equal(0, curve.color.a);
        Hold();
        Run(12);
        Assert.Equal("panel9", Shown(Player.gui2Objects[0]));
        Assert.Equal("panel2", Shown(Player.gui2Objects[2]));
    }

    [Fact]
    public void OnlyWornPiecesShowTheirCurveWithTheFarthestViewsMaterialFacingTheCamera()
    {
        Scene("level_01");
        // A layer 20 collider with a renderer named back, placed behind head01, is expected to
        // supply the material that the curve shows.
        GameObject back = Obj("back", 0, 0, 0.3f, Player.head01.transform);
        back.layer = 20;
        back.AddComponent<BoxCollider>();
        Rend(back, "back");
        Run(1);
        Renderer curve = Curve(Player.head01);
        Assert.True(curve.enabled);
        Assert.Equal("back", curve.sharedMaterial.name);
        Assert.False(Player.head01.transform.Find("view").GetComponent<Renderer>().enabled);
        // head02 is not worn, so its curve stays hidden.
        Assert.False(Curve(Player.head02).enabled);
        Vector3 toCamera = (Camera.main.transform.position - curve.transform.position).normalized;
        // The curve is turned so that its local -x axis points at the camera, within 0.01.
        Assert.True(Vector3.Distance(curve.transform.rotation * new Vector3(-1, 0, 0), toCamera) < 0.01f);
    }

    static Move_Magnet_Blocks Block(float x, float y)
    {
        GameObject g = Obj("Block", x, y, 3);
        g.tag = "magnet";
        g.AddComponent<BoxCollider>();
        // A magnet block has the tag magnet, a BoxCollider and a CharacterController of height 1.
        // It is placed at z = 3.
        g.AddComponent<CharacterController>().height = 1;
        return g.AddComponent<Move_Magnet_Blocks>();
    }

    [Fact]
    public void Body02MovesTheNearestMagnetBlockWithTheInputWhileTheOthersFall()
    {
        Scene("level_01");
        Move_Magnet_Blocks near = Block(2, 0.5f), far = Block(-10, 5);
        Run(60);
        // Before body02 is worn, the far block stays at its start height of 5.
        Assert.Equal(5, far.transform.position.y, 3);
        Player.powerup_available[4] = true;
        Hold("Quick Select Power 5");
        Run(1);
        Hold("Vertical=1");
        Run(120);
        Assert.True(near.activeBlock);
        Assert.False(far.activeBlock);
        // The near block follows the forward input from z = 3 to about 11, matching the player's
        // rate of 4 units per 60 steps. The far block falls to 0.5 and stays at z = 3.
        Assert.InRange(near.transform.position.z, 10.5f, 11.5f);
        Assert.Equal(0.5f, far.transform.position.y, 2);
        Assert.Equal(3, far.transform.position.z, 3);
        Hold("Vertical=1", "Horizontal=1");
        Run(1);
        // A diagonal input turns the carried block to the camera yaw plus 45 degrees, wrapped to 0
        // through 360.
        Assert.Equal((Camera.main.transform.eulerAngles.y + 45) % 360, near.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void WithEndLevelThePlayerWalksOffShowingOnlyTheLegsWalkOffFrames()
    {
        Scene("level_01");
        Player.endLevel = true;
        Run(1);
        // On the first step of the ending, the legs show frame walkoff0. Later frames are walkoff2
        // to walkoff4, while the head and body curves are hidden.
        Assert.Equal("walkoff0", Curve(Player.legs).sharedMaterial.name);
        Run(60);
        Assert.True(At.z > 3);
        Assert.Contains(Curve(Player.legs).sharedMaterial.name, new[] { "walkoff2", "walkoff3", "walkoff4" });
        Assert.True(Curve(Player.legs).enabled);
        Assert.False(Curve(Player.head).enabled);
        Assert.False(Curve(Player.body).enabled);
    }

    static float Yaw => Camera.main.transform.eulerAngles.y;
    static float Distance => Vector3.Distance(Camera.main.transform.position, At);

    [Fact]
    public void TheCameraTurnsAroundThePlayerByItsSettings()
    {
        Scene("level_01");
        // The camera starts 6 units from the player.
        Assert.Equal(6, Distance, 2);
        Hold("Mouse X=1");
        Run(30);
        Assert.Equal(75, Yaw, 0);
        PlayerPrefs.SetInt("cameraX", -1);
        PlayerPrefs.SetFloat("cameraMove", 1);
        Run(10);
        // With cameraX at -1 and cameraMove at 1, ten steps turn the yaw back from 75 to 25, a
        // change of 50 degrees.
        Assert.Equal(25, Yaw, 0);
        PlayerPrefs.SetFloat("cameraZoom", 1);
        Hold("Mouse Y=-1");
        Run(120);
        // cameraZoom lets the Mouse Y input double the distance to 12 and pitch the camera to 70
        // degrees.
        Assert.Equal(12, Distance, 2);
        Assert.Equal(70, Camera.main.transform.eulerAngles.x, 0);
    }

    [Fact]
    public void AStoppedCameraStaysAndItsEndingWatchesThePlayerWalkOff()
    {
        Scene("level_01");
        TP_Camera tp = Camera.main.GetComponent<TP_Camera>();
        tp.move = false;
        Vector3 at = Camera.main.transform.position;
        Hold("Mouse X=1", "Vertical=1");
        Run(30);
        // With move set to false, neither turning nor walking moves the camera.
        Assert.True(Camera.main.transform.position == at);
        tp.endLevel = true;
        Run(30);
        Assert.True(Camera.main.transform.position == at);
        // The ending keeps the camera in place but turns it to face the walking player.
        Assert.True(Vector3.Distance(Camera.main.transform.forward, (At - at).normalized) < 0.01f);
    }

    [Fact]
    public void TheProjectorIsOnOnlyWhileShadowIs1()
    {
        // No scene is loaded, so the Projector is off until the shadow setting equals 1.
        Projector p = Obj().AddComponent<Projector>();
        p.gameObject.AddComponent<Shadow_Activate>();
        Run(1);
        Assert.False(p.enabled);
        PlayerPrefs.SetInt("shadow", 1);
        Run(1);
        Assert.True(p.enabled);
        PlayerPrefs.SetInt("shadow", -1);
        Run(1);
        Assert.False(p.enabled);
    }

    [Fact]
    public void TheEndTriggerSavesTheLevelAfterFiveSecondsAndLoadsItsMenu()
    {
        Scene("level_02");
        Player.transform.position = Pos("EndLevel");
        Run(1);
        Assert.True(Player.endLevel);
        Assert.True(Camera.main.GetComponent<TP_Camera>().endLevel);
        // Arriving at EndLevel sets endLevel on both the player and the camera. The level is still
        // loaded 291 steps later and has been replaced within the next 15 steps.
        Run(290);
        Assert.Equal("level_02", Application.loadedLevelName);
        Run(15);
        Assert.Equal(2, PlayerPrefs.GetInt("save"));
        Assert.Equal("main_menu2", Application.loadedLevelName);
    }

    [Fact]
    public void AHigherSaveIsKeptAndPlayAllGoesOnToTheNextLevelWhileTheCameraEasesToItsEnd()
    {
        PlayerPrefs.SetInt("save", 3);
        Host.Load("level_01");
        Trigger_EndLevel end = Trigger<Trigger_EndLevel>();
        end.level = 1;
        Enter(Body(), end);
        Run(300);
        // A stored save of 3 is not lowered by finishing level 1, and the menu that loads is
        // main_menu3.
        Assert.Equal(3, PlayerPrefs.GetInt("save"));
        Assert.Equal("main_menu3", Application.loadedLevelName);

        PlayerPrefs.SetInt("PlayAll", 1);
        Host.Load("level_03");
        end = Trigger<Trigger_EndLevel>();
        end.level = 3;
        end.tp_camera = MainCamera().gameObject.AddComponent<TP_Camera>();
        end.endLevelCamera = Obj("EndCamera", 0, 0, 10).AddComponent<Camera>();
        Enter(Body(), end);
        // Entering the trigger stops the free camera at once.
        Assert.False(end.tp_camera.move);
        Run(60);
        // After 60 steps the camera is partway along its path toward the end camera placed at z =
        // 10.
        Assert.InRange(Camera.main.transform.position.z, -5.5f, -4f);
        Run(250);
        Assert.Equal("loading_screen", Application.loadedLevelName);
        // With PlayAll set, level 3 goes to the loading screen with level_04 stored under loading.
        Assert.Equal("level_04", PlayerPrefs.GetString("loading"));

        Host.Load("level_05");
        end = Trigger<Trigger_EndLevel>();
        end.level = 5;
        Enter(Body(), end);
        Run(310);
        // Level 5 is expected to end at main_menu5 rather than at the loading screen.
        Assert.Equal("main_menu5", Application.loadedLevelName);
    }

    [Fact]
    public void OnlyAPlayerWearingBody03OpensTheWallAndItsPiecesFlipInTurn()
    {
        Scene("level_01");
        Trigger_Break_Wall wall = Trigger<Trigger_Break_Wall>(0, 1, 3);
        for (int i = 0; i < 3; i++)
        {
            wall.listOfObjects.Add(Obj("piece" + i, 0, 0, 10));
            wall.listOfObjects[i].SetActive(i == 0);
        }
        Player.transform.position = wall.transform.position;
        Run(1);
        // Without body03 the wall stays shut.
        Assert.False(wall.open);
        // The player steps away before changing body, so the next placement is a fresh arrival at
        // the wall.
        Player.transform.position = new Vector3(0, 1, -5);
        Player.body = Player.body03;
        Run(1);
        Player.transform.position = wall.transform.position;
        Run(1);
        Assert.True(wall.open);
        Run(12);
        Assert.False(wall.listOfObjects[0].activeSelf);
        // Within 12 steps the active piece moves on, with piece 0 switched off and piece 2
        // switched on.
        Assert.True(wall.listOfObjects[2].activeSelf);
    }

    [Fact]
    public void ThePickupMakesThePieceAvailableStopsTheParticlesAndFadesToBlack()
    {
        Scene("level_01");
        Player.transform.position = Pos("Powerup");
        Run(50);
        Assert.True(Player.powerup_available[7]);
        Assert.False(GameObject.Find("Particles").GetComponent<ParticleSystem>().enableEmission);
        // The pickup records piece index 7, stops the particle emission and takes both textures
        // down to 0.8 in the checked channel.
        Assert.Equal(0.8f, GameObject.Find("PowerupTexture").GetComponent<Renderer>().material.color.r, 2);
        Assert.Equal(0.8f, GameObject.Find("PowerupTexture2").GetComponent<Renderer>().material.color.g, 2);
    }

    [Fact]
    public void TheTestPlayerWalksJumpsAndSwapsItsVisibleQuad()
    {
        MainCamera(0, 1, -10);
        Obj("Ground", 0, -0.5f, 0).AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        GameObject g = Obj("Test", 0, 1, 0);
        g.AddComponent<CharacterController>();
        PlayerMove_3DTest test = g.AddComponent<PlayerMove_3DTest>();
        foreach (string name in new[] { "left", "right", "up", "down", "leftDown", "rightDown", "leftUp", "rightUp" })
            typeof(PlayerMove_3DTest).GetField(name).SetValue(test, Obj(name).AddComponent<GUI_Move>());
        Renderer curve = Rend(Obj("curve01", 0, 0, 0, g.transform));
        GameObject view = Obj("view", 0, 0, 0, g.transform);
        view.layer = 20;
        view.AddComponent<BoxCollider>();
        Rend(view, "front");
        Hold("Vertical=1");
        Run(30);
        // The test player covers about 2 units in 30 steps, the same rate of 4 per 60 steps.
        Assert.InRange(g.transform.position.z, 1.9f, 2.1f);
        Assert.Equal(1, g.transform.position.y, 3);
        Hold("Jump");
        Run(10);
        Assert.True(g.transform.position.y > 1.5f);
        Assert.Equal("front", curve.sharedMaterial.name);
        Assert.True(curve.enabled);
        // As with the real player, the curve takes the front material from the layer 20 view while
        // the view's own renderer is hidden.
        Assert.False(view.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void ClampAngleWrapsIntoAFullTurnThenClamps()
    {
        // 725 wraps by 720 to 5, which lies inside the range. -365 wraps to -5. -200 is already
        // within one turn and is clamped up to -90.
        Assert.Equal(5, Helper.ClampAngle(725, -90, 90));
        Assert.Equal(-5, Helper.ClampAngle(-365, -90, 90));
        Assert.Equal(-90, Helper.ClampAngle(-200, -90, 90));
    }
}
