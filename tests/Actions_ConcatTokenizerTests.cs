/*
 * Checks that tokenizing keeps names, literals and whitespace runs as whole tokens, that names get
 * file and line marks, and that marks expand to local values.
 */
using System.Collections.Generic;
using Xunit;

namespace Galdetec.ListGraphic.Tests
{
    public class Actions_ConcatTokenizerTests
    {
        [Fact]
        public void Tokenize_SplitsMarkLiteralWhitespaceAndDots()
        {
            // The escaped quote inside "a\"b" does not end the literal, ".." yields two
            // one-character tokens, and the two spaces stay a single token.
            List<string> tokens = Actions_ConcatTokenizer.Tokenize("{\"test1.lua*7\"}key .. \"a\\\"b\"  _house");

            Assert.Equal(
                new[] { "{", "\"test1.lua*7\"", "}", "key", " ", ".", ".", " ", "\"a\\\"b\"", "  ", "_house" },
                tokens);
        }

        [Fact]
        public void AppendMarker_MarksNameAndKeepsLiteralAndSpaces()
        {
            string dst;
            Actions_AppendMarker.AppendMarker("key .. \"x\"", out dst, "test1.lua", 7);

            Assert.Equal("{\"test1.lua*7\"}key .. \"x\"", dst);
            // Every name gets its own mark, while the space between them is kept.
            Assert.Equal("{\"test1.lua*7\"}ab {\"test1.lua*7\"}cd", Actions_Variablename.Marking("ab cd", "test1.lua", 7));
        }

        [Fact]
        public void TryExpandMarker_ReplacesFoundLocalAndKeepsUnknownMark()
        {
            LocalTable localTable = new LocalTable();
            localTable.ScanFileLines_1syume("test1.lua", new[] { "local key = \"choco\"" });

            string expanded;
            Actions_MarkerExpander.TryExpandMarker(
                Actions_ConcatTokenizer.Tokenize("t[{\"test1.lua*7\"}key]"), localTable, out expanded);
            Assert.Equal("t[\"choco\"]", expanded);

            // An unknown name leaves its mark in the output instead of dropping it.
            Actions_MarkerExpander.TryExpandMarker(
                Actions_ConcatTokenizer.Tokenize("t[{\"test1.lua*7\"}other]"), localTable, out expanded);
            Assert.Equal("t[{\"test1.lua*7\"}other]", expanded);
        }
    }
}
