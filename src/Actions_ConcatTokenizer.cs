using System;
using System.Collections.Generic;
using System.Text;

namespace Galdetec.ListGraphic {
/// <summary>
/// Splits a line into tokens whose concatenation is the line itself, so nothing is lost when the
/// tokens are joined again.
/// </summary>
public abstract class Actions_ConcatTokenizer {
    /// <summary>テキストを、空白・文字列リテラル・名前・記号のトークンに分ける</summary>
    public static List<string> Tokenize(string src) {
        var tokens = new List<string> ();
        int i = 0;

        while (i < src.Length) {
            int start = i;
            char ch = src [i];

            if (char.IsWhiteSpace (ch)) {
                // 空白の連続
                while (i < src.Length && char.IsWhiteSpace (src [i])) {
                    i++;
                }
            } else if ('"' == ch) {
                // 文字列リテラル。A quote right after a backslash does not close it, as in
                // Actions_Variablename.Marking.
                i++;
                while (i < src.Length && !('"' == src [i] && '\\' != src [i - 1])) {
                    i++;
                }
                if (i < src.Length) {
                    // 閉じの二重引用符
                    i++;
                }
            } else if (char.IsLetterOrDigit (ch) || '_' == ch) {
                // 名前
                while (i < src.Length && (char.IsLetterOrDigit (src [i]) || '_' == src [i])) {
                    i++;
                }
            } else {
                // 記号は１文字ずつ
                i++;
            }

            tokens.Add (src.Substring (start, i - start));
        }

        return tokens;
    }

    /// <summary>トークンを１行ずつコンソールに出す</summary>
    public static void ShowDebug(List<string> tokens) {
        foreach (var token in tokens) {
            System.Console.WriteLine ("　token＝[" + token + "]");
        }
    }
}
}
