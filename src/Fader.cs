using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Covers and uncovers the screen with a full-screen image. A later fade replaces a running one.
/// </summary>
public class Fader : MonoBehaviour
{
    public static Fader Instance;
    public Image image;
    float target, speed;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        Color color = image.color;
        color.a = Mathf.MoveTowards(color.a, target, speed * Time.deltaTime);
        image.color = color;
    }

    // Takes the image's alpha to 1 over the given seconds.
    public void FadeIn (float seconds) {
        target = 1;
        speed = 1 / seconds;
    }

    // Takes the image's alpha back to 0 over the given seconds.
    public void FadeOut (float seconds) {
        target = 0;
        speed = 1 / seconds;
    }
}
