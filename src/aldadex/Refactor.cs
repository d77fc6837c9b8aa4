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
            // Only Value and the child tree are copied. The copy's Index is reset to 0, and
            // Parent, HasTimeOut, TimeOut and Parameter are left unset, including on the copied
            // children.
            var copy = new UniTextLine(0, l.Value);
            foreach (var child in l.Children)
            {
                copy.Children.Add(Clone(child));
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
