public static partial class Scenes
{
    /// <summary>2: the wardrobe.</summary>
    static void Cosmetic() { }
}
