// Stand-in for DOTween (DG.Tweening), not the package: a tween is only made and killed.
using System;

namespace DG.Tweening;

public class Tweener
{
    public void Kill(bool complete) { }
}

public static class DOTween
{
    public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) => new Tweener();
}
