/*
 * Sorts a list of files into groups of byte-identical files, and checks whether a single file
 * contains a byte sequence. ConstructSameFilesList wraps each name in a FileContent, then
 * GroupFiles compares ungrouped pairs with FilesEqual. FilesEqual reads both files in 1 MB chunks
 * into this instance's two shared buffers. Each new group takes the next number, which is both the
 * FileContent group value and the index of its FileNames entry in sameFilesList. FileContainsText
 * works on one file with its own buffer.
 */
using System.Collections.Generic;
using System.IO;


namespace VELLEVIO
{
    public class FileOperations
    {
         
        const int SYSTEMBUFFER = 1048576; //1 MB
        /// <summary>
        /// Static, so it counts the groups made by every instance; only GroupFiles increments it.
        /// </summary>
        public static int allGroups = 0;
        int buffer;
        long seekSet;
        long fileSize;


        /// <summary>
        /// One entry per name given to ConstructSameFilesList; each keeps group -1 until it matches
        /// another file.
        /// </summary>
        public List<FileContent> files = new List<FileContent>();
        public List<FileNames> sameFilesList = new List<FileNames>();
        
        // Bytes in buffer!!
        byte[] b1 = new byte[SYSTEMBUFFER];
        /// <summary>
        /// Reused by every FilesEqual call on this instance, so two comparisons must not run on one
        /// instance at the same time.
        /// </summary>
        byte[] b2 = new byte[SYSTEMBUFFER];
       


        public FileOperations(long parfileSize)
        {
            files.Clear();
            sameFilesList.Clear();

            fileSize = parfileSize;
        }
        public void ConstructSameFilesList(string[] parfileNames)
        {
            SetBufferandSeek();

            
            for (int i = 0; i < parfileNames.Length; i++)
            {
              FileContent fc = new FileContent();
              fc.name = parfileNames[i];
              files.Add(fc);
            }

            GroupFiles();
        }

        public FileOperations()
        {

        }


        /// <summary>
        /// Example: a 3145728-byte file gives buffer 1048576 and seekSet 1572864; a 1.5 MB file
        /// gives buffer 1048576 and seekSet 0; a 500-byte file gives buffer 500 and seekSet 0.
        /// </summary>
        public void SetBufferandSeek()
        {
           if (SYSTEMBUFFER >= fileSize)
           {
              seekSet = 0;
              buffer = (int)fileSize;  //File is smaller than buffer
           }
           else
           {
              buffer = SYSTEMBUFFER;
              if (fileSize <= 2 * SYSTEMBUFFER)
                         seekSet = 0;
              else       
               seekSet = fileSize / 2; //file is at least 2 times bigger than buffer
           }
         }

        /// <summary>
        /// Trace for files A, B, C, D where A equals C and B equals D: at i=0, A and C form group
        /// 0; at i=1, C is skipped and B and D form group 1; at i=2, C is skipped. Files that match
        /// nothing stay at -1 and appear in no list.
        /// </summary>
        public void GroupFiles()
        {
            int i;
            int upLimit = files.Count;
            int group = 0;

            for ( i = 0; i < upLimit - 1; i++)
            {
           
                // Files already placed in a group are skipped, both here and as j below, so no
                // file joins two groups.
                if (files[i].group == (int)Grouping.NOTSET)
                {          
                     for (int j = i + 1; j < upLimit; j++)
                         if (files[j].group == (int)Grouping.NOTSET)
                               if (FilesEqual(files[i].name, files[j].name) == true)
                                   if (files[i].group == (int)Grouping.NOTSET)
                                   {
                                      files[i].group = files[j].group = group;
                                      FileNames fNames = new FileNames();
                                      fNames.FileNamesList.Add(files[i].name);
                                      fNames.FileNamesList.Add(files[j].name);
                                      // The index equals the new group number, so
                                      // sameFilesList[group] finds this list later.
                                      sameFilesList.Insert(files[i].group, fNames); //Add new list of files
                                      allGroups++;
                                      group++;
                                   }
                                   else
                                   {
                                       // Once file i has a group, each later match joins that
                                       // group.
                                       files[j].group = files[i].group;
                                       sameFilesList[files[j].group].FileNamesList.Add(files[j].name);
                                   }
    
                   }

            }

        }

        /// <summary>
        /// Returns false at the first differing byte. The loop ends when the second file's read
        /// fills less than a whole buffer.
        /// </summary>
        public bool FilesEqual(string file1, string file2)
        {
            int cnt;
            //Reading the same fixed buffer length from two files at the same time
            using (FileStream fs1 = new FileStream(file1, FileMode.Open, FileAccess.Read ))
            using (FileStream fs2 = new FileStream(file2, FileMode.Open, FileAccess.Read))
            {
               while (true)
               {
                      fs1.Read(b1, 0, SYSTEMBUFFER);
                      cnt = fs2.Read(b2, 0, SYSTEMBUFFER);
                    for (int j = 0; j < cnt; j++)
                         if (b1[j] != b2[j])
                         {
                               fs1.Close();
                               fs2.Close();
                               return false;
                         }
                     if (cnt < SYSTEMBUFFER) break; //end of files
                }
                // files are equal
                fs1.Close();
                fs2.Close();
                return true;
            }
        }
        
          /// <summary>
          /// Returns true once searchLenght bytes in a row match searchText. A broken match is
          /// tried again from its next byte, and a match cut by a chunk's end is read again at the
          /// start of the next chunk, so a match may span a chunk boundary.
          /// </summary>
          public   bool FileContainsText(string fname, byte[] searchText, int searchLenght)
          {
               using (FileStream fs1 = new FileStream(fname, FileMode.Open, FileAccess.Read))
               {
                   byte[] b = new byte[SYSTEMBUFFER];
                   int cnt;
                   int hit = 0;
                   while (true)
                   {
                       cnt = fs1.Read(b, 0, SYSTEMBUFFER);
                       for (int j = 0; j < cnt; j++)
                           if (b[j] == searchText[hit])
                           {
                               hit++;
                               if (hit == searchLenght)
                               {
                                   fs1.Close();
                                   return true;
                               }
                           }
                           else
                           {
                               // Restarts one byte after the start of the broken match. Searching
                               // "aab" in "aaab" fails at j=2 with hit 2, so j becomes 0, and the
                               // loop's j++ resumes at 1, where the match then completes at j=3.
                               j -= hit;
                               hit = 0;
                           }

                       // A short read is taken as the end of the file.
                       if (cnt < SYSTEMBUFFER) 
                       {
                           fs1.Close();
                           return false;
                       } //end of files
                       // Steps back over a partial match cut off at the chunk's end, so the next
                       // chunk reads those bytes again from hit 0.
                       fs1.Seek(-hit, SeekOrigin.Current);
                       hit = 0;
                   }
               }
            
          }

    } 
    public class FileContent
    {
        public string name;
        public int group = (int)Grouping.NOTSET;
    }

    public class FileNames
    {
         public List<string> FileNamesList = new List<string>();
    }

    enum Grouping { NOTSET = -1 }

  
}
