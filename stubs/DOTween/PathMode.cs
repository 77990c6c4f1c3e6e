// Stand-in for DOTween's PathMode enum (the value the game uses; orientation is not modelled).
namespace DG.Tweening
{
    public enum PathMode
    {
        Full3D
    }
}
