using System;

namespace AisSysUtils
{
    /// <summary>
    /// Вывод в консоль сервера цветом
    /// </summary>
    public static class ais7Console
    {
        public static void Write(string text, ConsoleColor color)
        {
            var old = Console.ForegroundColor;
            Console.ForegroundColor = color;
            Console.Write(text);
            Console.ForegroundColor = old;
        }

        public static void WriteLine(string text, ConsoleColor color = ConsoleColor.Gray) => Write(text + Environment.NewLine, color);
    }
}
