using UnityEngine;

namespace Helpers
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Sets the local scale so that the world scale becomes the given one.
        /// </summary>
        public static void SetGlobalScale(this Transform transform, Vector3 globalScale)
        {
            transform.localScale = Vector3.one;
            var parentScale = transform.lossyScale;
            transform.localScale = new Vector3(globalScale.x / parentScale.x, globalScale.y / parentScale.y,
                globalScale.z / parentScale.z);
        }
    }
}
