public static partial class Scenes
{
    /// <summary>4: the challenge levels.</summary>
    static void Challenge() { }
}
