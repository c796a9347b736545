using UnityEngine;

public static class HUDUtils
{
    // Uniform scale that fits the source into the target keeping its aspect ratio
    public static float DetermineImageScale(int srcWidth, int srcHeight, int targetWidth, int targetHeight)
    {
        return Mathf.Min((float)targetWidth / srcWidth, (float)targetHeight / srcHeight);
    }
}
