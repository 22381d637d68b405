/*
 * Plays frame-by-frame animations on a UISprite: each frame names a sprite and a delay in
 * milliseconds, and LateUpdate accumulates elapsed time to step through them. Setting clip
 * restarts at frame 0; if the sprite has not been fetched yet, Start completes the initialization.
 */
using UnityEngine;
using System.Linq;

public class SpriteAnimator : MonoBehaviour
{
    UISprite _sprite;
    
    SpriteAnimationClip _clip;

    int _frameIndex;

    int _elapsed;

    bool _hasInited;

    void Awake()
    {
        _sprite = GetComponent<UISprite>();
    }

    void Start()
    {
        if (!_hasInited)
        {
            Init();
        }
    }

    void LateUpdate()
    {
        if (_clip == null)
            return;

        // A non-looping clip stays on its last frame.
        if (!_clip.loop && _frameIndex + 1 >= _clip.frames.Length)
            return;

        // Rounded to whole milliseconds; at most one frame advances per update and leftover time
        // carries over: delay 100, elapsed 90 and a 16 ms frame give 106, so the next frame shows
        // with 6 left.
        _elapsed += Mathf.RoundToInt(Time.deltaTime * 1000);

        if (_elapsed >= _clip.frames[_frameIndex].delay)
        {
            _elapsed -= _clip.frames[_frameIndex].delay;
            ++_frameIndex;
            // Wraps back to frame 0 for looping clips.
            _frameIndex %= _clip.frames.Length;
            _sprite.spriteName = _clip.frames[_frameIndex].spriteName;

            if (_clip.pixelSnap)
                _sprite.MakePixelPerfect();
        }
    }

    void Init()
    {
        if (_sprite == null || _clip == null)
            return;
        
        _sprite.spriteName = _clip.frames[0].spriteName;
        _frameIndex = 0;
        _elapsed = 0;
            
        _hasInited = true;
        
        if (_clip.pixelSnap)
            _sprite.MakePixelPerfect();
    }

    public UISprite sprite
    {
        get { return _sprite; }
    }

    public SpriteAnimationClip clip
    {
        get { return _clip; }
        set
        {
            _clip = value;
            Init();
        }
    }

    public int elapsed
    {
        get { return _elapsed; }
        set { _elapsed = value; }
    }

    public int frameIndex
    {
        get { return _frameIndex; }
    }
}

public class SpriteAnimationClip
{
    SpriteAnimationFrame[] _frames;

    bool _pixelSnap;

    bool _loop;

    public SpriteAnimationClip(SpriteAnimationFrame[] frames, bool pixelSnap = false, bool loop = true)
    {
        _frames = frames;
        _pixelSnap = pixelSnap;
        _loop = loop;
    }

    public SpriteAnimationFrame[] frames
    {
        get { return _frames; }
    }

    public bool pixelSnap
    {
        get { return _pixelSnap; }
    }

    public bool loop
    {
        get { return _loop; }
    }

    /// <summary>
    /// Total duration of one pass in milliseconds.
    /// </summary>
    public int GetLength()
    {
        return _frames.Sum(x => x.delay);
    }
}

public struct SpriteAnimationFrame
{
    public string spriteName;
    
    public int delay;

    public SpriteAnimationFrame(string spriteName, int delay)
    {
        this.spriteName = spriteName;
        this.delay = delay;
    }
}
