/*
 * Collects log messages and joins them into one text.
 */
using System.Collections.Generic;
using System.Text;

namespace CALVITRO.FIC.Client
{
    public class StringList : List<string>
    {
        public string GetAsLines()
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (string line in this)
            {
                // Each entry, the last included, ends with a line break.
                stringBuilder.AppendLine(line);
            }

            return stringBuilder.ToString();
        }
    }
}
