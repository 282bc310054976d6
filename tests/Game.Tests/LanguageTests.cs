using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The ids the code looks up in RefLanguage. A failure lists each call (file:line) whose id has
    /// no row, whose text has a placeholder beyond the call's arguments, or whose notice names no
    /// window to show it in.
    /// </summary>
    public class LanguageTests
    {
        /// <summary>
        /// The methods that look their first argument up in RefLanguage, with how many of the
        /// arguments after it the text is formatted with (-1: all of them).
        /// </summary>
        static readonly Dictionary<string, int> Lookups = new Dictionary<string, int>
        {
            { "GetLang", -1 },
            { "GetSystemMessage", -1 },
            { "ShowMessage", -1 },
            { "WallpaperInfo", -1 },
            { "GetDesc", 1 },
            { "ShowSystemNoticeEx", 0 },
            { "OpenNpcGuide", 0 },
        };

        /// <summary>One call that passes a literal id: where it is and how many format arguments it gives.</summary>
        public class IdCall
        {
            public string Id;
            public string Method;
            public int Arguments;
            public string Where;
        }

        /// <summary>
        /// Every call in the game's sources that passes a literal id to a lookup method. A call
        /// whose text a string.Format (or AppendFormat) formats gets that Format's arguments.
        /// </summary>
        public static List<IdCall> LiteralIdCalls()
        {
            var calls = new List<IdCall>();
            var call = new Regex(@"\b(" + string.Join("|", Lookups.Keys) + @")\s*\(\s*""([^""]*)""\s*[,)]");
            foreach (string dir in new[] { "001_Command/src", "002_core/src" })
            {
                foreach (string file in Directory.GetFiles(Path.Combine(SourceRoot(), dir), "*.cs", SearchOption.AllDirectories))
                {
                    string code = WithoutComments(File.ReadAllText(file));
                    foreach (Match m in call.Matches(code))
                    {
                        string method = m.Groups[1].Value;
                        int open = code.IndexOf('(', m.Index);
                        int close;
                        List<string> args = Arguments(code, open, out close);
                        int count = FormatArguments(args.Skip(1).ToList());
                        if (Lookups[method] >= 0)
                            count = Math.Min(count, Lookups[method]);
                        if (count == 0 && method == "GetLang")
                            count = OuterFormatArguments(code, m.Index, close);
                        calls.Add(new IdCall
                        {
                            Id = m.Groups[2].Value,
                            Method = method,
                            Arguments = count,
                            Where = Path.GetRelativePath(SourceRoot(), file) + ":" + (code.Take(m.Index).Count(c => c == '\n') + 1),
                        });
                    }
                }
            }
            return calls;
        }

        /// <summary>The highest placeholder index of a text plus one ({0} and {1} -> 2); 0 for none.</summary>
        public static int Placeholders(string text)
        {
            int count = 0;
            foreach (Match m in Regex.Matches(text.Replace("{{", "").Replace("}}", ""), @"\{(\d+)[^}]*\}"))
                count = Math.Max(count, int.Parse(m.Groups[1].Value) + 1);
            return count;
        }

        [Fact]
        public void EveryLiteralIdTheCodeLooksUpHasARowWhosePlaceholdersFitItsCalls()
        {
            TableTests.LoadShippedTables();

            var faults = new List<string>();
            foreach (IdCall c in LiteralIdCalls())
            {
                RefLanguage row;
                if (!RefLanguage.language.TryGetValue(c.Id, out row))
                    faults.Add(c.Where + " " + c.Id + ": no row (" + c.Method + ", " + c.Arguments + " argument(s))");
                else if (Placeholders(row.zhCN ?? "") > c.Arguments)
                    faults.Add(c.Where + " " + c.Id + ": {" + (Placeholders(row.zhCN) - 1) + "} but " + c.Arguments + " argument(s)");
                else if ((c.Method == "ShowMessage" || c.Method == "WallpaperInfo") && row.Windows.Count == 0)
                    faults.Add(c.Where + " " + c.Id + ": shown in no window");
            }
            Assert.True(faults.Count == 0, faults.Count + " faults:\n" + string.Join("\n", faults));
        }

        /// <summary>
        /// The `$` ids the code sets straight into a label, or hands to a window that does: the game's
        /// label (UILabelEx) shows each as its text, so each has a row. A literal followed by "+" is the
        /// head of an id built from an enum's name; GetRuLang's forms serve the Russian release only.
        /// </summary>
        [Fact]
        public void EveryDollarIdTheCodeSetsStraightIntoALabelHasARow()
        {
            TableTests.LoadShippedTables();

            var faults = new List<string>();
            foreach (string dir in new[] { "001_Command/src", "002_core/src" })
            {
                foreach (string file in Directory.GetFiles(Path.Combine(SourceRoot(), dir), "*.cs", SearchOption.AllDirectories))
                {
                    string code = WithoutComments(File.ReadAllText(file));
                    var plural = new List<int[]>();
                    foreach (Match m in Regex.Matches(code, @"\bGetRuLang\s*\("))
                    {
                        int close;
                        Arguments(code, m.Index + m.Length - 1, out close);
                        plural.Add(new[] { m.Index, close });
                    }
                    foreach (Match m in Regex.Matches(code, @"""(\$[A-Za-z_]\w*)""(?!\s*\+)"))
                    {
                        if (!plural.Any(r => m.Index > r[0] && m.Index < r[1]) && !RefLanguage.language.ContainsKey(m.Groups[1].Value))
                            faults.Add(Path.GetRelativePath(SourceRoot(), file) + ":" + (code.Take(m.Index).Count(c => c == '\n') + 1) + " " + m.Groups[1].Value + ": no row");
                    }
                }
            }
            Assert.True(faults.Count == 0, faults.Count + " faults:\n" + string.Join("\n", faults));
        }

        /// <summary>
        /// The ids the code builds from an enum's name, with the values it builds them from. A value
        /// with several names prints as any of them, so each name has its row.
        /// </summary>
        [Fact]
        public void EveryIdBuiltFromAnEnumsNameHasARowForEachNameOfTheValue()
        {
            TableTests.LoadShippedTables();

            var built = new (string Where, string Prefix, Enum[] Values)[]
            {
                ("ShopMarketMgr.cs:220", "MoneyName_", new Enum[] { PrizeType.Crystal, PrizeType.Fame, PrizeType.DreamCoin, PrizeType.GuildDonate, PrizeType.EvolveStone, PrizeType.PetSoul }),
                ("PlayerInforMgr.cs:295", "", new Enum[] { PrizeType.Gold, PrizeType.Activity, PrizeType.GuildDonate, PrizeType.Fame, PrizeType.DreamCoin, PrizeType.ExpDust, PrizeType.SoulStone, PrizeType.PetSoul, PrizeType.GuardianMat }),
                ("ActivityRebateStore.cs:66", "ShopName_", new Enum[] { StoreType.GoldStore, StoreType.GuildStore }),
                ("ActivityWindow.cs:982", "ActName_", new Enum[] { eActivityType.eAT_SingIn, eActivityType.eAT_LevelReward, eActivityType.eAT_FateDrawCard, eActivityType.eAT_DailyRecharge2, eActivityType.eAT_Turntable }),
                ("CardTeamWindow.cs:1027", "TeamType_", new Enum[] { TeamType.Normal, TeamType.Arena, TeamType.GloryAttack, TeamType.GloryDefense }),
                ("CardDetailWindow.UI.cs:2340", "$Win_CardDetail_", new Enum[] { CardDetailType.Hero, CardDetailType.Detail, CardDetailType.Skill, CardDetailType.Break }),
                ("GuildDonateWindow.cs:160", "", new Enum[] { GuildBuildingType.Pve, GuildBuildingType.Present, GuildBuildingType.Pvp }),
            };
            List<string> faults = (from b in built
                                   from v in b.Values
                                   from name in Enum.GetNames(v.GetType())
                                   where Enum.Parse(v.GetType(), name).Equals(v) && !RefLanguage.language.ContainsKey(b.Prefix + name)
                                   select b.Where + " " + b.Prefix + name).ToList();
            Assert.True(faults.Count == 0, faults.Count + " ids without a row:\n" + string.Join("\n", faults));
        }

        static string SourceRoot()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Game.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            return root;
        }

        /// <summary>The code with its comments blanked out (line breaks kept), strings left as they are.</summary>
        static string WithoutComments(string code)
        {
            var sb = new StringBuilder(code);
            for (int i = 0; i < code.Length; i++)
            {
                if (code[i] == '"' || code[i] == '\'')
                    i = EndOfLiteral(code, i);
                else if (code[i] == '/' && i + 1 < code.Length && (code[i + 1] == '/' || code[i + 1] == '*'))
                {
                    string end = code[i + 1] == '/' ? "\n" : "*/";
                    int stop = code.IndexOf(end, i + 2);
                    stop = stop < 0 ? code.Length : stop + (end == "*/" ? 2 : 0);
                    for (; i < stop; i++)
                        if (sb[i] != '\n')
                            sb[i] = ' ';
                    i--;
                }
            }
            return sb.ToString();
        }

        /// <summary>The index of the quote that closes the string or char literal opening at start.</summary>
        static int EndOfLiteral(string code, int start)
        {
            bool verbatim = start > 0 && code[start - 1] == '@';
            for (int i = start + 1; i < code.Length; i++)
            {
                if (code[i] == '\\' && !verbatim)
                    i++;
                else if (code[i] == code[start])
                {
                    if (verbatim && i + 1 < code.Length && code[i + 1] == '"')
                        i++;
                    else
                        return i;
                }
            }
            return code.Length;
        }

        /// <summary>The top-level arguments of the call whose '(' is at open; close is its ')'.</summary>
        static List<string> Arguments(string code, int open, out int close)
        {
            var args = new List<string>();
            int depth = 0, from = open + 1;
            for (int i = open; i < code.Length; i++)
            {
                char ch = code[i];
                if (ch == '"' || ch == '\'')
                    i = EndOfLiteral(code, i);
                else if (ch == '(' || ch == '[' || ch == '{')
                    depth++;
                else if (ch == ')' || ch == ']' || ch == '}')
                {
                    if (--depth == 0)
                    {
                        close = i;
                        if (code.Substring(from, i - from).Trim().Length > 0)
                            args.Add(code.Substring(from, i - from).Trim());
                        return args;
                    }
                }
                else if (ch == ',' && depth == 1)
                {
                    args.Add(code.Substring(from, i - from).Trim());
                    from = i + 1;
                }
            }
            close = code.Length;
            return args;
        }

        /// <summary>How many values the arguments after a text give it: one each, or those of a lone object array.</summary>
        static int FormatArguments(List<string> args)
        {
            if (args.Count == 1 && Regex.IsMatch(args[0], @"^new\s+object\s*\["))
            {
                Match size = Regex.Match(args[0], @"^new\s+object\s*\[\s*(\d+)\s*\]\s*$");
                if (size.Success)
                    return int.Parse(size.Groups[1].Value);
                int close;
                return Arguments(args[0], args[0].IndexOf('{'), out close).Count;
            }
            return args.Count;
        }

        /// <summary>
        /// The arguments of the string.Format (or AppendFormat) whose text is the call from start
        /// to close, given whole or through the variable the call's text is put in; a rank list's
        /// title (WrapRankAndReward.Init), which each row formats with its player's score, gets 1;
        /// 0 otherwise.
        /// </summary>
        static int OuterFormatArguments(string code, int start, int close)
        {
            string before = Regex.Replace(code.Substring(0, start), @"(GameMessage|RefLanguage)\s*\.\s*$", "");
            string after = code.Substring(close + 1).TrimStart();
            if (Regex.IsMatch(before, @"\brankRewardView\s*\.\s*Init\s*\([^;]*,\s*$") && after.StartsWith(")"))
                return 1;
            Match format = Regex.Match(before, @"Format\s*\(\s*$");
            Match variable = Regex.Match(before, @"(\w+)\s*=\s*$");
            if (variable.Success && after.StartsWith(";"))
                format = new Regex(@"Format\s*\(\s*" + variable.Groups[1].Value + @"\s*(?=,)").Match(code, close);
            else if (!after.StartsWith(",") && !after.StartsWith(")"))
                return 0;
            if (!format.Success)
                return 0;
            int end;
            return FormatArguments(Arguments(code, format.Index + format.Value.IndexOf('('), out end).Skip(1).ToList());
        }
    }
}
