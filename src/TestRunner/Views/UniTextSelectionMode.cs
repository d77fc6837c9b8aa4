namespace TestRunner.Views
{
    /// <summary>
    /// The part of a UniTextLine that a reporter marks.
    /// </summary>
    public enum UniTextSelectionMode
    {
        Line,
        Key,
        Value
    }
}
