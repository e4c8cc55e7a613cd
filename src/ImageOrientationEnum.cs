/// <summary>
/// The side of the conversation panel that shows the speaker's portrait.
/// </summary>
public enum ImageOrientationEnum
{
    Left,
    Right
}
