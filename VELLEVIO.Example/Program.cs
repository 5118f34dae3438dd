/*
 * Lists every file under the folder in the first argument and groups the files by length. For each
 * length shared by two or more files, it builds a FileOperations for that size and prints each set
 * of identical files it finds. With a second argument, it encodes that text as UTF-8 and prints
 * each file holding those bytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace VELLEVIO.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: mono VELLEVIO.Example.exe FOLDER [TEXT]");
                return;
            }
            string[] names = Directory.GetFiles(args[0], "*", SearchOption.AllDirectories);
            // A file whose length no other file shares cannot match one, so single-file groups are
            // skipped.
            foreach (var bySize in names.GroupBy(name => new FileInfo(name).Length).Where(g => g.Count() > 1))
            {
                FileOperations operations = new FileOperations(bySize.Key);
                operations.ConstructSameFilesList(bySize.ToArray());
                foreach (FileNames same in operations.sameFilesList)
                    Console.WriteLine("identical: " + string.Join(", ", same.FileNamesList));
            }
            // allGroups is static, so it totals the sets found across every size group above.
            Console.WriteLine("sets of identical files: " + FileOperations.allGroups);
            if (args.Length > 1)
            {
                byte[] text = Encoding.UTF8.GetBytes(args[1]);
                foreach (string name in names)
                    if (new FileOperations().FileContainsText(name, text, text.Length))
                        Console.WriteLine("contains text: " + name);
            }
        }
    }
}
