//
// bounce easing curves (time, begin, change, duration)
//
public static class Bounce {

    /// <summary>
    /// t is divided by d to a 0..1 fraction, and four parabolic pieces follow. At t = d the last
    /// piece gives c * (7.5625 * 0.04545² + 0.984375) + b = c + b.
    /// </summary>
    public static float EaseOut( float t, float b, float c, float d ) {
        if( (t /= d) < (1f / 2.75f) ) {
            return c * (7.5625f * t * t) + b;
        }
        else if( t < (2f / 2.75f) ) {
            return c * (7.5625f * (t -= (1.5f / 2.75f)) * t + 0.75f) + b;
        }
        else if( t < (2.5f / 2.75f) ) {
            return c * (7.5625f * (t -= (2.25f / 2.75f)) * t + 0.9375f) + b;
        }
        return c * (7.5625f * (t -= (2.625f / 2.75f)) * t + 0.984375f) + b;
    }

    /// <summary>
    /// Mirrors EaseOut in time: t = 0 gives c - c + b = b, and t = d gives c - 0 + b.
    /// </summary>
    public static float EaseIn( float t, float b, float c, float d ) {
        return c - EaseOut( d - t, 0f, c, d ) + b;
    }
}
