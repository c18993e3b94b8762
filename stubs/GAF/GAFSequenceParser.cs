// Stand-in for GAF's parsers: reads sequences from lines "name start end", written for the hosts that feed GAF clips.
using System.Collections.Generic;
using GAFInternal.Data;

namespace GAFInternal.Parsers
{
    public static class GAFSequenceParser
    {
        public static List<GAFSequenceData> Parse(string text)
        {
            var list = new List<GAFSequenceData>();
            foreach (string line in text.Split('\n', ';'))
            {
                string[] p = line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
                if (p.Length == 3)
                {
                    list.Add(new GAFSequenceData(p[0], uint.Parse(p[1]), uint.Parse(p[2])));
                }
            }
            return list;
        }
    }
}
