/*
 * Enumerations of unit categories and of temperature, mass and time units, each unit tagged with
 * its short abbreviation text through Metadata.Abbreviation.
 */
namespace LoreSoft.MathExpressions.UnitConversion
{
    /// <summary>
    /// Members have implicit values from 0 in declaration order, so reordering any enumeration here
    /// changes its numeric values.
    /// </summary>
    public enum UnitType
    {
        Length,
        Mass,
        Speed,
        Temperature,
        Time,
        Volume
    }
    public enum TemperatureUnit
    {
        [Metadata.Abbreviation("c")]
        Celsius,
        [Metadata.Abbreviation("f")]
        Fahrenheit,
        [Metadata.Abbreviation("k")]
        Kelvin
    }
    public enum MassUnit
    {
        [Metadata.Abbreviation("mg")]
        Milligram,
        [Metadata.Abbreviation("g")]
        Gram,
        [Metadata.Abbreviation("kg")]
        Kilogram,
        [Metadata.Abbreviation("oz")]
        Ounce,
        [Metadata.Abbreviation("lb")]
        Pound,
        [Metadata.Abbreviation("ton")]
        Ton
    }
    public enum TimeUnit
    {
        [Metadata.Abbreviation("ms")]
        Millisecond,
        [Metadata.Abbreviation("sec")]
        Second,
        [Metadata.Abbreviation("min")]
        Minute,
        [Metadata.Abbreviation("hr")]
        Hour,
        [Metadata.Abbreviation("d")]
        Day,
        [Metadata.Abbreviation("wk")]
        Week
    }
}
