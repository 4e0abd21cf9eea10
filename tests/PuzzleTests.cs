/*
 * Drives each puzzle and scene script through the test engine's frame loop and checks what it
 * leaves behind: animator flags, audio state, inventory slots, hint text, and counters bumped by
 * wired UnityEvents. Each test builds its objects with the static helpers imported from
 * FirstPersonScene and wires events either to a shared counter array or to direct calls. It then
 * runs frames and presses buttons or sets axes through Input. xUnit makes a new class instance for
 * each fact, so each test gets its own scene after EngineTest has reset the engine. A few tests
 * read private fields by reflection to learn the order or count a script chose.
 */
using System;
using System.Linq;
using System.Reflection;
using Colorful;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static FirstPersonScene;

/// <summary>
/// The base constructor runs before this class's constructor, so the working folder, frame loop and
/// random seed are already reset when the scene is built.
/// </summary>
public class PuzzleTests : EngineTest
{
    readonly FirstPersonScene s;
    /// <summary>
    /// The scene is built once per test instance and kept in s; the tests use its hint, hud, move,
    /// player and body.
    /// </summary>
    public PuzzleTests() { s = Build(); }

    /// <summary>
    /// Returns an event whose listener adds one to count[i]. The array is captured by reference, so
    /// a test can read every slot after wiring, e.g. Counter(c, 1) raises c[1] from 0 to 1 on the
    /// first invoke, and a single tuple assert then checks all events at once.
    /// </summary>
    static UnityEvent Counter(int[] count, int i = 0) { var e = new UnityEvent(); e.AddListener(() => count[i]++); return e; }
    /// <summary>
    /// Wraps one call in a UnityEvent so that call can fill event fields such as eventUse, OnStart
    /// or OnLoop.
    /// </summary>
    static UnityEvent Calls(UnityAction call) { var e = new UnityEvent(); e.AddListener(call); return e; }

    /// <summary>A usable object standing in front of the player, its use wired to call.</summary>
    static GameObject Usable(string name, params Type[] components)
    {
        // Each Prepend puts its type at the front, so Usable("Tap", typeof(Animator)) builds
        // BoxCollider, Interactive_ObjectInteractive, Animator, in that order, with no parent.
        var go = Obj(name, null, components.Prepend(typeof(Interactive_ObjectInteractive)).Prepend(typeof(BoxCollider)).ToArray());
        // The tests expect a Use press to reach an object at this spot; moving it changes whether
        // presses land.
        go.transform.position = new Vector3(0, 1.3f, 2);
        return go;
    }
    /// <summary>
    /// One press followed by one frame, so several Use calls in a row are separate presses a frame
    /// apart, as with the four battery presses.
    /// </summary>
    static void Use() { Input.PressButton("Use"); Frames.Run(1); }
    /// <summary>
    /// Assigns a new eventUse, dropping any listener the interactive had before; the call then runs
    /// on each use.
    /// </summary>
    static void Wire(GameObject go, UnityAction call) { go.GetComponent<Interactive_ObjectInteractive>().eventUse = Calls(call); }
    /// <summary>
    /// Compares by reference, so only slots holding this exact prefab object are counted.
    /// </summary>
    static int Count(GameObject[] items, GameObject prefab) => items.Count(i => i == prefab);
    /// <summary>
    /// Registered under Items/ plus its name; the tests then compare inventory slots to this same
    /// object with Count or Assert.Same.
    /// </summary>
    static GameObject Prefab(string name) { var p = Obj(name, null, typeof(Item)); Resources.Register("Items/" + name, p); return p; }

    /// <summary>
    /// The expected sequence is as follows. The button toggles the track. OtherSound swaps in the
    /// horror clip, which the button plays. ClickOtherSound stops it and shows TextWall, after
    /// which neither the button nor OffCrash bring sound back.
    /// </summary>
    [Fact]
    public void RadioButtonTogglesTheTrackUntilTheHorrorClipTakesOver()
    {
        var radio = new GameObject("Radio").AddComponent<Radio>();
        radio.button = new GameObject("Button", typeof(Animator), typeof(AudioSource));
        radio.au = radio.gameObject.AddComponent<AudioSource>();
        radio.au.clip = new AudioClip { name = "Track", length = 60 };
        radio.sdHorror = new AudioClip { name = "Horror", length = 5 };
        radio.TextWall = new GameObject("TextWall");
        radio.TextWall.SetActive(false);
        // Fields are assigned before this first frame, so any start-up code in the component
        // already sees them.
        Frames.Run(1);

        radio.clickButton();
        // Five frames pass before the check, so the playing state and the On flag are read after
        // updates, not only straight after the click.
        Frames.Run(5);
        Assert.True(radio.au.isPlaying);
        Assert.True(radio.button.GetComponent<Animator>().GetBool("On"));
        radio.clickButton();
        Assert.False(radio.au.isPlaying);

        // After the swap the clip name must be Horror, and the next click must start playback of
        // it.
        radio.OtherSound();
        Assert.Equal("Horror", radio.au.clip.name);
        radio.clickButton();
        Assert.True(radio.au.isPlaying);

        // From here the radio must stay silent: TextWall shows, and later clicks and OffCrash
        // leave the source stopped.
        radio.ClickOtherSound();
        Assert.False(radio.au.isPlaying);
        Assert.True(radio.TextWall.activeSelf);
        radio.clickButton();
        Assert.False(radio.au.isPlaying);
        radio.OffCrash();
        Assert.False(radio.au.isPlaying);
    }

