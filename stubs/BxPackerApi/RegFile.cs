// Stand-in for the packer engine's COM API (BxPackerApi), which cannot be had here: the reading of
// a .reg file into the in-memory registry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace BxPackerApi
{
    /// <summary>
    /// Reads a registration file: a header line, then [key path] sections, each followed by
    /// "name"=data or @=data lines. A trailing \ continues a line on the next one; other lines
    /// are skipped, and so are the lines of a section whose root key is unknown.
    /// </summary>
    internal static class RegFile
    {
        public static void Import(BxRegistry Registry, string Path)
        {
            IBxRegKey Key = null;
            foreach (string Line in LogicalLines(File.ReadAllLines(Path).Skip(1)))
            {
                if (Line.StartsWith("[") && Line.EndsWith("]"))
                {
                    Key = OpenKey(Registry, Line.Substring(1, Line.Length - 2));
                }
                else if (Key != null && (Line.StartsWith("\"") || Line.StartsWith("@=")))
                {
                    int Position = 1;
                    string Name = Line.StartsWith("@") ? "" : ReadQuoted(Line, ref Position);
                    if (Position < Line.Length && Line[Position] == '=')
                    {
                        ImportValue(Key, Name, Line.Substring(Position + 1));
                    }
                }
            }
        }

        private static IEnumerable<string> LogicalLines(IEnumerable<string> Lines)
        {
            StringBuilder Current = new StringBuilder();
            foreach (string Line in Lines)
            {
                string Trimmed = Line.Trim();
                if (Trimmed.EndsWith("\\"))
                {
                    Current.Append(Trimmed, 0, Trimmed.Length - 1);
                    continue;
                }
                Current.Append(Trimmed);
                yield return Current.ToString();
                Current.Clear();
            }
            if (Current.Length > 0)
                yield return Current.ToString();
        }

        private static IBxRegKey OpenKey(BxRegistry Registry, string Path)
        {
            string[] Names = Path.Split('\\');
            IBxRegKey Key = Registry.FindRootKey(Names[0]);
            for (int i = 1; Key != null && i < Names.Length; i++)
            {
                Key = Key.CreateKey(Names[i]);
            }
            return Key;
        }

        /// <summary>
        /// Reads the quoted string whose first character follows the opening quote at Position,
        /// undoing \\ and \"; Position ends past the closing quote.
        /// </summary>
        private static string ReadQuoted(string Line, ref int Position)
        {
            StringBuilder Text = new StringBuilder();
            while (Position < Line.Length && Line[Position] != '"')
            {
                if (Line[Position] == '\\' && Position + 1 < Line.Length)
                    Position++;
                Text.Append(Line[Position++]);
            }
            Position++;
            return Text.ToString();
        }

        private static void ImportValue(IBxRegKey Key, string Name, string Data)
        {
            if (Data.StartsWith("\""))
            {
                int Position = 1;
                Key.CreateValue(Name, BxEnumRegValueType.ebxREG_SZ, Encoding.Unicode.GetBytes(ReadQuoted(Data, ref Position) + "\0"));
            }
            else if (Data.StartsWith("dword:"))
            {
                Key.CreateValue(Name, BxEnumRegValueType.ebxREG_DWORD, BitConverter.GetBytes(uint.Parse(Data.Substring(6), NumberStyles.HexNumber)));
            }
            else if (Data.StartsWith("hex:"))
            {
                Key.CreateValue(Name, BxEnumRegValueType.ebxREG_BINARY, HexBytes(Data.Substring(4)));
            }
            else if (Data.StartsWith("hex(") && Data.IndexOf("):") > 4)
            {
                int End = Data.IndexOf("):");
                BxEnumRegValueType Type = (BxEnumRegValueType)int.Parse(Data.Substring(4, End - 4), NumberStyles.HexNumber);
                Key.CreateValue(Name, Type, HexBytes(Data.Substring(End + 2)));
            }
        }

        private static byte[] HexBytes(string Text)
        {
            return Text.Split(',').Select(b => b.Trim()).Where(b => b.Length > 0)
                .Select(b => byte.Parse(b, NumberStyles.HexNumber)).ToArray();
        }
    }
}
