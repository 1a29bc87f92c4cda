/*
 * Scans a token list for the marker sequence '{', a quoted token, '}', then a token starting with
 * a letter. It replaces each complete marker with the Value of the matching local declaration in
 * localTable, using the name, file path and line number that Actions_Variablename.Demarking
 * decodes from the joined marker. Other tokens, and markers with no matching row, are copied
 * through unchanged.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Galdetec.ListGraphic {
public abstract class Actions_MarkerExpander {
    public static void TryExpandMarker(List<string> tokenList, LocalTable localTable, out string expanded) {
        // state counts how many marker tokens have matched so far (0 to 3), and matTmp holds those
        // tokens until the marker completes or breaks.
        int state = 0;
        var matTmp = new List<string> ();
        var matExpanded = new List<string> ();

        foreach (var token in tokenList) {
            if (state == 0 && "{" == token) {
                matTmp.Add (token);
                state++;
            } else if (state == 1 && '"' == token [0]) {
                matTmp.Add (token);
                state++;
            } else if (state == 2 && "}" == token) {
                matTmp.Add (token);
                state++;
            } else if (state == 3 && char.IsLetter (token [0])) {
                matTmp.Add (token);

                // マーカーを生成する
                string filePath = "";
                int lineNum = 0;
                var sb0 = new StringBuilder ();

                foreach (var part in matTmp) {
                    sb0.Append (part);
                }

                var name = Actions_Variablename.Demarking (sb0.ToString (), out filePath, out lineNum);
                DataRow result = localTable.FindLocalDecralation (filePath, name, lineNum);

                if (null != result) {
                    // 見付かったら置換する

                    string value = (string)result ["Value"];

                    matExpanded.Add(value);
                    matTmp.Clear ();
                } else {
                    // 見付からなかったら置換しない

                    foreach (var part in matTmp) {
                        matExpanded.Add (part);
                    }
                    matTmp.Clear ();
                }

                state = 0;
            } else {
                // A token that breaks the sequence flushes the held tokens and is then emitted
                // itself, so a second '{' right after a first is not taken as a new marker start.
                foreach (var part in matTmp) {
                    matExpanded.Add (part);
                }
                matTmp.Clear ();

                matExpanded.Add (token);
                state = 0;
            }
        }

        {
            var sb = new System.Text.StringBuilder ();

            foreach (var token in matExpanded) {
                sb.Append (token);
            }

            expanded = sb.ToString ();
        }
    }
}
}