    /// <summary>
    /// The four calls seed, ju, flower and bataryes act as conditions; the crystal is only usable
    /// after the last of them.
    /// </summary>
    [Fact]
    public void CrystalButtonWorksAfterAllFourConditionsThenClosesThePortal()
    {
        int[] c = new int[2];
        var go = Usable("ButtonKrystall", typeof(Animator), typeof(ButtonKrystall));
        var button = go.GetComponent<ButtonKrystall>();
        // The interactive starts switched off, and a press with three of the four conditions set
        // must still fire nothing.
        go.GetComponent<Interactive_ObjectInteractive>().active = false;
        Wire(go, button.GoKol);
        button.KolKrystall = new GameObject("Krystall", typeof(Animator)).GetComponent<Animator>();
        button.Portal = new GameObject("Portal", typeof(Animator)).GetComponent<Animator>();
        button.EventFirstClick = Counter(c, 0);
        button.EventLastClick = Counter(c, 1);
        Frames.Run(1);
        button.seed(); button.ju(); button.flower();
        Use();
        Assert.Equal(0, c[0]);
        // After the fourth condition the next press fires EventFirstClick once and sets Play on
        // the crystal animator.
        button.bataryes();
        Use();
        Assert.Equal(1, c[0]);
        Assert.True(button.KolKrystall.GetBool("Play"));
        // A second press before the portal stage fires neither event, so the first-click event
        // does not repeat.
        Use();
        Assert.Equal((1, 0), (c[0], c[1]));

        // PortalActivation sets Play on the portal. After EndPortalStart one press fires
        // EventLastClick, and both animators end with Play cleared.
        button.PortalActivation();
        Assert.True(button.Portal.GetBool("Play"));
        button.EndPortalStart();
        Use();
        Assert.Equal((1, 1), (c[0], c[1]));
        Assert.False(button.Portal.GetBool("Play") || button.KolKrystall.GetBool("Play"));
    }

    /// <summary>
    /// Five battery presses fill the ring one slot each. The fifth fires allBatary, lights the
    /// ring, plays its sound, disables use and starts a steady turn, while Episode5 is checked
    /// after ReadeEpisode5.
    /// </summary>
    [Fact]
    public void BatteryRingTakesFiveBatteriesThenLightsAndTurns()
    {
        int[] c = new int[2];
        var go = Usable("Ring", typeof(AudioSource), typeof(BatarysCircle));
        var ring = go.GetComponent<BatarysCircle>();
        Wire(go, ring.ClickBatarysCircle);
        // Five hidden slots; the tests expect each press with a battery in the inventory to show
        // one more.
        ring.Bataryes = Enumerable.Range(0, 5).Select(i => { var b = new GameObject("Battery" + i); b.SetActive(false); return b; }).ToArray();
        ring.resourceMiniBatary = Prefab("MiniBatary");
        ring.Lght = new GameObject("Light", typeof(Light));
        // Range starts at zero, so the later check for a range above 0.4 shows the light grew.
        ring.Lght.GetComponent<Light>().range = 0;
        ring.Lght.SetActive(false);
        ring.allBatary = Counter(c, 0);
        ring.Episode5 = Counter(c, 1);
        Frames.Run(1);
        // A press with no battery is expected to leave this hint; 100 frames give it time to
        // appear before the text is read.
        Use();
        Frames.Run(100);
        Assert.Equal("I NEED A BATTERY.", s.hint.text);

        // Five batteries in and four presses: four slots shown, one battery left in the inventory,
        // and allBatary not yet fired.
        for (int i = 0; i < 5; i++) s.hud.AddItem(ring.resourceMiniBatary);
        for (int i = 0; i < 4; i++) Use();
        Assert.Equal(4, ring.Bataryes.Count(b => b.activeSelf));
        Assert.Equal(1, Count(s.hud.InventoryItems, ring.resourceMiniBatary));
        Assert.Equal(0, c[0]);
        // The fifth press fires allBatary, turns on the light and the sound, and switches the
        // interactive off.
        Use();
        Assert.Equal(1, c[0]);
        Assert.True(ring.Lght.activeSelf && go.GetComponent<AudioSource>().isPlaying);
        Assert.False(go.GetComponent<Interactive_ObjectInteractive>().active);
        // The rotation is taken as a baseline; 30 frames later the angle to it must be 30 degrees,
        // checked to zero decimal places.
        var turn = go.transform.rotation;
        Frames.Run(30);
        Assert.Equal(30, Quaternion.Angle(turn, go.transform.rotation), 0);
        Frames.Run(30);
        Assert.True(ring.Lght.GetComponent<Light>().range > 0.4f);

        // After ReadeEpisode5, a press and then a direct ClickBatarysCircle call together must
        // leave Episode5 counted exactly once.
        ring.ReadeEpisode5();
        Use();
        ring.ClickBatarysCircle();
        Assert.Equal(1, c[1]);
    }

