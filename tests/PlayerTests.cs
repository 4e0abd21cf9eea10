/*
 * Drives the first-person player in a freshly built FirstPersonScene: walking and gliding, wall
 * collision, mouse look, cut scenes, camera animations, held items, footsteps, teleports and the
 * edit-mode copy. Inputs are held for a number of frames through Walk, and animator state
 * callbacks are called by hand to stand in for the animator's own transitions. Counters built on a
 * shared int array record how often each UnityEvent fires.
 */
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static FirstPersonScene;

public class PlayerTests : EngineTest
{
    readonly FirstPersonScene s;
    public PlayerTests() { s = Build(); }

    Vector3 At => s.player.transform.position;
    /// <summary>
    /// Each event increments its own index of the shared array, so one array tracks several events.
    /// </summary>
    static UnityEvent Counter(int[] count, int i = 0) { var e = new UnityEvent(); e.AddListener(() => count[i]++); return e; }
    static GameObject Box(string name, Vector3 at, Vector3 size)
    {
        var box = Obj(name, null, typeof(BoxCollider));
        box.transform.position = at;
        box.GetComponent<BoxCollider>().size = size;
        return box;
    }
    /// <summary>
    /// The axis is reset after the frames but no extra frame runs, so any glide happens on later
    /// frames.
    /// </summary>
    void Walk(string axis, float value, int frames) { Input.SetAxis(axis, value); Frames.Run(frames); Input.SetAxis(axis, 0); }

    [Fact]
    public void PlayerWalksGlidesToAStopAndIsHeldByWallsNotTriggers()
    {
        Frames.Run(1);
        Walk("Horizontal", 1, 30);
        // Strafing right for 30 frames moves along x only.
        Assert.True(At.x > 0.4f && System.Math.Abs(At.z) < 1e-4f);
        float x = At.x;
        Frames.Run(1);
        // One frame after release the player still moves: motion eases out.
        Assert.True(At.x > x);
        Frames.Run(40);
        x = At.x;
        Frames.Run(10);
        // After 40 more frames the player has stopped to four decimals.
        Assert.Equal(x, At.x, 4);

        var wall = Box("Wall", new Vector3(x, 0.5f, 1), new Vector3(2, 1, 0.2f));
        Walk("Vertical", 1, 100);
        // The 0.2-thick wall at z = 1 stops the player between z 0.3 and 0.9.
        Assert.InRange(At.z, 0.3f, 0.9f);
        wall.GetComponent<BoxCollider>().isTrigger = true;
        Walk("Vertical", 1, 100);
        // As a trigger the same box no longer blocks.
        Assert.True(At.z > 1.5f);

        Frames.Run(40);
        s.move.dontMove(true);
        var held = At;
        Walk("Vertical", 1, 20);
        // dontMove freezes walking completely.
        Assert.Equal(held, At);
        s.move.dontMove(false);
        Input.PressButton("Cancel");
        Frames.Run(1);
        Walk("Vertical", 1, 20);
        // With movement allowed again, the pause menu opened by Cancel still blocks walking.
        Assert.Equal(held, At);
    }

    [Fact]
    public void MouseTurnsBodyAndHeadAtTheGameSensitivityWithinEightyDegrees()
    {
        Frames.Run(1);
        Walk("Mouse X", 10, 1);
        Frames.Run(60);
        // One frame of Mouse X 10 turns 30 degrees at the starting sensitivity.
        Assert.Equal(30, s.player.transform.eulerAngles.y, 1);
        GlobalGame.SensitivityGame = 1;
        Walk("Mouse X", 10, 1);
        Frames.Run(60);
        // At sensitivity 1 the same input turns 60 degrees, taking the yaw from 30 to 90.
        Assert.Equal(90, s.player.transform.eulerAngles.y, 1);
        Walk("Mouse Y", -100, 1);
        Frames.Run(60);
        // A large downward mouse move stops the head pitch at 80 degrees.
        Assert.Equal(80, s.head.transform.localEulerAngles.x, 1);

        var target = Box("Target", new Vector3(0, 1.3f, -5), Vector3.one);
        s.move.look(target.transform, 0.5f, 60);
        Frames.Run(70);
        // look turns the player toward the target behind it, yaw 180.
        Assert.Equal(180, s.player.transform.eulerAngles.y, 0);
        Walk("Mouse X", 10, 1);
        Frames.Run(60);
        // Mouse input still works after look, adding another 60 degrees.
        Assert.Equal(240, s.player.transform.eulerAngles.y, 0);

        s.move.noise(1);
        var before = s.player.transform.rotation;
        Frames.Run(1);
        // noise shakes the view on the next frame.
        Assert.NotEqual(0, Quaternion.Angle(before, s.player.transform.rotation), 2);
        Frames.Run(150);
        before = s.player.transform.rotation;
        Frames.Run(1);
        // After 150 frames the shake has died out.
        Assert.Equal(0, Quaternion.Angle(before, s.player.transform.rotation), 2);
    }

