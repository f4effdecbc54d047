/*
 * Asset base holding a hash code, a material and that material's hash.
 */
using UnityEngine;


namespace TMPro
{
    [System.Serializable]
    public class TMP_Asset : ScriptableObject
    {
        public int hashCode;
        public Material material;
        public int materialHashCode;
    }
}
