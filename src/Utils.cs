/*
 * Static helpers for a Unity app: logging, frame and time throttling checks, child and component
 * removal, list shuffling, horizontal distance, sound and animation playback, parent and canvas
 * lookups, and a lazily loaded image aspect table. Three private fields hold shared state: the
 * global volume, whether it has been read from PlayerPrefs, and a cached AudioListener reused by
 * PlaySound. PlaySound scales by soundVolume, so the first sound played loads the stored volume.
 * ImageAspects loads its table on the first Get and keeps it for later calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Utils {
    /// <summary>
    /// Stays 1 until soundVolume is first read, which replaces it with the PlayerPrefs value stored
    /// under "Sound".
    /// </summary>
    private static float  mGlobalVolume = 1f;
    /// <summary>
    /// Filled by the first PlaySound whose scaled volume passes the threshold, and reused
    /// afterwards; Unity's == null also reports a destroyed listener, which triggers a new lookup.
    /// </summary>
    private static AudioListener mListener = null;
    private static bool mLoaded;

    /// <summary>
    /// Log_f prefixes the frame number; Log_t prefixes the seconds since startup.
    /// </summary>
    public static void Log_f(string str) { Debug.Log("* (" + Time.frameCount + ") " + str); }
    public static void Log_t(string str) { Debug.Log("* (" + Time.realtimeSinceStartup + ") " + str); }

    /// <returns>true if idleVar was already at 0 or below before decrementing, i.e. idleVar-- <= 0 </returns>
    public static bool CheckIdle(ref int idleVar, int idleFrameCount) {
        // The post-decrement compares the old value; with idleVar=2 and idleFrameCount=2, calls
        // return false (2 to 1), false (1 to 0), then true (0, reset to 2), so it fires once every
        // idleFrameCount+1 calls.
        if (idleVar-- <= 0) {
            idleVar = idleFrameCount;
            return true;
        }
        return false;
    }

    /// <returns>true if startTime reached, i.e. : if (Time.realtimeSinceStartup - startTime > TimeoutSecs) { startTime = Time.realtimeSinceStartup; return true; }</returns>
    public static bool IsTimeoutReached(ref float startTime, float TimeoutSecs) {
		// The check is strictly greater, and startTime moves to the current time, so the next
		// period is measured from when this one fired: with start 10 and timeout 5, a call at 15.2
		// returns true and sets startTime to 15.2.
		if (Time.realtimeSinceStartup - startTime > TimeoutSecs) {
			startTime = Time.realtimeSinceStartup;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Elapsed milliseconds since startTime, rounded: start 2.0 and now 2.3456 give 346.
	/// </summary>
	public static int MS(float startTime) {
        return Mathf.RoundToInt((Time.realtimeSinceStartup - startTime) * 1000);
    }

    public static void DestroyAllChilds(GameObject o)   { DestroyAllChilds(o.transform); }
    public static void DestroyAllChilds(Transform t) {
        // Object.Destroy is deferred to the end of the frame, so the children and childCount are
        // still there right after this call returns.
        for (int i=t.childCount-1; i>=0; i--) {
            UnityEngine.Object.Destroy(t.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Extension method: k is drawn from 0..n-1 before n is decremented, so an element may stay
    /// where it is. For 3 items, index 2 swaps with one of 0..2, then index 1 with 0..1, and the
    /// loop stops at n=1.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)  {
        int n = list.Count;
        while (n > 1) {
            int k = UnityEngine.Random.Range(0, n); n--;
            if (k != n) {
                T value = list[k]; list[k] = list[n]; list[n] = value;
            }
        }
    }
    public static void Shuffle_OLD<T>(this IList<T> list)  {
        int n = list.Count;
        while (n > 1) {
            n--;
            int k = UnityEngine.Random.Range(0, n);
            T value = list[k]; list[k] = list[n]; list[n] = value;
        }
    }

    /// <summary>
    /// True for null, "", and strings of only whitespace.
    /// </summary>
    public static bool IsSpaceOrEmpty(string s) { return s == null || s.Trim() == string.Empty; }

    public static float HorizontalDistance(Vector3 v1, Vector3 v2) { return Mathf.Sqrt(sqrHorizontalDistance(v1, v2)); }
    /// <summary>
    /// Only x and z are used, so height is ignored: (0,5,0) and (3,-2,4) give 9+16=25, and
    /// HorizontalDistance gives 5.
    /// </summary>
    public static float sqrHorizontalDistance(Vector3 v1, Vector3 v2) {
        return Mathf.Pow(Mathf.Abs(v1.x - v2.x), 2) + Mathf.Pow(Mathf.Abs(v1.z - v2.z), 2);
    }

    /// <summary>
    /// Reads PlayerPrefs key "Sound" once, defaulting to 1, then serves the cached value.
    /// </summary>
    public static float soundVolume {
        get {
            if (!mLoaded) {
                mLoaded = true;
                mGlobalVolume = PlayerPrefs.GetFloat("Sound", 1f);
            }
            return mGlobalVolume;
        }
        set {
            if (soundVolume != value) {
                // Reading soundVolume loaded the stored value first; it is stored only when it changes.
                mGlobalVolume = value;
                PlayerPrefs.SetFloat("Sound", value);
            }
        }
    }

    /// <summary>
    /// Returns the clip length so callers can wait on it, or 0 when the path does not load as an
    /// AudioClip; it plays at volume 1 without applying soundVolume.
    /// </summary>
    public static float PlayClipFromResource(string resPath) {
        AudioClip ac = Resources.Load(resPath) as AudioClip;
        if (ac) {
            Debug.LogFormat("Play sound {0} sec., path: {1}", ac.length, resPath);
            PlayClip(ac, 1f, 1f, false);
            return ac.length;
        } else { return 0f; }
    }

    // play clip with gameObject
    public static float PlayClip(AudioClip ac, bool loop = false) {
        // The full clip length is returned even when loop is true.
        if (ac) {
            Debug.LogFormat("* PlayClip {0} sec.", ac.length);
            PlayClip(ac, 1f, 1f, loop);
            return ac.length;
        } else { return 0f; }
    }

    /// <summary>
    /// spatialBlend 0 makes the sound 2D, so the origin position has no audible effect. volume is
    /// used as given, without soundVolume. Looping sources are returned and must be stopped or
    /// destroyed by the caller.
    /// </summary>
    public static AudioSource PlayClip(AudioClip clip, float volume, float pitch = 1f,  bool loop = false) {
        if (clip) {
            var go  = new GameObject("PlayClip: " + clip.name);
            go.transform.position = Vector3.zero;
            var source      = go.AddComponent<AudioSource>();
            source.clip     = clip;
            source.volume   = volume;
            source.pitch    = pitch;
            source.loop     = loop;
            source.spatialBlend = 0f;
            

           source.Play();
           // Each call makes its own object, removed after the clip's length in seconds unless it loops.
           if (!loop) UnityEngine.Object.Destroy(go, clip.length);

           return source;
        }
        return null;
    }



    /// This function creates AudioSource and assigns AudioListener for first Camera  if it not exist. 
    /// It's easy to play sound outside behaviors
    /// <returns> AudioSource playing the clip </returns>
    public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }
    public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) { return PlaySound(clip, volume, pitch, null); }
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch, AudioSource audioSource) {
        // The global volume scales the request; below 0.01 nothing plays and null is returned (0.5
        // times 0.01 gives 0.005, so nothing plays).
        volume *= soundVolume;
        if (clip != null && volume > .01f) {
            // Lookup order: any AudioListener in the scene, else Camera.main, else any Camera,
            // which gets a listener added; with no camera the result is null.
            if (mListener == null) {
                mListener = UnityEngine.Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;

                if (mListener == null) {
                    var camera = Camera.main;

                    if (camera == null) {
                        camera    = UnityEngine.Object.FindObjectOfType(typeof(Camera)) as Camera;
                    }
                    if (camera != null) {
                        mListener = camera.gameObject.AddComponent<AudioListener>();
                    }
                }
            }
            
            if (mListener != null) {
                AudioSource    source;
                if (audioSource) {
                    source = audioSource;
                } else {
                    // Without a given source, one AudioSource on the listener's object is shared,
                    // so a new sound replaces and restarts the previous one instead of
                    // overlapping. loop is not set here and keeps whatever the source had.
                    source = mListener.GetComponent<AudioSource>();
                    if (source == null) {
                        source = mListener.gameObject.AddComponent<AudioSource>();
                    }
                }
                source.clip   = clip;
                source.pitch  = pitch;
                source.volume = volume;
                source.spatialBlend = 0f;
                source.Play();
                return source;
            }
        }
        return null;
    }


    
    public static Animation PlayAnimation(Animation animation, string animationName, bool forward) {
        if (!animation) {
            return null;
        }
        animation.enabled   = true;
        // Only the empty string selects the default clip; null is not treated the same.
        if (animationName == string.Empty) {
			animationName = animation.clip.name;
        }
        // A negative speed plays the clip in reverse, so reverse playback starts at the clip's end
        // and runs down to 0.
        animation[animationName].speed = forward ? 1 : -1;

        if (forward) {
		    animation.Rewind(animationName);
        } else {
		    animation[animationName].time = animation[animationName].length;
        }
	    animation.Play(animationName);
        return animation;
    }

    /// <summary>
    /// Checks the object itself first, then walks up the parent chain until a match or the root;
    /// returns null if nothing is found.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component {
        if (go == null) return null;

        var comp = go.GetComponent<T>();

        if (comp != null)
            return comp;
        
        Transform t = go.transform.parent;
        while (t != null && comp == null) {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }

    /// <summary>
    /// Falls back to 1 when no Canvas is found on the object or its ancestors.
    /// </summary>
    public static float GetParentCanvasScaleFactor(GameObject go) {
        float res = 1f;
        Canvas c = Utils.FindInParents<Canvas>(go);
        if (c) {
            res = c.scaleFactor;
        }
        return res;
    }

        /// <summary>
        /// Returns the rect of the nearest ancestor Canvas's RectTransform, or a zero-sized default
        /// Rect when there is none.
        /// </summary>
        public static Rect GetParentCanvasRect(GameObject go) {
        var res = new Rect();
        Canvas c = Utils.FindInParents<Canvas>(go);
        if (c) {
            RectTransform rt    = c.transform as RectTransform;
            res = rt.rect;
        }
        return res;
    }

    /// <summary>
    /// The destruction is deferred, so GetComponent still finds these components until the end of
    /// the frame.
    /// </summary>
    public static void RemoveComponents<T>(GameObject go) where T : Component {
        var comp = go.GetComponents<T>();
        foreach (var c in comp) {
            UnityEngine.Object.Destroy(c);
        }
    }
    public static void EnableCamera(Camera cam, bool mEnable = true) {
        if (cam) {
            Camera camera = cam.GetComponent<Camera>();

            if (camera) {
                camera.enabled = mEnable;
            }
        }
    }
    // this method uses to switch GameObjects On/Off. Works for GameObjects instead of SetActiveRecursively in Unity4.*
    public static void SetActiveObj(Component comp, bool mEnable = true)  {
        if (comp && comp.gameObject) {
            comp.gameObject.SetActive(mEnable);
        }
    }

    /// <summary>
    /// On failure it logs an error and still returns null, so callers must check the result.
    /// </summary>
    public static AudioClip LoadAudioClipFromRes(string path) {
        AudioClip ac    = Resources.Load(path) as AudioClip;
        if (ac == null) {
            Debug.LogError("# ERROR Utils.LoadAudioFromRes() , path:" + path);
        }
        return ac;
    }

    public static void DisplayEditorDialog(string message) { DisplayEditorDialog(string.Empty, message); }
    public static void DisplayEditorDialog(string title, string message, string ok="OK") {
    }

    /// Image aspects
    public static class ImageAspects {
        const string aspectTableFileName = "jpg_aspects";
        static Dictionary<string, float>    imageAspectTable;

        public static float Get(string imageName) {
            // The table is loaded at most once; if the asset is missing an empty dictionary is
            // kept, so later lookups do not retry the load.
            if (imageAspectTable == null) {
                var ti = Resources.Load(aspectTableFileName) as TextAsset;
                if (ti) {
                    DictionaryReader dr = new DictionaryReader(ti);
                    imageAspectTable = dr.ReadDictionaryFloat();

                    Debug.Log("* Loaded imageAspectTable. Count:" + imageAspectTable.Count);
                } else {
                    imageAspectTable = new Dictionary<string, float>();
                    Debug.LogError("* ERROR: Can't load imageAspectTable: jpg_aspects");
                }
            }
            float result;
            // Unknown names fall back to aspect 1 and log a warning on every lookup.
            if (!imageAspectTable.TryGetValue(imageName, out result)) {
                result = 1f;
                Debug.LogWarning("ERROR: Can't find aspect for: " + imageName);
            }
            return result;
        }
    }

}
