/*
 * Walks a character sprite to a clicked crystal with an NGUI position tween and runs a
 * caller-supplied callback on arrival. GetPowerCrystal faces the sprite, speeds up its walk
 * animation, stores the callback and makes the tween call callbackGetPowerCrystal by name with the
 * crystal; that method slows the animation again and invokes the stored callback. Start must have
 * cached the three components before the first fetch.
 */
using UnityEngine;
using System;

public class CharaBringManager : MonoBehaviour {

    private UI2DSprite _Ui2dSprite;
    private TweenPosition _tween;
    private UI2DSpriteAnimation _moveAnimation;

    private float _speed = 650;
    private Action<GameObject> action;

    public Sprite _powerUpSorite;

    void Start()
    {
        _Ui2dSprite = this.GetComponent<UI2DSprite>();
        _tween = this.GetComponent<TweenPosition>();
        _moveAnimation = this.GetComponent<UI2DSpriteAnimation>();
    }

    /**
     * パワークリスタルをクリックした系メソッド
     * パワークリスタルを取りに行く動き開始
     * 到着したときに受け取るCallbackを起動
     */
    public void GetPowerCrystal(GameObject crystal, Action<GameObject> callbackGetPowerCrystal)
    {

        // Flips the sprite when the crystal lies to the right in world x.
        if (0 < (crystal.transform.position.x - this.transform.position.x))
        {
            _Ui2dSprite.flip = UIBasicSprite.Flip.Horizontally;
        }
        else
        {
            _Ui2dSprite.flip = UIBasicSprite.Flip.Nothing;
        }

        _moveAnimation.framesPerSecond = 10;

        action = callbackGetPowerCrystal;

        // NGUI calls callbackGetPowerCrystal by name with the crystal as its one argument when the
        // tween finishes.
        EventDelegate ed = new EventDelegate(this, "callbackGetPowerCrystal");
        ed.parameters[0].obj = crystal;
        _tween.SetOnFinished(ed);

        _tween.from = this.transform.localPosition;
        _tween.to = crystal.transform.localPosition;
        // Duration is distance / 650, so the walking speed is constant: 325 units take 0.5 s.
        _tween.duration = (Vector3.Distance(this.transform.localPosition, crystal.transform.localPosition) / _speed);
        _tween.tweenFactor = 0.0f;

        _tween.Play();
    }

    /**
     * 到着したときに受け取るメソッド
     * Callbackを起動
     */
    public void callbackGetPowerCrystal(GameObject crystal)
    {
        // Drops from the 10 fps walk to 2 fps once the character has arrived.
        _moveAnimation.framesPerSecond = 2;
        action(crystal);
    }

}
