/// <summary>
/// The body slots a cosmetic can be worn on.
/// </summary>
public enum CosmeticPart
{
    Skin,
    Hair,
    Butt,
    Wrist,
    Ankle,
    LeftShoulder,
    RightShoulder,
    LeftThigh,
    RightThigh
}
