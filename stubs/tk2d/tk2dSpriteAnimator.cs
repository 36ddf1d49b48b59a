// Stands in for 2D Toolkit's sprite animation: an animator plays a clip by name for the clip's
// frame count at its fps on the frame clock, then raises AnimationCompleted. Nothing is drawn.
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteAnimationClip
{
    public string name;
    public float fps = 30f;
    public int frameCount = 10;
}

public class tk2dSpriteAnimation : MonoBehaviour
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimation Library;
    public event Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    public tk2dSpriteAnimationClip CurrentClip { get; private set; }
    public bool Playing { get; private set; }
    float timeLeft;

    // A name the library does not hold gets a default clip of that name.
    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        if (Library != null)
            foreach (tk2dSpriteAnimationClip clip in Library.clips)
                if (clip.name == name)
                    return clip;
        return new tk2dSpriteAnimationClip { name = name };
    }

    public void Play(tk2dSpriteAnimationClip clip)
    {
        PlayFromFrame(clip, 0);
    }

    public void PlayFromFrame(string name, int frame)
    {
        PlayFromFrame(GetClipByName(name), frame);
    }

    void PlayFromFrame(tk2dSpriteAnimationClip clip, int frame)
    {
        CurrentClip = clip;
        Playing = true;
        timeLeft = Mathf.Max(0, clip.frameCount - frame) / clip.fps;
    }

    void Update()
    {
        if (!Playing)
            return;
        timeLeft -= Time.deltaTime;
        if (timeLeft > 0f)
            return;
        Playing = false;
        if (AnimationCompleted != null)
            AnimationCompleted(this, CurrentClip);
    }
}
