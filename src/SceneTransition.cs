/*
 * Runs a full-screen black fade. CoverScreen fades to black over 0.5 s, calls the given action
 * once the screen is covered, holds for 0.5 s, then fades back, all on unscaled time so it still
 * runs at time scale 0. A single object is created lazily through Instance and kept across scene
 * loads, so the fade carries on over a newly loaded scene. Update also watches the screen size and
 * notifies GuiCoords and any MainMenu when it changes.
 */
using System;
using UnityEngine;

public class SceneTransition : MonoBehaviour
{
    public enum FLASHSTATE
    {
        NONE,
        FADEIN,
        HOLD,
        FADEOUT
    }

    private const float FadeTime = 0.5f;
    private const float HoldTime = 0.5f;

    private static SceneTransition instance;

    public FLASHSTATE state = FLASHSTATE.NONE;
    private float stateTime;
    private Action onCovered;
    private bool showSavedText;
    private Texture2D coverTexture;
    private GUIStyle savedTextStyle;
    /// <summary>
    /// Starting from the current size keeps the first Update from reporting a change.
    /// </summary>
    private int screenWidth = Screen.width;
    private int screenHeight = Screen.height;

    public static SceneTransition Instance
    {
        get
        {
            if (instance == null)
            {
                var gameObject = new GameObject("SceneTransition");
                DontDestroyOnLoad(gameObject);
                instance = gameObject.AddComponent<SceneTransition>();
            }
            return instance;
        }
    }

    public void CoverScreen(Action onCovered)
    {
        this.onCovered = onCovered;
        showSavedText = GameController.ShowSavedText;
        SetState(FLASHSTATE.FADEIN);
    }

    private void SetState(FLASHSTATE state)
    {
        this.state = state;
        stateTime = 0f;
    }

    public void Update()
    {
        if (Screen.width != screenWidth || Screen.height != screenHeight)
        {
            screenWidth = Screen.width;
            screenHeight = Screen.height;
            GuiCoords.OnScreenResolutionChanged();
            var mainMenu = FindObjectOfType<MainMenu>();
            if (mainMenu != null)
                mainMenu.OnScreenResolutionChanged();
        }

        stateTime += Time.unscaledDeltaTime;
        if (state == FLASHSTATE.FADEIN && stateTime >= FadeTime)
        {
            SetState(FLASHSTATE.HOLD);
            // The state switches to HOLD first, so the action runs only once, and from then on the
            // screen is drawn fully black.
            onCovered();
        }
        else if (state == FLASHSTATE.HOLD && stateTime >= HoldTime)
        {
            SetState(FLASHSTATE.FADEOUT);
        }
        else if (state == FLASHSTATE.FADEOUT && stateTime >= FadeTime)
        {
            SetState(FLASHSTATE.NONE);
        }
    }

    public void OnGUI()
    {
        if (state == FLASHSTATE.NONE)
            return;

        if (coverTexture == null)
            coverTexture = new Texture2D(1, 1);
        // Alpha rises from 0 to 1 during fade-in, stays at 1 in hold, and falls to 0 in fade-out;
        // e.g. 0.25 s into fade-out gives 0.5.
        var alpha = state == FLASHSTATE.FADEIN ? stateTime / FadeTime : state == FLASHSTATE.FADEOUT ? 1f - stateTime / FadeTime : 1f;
        coverTexture.SetPixel(0, 0, new Color(0f, 0f, 0f, alpha));
        coverTexture.Apply();
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), coverTexture);

        if (showSavedText && state == FLASHSTATE.HOLD)
        {
            if (savedTextStyle == null)
            {
                // The style is built once, so its font size reflects the resolution at the first
                // hold only.
                savedTextStyle = new GUIStyle { fontSize = GuiCoords.FontSizeToScreen(45) };
                savedTextStyle.normal.textColor = Color.white;
                savedTextStyle.alignment = TextAnchor.MiddleCenter;
            }
            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "GAME SAVED", savedTextStyle);
        }
    }
}
