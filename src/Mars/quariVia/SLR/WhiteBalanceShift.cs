/*
 * Holds a two-axis white-balance shift and formats it as text. Each axis is named by its sign: B
 * or A for AB, M or G for GM, and no letter for zero.
 */
using System;

namespace Mars.quariVia.SLR {
    public class WhiteBalanceShift {

        public int AB { get; set; }
        public int GM { get; set; }

        public override string ToString() {

            return this.ToString(',');
        }

        private string ToString(char delimiter) {

            string l_strAB = string.Empty;
            if (this.AB < 0)
                l_strAB = "B";
            else if (this.AB > 0)
                l_strAB = "A";

            string l_strGM = string.Empty;
            if (this.GM < 0)
                l_strGM = "M";
            else if (this.GM > 0)
                l_strGM = "G";

            // For example, AB -3 and GM 2 give "B3, G2", and zero on both gives "0, 0".
            return l_strAB + System.Math.Abs(this.AB) + delimiter + " " + l_strGM + System.Math.Abs(this.GM);
        }
    }
}
