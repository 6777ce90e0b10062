namespace Level16 {
/// <summary>
/// State of the level's single button: Init until the first click, Fall while the ruler drops,
/// Stop once it is stopped. Init is the default value.
/// </summary>
public enum ControllerState
{
    Init,
    Fall,
    Stop
}
}
