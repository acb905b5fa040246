// Stand-in for 2D Toolkit (tk2d), written for this project from the game's calls. The clips are art
// that the scene supplies (AddClip); a clip the scene lacks is a blank placeholder that loops.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationClip
{
    public string name;
    public int frames = 1;
    public float fps = 30;
    public bool loop = true;
}

public class tk2dSpriteAnimator : Behaviour
{
    static readonly List<tk2dSpriteAnimator> animators = new List<tk2dSpriteAnimator>();
    static tk2dSpriteAnimator()
    {
        World.AfterFrame += () =>
        {
            animators.RemoveAll(a => a == null);
            foreach (var a in animators.ToArray()) a.Advance(Time.deltaTime);
        };
        World.OnReset += animators.Clear;
    }

    public Dictionary<string, tk2dSpriteAnimationClip> clips = new Dictionary<string, tk2dSpriteAnimationClip>();
    public tk2dSpriteAnimationClip CurrentClip;
    float clipTime;
    bool playing;

    public tk2dSpriteAnimator() { animators.Add(this); }

    /// <summary>Scene set-up: the art of one clip.</summary>
    public void AddClip(string name, int frames, float fps, bool loop) => clips[name] = new tk2dSpriteAnimationClip { name = name, frames = frames, fps = fps, loop = loop };

    public bool Playing => playing;
    /// <summary>For a host: whether this clip is the one playing.</summary>
    public bool IsPlaying(string name) => playing && CurrentClip?.name == name;

    public void Play(string name)
    {
        if (playing && CurrentClip?.name == name) return;
        if (!animators.Contains(this)) animators.Add(this);
        CurrentClip = clips.TryGetValue(name, out var c) ? c : new tk2dSpriteAnimationClip { name = name };
        clipTime = 0;
        playing = true;
    }

    void Advance(float dt)
    {
        if (!playing || CurrentClip.loop) return;
        clipTime += dt;
        if (clipTime >= CurrentClip.frames / CurrentClip.fps) playing = false;
    }
}

public class tk2dSprite : Behaviour { }
