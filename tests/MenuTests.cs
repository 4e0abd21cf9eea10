/*
 * Exercises the pause menu, language picker, level loading, pixel-graphics camera, bonus-item
 * saves and character viewer on a freshly built FirstPersonScene. Tests press buttons, keys or
 * axes, advance frames and check both the game's globals and what ends up in PlayerPrefs, on disk
 * or in the loaded scene. Helpers wrap a single press plus one frame so that each input is read
 * exactly once.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static FirstPersonScene;

public class MenuTests : EngineTest
{
    readonly FirstPersonScene s;
    public MenuTests() { s = Build(); }

    /// <summary>
    /// One frame after the press lets the menu consume the button before the next press.
    /// </summary>
    static void Press(string button) { Input.PressButton(button); Frames.Run(1); }
    static void Key(KeyCode key) { Input.PressKey(key); Frames.Run(1); }
    /// <summary>
    /// Reads the value of the Slider on the "Slider" child of a menu row.
    /// </summary>
    float Slider(int row) => s.menuRows[row].transform.Find("Slider").GetComponent<Slider>().value;

    [Fact]
    public void PauseMenuMovesOverRowsChangesSettingsAndReturnsToTheMenuLevel()
    {
        Frames.Run(1);
        // Opening the menu also sets menuFast on the player's movement.
        Press("Cancel");
        Assert.True(s.cancel.menu.activeSelf);
        Assert.True(s.move.menuFast);
        var line = (RectTransform)s.cancel.changeLine.transform;
        Press("Up");
        // One Up from the opening row puts the marker at -120; rows are 40 apart, so two Downs
        // reach -40.
        Assert.Equal(-120, line.anchoredPosition.y);
        Press("Down");
        Press("Down");
        Assert.Equal(-40, line.anchoredPosition.y);
        Press("Right");
        // Right on the sensitivity row adds 0.1 and writes the result to both GlobalGame and
        // PlayerPrefs.
        Assert.Equal(0.6f, GlobalGame.SensitivityGame, 3);
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("SensitivityMouse", 0), 3);
        Press("Left"); Press("Left");
        // Two Lefts from 0.6 give 0.4, confirming the step of 0.1 in both directions.
        Assert.Equal(0.4f, Slider(1), 3);

        Press("Down");
        Press("Right");
        // The volume row is already at its maximum; Right stays at 1 because the slider clamps.
        Assert.Equal(1f, Slider(2));
        Press("Left");
        Assert.Equal(0.9f, AudioListener.volume, 3);
        Assert.Equal(0.9f, GlobalGame.VolumeGame, 3);
        // One Left lowers volume to 0.9 in the listener, GlobalGame and PlayerPrefs together.
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("Volume", 0), 3);
        Press("Space");
        // Space on a setting row does not close the menu.
        Assert.True(s.cancel.active);

        Press("Up"); Press("Up");
        // Two Ups return to the resume row, and Space closes the menu.
        Press("Space");
        Assert.False(s.cancel.active);
        Frames.Run(80);
        // The menu object deactivates only after its closing time, and menuFast is cleared with
        // it.
        Assert.False(s.cancel.menu.activeSelf);
        Assert.False(s.move.menuFast);

        Press("Cancel");
        Press("Up");
        Press("Space");
        // From the reopened menu, Up then Space on the exit row only sets LoadingLevel.
        Assert.Equal("LevelMenu", GlobalGame.LoadingLevel);
        Press("Cancel");
        Assert.False(s.cancel.active);
        Assert.Equal("LevelMenu", SceneManager.GetActiveScene().name);
        Assert.False(s.canvas);
        // The next Cancel performs the load: the scene becomes LevelMenu, the old canvas is
        // destroyed and the loading object survives.
        Assert.True(s.levelLoading);
    }

    [Fact]
    public void LanguagePickerCyclesTheListedLanguagesAndRefreshesTexts()
    {
        var picker = Ui("Flag", s.canvas.transform, typeof(Image), typeof(LanguageGame));
        var title = Ui("Title", s.canvas.transform, typeof(Text), typeof(Localization_UIText)).GetComponent<Text>();
        title.GetComponent<Localization_UIText>().fileString = 2;
        var present = Ui("Present", s.canvas.transform, typeof(Text), typeof(PresentLoad));
        present.GetComponent<PresentLoad>().text = present.GetComponent<Text>();
        Frames.Run(1);
        var flag = picker.GetComponent<Image>();
        var lang = picker.GetComponent<LanguageGame>();
        // The English flag sprite is 20 wide, the Russian one 24, which lets the assert tell which
        // flag is shown.
        Assert.Equal(20, flag.sprite.texture.width);
        Assert.Equal("I need a battery.", title.text);
        Assert.Equal("A present for you.", present.GetComponent<Text>().text);

        lang.Right();
        // Right switches to Russian, saves it under "Language" and redraws texts straight away.
        Assert.Equal(("Russian", "Russian", 24), (GlobalGame.Language, PlayerPrefs.GetString("Language", ""), flag.sprite.texture.width));
        Assert.Equal("Мне нужна батарейка.", title.text);
        lang.Right();
        // With two languages, Right from Russian wraps back to English.
        Assert.Equal("English", GlobalGame.Language);
        lang.Left();
        Assert.Equal("Russian", GlobalGame.Language);

        Input.SetAxis("Horizontal", 1);
        Frames.Run(5);
        // Holding the axis for five frames switches language only once.
        Assert.Equal("English", GlobalGame.Language);
        Input.SetAxis("Horizontal", 0);
        // The axis must return to zero before another switch is taken.
        Frames.Run(1);
        Input.SetAxis("Horizontal", -1);
        Frames.Run(5);
        Assert.Equal(("Russian", "Мне нужна батарейка."), (GlobalGame.Language, title.text));
    }

    [Fact]
    public void LoadingObjectLoadsTheLevelAndOutlivesIt()
    {
        Frames.Run(1);
        GlobalGame.LoadingLevel = "Level 2";
        // LoadGo sets the animator's "end" flag before any scene change.
        s.levelLoading.LoadGo();
        Assert.True(s.levelLoading.anim.GetBool("end"));
        Frames.Run(2);
        Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
        Assert.False(s.player);
        // Two frames later Level 2 is active and the player is gone, but the loading object is
        // carried over.
        Assert.True(s.levelLoading);
        s.levelLoading.DestroyObject();
        Frames.Run(1);
        // DestroyObject removes it after one frame.
        Assert.False(s.levelLoading);
    }

    [Fact]
    public void PixelGraphicsRenderIntoTheTextureOutsideExceptedLevels()
    {
        // Sets exceptionsLevel before the CameraStart component runs so its first frame reads the
        // chosen value.
        Camera Start(bool excepted)
        {
            s.option.exceptionsLevel = excepted;
            var cam = Obj("Camera", null, typeof(Camera), typeof(CameraStart)).GetComponent<Camera>();
            Frames.Run(1);
            return cam;
        }
        // Without the PixelGraphic preference the camera renders straight to screen.
        Assert.Null(Start(false).targetTexture);
        PlayerPrefs.SetString("PixelGraphic", "Active");
        // With it set to "Active" the camera targets the shared pixel-graphics texture.
        Assert.Same(Resources.Load("Game/PixelGraphic/PixelGraphic_Texture"), Start(false).targetTexture);
        // Excepted levels keep the direct render even while the preference is on.
        Assert.Null(Start(true).targetTexture);
    }

    [Fact]
    public void BonusItemsAreSavedShownInTheMenuAndUnlockAllItems()
    {
        s.option.ItemsFiles = new[] { "Item1", "Item2" };
        var first = Obj("Bonus1", null, typeof(FunctionGameItemAddoneFile)).GetComponent<FunctionGameItemAddoneFile>();
        var second = Obj("Bonus2", null, typeof(FunctionGameItemAddoneFile)).GetComponent<FunctionGameItemAddoneFile>();
        first.nameFile = "Item1"; second.nameFile = "Item2";
        Frames.Run(1);
        first.Take();
        Frames.Run(1);
        // Taking a bonus writes a file named after it under Data/Save, destroys the bonus and
        // shows a pickup caption.
        Assert.True(File.Exists("Data/Save/Item1"));
        Assert.False(first);
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.name == "ItemBonusTake(Clone)");
        Assert.False(File.Exists("Data/Save/AllItems"));
        second.Take();
        // AllItems is written only once every name in ItemsFiles has its own save file.
        Assert.True(File.Exists("Data/Save/AllItems"));

        var again = Obj("Bonus1", null, typeof(FunctionGameItemAddoneFile)).GetComponent<FunctionGameItemAddoneFile>();
        again.nameFile = "Item1";
        // Item2's file is deleted before the menu starts, so only Item1 counts as unlocked there.
        File.Delete("Data/Save/Item2");
        var menu = Obj("MenuItems", null, typeof(MenuMain), typeof(MenuAddoneItems), typeof(ParticleSystem), typeof(Light)).GetComponent<MenuAddoneItems>();
        menu.mainMenu = menu.GetComponent<MenuMain>();
        menu.UmfendParticles = new[] { menu.GetComponent<ParticleSystem>() };
        menu.UmfendImage = Ui("Umfend", null, typeof(Image)).GetComponent<Image>();
        menu.Items = new[] { Obj("Item A", null), Obj("Item B", null), Obj("Item C", null) };
        menu.selc = menu.Items.Select(i => (Selectable)i.AddComponent<Selectable>()).ToArray();
        foreach (var sel in menu.selc) sel.interactable = false;
        menu.ItemsFiles = new[] { "Item1", "Item2", "Item3" };
        menu.ItemsAddone = Obj("ItemsAddone", null);
        menu.lightItem = Obj("LightItem", null);
        menu.lightItemB = menu.GetComponent<Light>();
        menu.textItem = Ui("Caption", null, typeof(Text)).GetComponent<Text>();
        Frames.Run(1);
        // A bonus whose save file already exists removes itself within its first frame.
        Assert.False(again);

        // Activation enables only entries with a save file: Item1 yes, Item2 deleted, Item3 never
        // written.
        menu.Activation(true);
        Assert.Equal(new[] { true, false, false }, menu.selc.Select(x => x.interactable));
        Assert.True(menu.ItemsAddone.activeSelf);
        // The caption shows the selected unlocked item and its object is shown.
        Assert.Equal(("Bonus item 1", true), (menu.textItem.text, menu.Items[0].activeSelf));
        menu.mainMenu.caseSelected = 2;
        menu.ReChange();
        // Selecting the locked third entry clears the caption and hides the light and the previous
        // item.
        Assert.Equal(("", false, false), (menu.textItem.text, menu.lightItem.activeSelf, menu.Items[0].activeSelf));

        var create = Obj("Love", null, typeof(CreateFile)).GetComponent<CreateFile>();
        create.FileCreateLOVE();
        create.FileCreateLOVE();
        // Calling it twice does not throw, and the file exists afterwards.
        Assert.True(File.Exists("LOVE"));
    }

    [Fact]
    public void CharacterViewerStepsThroughCharactersAndOutfits()
    {
        var root = Obj("Place", null, typeof(AudioSource));
        // Every child is created with a fixed name and parent; only some are handed to the
        // component through fields.
        Obj("Canvas Black", root.transform).SetActive(false);
        var sounds = Obj("Sounds", root.transform);
        var music = Obj("SoundMusic", sounds.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        Obj("SoundLight", sounds.transform, typeof(AudioSource));
        var camPos = Obj("CameraPosition", root.transform);
        var cam = Obj("MainCamera", camPos.transform, typeof(Camera)).GetComponent<Camera>();
        var ui = Ui("Interface", root.transform, typeof(Canvas));
        var name = Ui("Name", ui.transform, typeof(Text)).GetComponent<Text>();
        var none = Ui("Text None Items", ui.transform);
        foreach (var n in new[] { "Rotate", "Line", "Zoom" }) Ui(n, ui.transform);
        var place = root.AddComponent<MainPlacePersonage>();
        place.lights = new[] { Obj("Light", root.transform) };
        place.frameCasesClothes = (RectTransform)Ui("Clothes", ui.transform).transform;
        place.caseClothes = Ui("CaseClothes", ui.transform, typeof(Image));
        place.caseClothesChange = (RectTransform)Ui("ClothesChange", ui.transform).transform;
        place.casesClothesNow = new GameObject[0];
        place.frameCasesPersonages = (RectTransform)Ui("Personages", ui.transform).transform;
        place.casePersonages = Ui("CasePersonage", ui.transform, typeof(Image));
        place.casePersonagesChange = (RectTransform)Ui("PersonagesChange", ui.transform).transform;
        // Builds one character: each outfit becomes an inactive object, a name line and a music
        // clip named after the object.
        MainPlacePersonage.Ser_Personages Who(bool all, params (string obj, int line)[] outfits) => new MainPlacePersonage.Ser_Personages
        {
            objectPersonage = outfits.Select(o => { var g = Obj(o.obj, root.transform); g.SetActive(false); return g; }).ToArray(),
            stringName = outfits.Select(o => o.line).ToArray(),
            music = outfits.Select(o => new AudioClip { name = o.obj }).ToArray(),
            AllItemsTake = all,
        };
        // Three characters: one outfit, two outfits, and a locked one that needs AllItems.
        place.personages = new[] { Who(false, ("Player", 1)), Who(false, ("Boy A", 2), ("Boy B", 3)), Who(true, ("Secret", 3)) };
        // Fifty-five frames cover the switch animation before the first character is shown with
        // its music.
        Frames.Run(55);
        Assert.Equal(("Player", "Player", true), (name.text, music.clip.name, place.personages[0].objectPersonage[0].activeSelf));

        Key(KeyCode.E); Frames.Run(55);
        // E goes to the next character and shows the outfit frame because it has more than one
        // outfit.
        Assert.Equal(("Boy", true), (name.text, place.frameCasesClothes.gameObject.activeSelf));
        Key(KeyCode.T);
        // T moves to the next outfit, changing name and music and hiding the previous outfit.
        Assert.Equal(("Girl", "Boy B", false), (name.text, music.clip.name, place.personages[1].objectPersonage[0].activeSelf));
        Key(KeyCode.T);
        // A second T wraps back to the first outfit; R steps back and wraps to the last.
        Assert.Equal("Boy", name.text);
        Key(KeyCode.R);
        Assert.Equal("Girl", name.text);

        Key(KeyCode.E); Frames.Run(55);
        // Without the AllItems file the locked character shows the "Text None Items" caption and
        // stays hidden.
        Assert.True(none.activeSelf);
        Assert.False(place.personages[2].objectPersonage[0].activeSelf);
        Key(KeyCode.E); Frames.Run(55);
        // E from the last character wraps to the first.
        Assert.Equal("Player", name.text);
        File.Create("Data/Save/AllItems").Dispose();
        Key(KeyCode.Q); Frames.Run(55);
        // Once AllItems exists, Q wraps backwards to the locked character and now shows it.
        Assert.Equal(("Girl", false, true), (name.text, none.activeSelf, place.personages[2].objectPersonage[0].activeSelf));

        Input.SetAxis("Vertical", 10);
        Input.SetAxis("Horizontal", 1);
        Frames.Run(150);
        // Holding zoom in settles the field of view at 34 while Horizontal orbits the camera
        // pivot.
        Assert.Equal(34, cam.fieldOfView, 0);
        Assert.NotEqual(0, camPos.transform.eulerAngles.y, 0);
        Input.SetAxis("Vertical", -10);
        Frames.Run(150);
        // Zooming the other way settles at 48, the opposite limit.
        Assert.Equal(48, cam.fieldOfView, 0);
    }
}
