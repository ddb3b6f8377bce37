/*
 * A UI balloon that rises at a constant rate and pops when pressed. Update moves it up each frame
 * and destroys it once it is far enough above destroyY. OnPointerDown shows the pop particle,
 * hides the balloon, schedules its destruction and plays a sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Balloon : MonoBehaviour, IPointerDownHandler
{
    public float speed = 1f;

    public float destroyDelay = 0.8f;

    /// <summary>
    /// При достижении этой высоты уничтожаем 
    /// </summary>
    [Tooltip("При достижении этой высоты уничтожаем")]
    public float destroyY = 500f;

    public ParticleSystem balloonPopParticle;
    public AudioClip[] popSounds;

    private RectTransform rt;

    // Use this for initialization
    void Start()
    {
        rt = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y + speed * Time.deltaTime);
        // Subtracting the rect height means the balloon must rise a full height past destroyY:
        // with height 100 and destroyY 500, it is destroyed once y exceeds 600.
        if (rt.anchoredPosition.y - rt.rect.height > destroyY)
        {
            Destroy(gameObject);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        balloonPopParticle.gameObject.SetActive(true);
        Image[] imgs = GetComponentsInChildren<Image>();
        foreach (Image img in imgs)
        {
            // Fading every child image and turning off its raycast target hides the balloon and
            // blocks a second press during the destroyDelay wait.
            img.CrossFadeAlpha(0f, 0.01f, true);
            img.raycastTarget = false;
        }

        Destroy(gameObject, destroyDelay);

        // popSounds must hold at least one clip, since the first is read unconditionally.
        AudioClip clip = popSounds[0];

        // About 30% of pops pick a random clip from the whole array, which can still be the first
        // one.
        if (Random.Range(0, 100) < 30)
        {
            clip = popSounds[Random.Range(0, popSounds.Length)];
        }

        Utils.PlayClip(clip);
    }
}
