namespace TestRunner.Views
{
    /// <summary>
    /// A navigation point that a reporter receives: its line, its kind and its text.
    /// </summary>
    public class ControlPoint
    {
        private int FLine;
        private ControlPointKind FKind;
        private string FText;
        public int Line { get { return FLine; } set { FLine = value; } }
        public ControlPointKind Kind { get { return FKind; } set { FKind = value; } }
        public string Text { get { return FText; } set { FText = value; } }
    }
}
