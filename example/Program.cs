/*
 * Drives the game code through scripted scenes and prints what it reads back after each step. Each
 * section first rebuilds its scene with a Scenes loader, then advances time with Scenes.Frames,
 * where one frame is 0.25 s, and presses keys and pad buttons through EngineHost. The sections run
 * in order and share static state. The sections that change
 * SceneMenuMgr.ENABLE_KEYBOARD_TEST_FUNCTION or StringDataMgr's language set them back, so later
 * sections start from the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Hamsterdam.CustomCamera;
using Hamsterdam.Main.Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Video;

// Plays the engine's part: loads the scenes, runs frames, presses keys and buttons.
Say("== The second mini boss fight ==");
Scenes.FightScene fight = Scenes.LoadFight();
Scenes.Frames(1);
Say("Runner camera: ", CameraCtrlRunnerExt.Get().IsInitialized, "; loops: ", string.Join(", ", FMODAudioManager.Get().PlayingLoops));
Say("Pivot ", CurvedWorld_Assistant.Pivot.gameObject.name, "; boss at ", MiniBoss002Ctrl.Get().transform.position, "; thrower at ",
    Boss02Phase03Locators.Get().EnemyCarLocator.Find("ProjectileThrowerLocator").position, "; FOV ", CameraCtrl.Get().MainCameraFov,
    ", eagle eye ", CurvedWorld_Assistant.EagleEyeFOV, "; tutorial hint: ", fight.Hint.activeSelf);
// 40 frames of 0.25 s cover the fight's first 10 s. Each bomb is reported once, on the first frame
// it exists, with the time frame × 0.25, so a bomb first found on frame 6 prints 1.5 s.
Scenes.RunFight(40, (bomb, time) => Say("  ", time, " s: bomb ", bomb.Height, " at ", bomb.transform.position));
Say("Pipe at ", fight.Pipe.transform.position, "; meshes, seeds hidden: ", fight.Meshes.Concat(fight.Seeds).All(o => !o.activeSelf), "; boss faded in: ",
    MiniBoss002Ctrl.Get().GetComponent<Animator>().GetBool("FadeIn"), "; now ", GameplayStrategy.Get().CurrentStrategy.StrategyEnumId, "; spawner gone: ", RunnerBossProjectileSpawner.Get() == null);

Say("\n== On a 4:3 screen, until Pim's HP runs out ==");
// 1024 × 3 = 3072 is not more than 768 × 4 = 3072, so UIResolutionMgr reports eRESOLUTION_4X3. The
// resolution is not set back, so the later sections also run on this screen.
Screen.SetResolution(1024, 768, false);
Scenes.LoadFight();
Scenes.Frames(8);
Say("FOV ", CameraCtrl.Get().MainCameraFov, ", eagle eye ", CurvedWorld_Assistant.EagleEyeFOV, "; bombs: ", Scenes.Bombs().Length);
// Pim's HP starts at 3, so a hit of 3 brings it to 0 and raises HPOverEvent once; further hits are
// ignored.
PlayerCtrlPhase4.Instance.PimmHPCtrl.GetHit(3);
// 40 frames of 0.25 s are the 10 s that the next line reports.
Scenes.Frames(40);
SecondMiniBossFightStrategy.TryGoToNextPhaseEvent();
Say("10 s on: spawner gone: ", RunnerBossProjectileSpawner.Get() == null, "; bombs: ", Scenes.Bombs().Length, "; phase after TryGoToNextPhaseEvent(): ",
    ((SecondMiniBossFightStrategy)GameplayStrategy.Get().CurrentStrategy).GetCurrentPhase());

Say("\n== With the keyboard test function, Space ==");
// The flag is a static field, so it is cleared again after the key press to keep it out of the
// later sections.
SceneMenuMgr.ENABLE_KEYBOARD_TEST_FUNCTION = true;
Scenes.LoadFight();
Scenes.Frames(1);
EngineHost.PressKey(KeyCode.Space);
Scenes.Frames(1);
SceneMenuMgr.ENABLE_KEYBOARD_TEST_FUNCTION = false;

Say("\n== The move list, with a pad ==");
// true plugs a named pad before the scene begins, so GlobalManager.IsConnectXBoxController finds a
// non-empty joystick name.
Scenes.WorldMapScene map = Scenes.LoadWorldMap(true);
Scenes.Frames(1);
// Each view's label is read from the pic_btnTop/lab_Unlock child that Scenes.LoadWorldMap builds,
// and locked views are marked.
Say(map.Title.text, ": ", string.Join(", ", map.Views.Select(v => v.transform.Find("pic_btnTop/lab_Unlock").GetComponent<TMPro.TextMeshProUGUI>().text
    + (v.GetComponent<UIStateAnimator>().MarkAsLocked ? " (locked)" : ""))), "; hint shown: ", map.ControllerButton.activeSelf, "; ", map.Back.text);
UIProgressMenu.Instance.OpenMoveList();
Say("Opened: ", map.Window.activeSelf);
map.Views[1].onClick.Invoke();
SayView(map, "");
// Views[7] is the last of the eight views.
map.Views[7].onClick.Invoke();
SayView(map, "locked entry clicked: ");
// The language only affects strings looked up after it changes, so UpdateTextLanguage runs before
// the next click reads the texts.
StringDataMgr.Instance.CurrentLanguage = LANGUAGE.JAPANESE;
map.MoveList.UpdateTextLanguage();
map.Views[0].onClick.Invoke();
SayView(map, "Japanese: " + map.Title.text + ", " + map.Back.text + "; ");
StringDataMgr.Instance.CurrentLanguage = LANGUAGE.ENGLISH;
EngineHost.PressKey(KeyCode.JoystickButton1);
Scenes.Frames(1);
Say("Pad's B: ToOut ", map.Animator.GetBool("ToOut"), "; shown: ", map.Window.activeSelf);
// 4 more frames are the 1 s that the next line reports.
Scenes.Frames(4);
Say("1 s later: shown: ", map.Window.activeSelf, "; progress menu controller events: ", UIProgressMenu.Instance.IsControllerEventEnabled,
    "; selected: ", EventSystem.current.currentSelectedGameObject.name);

Say("\n== The shop preview camera ==");
// The texture is fetched before the camera is destroyed, so its state can be checked afterwards.
RenderTexture texture = ShopModelCamera.GetRenderTexture();
UnityEngine.Object.Destroy(map.ShopCamera.gameObject);
Say("Render texture ", texture.width, "x", texture.height, "; destroyed: released ", !texture.IsCreated(), ", GetRenderTexture() null ", ShopModelCamera.GetRenderTexture() == null);

Say("\n== The sound effect table ==");
SfxDescription description = Resources.Load<SfxDescription>("SfxDescription");
Say("Coin: ", description.GetClip("Coin").name, "; Whistle: ", description.GetClip("Whistle") == null ? "none" : "found");

// Prints the move list's detail panel: the technique name and description with their font size and
// spacing, the first view marked KeepPressed, and the file name of grp_ShowVideo's video URL with
// its play and loop state. First throws if no view is kept pressed.
void SayView(Scenes.WorldMapScene map, string what)
{
    VideoPlayer player = map.ShowVideo.GetComponent<VideoPlayer>();
    Say(what, map.TechniqueName.text, " (", map.TechniqueName.fontSize, "): ", map.Description.text, " (", map.Description.fontSize, ", spacing ",
        map.Description.lineSpacing, "); pressed: ", map.Views.First(v => v.GetComponent<UIStateAnimator>().KeepPressed).gameObject.name,
        "; ", Path.GetFileName(player.url), player.isPlaying ? " playing" : "", player.isLooping ? ", looping" : "");
}

void Say(params object[] parts)
{
    // string.Concat writes null parts as empty text.
    Console.WriteLine(string.Concat(parts));
}
