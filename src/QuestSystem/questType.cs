namespace QuestSystem
{
    /// <summary>
    /// Which trigger advances a quest task; None marks a task with no counter to show.
    /// </summary>
    public enum questType
    {
        None,
        collect,
        use,
        buy,
        pick,
        custom,
        pass
    }
}
