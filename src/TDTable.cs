using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace SydaTia.Game
{
    /// <summary>
    /// The CSV reader shared by the tables: Resources/Config/&lt;row class&gt;.csv holds a header that
    /// names the row fields, then one row a line, keyed by its first column. A list field takes
    /// values separated by ';'.
    /// </summary>
    public class TDTable<T> where T : new()
    {
        private static Dictionary<int, T> m_Rows;

        public static int count
        {
            get { return Rows.Count; }
        }

        /// <summary>
        /// The row of id, or null when the table has none.
        /// </summary>
        public static T GetData(int id)
        {
            T row;
            Rows.TryGetValue(id, out row);
            return row;
        }

        private static Dictionary<int, T> Rows
        {
            get
            {
                if (m_Rows == null)
                {
                    m_Rows = new Dictionary<int, T>();
                    string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Config", typeof(T).Name + ".csv"));
                    string[] header = lines[0].Split(',');
                    foreach (string line in lines.Skip(1).Where(l => l.Trim().Length > 0))
                    {
                        string[] cells = line.Split(',');
                        T row = new T();
                        for (int i = 0; i < header.Length; i++)
                        {
                            FieldInfo info = typeof(T).GetField(header[i]);
                            if (info != null)
                                info.SetValue(row, Parse(cells[i], info.FieldType));
                        }
                        m_Rows[int.Parse(cells[0])] = row;
                    }
                }
                return m_Rows;
            }
        }

        private static object Parse(string cell, Type type)
        {
            if (type == typeof(List<int>))
                return cell.Split(';').Select(int.Parse).ToList();
            return Convert.ChangeType(cell, type, CultureInfo.InvariantCulture);
        }
    }
}
