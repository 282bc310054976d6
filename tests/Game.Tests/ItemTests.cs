/*
 * Tests for ItemMgr's bag and for how ItemGroup shows a reward. The first test builds item records
 * with Item and delivers each body through Receive, the same dispatch a server reply takes, so
 * ItemMgr's own handlers update itemList; Count then reads a stack back. ItemMgr is a shared
 * singleton, so the test calls Init first and empties it again in finally. The second test builds
 * a slot object in code and fills one ItemGroup twice.
 */
using CrystalNetClient;
using Xunit;

namespace Game.Tests
{
    /// <summary>ItemMgr's bag handlers, fed the replies the server sends, through the client's own dispatch.</summary>
    public class ItemTests
    {
        /// <summary>
        /// Only the id and the count are set; every other field of the record keeps its default.
        /// </summary>
        static core.ItemInfo.data Item(int itemId, int count)
        {
            core.ItemInfo.data item = new core.ItemInfo.data();
            item.itemId = itemId;
            item.count = count;
            return item;
        }

        static void Receive(ushort main, ushort sub, object body)
        {
            // Going through Dispatch means whichever handler is registered for main/sub runs,
            // rather than an ItemMgr method called directly.
            PluginSingleton<ProtolHandler>.Instance.Dispatch(NetworkPacket.Create(main, sub, body));
        }

        static int Count(int itemId)
        {
            return PluginSingleton<ItemMgr>.Instance.itemList[itemId].count;
        }

        [Fact]
        public void FullListReplacesTheBagAndAnAddedItemSumsIntoItsStack()
        {
            ItemMgr items = PluginSingleton<ItemMgr>.Instance;
            items.Init();
            try
            {
                c2g.S_ItemList.data first = new c2g.S_ItemList.data();
                first.list.Add(Item(104, 3));
                first.list.Add(Item(105, 1));
                Receive(0x08, 0x01, first);
                Assert.Equal(2, items.itemList.Count);

                c2g.S_ItemList.data second = new c2g.S_ItemList.data();
                second.list.Add(Item(104, 2));
                // A second full list of just 104×2 leaves only key 104, holding 2, not 3+2: 105 is
                // gone, and the old count is replaced rather than summed.
                Receive(0x08, 0x01, second);
                Assert.Equal(new[] { 104 }, new System.Collections.Generic.List<int>(items.itemList.Keys).ToArray());
                Assert.Equal(2, Count(104));

                // The push carries the amount gained, not the new total.
                Receive(0x08, 0x02, new c2g.S_AddItem.data { itemId = 104, count = 4, gainTimeS = 50 });
                // 2 held + 4 gained = 6, and gainTime takes the push's gainTimeS of 50.
                Assert.Equal(6, Count(104));
                Assert.Equal(50, items.itemList[104].gainTime);

                // An id not yet held starts a stack of 1; the second push makes it 2 and moves
                // gainTime on to the later 70, so the bag holds 104 and 106.
                Receive(0x08, 0x02, new c2g.S_AddItem.data { itemId = 106, count = 1, gainTimeS = 60 });
                Receive(0x08, 0x02, new c2g.S_AddItem.data { itemId = 106, count = 1, gainTimeS = 70 });
                Assert.Equal(2, Count(106));
                Assert.Equal(70, items.itemList[106].gainTime);
                Assert.Equal(2, items.itemList.Count);
            }
            finally
            {
                // Both the manager and its list are emptied, so no later test sees this test's
                // items.
                items.Clear();
                items.itemList.Clear();
            }
        }

        [Fact]
        public void AReusedSlotShowsTheCountOfTheItemAfterAMarkChip()
        {
            TableTests.LoadShippedTables();
            // The slot's children are named Spt_Item, Spt_Mark and Lbl_Num, as the parts of an
            // item slot.
            UnityEngine.GameObject slot = new UnityEngine.GameObject("Item1");
            foreach (string name in new[] { "Spt_Item", "Spt_Mark" })
            {
                new UnityEngine.GameObject(name).AddComponent<UISprite>().transform.parent = slot.transform;
            }
            new UnityEngine.GameObject("Lbl_Num").AddComponent<UILabelEx>().transform.parent = slot.transform;
            ItemGroup group = new ItemGroup();
            group.InitGroup(slot);

            // A mark chip (RefBorder 1) hides the count; the slot's next item, 5 of them, shows its count again.
            group.SetGroupValue(new RewardStruct(PrizeType.PRIZE_MARK_CHIP, 1, 1));
            Assert.False(group.itemNumber.gameObject.activeSelf);
            // The same group is filled a second time, so this checks that the hidden count is
            // shown again.
            group.SetGroupValue(new RewardStruct(PrizeType.Item, 10, 5));
            Assert.True(group.itemNumber.gameObject.activeSelf);
            Assert.Equal("5", group.itemNumber.text);
        }
    }
}
