using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Adds some special functionality that can be used by animations via code
    /// </summary>
    public static class DOTweenAnimationExtensions
    {
        /// <summary>
        /// True when the component is T or derives from it. Always false for null.
        /// </summary>
        public static bool IsSameOrSubclassOf<T>(this Component t)
        {
            return t is T;
        }
    }
}
