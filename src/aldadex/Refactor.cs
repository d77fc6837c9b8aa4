using TestRunner.Views;

namespace aldadex
{
    /// <summary>
    /// Контейнер для связанных между собой методов рефакторинга представления текстов UniText. 
    /// </summary>
    public class Refactor
    {
        /// <summary>
        /// Создает точную копию узла со всеми подузлами.
        /// </summary>
        /// <param name="l">Копируемый узел.</param>
        /// <returns>Копия заданного узла.</returns>
        public static UniTextLine Clone(UniTextLine l)
        {
            // The copy keeps the node's Parent; each copied child points at its copied parent.
            var copy = new UniTextLine(l.Index, l.Value)
            {
                Parent = l.Parent,
                HasTimeOut = l.HasTimeOut,
                TimeOut = l.TimeOut,
                Parameter = l.Parameter
            };
            foreach (var child in l.Children)
            {
                var childCopy = Clone(child);
                childCopy.Parent = copy;
                copy.Children.Add(childCopy);
            }
            return copy;
        }

        /// <summary>
        /// Возвращает текст отформатированный как имя переменной.
        /// </summary>
        /// <param name="var">Произвольное имя.</param>
        /// <returns>Переменная.</returns>
        public static string MakeVariableName(string var)
        {
            // Names already in angle brackets or starting with '?' come back unchanged, so
            // repeated calls are harmless: "x" becomes "<x>", and "<x>" stays "<x>".
            if (var.StartsWith("<") && var.EndsWith(">")) return var;
            if (var.StartsWith("?")) return var;
            return "<" + var + ">";
        }
    }
}
