/*
 * Splits a string at its first '[' and last ']' into three parts and reports whether the split
 * happened.
 */
using System;
using System.Windows.Forms;

namespace Galdetec.ListGraphic {
public abstract class Actions_BlacketOpener {
    public static bool OpenBlacket(string sahen, out string sahenA, out string sahenB, out string sahenC, string file, int lineCount) {
        var result = false;

        sahenA = "";
        sahenB = "";
        sahenC = "";

        int sq = sahen.IndexOf ('[');

        // A '[' at index 0, or no '[' at all, leaves all three parts empty and returns false.
        if (1 <= sq) {
            int eq = sahen.LastIndexOf (']');

            if (sq < eq) {
                sahenA = sahen.Substring (0, sq + 1);
                sahenB = sahen.Substring (sq + 1, eq - (sq + 1));
                // For "a[b]c": sq is 1 and eq is 3, so sahenA is "a[", sahenB is "b" and sahenC is
                // "]c"; the brackets stay in the outer parts.
                sahenC = sahen.Substring (eq, sahen.Length - eq);

                result = true;
            }
        }



        return result;
    }
}
}