    /// <summary>
    /// The cut scene seats the player, and the coordinate machine is steered across its grid until
    /// readyMachineCoordinate fires. The hands grip while the puzzle runs and let go after, and the
    /// generator lights the buttons while on.
    /// </summary>
    [Fact]
    public void CoordinateMachineSteersToTheTargetWhileThePlayerHoldsIt()
    {
        int[] c = new int[2];
        // Child names and nesting are part of the setup; the later asserts read xText under
        // InterfaceCoordinate and sound sources sit on both hand objects.
        var machine = Obj("Machine", null, typeof(MeshRenderer), typeof(IK_PivotHands));
        machine.GetComponent<Renderer>().materials = new[] { new Material(null), new Material(null) };
        var screen = Obj("InterfaceCoordinate", machine.transform, typeof(Animator));
        var xText = Ui("X", screen.transform, typeof(Text)).GetComponent<Text>();
        var yText = Ui("Y", screen.transform, typeof(Text)).GetComponent<Text>();
        Ui("Mit", screen.transform);
        Ui("Circle Line", Ui("Circle", screen.transform).transform, typeof(Image));
        Obj("Machina-HandRight", Obj("RightRotate", machine.transform).transform, typeof(AudioSource));
        Obj("Machina-HandLeft", Obj("LeftRotate", machine.transform).transform, typeof(AudioSource));
        var mehan = Obj("Mehan", null, typeof(MehanMain)).GetComponent<MehanMain>();
        mehan.machinaCoordinate = machine;
        mehan.helpOnMachineCoordinate = Frames.Asset(Ui("Help", null));
        // Two buttons with one material each; their color must leave black while the generator
        // runs and return to black when it stops.
        mehan.buttonsMehan = Enumerable.Range(0, 2).Select(i =>
        {
            var b = Obj("Button" + i, null, typeof(MeshRenderer), typeof(Random_MaterialColorEmissionTime));
            b.GetComponent<Renderer>().materials = new[] { new Material(null) };
            return b.GetComponent<Random_MaterialColorEmissionTime>();
        }).ToArray();
        mehan.readyStartGenerate = Counter(c, 0);
        mehan.readyMachineCoordinate = Counter(c, 1);
        // A fast, looping cut scene whose start event turns the hand IK on and whose loop event
        // starts the coordinate machine. OnFinish gets an empty event rather than null.
        var cut = Obj("Seat", null, typeof(Animation_CutScene)).GetComponent<Animation_CutScene>();
        cut.fast = true;
        cut.mode = Animation_CutScene.modeAnimationPlayer.loop;
        cut.OnStart = Calls(() => machine.GetComponent<IK_PivotHands>().HandsActivation(true));
        cut.OnLoop = Calls(() => mehan.PlayMachinaCoordinate(true));
        cut.OnFinish = new UnityEvent();
        Frames.Run(1);

        // readyStartGenerate fires only on the fourth Bool call; three of them leave c[0] at zero.
        mehan.BoolBatary(); mehan.BoolFleer(); mehan.BoolSeed();
        Assert.Equal(0, c[0]);
        mehan.BoolFlower();
        Assert.Equal(1, c[0]);
        mehan.GeneratorActivation(true);
        Frames.Run(5);
        Assert.All(mehan.buttonsMehan, b => Assert.NotEqual(Color.black, b.GetComponent<Renderer>().material.color));

        cut.AnimationStart();
        // OnStateExit is called by hand with move set. The test expects this, within ten frames,
        // to leave the move controller's animationLoop flag true.
        new PlayerPersonAnimationState { move = true }.OnStateExit(s.move.PersonAnimator, default, 0);
        Frames.Run(10);
        Assert.True(s.move.animationLoop);
        // The text must read X = 00 through X = 06 once the machine starts.
        Assert.Matches("^X = 0[0-6]$", xText.text);
        // The right hand's poser weight must rise above 0.5 while seated and fall below 0.01 after
        // the puzzle ends.
        var hand = s.body.transform.Find("Player/MainRoot/Hip/Spine/Chest/Arm.R/ArmUp.R/ArmDown.R/Hand.R").GetComponent<HandPoser>();
        Assert.True(hand.weight > 0.5f);

        // Presses the axis as a button and holds its value for exactly one frame before zeroing
        // it, so each call is one short press rather than a held axis.
        void Step(string axis, float way) { Input.PressButton(axis); Input.SetAxis(axis, way); Frames.Run(1); Input.SetAxis(axis, 0); }
        // Seven left and seven down steps drive the cursor to a corner, stopping early if c[1]
        // shows the target was already reached.
        for (int i = 0; i < 7 && c[1] == 0; i++) Step("Horizontal", -1);
        for (int i = 0; i < 7 && c[1] == 0; i++) Step("Vertical", -1);
        // Sweeps the seven by seven grid as a snake. Even rows step right and odd rows step left,
        // with one step up between rows, e.g. row 0 runs 0 to 6 and row 1 runs back from 6 to 0,
        // stopping once readyMachineCoordinate fires.
        for (int y = 0; y < 7 && c[1] == 0; y++)
        {
            for (int x = 0; x < 7 && c[1] == 0; x++)
            {
                // The text may show either axis while moving, but its value must stay between 0
                // and 6.
                Assert.Matches("^[XY] = 0[0-6]$", xText.text);
                Step("Horizontal", y % 2 == 0 ? 1 : -1);
            }
            if (c[1] == 0) Step("Vertical", 1);
        }
        // Reaching the target fires readyMachineCoordinate exactly once and clears the player's
        // Loop flag.
        Assert.Equal(1, c[1]);
        Assert.False(s.move.PersonAnimator.GetBool("Loop"));
        Frames.Run(60);
        Assert.True(hand.weight < 0.01f);
        // Turning the generator off must return the first button to black at once, without waiting
        // a frame.
        mehan.GeneratorActivation(false);
        Assert.Equal(Color.black, mehan.buttonsMehan[0].GetComponent<Renderer>().material.color);
    }

