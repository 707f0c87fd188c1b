using System.Collections.Generic;
using UnityEngine;

namespace ExtensityMethodLibrary
{
    public static class ExtensityMethod
    {
        /// <summary>
        /// Destroy in play; DestroyImmediate in the editor, where the caller reads the list right
        /// after.
        /// </summary>
        public static void DestroyObject(GameObject target)
        {
            if (Application.isPlaying)
            {
                Object.Destroy(target);
            }
            else
            {
                Object.DestroyImmediate(target);
            }
        }

        public static void ClearNullItem<T>(ref List<T> list) where T : Object
        {
            list.RemoveAll(item => item == null);
        }
    }
}
