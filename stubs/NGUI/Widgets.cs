// Replacement for the NGUI interface library's widgets, written from the game's calls: nothing is
// drawn; a widget keeps what it would show (depth, size, pivot, sprite, flip, text).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { Center }

    public int depth;
    public int width = 100;
    public int height = 100;
    public Pivot pivot;
}

public class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally }

    public Flip flip;
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;
}

public class UILabel : UIWidget
{
    public string text = "";
}

/// <summary>Cycles its frames into the UI2DSprite beside it while playing.</summary>
public class UI2DSpriteAnimation : MonoBehaviour
{
    public Sprite[] frames;
    public int framesPerSecond = 20;
    bool playing = true;
    float elapsed;
    int index;

    public void Play() => playing = true;
    public void Pause() => playing = false;

    void Update()
    {
        if (!playing || framesPerSecond <= 0 || frames == null || frames.Length < 2) return;
        elapsed += Engine.deltaTime;
        if (elapsed < 1f / framesPerSecond) return;
        elapsed = 0;
        index = (index + 1) % frames.Length;
        GetComponent<UI2DSprite>().sprite2D = frames[index];
    }
}

/// <summary>The scroll view of a panel; back to its starting place on ResetPosition.</summary>
public class UIScrollView : MonoBehaviour
{
    public void ResetPosition() => transform.localPosition = Vector3.zero;
}
