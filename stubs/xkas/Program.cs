// Stand-in for xkas, the 65816 assembler for Windows that xkasIO runs as "xkas.exe temp.asm temp.bin".
// No registry serves xkas, so this hands the assembling on to Debian's 64tass: it rewrites only what
// 64tass spells otherwise, and writes the bytes where xkas puts them, at the LoROM PC offset of the
// org address in the output file. On an error it prints 64tass's messages and writes nothing.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace xkas
{
    static class Program
    {
        static int org = -1;

        static int Main(string[] args)
        {
            StringBuilder source = new StringBuilder(".cpu \"65816\"\n");
            foreach (string line in File.ReadAllLines(args[0]))
                foreach (string statement in Statements(line))
                    source.Append(Translate(statement)).Append('\n');
            string input = Path.GetTempFileName();
            string output = Path.GetTempFileName();
            File.WriteAllText(input, source.ToString());

            Process p = new Process();
            p.StartInfo.FileName = "64tass";
            p.StartInfo.Arguments = "--nostart -o \"" + output + "\" \"" + input + "\"";
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.Start();
            var messages = p.StandardError.ReadToEndAsync();
            string banner = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            File.Delete(input);
            if (p.ExitCode != 0)
            {
                Console.Write(messages.Result.Length > 0 ? messages.Result : banner);
                File.Delete(output);
                return 1;
            }

            byte[] code = File.ReadAllBytes(output);
            using (FileStream fs = new FileStream(args[1], FileMode.OpenOrCreate))
            {
                fs.Seek(((org & 0x7F0000) >> 1) | (org & 0x7FFF), SeekOrigin.Begin);
                fs.Write(code, 0, code.Length);
            }
            File.Delete(output);
            return 0;
        }

        /// <summary>
        /// The statements of a line: a ';' comment is cut off, and " : " parts statements, outside quotes.
        /// </summary>
        static List<string> Statements(string line)
        {
            List<string> statements = new List<string>();
            bool quoted = false;
            int start = 0, i;
            for (i = 0; i < line.Length; i++)
            {
                if (line[i] == '"')
                    quoted = !quoted;
                else if (!quoted && line[i] == ';')
                    break;
                else if (!quoted && line[i] == ':' && i > 0 && line[i - 1] == ' ' && i + 1 < line.Length && line[i + 1] == ' ')
                {
                    statements.Add(line.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            statements.Add(line.Substring(start, i - start).Trim());
            return statements;
        }

        /// <summary>
        /// One statement in 64tass's spelling; a label with a colon may stand before it.
        /// </summary>
        static string Translate(string statement)
        {
            Match m = Regex.Match(statement, @"^([A-Za-z_]\w*:\s*)?([A-Za-z]+)(\.[bwlBWL])?(?=\s|$)(.*)$");
            if (!m.Success)
                return statement;
            string label = m.Groups[1].Value, word = m.Groups[2].Value, rest = m.Groups[4].Value;
            switch (word.ToLower())
            {
                case "lorom":
                    return label;
                case "org":
                    if (org < 0)
                        org = Convert.ToInt32(rest.Trim().TrimStart('$'), 16);
                    return label + "* =" + rest;
                case "db":
                    word = ".text";
                    break;
                case "dw":
                    word = ".word";
                    break;
                case "dl":
                    word = ".long";
                    break;
            }
            if (m.Groups[3].Success)
                word += " @" + m.Groups[3].Value.Substring(1).ToLower();
            return label + word + rest;
        }
    }
}