    /// <summary>
    /// Three circles slide toward their lines and Space scores a press. Hits play Ok and misses
    /// play None; eventPredEnd and end fire at set points in the run.
    /// </summary>
    [Fact]
    public void TimingScreenScoresHitsOnTheLinesAndEndsAfterThree()
    {
        int[] c = new int[2];
        var go = Obj("Logic", null, typeof(AudioSource), typeof(IK_PivotHands), typeof(LogicCoordinate));
        var logic = go.GetComponent<LogicCoordinate>();
        logic.interfaceScreen = Ui("Screen", null);
        logic.interfaceScreen.SetActive(false);
        // Each marker and line is a RectTransform under the screen, so anchoredPosition.x can be
        // compared directly.
        RectTransform Rect(string n) => (RectTransform)Ui(n, logic.interfaceScreen.transform).transform;
        logic.circle1 = Rect("C1"); logic.circleLine1 = Rect("L1");
        logic.circle2 = Rect("C2"); logic.circleLine2 = Rect("L2");
        logic.circle3 = Rect("C3"); logic.circleLine3 = Rect("L3");
        logic.textNumber = Ui("Number", null, typeof(Text)).GetComponent<Text>();
        logic.sdSystem = go.GetComponent<AudioSource>();
        logic.soundOk = new AudioClip { name = "Ok" };
        logic.soundNone = new AudioClip { name = "None" };
        logic.end = Counter(c, 0);
        logic.eventPredEnd = Counter(c, 1);
        Frames.Run(1);
        // Even before StartCoordinate, the first line must already sit between 10 and 489 on x.
        Assert.InRange(logic.circleLine1.anchoredPosition.x, 10, 489);
        logic.StartCoordinate();
        Assert.True(logic.interfaceScreen.activeSelf);
        // Loop is set by hand, so the check at the end that it is cleared shows the ending reached
        // the player's animator.
        s.move.PersonAnimator.SetBool("Loop", true);

        // Waits up to 2000 frames for the marker to reach the wanted spot, then presses Space for
        // one frame.
        void Press(RectTransform marker, RectTransform line, bool hit)
        {
            for (int i = 0; i < 2000; i++)
            {
                float x = marker.anchoredPosition.x, l = line.anchoredPosition.x;
                // A hit needs the marker between 35 and 15 units left of the line, e.g. a line at
                // 200 needs x in 165 to 185. A miss needs the marker more than 60 left of the line
                // or more than 10 right of it.
                if (hit ? x > l - 35 && x < l - 15 : x + 60 < l || x > l + 10) break;
                Frames.Run(1);
            }
            Input.PressButton("Space");
            Frames.Run(1);
        }
        Press(logic.circle1, logic.circleLine1, true);
        Assert.Equal("Ok", logic.sdSystem.clip.name);
        Press(logic.circle2, logic.circleLine2, false);
        Assert.Equal("None", logic.sdSystem.clip.name);
        Press(logic.circle3, logic.circleLine3, true);
        Assert.Equal((0, 1), (c[0], c[1]));
        // A further miss changes no counter. The next hit then fires end and clears Loop.
        Press(logic.circle2, logic.circleLine2, false);
        Assert.Equal((0, 1), (c[0], c[1]));
        Press(logic.circle2, logic.circleLine2, true);
        Assert.Equal((1, 1), (c[0], c[1]));
        Assert.False(s.move.PersonAnimator.GetBool("Loop"));
    }

