/// <summary>
/// Room kept for the ad banner at the bottom of the screen.
/// </summary>
public static class ADBannnerBlock
{
    // A 50 dp banner on a 360 dp wide screen, in units of the 1080 wide canvas.
    public const float ADBannerHeight = 150f;
}
