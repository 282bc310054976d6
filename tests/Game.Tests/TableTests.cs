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

        [Fact]
        public void ASuitRowWithNoExtraValueShowsItsAttributeAloneAndInItsActivationTip()
        {
            LoadShippedTables();
            RefSuitAttribute row = new RefSuitAttribute();
            row.SuitID = 1;
            row.EquipedCount = 2;
            row.AttrType = new List<BuffType> { BuffType.Attack };
            row.AttrValue = new List<int> { 30 };
            row.ExtraAttrValue = new List<int>();

            // A red piece's suit row with an empty extra value list (its table cell left blank) shows
            // the row's attribute, as any other quality does, with no red extra.
            Assert.Equal(row.GetAttrString(CardQuality_Type.R), row.GetAttrString(CardQuality_Type.Quality_Red));
            // The tip shown when the suit's tier turns on reads it the same way.
            Assert.Equal(row.GetAttrString(CardQuality_Type.R), row.GetSuitAttrTip(new CardInfo(), row.SuitID));
        }
    }
}