    /// <summary>
    /// With no cup the tap runs and a hint asks for one. With a cup, one on and off cycle turns it
    /// into the filled cup and disables the tap, and after Episode4On the next press fires
    /// eventOff4.
    /// </summary>
    [Fact]
    public void KitchenTapFillsTheCupAndAsksForOneWithout()
    {
        int[] c = new int[1];
        var go = Usable("Tap", typeof(Animator), typeof(ParticleSystem), typeof(AudioSource), typeof(CraneKitchen));
        var tap = go.GetComponent<CraneKitchen>();
        Wire(go, tap.OnOff);
        tap.particles = new[] { go.GetComponent<ParticleSystem>() };
        tap.resourceKup = Prefab("Cup");
        tap.resourceKupWater = Prefab("CupWater");
        // The tap's own interactive, which the test later expects to be switched off after
        // filling.
        tap.myTarget = go.GetComponent<Interactive_ObjectInteractive>();
        tap.au = go.GetComponent<AudioSource>();
        tap.eventOff4 = Counter(c);
        Frames.Run(1);
        // The first press starts particles and sets On; 100 frames later the hint must ask for a
        // cup, and a second press stops both.
        Use();
        Assert.True(tap.particles[0].isPlaying && go.GetComponent<Animator>().GetBool("On"));
        Frames.Run(100);
        Assert.Equal("I NEED A CUP.", s.hint.text);
        Use();
        Assert.False(tap.particles[0].isPlaying || go.GetComponent<Animator>().GetBool("On"));

        // With a cup in the inventory, an on and off cycle must leave the filled cup, by
        // reference, in the first slot.
        s.hud.AddItem(tap.resourceKup);
        Use();
        Use();
        Assert.Same(tap.resourceKupWater, s.hud.InventoryItems[0]);
        Assert.False(tap.myTarget.active);

        // Episode4On restarts the water; the next press fires eventOff4 once and stops the
        // particles.
        tap.Episode4On();
        Assert.True(tap.particles[0].isPlaying);
        Use();
        Assert.Equal(1, c[0]);
        Assert.False(tap.particles[0].isPlaying);
    }

