namespace VeldeVo
{
    /// <summary>
    /// Values passed to the user32 calls behind ProcessTools.
    /// </summary>
    public static class PInvoke
    {
        /// <summary>
        /// nCmdShow of user32 ShowWindow (ProcessTools.ShowWindow).
        /// </summary>
        public enum ShowWindowCommands
        {
            Hide = 0,
            ShowNoActivate = 4
        }
    }
}
