using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Auxiliary
{
    public static class Primitives
    {
        /// <summary>
        /// Wraps the text at word boundaries into lines no wider than the rectangle, as the font
        /// measures them. The text's own line breaks stay, so an empty line stays an empty line. A
        /// word wider than the rectangle is broken where it stops fitting.
        /// </summary>
        public static List<string> GetLines(string text, Rectangle rectangle, SpriteFont font)
        {
            List<string> lines = new List<string>();
            foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                string line = "";
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (font.MeasureString(candidate).X <= rectangle.Width)
                    {
                        line = candidate;
                        continue;
                    }
                    if (line.Length > 0)
                        lines.Add(line);
                    line = word;
                    while (font.MeasureString(line).X > rectangle.Width)
                    {
                        int fits = 1;
                        while (font.MeasureString(line.Substring(0, fits + 1)).X <= rectangle.Width)
                            fits++;
                        lines.Add(line.Substring(0, fits));
                        line = line.Substring(fits);
                    }
                }
                lines.Add(line);
            }
            return lines;
        }
    }
}
