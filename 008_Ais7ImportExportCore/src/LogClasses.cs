/*
 * Result objects that report how an import or export step ended. Each subclass gives a display
 * string and a StateImage number: 3 for success, 1 for warning and 2 for error. OperationResult
 * derives both from an attached client logger, with errors taking precedence over warnings, while
 * the fixed subclasses always report their own state.
 */
using System;
using System.Linq;
using AisLog;
using AisModuleCore;

namespace Ais7ImportExportCore
{
    public abstract class OperationResultBase
    {
        // строка сообщения
        public abstract override string ToString();
        public abstract int StateImage { get; }
        public string Message { get; set; }
    }

    public class OperationResult : OperationResultBase
    {                
        // строковое представление
        public override string ToString()
        {
            if (loggerPart.HasError) return "Имеются ошибки! " + this.Message;
            else if (loggerPart.HasWarning) return "Внимание! ";
            else return "Ок";
        }

        public override int StateImage
        {
            // Example: a logger holding both errors and warnings gives 2; one holding neither
            // gives 3.
            get { return loggerPart.HasError ? 2 : loggerPart.HasWarning ? 1 : 3; }
        }

        // Ошибки и прочее
        public aisClientLogger loggerPart { get; set; }

        /// <summary>
        /// Each logger entry's message on its own line; loggerPart must be set.
        /// </summary>
        public string Log { get { return string.Join(Environment.NewLine, loggerPart.ConvertAll(item => item.message).ToArray()); } }
    }

    public class OperationResultSuccess : OperationResultBase
    {
        public override int StateImage { get { return 3; } }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Message) ? "Ок" : Message;
        }
    }

    public class OperationResultWarning : OperationResultBase
    {
        public OperationResultWarning(string message)
        {
            Message = message;
        }

        public override int StateImage { get { return 1; } }

        public override string ToString()
        {
            return "Внимание! " + this.Message;
        }
    }

    public class OperationResultError : OperationResultBase
    {
        public override int StateImage { get { return 2; } }

        public override string ToString()
        {
            return "Имеются ошибки! " + this.Message;
        }
    }
}
