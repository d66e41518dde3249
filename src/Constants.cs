/// <summary>
/// The maxima that the preview's stat bars divide by: a stat at its maximum fills the bar.
/// </summary>
public static class Constants
{
    public const float MAX_DAMAGE_GUN = 100f;

    public const float MAX_WEIGHT_GUN = 100f;

    public const float MAX_FRATE_GUN = 100f;
}
