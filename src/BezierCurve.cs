/// <summary>
/// Bezier curves through any number of control points.
/// </summary>
public static class BezierCurve
{
    /// <summary>
    /// The point at t (0 to 1) of the curve with control points (xs[i], ys[i]), as {x, y}; null
    /// once t is past the end of the curve.
    /// </summary>
    public static float[] bezier(float[] xs, float[] ys, float t)
    {
        if (t > 1)
        {
            return null;
        }

        float[] x = (float[])xs.Clone(), y = (float[])ys.Clone();
        // De Casteljau: each pass blends neighbouring points at t until one is left.
        for (int n = x.Length - 1; n > 0; n--)
        {
            for (int i = 0; i < n; i++)
            {
                x[i] += (x[i + 1] - x[i]) * t;
                y[i] += (y[i + 1] - y[i]) * t;
            }
        }
        return new float[] { x[0], y[0] };
    }
}
