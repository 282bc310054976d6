/*
 * Tests of the level map and of LevelMgr. The first runs the Host through Servers with a script
 * that reaches the city, opens the map, and clicks level 102 and then 101, dumping the screen
 * after each step. The second drives LevelMgr directly: it loads RefDataMgr's tables by stepping
 * its Init enumerator to the end, then feeds progress lists through Progress, which dispatches
 * them as packet 05/01.
 */
using System;
using System.Collections;
using System.IO;
using CrystalNetClient;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The level map (chapters and levels of the shipped tables) with the player's progress from the server.</summary>
    public class LevelTests
    {
        /// <summary>
        /// Path prefixes of chapter one's normal scene on the map and of the level info window,
        /// joined to the node names below.
        /// </summary>
        const string Map = "UI Root/RiskLevelsWindow/UISv_Map/Panel_Normal/Scene_1/";
        const string Info = "UI Root/LevelInfoWindow/";

        [Fact]
        public void TheMapMarksTheFirstLevelToPlayAndItsInfoShowsNameCostTriesAndPrizes()
        {
            Servers.Start();
            string screen = Servers.RunHost(Servers.ToCity("Level1") +
                "click UI Root/MainWindow/Btn_GuanQia\nwait 3\ndump\n" +
                "click " + Map + "Level_102\nwait 1\ndump\n" +
                "click " + Map + "Level_101\nwait 2\ndump\n");
            // dumps[0] is the output before the first dump; dumps[1] to dumps[3] hold the screens
            // after the opening of the map, the click on 102 and the click on 101.
            string[] dumps = screen.Split(new[] { "> dump" }, StringSplitOptions.None);

            // A new player has cleared nothing (05/01 lists no level): the chapter's first level is
            // the one to play, no stars of the chapter's 3 are won.
            Assert.Contains(Map + "Level_101/Spt_Select\n", dumps[1]);
            // Level 102 is drawn on the map, but the select marker is expected only under 101.
            Assert.Contains(Map + "Level_102\n", dumps[1]);
            Assert.Contains("UI Root/RiskLevelsWindow/Tge_RewardBox/Lbl_StarTag = \"0/3\"", dumps[1]);
            Assert.Contains("UI Root/RiskLevelsWindow/Tge_RewardBox/Container_Reward/Reward/Container_RewardBox0/Lbl_State = \"未达成\"", dumps[1]);
            // The second level stays closed until the first is cleared.
            Assert.Contains("UI Root/CenterTipsWindow/Lbl_FateTips(Clone) = \"关卡未开启\"", dumps[2]);
            // A closed level shows only the centre tip, so no info window appears in that dump.
            Assert.DoesNotContain(Info, dumps[2]);
            // The first opens its info: name, energy cost, tries left of the day, the prize items.
            Assert.Contains(Info + "Lbl_Title = \"第一关\"", dumps[3]);
            Assert.Contains(Info + "Comtainer_Normal/Lbl_PowerNum = \"6\"", dumps[3]);
            // The count sits in colour markup: 10 tries left, shown white, out of 10.
            Assert.Contains(Info + "Comtainer_Normal/Lbl_HowMany = \"[FFFFFF]10[-]/10\"", dumps[3]);
            Assert.Contains(Info + "Comtainer_Normal/Reward/UISv_RewardList/Panel/8000010/Lbl_Name = \"体力药水\"", dumps[3]);
            Assert.Contains(Info + "Comtainer_Normal/Reward/UISv_RewardList/Panel/8000010/Lbl_Num = \"5\"", dumps[3]);
        }

        /// <summary>
        /// Arguments come in pairs of level id and stars, so (101, 3, 102, 1) gives two entries.
        /// Each call sends the whole list, which is why later calls repeat earlier levels.
        /// </summary>
        static void Progress(params int[] levelAndStars)
        {
            c2g.S_LevelProgressList.data data = new c2g.S_LevelProgressList.data();
            for (int i = 0; i < levelAndStars.Length; i += 2)
            {
                data.progressList.Add(new core.LevelProgress.data { levelId = levelAndStars[i], evaluate = levelAndStars[i + 1] });
            }
            PluginSingleton<ProtolHandler>.Instance.Dispatch(NetworkPacket.Create(0x05, 0x01, data));
        }

        [Fact]
        public void ALevelOpensOnceTheServerReportsTheOneBeforeItClearedAndEliteAfterTheChapter()
        {
            // The tables are read from Resources in the output directory; Init is an enumerator
            // with no frame loop to run it here, so it is stepped to completion by hand.
            HostLoop.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
            IEnumerator init = PluginSingleton<RefDataMgr>.Instance.Init();
            while (init.MoveNext())
            {
            }
            LevelMgr levels = PluginSingleton<LevelMgr>.Instance;
            levels.Init();
            try
            {
                // With an empty list, 101 is the level to play and 102 is still closed.
                Progress();
                Assert.Equal(101, levels.GetCurrentOpenLevel(AdventureType.NORMAL));
                Assert.False(levels.IsOpenLevel(RefLevel.GetRefLevel(102)));

                // Clearing 101 with 3 stars opens 102 and gives scene 0 its 3 stars, but not the
                // elite levels.
                Progress(101, 3);
                Assert.Equal(102, levels.GetCurrentOpenLevel(AdventureType.NORMAL));
                Assert.False(levels.IsEliteLevelAvailable());
                Assert.Equal(3, levels.GetSceneProgress(0).starAmount);

                // Once 102 is cleared as well, the chapter is done: elite opens and its first
                // level is 201.
                Progress(101, 3, 102, 1);
                Assert.True(levels.IsEliteLevelAvailable());
                Assert.Equal(201, levels.GetCurrentOpenLevel(AdventureType.DIFFICULTY));
            }
            finally
            {
                // LevelMgr is a shared singleton, so its state is cleared even when an assertion
                // fails.
                levels.Clear();
            }
        }
    }
}
