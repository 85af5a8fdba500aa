/// <summary>
/// Constants to app, will be mostly animation names.
/// </summary>
public class Consts
{
    /// <summary>
    /// Animation names per colour; the yellow value does not follow the colour-plus-Anim pattern,
    /// so copy these strings as written.
    /// </summary>
    public const string ORANGE_ANIM = "OrangeAnim";
    public const string YELLOW_ANIM = "KidsAnimYallow";
    public const string GREEN_ANIM = "GreenAnim";
    public const string BLUE_ANIM = "BlueAnim";
    public const string PINK_ANIM = "PinkAnim";
    /// <summary>
    /// Plain colour names, one for each animation name above.
    /// </summary>
    public const string ORANGE = "Orange";
    public const string YELLOW = "Yellow";
    public const string GREEN = "Green";
    public const string BLUE = "Blue";
    public const string PINK = "Pink";
    /// <summary>
    /// Death names, one for each of the same five colours.
    /// </summary>
    public const string ORANGE_DEATH = "OrangeDeath";
    public const string YELLOW_DEATH = "YellowDeath";
    public const string GREEN_DEATH = "GreenDeath";
    public const string BLUE_DEATH = "BlueDeath";
    public const string PINK_DEATH = "PinkDeath";
    /// <summary>
    /// UI names for iPhone HD, iPad and iPad HD.
    /// </summary>
    public const string IPHONE_HD = "UIiphoneHD";
    public const string IPAD = "UIipad";
    public const string IPAD_HD = "UIipadHD";
}