    /// <summary>
    /// The boy shows a number of donations in an order, the player gives them, then hands over the
    /// dish. Wrong or partial rounds count eventDead, and a later full round fires eventEnd and
    /// sets Dead.
    /// </summary>
    [Fact]
    public void SurvivalFeedsTheBoyInHisOrderAndEndsAtFive()
    {
        int[] c = new int[3];
        var house = Obj("House", null);
        var trigger = Obj("TriggerBoy", house.transform, typeof(BoxCollider), typeof(Interactive_ObjectInteractive));
        trigger.transform.position = new Vector3(0, 1.3f, 1);
        var boy = Obj("Boy", house.transform, typeof(Animator));
        boy.transform.position = new Vector3(0, 0, 5);
        var anim = boy.GetComponent<Animator>();
        // Polls up to 1500 frames and returns as soon as the boy's WaitFood flag is set.
        void WaitFood() { for (int i = 0; i < 1500 && !anim.GetBool("WaitFood"); i++) Frames.Run(1); }
        Obj("HandLeft", boy.transform, typeof(LimbIK));
        Transform bone = boy.transform;
        // Each path segment becomes a child of the previous one, starting under the boy object, so
        // the chain reads Boy, a child Boy, MainRoot and so on down to Hand.R.
        foreach (var n in "Boy/MainRoot/Hip/Spine/Chest/Arm.R/ArmUp.R/ArmDown.R/Hand.R".Split('/')) bone = Obj(n, bone).transform;
        Obj("Target head", house.transform);
        Obj("SoundAmbient", house.transform, typeof(AudioSource));
        GameObject Donate(string n, Transform parent) => Obj(n, parent, typeof(BoxCollider), typeof(Interactive_ObjectInteractive));
        // Feet Donate sits one level lower, under Feet Donate Anim, and the others are direct
        // children of the house. Array order must match calls index for index.
        var donates = new[] { Donate("Feet Donate", Obj("Feet Donate Anim", house.transform).transform), Donate("Sores Donate", house.transform),
            Donate("Heater Donate", house.transform), Donate("Thorn Donate", house.transform), Donate("Entrails Donate", house.transform) };
        var survival = house.AddComponent<HouseSimple_Survival>();
        // Donation i is wired to calls[i], so the heater runs OpeningAct.
        var calls = new UnityAction[] { survival.Feet, survival.Sores, survival.OpeningAct, survival.Thorns, survival.Entrails };
        for (int i = 0; i < 5; i++) Wire(donates[i], calls[i]);
        Wire(trigger, survival.GiveEat);

        // The dish carries fifteen children, one for each part and stage A, B or C, plus
        // BlackWater, the same layout the dish growth test builds.
        var food = Frames.Asset(Obj("Dish", null, typeof(InteractionObject), typeof(Interactive_ObjectInteractive), typeof(Interactive_ItemHand), typeof(HouseSimple_ItFood)));
        food.GetComponent<InteractionObject>().multipliers = new[] { new InteractionObject.Multiplier() };
        food.GetComponent<Interactive_ItemHand>().interactionObject = food.GetComponent<InteractionObject>();
        Wire(food, food.GetComponent<HouseSimple_ItFood>().Take);
        foreach (var part in new[] { "Gut", "Thorns", "Food", "Sore", "Feet" })
            foreach (var stage in "ABC") Obj(part + " " + stage, food.transform);
        Obj("BlackWater", food.transform, typeof(ParticleSystem));
        survival.foodObject = food;
        survival.activationStartObjects = new GameObject[0];
        survival.AudioEat = house.AddComponent<AudioSource>();
        survival.eatParticles = house.AddComponent<ParticleSystem>();
        survival.eventStart = Counter(c, 0); survival.eventDead = Counter(c, 1); survival.eventEnd = Counter(c, 2);
        // The private array is read once by reference. Later rounds only see new orders if the
        // script fills this same array rather than replacing it.
        var order = (GameObject[])typeof(HouseSimple_Survival).GetField("orderDonate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(survival);
        Frames.Run(1);
        survival.StartSurvival();
        Assert.Equal(1, c[0]);

        // The private count of donations shown is read fresh each round.
        var shown = typeof(HouseSimple_Survival).GetField("numberShow", BindingFlags.NonPublic | BindingFlags.Instance);
        (GameObject, int) Round(bool right, bool replay = false, bool whole = true, bool early = false)
        {
            // Single throws unless exactly one dish exists after FoodGets, and the dish's use is
            // invoked directly rather than by a press.
            survival.FoodGets();
            Frames.Run(1);
            var dish = UnityEngine.Object.FindObjectsOfType<HouseSimple_ItFood>().Single();
            Frames.Run(1);
            dish.GetComponent<Interactive_ObjectInteractive>().eventUse.Invoke();
            // On a replay round the boy first waits for food, then moving him to 0.39 on z must
            // set PointerRight and clear WaitFood within two frames. He goes back to 5, and with
            // early the round continues without waiting again.
            if (replay)
            {
                WaitFood();
                Assert.False(anim.GetBool("PointerRight"));
                boy.transform.position = new Vector3(0, 0, 0.39f);
                Frames.Run(2);
                Assert.True(anim.GetBool("PointerRight") && !anim.GetBool("WaitFood"));
                boy.transform.position = new Vector3(0, 0, 5);
                if (!early) WaitFood();
            }
            int n = (int)shown.GetValue(survival);
            // A wrong round swaps only the first pick, e.g. with n = 3 the picks are order[1],
            // order[1], order[2]. With whole false a single donation is given.
            for (int i = 0; i < (whole ? n : 1); i++)
            {
                // Consecutive entries of the order must differ.
                if (i > 0) Assert.NotSame(order[i - 1], order[i]);
                int k = Array.IndexOf(donates, order[right || i > 0 ? i : (i + 1) % n]);
                donates[k].GetComponent<Interactive_ObjectInteractive>().eventUse.Invoke();
            }
            // Hands over the food through the trigger, then waits 260 frames for the boy's
            // reaction before the next round.
            trigger.GetComponent<Interactive_ObjectInteractive>().eventUse.Invoke();
            Frames.Run(260);
            return (dish.gameObject, n);
        }
        // The first round shows two donations, leaves the dish destroyed (Unity's bool test on it
        // is false) and counts no death.
        var (first, two) = Round(true, true);
        Assert.Equal(2, two);
        Assert.False(first);
        Assert.Equal(0, c[1]);
        // After a Drop press the player's full-body IK weight must fall below 0.01.
        Input.PressButton("Drop");
        Frames.Run(1);
        Assert.True(s.body.GetComponent<FullBodyBipedIK>().solver.IKPositionWeight < 0.01f);
        // A wrong order with three shown counts one death.
        Assert.Equal(3, Round(false).Item2);
        Assert.Equal(1, c[1]);
        // The right order with only one of two donations given counts another.
        Assert.Equal(2, Round(true, whole: false).Item2);
        Assert.Equal(2, c[1]);
        // An early replay round followed by 1500 frames must leave PointerRight cleared.
        Assert.Equal(2, Round(true, true, early: true).Item2);
        Frames.Run(1500);
        Assert.False(anim.GetBool("PointerRight"));
        // One more correct round fires nothing; the next, with four shown, fires eventEnd once and
        // sets Dead.
        Round(true);
        Assert.Equal(0, c[2]);
        Assert.Equal(4, Round(true).Item2);
        Assert.Equal(1, c[2]);
        Assert.True(anim.GetBool("Dead"));
    }

    /// <summary>
    /// Each Upgrade call moves one part forward by at most a stage, and some steps need frames to
    /// pass.
    /// </summary>
    [Fact]
    public void DishPartsGrowOneStageAtATime()
    {
        var dish = Obj("Dish", null, typeof(HouseSimple_ItFood));
        foreach (var part in new[] { "Gut", "Thorns", "Food", "Sore", "Feet" })
            foreach (var stage in "ABC") Obj(part + " " + stage, dish.transform);
        Obj("BlackWater", dish.transform, typeof(ParticleSystem));
        var food = dish.GetComponent<HouseSimple_ItFood>();
        // Find returns the direct child by name, so the parts must stay direct children of the
        // dish.
        bool On(string n) => dish.transform.Find(n).gameObject.activeSelf;
        Frames.Run(1);
        // At the start Food A is shown and Gut A hidden.
        Assert.Equal((false, true), (On("Gut A"), On("Food A")));
        // The first entrails call shows Gut A at once; the second moves it to Gut B after 40
        // frames.
        food.Upgrade("entrails");
        Assert.True(On("Gut A"));
        food.Upgrade("entrails");
        Frames.Run(40);
        Assert.Equal((false, true), (On("Gut A"), On("Gut B")));
        food.Upgrade("openingact");
        Frames.Run(100);
        Assert.Equal((false, true), (On("Food A"), On("Food B")));
        // thorns shows Thorns A and plays BlackWater at once.
        food.Upgrade("thorns");
        Assert.True(dish.transform.Find("BlackWater").GetComponent<ParticleSystem>().isPlaying);
        // Lists parts in part then stage order, so the equality checks both which parts are
        // visible and their order.
        var parts = new[] { "Gut", "Thorns", "Food", "Sore", "Feet" }.SelectMany(p => "ABC".Select(x => p + " " + x));
        Assert.Equal(new[] { "Gut B", "Thorns A", "Food B" }, parts.Where(On));
    }

    /// <summary>
    /// With false only the Open bool changes and the played state stays; with true the state plays
    /// at once.
    /// </summary>
    [Fact]
    public void SchoolDoorsAndHandwoodFollowTheirCalls()
    {
        var doors = Obj("Doors", null, typeof(SchoolDoor)).GetComponent<SchoolDoor>();
        doors.Doors = new[] { Obj("D1", null, typeof(Animator)).GetComponent<Animator>(), Obj("D2", null, typeof(Animator)).GetComponent<Animator>() };
        var wood = Obj("Handwood", null, typeof(Animator), typeof(AudioSource), typeof(Handwood)).GetComponent<Handwood>();
        Frames.Run(1);
        // After one frame both doors must have played Open.
        Assert.All(doors.Doors, d => Assert.Equal("Open", d.playedState));
        doors.CloseDoor(false);
        Assert.All(doors.Doors, d => Assert.Equal(("Open", false), (d.playedState, d.GetBool("Open"))));
        doors.CloseDoor(true);
        Assert.All(doors.Doors, d => Assert.Equal("Close", d.playedState));
        doors.OpenDoor(false);
        Assert.All(doors.Doors, d => Assert.Equal(("Close", true), (d.playedState, d.GetBool("Open"))));
        doors.OpenDoor(true);
        Assert.All(doors.Doors, d => Assert.Equal("Open", d.playedState));
        // Lock(true) must set the public lock flag.
        doors.Lock(true);
        Assert.True(doors._lock);
        // Open sets OpenClosed and plays the sound in the same call.
        wood.Open();
        Assert.True(wood.GetComponent<Animator>().GetBool("OpenClosed") && wood.GetComponent<AudioSource>().isPlaying);
    }

    /// <summary>
    /// Crossing x past ten metres either way moves the player by twenty and flashes a white sprite.
    /// EndEpisode stops the shift, and DubleObject makes ten shrunken copies.
    /// </summary>
    [Fact]
    public void EndlessCorridorShiftsThePlayerAndTheExtrasPastTenMetres()
    {
        var place = Obj("Portal", null, typeof(SchoolPortalPlace)).GetComponent<SchoolPortalPlace>();
        place.corridor = Frames.Asset(Obj("Corridor", null));
        place.Addone = new[] { Obj("Extra", null).transform };
        place.sprWhiteMain = Obj("White", null, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        place.tp = 20;
        var chair = Obj("Chair", null);
        chair.transform.localScale = new Vector3(2, 2, 2);
        Frames.Run(1);
        // Ten corridor copies are expected, five on each side of zero and none at zero, sorted by
        // x rounded to two places.
        var xs = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == "Corridor(Clone)").Select(t => (double)Math.Round(t.position.x, 2)).OrderBy(x => x);
        Assert.Equal(new[] { -60.46, -48.37, -36.27, -24.18, -12.09, 12.09, 24.18, 36.27, 48.37, 60.46 }, xs);

        // -10.5 becomes 9.5, a shift of +20. The extra must be at x 20 and the white sprite fully
        // opaque.
        s.move.positionX(-10.5f);
        Frames.Run(1);
        Assert.Equal(9.5f, s.player.transform.position.x, 3);
        Assert.Equal(20, place.Addone[0].position.x, 3);
        Assert.Equal(1, place.sprWhiteMain.color.a, 3);
        // Within 40 frames the white sprite must fade below 0.05 alpha.
        Frames.Run(40);
        Assert.True(place.sprWhiteMain.color.a < 0.05f);
        // 10.5 becomes -9.5, a shift of -20.
        s.move.positionX(10.5f);
        Frames.Run(1);
        Assert.Equal(-9.5f, s.player.transform.position.x, 3);
        // After EndEpisode, -12 stays -12, so the shift no longer applies.
        place.EndEpisode();
        s.move.positionX(-12);
        Frames.Run(1);
        Assert.Equal(-12, s.player.transform.position.x, 3);

        // Ten copies, each at 0.02 x scale, are expected from a chair scaled to 2.
        place.DubleObject(chair);
        var copies = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == "Chair(Clone)").ToArray();
        Assert.Equal(10, copies.Length);
        Assert.All(copies, t => Assert.Equal(0.02f, t.localScale.x, 4));
    }

