/*
 * Drives one jigsaw puzzle shown on a UI Image. Load pulls the image, mask, backside, PuzzleInfo
 * and sounds from Resources under Puzzles/<name>. MakePuzzle spawns a PuzzlePart child per
 * PuzzlePartInfo, and Play scatters them. Parts report back through OnPuzzlePartHome; once every
 * part is Home, the balloon generator runs, then the full picture replaces the pieces and the
 * animal sound plays with a scale and shadow pulse. Update polls inspector flags and
 * AppSettings.ShowPuzzleGrid to refresh the sprite and the material, so Load must precede
 * MakePuzzle, and MakePuzzle must precede Play.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SimpleJSON;

public class PuzzleControl : MonoBehaviour
{
    public const string PuzzleResPath = "Puzzles";
    public string puzzleName;
    public Texture2D puzzleImage;
    public Texture2D puzzleMask;
    public Texture2D puzzleBackImage;
    public PuzzlePart puzzlePartPrefab;
    public PuzzleInfo puzzleInfo;
    public Material puzzleHoleMaterial;

    [Tooltip ("Начальный звук при разбрасывании пазлов")]
    public AudioClip playSound;
    [Tooltip ("Звук при подсветке животного по завершению сборки")]
    public AudioClip finishSound;
    [Tooltip ("Звук животного, загружается автоматически")]
    public AudioClip animalSound;
    [Tooltip ("Имя животного, загружается автоматически")]
    public AudioClip animalName;

    public bool isEditMode = false;
    public bool autoLoadPuzzle = false;
    public bool showImage = false;
    public bool showMask = false;
    /// <summary>
    /// The getter reads the cached copy. Setting a different value writes
    /// AppSettings.ShowPuzzleGrid and rebuilds the material, which also re-syncs the cache.
    /// </summary>
    public bool ShowGrid { 
        get { return _showGridSaved; }
        set {
            if (_showGridSaved != value) {
                AppSettings.ShowPuzzleGrid = value;
                ApplyShaderProps ();
            }
        }
    }
    /// <summary>
    /// Mirrors AppSettings.ShowPuzzleGrid; Update compares the two so a change made elsewhere still
    /// reaches the material.
    /// </summary>
    [SerializeField]
    private bool _showGridSaved = true;   
    public BalloonGenerator balloonGenerator;
    public MyTweenButton buttonNext;

    private Canvas canvas;

    /// <summary>
    /// Last applied values of showImage and showMask; Update acts only when the public flags differ
    /// from these.
    /// </summary>
    private bool _showImage;
    private bool _showMask;

    /// <summary>
    /// Captured by doPlay; completion checks, finish effects and the debug finish iterate this
    /// array, not the live children.
    /// </summary>
    private PuzzlePart[] puzzleParts;
    /// <summary>
    /// Set only after the finish effects end; it gates PlayAnimalSound, and the shadow tween stops
    /// early while it is false.
    /// </summary>
    private bool isPuzzleCompleted;

    private float startPlayTime;

    #region Effects

    public AspectScaler aspectScaler {
        get {
            if (!_aspectScaler) {
                _aspectScaler = GetComponent<AspectScaler> ();
            }
            return _aspectScaler;
        }
    }
    private AspectScaler _aspectScaler;

    public Shadow shadow {
        get {
            if (!_shadow) {
                _shadow = GetComponent<Shadow> ();
            }
            return _shadow;
        }
    }
    private Shadow _shadow;

    const float effectTime = 0.3F;
    bool _playingSound;

    /// <summary>
    /// Reading falls back to 1 when it throws, e.g. when no AspectScaler is attached and the
    /// property returns null; the setter has no such guard.
    /// </summary>
    public float CurrentScale {
        get  {
            try {
                return aspectScaler.CurrentScale;
            } catch (Exception) {
                return 1.0F;
            }
        }
        set  {
            aspectScaler.CurrentScale = value;
        }
    }
    #endregion

    public void SetIsEditMode(bool isEditMode) {
        this.isEditMode = isEditMode;
    }

    /// <summary>
    /// Re-syncs the cached flag first so the ShowGrid getter reads the current setting. With the
    /// grid on, each call builds a fresh copy of puzzleHoleMaterial, so edits don't touch the
    /// shared asset, and feeds it the mask plus ShowGrid/ShowMask as 0/1 ints; with it off the
    /// Image uses its default material.
    /// </summary>
    void ApplyShaderProps() {
        _showGridSaved = AppSettings.ShowPuzzleGrid;
        var img = GetComponent<Image>();
        if (!ShowGrid) {
            img.material = null;
        } else {
            img.material = Instantiate(puzzleHoleMaterial);
            img.material.name = puzzleName;
            img.material.SetTexture("MaskTexture", puzzleMask);
            img.material.SetInt("ShowGrid", (AppSettings.ShowPuzzleGrid ? 1 : 0));
            img.material.SetInt("ShowMask", (showMask ? 1 : 0));
        }
    }
    
    /// <summary>
    /// Assumes a parent Canvas carrying CanvasResizeEvent; if either is missing, this line throws a
    /// NullReferenceException.
    /// </summary>
    void Start() {
        canvas = GetComponentInParent<Canvas>();
        canvas.GetComponent<CanvasResizeEvent>().onCanvasResize.AddListener(ScreenAspectChanged);
    }

    void ScreenAspectChanged() {
    }

    void Update () {
        // One-shot flag: Load runs with the current puzzleName and the flag is cleared.
        if (autoLoadPuzzle) {
            Load();
            autoLoadPuzzle = false;
        }
        if (showImage != _showImage) {
            _showImage = showImage;
            if (showImage) {
                SetImageTexture(puzzleImage);
            } else {
                SetImageTexture(puzzleBackImage);				
            }
        }
        if (_showMask != showMask) {
            _showMask = showMask;
            ApplyShaderProps();
        }
        if (AppSettings.ShowPuzzleGrid != _showGridSaved) {
            ShowGrid = AppSettings.ShowPuzzleGrid;
        }
    }

    #region Load / Unload

    /// <summary>
    /// An empty argument keeps the current puzzleName. Order matters: puzzleInfo must be loaded
    /// before SetScale reads its scales, and the mask before ApplyShaderProps binds it. The sprite
    /// starts on the backside, the next button is hidden and the shadow offset is zeroed, which
    /// also disables it.
    /// </summary>
    public void Load(string aPuzzleName = "") {
        Debug.Log("* Load Puzzle: " + aPuzzleName);
        float startTime = Time.realtimeSinceStartup;
        isPuzzleCompleted = false;
        if (!string.IsNullOrEmpty(aPuzzleName)) {
            puzzleName = aPuzzleName;
        }

        string iPath = "Puzzles/" + puzzleName + "/image";
        puzzleImage = LoadTexture(iPath);
        
        string mPath = "Puzzles/" + puzzleName + "/mask";
        // Mask and backside are kept CPU-readable when decoded from bytes; the mask uses point
        // filtering.
        puzzleMask = LoadTexture(mPath, true, FilterMode.Point);
        
        string bfPath = "Puzzles/" + puzzleName + "/backside";
        puzzleBackImage = LoadTexture(bfPath, true, FilterMode.Bilinear);
        
        string pPath = "Puzzles/" + puzzleName + "/puzzleinfo";
        LoadPuzzleInfo(pPath);
        aspectScaler.SetScale(puzzleInfo.scale_iPad, puzzleInfo.scale_S8);
        SetImageTexture(puzzleBackImage);
        ApplyShaderProps();

        // Resources.Load returns null when nothing exists at the path, so a missing clip leaves
        // the field null.
        animalSound = Resources.Load("Sounds/" + puzzleName) as AudioClip;
		animalName = Resources.Load("Names/" + MyLang.CurrentLanguageStr + "/" + puzzleName) as AudioClip;
		if (buttonNext) {
			buttonNext.SetVisible(false, true);
		}
        SetShasowSize(Vector2.zero, 0);
        GA.LogTiming("Load Puzzle", (long)((Time.realtimeSinceStartup - startTime) * 1000), puzzleName, "ms");
    }

    /// <summary>
    /// References are dropped and the parts destroyed before Resources.UnloadUnusedAssets, which
    /// frees only assets nothing still references.
    /// </summary>
    public void Unload() {
        puzzleName = string.Empty;
        ClearPuzzleParts();
        puzzleImage = null;
        puzzleMask = null;
        puzzleBackImage = null;
        animalSound = null;
        animalName = null;
        Resources.UnloadUnusedAssets();
    }

    void UnloadAsset(UnityEngine.Object asset) {
        if (!asset) {
            return;
        }
        try {
            Debug.Log("* Unload asset: " + asset.name);
            Resources.UnloadAsset(asset);
        } catch (Exception e) {
            Debug.LogError("* Unload asset error: " + e.Message);
        }
    }

    /// <summary>
    /// Each call creates a new Sprite covering the whole texture with a centred pivot; a null
    /// texture throws.
    /// </summary>
    void SetImageTexture(Texture2D tex) {
        GetComponent<Image>().sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// When no asset exists at the path, an in-memory PuzzleInfo is created instead, so puzzleInfo
    /// is non-null afterwards.
    /// </summary>
    void LoadPuzzleInfo(string path) {
        float startTime = Time.realtimeSinceStartup;
        Debug.Log("* Load PuzzlePartInfos: " + path);
        puzzleInfo = Resources.Load(path, typeof(PuzzleInfo)) as PuzzleInfo;
        if (puzzleInfo != null) {
            Debug.Log("* PuzzleInfo loaded, time: " + (Time.realtimeSinceStartup - startTime) * 1000 + " ms");
        } else {
            Debug.LogError("* PuzzleInfo not found, creating..");
            CreatePuzzleInfo();
            Debug.Log("* PuzzleInfo created, time: " + (Time.realtimeSinceStartup - startTime) * 1000 + " ms");
        }
    }

    public static string GetPuzzleTextureResourcePath(string puzzleName) {
        return "Puzzles/" + puzzleName + "/image";
    }

    public static Texture2D LoadPuzzleTexture(string puzzleName) {
        return LoadTexture(GetPuzzleTextureResourcePath(puzzleName));
    }

    /// <summary>
    /// Accepts an imported Texture2D or a TextAsset holding encoded image bytes. In the byte case,
    /// a 1x1 RGB24 texture without mipmaps is resized by LoadImage, the TextAsset is released, and
    /// markReadable decides whether the CPU copy is kept. filterMode applies only to this case.
    /// When the resource is neither, it logs an error and returns null.
    /// </summary>
    public static Texture2D LoadTexture(string resPath, bool markReadable = false, FilterMode filterMode = FilterMode.Bilinear) {
        Texture2D tex = null;
        float startTime = Time.realtimeSinceStartup;
        UnityEngine.Object resObj = Resources.Load(resPath);
        tex = resObj as Texture2D;
        if (tex == null) {
            var ta = resObj as TextAsset;
            if (ta) {
                tex = new Texture2D(1, 1, TextureFormat.RGB24, false);
                tex.mipMapBias = 0;
                tex.anisoLevel = 0;
                tex.filterMode = filterMode;
                tex.wrapMode = TextureWrapMode.Repeat;
                tex.LoadImage(ta.bytes, !markReadable);
                Resources.UnloadAsset(ta);
                float ms = (Time.realtimeSinceStartup - startTime) * 1000;
                Debug.Log("* Load TextureBIN, time:" + ms + " ms, path:" + resPath);
            } else {
                float ms = (Time.realtimeSinceStartup - startTime) * 1000;
                Debug.LogError("* Error load Texture, time" + ms + " ms, path:" + resPath);
            }
        } else {
            float ms = (Time.realtimeSinceStartup - startTime) * 1000;
            Debug.Log("* Load Texture2D, time:" + ms + " ms, path:" + resPath);
        }
        return tex;
    }

    /// <summary>
    /// The path is relative, so Directory.Exists resolves it against the current directory. A
    /// missing folder shows a dialog and throws.
    /// </summary>
    public string GetPuzzleInfoPath() {
        string path = "Assets/DIS/Puzzles/Resources/Puzzles/" + puzzleName;
        if (!Directory.Exists(path)) {
            Utils.DisplayEditorDialog("Error", "Puzzle path not found\n" + path , "OK");
            throw new Exception("GetAssetPath() - not found.");
        }
        path += "/puzzleinfo.txt";
        return path;
    }

    void CreatePuzzleInfo() {
        puzzleInfo = ScriptableObject.CreateInstance<PuzzleInfo>();
        Debug.LogError("* CreatePuzzleInfo() - Not in EDIT mode.");
    }
    #endregion

    #region Scale & Aspect
    /// <summary>
    /// Width over height of the canvas RectTransform, e.g. 2048x1536 gives 1.333; needs Start to
    /// have set canvas.
    /// </summary>
    public float GetCanvasAspect() {
        Vector2 cs = (canvas.transform as RectTransform).sizeDelta;
        float aspect = cs.x / cs.y;
        return aspect;
    }

    /// <summary>
    /// Sorts the aspect into one of two bands: between 1.3 and 1.4 (4:3 is 1.333), or between 1.9
    /// and 2.2 (e.g. 2.1). Any other aspect throws before anything is written. The current scale is
    /// stored in both puzzleInfo and aspectScaler for that band, and each child part's local
    /// position is saved as its posAway value for that band.
    /// </summary>
    public void UpdatePuzzlePartPositions() {
        bool isAspect_iPad = false;
        float aspect = GetCanvasAspect();
        if (aspect > 1.3F && aspect < 1.4F) {
            isAspect_iPad = true;
            puzzleInfo.scale_iPad = aspectScaler.CurrentScale;
            aspectScaler.scale_iPad = puzzleInfo.scale_iPad;
        } else if (aspect > 1.9F && aspect < 2.2F) {
            isAspect_iPad = false;
            puzzleInfo.scale_S8 = aspectScaler.CurrentScale;
            aspectScaler.scale_S8 = puzzleInfo.scale_S8;
        } else {
            Debug.LogError("*" + aspect);
            throw new Exception("GetAssetPath() - not found.");
        }

        PuzzlePart[] puzzleParts = GetComponentsInChildren<PuzzlePart>();
        foreach (PuzzlePart pp in puzzleParts) {
            if (isAspect_iPad) {
                pp.puzzlePartInfo.posAway_iPad = pp.transform.GetComponent<RectTransform>().localPosition;
            } else {
                pp.puzzlePartInfo.posAway_GS8 = pp.transform.GetComponent<RectTransform>().localPosition;
            }
        }
        Debug.Log("* PuzzlePartPositions updated, aspect:" + (isAspect_iPad ? "iPad" : "GS8"));
    }

    /// <summary>
    /// Serializes each child part's info, in hierarchy order, under a PuzzleParts array; with no
    /// parts the array stays empty.
    /// </summary>
    public string GetJsonString(int indent) {
        JSONNode root = new JSONObject();
        root["PuzzleParts"] = new JSONArray();
        
        int i = 0;
        PuzzlePart[] puzzleParts = GetComponentsInChildren<PuzzlePart>();
        foreach (PuzzlePart pp in puzzleParts) {
            root["PuzzleParts"][i++] = pp.puzzlePartInfo.GetJson();
        }
        return root.ToString(indent);
    }
    #endregion



    // =============================================================================================
    #region PuzzleParts

    public void ClearPuzzleParts() {
        // Destroy takes effect at the end of the frame, so the destroyed parts are still found as
        // children until then.
        PuzzlePart[] puzzleParts = GetComponentsInChildren<PuzzlePart>();
        foreach (PuzzlePart pp in puzzleParts) {
            Destroy(pp.gameObject);
        }
    }

    /// <summary>
    /// Needs puzzleInfo from Load; one part is built per entry, in list order.
    /// </summary>
    public void MakePuzzle() {
        ClearPuzzleParts ();
        isPuzzleCompleted = false;

        foreach (PuzzlePartInfo puzzlePartInfo in puzzleInfo.puzzlePartInfos) {
            MakePuzzlePart(puzzlePartInfo);
        }
    }
    
    /// <summary>
    /// Each part shares the controller's image and mask textures and is named after its maskColor.
    /// </summary>
    void MakePuzzlePart(PuzzlePartInfo puzzlePartInfo) {
        PuzzlePart puzzlePart = Instantiate (puzzlePartPrefab);
        puzzlePart.transform.SetParent (this.transform);
        // SetParent keeps world scale by default, so local scale is reset to 1.
        puzzlePart.transform.localScale = new Vector3(1f, 1f, 1f);
        puzzlePart.name = "PuzzlePart-" + puzzlePartInfo.maskColor;
        puzzlePart.puzzleImage = this.puzzleImage;
        puzzlePart.puzzleMask = this.puzzleMask;
        puzzlePart.puzzlePartInfo = puzzlePartInfo;
        puzzlePart.SetHomeState();
        Debug.Log("* Created " + puzzlePart.name);
    }
    #endregion 

    // =============================================================================================

    #region Play Mode

    public void Play() {
        // Records the start time later used to time completion.
        GA.LogScreen("Play: " + puzzleName);
        startPlayTime = Time.realtimeSinceStartup;
        StartCoroutine (doPlay ());
    }

    IEnumerator doPlay() {
        // Waiting one frame lets parts destroyed earlier in this frame disappear before the
        // children are collected.
        yield return 0;
        puzzleParts = GetComponentsInChildren<PuzzlePart>();
        foreach (PuzzlePart pp in puzzleParts) {
            pp.GoAway(true, false);
        }
        Utils.PlayClip(playSound);
    }

    /// <summary>
    /// Checks the array captured by doPlay, so Play must have run; an empty array counts as
    /// complete.
    /// </summary>
    public bool IsAllPuzzlePartsAtHome() {
        foreach (PuzzlePart pp in puzzleParts) {
            if (pp.state != PuzzlePart.State.Home) {
                return false;
            } 
        }
        return true;
    }

    /// <summary>
    /// Each call rescans all parts; completion fires on the call that finds every part Home.
    /// </summary>
    public void OnPuzzlePartHome(PuzzlePart puzzlePart) {
        Debug.Log("* OnPuzzlePartHome() " + puzzlePart.name);
        if (IsAllPuzzlePartsAtHome()) {
            OnPuzzleCompleted();
        }
    }

    /// <summary>
    /// Defers the reveal until onFinishBalloons fires. The listener removes all listeners, itself
    /// included, so it runs once per completion.
    /// </summary>
    void OnPuzzleCompleted() {
        balloonGenerator.onFinishBalloons.AddListener(delegate () {
            Debug.Log("* OnPuzzleCompleted(), name: ".Bold() + puzzleName);
            balloonGenerator.onFinishBalloons.RemoveAllListeners();
            if (buttonNext) {
                buttonNext.Visible = true;
            }
            StartCoroutine (doPlayParticlesAndSounds());
        });
        balloonGenerator.gameObject.SetActive(true);
        GA.LogTiming("Puzzle Completion", (long)((Time.realtimeSinceStartup - startPlayTime) * 1000), puzzleName, "ms");
    }

    /// <summary>
    /// Drops the hole material and shows the front picture. Part particles are staggered 0.05 s
    /// apart, so 20 parts take 1 s. The parts are then destroyed, and after effectTime the puzzle
    /// is marked complete.
    /// </summary>
    IEnumerator doPlayParticlesAndSounds() {
        var image = GetComponent<Image>();
        image.material = null;
        SetImageTexture(puzzleImage);
        Utils.PlayClip(finishSound);
        foreach (PuzzlePart part in puzzleParts) {
            part.PlayParticleSystem();
            yield return new WaitForSeconds(0.05F);
        }
        ClearPuzzleParts();
        yield return new WaitForSeconds(effectTime);
        // Must be set before PlayAnimalSound, which ignores calls until completion.
        isPuzzleCompleted = true;
        _playingSound = false;
        PlayAnimalSound ();
    }

    public void PlayAnimalSound() {
        // Ignored until completion and while a playback is running, so repeated calls don't stack.
        if (isPuzzleCompleted && !_playingSound) {
            StartCoroutine (doPlayAnimalSound ());
        }
    }

    /// <summary>
    /// Grows to 1.1 with a larger shadow over effectTime, waits the clip length returned by
    /// Utils.PlayClip, then eases back to scale 1 and a small shadow.
    /// </summary>
    IEnumerator doPlayAnimalSound() {
        _playingSound = true;        
        aspectScaler.TweenScaleK(1.1F, effectTime);
        SetShasowSize(new Vector2(7F, -8F), effectTime);
        float time = Utils.PlayClip(animalSound);
        yield return new WaitForSeconds(time);        
        aspectScaler.TweenScaleK(1F, effectTime);
        SetShasowSize(new Vector2(1F, -2F), effectTime);
        _playingSound = false;
    }
    #endregion
    
    public void DebugPlayFinish() {
        StartCoroutine (doDebugPlayFinish());
    }

    /// <summary>
    /// Sends each part not yet Home home with animation, 0.21 s apart; parts already Home add no
    /// wait.
    /// </summary>
    IEnumerator doDebugPlayFinish() {
        foreach (PuzzlePart pp in puzzleParts) {
            if (pp.state != PuzzlePart.State.Home) {
                pp.GoHomeAnimated();
                yield return new WaitForSeconds(0.21F);
            } 
        }
    }

    #region  TweenShadow
    /// <summary>
    /// A zero target disables the Shadow. It tweens only on an active object, since coroutines
    /// can't start on an inactive one, and only for times over 0.01 s; otherwise the offset snaps.
    /// </summary>
    void SetShasowSize(Vector2 targetShadow, float time) {
        shadow.enabled = (targetShadow != Vector2.zero);
        if (gameObject.activeInHierarchy && time > 0.01F) {
            StartCoroutine (doSetShasowSize (targetShadow, time));
        } else {
            shadow.effectDistance = targetShadow;
        }
    }

    /// <summary>
    /// Lerps linearly from the current offset and stops, leaving it partway, while
    /// isPuzzleCompleted is false. Vector2.Lerp clamps t/time at 1, so the last frame lands on the
    /// target.
    /// </summary>
    IEnumerator doSetShasowSize(Vector2 targetShadow, float time) {
        Vector2 startShadow = shadow.effectDistance;
        float t = 0;
        do {
            if (!isPuzzleCompleted) {
                yield break;
            }
            t += Time.deltaTime;
             
            shadow.effectDistance = Vector2.Lerp(startShadow, targetShadow, t / time);
            yield return 0;
        } while (t < time);
    }
    #endregion
}
