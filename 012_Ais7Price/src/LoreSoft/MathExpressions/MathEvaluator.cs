using System;
using System.Globalization;

namespace LoreSoft.MathExpressions
{
    /// <summary>
    /// Evaluates an arithmetic expression of numbers (current culture decimal separator, optional exponent),
    /// parentheses, unary minus and the MathOperators + - * / % ^.
    /// </summary>
    public class MathEvaluator
    {
        private string text;
        private int pos;

        public double Evaluate(string expression)
        {
            if (string.IsNullOrWhiteSpace(expression))
                throw new ArgumentException("Выражение пусто.");
            text = expression.Replace(" ", "");
            pos = 0;
            double result = ParseSum();
            if (pos < text.Length)
                throw new FormatException(string.Format("Недопустимый символ '{0}' в позиции {1}.", text[pos], pos + 1));
            return result;
        }

        private double ParseSum()
        {
            double value = ParseProduct();
            while (pos < text.Length && (text[pos] == '+' || text[pos] == '-'))
                value = Apply(text[pos++] == '+' ? MathOperators.Add : MathOperators.Subtract, value, ParseProduct());
            return value;
        }

        private double ParseProduct()
        {
            double value = ParsePower();
            while (pos < text.Length && "*/%".IndexOf(text[pos]) >= 0)
            {
                char op = text[pos++];
                value = Apply(op == '*' ? MathOperators.Multiple : op == '/' ? MathOperators.Divide : MathOperators.Modulo, value, ParsePower());
            }
            return value;
        }

        private double ParsePower()
        {
            double value = ParseUnary();
            if (pos < text.Length && text[pos] == '^')
            {
                pos++;
                value = Apply(MathOperators.Power, value, ParsePower());
            }
            return value;
        }

        private double ParseUnary()
        {
            if (pos < text.Length && (text[pos] == '-' || text[pos] == '+'))
                return text[pos++] == '-' ? -ParseUnary() : ParseUnary();
            if (pos < text.Length && text[pos] == '(')
            {
                pos++;
                double value = ParseSum();
                if (pos >= text.Length || text[pos] != ')')
                    throw new FormatException("Не хватает закрывающей скобки ')'.");
                pos++;
                return value;
            }
            string separator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            int start = pos;
            while (pos < text.Length && (char.IsDigit(text[pos]) || separator.IndexOf(text[pos]) >= 0))
                pos++;
            // double.ToString() writes small and large values as 1E-05
            if (pos > start && pos + 1 < text.Length && (text[pos] == 'E' || text[pos] == 'e') && (char.IsDigit(text[pos + 1]) || "+-".IndexOf(text[pos + 1]) >= 0))
                for (pos += 2; pos < text.Length && char.IsDigit(text[pos]); pos++) { }
            if (start == pos)
                throw new FormatException(pos < text.Length ? string.Format("Недопустимый символ '{0}' в позиции {1}.", text[pos], pos + 1) : "Выражение оборвано.");
            return double.Parse(text.Substring(start, pos - start), NumberStyles.Float, NumberFormatInfo.CurrentInfo);
        }

        private static double Apply(MathOperators op, double a, double b)
        {
            switch (op)
            {
                case MathOperators.Add: return a + b;
                case MathOperators.Subtract: return a - b;
                case MathOperators.Multiple: return a * b;
                case MathOperators.Divide: return a / b;
                case MathOperators.Modulo: return a % b;
                default: return Math.Pow(a, b);
            }
        }
    }
}