    [Fact]
    public void CutSceneEasesThePlayerInPlaysTheClipAndHandsControlBack()
    {
        // Index 0 counts OnStart, 1 OnFinish, 2 OnLoop, 3 and 4 the two cut-scene events.
        int[] c = new int[5];
        var cut = Obj("CutScene", null, typeof(Animation_CutScene)).GetComponent<Animation_CutScene>();
        cut.position = new Vector3(1, 0, 2); cut.rotate = 90;
        cut.animationPlayer = new AnimationClip { name = "Sit" };
        cut.events = new[] { Counter(c, 3), Counter(c, 4) };
        cut.OnStart = Counter(c, 0); cut.OnFinish = Counter(c, 1); cut.OnLoop = Counter(c, 2);
        var anim = s.body.GetComponent<Animator>();
        var moveState = new PlayerPersonAnimationState { move = true };
        var otherState = new PlayerPersonAnimationState { otherAnimation = true };
        var loopState = new PlayerPersonAnimationState { loop = true };
        Frames.Run(1);

        cut.AnimationStart();
        Frames.Run(1);
        Assert.True(s.move.animationGo);
        Assert.Equal(0, c[0]);
        Frames.Run(300);
        // OnStart fires only after the player has eased onto the cut-scene position.
        Assert.Equal(1, c[0]);
        Assert.True(Vector3.Distance(At, cut.position) < 0.05f);
        // The clip goes into override slot A and the OtherAnimation flag is raised.
        Assert.Equal("Sit", s.move.animatorOverrideController["PlayerPersonOtherAnimationA"].name);
        Assert.True(anim.GetBool("OtherAnimation"));
        s.person.Evkey(1);
        // Evkey(1) fires only the second event.
        Assert.Equal((0, 1), (c[3], c[4]));
        var slots = s.move.animatorOverrideController;
        cut.animationPlayer = new AnimationClip { name = "Stand" };
        cut.fast = true;
        cut.AnimationStart();
        // A fast start fires OnStart at once and puts the new clip in slot B, leaving slot A as it
        // was.
        Assert.Equal((2, "Sit", "Stand"), (c[0], slots["PlayerPersonOtherAnimationA"].name, slots["PlayerPersonOtherAnimationB"]?.name));
        // The head bone is tilted -10 degrees; after control returns the head pitch must read
        // about 350, the same angle.
        s.body.transform.Find("Player/MainRoot/Hip/Spine/Chest/Neck/Head").localRotation = Quaternion.Euler(-10, 0, 0);

        // Leaving move and entering the other-animation state keeps the cut scene running.
        moveState.OnStateExit(anim, default, 0);
        otherState.OnStateEnter(anim, default, 0);
        Frames.Run(5);
        Assert.True(s.move.animationGo);
        otherState.OnStateExit(anim, default, 0);
        moveState.OnStateEnter(anim, default, 0);
        Frames.Run(2);
        Assert.False(s.move.animationGo);
        // Returning to the move state ends it: OnFinish fires once, play clears and
        // OtherAnimationEnd is reset.
        Assert.Equal(1, c[1]);
        Assert.False(cut.play);
        Assert.False(anim.GetBool("OtherAnimationEnd"));
        var stop = At;
        Walk("Vertical", 1, 10);
        // Walking works again once the cut scene has ended.
        Assert.NotEqual(stop, At);
        Assert.InRange(s.head.transform.localEulerAngles.x, 349f, 351f);

        cut.mode = Animation_CutScene.modeAnimationPlayer.animationLoop;
        cut.position = new Vector3(-2, 0, 0);
        cut.AnimationStart();
        // fast is still set, so the player is placed at the position at once and OnStart fires
        // immediately.
        Assert.Equal((3, new Vector3(-2, 0, 0)), (c[0], At));
        Assert.Equal("PlayerPersonOtherAnimationA", anim.playedState);
        Assert.True(anim.GetBool("Loop"));
        moveState.OnStateExit(anim, default, 0);
        Frames.Run(1);
        Assert.True(s.move.animationLoop);
        // In loop mode leaving the move state starts the loop and fires OnLoop.
        Assert.Equal(1, c[2]);
        s.move.AnimationFinish();
        loopState.OnStateExit(anim, default, 0);
        moveState.OnStateEnter(anim, default, 0);
        Frames.Run(2);
        Assert.False(s.move.animationLoop);
        Assert.False(s.move.animationGo);
        // AnimationFinish followed by the loop-to-move transition clears both flags and play.
        Assert.False(cut.play);

        var turn = new AnimationClip { name = "Turn" };
        s.move.AnimationrunPlay(turn, true, new[] { Counter(c, 4) });
        Assert.Same(turn, s.move.animatorOverrideController["PlayerPersonOtherAnimationA"]);
        // AnimationrunPlay fills slot A directly and raises LoopPass, Loop and OtherAnimation
        // together.
        Assert.True(anim.GetBool("LoopPass") && anim.GetBool("Loop") && anim.GetBool("OtherAnimation"));
        s.person.Evkey(0);
        // Evkey(0) fires the first event of the array passed in, here counter 4.
        Assert.Equal(2, c[4]);
    }

