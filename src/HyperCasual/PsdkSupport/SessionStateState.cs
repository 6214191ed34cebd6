namespace HyperCasual.PsdkSupport
{
    /// <summary>
    /// Progress of the session-start ad: none yet, session started, ad loaded and waiting to be
    /// shown, shown.
    /// </summary>
    public enum SessionStateState
    {
        None,
        Started,
        PendingView,
        Viewed
    }
}
