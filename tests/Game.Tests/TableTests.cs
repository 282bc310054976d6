using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TableTests
    {
        internal static void LoadShippedTables()
        {
            HostLoop.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
            IEnumerator init = PluginSingleton<RefDataMgr>.Instance.Init();
            while (init.MoveNext())
            {
            }
        }

        [Fact]
        public void StartLoadsTheShippedCardRowsByTheirId()
        {
            LoadShippedTables();

            RefCard card = RefCard.GetCardData(1002);

            Assert.Equal(1002, card.ID);
            Assert.Equal(ElementType.Water, card.ElementID);
            Assert.Equal(new List<int> { 1, 5 }, card.StarLevel);
            Assert.Equal(12f, card.GrowAttack);
            Assert.Null(RefCard.GetCardData(424242));
        }
    }
}
