/*
 * Drives the world map's move list: the scene is loaded with or without a connected pad, a frame
 * runs Start, which names the entries, and the list is opened through the progress menu. The tests
 * then click entry buttons and check labels, text sizes, the pressed and locked marks, the looping
 * clip, language fallbacks and the two ways of closing.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class MoveListTests
{
    private static Scenes.WorldMapScene Open(bool withPad, LANGUAGE language = LANGUAGE.ENGLISH)
    {
        Scenes.WorldMapScene scene = Scenes.LoadWorldMap(withPad);
        // The first frame's set-up runs in English; the requested language applies only to what is
        // read afterwards, which is why the Japanese test calls UpdateTextLanguage.
        StringDataMgr.Instance.CurrentLanguage = LANGUAGE.ENGLISH;
        Scenes.Frames(1);
        UIProgressMenu.Instance.OpenMoveList();
        StringDataMgr.Instance.CurrentLanguage = language;
        return scene;
    }

    private static string Label(Button view) => view.transform.Find("pic_btnTop/lab_Unlock").GetComponent<TextMeshProUGUI>().text;

    /// <summary>
    /// Gives name, name size, description, description size and line spacing, for example "High
    /// Jump 22 A: jump. 22 0".
    /// </summary>
    private static string Shown(Scenes.WorldMapScene scene) =>
        string.Join(" ", scene.TechniqueName.text, scene.TechniqueName.fontSize, scene.Description.text, scene.Description.fontSize, scene.Description.lineSpacing);

    /// <summary>
    /// One digit per entry, 1 where the entry is held pressed, so "10000000" means only the first.
    /// </summary>
    private static string Pressed(Scenes.WorldMapScene scene) => string.Concat(scene.Views.Select(view => view.GetComponent<UIStateAnimator>().KeepPressed ? 1 : 0));

    [Fact]
    public void StartNamesTheEntriesAndLocksFromTheEighthAndOpenMoveListShowsTheWindow()
    {
        Scenes.WorldMapScene scene = Scenes.LoadWorldMap(true);
        Scenes.Frames(1);
        Assert.Equal("Jump,Slide,Dash,Double Jump,Spin,Wall Run,Glide,Dive", string.Join(",", scene.Views.Select(Label)));
        // Only the eighth entry is marked locked.
        Assert.Equal("00000001", string.Concat(scene.Views.Select(view => view.GetComponent<UIStateAnimator>().MarkAsLocked ? 1 : 0)));
        Assert.Equal("Move List <sprite index=2> Back", scene.Title.text + " " + scene.Back.text);
        Assert.True(scene.ControllerButton.activeSelf);
        Assert.False(scene.Window.activeSelf);
        UIProgressMenu.Instance.OpenMoveList();
        Assert.True(scene.Window.activeSelf);
        Assert.False(UIProgressMenu.Instance.IsControllerEventEnabled);
    }

    [Fact]
    public void ViewingAnEntryShowsItsMoveAndLoopsItsClip()
    {
        Scenes.WorldMapScene scene = Open(true);
        VideoPlayer player = scene.ShowVideo.GetComponent<VideoPlayer>();
        scene.Views[0].onClick.Invoke();
        Assert.Equal("High Jump 22 A: jump. 22 0", Shown(scene));
        Assert.Equal("10000000", Pressed(scene));
        Assert.Equal(Application.streamingAssetsPath + "/MoveListVideo/Move01.mp4", player.url);
        Assert.True(player.isPlaying && player.isLooping);

        // A repeat click on the entry already shown leaves the description untouched, so the
        // cleared text stays null.
        scene.Description.text = null;
        scene.Views[0].onClick.Invoke();
        Assert.Null(scene.Description.text);

        // The fifth entry has no pad description, and the eighth is locked.
        scene.Views[4].onClick.Invoke();
        scene.Views[7].onClick.Invoke();
        // The locked eighth entry changes nothing, so the fifth entry's general text and clip
        // remain, and only it is pressed.
        Assert.Equal("Spin Attack 22 Spin to knock bombs away. 22 0", Shown(scene));
        Assert.EndsWith("Move05.mp4", player.url);
        Assert.Equal("00001000", Pressed(scene));
    }

    [Fact]
    public void JapaneseGivesItsTextsAndSizesAndChineseAMove03SmallerDescriptionAndKeysForMissingTexts()
    {
        Scenes.WorldMapScene scene = Open(true, LANGUAGE.JAPANESE);
        scene.MoveList.UpdateTextLanguage();
        Assert.Equal("技リスト <sprite index=2> 戻る ジャンプ", scene.Title.text + " " + scene.Back.text + " " + Label(scene.Views[0]));
        scene.Views[0].onClick.Invoke();
        // Japanese uses size 18 for the name, 16 for the description and line spacing of -25.
        Assert.Equal("ハイジャンプ 18 Aでジャンプ。 16 -25", Shown(scene));

        StringDataMgr.Instance.CurrentLanguage = LANGUAGE.TRADITIONAL_CHINESE;
        scene.Views[2].onClick.Invoke();
        // Missing Traditional Chinese texts show their keys, and only Move03's description drops
        // to size 19; the next entry is back at 22.
        Assert.Equal("Str_Paw_MOVE03 22 Str_Des_MOVE03_Con 19 -25", Shown(scene));
        scene.Views[1].onClick.Invoke();
        Assert.Equal(22, scene.Description.fontSize);
    }

    [Fact]
    public void ThePadsBClosesTheWindowASecondLater()
    {
        Scenes.WorldMapScene scene = Open(true);
        EngineHost.PressKey(KeyCode.JoystickButton1);
        Scenes.Frames(1);
        // The frame after B starts the "ToOut" animation while the window still shows.
        Assert.True(scene.Animator.GetBool("ToOut") && scene.Window.activeSelf);
        // Four more frames make the second of the test name, after which the window is hidden,
        // events are back on and the B subscription is gone.
        Scenes.Frames(4);
        Assert.False(scene.Window.activeSelf);
        Assert.True(UIProgressMenu.Instance.IsControllerEventEnabled);
        Assert.Same(scene.StageButton.gameObject, EventSystem.current.currentSelectedGameObject);
        Assert.Null(GamepadController.OnPressButtonB);
    }

    [Fact]
    public void WithoutAPadTheKeyboardDescriptionShowsAndTheCloseButtonsHideTheWindowAndTheTestVideo()
    {
        Scenes.WorldMapScene scene = Open(false);
        Assert.False(scene.ControllerButton.activeSelf);
        Assert.Null(scene.Back.text);
        scene.Views[0].onClick.Invoke();
        Assert.Equal("Space: jump.", scene.Description.text);
        scene.CloseVideo.onClick.Invoke();
        Assert.False(scene.TestVideo.activeSelf);
        scene.Close.onClick.Invoke();
        Scenes.Frames(4);
        Assert.False(scene.Window.activeSelf);
        Assert.True(UIProgressMenu.Instance.IsControllerEventEnabled);
        // Without a pad, closing leaves nothing selected.
        Assert.Null(EventSystem.current.currentSelectedGameObject);
    }
}
