public static partial class Scenes
{
    /// <summary>3: loaded additively by GameController for a player who has not done the tutorial.</summary>
    static void Tutorial() { }
}
