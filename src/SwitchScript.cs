/*
 * Implements a switch that the player or a player bullet triggers and that drives a list of
 * targets. With a negative time, the switch latches on, pushes each target once and waits for the
 * player's death to push and reset them. Otherwise, img runs a ticking countdown while one
 * activeItem coroutine per target pushes it and, when that target's own time ends, optionally
 * pushes it back. Staying on the switch keeps moving every deadline forward, and the static nalive
 * counts countdowns across all switches, so the music fades only around the first start and the
 * last end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MM.Utils;

public abstract class MonoBehaviourSwitchActivable : MonoBehaviour
{
    public abstract void onPushSwitchButton();
    public abstract void reset();
}

/// <summary>
/// Per-target settings: time is the hold length, a_reactiver the running deadline, retour asks for
/// a second push at the end, and a_reset is raised by a player death so the target gets reset.
/// </summary>
[System.Serializable]
public class Switchable
{
    public MonoBehaviourSwitchActivable target;
    public float time;
    public float a_reactiver;
    public bool retour;
    public bool a_reset;
}





public class SwitchScript : MonoBehaviour
{
    public Sprite on;
    public Sprite off;

    SpriteRenderer renderer2;

    public List<Switchable> li;
    int playerLayer;
    int bulletLayer;
    public float time;
    /// <summary>
    /// Number of running img and activeItem coroutines; while it is above zero, a new touch only
    /// extends deadlines.
    /// </summary>
    int active_ = 0;
    public bool manualActivation;
    public static int nalive;
    const string musique = "music_ingame_loop_fadeout2_dynfade";

    void Start()
    {
        renderer2 = GetComponent<SpriteRenderer>();
        playerLayer = LayerMask.NameToLayer("Hero");
        bulletLayer = LayerMask.NameToLayer("playerBullet");
        renderer2.sprite = off;
    }

    float nexttick;
    bool itick;
    float a_reactiver;

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.gameObject.layer == playerLayer || c.gameObject.layer == bulletLayer)
        {
            if (active_ == 0)
            {

                active();
                nextTickSet();
                SoundManager.Instance.PlaySoundPositional("sfx_ingame_switchactionned_3d", this.gameObject, GameManager.instance.soundMinDistance, GameManager.instance.soundMaxDistance);
            }
            else
            {
                OnTriggerStay2D(c);
            }
        }
    }
    void OnTriggerStay2D(Collider2D c)
    {
        if (c.gameObject.layer == playerLayer || c.gameObject.layer == bulletLayer)
        {
            a_reactiver = Timer.getTime() + time;
            foreach (var item in li)
            {
                item.a_reactiver = Timer.getTime() + item.time;
            }
            nextTickSet();
        }
    }
    void Update()
    {
        // A one-shot request: active() starts the switch without the touch sound.
        if (manualActivation)
        {
            active();
            manualActivation = false;
        }
    }

    /// <summary>
    /// Undoes a latched switch after a death: pushes and resets each target, re-arms the collider
    /// and unsubscribes itself.
    /// </summary>
    void ondie()
    {
        renderer2.sprite = off;
        foreach (var item in li)
        {
            item.target.onPushSwitchButton();
            item.target.reset();
        }
        GetComponent<Collider2D>().enabled = true;
        PlayerHealth ph = PlayerControl.instance.GetComponent<PlayerHealth>();
        ph.onDeath -= ondie;
    }

    public void active()
    {
        if (active_ == 0)
        {
            if (time < 0)
            {
                renderer2.sprite = on;
                foreach (var item in li)
                {
                    item.target.onPushSwitchButton();
                }
                GetComponent<Collider2D>().enabled = false;
                PlayerHealth ph = PlayerControl.instance.GetComponent<PlayerHealth>();
                ph.onDeath += ondie;
            }
            else
            {
                StartCoroutine(img());
                foreach (var item in li)
                {
                    StartCoroutine(activeItem(item));
                }
            }
        }
    }

    public IEnumerator activeItem(Switchable v)
    {
        active_++;
        v.target.onPushSwitchButton();
        v.a_reactiver = Timer.getTime() + v.time;
        while (Timer.getTime() < v.a_reactiver)
        {
            yield return false;
        }
        if (v.retour)
        {
            v.target.onPushSwitchButton();
        }
        if (v.a_reset)
        {
            v.a_reset = false;
            v.target.reset();
        }
        active_--;
    }
    void nextTickSet()
    {
        // Tick spacing shrinks as the deadline nears: 4 s left gives 0.1 + 4 / 20 = 0.3 s, and 0.5
        // s left gives 0.125 s.
        nexttick = Timer.getTime() + 0.1f + (a_reactiver - Timer.getTime()) / 20;
    }
    public IEnumerator img()
    {
        if (nalive == 0)
        {
            SoundManager.Instance.FadeMusic(musique, 1.0f, 0.7f);
        }
        nalive++;

        active_++;
        a_reactiver = Timer.getTime() + time;
        renderer2.sprite = on;
        itick = false;
        nexttick = 0;
        // On death, every deadline drops to 0, so both kinds of loop end on their next frame and
        // each target is reset once.
        System.Action die = () =>
        {
            a_reactiver = 0;
            foreach (var item in li)
            {
                item.a_reset = true;
                item.a_reactiver = 0;
            }
        };
        PlayerHealth ph = PlayerControl.instance.GetComponent<PlayerHealth>();
        ph.onDeath += die;
        while (Timer.getTime() < a_reactiver)
        {
            if (Timer.getTime() > nexttick)
            {
                nextTickSet();
                SoundManager.Instance.PlaySound(itick ? "sfx_ingame_timer_tac" : "sfx_ingame_timer_tic");

                itick = !itick;
            }
            yield return false;
        }
		SoundManager.Instance.PlaySound("sfx_ingame_timer_cloche");
        active_--;
        renderer2.sprite = off;
        ph.onDeath -= die;

        nalive--;
        if (nalive == 0)
        {
            SoundManager.Instance.FadeMusic(musique, 1.0f, 1.0f);
        }
    }
}
