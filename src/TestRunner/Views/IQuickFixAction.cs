namespace TestRunner.Views
{
    /// <summary>
    /// A labelled fix that a reporter receives together with a diagnostic.
    /// </summary>
    public interface IQuickFixAction
    {
        /// <summary>
        /// The line the fix applies to.
        /// </summary>
        int Line { get; set; }

        /// <summary>
        /// The label shown for the fix.
        /// </summary>
        string Name { get; }
    }
}
