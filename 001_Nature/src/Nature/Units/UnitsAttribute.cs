/*
 * Marks one field with a number and a pattern string, both fixed by the constructor through
 * private setters.
 */
using System;

namespace Nature
{
    [AttributeUsage(AttributeTargets.Field,Inherited = false,AllowMultiple = false)]
    public class UnitsAttribute : System.Attribute
    {
        public UnitsAttribute(double value,string pattern)
        {
            Value = value;
            Pattern = pattern;
        }

        public double Value { get; private set; }

        public string Pattern { get; private set; }
    }    
}
