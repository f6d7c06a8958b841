using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

///<summary>
/// Набор обработчиков, через которые оболочка передает пути, флаги и сообщения
///</summary>
internal class ProcessingOptions
    {
    #region Делегаты
    internal delegate string StringGetter();
    internal delegate bool BoolGetter();
    /// <summary>
    /// Безопасно выводит окно сообщения.
    /// </summary>
    /// <param name="message">Текст сообщения.</param>
    /// <param name="buttons">Сочетание кнопок для диалога.</param>
    /// <param name="icon">Вариант пиктограммы, сопровождающей текст.</param>
    /// <returns>Результат диалога.</returns>
    internal delegate DialogResult MessageHandler(string message, MessageBoxButtons buttons, MessageBoxIcon icon);
    internal delegate void FlagSetter(bool value);
    internal delegate Toggle ItemGetter();
    internal delegate List<string> ListGetter();
    #endregion

    #region Методы доступа к обработчикам
    /// <summary>
    /// Возвращает строку от обработчика или исходную строку, если обработчика нет.
    /// </summary>
    public string ResolveString(string value)
        {
        // Each accessor falls back when its handler is unset. Here the handler's result replaces
        // value entirely, and value is used only when there is no handler.
        if (stringResolver == null) return value;
        return stringResolver();
        }
    /// <summary>
    /// Возвращает каталог изображений.
    /// </summary>
    public string GetImageDirectory()
        {
        // Without a handler, each of the three directories defaults to the folder of the running
        // executable.
        if (imageDirectoryProvider == null) return Path.GetDirectoryName(Application.ExecutablePath);
        return imageDirectoryProvider();
        }
    /// <summary>
    /// Возвращает каталог стилей.
    /// </summary>
    public string GetCssDirectory()
        {
        if (cssDirectoryProvider == null) return Path.GetDirectoryName(Application.ExecutablePath);
        return cssDirectoryProvider();
        }
    /// <summary>
    /// Возвращает выходной каталог.
    /// </summary>
    public string GetOutputDirectory()
        {
        if (outputDirectoryProvider == null) return Path.GetDirectoryName(Application.ExecutablePath);
        return outputDirectoryProvider();
        }
    /// <summary>
    /// Возвращает путь к исходному файлу.
    /// </summary>
    public string GetSourcePath()
        {
        // Without a handler the source path is null.
        if (sourcePathProvider == null) return null;
        return sourcePathProvider();
        }
    public bool GetFlag(bool defaultValue)
        {
        if (flagProvider == null) return defaultValue;
        return flagProvider();
        }
    public Toggle GetSettings(Toggle defaultValue)
        {
        if (settingsProvider == null) return defaultValue;
        return settingsProvider();
        }

    /// <summary>
    /// Безопасно выводит окно сообщения.
    /// </summary>
    /// <param name="message">Текст сообщения.</param>
    /// <param name="buttons">Сочетание кнопок для диалога.</param>
    /// <param name="icon">Вариант пиктограммы, сопровождающей текст.</param>
    /// <returns>Результат диалога.</returns>
    public DialogResult ShowMessage(string message, MessageBoxButtons buttons,
        MessageBoxIcon icon)
        {
        // Without a handler no dialog appears and Cancel is returned, so callers see a declined
        // answer.
        if(dialogHandler == null) return DialogResult.Cancel;
        return dialogHandler(message, buttons, icon);
        }
    public void SetFlag(bool value)
        {
        // Without a handler the flag change is ignored.
        if (flagNotifier != null)
            flagNotifier(value);
        }

    /// <summary>
    /// Возвращает список имен от обработчика или исходный список, если обработчика нет.
    /// </summary>
    public List<string> ResolveNames(List<string> names)
        {
        // The handler's list replaces names instead of extending it.
        if (listProvider == null) return names;
        return listProvider();
        }
    #endregion

    #region Поля-делегаты
    internal StringGetter stringResolver;
    internal StringGetter imageDirectoryProvider;
    internal StringGetter cssDirectoryProvider;
    internal StringGetter outputDirectoryProvider;
    internal StringGetter sourcePathProvider;
    internal BoolGetter flagProvider;
    internal ItemGetter settingsProvider;
    internal MessageHandler dialogHandler;
    internal FlagSetter flagNotifier;
    internal ListGetter listProvider;
    #endregion

    #region Конструкторы
    public ProcessingOptions()
        {}
    #endregion
    }
