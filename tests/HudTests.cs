/*
 * Checks the HUD, inventory cases, typed hint line, crosshair, dialogue, hover triggers, ReScreen
 * and the post-processing MaterialFactory by driving a freshly built FirstPersonScene. Each test
 * pokes inputs or HUD methods, advances time with Frames.Run and asserts on scene state. Destroyed
 * objects are checked with Unity-style boolean conversion, so Assert.False(obj) means the object
 * is gone.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

public class HudTests : EngineTest
{
    /// <summary>
    /// xUnit makes a new instance for every Fact, so each test gets its own scene.
    /// </summary>
    readonly FirstPersonScene s;
    public HudTests() { s = FirstPersonScene.Build(); }

    /// <summary>
    /// Registers the object under "Items/" plus its name, so code that loads items by that path
    /// finds this prefab.
    /// </summary>
    static GameObject Prefab(string name)
    {
        var p = new GameObject(name, typeof(Item));
        p.GetComponent<Item>().nameItem = name;
        Resources.Register("Items/" + name, p);
        return p;
    }

    /// <summary>
    /// The BoxCollider is prepended so raycasts from the view can hit the target whatever other
    /// components are asked for.
    /// </summary>
    static GameObject Target(string name, Vector3 at, params Type[] components)
    {
        var go = FirstPersonScene.Obj(name, null, components.Prepend(typeof(BoxCollider)).ToArray());
        go.transform.position = at;
        return go;
    }

    /// <summary>
    /// Ignores cases flagged del and sorts the rounded x positions, so layouts compare
    /// independently of creation order, e.g. two cases give {45, 120}.
    /// </summary>
    static float[] Slots() => UnityEngine.Object.FindObjectsOfType<CaseItem>().Where(c => !c.del).Select(c => (float)Math.Round(c.rect.anchoredPosition.x)).OrderBy(x => x).ToArray();

    [Fact]
    public void ThePlayerWalksTurnsToTheItemAndPicksItUp()
    {
        // The extra idle frames after releasing the axis let the glide finish before the position
        // is read.
        Frames.Run(1);
        Input.SetAxis("Vertical", 1);
        Frames.Run(45);
        Input.SetAxis("Vertical", 0);
        Frames.Run(20);
        Assert.InRange(s.player.transform.position.z, 1.0f, 1.4f);

        // Three frames of Mouse X turn the view onto the item; the 30 idle frames let the turn
        // settle before mouseCast is read.
        Input.SetAxis("Mouse X", 10);
        Frames.Run(3);
        Input.SetAxis("Mouse X", 0);
        Frames.Run(30);
        Assert.Same(s.item, s.hud.mouseCast);

        Input.PressButton("Use");
        Frames.Run(2);
        Assert.Same(s.itemPrefab, s.hud.InventoryItems[0]);
        // The pickup stores the prefab, not the scene object, and destroys the scene item.
        Assert.False(s.item);
    }

    [Fact]
    public void InventorySlotsFillRepackAndSwap()
    {
        var cup = Prefab("Cup");
        var water = Prefab("CupWater");
        Frames.Run(1);
        s.item.GetComponent<Item>().TakeItem();
        s.hud.AddItem(cup);
        // Eighty frames give the cases time to slide into place; the second case sits 75 units
        // right of the first.
        Frames.Run(80);
        Assert.Equal(new float[] { 45, 120 }, Slots());

        s.hud.RemoveItem(s.itemPrefab);
        Frames.Run(80);
        // After removal the remaining case repacks to 45 while slot 0 of InventoryItems reads
        // null.
        Assert.Equal(new float[] { 45 }, Slots());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<CaseItem>());
        Assert.Null(s.hud.InventoryItems[0]);

        s.hud.AddItem(s.itemPrefab);
        // Reitem swaps cup for water in the same slot, leaving the layout at two cases.
        s.hud.Reitem(cup, water);
        Frames.Run(80);
        Assert.Same(s.itemPrefab, s.hud.InventoryItems[0]);
        Assert.Same(water, s.hud.InventoryItems[1]);
        Assert.Equal(new float[] { 45, 120 }, Slots());

        for (int i = 0; i < 3; i++) s.hud.AddItem(cup);
        // With five cases filled, the sixth item is refused and never appears in InventoryItems.
        s.hud.AddItem(Prefab("Extra"));
        Assert.DoesNotContain(s.hud.InventoryItems, x => x != null && x.name == "Extra");
        Frames.Run(2);
        // Only five cases exist after the refused add, one per stored item.
        Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<CaseItem>().Length);
    }

    [Fact]
    public void HintLineIsTypedUpperCaseWithTheNewestLetterColoured()
    {
        Frames.Run(1);
        var bar = (RectTransform)s.canvas.transform.Find("BlackLine");
        s.hud.infoText("Book 1", 2);
        // Nothing is typed for the first three frames; the first letter appears on the fourth.
        Frames.Run(3);
        Assert.Equal("", s.hint.text);
        Frames.Run(1);
        // The newest letter is wrapped in a colour tag; older letters are plain and upper-cased.
        Assert.Equal("<color=#ff4040ff>I</color>", s.hint.text);
        Frames.Run(3);
        Assert.Equal("<color=#ff4040ff>I</color>", s.hint.text);
        Frames.Run(1);
        // Letters follow every four frames, here the space after "I".
        Assert.Equal("I<color=#ff4040ff> </color>", s.hint.text);
        Frames.Run(80);
        Assert.Equal("I NEED A BATTERY.", s.hint.text);
        Assert.False(s.hint.supportRichText);
        // The final line has 17 characters, so the bar may grow up to 50 + 28 × 17 = 526 but must
        // be at least 380.
        Assert.InRange(bar.sizeDelta.x, 380, 50 + 28 * 17);

        GlobalGame.Language = "Russian";
        s.hud.infoText("Book 1", 9);
        Frames.Run(100);
        Assert.Equal("МНЕ НУЖНА КРУЖКА.", s.hint.text);
        // A string index past the end of the book throws rather than returning empty.
        Assert.Throws<IndexOutOfRangeException>(() => s.hud.infoText("Book 1", 10));
    }

    [Fact]
    public void CrosshairGlowsOverAnActiveObjectAndFiresItOnUse()
    {
        int used = 0;
        // The lever sits at head height two units ahead, so the starting view already points at
        // it.
        var lever = Target("Lever", new Vector3(0, 1.3f, 2), typeof(Interactive_ObjectInteractive)).GetComponent<Interactive_ObjectInteractive>();
        lever.eventUse = new UnityEvent();
        lever.eventUse.AddListener(() => used++);
        Frames.Run(20);
        Assert.Same(lever.gameObject, s.hud.mouseCast);
        // Both crosshair images fade in while an active object is under the view.
        Assert.True(s.mitLight.color.a > 0.4f);
        Assert.True(s.mit.color.a > 0.4f);
        Input.PressButton("Use");
        Frames.Run(1);
        Assert.Equal(1, used);

        // After deactivation Use no longer fires eventUse and the glow fades out.
        lever.Activation(false);
        Frames.Run(20);
        Input.PressButton("Use");
        Frames.Run(1);
        Assert.Equal(1, used);
        Assert.True(s.mitLight.color.a < 0.05f);

        s.hud.MitOff(true);
        Frames.Run(40);
        Assert.True(s.mit.color.a < 0.05f);
        s.hud.MitOff(false);
        Frames.Run(40);
        Assert.True(s.mit.color.a > 0.4f);
        // ActiveMitOff hides the crosshair for a while; pressing Cancel afterwards keeps it
        // hidden.
        s.hud.ActiveMitOff = 30;
        Frames.Run(25);
        Assert.True(s.mit.color.a < 0.1f);
        Frames.Run(40);
        Input.PressButton("Cancel");
        Frames.Run(40);
        Assert.True(s.mit.color.a < 0.05f);
    }

    [Fact]
    public void DialoguePrintsEntriesInTurnThenFiresTheExitOnce()
    {
        int exits = 0;
        var end = new UnityEvent();
        end.AddListener(() => exits++);
        var voice = new AudioClip { length = 2 };
        var lines = new[]
        {
            new Dialogue.DialogueSimple { fileText = "Book 1", fileString = 1, speed = 1, _time = 1, soundSpeak = voice, _event = new UnityEvent() },
            new Dialogue.DialogueSimple { fileString = 2, speed = 1, _time = 5, style = 1, _event = new UnityEvent() },
        };
        var styles = new[] { new Dialogue.DialogueSimpleStyle { fileText = "Book 1", soundSpeak = voice, _colorText = new Color(1, 0, 0, 1) } };
        Frames.Run(1);
        s.dialogue.DialogueSimpleStart(lines, end, null, styles);
        Func<Text[]> shown = () => UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.name == "DialogueText(Clone)").ToArray();

        Frames.Run(30);
        // After 30 frames only the first entry is shown.
        Assert.Equal(new[] { "There is something here." }, shown().Select(t => t.text));
        Frames.Run(40);
        Assert.Single(shown());
        // By 105 frames the second entry is printed and the older one has faded below it.
        Frames.Run(35);
        var both = shown();
        Assert.Equal(2, both.Length);
        Assert.Equal("I need a battery.", both[1].text);
        // Style 1 resolves to the only style given, so the text is red.
        Assert.Equal((1f, 0f), (both[1].color.r, both[1].color.g));
        Assert.True(both[0].color.a < both[1].color.a);
        Assert.Equal(1, exits);
        Frames.Run(10);
        // The exit event fires once at the end and not again on later frames.
        Assert.Equal(1, exits);

        s.dialogue.DialogueStop();
        Frames.Run(1);
        // DialogueStop removes every printed entry within a frame.
        Assert.Empty(shown());

        var speaker = FirstPersonScene.Obj("Speaker", null, typeof(AudioSource)).GetComponent<AudioSource>();
        // Stopping both before and after the first entry appears must silence the speaker and
        // clear the texts.
        foreach (int stopAt in new[] { 5, 30 })
        {
            s.dialogue.DialogueSimpleStart(lines, end, speaker, styles);
            Frames.Run(stopAt);
            s.dialogue.DialogueStop();
            Frames.Run(100);
            Assert.False(speaker.isPlaying);
            Assert.Empty(shown());
        }

        s.dialogue.DialogueSimpleStart(lines, end, null, styles);
        Frames.Run(30);
        s.dialogue.DialogueSimpleStart(lines.Take(1).ToArray(), end, null, styles);
        Frames.Run(100);
        // Restarting mid-dialogue replaces the running one: only the new single entry remains, and
        // exactly one more exit fires across both starts.
        Assert.Equal(("There is something here.", 2), (string.Join("|", shown().Select(t => t.text)), exits));
    }

    [Fact]
    public void MouseHoverTriggerFiresAfterItsTimeAndOnLeaving()
    {
        int enter = 0, exit = 0;
        // The wall behind gives the raycast something else to hit once the head turns away.
        var hover = Target("Painting", new Vector3(0, 1.3f, 2), typeof(Triggers_MouseOnTime)).GetComponent<Triggers_MouseOnTime>();
        Target("Wall", new Vector3(0, 1.3f, -2));
        hover.time = 5;
        hover.eventEnterMouse = new UnityEvent(); hover.eventEnterMouse.AddListener(() => enter++);
        hover.eventExitMouse = new UnityEvent(); hover.eventExitMouse.AddListener(() => exit++);
        Frames.Run(4);
        Assert.Equal(0, enter);
        Frames.Run(10);
        // The hover must last longer than time (5 frames): nothing after 4, one enter by 14.
        Assert.Equal(1, enter);
        s.move.headX(180);
        Frames.Run(10);
        Assert.Equal(1, exit);
        s.move.headX(0);
        Frames.Run(10);
        // Returning to the painting with one set does not fire enter again.
        Assert.Equal((1, 1), (enter, exit));

        hover.one = false;
        Frames.Run(3);
        // With one cleared, enter fires on each of the three hovered frames.
        Assert.Equal(4, enter);
        hover.Activation(false);
        Frames.Run(3);
        Assert.Equal(4, enter);
    }

    [Fact]
    public void HKeyHidesTheHudAndReScreenLocksTheCursor()
    {
        s.canvas.AddComponent<ReScreen>();
        Frames.Run(1);
        // ReScreen locks and hides the cursor on its first frame.
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        var canvas = s.canvas.GetComponent<Canvas>();
        Input.PressKey(KeyCode.H);
        Frames.Run(1);
        Assert.False(canvas.enabled);
        Frames.Run(1);
        // A single press toggles the canvas once; it stays hidden on the next frame.
        Assert.False(canvas.enabled);
        Input.PressKey(KeyCode.H);
        Frames.Run(1);
        Assert.True(canvas.enabled);
    }

    [Fact]
    public void MaterialFactoryCachesOneMaterialPerShaderUntilDisposed()
    {
        // Creating a Shader registers it by name so the factory can find it.
        new Shader("Hidden/Post FX/Bloom");
        new Shader("Uber");
        var factory = new MaterialFactory();
        var bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        // Material names are "PostFX - " followed by the text after the last slash of the shader
        // name.
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Equal("PostFX - Uber", factory.Get("Uber").name);
        // An unregistered shader name throws ArgumentException.
        Assert.Throws<ArgumentException>(() => factory.Get("Missing"));

        factory.Dispose();
        // In play mode Dispose destroys the cached materials only at frame end, and the cache is
        // emptied so Get builds a new one.
        Assert.True(bloom);
        Frames.Run(1);
        Assert.False(bloom);
        var again = factory.Get("Hidden/Post FX/Bloom");
        Assert.NotSame(bloom, again);

        Application.isPlaying = false;
        factory.Dispose();
        // Outside play mode Dispose destroys the material at once.
        Assert.False(again);
    }
}
