/*
 * Checks a string against the platform's invalid path or invalid file-name characters. Each method
 * returns false at the first offending character. An empty string passes both checks.
 */
using System.Collections.Generic;
using System.IO;

namespace Infrastructure.Libraries
{
    public static class FilePathValidation
    {
        public static bool ValidPathChars(string chars)
        {
            // The set is rebuilt on every call. A single path separator makes ValidFileChars fail
            // but not ValidPathChars.
            List<char> InvalidPath = new List<char>(Path.GetInvalidPathChars());

            foreach (char C in chars)
                if (InvalidPath.FindIndex(c => c == C) != -1)
                    return false;

            return true;

        }

        public static bool ValidFileChars(string chars)
        {
            List<char> InvalidFile = new List<char>(Path.GetInvalidFileNameChars());

            foreach (char C in chars)
                if (InvalidFile.FindIndex(c => c == C) != -1)
                    return false;

             return true;  

        }
    }
}
