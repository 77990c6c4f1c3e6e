// Stand-in for DOTween's callback and setter delegates (DG.Tweening.TweenCallback, DG.Tweening.Core.DOSetter).
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void DOSetter<in T>(T pNewValue);
}
