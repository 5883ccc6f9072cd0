// Stand-in for the game's servers: reads game facts from the same tab-separated tables the client loads
// (src/Resources/tabledata, copied beside this program): a header line of column names, then one row per line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Servers
{
    public static class Tables
    {
        static readonly Dictionary<int, List<Dictionary<string, string>>> s_cache = new Dictionary<int, List<Dictionary<string, string>>>();

        public static string Dir => Path.Combine(AppContext.BaseDirectory, "tabledata");

        // Rows of table <no> (file "<no>_<Name>.txt"); empty when the file isn't there.
        public static List<Dictionary<string, string>> Rows(int no)
        {
            lock (s_cache)
            {
                if (s_cache.TryGetValue(no, out var rows)) return rows;
                rows = new List<Dictionary<string, string>>();
                string file = Directory.Exists(Dir) ? Directory.GetFiles(Dir, no + "_*.txt").FirstOrDefault() : null;
                if (file != null)
                {
                    string[] lines = File.ReadAllLines(file).Where(l => l.Trim().Length > 0).ToArray();
                    string[] head = lines.Length > 0 ? lines[0].Split('\t') : new string[0];
                    foreach (string line in lines.Skip(1))
                    {
                        string[] cells = line.Split('\t');
                        var row = new Dictionary<string, string>();
                        for (int i = 0; i < head.Length; i++) row[head[i].Trim()] = i < cells.Length ? cells[i].Trim() : "";
                        rows.Add(row);
                    }
                }
                s_cache[no] = rows;
                return rows;
            }
        }

        public static int Int(Dictionary<string, string> row, string column, int fallback = 0) =>
            row != null && row.TryGetValue(column, out string s) && int.TryParse(s, out int n) ? n : fallback;

        // Table 902 (InitTable) holds one row of starting values and limits.
        public static Dictionary<string, string> Init => Rows(902).FirstOrDefault();
    }
}
