/*
 * Decides whether a file or directory name is included, excluded or neither, using five
 * comma-separated wildcard pattern lists turned into anchored, case-insensitive regexes. The raw
 * pattern strings are the serialized state. rebuildFilters recompiles the regex lists both in the
 * constructor and after deserialization, and they must exist before checkFile or checkDir is
 * called. Slots 0 and 2 hold file include and exclude patterns, slots 1 and 3 hold directory ones,
 * and slot 4 changes how files are judged when it is not empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace backuper_client
{
    [Serializable]
    class Filters
    {
        /// <summary>
        /// One regex list per pattern slot; it is null after deserialization until the
        /// OnDeserialized callback refills it.
        /// </summary>
        [NonSerialized]
        List<Regex>[] filters;
        /// <summary>
        /// The patterns exactly as passed in, and the only pattern data that survives
        /// serialization; getStr returns this same array.
        /// </summary>
        string[] origFilterStr;
        /// <summary>
        /// Working copy rewritten into regex text; rebuildFilters replaces this initial
        /// five-element array with a clone.
        /// </summary>
        string[] filterStr = new string[5];

        public Filters(string[] filterStr)
        {
            origFilterStr = filterStr;
            rebuildFilters(new StreamingContext());
        }

        /// <summary>
        /// Regex objects do not serialize under Mono, so only the patterns are saved and the
        /// lists are rebuilt from them after loading.
        /// </summary>
        [OnDeserialized]
        private void rebuildFilters(StreamingContext context)
        {
            // Cloning stops the escaping in buildFilters from rewriting origFilterStr, so a later
            // rebuild or a serialized round trip starts again from the raw patterns instead of
            // escaping them twice.
            this.filterStr = (string[])origFilterStr.Clone();
            filters = new List<Regex>[5];
            for (int i = 0; i < filters.Length; i++)
            {
                filters[i] = new List<Regex>();
            }
            buildFilters();
        }

        private void buildFilters()
        {
            // An array without exactly five entries leaves every list empty, so every check then
            // returns None.
            if (filterStr.Length != 5)
            {
                return;
            }

            for (int i = 0; i < 5; i++)
            {
                if ((filterStr[i] != null) && (filterStr[i] != ""))
                {
                    // Backslashes are doubled first so that the backslashes added by the later
                    // replacements are not doubled again.
                    filterStr[i] = filterStr[i].Replace(@"\", @"\\");
                    // The dot is escaped before * becomes .*, so the dot of .* stays a wildcard:
                    // *.txt becomes *\.txt, then .*\.txt.
                    filterStr[i] = filterStr[i].Replace(".", @"\.");
                    filterStr[i] = filterStr[i].Replace("*", ".*");
                    filterStr[i] = filterStr[i].Replace("[", @"\[");
                    // An underscore is wrapped as [_], which matches a literal underscore.
                    filterStr[i] = filterStr[i].Replace("_", @"[_]");
                    filterStr[i] = filterStr[i].Replace("{", @"\{");
                    filterStr[i] = filterStr[i].Replace("(", @"\(");
                    filterStr[i] = filterStr[i].Replace(")", @"\)");
                    filterStr[i] = filterStr[i].Replace("^", @"\^");
                    filterStr[i] = filterStr[i].Replace("$", @"\$");
                    filterStr[i] = filterStr[i].Replace("#", @"\#");
                    filterStr[i] = filterStr[i].Replace("+", @"\+");
                    filterStr[i] = filterStr[i].Replace("?", @"\?");
                    filterStr[i] = filterStr[i].Replace("|", @"\|");

                    String[] tempArr = filterStr[i].Split(',');

                    foreach (String s in tempArr)
                    {
                        if (s.Length != 0)
                        {
                            // Anchoring at both ends means each entry must match the whole name,
                            // not just part of it; empty entries, such as one left by a trailing
                            // comma, are skipped above.
                            String tempStr = '^' + s.Trim() + '$';
                            filters[i].Add(new Regex(tempStr, RegexOptions.Compiled | RegexOptions.IgnoreCase));
                        }
                    }
                }
            }
        }

        public FilterResult checkFile(string fileName)
        {
            return checkContent(0, fileName);
        }

        public bool checkDir(string dirName)
        {
            // Only Include counts; Exclude and None both give false.
            return checkContent(1, dirName) == FilterResult.Include;
        }

        private FilterResult checkContent(int index, string fileName)
        {
            if (fileName == "_cache")
            {
                Console.WriteLine("kkkk");
            }
            // With slot 4 empty, a match in the exclude slot (index + 2) wins over any include
            // match, because the include loop only sets a flag. A name matching neither gives
            // None.
            if (filters[4].Count == 0)
            {
                bool hasIncludeFilter = false;
                foreach (Regex exp in filters[index])
                {
                    if (exp.IsMatch(fileName))
                    {
                        hasIncludeFilter = true;
                    }
                }

                foreach (Regex exp in filters[index + 2])
                {
                    if (exp.IsMatch(fileName))
                    {
                        return FilterResult.Exclude;
                    }
                }

                if (hasIncludeFilter)
                {
                    return FilterResult.Include;
                }
                return FilterResult.None;
            }

            // With slot 4 in use, files are checked against excludes first. Any name matching no
            // slot-4 pattern is then treated as included, so only names that do match slot 4 still
            // need an include pattern. Example: slot 4 holds *.tmp; a.doc gives Include, and b.tmp
            // gives None unless slot 0 matches it.
            if (index == 0)
            {
                foreach (Regex exp in filters[2])
                {
                    if (exp.IsMatch(fileName))
                    {
                        return FilterResult.Exclude;
                    }
                }

                bool hasIncludeFilter = false;
                foreach (Regex exp in filters[0])
                {
                    if (exp.IsMatch(fileName))
                    {
                        hasIncludeFilter = true;
                    }
                }

                bool hasWhitelist = false;
                foreach (Regex exp in filters[4])
                {
                    if (exp.IsMatch(fileName))
                    {
                        hasWhitelist = true;
                        break;
                    }
                }

                if (!hasWhitelist)
                {
                    hasIncludeFilter = true;
                }

                if (hasIncludeFilter)
                {
                    return FilterResult.Include;
                }
                return FilterResult.None;
            }
            else
            {
                // Directories are judged the same way as when slot 4 is empty.
                bool hasIncludeFilter = false;
                foreach (Regex exp in filters[index])
                {
                    if (exp.IsMatch(fileName))
                    {
                        hasIncludeFilter = true;
                    }
                }

                foreach (Regex exp in filters[index + 2])
                {
                    if (exp.IsMatch(fileName))
                    {
                        return FilterResult.Exclude;
                    }
                }

                if (hasIncludeFilter)
                {
                    return FilterResult.Include;
                }
                return FilterResult.None;
            }
        }

        public string[] getStr()
        {
            // Returns the unescaped patterns: the same array reference that was passed to the
            // constructor.
            return origFilterStr;
        }
    }
}
