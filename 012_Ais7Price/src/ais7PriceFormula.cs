/*
 * Holds a price formula as text written with named cost tokens, checks that it parses, and
 * evaluates formulas whose tokens have already been replaced by numbers. CheckFormulaSilent
 * lowercases the text, replaces every token from GetSValue with a sample number, runs the result
 * through MathEvaluator and returns either the error message or null. CheckFormula turns that
 * message into a user notification. Exec is the static evaluator used after callers have put in
 * real values. Both paths pass the text through replaceDecimalPoint first.
 */
using System;
using AisSysUtils;
using AisLog;

namespace Ais7Price
{
    public class ais7PriceFormula
    {
        /// <summary>
        /// The default formulas use capitalised tokens. These match GetSValue's lowercase tokens
        /// only after lowercasing, which CheckFormulaSilent does.
        /// </summary>
        public static string MainFormula = "(ЗпРаб+ЗпМаш+СтМат+СтМех+Накл+Приб)*НДС*Ксл";
        public static string NaklFormula = "(ЗпРаб+ЗпМаш+СтМат+СтМех)*0.117";
        public static string PribFormula = "(ЗпРаб+ЗпМаш+СтМат+СтМех+Накл)*0.08";

        /// <summary>
        /// Enum values with no case here map to "----", so replacing them changes only text that
        /// contains that marker.
        /// </summary>
        public static string GetSValue(ais7PriceFormulaValue value)
        {
            switch (value)
            {
                case ais7PriceFormulaValue.ZpRab: return "зпраб";
                case ais7PriceFormulaValue.ZpMash: return "зпмаш";
                case ais7PriceFormulaValue.StMat: return "стмат";
                case ais7PriceFormulaValue.StMex: return "стмех";
                case ais7PriceFormulaValue.Nakl: return "накл";
                case ais7PriceFormulaValue.Prib: return "приб";
                case ais7PriceFormulaValue.kSl: return "ксл";
            }

            return "----";
        }
        public static string GetHumanValue(ais7PriceFormulaValue value)
        {
            return aisEnum.GetEnumDescription(value);
        }

        protected string formulaText = "";

        public ais7PriceFormula(string text)
        {
            formulaText = text;
            // Only spaces are removed. The text must be non-null because Replace is called on it
            // directly.
            formulaText = formulaText.Replace(" ", "");
        }

        public override string ToString(){ return formulaText; }
        /// <summary>
        /// Turns both '.' and ',' into the current culture's decimal separator. In a comma culture
        /// "0.117" becomes "0,117", so literals typed with a dot agree with numbers printed by
        /// double.ToString in that culture.
        /// </summary>
        protected static string replaceDecimalPoint(string source) { return source.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator).Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator); }

        public string CheckFormulaSilent()
        {
            #region Инициализация
            if (formulaText == "" || formulaText == null)
                return "формула пуста";

            string testFormula = formulaText.ToLower();
            foreach (ais7PriceFormulaValue en in Enum.GetValues(typeof(ais7PriceFormulaValue)))
                testFormula = testFormula.Replace(GetSValue(en), "2.1");

            testFormula = replaceDecimalPoint(testFormula);

            LoreSoft.MathExpressions.MathEvaluator eval = new LoreSoft.MathExpressions.MathEvaluator();
            #endregion Инициализация

            try
            {
                eval.Evaluate(testFormula);
            }
            catch (Exception ex)
            {
                // The exception message is returned instead of thrown. A null return means the
                // formula evaluated.
                return ex.Message;
            }

            return null;
        }

        public bool CheckFormula()
        {
            string error = CheckFormulaSilent();
            if (error != null)
                throw new aisUserNotifyException("Проверка формулы", string.Format("При проверке формулы \"{0}\" обнаружена ошибка:{1}", formulaText, error), NotifyIcon.Error);

            // This line is reached only when there is no error, so the method either returns true
            // or throws. It never returns false.
            return error == null;
        }

        public static double Exec(string p)
        {
            LoreSoft.MathExpressions.MathEvaluator eval = new LoreSoft.MathExpressions.MathEvaluator();
            try
            {
                // The input must already have numbers in place of tokens. Any evaluator exception
                // is rewrapped with the formula text so it can be shown to the user.
                return eval.Evaluate(replaceDecimalPoint(p));
            }
            catch (Exception ex)
            {
                throw new aisUserNotifyException("Вычисление формулы", string.Format("Ошибка при вычислении формулы \"{0}\": {1}", p, ex.Message), NotifyIcon.Error);
            }
        }
    }
}
