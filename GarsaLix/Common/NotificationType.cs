namespace GarsaLix.Common
{
    /// <summary>
    /// The kinds of notification and recent activity that open a page (LoadingPage: 1 = loads,
    /// 2 = runs).
    /// </summary>
    public enum NotificationType
    {
        LoadWeighed = 1,
        RunWeighed = 2
    }
}
