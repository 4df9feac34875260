/*
 * Shows a window listing moves, each with a localized name, description and looping preview video.
 * Start builds a 900x600 render texture and adds a VideoPlayer to grp_ShowVideo that draws into
 * it. Start also labels each view button with the string keyed "Str_Name_MOVEnn". Clicking an
 * unlocked button highlights it, fills the technique name and description, and streams that move's
 * video from the streaming assets folder. Button listeners are added in OnEnable and removed in
 * OnDisable. Closing plays an out animation, then UIClose hides the window, resets the selection
 * and hands input back to the progress menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Video;

public class UIMoveList : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one returned.
    /// </summary>
    public static UIMoveList Instance { get; private set; }

    [SerializeField] private Animator UIAnimator;
    [SerializeField] public GameObject win_MoveList;
    [SerializeField] private GameObject btn_Close;

    [SerializeField] private TextMeshProUGUI lab_Title;

    [SerializeField] private GameObject[] btn_View;

    [SerializeField] private TextMeshProUGUI[] txt_MoveName;
    [SerializeField] private TextMeshProUGUI lab_TechniqueName;
    [SerializeField] private TextMeshProUGUI lab_Description;
    [SerializeField] private GameObject grp_ShowVideo;
    [SerializeField] private RenderTexture movieListRenderTexture;
    [SerializeField] private RawImage videoRawImage;
    [SerializeField] private Material nsVideoPlayerMaterial;
    [SerializeField] private VideoPlayer _videoPlayer;

    [SerializeField] GameObject Controller_Button;
    [SerializeField] TextMeshProUGUI lab_Back;


    [SerializeField] public GameObject grp_TestVideo;
    [SerializeField] public GameObject btn_CloseVideo;

    private readonly string INITIAL_VIDEO_NAME = "Move01.mp4";

    [SerializeField] private string PathURL = string.Empty;
    /// <summary>
    /// -1 means no move is shown; otherwise it holds the btn_View index of the move on display.
    /// </summary>
    private int ViewIdx = -1;

    //=== MonoBehaviour ===
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        // Replaces whatever value was serialized, so the inspector value has no effect after
        // Start.
        PathURL = Application.streamingAssetsPath;

        movieListRenderTexture = null;
        // Replaces any serialized texture; this component owns the new one and releases and
        // destroys it in OnDestroy.
        movieListRenderTexture = new RenderTexture(900, 600, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
        movieListRenderTexture.antiAliasing = 1;
        movieListRenderTexture.useMipMap = false;
        movieListRenderTexture.useDynamicScale = false;
        movieListRenderTexture.wrapMode = TextureWrapMode.Clamp;
        movieListRenderTexture.filterMode = FilterMode.Bilinear;
        movieListRenderTexture.memorylessMode = RenderTextureMemoryless.None;

        // The player is added at runtime, replacing the serialized reference; with playOnAwake
        // off, nothing plays until a move is clicked.
        _videoPlayer = grp_ShowVideo.AddComponent<VideoPlayer>();
        _videoPlayer.playOnAwake = false;
        _videoPlayer.targetTexture = movieListRenderTexture;
        videoRawImage.texture = movieListRenderTexture;

        for (int i = 0; i < btn_View.Length; i++)
        {
            // txt_MoveName must have at least as many slots as btn_View, and each button needs a
            // child at this path, or this line throws.
            txt_MoveName[i] = btn_View[i].transform.Find("pic_btnTop/lab_Unlock").GetComponent<TextMeshProUGUI>();

            string id_idx = (i + 1).ToString();
            // Pads to two digits: i = 0 gives "01" and "MOVE01"; i = 9 gives "10" and "MOVE10".
            id_idx = (id_idx.Length == 1) ? "0" + id_idx : id_idx;
            string moveId = "MOVE" + id_idx;

            txt_MoveName[i].text = StringDataMgr.Instance.GetString("Str_Name_" + moveId);

            // Buttons at index 7 and above are shown as locked, and ClickView returns early for
            // the same indices.
            if (i >= 7)
            {
                btn_View[i].GetComponent<UIStateAnimator>().MarkAsLocked = true;
            }
        }

        if (GlobalManager.Instance.IsConnectXBoxController())
        {
            Controller_Button.SetActive(true);
        }

        UpdateTextLanguage();
    }
    /// <summary>
    /// Rereads the title, the move names and, only with a controller connected, the back label from
    /// StringDataMgr.
    /// </summary>
    public void UpdateTextLanguage()
    {
        lab_Title.text = StringDataMgr.Instance.GetString("Str_MV_Title");

        if (GlobalManager.Instance.IsConnectXBoxController())
        {
            // Prefixes the back text with TextMeshPro sprite 2 from the active sprite asset.
            lab_Back.text = "<sprite index=2> "+ StringDataMgr.Instance.GetString("Str_Map_06");
        }

        for (int i = 0; i < btn_View.Length; i++)
        {
            string id_idx = (i + 1).ToString();
            id_idx = (id_idx.Length == 1) ? "0" + id_idx : id_idx;
            string moveId = "MOVE" + id_idx;

            txt_MoveName[i].text = StringDataMgr.Instance.GetString("Str_Name_" + moveId);
        }
    }
    private void InitialVideoTextures(string path)
    {
    }

    private void OnDestroy()
    {
        GamepadController.OnPressButtonB -= ClickClose;

        // Frees the GPU memory before destroying the texture asset; the raw image is then cleared
        // so it holds no destroyed texture.
        movieListRenderTexture.Release();
        movieListRenderTexture.DiscardContents();
        Destroy(movieListRenderTexture);
        movieListRenderTexture = null;
        videoRawImage.texture = null;
        videoRawImage.material = null;
        videoRawImage = null;
    }

    protected virtual void OnEnable()
    {
        btn_Close.GetComponent<Button>().onClick.AddListener(delegate { ClickClose(btn_Close); });
        for (int i = 0; i < btn_View.Length; ++i)
        {
            var btn = btn_View[i];
            // btn is a fresh local on each pass, so each listener captures its own button rather
            // than the last one.
            btn.GetComponent<Button>().onClick.AddListener(delegate { ClickView(btn); });
        }
        btn_CloseVideo.GetComponent<Button>().onClick.AddListener(delegate { ClickCloseVideo(btn_CloseVideo); });

    }

    protected virtual void OnDisable()
    {
        // RemoveAllListeners also strips any listeners added outside this class.
        btn_Close.GetComponent<Button>().onClick.RemoveAllListeners();
        for (int i = 0; i < btn_View.Length; ++i)
        {
            var btn = btn_View[i];
            btn.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        btn_CloseVideo.GetComponent<Button>().onClick.RemoveAllListeners();

    }

    private void OnMovieEvent(int FMVevent)
    {
    }

    private void ActiveRawImage()
    {
        videoRawImage.gameObject.SetActive(true);
    }

    public void ClickClose()
    {
        // The button argument is never read, so null is enough here.
        ClickClose(null);
    }
    private void ClickClose(GameObject btn)
    {
        UIAnimator.SetBool("ToOut", true);
        // UIClose is handed to SetDelayCall with 1f, after the "ToOut" animator flag has been set.
        this.SetDelayCall(1f, UIClose);

        if (GlobalManager.Instance.IsConnectXBoxController())
        {
            // Unhooks the B button so a second press cannot start another close.
            GamepadController.OnPressButtonB -= ClickClose;
            Controller_Button.SetActive(false);
            WorldMapCtrl.Instance.NowSelectedStageButton.Select();
        }
    }
    private void UIClose()
    {
        // Resetting this lets the next click on the previously shown button play again rather than
        // hit the early return in ClickView.
        ViewIdx = -1;
        win_MoveList.SetActive(false);
        UIProgressMenu.Instance.EnableControllerEvent();

        if (GlobalManager.Instance.IsConnectXBoxController())
        {
            WorldMapCtrl.Instance.NowSelectedStageButton.Select();
        }
    }

    private void SetMoveInfo(string moveID)
    {
        lab_TechniqueName.text = StringDataMgr.Instance.GetString("Str_Paw_" + moveID);
        lab_Description.text = StringDataMgr.Instance.GetString("Str_Des_" + moveID);

        // Only the first four moves have controller-specific text; for example, ViewIdx 2 reads
        // "Str_Des_MOVE03_Con" and overwrites the default description.
        if (ViewIdx < 4 && GlobalManager.Instance.IsConnectXBoxController())
        {
            string connectTextKey = "Str_Des_" + moveID + "_Con";
            lab_Description.text = StringDataMgr.Instance.GetString(connectTextKey);
        }

        // Runs after the text is set, adjusting line spacing and font sizes for the current
        // language.
        SpecialCaseTextProcess(moveID);
    }

    private void SpecialCaseTextProcess(string moveID)
    {
        if (StringDataMgr.Instance.CurrentLanguage == LANGUAGE.TRADITIONAL_CHINESE
            || StringDataMgr.Instance.CurrentLanguage == LANGUAGE.SIMPLIFIED_CHINESE
            || StringDataMgr.Instance.CurrentLanguage == LANGUAGE.JAPANESE
            || StringDataMgr.Instance.CurrentLanguage == LANGUAGE.KOREAN)
        {
            // Chinese, Japanese and Korean share the tighter line spacing; Japanese and Korean
            // also get smaller fonts below.
            lab_Description.lineSpacing = -25;
        }
        else
        {
            lab_Description.lineSpacing = 0;
        }

        if (StringDataMgr.Instance.CurrentLanguage == LANGUAGE.TRADITIONAL_CHINESE
            || StringDataMgr.Instance.CurrentLanguage == LANGUAGE.SIMPLIFIED_CHINESE)
        {
            if (moveID == "MOVE03")
            {
                lab_TechniqueName.fontSize = 22;
                // Only MOVE03 in Chinese gets a smaller description, 19, unless handheld mode is
                // on, which uses 22.
                lab_Description.fontSize = SceneMenuMgr.Instance.SwitchHandheldMode ? 22 : 19;
            }
            else
            {
                lab_TechniqueName.fontSize = 22;
                lab_Description.fontSize = 22;
            }
        }
        else if (StringDataMgr.Instance.CurrentLanguage == LANGUAGE.JAPANESE)
        {
            lab_TechniqueName.fontSize = 18;
            lab_Description.fontSize = 16;
        }
        else if (StringDataMgr.Instance.CurrentLanguage == LANGUAGE.KOREAN)
        {
            lab_TechniqueName.fontSize = 18;
            lab_Description.fontSize = 16;
        }
        else
        {
            lab_TechniqueName.fontSize = 22;
            lab_Description.fontSize = 22;
        }
    }

    private void ClickView(GameObject btn)
    {
        // Clicking the move already on display does nothing, so its video is not restarted.
        if (ViewIdx == btn_View.IndexOf(btn))
        {
            return;
        }
        else
        {
            // ViewIdx is stored before the lock check, so a locked click leaves the earlier button
            // pressed and its video still playing.
            ViewIdx = btn_View.IndexOf(btn);
            if (ViewIdx >= 7)
            {
                return;
            }

            // Clears every button first so that only the clicked one stays pressed.
            for (int i = 0; i < btn_View.Length; i++)
            {
                btn_View[i].GetComponent<Button>().KeepPressed(false);
            }
            btn.GetComponent<Button>().KeepPressed(true);

            string id_idx = (ViewIdx + 1).ToString();
            id_idx = (id_idx.Length == 1) ? "0" + id_idx : id_idx;
            string moveId = "MOVE" + id_idx;

            SetMoveInfo(moveId);

            var moveData = AchievementDataMgr.Instance.GetMoveData(moveId);
            // The file name comes from the move's achievement data, not from the move id.
            PlayStreamingClip(moveData.VideoName);
        }
    }

    public void PlayStreamingClip(string videoFile, bool looping = true)
    {
        _videoPlayer.source = VideoSource.Url;
        // For example, the file "Move01.mp4" resolves to the streaming assets path +
        // "/MoveListVideo/Move01.mp4".
        _videoPlayer.url = PathURL + "/MoveListVideo/" + videoFile;
        _videoPlayer.isLooping = looping;
        _videoPlayer.aspectRatio = VideoAspectRatio.Stretch;
        // Each click starts a new coroutine on the same player; earlier ones are not stopped.
        StartCoroutine(PlayVideo());
    }

    /// <summary>
    /// Yields every frame until preparation ends, then plays the clip and keeps yielding while
    /// isPlaying stays true, which lasts as long as a looping clip runs.
    /// </summary>
    IEnumerator PlayVideo()
    {
        _videoPlayer.Prepare();
        while (!_videoPlayer.isPrepared)
        {
            yield return null;
        }
        _videoPlayer.Play();
        while (_videoPlayer.isPlaying)
        {
            yield return null;
        }
    }

    private void ClickCloseVideo(GameObject btn)
    {
        // Hides grp_TestVideo only; the VideoPlayer keeps its clip and playback state.
        grp_TestVideo.SetActive(false);
    }

    private void Update()
    {
    }


    /// <summary>
    /// True only when the EventSystem's current selection is one of the view buttons.
    /// </summary>
    private bool IsSelectViewBtn()
    {
        for (int i = 0; i < btn_View.Length; i++)
        {
            if (EventSystem.current.currentSelectedGameObject == btn_View[i])
            {
                return true;
            }
        }

        return false;
    }

    private void LateUpdate()
    {

    }
}
