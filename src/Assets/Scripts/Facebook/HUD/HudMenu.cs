/*
 * Base class for immediate-mode menus that return the option chosen on each GUI pass as T. Paint
 * returns default(T) without drawing when the menu is disabled; otherwise it calls the subclass's
 * OnPaint. Subclasses share the skin and a lazily computed ImageScale.
 */
using UnityEngine;

public abstract class HudMenu<T>
{
    protected GUISkin skin;
    private float imageScale = float.NaN;

    private bool menuEnabled = true;

    public HudMenu(GUISkin skin)
    {
        this.skin = skin;
    }

    public GUISkin Skin {
        get { return skin; }
        set { skin = value; }
    }

    public float ImageScale {
        get {
            // NaN marks the scale as not yet computed. It is computed on first read from the
            // current screen size, with 1024 and 768 as the source size, and then cached.
            // Assigning NaN forces a recompute on the next read.
            if (float.IsNaN(imageScale)) {
                imageScale = HUDUtils.DetermineImageScale(1024, 768, Screen.width, Screen.height);
            }

            return imageScale;
        }

        set { imageScale = value; }
    }

    protected float UpdateImageScale(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight)
    {
        this.imageScale = HUDUtils.DetermineImageScale(sourceWidth, sourceHeight, targetWidth, targetHeight);
        return imageScale;
    }

    public T Paint()
    {
        if (!menuEnabled) {
            // For an enum T this is the enum's zero value.
            return default(T);
        }

        return OnPaint();
    }

    public bool Enabled
    {
        get { return menuEnabled; }
        set { menuEnabled = value; }
    }

    public abstract T OnPaint();
}
