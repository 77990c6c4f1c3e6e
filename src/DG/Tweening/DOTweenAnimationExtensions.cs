/*
 * Extends Type with a check that is true for the base type itself or any subclass of it.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        public static bool IsSameOrSubclassOf(this Type t,Type tBase)
        {
            return t.IsSubclassOf(tBase) || t==tBase;
        }
    }
}
