public static class Constant
{
    /// <summary>
    /// Start locations and fail types sent to BIUtility.StartGame/FailGame. A start from the
    /// pause view's retry is a retry (2, as the fail views send); the same values are sent as the
    /// fail type of the level left behind.
    /// </summary>
    public static class StartGameType
    {
        public const int LifeNot = 2;
        public const int TicketNot = 2;
    }

    /// <summary>
    /// Fail types sent to BIUtility.FailGame; 0 is running out of moves (UIPlusStepView).
    /// </summary>
    public static class FailType
    {
        public const int ActiveQuit = 1;
    }
}
