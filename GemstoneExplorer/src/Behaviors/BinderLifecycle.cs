/*
 * Declares the animation styles that callers can choose between.
 */
namespace GemstoneExplorer.Behaviors
{
    public enum AnimationType
    {
        Fade,
        FlipHorizontal,
        FlipVertical,
        Rotate,
        Scale,
        Shake,
    }
}
