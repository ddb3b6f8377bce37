// The start's building blocks: UI objects made the way a scene file would hold them (anchors,
// components, serialized fields, persistent listeners), with blank placeholder art.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>A RectTransform's anchors: min x, min y, max x, max y.</summary>
struct Anchors
{
	public float x, y, z, w;
	public Anchors(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
}

static class Build
{
	public static readonly Anchors Stretch = new Anchors(0, 0, 1, 1), Center = new Anchors(0.5f, 0.5f, 0.5f, 0.5f),
		Top = new Anchors(0.5f, 1, 0.5f, 1), Bottom = new Anchors(0.5f, 0, 0.5f, 0), Left = new Anchors(0, 0.5f, 0, 0.5f),
		Right = new Anchors(1, 0.5f, 1, 0.5f), TopLeft = new Anchors(0, 1, 0, 1), TopRight = new Anchors(1, 1, 1, 1),
		BottomLeft = new Anchors(0, 0, 0, 0), BottomRight = new Anchors(1, 0, 1, 0);

	/// <summary>A UI object under parent: anchors (min x, min y, max x, max y), anchored position and size delta.</summary>
	public static GameObject Node(Transform parent, string name, Anchors anchors, float x, float y, float w, float h, params Type[] components)
	{
		var go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
		var rt = (RectTransform)go.transform;
		rt.SetParent(parent, false);
		rt.anchorMin = new Vector2(anchors.x, anchors.y);
		rt.anchorMax = new Vector2(anchors.z, anchors.w);
		rt.anchoredPosition = new Vector2(x, y);
		rt.sizeDelta = new Vector2(w, h);
		return go;
	}

	public static T Get<T>(this GameObject go) where T : Component { return go.GetComponent<T>(); }

	public static GameObject Root(string name, params Type[] components) { return new GameObject(name, components); }

	/// <summary>An inactive holder: the objects under it stand for prefabs, copied by the game's Instantiate calls.</summary>
	public static Transform Prefabs()
	{
		GameObject prefabs = Root("Prefabs");
		prefabs.SetActive(false);
		return prefabs.transform;
	}

	public static Canvas Canvas(Transform parent, string name, params Type[] components)
	{
		GameObject go = parent == null ? Root(name, new[] { typeof(RectTransform) }.Concat(components).ToArray()) : Node(parent, name, Stretch, 0, 0, 0, 0, components);
		if (parent == null) go.tag = "Main Canvas";
		go.AddComponent<Canvas>();
		go.AddComponent<MyGraphicRaycaster>();
		go.AddComponent<CanvasResizeEvent>();
		return go.Get<Canvas>();
	}

	/// <summary>A text that LocalizeText fills from its key.</summary>
	public static Text Label(Transform parent, string key, Anchors anchors, float x, float y, float w, float h)
	{
		GameObject go = Node(parent, "Label" + key, anchors, x, y, w, h, typeof(Text), typeof(LocalizeText));
		go.Get<LocalizeText>().key = key;
		go.Get<Text>().raycastTarget = false;
		return go.Get<Text>();
	}

	public static Button Button(Transform parent, string name, Anchors anchors, float x, float y, float w, float h, UnityAction onClick, string labelKey = null)
	{
		GameObject go = Node(parent, name, anchors, x, y, w, h, typeof(Image), typeof(Button));
		if (onClick != null) go.Get<Button>().onClick.AddListener(onClick);
		if (labelKey != null) Label(go.transform, labelKey, Stretch, 0, 0, 0, 0);
		return go.Get<Button>();
	}

	/// <summary>A MyTweenButton whose EasyTween shrinks it a little while pressed.</summary>
	public static MyTweenButton TweenButton(Transform parent, string name, Anchors anchors, float x, float y, float w, float h, UnityAction onClick, AudioClip click)
	{
		GameObject go = Node(parent, name, anchors, x, y, w, h, typeof(Image), typeof(EasyTween), typeof(MyTweenButton));
		EasyTween tween = go.Get<EasyTween>();
		tween.rectTransform = (RectTransform)go.transform;
		tween.animationParts.StartScale = Vector3.one;
		tween.animationParts.EndScale = new Vector3(0.9f, 0.9f, 1);
		tween.animationParts.Duration = 0.1f;
		MyTweenButton button = go.Get<MyTweenButton>();
		button.onClick.AddListener(onClick);
		button.clickSound = click;
		return button;
	}

	/// <summary>An EasyTween on the object itself, popping it in from zero scale.</summary>
	public static EasyTween PopTween(GameObject go)
	{
		EasyTween tween = go.AddComponent<EasyTween>();
		tween.rectTransform = (RectTransform)go.transform;
		return tween;
	}

	/// <summary>Placeholder sound: a silent clip of that length.</summary>
	public static AudioClip Sound(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false);
	}

	public static ParticleSystem Particles(Transform parent, string name)
	{
		GameObject go = Node(parent, name, Stretch, 0, 0, 0, 0, typeof(ParticleSystem));
		go.Get<ParticleSystem>().playOnAwake = false;
		return go.Get<ParticleSystem>();
	}
}
