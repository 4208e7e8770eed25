using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AnimationTests : Game
{
    /// <summary>
    /// Builds a "frames" child under a parent named for the body part. AnimateTestKing on that
    /// child cycles the given number of materials, and the parent carries a PlayerMove that is
    /// switched off. The child's renderer is returned so the test can read which material is
    /// showing.
    /// </summary>
    static Renderer Part(string parent, int frames)
    {
        GameObject p = Obj(parent);
        p.AddComponent<PlayerMove>().enabled = false;
        GameObject g = Obj("frames", 0, 0, 0, p.transform);
        g.AddComponent<AnimateTestKing>().animate = Mats(frames);
        return g.AddComponent<Renderer>();
    }

    [Fact]
    public void PlayerPartsCycleIdleFramesAndWalkingFramesWhileInputIsHeld()
    {
        Renderer legs = Part("Legs", 12), head = Part("Head", 3);
        Run(20);
        Assert.Equal("m0", legs.sharedMaterial.name);
        Assert.Equal("m1", head.sharedMaterial.name);
        // Holding the vertical axis switches to the walking frames: the legs are expected on m4
        // five frames in, on m11 (the last of 12) 35 frames later, and back on m4 five frames
        // after that, so the walk cycle wraps to m4 rather than to m0.
        Hold("Vertical=1");
        Run(5);
        Assert.Equal("m4", legs.sharedMaterial.name);
        Run(35);
        Assert.Equal("m11", legs.sharedMaterial.name);
        Run(5);
        Assert.Equal("m4", legs.sharedMaterial.name);
    }

    [Fact]
    public void TextureCycleStepsFramesAndATriggerSwitchesToTheSecondListAndBack()
    {
        Animate_Cycle cycle = Trigger<Animate_Cycle>();
        // m is taken before the lists are set and every assert reads it, so the script must change
        // this material in place rather than swap in another.
        Material m = Rend(cycle.gameObject).sharedMaterial;
        cycle.animateList = new List<Texture2D> { Tex("a0"), Tex("a1") };
        cycle.animateList2 = new List<Texture2D> { Tex("b0"), Tex("b1"), Tex("b2") };
        Run(5);
        Assert.Equal("a1", m.GetTexture("_MainTex").name);
        Run(5);
        Assert.Equal("a0", m.GetTexture("_MainTex").name);
        CharacterController body = Body();
        // Entering the trigger switches to the second list, which shows b1 four frames later;
        // after leaving, four more frames bring back the first list at a1.
        Enter(body, cycle);
        Run(4);
        Assert.Equal("b1", m.GetTexture("_MainTex").name);
        Leave(body);
        Run(4);
        Assert.Equal("a1", m.GetTexture("_MainTex").name);
    }

    [Fact]
    public void TheParentsClockStepsEachChildsOwnMaterialCopy()
    {
        Animate_ManyCopiedFrames parent = Obj().AddComponent<Animate_ManyCopiedFrames>();
        Material shared = Mat("shared");
        var children = new List<Animate_ManyCopiedFramesChild>();
        for (int i = 0; i < 2; i++)
        {
            GameObject g = Obj("child" + i, 0, 0, 0, parent.transform);
            g.AddComponent<Renderer>().sharedMaterial = shared;
            Animate_ManyCopiedFramesChild c = g.AddComponent<Animate_ManyCopiedFramesChild>();
            c.animateList = new List<Texture2D> { Tex("t0"), Tex("t1"), Tex("t2") };
            // Child 0 steps every 0.1 and child 1 every 0.2. After seven frames only child 0 has a
            // texture (t1) and child 1 has none yet, while the shared material stays empty, which
            // shows that each child wrote to its own copy.
            c.updateFrameTime = 0.1f * (i + 1);
            children.Add(c);
        }
        Run(7);
        Assert.Equal("t1", children[0].GetComponent<Renderer>().sharedMaterial.GetTexture("_MainTex").name);
        Assert.Null(children[1].GetComponent<Renderer>().sharedMaterial.GetTexture("_MainTex"));
        Assert.Null(shared.GetTexture("_MainTex"));
    }

    [Fact]
    public void TheOneShotEffectFacesTheCameraPlaysItsFramesThenIsDestroyed()
    {
        MainCamera(0, 0, -10);
        GameObject g = Obj("boom");
        Renderer r = Rend(g);
        g.AddComponent<Animation_Destroy>().mList = Mats(3);
        Run(1);
        Assert.Equal("m0", r.sharedMaterial.name);
        // The camera is at z -10 and the effect at the origin, so facing the camera means forward
        // is (0, 0, -1). The g == null check holds because a destroyed object compares equal to
        // null.
        Assert.True(g.transform.forward == new Vector3(0, 0, -1));
        Run(9);
        Assert.Equal("m2", r.sharedMaterial.name);
        Run(5);
        Assert.True(g == null);
    }

    [Fact]
    public void AfterFiveSecondsTheEndTurnsUprightThenDrifts()
    {
        GameObject g = Obj();
        g.transform.eulerAngles = new Vector3(0, 0, 300);
        g.AddComponent<Animation_End>();
        // 49 frames of 0.1 stay just under the five seconds, so the z tilt of 300 is unchanged and
        // the object has not moved; the next 200 frames go past that point.
        Run(49, 0.1f);
        Assert.Equal(300, g.transform.eulerAngles.z, 2);
        Assert.True(g.transform.position == Vector3.zero);
        Run(200, 0.1f);
        Assert.True(g.transform.position.x > 0);
    }

    [Fact]
    public void TheCameraMoveWaitsFiveSecondsThenMovesAndTurnsAtItsRates()
    {
        CameraMove move = Obj().AddComponent<CameraMove>();
        move.moveThere = new Vector3(0, 0, 2);
        move.rotateThere = new Vector3(0, 10, 0);
        // 299 frames leave it at the origin just before the wait ends; 60 more bring z close to
        // the moveThere target of 2 and the yaw to the rotateThere angle of 10.
        Run(299);
        Assert.True(move.transform.position == Vector3.zero);
        Run(60);
        Assert.InRange(move.transform.position.z, 1.9f, 2.05f);
        Assert.Equal(10, move.transform.eulerAngles.y, 0);
    }

    [Fact]
    public void WithoutATextureOneIsMadeForTheCameraAndPutOnTheObject()
    {
        Camera cam = Obj().AddComponent<Camera>();
        Renderer screen = Rend(Obj("screen"));
        cam.gameObject.AddComponent<Camera_Render_To_Texture>().renderToObject = screen;
        Run(1);
        // With no renderToTexture set, a texture 2048 wide with 4x anti-aliasing is made; it
        // becomes both the camera's target and the screen's main texture.
        Assert.Same(cam.targetTexture, screen.sharedMaterial.mainTexture);
        Assert.Equal(2048, cam.targetTexture.width);
        Assert.Equal(4, cam.targetTexture.antiAliasing);
        Camera other = Obj().AddComponent<Camera>();
        Camera_Render_To_Texture given = other.gameObject.AddComponent<Camera_Render_To_Texture>();
        given.renderToTexture = new RenderTexture(64, 64, 0);
        Run(1);
        // The second camera is given a texture of its own, and after a frame its targetTexture is
        // still null.
        Assert.Null(other.targetTexture);
    }

    [Fact]
    public void TheEraserHidesObjectsWithinItsRadiusOnTheGroundPlaneAndLeavesAnEffect()
    {
        Eraser_Destroy eraser = Obj("eraser").AddComponent<Eraser_Destroy>();
        eraser.boom_prefab = Obj("boom");
        // Only x and z count on the ground plane, so near is 0.5 from the eraser and far is 3,
        // whatever near's height of 3. The effect is cloned at near's position, with near's x and
        // y scale and a z scale of 0.
        GameObject near = Obj("near", 0.5f, 3, 0), far = Obj("far", 3, 0, 0);
        near.transform.localScale = new Vector3(2, 2, 2);
        Rend(near);
        Rend(far);
        eraser.l.Add(near);
        eraser.l.Add(far);
        Run(1);
        Assert.False(near.activeSelf);
        Assert.True(far.activeSelf);
        Transform effect = GameObject.Find("boom(Clone)").transform;
        Assert.True(effect.position == near.transform.position);
        Assert.True(effect.localScale == new Vector3(2, 2, 0));
    }

    [Fact]
    public void ItFacesTheMainCamera()
    {
        MainCamera(0, 0, -10);
        LookAtCamera look = Obj("sign", 5, 0, 0).AddComponent<LookAtCamera>();
        Run(1);
        // The direction from (5, 0, 0) to the camera at (0, 0, -10) is (-5, 0, -10), normalized.
        Assert.True(look.transform.forward == new Vector3(-5, 0, -10).normalized);
    }

    [Fact]
    public void ItMovesEverFasterAlongMovePosition()
    {
        Move_Straight_In_Direction m = Obj().AddComponent<Move_Straight_In_Direction>();
        m.movePosition = new Vector3(1, 0, 0);
        Run(2);
        // The expected x of 3/60 after two frames is 1/60 plus 2/60, so each frame's step is
        // larger than the last.
        Assert.Equal(3 / 60f, m.transform.position.x, 4);
    }

    [Fact]
    public void ThePencilFollowsItsTimedPathThenDrifts()
    {
        Pencil_Animation p = Obj().AddComponent<Pencil_Animation>();
        p.listOfPath = new List<Vector3> { Vector3.zero, new Vector3(10, 0, 0), new Vector3(10, 0, 10) };
        p.listOfPathTime = new List<double> { 0, 1, 2 };
        Run(30);
        // After 30 frames x is expected at 5, halfway from (0, 0, 0) to (10, 0, 0).
        Assert.Equal(5, p.transform.position.x, 1);
        Run(30);
        Run(30);
        // The expected point (11.15, 0, 4.62) lies off both straight legs of the path, since x =
        // 10 along the second leg. The path between points is therefore not a straight line.
        Assert.True(Vector3.Distance(p.transform.position, new Vector3(11.15f, 0, 4.62f)) < 0.2f);
        Run(60);
        // Once the path is used up the list is emptied, and x keeps growing as the pencil drifts.
        Assert.Empty(p.listOfPath);
        float x = p.transform.position.x;
        Run(10);
        Assert.True(p.transform.position.x > x);
    }

    [Fact]
    public void ThePencilJittersToRandomNearbyTargets()
    {
        Pencil_Local_Animation p = Obj("pencil", 0, 5, 0).AddComponent<Pencil_Local_Animation>();
        bool moved = false;
        for (int i = 0; i < 60; i++)
        {
            Run(1);
            Vector3 l = p.transform.localPosition;
            Assert.InRange(l.x, -2, 1);
            Assert.InRange(l.z, -2, 1);
            Assert.Equal(5, l.y, 3);
            float tilt = p.transform.localEulerAngles.x;
            // An x tilt within 10 degrees either side of zero reads as 0 to 10 or about 350 to
            // 360, because eulerAngles wrap.
            Assert.True(tilt <= 10 || tilt >= 349.9f);
            moved |= l != new Vector3(0, 5, 0);
        }
        Assert.True(moved);
    }

    [Fact]
    public void ANewCurveTextureFadesInAndBecomesTheMainTexture()
    {
        Renderer r = Rend(Obj());
        PlayerCurve curve = r.gameObject.AddComponent<PlayerCurve>();
        curve.nextTexture = Tex("t1");
        Run(1);
        // The new texture goes to _MainTex2 first while _MainTex stays empty, and only becomes
        // _MainTex two frames later.
        Assert.Equal("t1", r.sharedMaterial.GetTexture("_MainTex2").name);
        Assert.Null(r.sharedMaterial.GetTexture("_MainTex"));
        Run(2);
        Assert.Equal("t1", r.sharedMaterial.GetTexture("_MainTex").name);
        curve.nextTexture = Tex("t2");
        Run(1);
        // One frame after the second texture is set, _Cutoff2 above 0.5 shows the fade still
        // running, and t1 is still the main texture.
        Assert.True(r.sharedMaterial.GetFloat("_Cutoff2") > 0.5f);
        Assert.Equal("t1", r.sharedMaterial.GetTexture("_MainTex").name);
        Run(2);
        Assert.Equal("t2", r.sharedMaterial.GetTexture("_MainTex").name);
    }

    [Fact]
    public void ItRotates30DegreesASecondAndSwaysOutOfStepPerInstance()
    {
        RotateLocal rotate = Obj().AddComponent<RotateLocal>();
        TranslateLocal a = Obj("a", 5, 2, 0).AddComponent<TranslateLocal>(), b = Obj("b").AddComponent<TranslateLocal>();
        Run(60);
        Assert.Equal(30, rotate.transform.eulerAngles.y, 1);
        // a starts at (5, 2, 0), but its local x reads 0 after 60 frames, so the sway sets x
        // itself while keeping y. a and b differing in z shows that each instance sways out of
        // step.
        Assert.Equal(0, a.transform.localPosition.x);
        Assert.Equal(2, a.transform.localPosition.y);
        Assert.InRange(a.transform.localPosition.z, -1, 1);
        Assert.NotEqual(a.transform.localPosition.z, b.transform.localPosition.z, 2);
    }

    [Fact]
    public void TheMouthShowsOpenFramesWhileTheClipSoundsAndClosedOnesInSilence()
    {
        GameObject g = Obj();
        Renderer r = Rend(g);
        AudioSource s = g.AddComponent<AudioSource>();
        TalkingAnimation talk = g.AddComponent<TalkingAnimation>();
        List<Texture2D> mouths = Enumerable.Range(0, 6).Select(i => Tex("mouth" + i)).ToList();
        // Frames 0 to 2 of the six are the closed mouths and 3 to 5 the open ones. All four sets
        // get the same list, so it does not matter which set is chosen.
        talk.mouths00 = talk.mouths01 = talk.mouths02 = talk.mouths03 = mouths;
        Run(6);
        Assert.True(mouths.IndexOf((Texture2D)r.material.GetTexture("_MainTex")) < 3);
        s.clip = Clip("talk", 5);
        s.Play();
        Run(5);
        Assert.True(mouths.IndexOf((Texture2D)r.material.GetTexture("_MainTex")) >= 3);
    }
}
