/*
 * Main subclass that, on Awake, caches two scene transforms in statics and adds test-input and
 * Steam components when config enables them.
 */
using UnityEngine;
using Stars;
using InControl;
using LORVETRO;

public class FTMain : Main
{
    public static Transform audioParent = null;
    public static Transform goParent = null;
    protected override void Awake()
    {
        base.Awake();
        // GameObject.Find returns null when no active object has the name, so the scene must
        // contain both objects.
        audioParent = GameObject.Find("Audio").transform;
        goParent = GameObject.Find("GoCache").transform;

        if (FTConfig.setupConfig.testInput)
        {
            gameObject.AddComponent<TestInputManager>();
        }

        if (FTConfig.AllowSteam)
        {
            gameObject.AddComponent<SteamManager>();
        }
    }
}
