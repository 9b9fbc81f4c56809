// Stand-in for DOTween (DG.Tweening): the enums and the callback delegate the scripts use.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only the eases the scripts use. Tweens default to OutQuad and sequences to Linear, as in
    /// DOTween.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        Ignore,
        Full3D,
        TopDown2D,
        Sidescroller2D
    }
}
