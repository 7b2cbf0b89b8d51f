using Newtonsoft.Json;
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Resto.Front.Api.HelmacWeightPlugin.Extension
{
    /// <summary>
    /// Расширения логгер
    /// </summary>
    internal static class PluginLog
    {
        /// <summary>
        /// One shared instance. Reference loops are skipped instead of throwing, and enums are
        /// written as names.
        /// </summary>
        private static readonly JsonSerializerSettings _jsonSerializerSettings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Formatting = Formatting.Indented,
            Converters = new System.Collections.Generic.List<JsonConverter>(1) {
                new Newtonsoft.Json.Converters.StringEnumConverter()
            }
        };

        private const string StartFunction = "Start";
        private const string FinishFunction = "Finish";

        /// <summary>
        /// Старт метода
        /// </summary>
        /// <param name="log"></param>
        /// <param name="text"></param>
        /// <param name="data"></param>
        /// <param name="functionName"></param>
        /// <param name="lineNumber"></param>
        /// <param name="filename"></param>
        public static void StartMethod(this ILog log,
           string text = "",
           object data = null,
           [CallerMemberName] string functionName = "",
           [CallerLineNumber] long lineNumber = 0,
           [CallerFilePath] string filename = "")
        {
            // The caller-info parameters are filled in at the call site, so callers should not
            // pass them. A line reads "(File: X.cs, line N), Function:: M :: Start:: text: data".
            LogMessage(BaseMessage(functionName, lineNumber, filename), Message(StartFunction, text, data), log.Info);
        }

        /// <summary>
        /// Конец метода
        /// </summary>
        /// <param name="log"></param>
        /// <param name="text"></param>
        /// <param name="data"></param>
        /// <param name="functionName"></param>
        /// <param name="lineNumber"></param>
        /// <param name="filename"></param>
        public static void FinishMethod(this ILog log,
            string text = "",
            object data = null,
            [CallerMemberName] string functionName = "",
            [CallerLineNumber] long lineNumber = 0,
            [CallerFilePath] string filename = "")
        {
            LogMessage(BaseMessage(functionName, lineNumber, filename), Message(FinishFunction, text, data), log.Info);
        }

        /// <summary>
        /// Отладка
        /// </summary>
        /// <param name="log"></param>
        /// <param name="text"></param>
        /// <param name="data"></param>
        /// <param name="functionName"></param>
        /// <param name="lineNumber"></param>
        /// <param name="filename"></param>
        public static void DebugInfo(this ILog log,
            string text = "",
            object data = null,
            [CallerMemberName] string functionName = "",
            [CallerLineNumber] long lineNumber = 0,
            [CallerFilePath] string filename = "")
        {
            // With null data the text is followed by ":" and nothing more. Unlike Start and
            // Finish, byte arrays are not hex-dumped here.
            LogMessage(BaseMessage(functionName, lineNumber, filename), $"{text}:{Serialize(data)}", log.Info);
        }

        /// <summary>
        /// Отладка с предупреждением
        /// </summary>
        /// <param name="log"></param>
        /// <param name="text"></param>
        /// <param name="data"></param>
        /// <param name="functionName"></param>
        /// <param name="lineNumber"></param>
        /// <param name="filename"></param>
        public static void DebugWarn(this ILog log,
            string text = "",
            object data = null,
            [CallerMemberName] string functionName = "",
            [CallerLineNumber] long lineNumber = 0,
            [CallerFilePath] string filename = "")
        {
            LogMessage(BaseMessage(functionName, lineNumber, filename), $"{text}:{Serialize(data)}", log.Warn);
        }

        /// <summary>
        /// Отладка ошибки
        /// </summary>
        /// <param name="log"></param>
        /// <param name="text"></param>
        /// <param name="ex"></param>
        /// <param name="functionName"></param>
        /// <param name="lineNumber"></param>
        /// <param name="filename"></param>
        public static void DebugError(this ILog log,
            string text, Exception ex,
            [CallerMemberName] string functionName = "",
            [CallerLineNumber] long lineNumber = 0,
            [CallerFilePath] string filename = "")
        {
            // ex must not be null, because ex.Message is read before any null check.
            LogMessage(BaseMessage(functionName, lineNumber, filename),
                $"{text}: ERROR: {ex.Message}{Environment.NewLine}{ex.InnerException?.Message}{Environment.NewLine} StackTrace: {ex?.StackTrace}", log.Error);
        }

        /// <summary>
        /// Отладка ошибки
        /// </summary>
        /// <param name="log"></param>
        /// <param name="ex"></param>
        /// <param name="functionName"></param>
        /// <param name="lineNumber"></param>
        /// <param name="filename"></param>
        public static void DebugError(this ILog log,
            Exception ex,
            [CallerMemberName] string functionName = "",
            [CallerLineNumber] long lineNumber = 0,
            [CallerFilePath] string filename = "")
        {
            // ex must not be null, because ex.Message is read unconditionally.
            LogMessage(BaseMessage(functionName, lineNumber, filename),
                $"ERROR: {ex.Message}{Environment.NewLine}{ex.InnerException?.Message}  {Environment.NewLine}     StackTrace: {ex?.StackTrace}", log.Error);
        }

        /// <summary>
        /// Отладка ошибки
        /// </summary>
        /// <param name="log"></param>
        /// <param name="errorText"></param>
        /// <param name="data"></param>
        /// <param name="functionName"></param>
        /// <param name="lineNumber"></param>
        /// <param name="filename"></param>
        public static void DebugError(this ILog log,
            string errorText = "",
            object data = null,
            [CallerMemberName] string functionName = "",
            [CallerLineNumber] long lineNumber = 0,
            [CallerFilePath] string filename = "")
        {
            // A call passing an exception as the second argument binds to the Exception overload,
            // so this one only receives other data. errorText appears twice in the output.
            LogMessage(BaseMessage(functionName, lineNumber, filename), $"{errorText}: ERROR: {errorText}:{Serialize(data)}", log.Error);
        }

        /// <summary>
        /// Сериализует
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static string Serialize(object data) => data is null ? string.Empty : "\n" + JsonConvert.SerializeObject(data, _jsonSerializerSettings);

        /// <summary>
        /// Сообщение лога
        /// </summary>
        /// <param name="baseMessage"></param>
        /// <param name="content"></param>
        /// <param name="logMethod"></param>
        private static void LogMessage(string baseMessage, string content, Action<string> logMethod) => logMethod?.Invoke($"{baseMessage} :: {content}");

        /// <summary>
        /// Базовое сообщение для лога
        /// </summary>
        /// <param name="functionName"></param>
        /// <param name="lineNumber"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        private static string BaseMessage(string functionName, long lineNumber, string filename) => string.Format("(File: {0}, line {1}), Function:: {2}", Path.GetFileName(filename), lineNumber, functionName);

        /// <summary>
        /// Сообщение
        /// </summary>
        /// <param name="function"></param>
        /// <param name="text"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private static string Message(string function, string text, object data)
        {
            var message = string.Empty;

            if (data != null)
            {
                // Byte arrays become spaced hex pairs, so bytes 0x0A and 0xFF give "0A FF". Other
                // data becomes its type name followed by JSON.
                message = data is byte[] bytes
                    ? BitConverter.ToString(bytes).Replace('-', ' ')
                    : $"{data.GetType()} is:{Serialize(data)}";
            }

            // With null data the message ends in ": ", for example "Start:: text: ".
            return $"{function}:: {text}: {message}";
        }
    }
}
