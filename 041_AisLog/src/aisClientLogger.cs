/*
 * Keeps log entries in memory in a list that is itself the logger. Each Write overload builds an
 * aisClientLoggerItem stamped with the local time and routes it through add, which appends it and
 * then raises OnWrite. Callers can later print the whole list to the console or ask whether any
 * error or warning was recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace AisLog
{
    public delegate void LogEventHandler(object sender, aisClientLoggerItem logItem);

    public class aisClientLogger : List<aisClientLoggerItem>, IaisLogger
    {
        /// <summary>
        /// Copies the given entries without raising OnWrite; a null list makes AddRange throw.
        /// </summary>
        public aisClientLogger(List<aisClientLoggerItem> list)
        {
            this.AddRange(list);
        }

        public aisClientLogger() : base()
        {
        }

        public void Write(string message, aisLogItemType itemType)
        {
            this.add(new aisClientLoggerItem(itemType, message));
        }

        public void Write(string message)
        {
            this.add(new aisClientLoggerItem(message));
        }

        public void Write(Exception ex)
        {
            this.add(new aisClientLoggerItem(ex));
        }

        /// <summary>
        /// Appending before invoking means a handler already sees the new item in the list and in
        /// HasError or HasWarning; with no subscriber, nothing is raised.
        /// </summary>
        private void add(aisClientLoggerItem item)
        {
            this.Add(item);
            OnWrite?.Invoke(this, item);
        }

        /// <summary>
        /// Resets the color to Gray afterwards, not to whatever color the console had before.
        /// </summary>
        private static void ConsoleWrite(string text, ConsoleColor color)
        {
            Console.ForegroundColor = color;
            Console.WriteLine(text);
            Console.ForegroundColor = ConsoleColor.Gray;
        }

        public void ShowInConsole()
        {
            foreach (aisClientLoggerItem item in this)
            {
                string ss = "";
                ConsoleColor color = ConsoleColor.Gray;
                // Success and Unknown match no case, so they print with an empty tag in gray.
                switch (item.itemType)
                {
                    case aisLogItemType.Error:
                        ss = "[e]";
                        color = ConsoleColor.Red;
                        break;
                    case aisLogItemType.Info:
                        ss = "[i]";
                        break;
                    case aisLogItemType.Warning:
                        ss = "[w]";
                        color = ConsoleColor.Yellow;
                        break;
                }
                // Uses the current culture's short date and long time formats, so the text varies
                // with culture, unlike aisLogger's fixed zero-padded fields.
                string st = string.Format("{0} {1} {2} {3}", item.itemTime.ToShortDateString(), item.itemTime.ToLongTimeString(), ss, item.message);
                ConsoleWrite(st, color);
            }
        }

        public event LogEventHandler OnWrite;

        /// <summary>
        /// Scans the whole list on every read, so the cost grows with the number of entries.
        /// </summary>
        public bool HasError
        { get { return this.Any(item => item.itemType == aisLogItemType.Error); } }

        public bool HasWarning
        { get { return this.Any(item => item.itemType == aisLogItemType.Warning); } }

    }
    public class aisClientLoggerItem
    {
        public aisLogItemType itemType { get; protected set; }
        public string message { get; protected set; }
        public DateTime itemTime { get; protected set; }

        public aisClientLoggerItem(aisLogItemType itemType, string message)
        {
            this.itemTime = DateTime.Now;
            this.itemType = itemType;
            this.message = message;
        }

        public aisClientLoggerItem(string message)
        {
            this.itemTime = DateTime.Now;
            this.itemType = aisLogItemType.Info;
            this.message = message;
        }

        /// <summary>
        /// Keeps only the exception's message, not its stack trace or inner exceptions; a null ex
        /// throws.
        /// </summary>
        public aisClientLoggerItem(Exception ex)
        {
            this.itemTime = DateTime.Now;
            this.itemType = aisLogItemType.Error;
            this.message = ex.Message;
        }

        public override string ToString()
        {
            return string.Format("{0} {1} [{2}] {3}", this.itemTime.ToShortDateString(), this.itemTime.ToLongTimeString(), this.getSType(), this.message);
        }
        /// <summary>
        /// Returns a single space for Success and Unknown, so ToString shows "[ ]" for them.
        /// </summary>
        private string getSType()
        {
            switch (this.itemType)
            {
                case aisLogItemType.Error: return "e";
                case aisLogItemType.Info: return "i";
                case aisLogItemType.Warning: return "w";
                default: return " ";
            }
        }
    }    
}
