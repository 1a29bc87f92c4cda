/*
 * Rebuilds a source string token by token, passing each token that starts with a letter through
 * Actions_Variablename.Marking with the file and line number, copying every other token unchanged,
 * and returns the joined text through dst.
 */
using System;
using System.Linq;
using System.Text;

namespace Galdetec.ListGraphic {
public abstract class Actions_AppendMarker {
    /// <summary>フォーマット文字列中の変数名にマークを付ける</summary>
    public static void AppendMarker(string src, out string dst, string file, int lineCount) {
        var tokens = Actions_ConcatTokenizer.Tokenize (src);
        Actions_ConcatTokenizer.ShowDebug (tokens);

        var newSahenB = new System.Text.StringBuilder ();

        foreach (var token in tokens) {
            // Only the first character of each token decides its kind.
            if (char.IsWhiteSpace (token[0])) {
                // 空白
                newSahenB.Append (token);
            } else if ('"' == token[0]) {
                // 文字列リテラル
                newSahenB.Append (token);
            } else if (char.IsLetter (token[0])) {
                // 変数名
                newSahenB.Append(Actions_Variablename.Marking(token, file,lineCount));
            } else {
                // ここには来ないはず
                newSahenB.Append (token);
            }
        }

        // The rebuilt text is printed to the console before being returned.
        System.Console.WriteLine ("　newSahenB＝[" + newSahenB + "]");

        dst = newSahenB.ToString ();
    }
}
}
