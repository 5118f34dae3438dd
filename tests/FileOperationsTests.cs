/*
 * xUnit tests that write files into a fresh temporary folder for each test and check
 * FileOperations' grouping of identical files and its byte search. The folder gets a GUID name and
 * is deleted with its contents in Dispose. Contents are ASCII, so each character is one byte. Two
 * tests use 1.5 MiB files so that a difference or a piece of text lies past the first MiB, and one
 * puts text across the MiB mark.
 */
using System;
using System.IO;
using System.Text;
using VELLEVIO;
using Xunit;

namespace VELLEVIO.Tests
{
    public class FileOperationsTests : IDisposable
    {
        /// <summary>
        /// 1024 × 1024 bytes.
        /// </summary>
        private const int MiB = 1048576;
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public FileOperationsTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private string Write(string name, byte[] content)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllBytes(path, content);
            return path;
        }

        private static byte[] Bytes(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        private static bool Contains(string path, string text)
        {
            // The length of the text serves as the byte count; this holds because ASCII gives one
            // byte per character.
            return new FileOperations().FileContainsText(path, Bytes(text), text.Length);
        }

        [Fact]
        public void ConstructSameFilesListFindsEachSetOfIdenticalFiles()
        {
            string[] names =
            {
                Write("a1", Bytes("aaaa")), Write("b1", Bytes("bbbb")), Write("a2", Bytes("aaaa")),
                Write("c", Bytes("cccc")), Write("b2", Bytes("bbbb")), Write("a3", Bytes("aaaa")),
            };
            // allGroups is static and shared across instances and tests, so the test checks how
            // much it rose rather than its value.
            int groupsBefore = FileOperations.allGroups;
            FileOperations operations = new FileOperations(4);
            operations.ConstructSameFilesList(names);
            // a1, a2, a3 form one set and b1, b2 another; c matches nothing and forms no set. Sets
            // come in order of their first file, and files keep input order.
            Assert.Equal(2, operations.sameFilesList.Count);
            Assert.Equal(new[] { names[0], names[2], names[5] }, operations.sameFilesList[0].FileNamesList);
            Assert.Equal(new[] { names[1], names[4] }, operations.sameFilesList[1].FileNamesList);
            Assert.Equal(groupsBefore + 2, FileOperations.allGroups);
        }

        [Fact]
        public void FileContainsTextFindsTextWherever()
        {
            string path = Write("text", Bytes("one two three"));
            Assert.True(Contains(path, "one"));
            Assert.True(Contains(path, "two"));
            Assert.True(Contains(path, "three"));
            Assert.False(Contains(path, "four"));
        }

        [Fact]
        public void FilesThatDifferInTheSecondMiBAreNotEqual()
        {
            byte[] content = new byte[MiB + MiB / 2];
            string first = Write("first", content);
            // 1228800 lies between 1048576 and 1572864, so the only differing byte is in the
            // second MiB.
            content[1228800] = 1;
            // The same array was written before this change, so the two files differ in that one
            // byte only.
            string second = Write("second", content);
            FileOperations operations = new FileOperations(content.Length);
            Assert.False(operations.FilesEqual(first, second));
            operations.ConstructSameFilesList(new[] { first, second });
            Assert.Empty(operations.sameFilesList);
        }

        [Fact]
        public void TextInTheSecondMiBAndAcrossTheMiBMarkIsFound()
        {
            byte[] content = new byte[MiB + MiB / 2];
            Bytes("xyz").CopyTo(content, 1228800);
            // "aaab" fills bytes 1048574 to 1048577, so "aab" at 1048575 to 1048577 crosses the
            // mark at 1048576.
            Bytes("aaab").CopyTo(content, MiB - 2);
            string path = Write("large", content);
            Assert.True(Contains(path, "xyz"));
            Assert.True(Contains(path, "aab"));
        }

        [Fact]
        public void MatchStartingInsideABrokenMatchIsFound()
        {
            // A match tried at byte 0 gets "aa" and then fails on the third 'a' against 'b'. The
            // real match begins at byte 1, inside the failed one.
            Assert.True(Contains(Write("small", Bytes("aaab")), "aab"));
        }
    }
}
