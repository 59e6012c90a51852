/*
 * One temperature interval, Tmin to Tmax, with seven coefficients A1 through A7 for that interval.
 */
using System.ComponentModel.Composition;

namespace Nature.Data {
    public interface IThermo7Range {
        double Tmin { get; }
        double Tmax { get; }
        double A1 { get; }
        double A2 { get; }
        double A3 { get; }
        double A4 { get; }
        double A5 { get; }
        double A6 { get; }
        double A7 { get; }
    }
}
