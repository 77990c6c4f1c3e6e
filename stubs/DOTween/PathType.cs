// Stand-in for DOTween's PathType enum (the values the game uses).
namespace DG.Tweening
{
    public enum PathType
    {
        Linear,
        CatmullRom
    }
}