    [Fact]
    public void CameraAnimationDetachesTheCameraForTheClipsLength()
    {
        int[] c = new int[1];
        Frames.Run(1);
        s.move.animationCameraStart(new AnimationClip { length = 1 }, true, Counter(c));
        // The camera is unparented and the head mesh hidden while the camera clip plays.
        Assert.Null(s.camera.transform.parent);
        Assert.False(s.body.transform.Find("HeadMesh").gameObject.activeSelf);
        Frames.Run(45);
        Assert.Equal(0, c[0]);
        Frames.Run(10);
        // For a one-second clip the callback fires after frame 46 and by frame 55.
        Assert.Equal(1, c[0]);
        Assert.Same(s.cameraAnimation.transform, s.camera.transform.parent);
        // The camera ends up under the animation holder with its Animator disabled.
        Assert.False(s.camera.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void HeldItemFollowsTheViewAndDropsOnTheDropButton()
    {
        var box = Obj("Box", null, typeof(BoxCollider), typeof(InteractionObject), typeof(Interactive_ItemHand));
        var hand = box.GetComponent<Interactive_ItemHand>();
        hand.interactionObject = box.GetComponent<InteractionObject>();
        hand.interactionObject.multipliers = new[] { new InteractionObject.Multiplier() };
        Frames.Run(1);
        hand.TakeItem();
        Frames.Run(60);
        // TakeItem parents the item to HoldItemSmooth and eases it to half a unit in front at
        // height 1.1.
        Assert.Same(s.body.transform.Find("HoldItemSmooth"), box.transform.parent);
        Assert.True(Vector3.Distance(box.transform.position, new Vector3(0, 1.1f, 0.5f)) < 0.05f);
        s.move.headX(90);
        Frames.Run(60);
        // Turning the head 90 degrees carries the item to the matching point on the right.
        Assert.True(Vector3.Distance(box.transform.position, new Vector3(0.5f, 1.1f, 0)) < 0.05f);

        Input.PressButton("Drop");
        Frames.Run(1);
        // Drop releases a droppable item.
        Assert.Null(box.transform.parent);
        hand.drop = false;
        hand.TakeItem();
        Input.PressButton("Drop");
        Frames.Run(1);
        // With drop cleared the Drop button is ignored; holdDrop releases the item instead.
        Assert.NotNull(box.transform.parent);
        s.move.holdDrop();

        var flash = Obj("FlashLight", null, typeof(AudioSource), typeof(InteractionObject), typeof(Interactive_ObjectInteractive), typeof(Interactive_ItemHand));
        var spot = Obj("Spotlight", flash.transform, typeof(Light));
        spot.SetActive(false);
        flash.GetComponent<Interactive_ItemHand>().interactionObject = hand.interactionObject;
        flash.SetActive(false);
        s.move.flashLight = flash;
        s.move.flashActivation(true);
        // flashActivation(true) enables the flashlight and its spotlight child, starts its sound
        // and disables its own interaction.
        Assert.True(flash.activeSelf && spot.activeSelf && flash.GetComponent<AudioSource>().isPlaying);
        Assert.False(flash.GetComponent<Interactive_ObjectInteractive>().active);
        Assert.Same(s.body.transform.Find("HoldItemSmooth"), flash.transform.parent);
        Frames.Run(5);
        s.move.flashActivation(false);
        Assert.False(flash.activeSelf);
        // Deactivating hides the flashlight and unparents it.
        Assert.Null(flash.transform.parent);
    }

    [Fact]
    public void FootstepsSoundTheGroundsTagWhileMovingWithACooldown()
    {
        var stone = new AudioClip { name = "Stone" };
        var wood = new AudioClip { name = "Wood" };
        s.person.footSounds = new[]
        {
            new PlayerPerson.FootSounds { nameTag = "Stone", volume = 0.5f, sounds = new[] { stone } },
            new PlayerPerson.FootSounds { nameTag = "Wood", volume = 0.7f, sounds = new[] { wood } },
        };
        var au = s.body.GetComponent<AudioSource>();
        Frames.Run(1);
        s.person.foot();
        // foot() plays nothing while the player stands still.
        Assert.False(au.isPlaying);
        s.person.footAnim();
        // footAnim() plays even when standing, using the Stone entry.
        Assert.Same(stone, au.clip);
        au.Stop();

        Input.SetAxis("Vertical", 1);
        Frames.Run(20);
        s.body.GetComponent<PlayerPersonBody>().StepFoot();
        Assert.True(au.isPlaying);
        // While walking a step plays the Stone clip at that entry's volume.
        Assert.Equal((stone, 0.5f), (au.clip, au.volume));
        au.Stop();
        // The planks' top face is at -0.2 + 0.22 = 0.02, just above the start height of the
        // player.
        var floor = Box("Planks", new Vector3(0, -0.2f, 0), new Vector3(6, 0.44f, 6));
        floor.AddComponent<Triggers_FootTag>().nameTagFoots = "Wood";
        s.person.foot();
        // A step right after the previous one is skipped.
        Assert.False(au.isPlaying);
        Frames.Run(10);
        s.person.foot();
        Assert.True(au.isPlaying);
        // Ten frames later the step plays the Wood clip at 0.7, from the planks' tag.
        Assert.Equal((wood, 0.7f), (au.clip, au.volume));
    }

    [Fact]
    public void TeleportTriggerMovesOnlyThePlayer()
    {
        var trigger = Box("Teleport", new Vector3(0, 1, 1.5f), Vector3.one);
        trigger.GetComponent<BoxCollider>().isTrigger = true;
        var tp = trigger.AddComponent<Triggers_Teleport>();
        tp.positionTeleport = new Vector3(10, 0, 10);
        tp.useRotation = true;
        tp.rotation = new Vector3(0, 90, 0);
        var crate = Box("Crate", new Vector3(0.5f, 1, 1.5f), Vector3.one);
        Input.SetAxis("Vertical", 1);
        // The frame cap ends the loop after 200 frames if the teleport never happens.
        int frames = 0;
        while (At.x < 5 && frames++ < 200) Frames.Run(1);
        // The player lands exactly on positionTeleport.
        Assert.Equal(new Vector3(10, 0, 10), At);
        Assert.InRange(s.player.transform.eulerAngles.y, 60, 90);
        // The crate overlapping the trigger is not moved.
        Assert.Equal(new Vector3(0.5f, 1, 1.5f), crate.transform.position);
    }

    [Fact]
    public void EditModeBodyCopiesThePlayersPoseOnlyOutsidePlay()
    {
        var copy = Obj("PlayerEdit", null, typeof(PlayerPersonEdit));
        s.player.transform.position = new Vector3(2, 0, 3);
        s.player.transform.rotation = Quaternion.Euler(0, 45, 0);
        Application.isPlaying = false;
        Frames.Run(1);
        // Outside play the edit copy takes the player's position and yaw.
        Assert.Equal(new Vector3(2, 0, 3), copy.transform.position);
        Assert.Equal(45, copy.transform.eulerAngles.y, 3);
        Application.isPlaying = true;
        s.player.transform.position = new Vector3(5, 0, 5);
        Frames.Run(1);
        // In play mode it no longer follows the player.
        Assert.Equal(new Vector3(2, 0, 3), copy.transform.position);
    }
}