    /// <summary>
    /// A near egg plays its mouth clip, moves over half a metre and turns its back to the player. A
    /// far egg stays silent while its head pulses in scale.
    /// </summary>
    [Fact]
    public void EggihMumblesPushesAndTurnsAwayNearThePlayerAndPulses()
    {
        GameObject Egg(Vector3 at)
        {
            var egg = Obj("Eggih", null, typeof(AudioSource), typeof(Rigidbody), typeof(Eggih));
            egg.transform.position = at;
            var e = egg.GetComponent<Eggih>();
            e.head = Obj("Head", egg.transform).transform;
            e.SoundMouth = new[] { new AudioClip { name = "Mouth", length = 10 } };
            e._ScaleMin = 0.8f; e._ScaleMax = 1.2f;
            return egg;
        }
        var near = Egg(new Vector3(0, 0, 1));
        var far = Egg(new Vector3(0, 0, 10));
        // low starts above and high below any sample, so the first sample replaces both.
        float low = 9, high = 0;
        Frames.Run(1);
        Assert.Equal("Mouth", near.GetComponent<AudioSource>().clip.name);
        Assert.True(near.GetComponent<AudioSource>().isPlaying);
        // After 20 frames the near egg must have moved more than 0.5 from its start and face away
        // from the player, shown by a negative dot product.
        Frames.Run(20);
        Assert.True(Vector3.Distance(near.transform.position, new Vector3(0, 0, 1)) > 0.5f);
        Assert.True(Vector3.Dot(near.transform.forward, s.player.transform.position - near.transform.position) < 0);
        // The egg ten units away must not play.
        Assert.False(far.GetComponent<AudioSource>().isPlaying);
        // Over 200 frames the far egg's head scale must dip into 0.8 to 0.9 and peak in 1.1 to
        // 1.2, spanning most of the 0.8 to 1.2 range set above.
        for (int i = 0; i < 200; i++)
        {
            Frames.Run(1);
            float x = far.GetComponent<Eggih>().head.localScale.x;
            low = Math.Min(low, x); high = Math.Max(high, x);
        }
        Assert.InRange(low, 0.8f, 0.9f);
        Assert.InRange(high, 1.1f, 1.2f);
    }

