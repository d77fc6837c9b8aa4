/*
 * Quick-fix descriptors that travel with a reported error or warning: each has a label in Name and
 * a settable Line, and two also carry one extra string. Most derive from BasicQuickFix and pass
 * their fixed label to its constructor; the rest implement IQuickFixAction themselves with a
 * getter that returns a constant label. UniTextParser creates QuickFixIdent for indentation errors
 * and QuickFixDeleteLine for duplicate keys. The classes only hold data; none of them performs a
 * change to the text.
 */
using TestRunner.Parsers;

namespace TestRunner.Views
{
    /// <summary>
    /// The label is fixed at construction while Line stays writable; Line starts at 0 because no
    /// constructor sets it.
    /// </summary>
    public class BasicQuickFix : IQuickFixAction
    {
        private readonly string FName;
        private int FLine;
        public BasicQuickFix(string name)
        {
            FName = name;
        }

        public int Line { get { return FLine; } set { FLine = value; } }
        public string Name { get { return FName; } }
    }

    /// <summary>
    /// UniTextParser.Parse attaches this to E0000001 and E0000002 indentation errors.
    /// </summary>
    public class QuickFixIdent : BasicQuickFix
    {
        public QuickFixIdent()
            : base("Исправить отступ")
        { }
    }

    /// <summary>
    /// UniTextParser.ValidateKeyNames attaches this to E0000032 duplicate-key errors.
    /// </summary>
    public class QuickFixDeleteLine : BasicQuickFix
    {
        public QuickFixDeleteLine()
            : base("Удалить")
        { }
    }

    public class QuickFixE13 : BasicQuickFix
    {
        public QuickFixE13()
            : base("Исправить")
        { }
    }

    public class QuickFixE14: BasicQuickFix
    {
        public QuickFixE14()
            : base("Преобразовать в параметр")
        { }
    }
    
    /// <summary>
    /// Implements the interface directly with its own Line field instead of deriving from
    /// BasicQuickFix, as do the classes down to QuickFixE35.
    /// </summary>
    public class QuickFixE38 : IQuickFixAction
    {
        private int FLine;
        public int Line { get { return FLine; } set { FLine = value; } }
        public string Name { get { return "Создать процедуру"; } }
    }

    public class QuickFixE28 : IQuickFixAction
    {
        private int FLine;
        public int Line { get { return FLine; } set { FLine = value; } }
        public string Name { get { return "Исправить режим фильтрации"; } }
    }

    public class QuickFixE39 : IQuickFixAction
    {
        private int FLine;
        public int Line { get { return FLine; } set { FLine = value; } }
        public string Name { get { return "Установить To"; } }
    }

    public class QuickFixE40 : IQuickFixAction
    {
        private int FLine;
        public int Line { get { return FLine; } set { FLine = value; } }
        public string Name { get { return "Установить From"; } }
    }

    public class QuickFixReceiveAsyncMode : IQuickFixAction
    {
        private int FLine;
        public int Line { get { return FLine; } set { FLine = value; } }
        public string Name { get { return "Исправить инструкцию ReceiveAsync"; } }
    }

    public class QuickFixE43 : IQuickFixAction
    {
        private int FLine;
        public int Line { get { return FLine; } set { FLine = value; } }
        public string Name { get { return "Создать секцию процедуры"; } }
    }

    public class QuickFixE54 : IQuickFixAction
    {
        private int FLine;
        public int Line { get { return FLine; } set { FLine = value; } }
        public string Name { get { return "Исправить имя процедуры"; } }
    }

    public class QuickFixE55 : IQuickFixAction
    {
        private int FLine;
        public int Line { get { return FLine; } set { FLine = value; } }
        public string Name { get { return "Исправить имя скрипта"; } }
    }

    public class QuickFixE35 : IQuickFixAction
    {
        private int FLine;
        public int Line { get { return FLine; } set { FLine = value; } }
        public string Name { get { return "Закомментировать передачу параметра"; } }
    }

    public class QuickFixE10001 : BasicQuickFix
    {
        public QuickFixE10001()
            : base("Привязать к ближайшему шагу")
        { }
    }

    public class QuickFixW80002 : BasicQuickFix
    {
        public QuickFixW80002()
            : base("Перейти к упрощенному синтаксису инструкции Send")
        { }
    }

    public class QuickFixW80001 : BasicQuickFix
    {
        public QuickFixW80001()
            : base("Упростить секцию Verify")
        { }
    }

    public class QuickFixW80003 : BasicQuickFix
    {
        public QuickFixW80003()
            : base("Использовать ?activator")
        { }
    }

    /// <summary>
    /// Carries the same label as QuickFixW80001, so only the type tells the two apart.
    /// </summary>
    public class QuickFixW80004 : BasicQuickFix
    {
        public QuickFixW80004()
            : base("Упростить секцию Verify")
        { }
    }

    public class QuickFixW80005 : BasicQuickFix
    {
        public QuickFixW80005()
            : base("Перевести на использование оператора oneof")
        { }
    }

    public class QuickFixW80006 : BasicQuickFix
    {
        public QuickFixW80006()
                : base("Использовать ?event")
        { }
    }

    public class QuickFixE30003 : BasicQuickFix
    {
        public QuickFixE30003()
            : base("Исправить число аргументов")
        { }        
    }

    public class QuickFixE30004 : BasicQuickFix
    {
        public QuickFixE30004()
            : base("Исправить значение")
        { }
    }

    /// <summary>
    /// Besides the label it carries a variable name taken by the constructor, which stays writable
    /// afterwards.
    /// </summary>
    public class QuickFixW00006 : BasicQuickFix
    {
        private string FVariable;
        public QuickFixW00006(string var)
            : base("Заменить на переменную")
        {
            Variable = var;
        }
        public string Variable { get { return FVariable; } set { FVariable = value; } }
    }

    /// <summary>
    /// Carries a protocol string the same way QuickFixW00006 carries its variable name.
    /// </summary>
    public class QuickFixW50001 : BasicQuickFix
    {
        private string FProtocol;
        public QuickFixW50001(string var)
            : base("Установить зависимость на протокол")
        {
            Protocol = var;
        }
        public string Protocol { get { return FProtocol; } set { FProtocol = value; } }
    }


    public class QuickFixW80008 : BasicQuickFix
    {
        public QuickFixW80008()
            : base("Переключить на оператор ->")
        { }
    }
    public class QuickFixW00011 : BasicQuickFix
    {
        public QuickFixW00011()
            : base("Установить контроль поколения")
        { }
    }
    public class QuickFixW00012 : BasicQuickFix
    {
        public QuickFixW00012() : base("Использовать значение по-умолчанию")
        { }

    }
}
