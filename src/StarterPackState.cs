/// <summary>
/// Values of UserStatusManager's starter pack status; 1 is bought.
/// </summary>
public enum StarterPackState
{
    Bought = 1,
}
