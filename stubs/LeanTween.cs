/*
 * Stand-in of the LeanTween tweening library (no NuGet package), written from its callers: delayed
 * calls and colour tweens of an Image or a Text, advanced by the engine stand-in each frame with
 * the frame's game time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class LeanTween
{
    class Tween
    {
        public float delay, time, elapsed;
        public bool paused, done;
        public Action<float> step;
    }

    static readonly List<Tween> tweens = new List<Tween>();

    static void Add(float delay, float time, Action<float> step)
    {
        tweens.Add(new Tween { delay = delay, time = time, step = step });
    }

    /// <summary>
    /// Returns void in this stub, where LeanTween returns an LTDescr for chaining.
    /// </summary>
    public static void delayedCall(float delayTime, Action callback)
    {
        Add(delayTime, 0f, t => callback());
    }

    public static void color(RectTransform rectTrans, Color to, float time)
    {
        Image image = rectTrans.GetComponent<Image>();
        Color from = image.color;
        Add(0f, time, t => image.color = Lerp(from, to, t));
    }

    public static void colorText(RectTransform rectTrans, Color to, float time)
    {
        Text text = rectTrans.GetComponent<Text>();
        Color from = text.color;
        Add(0f, time, t => text.color = Lerp(from, to, t));
    }

    static Color Lerp(Color from, Color to, float t)
    {
        return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
    }

    public static void pauseAll() { tweens.ForEach(t => t.paused = true); }
    public static void resumeAll() { tweens.ForEach(t => t.paused = false); }

    public static void cancelAll()
    {
        tweens.ForEach(t => t.done = true);
        tweens.Clear();
    }

    public static void update()
    {
        foreach (Tween tween in tweens.ToArray())
        {
            if (tween.paused || tween.done)
                continue;
            tween.elapsed += Time.deltaTime;
            if (tween.elapsed < tween.delay)
                continue;
            float t = tween.time > 0f ? Math.Min(1f, (tween.elapsed - tween.delay) / tween.time) : 1f;
            if (t >= 1f)
            {
                tween.done = true;
                tweens.Remove(tween);
            }
            tween.step(t);
        }
    }
}