    /// <summary>
    /// Glitch stays off for the first hundred frames, then switches on for a while. While on,
    /// playback time jumps back and pitch sits in 0.7 to 0.9; afterwards the pitch settles at 0.8.
    /// </summary>
    [Fact]
    public void MusicGlitchesAfterAHundredFramesAndSettlesBack()
    {
        var go = Obj("Music", null, typeof(AudioSource), typeof(Glitch), typeof(MusicGlitch));
        var au = go.GetComponent<AudioSource>();
        // A long clip, so a drop in playback time inside the loop is read as a jump.
        au.clip = new AudioClip { length = 600 };
        au.Play();
        var glitch = go.GetComponent<Glitch>();
        // Glitch starts disabled so the test can see the moment it is turned on.
        glitch.enabled = false;
        go.GetComponent<MusicGlitch>().glitchComponent = glitch;
        // For the first hundred frames the glitch must stay off, checked every frame.
        for (int i = 0; i < 100; i++) { Frames.Run(1); Assert.False(glitch.enabled); }
        // Then waits up to 20000 frames for it to switch on.
        int frames = 0;
        while (!glitch.enabled && frames++ < 20000) Frames.Run(1);
        Assert.True(glitch.enabled);
        // Records whether playback time ever went backwards while the glitch is on; pitch is only
        // checked on frames it is still on.
        bool jumped = false;
        while (glitch.enabled)
        {
            float t = au.time;
            Frames.Run(1);
            jumped |= au.time < t;
            if (glitch.enabled) Assert.InRange(au.pitch, 0.7f, 0.9f);
        }
        Assert.True(jumped);
        // Once off, the pitch's magnitude must be 0.8 to three places.
        Assert.Equal(0.8f, Math.Abs(au.pitch), 3);
    }
}
