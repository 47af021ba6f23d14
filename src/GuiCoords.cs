/*
 * Scales GUI rectangles, lengths and font sizes from a reference resolution to the current screen.
 * It picks 1024x768 for screens narrower than 16:9 and 1280x720 otherwise. The choice is made on
 * first use and made again after OnScreenResolutionChanged.
 */
using UnityEngine;

public static class GuiCoords
{
    private static void InitializeIfNeeded()
    {
        if (initialized)
            return;
        initialized = true;

        var screenAspectRatio = Screen.width / (float)Screen.height;
        // A 1920x1080 screen has a ratio of exactly 16/9, so it takes the 1280x720 reference.
        if (screenAspectRatio < 16 / 9f)
        {
            referenceWidth = 1024f;
            referenceHeight = 768f;
        }
        else
        {
            referenceWidth = 1280f;
            referenceHeight = 720f;
        }
    }

    public static void OnScreenResolutionChanged()
    {
        initialized = false;
    }

    public static Rect ToScreenFlipped(Rect rect)
    {
        InitializeIfNeeded();
        var temp = ToScreen(rect);

        var screenHeight = Screen.height;
        // Converts a top-based y to a bottom-based one; for example, y 540 with height 75 on a
        // 1080-high screen gives 465.
        return new Rect(temp.x, screenHeight - temp.y - temp.height, temp.width, temp.height);
    }

    public static int FontSizeToScreen(int size)
    {
        InitializeIfNeeded();
        // Scales by height only; for example, size 20 on a 1080-high screen with a 720 reference
        // gives 30.
        return Mathf.CeilToInt(Screen.height / referenceHeight * size);
    }

    public static float ToScreen(float value)
    {
        InitializeIfNeeded();
        return Screen.height / referenceHeight * value;
    }

    public static Rect ToScreen(Rect rect)
    {
        InitializeIfNeeded();

        var screenWidth = Screen.width;
        var screenHeight = Screen.height;

        var widthRelative = rect.width / referenceWidth;
        var heightRelative = rect.height / referenceHeight;
        var xRelative = rect.x / referenceWidth;
        var yRelative = rect.y / referenceHeight;

        // Scales x and width by the width ratio and y and height by the height ratio; for example,
        // (640,360,100,50) on 1920x1080 with a 1280x720 reference gives (960,540,150,75).
        return new Rect(xRelative * screenWidth,
            yRelative * screenHeight,
            widthRelative * screenWidth,
            heightRelative * screenHeight);
    }

    private static float referenceWidth;
    private static float referenceHeight;
    private static bool initialized;
}
