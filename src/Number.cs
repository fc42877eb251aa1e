/*
 * Holds a value as a mantissa below 1000 plus a unit index, dividing by 1000 and raising the unit
 * until it fits, e.g. 1234567 with unit 0 becomes 1.23 with unit 2.
 */
using System;

public class Number
{
    public double number;
    public int unit;

    public Number(double Num, int unit)
    {
        this.number = Math.Abs(Num);
        this.unit = unit;
        while (this.number >= 1000)
        {
            this.number /= 1000;
            this.unit++;
        }
        // The sign is put back after rounding, e.g. -2500 with unit 0 becomes -2.5 with unit 1.
        if (Num > 0)
        {
            this.number = Math.Round(this.number, 2);
        }
        else
        {
            this.number = Math.Round(-this.number, 2);
        }
    }
}
