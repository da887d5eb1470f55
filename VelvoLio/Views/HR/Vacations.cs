/*
 * Plain data holder with three string properties, each null until set.
 */
using System;

namespace VelvoLio.Views.HR
{
    public class Vacations
    {
        public String Temp { get; set; }
        public String Date { get; set; }
        public String Number { get; set; }
    }
}
