/*
 * Defines the contract of an evaluable math expression, namely how many arguments it takes and a
 * MathEvaluate delegate that maps an array of doubles to one double, plus the operator kinds.
 */
using System.Linq.Expressions;
using LoreSoft.MathExpressions.UnitConversion;
using MathExpression = System.Linq.Expressions.Expression;

namespace LoreSoft.MathExpressions
{
    #region Interfaces
    public interface IExpression
    {
        int ArgumentCount { get; }
        MathEvaluate Evaluate { get; set; }
    }
    #endregion
    #region Enums
    public enum MathOperators
    {
        Add,
        Subtract,
        Multiple,
        Divide,
        Modulo,
        Power
    }
    #endregion
    #region Delegates
    public delegate double MathEvaluate(double[] numbers); 
    #endregion
}
