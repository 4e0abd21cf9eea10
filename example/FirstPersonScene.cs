/*
 * Builds in code a small first-person scene that runs on the engine loop in Frames: a floor, a
 * player with an animated camera, a body with a bone chain, the level's option controller, a
 * loading object, a HUD canvas with pause menu and dialogue, some registered resources and one
 * battery to pick up. Obj and Ui make named children with the given components, and Ui gives the
 * object a RectTransform. Other scripts reach these objects by tag or child name, so renaming
 * breaks them. Components get Awake and Start only on the first Frames.Run, so every field set
 * here is in place before any of their methods run.
 */
using System;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the first-person scene file holds, built in code: the player with its body, the HUD canvas,
/// the level's option controller, the prefabs under Resources and one item to pick up.
/// </summary>
public class FirstPersonScene
{
    public GameObject player, body, head, cameraAnimation, camera, holdItem, canvas, item, floor;
    public PlayerMove move;
    public PlayerPerson person;
    public Interface hud;
    public CancelGame cancel;
    public Dialogue dialogue;
    public BlackScreen blackScreen;
    public LevelLoadingObject levelLoading;
    public OptionGame option;
    public Text hint;
    public Image mit, mitLight;
    public GameObject[] menuRows;
    public GameObject itemPrefab;

    /// <summary>
    /// A null parent makes a root object; worldPositionStays false keeps the zero local position,
    /// so a child starts at its parent's origin.
    /// </summary>
    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        // One slot longer than the request so RectTransform can go first; the GameObject
        // constructor then builds a RectTransform instead of a plain Transform. For example,
        // Ui("Mit", canvas, typeof(Image)) passes {RectTransform, Image}.
        var types = new Type[components.Length + 1];
        types[0] = typeof(RectTransform);
        components.CopyTo(types, 1);
        return Obj(name, parent, types);
    }

    /// <summary>
    /// Makes a named clip for the sound fields below; its length is 1 unless another length is
    /// given.
    /// </summary>
    static AudioClip Clip(string name, float length = 1) => new AudioClip { name = name, length = length };

    public static FirstPersonScene Build()
    {
        var s = new FirstPersonScene();

        s.floor = Obj("Floor", null, typeof(BoxCollider));
        // The box is 1 high and centred at y -0.5, so its top face is at y 0, where the player's
        // capsule stands.
        s.floor.transform.position = new Vector3(0, -0.5f, 0);
        s.floor.GetComponent<BoxCollider>().size = new Vector3(40, 1, 40);

        // The player: root, head with the animated camera, hold point
        s.player = Obj("Player", null, typeof(CapsuleCollider), typeof(AudioSource));
        // Animation_CutScene, IK_PivotHands and Interactive_ItemHand all reach PlayerMove through
        // FindWithTag("Player"), so this tag must stay on the object that gets PlayerMove.
        s.player.tag = "Player";
        var capsule = s.player.GetComponent<CapsuleCollider>();
        // A centre of 0.9 and a height of 1.8 make the capsule span y 0 to 1.8, so its bottom
        // rests on the floor.
        capsule.center = new Vector3(0, 0.9f, 0); capsule.height = 1.8f; capsule.radius = 0.3f;
        s.head = Obj("Head", s.player.transform);
        s.head.transform.localPosition = new Vector3(0, 1.3f, 0);
        s.cameraAnimation = Obj("CameraAnimation", s.head.transform, typeof(Animator));
        s.camera = Obj("MainCamera", s.cameraAnimation.transform, typeof(Camera), typeof(Animator));
        s.camera.tag = "MainCamera";
        s.holdItem = Obj("HoldItem", s.player.transform);

        // The visible body with its rig
        s.body = Obj("PlayerPerson", null, typeof(Animator), typeof(LookAtIK), typeof(FullBodyBipedIK), typeof(AudioSource), typeof(PlayerPerson), typeof(PlayerPersonBody));
        s.person = s.body.GetComponent<PlayerPerson>();
        // One ground type, "Stone", with one step clip; Triggers_FootTag.nameTagFoots is matched
        // against nameTag.
        s.person.footSounds = new[] { new PlayerPerson.FootSounds { nameTag = "Stone", volume = 0.5f, sounds = new[] { Clip("StepStone") } } };
        // These children are looked up by name; Interactive_ItemHand.TakeItem, for one, parents
        // held items to "HoldItemSmooth" under playerPerson.
        foreach (var n in new[] { "KneeIKHandRight", "KneeIKHandLeft", "PointSideLook", "HoldItemSmooth", "Hairs", "HeadMesh", "MeshPlayer" })
            Obj(n, s.body.transform);
        Transform chest = s.body.transform;
        // Each new object becomes the parent of the next one, giving the chain
        // body/Player/MainRoot/Hip/Spine/Chest, and chest ends on Chest.
        foreach (var n in new[] { "Player", "MainRoot", "Hip", "Spine", "Chest" }) chest = Obj(n, chest).transform;
        Obj("Head", Obj("Neck", chest).transform);
        foreach (var side in new[] { "L", "R" })
        {
            Transform arm = chest;
            // This builds Arm., ArmUp. and ArmDown. in a chain under Chest for each side; the hand
            // goes under ArmDown, at local x -0.3 for L and 0.3 for R.
            foreach (var n in new[] { "Arm.", "ArmUp.", "ArmDown." }) arm = Obj(n + side, arm).transform;
            Obj("Hand." + side, arm, typeof(HandPoser)).transform.localPosition = new Vector3(side == "L" ? -0.3f : 0.3f, 1.2f, 0.3f);
        }
        s.move = s.player.AddComponent<PlayerMove>();
        // playerPerson holds the body object, which is separate from the player root;
        // Interactive_ItemHand finds the hold point through it.
        s.move.playerPerson = s.body;

        // The level's options
        var controller = Obj("ControllerOptionGame", null);
        controller.tag = "ControllerOptionGame";
        s.option = Obj("OptionGame", controller.transform, typeof(OptionGame)).GetComponent<OptionGame>();
        // With no marker files, ItemsBonusFind's check loop has nothing to test, so a call writes
        // Data/Save/AllItems at once.
        s.option.ItemsFiles = new string[0];

        // Loading object and the black screen that starts it
        s.levelLoading = Obj("LevelLoading", null, typeof(Animator), typeof(LevelLoadingObject)).GetComponent<LevelLoadingObject>();
        s.levelLoading.anim = s.levelLoading.GetComponent<Animator>();

        // The HUD canvas
        s.canvas = Ui("Interface", null, typeof(Canvas), typeof(AudioSource));
        // Interactive_ObjectInteractive.Start finds the Interface component through this tag.
        s.canvas.tag = "Interface";
        s.blackScreen = Ui("BlackScreen", s.canvas.transform, typeof(Image), typeof(BlackScreen)).GetComponent<BlackScreen>();
        // nextLevel calls LoadGo on this reference, so it must be set before the black screen is
        // used.
        s.blackScreen.levelLoading = s.levelLoading;
        s.blackScreen.gameObject.SetActive(false);
        Ui("BlackLine", s.canvas.transform, typeof(Image));
        s.hint = Ui("TextInformation", s.canvas.transform, typeof(Text), typeof(AudioSource)).GetComponent<Text>();
        s.mit = Ui("Mit", s.canvas.transform, typeof(Image)).GetComponent<Image>();
        s.mitLight = Ui("MitLight", s.canvas.transform, typeof(Image)).GetComponent<Image>();
        Ui("AddoneInterface", s.canvas.transform);

        // As an asset, CaseItem has no parent, never runs and is only copied.
        var caseItem = Frames.Asset(Ui("CaseItem", null, typeof(CaseItem)));
        var ci = caseItem.GetComponent<CaseItem>();
        // The cast holds because Ui put a RectTransform on the object.
        ci.rect = (RectTransform)caseItem.transform;
        ci.Obj_meimg = Ui("Me", caseItem.transform, typeof(Image));
        ci.Obj_iconimg = Ui("Icon", caseItem.transform, typeof(Image));

        s.hud = s.canvas.AddComponent<Interface>();
        s.hud.blackScreen = s.blackScreen.gameObject;
        // Five empty slots; the host reads slot 0 after the pick-up.
        s.hud.InventoryItems = new GameObject[5];
        s.hud.caseItem = caseItem;
        s.hud.soundsInterface = new[] { Clip("ItemTake"), Clip("Sound1"), Clip("FlashOff") };
        s.hud.mit = s.mit;
        s.hud.MitLight = s.mitLight.gameObject;
        s.hud.PlayerHead = s.head.transform;
        s.hud.textInformation = s.hint.gameObject;

        // The pause menu: resume, mouse sensitivity, volume, back to the menu
        s.cancel = s.canvas.AddComponent<CancelGame>();
        s.cancel.menu = Ui("Menu", s.canvas.transform, typeof(Image));
        s.cancel.menu.SetActive(false);
        s.cancel.changeLine = Ui("ChangeLine", s.cancel.menu.transform, typeof(Image));
        s.menuRows = new GameObject[4];
        var groups = new MenuMain.UIAll[4];
        for (int i = 0; i < 4; i++)
        {
            s.menuRows[i] = Ui("Row" + i, s.cancel.menu.transform, typeof(Text));
            ((RectTransform)s.menuRows[i].transform).anchoredPosition = new Vector2(0, -40 * i);
            // Each row is its own one-object group, and UIColorObjects is left null.
            groups[i] = new MenuMain.UIAll { UiObjects = new[] { s.menuRows[i] } };
            // Only rows 1 and 2, sensitivity and volume, get a slider.
            if (i == 1 || i == 2) Ui("Slider", s.menuRows[i].transform, typeof(Slider));
        }
        s.cancel.objectsSelect = s.menuRows;
        s.cancel.ObjectUI = groups;
        s.cancel.blackScreen = s.blackScreen;
        // The chained assignment gives all five menu sounds the same Click clip.
        s.cancel.soundOpen = s.cancel.soundClose = s.cancel.soundCase = s.cancel.soundSelect = s.cancel.soundOK = Clip("Click");

        s.dialogue = s.canvas.AddComponent<Dialogue>();
        // An asset, so the dialogue text is only ever copied.
        s.dialogue.prefabTextSimpleDualogue = Frames.Asset(Ui("DialogueText", null, typeof(Text), typeof(AudioSource)));
        s.canvas.AddComponent<InterfaceHideKey>();

        // Prefabs and textures the scripts load by path
        Resources.Register("Game/Interface/ItemBonusTake", Ui("ItemBonusTake", null, typeof(Text)));
        Resources.Register("Game/PixelGraphic/PixelGraphic_Texture", new RenderTexture { name = "PixelGraphic_Texture" });

        // One item to pick up, standing to the player's right
        s.itemPrefab = Obj("Battery", null, typeof(Item));
        s.itemPrefab.GetComponent<Item>().nameItem = "Battery";
        // The prefab is registered under "Items/Battery" and is a separate object from the battery
        // placed below.
        Resources.Register("Items/Battery", s.itemPrefab);
        s.item = Obj("Battery", null, typeof(BoxCollider), typeof(Item), typeof(Interactive_ObjectInteractive));
        // At y 1.3 the battery is at head height; it is 3 units to the player's right and 1.2
        // forward.
        s.item.transform.position = new Vector3(3, 1.3f, 1.2f);
        s.item.GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
        s.item.GetComponent<Item>().nameItem = "Battery";
        var use = s.item.GetComponent<Interactive_ObjectInteractive>();
        // Interactive_ObjectInteractive invokes eventUse on the Use button while the battery is
        // under the crosshair, so Use calls Item.TakeItem.
        use.eventUse = new UnityEngine.Events.UnityEvent();
        use.eventUse.AddListener(s.item.GetComponent<Item>().TakeItem);
        return s;
    }
}
