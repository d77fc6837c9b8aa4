using System.Linq;
using TestRunner.Views;

namespace TestRunner.Parsers
{
    /// <summary>
    /// Receives the parser's diagnostics. Parse and ParseFile accept a null reporter and then
    /// report nothing, while ValidateKeyNames always calls it. Line numbers from Parse are
    /// zero-based indexes into the split input. For indentation errors the symbol argument is the
    /// indent width, and for duplicate keys it is the position where the key ends. Region and
    /// marker texts arrive untrimmed, as everything after the first colon.
    /// </summary>
    public interface IUnitextParserErrorReporter
    {
        /// <summary>
        /// Информация об ошибке с указанием строки и позиции.
        /// </summary>
        /// <param name="line">Строка</param>
        /// <param name="symbol">Позиция</param>
        /// <param name="error">Описание ошибки</param>
        /// <param name="quickFix">Быстрое исправление</param>
        void RegisterError(int line, int symbol, string error, IQuickFixAction quickFix = null);

        /// <summary>
        /// Информация об ошибке по строке с отрезком.
        /// </summary>
        /// <param name="mode">Режим проверки.</param>
        /// <param name="l">Строка</param>
        /// <param name="message">Описание ошибки</param>
        /// <param name="action">Быстрое исправление</param>
        void RegisterError(UniTextSelectionMode mode, UniTextLine l, string message, IQuickFixAction action = null);

        /// <summary>
        /// Информация об ошибке по строке с отрезком.
        /// </summary>
        /// <param name="i">Строка</param>
        /// <param name="from">Начало отрезка</param>
        /// <param name="to">Конец отрезка</param>
        /// <param name="message">Описание ошибки</param>
        /// <param name="action">Быстрое исправление</param>
        void RegisterError(int i, int from, int to, string message, IQuickFixAction action = null);

        /// <summary>
        /// Информация о предупреждении по строке с отрезком.
        /// </summary>
        /// <param name="mode">Режим проверки.</param>
        /// <param name="l">Строка</param>
        /// <param name="message">Описание ошибки</param>
        /// <param name="action">Быстрое исправление</param>
        void RegisterWarning(UniTextSelectionMode mode, UniTextLine l, string message, IQuickFixAction action = null);

        /// <summary>
        /// Информация об ошибке по строке с отрезком.
        /// </summary>
        /// <param name="i">Строка</param>
        /// <param name="from">Начало отрезка</param>
        /// <param name="to">Конец отрезка</param>
        /// <param name="message">Описание ошибки</param>
        /// <param name="action">Быстрое исправление</param>
        void RegisterWarning(int i, int from, int to, string message, IQuickFixAction action = null);

        /// <summary>
        /// Предупреждение
        /// </summary>
        /// <param name="message">Описание</param>
        /// <param name="action">Быстрое исправление</param>
        void RegisterWarning(string message, IQuickFixAction action = null);
        
        /// <summary>
        /// Ошибка
        /// </summary>
        /// <param name="message">Описание</param>
        /// <param name="action">Быстрое исправление</param>
        void RegisterError(string message, IQuickFixAction action = null);

        /// <summary>
        /// Регистрация маркера списков слов.
        /// </summary>
        /// <param name="line">Строка</param>
        /// <param name="message">Описание</param>
        void RegisterMarker(int line, string message);

        /// <summary>
        /// Регистрация маркера линии.
        /// </summary>
        /// <param name="line">Строка</param>
        /// <param name="message">Описание</param>
        void RegisterRegion(int line, string message);

        /// <summary>
        /// Регистрация точки навигационного маркера.
        /// </summary>
        /// <param name="p">Параметры точки.</param>
        void RegisterControlPoint(ControlPoint p);
    }
}
