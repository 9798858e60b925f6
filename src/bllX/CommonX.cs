using System.IO;

namespace PDFConvert.bllX
{
    public static class CommonX
    {
        /// <summary>
        /// The sub-folder that extracted images go to, ending with a separator.
        /// </summary>
        public static string getSubName()
        {
            return "_images" + Path.DirectorySeparatorChar;
        }
    }
}
