using System;


namespace SuperSpellCheckerLibrary
{
    internal class Utils {
        /// <summary>
        /// Returns the index of the first character at or after initPos that is not in alphaRange,
        /// or txt.Length if there is none. For "cat, dog" from 0 it returns 3.
        /// </summary>
        public static int getNextNonAlphaCharPos(string txt, int initPos)
        {
            int pos = 0;
            string alphaRange = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyzÑñáéíóúÁÉÍÓÚäëïöüàèìòù";
            for (pos = initPos; pos < txt.Length; pos++)
            {
                char c = txt[pos];
                if ( alphaRange.IndexOf(c) < 0 ) return pos;
            }
            return pos;
        }

        /// <summary>
        /// Read a stream into a byte array
        /// </summary>
        /// <param name="stream">Input stream</param>
        /// <param name="buffer">A buffer where the contents are stored</param>
        /// <returns>Number of bytes read</returns>
        public static int ReadAllBytesFromStream(System.IO.Stream stream, byte[] buffer)
        {
            int totalRead = 0;
            while (true)
            {
                // Asks for up to 100 bytes at the current offset, no more than the buffer has left.
                int bytesRead = stream.Read(buffer, totalRead, Math.Min(100, buffer.Length - totalRead));

                if (bytesRead == 0) break;
                totalRead += bytesRead;
            }
            return totalRead;
        }
      
    }
}
