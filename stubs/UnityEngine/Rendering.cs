// Stand-in for Unity's UnityEngine.Rendering namespace, which a file names in a using line.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}
