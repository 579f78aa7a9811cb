/*
 * Shows queued text messages one at a time in a scroll that slides in from the left, pauses, then
 * slides back out. Start loads the prefab and builds the scroll for the current level, and
 * OnLevelWasLoaded rebuilds it when the level changes. Popup pushes a message onto a shared stack
 * unless it is already waiting or showing. Update must run every frame: it pops messages and steps
 * a four-state machine (hidden, pop-in, idle, pop-out) that moves the container using the shared
 * position fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishScroll
{
    private const int MODE_HIDDEN = 0;
    private const int MODE_POPIN = 1;
    private const int MODE_IDLE = 2;
    private const int MODE_POPOUT = 3;
    private static GameObject prefab;
    /// <summary>
    /// Because this is a stack, the most recently queued message is shown next.
    /// </summary>
    private static Stack queue = new Stack();
    private static int lastScene;
    private static float zOrder;
    private static float top;
    private static float popStart;
    private static float popEnd;
    private static GameObject container;
    private static UILabel label;
    /// <summary>
    /// Seconds elapsed in the current timed phase; it is reset to 0 at each phase change, so each
    /// phase lasts about one second.
    /// </summary>
    private static float factor;
    private static int mode;
    private static bool loaded;
    public static GameObject root;
    /// <summary>
    /// Text now on screen, or null when hidden; Popup checks it to skip duplicates.
    /// </summary>
    private static string actualString;

    public FishScroll()
    {
        
    }
    
    public static void Start(Transform parent)
    {
        // Removes the scroll instance from any earlier Start before a new one is built.
        UnityEngine.Object.Destroy(root);
        FishScroll.prefab = Resources.Load<GameObject>("Prefabs/FishScroll");
        // force is true, so the scroll is built even if lastScene already equals this level.
        FishScroll.OnLevelWasLoaded(Application.loadedLevel, true);
        // Set last so that Update does nothing until the container and label exist.
        FishScroll.loaded = true;
    }
    
    public static void OnLevelWasLoaded(int level, bool force)
    {
        if ((FishScroll.lastScene == level) && !force)
        {
            return;
        }
        FishScroll.lastScene = level;
        // The scroll rests off-screen at x = -396 and slides to x = 0 when shown.
        FishScroll.popStart = -396f;
        FishScroll.popEnd = 0f;
        FishScroll.top = 178f;
        FishScroll.zOrder = 0f;
        // Level 3 uses UIRootHUD; levels 1, 2 and every other level use UIRootCommon.
        switch (level)
        {
            case 3:
                FishScroll.container = FishScroll.CreateFishScroll("UIRootHUD", false);
                return;
            case 2:
                FishScroll.container = FishScroll.CreateFishScroll("UIRootCommon", true);
                return;
            case 1:
                FishScroll.container = FishScroll.CreateFishScroll("UIRootCommon", true);
                return;
        }
        FishScroll.container = FishScroll.CreateFishScroll("UIRootCommon", true);
    }
    
    private static GameObject CreateFishScroll(string parent, bool fuckingRoot)
    {
        GameObject scroll = UnityEngine.Object.Instantiate(FishScroll.prefab);
        FishScroll.root = scroll;
        // root keeps the whole instance, while the object named FishScroll2 becomes the container
        // that Update shows, hides and moves.
        scroll = GameObject.Find("FishScroll2");
        FishScroll.label = scroll.GetComponentInChildren<UILabel>();
        scroll.transform.localPosition = new Vector3(FishScroll.popStart, FishScroll.top, FishScroll.zOrder);
        scroll.transform.localScale = new Vector3(1f, 1f, 1f);
        // Starts inactive at the off-screen position; Update activates it when a message is
        // popped.
        scroll.SetActive(false);
        return scroll;
    }
    
    public static void Popup(string message)
    {
        // Only strings are pushed onto queue, so the cast holds; a match means the message is
        // already waiting.
        foreach (object queued in FishScroll.queue.ToArray())
        {
            if (((string) queued).Equals(message))
            {
                return;
            }
        }
        if ((FishScroll.actualString != null) && FishScroll.actualString.Equals(message))
        {
            return;
        }
        FishScroll.queue.Push(message);
    }
    
    public static void Update()
    {
        if (!FishScroll.loaded)
        {
            return;
        }
        // In each timed phase, factor counts seconds from 0 up to 1.
        switch (FishScroll.mode)
        {
            case MODE_HIDDEN:
                if (FishScroll.queue.Count > 0)
                {
                    FishScroll.container.SetActive(true);
                    FishScroll.actualString = (string) FishScroll.queue.Pop();
                    FishScroll.mode = MODE_POPIN;
                    FishScroll.label.text = FishScroll.actualString;
                    FishScroll.factor = 0f;
                }
                break;
            
            case MODE_POPIN:
                FishScroll.factor += Time.deltaTime;
                // The decelerate curve with factor 2 is 1-(1-t)^4; at t = 0.5 it gives 0.9375, so
                // x = -396 + 396*0.9375 = -24.75, already near the end.
                FishScroll.container.transform.localPosition = new Vector3(Lerp(FishScroll.popStart, FishScroll.popEnd, FishScroll.getDecelerateInterpolation(FishScroll.factor, 2f)), FishScroll.top, FishScroll.zOrder);
                if (FishScroll.factor >= 1f)
                {
                    FishScroll.mode = MODE_IDLE;
                    FishScroll.factor = 0f;
                }
                break;
            
            case MODE_IDLE:
                FishScroll.factor += Time.deltaTime;
                if (FishScroll.factor >= 1f)
                {
                    FishScroll.mode = MODE_POPOUT;
                    FishScroll.factor = 0f;
                }
                break;
            
            case MODE_POPOUT:
                FishScroll.factor += Time.deltaTime;
                // The accelerate curve is t^4; at t = 0.5 it gives 0.0625, so x = 0 - 396*0.0625 =
                // -24.75, still close to the visible position.
                FishScroll.container.transform.localPosition = new Vector3(Lerp(FishScroll.popEnd, FishScroll.popStart, FishScroll.getAccelerateInterpolation(FishScroll.factor, 2f)), FishScroll.top, FishScroll.zOrder);
                if (FishScroll.factor >= 1f)
                {
                    // Hiding the container and clearing actualString lets the next queued message
                    // start on a later frame.
                    FishScroll.container.SetActive(false);
                    FishScroll.mode = MODE_HIDDEN;
                    FishScroll.factor = 0f;
                    FishScroll.actualString = null;
                }
                break;
        }
    }
    
    private static float Lerp(float vFrom, float vTo, float vFactor)
    {
        return (vFrom + ((vTo - vFrom) * vFactor));
    }
    
    private static float getAccelerateInterpolation(float input, float factor)
    {
        if (factor == 1f)
        {
            return (input * input);
        }
        // With the factor 2 that Update passes, the exponent is 4, so this returns input^4.
        return Mathf.Pow(input, 2f * factor);
    }
    
    private static float getDecelerateInterpolation(float input, float factor)
    {
        if (factor == 1f)
        {
            return (1f - ((1f - input) * (1f - input)));
        }
        return (1f - Mathf.Pow(1f - input, 2f * factor));
    }
}
