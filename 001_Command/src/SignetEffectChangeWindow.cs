/*
 * Pops up the attribute changes between a gem as stored in ItemMgr and a new GemInfo, then closes
 * itself after Display_Time seconds. OpenWindow records both gems, and the Refresh in OnOpen asks
 * GetShowAttrList for per-type differences and fills pooled rows under a UITable. Row heights are
 * summed so that the table's reposition callback can size the background. The countdown is hooked
 * onto WindowManager's update event in OnPreOpen and unhooked in OnPreClose.
 */
using UnityEngine;
using System.Collections.Generic;

public class SignetEffectChangeWindow : BaseWindowWrapper<SignetEffectChangeWindow>
{
        /// <summary>
        /// Seconds, counted down with RealTime.deltaTime.
        /// </summary>
        const float Display_Time = 2.0f;
        #region ui
        private GameObject Attr_Tmp;
        private UITable attrTable;
        private UISprite sptBG;
        #endregion

        #region 私有属性
        /// <summary>
        /// Row pool that grows on demand and never shrinks; unused rows are hidden.
        /// </summary>
        private List<GemAttrGroup> attrGroupList = new List<GemAttrGroup>();
        private float displayTime = 0.0f;
        GemInfo origGem;
        GemInfo curGem;
        /// <summary>
        /// Summed row height, reset in OnPreOpen and read by ResizeHeight.
        /// </summary>
        private float height = 0.0f;
        #endregion

        #region override

        protected override void OnInitCfg()
        {
                base.OnInitCfg();
                recordOpen = false;
                recordClose = true;
                sortWindow = false;
        }

        protected override void OnInitUIControlLogic()
        {
                base.OnInitUIControlLogic();

                Attr_Tmp = uiPrefab.GetChildControl<Transform>("Container/Prefab_Effect").gameObject;
                // The template stays hidden, and rows are cloned from it.
                Attr_Tmp.gameObject.SetActive(false);
                attrTable = uiPrefab.GetChildControl<UITable>("Container/Effect");
                if (attrTable != null)
                {
                        // Rows are named by a zero-padded index, so alphabetic sorting keeps the
                        // list order.
                        attrTable.sorting = UITable.Sorting.Alphabetic;
                        attrTable.onReposition = ResizeHeight;
                }
                sptBG = uiPrefab.GetChildControl<UISprite>("Container/Spt_Bg");
        }

        protected override void OnPreOpen()
        {
                base.OnPreOpen();
                height = 0.0f;
                displayTime = Display_Time;
                EventDelegate.Add(WindowManager.Instance.onUpdate, CutDownTime);
        }

        protected override void OnOpen()
        {
                base.OnOpen();
                Refresh();
        }

        protected override void OnPreClose()
        {
                base.OnPreClose();
                EventDelegate.Remove(WindowManager.Instance.onUpdate, CutDownTime);
        }

        protected override void OnClose()
        {
                base.OnClose();
        }
        #endregion

        #region 专属接口

        public void OpenWindow(long _origGemSid, GemInfo _gem)
        {
                // The original gem is looked up by its sid, while the current one is used as
                // given.
                origGem = PluginSingleton<ItemMgr>.Instance.GetGemInfo(_origGemSid);
                curGem = _gem;
                DoOpen();
        }

        #endregion

        #region 私有方法

        private void CutDownTime()
        {
                // RealTime is used instead of scaled game time, so the countdown does not depend
                // on the time scale.
                displayTime -= RealTime.deltaTime;
                if (displayTime <= 0.0f)
                {
                        DoClose();
                }
        }

        private void Refresh()
        {
                var attrList = GetShowAttrList();

                for (int i = 0; i < attrList.Count; ++i)
                {
                        // A row is created only when the pool is shorter than the list.
                        if (i >= attrGroupList.Count)
                        {
                                var attrGroup = new GemAttrGroup();
                                attrGroup.InitGroup(NGUITools.AddChild(attrTable.gameObject, Attr_Tmp));
                                attrGroupList.Add(attrGroup);
                        }

                        attrGroupList[i].parent.SetActive(true);
                        var attrInfo = attrList[i];
                        attrGroupList[i].SetGroup(attrInfo);
                        // Eight-digit names such as 00000002 and 00000010 sort alphabetically in
                        // numeric order.
                        attrGroupList[i].parent.name = i.ToString("D8");
                        // Each row's widget bounds add to the total height.
                        var bounds = NGUIMath.CalculateRelativeWidgetBounds(attrGroupList[i].parent.transform);
                        height += bounds.size.y;
                }

                for (int i = attrList.Count; i < attrGroupList.Count; ++i)
                {
                        attrGroupList[i].parent.SetActive(false);
                }

                // Triggers the table's reposition, which calls ResizeHeight.
                attrTable.repositionNow = true;
        }

        /// <summary>
        /// Sums each gem's attributes by buff type. It then emits the difference for every type the
        /// original gem has, and the full current value for types only the new gem has. Example:
        /// original attack 100 and defense 20, new attack 130 and hp 50, give attack +30, defense
        /// -20 and hp 50.
        /// </summary>
        private List<AttrInfo> GetShowAttrList()
        {
                Dictionary<BuffType, AttrInfo> origAttrs = new Dictionary<BuffType, AttrInfo>();
                Dictionary<BuffType, AttrInfo> currAttrs = new Dictionary<BuffType, AttrInfo>();

                List<AttrInfo> attrs = new List<AttrInfo>();
                if (origGem != null)
                {
                        attrs = origGem.GetSelfAttrs();
                        foreach (var attrInfo in attrs)
                        {
                                // A repeated buff type adds into the first entry of that type.
                                if (origAttrs.ContainsKey(attrInfo.buffType))
                                {
                                        origAttrs[attrInfo.buffType].AttrValue += attrInfo.AttrValue;
                                }
                                else
                                {
                                        origAttrs[attrInfo.buffType] = attrInfo;
                                }
                        }
                }

                if (curGem != null)
                {
                        attrs = curGem.GetSelfAttrs();
                        foreach (var attrInfo in attrs)
                        {
                                if (currAttrs.ContainsKey(attrInfo.buffType))
                                {
                                        currAttrs[attrInfo.buffType].AttrValue += attrInfo.AttrValue;
                                }
                                else
                                {
                                        currAttrs[attrInfo.buffType] = attrInfo;
                                }
                        }
                }

                Dictionary<BuffType, AttrInfo> showAttrs = new Dictionary<BuffType, AttrInfo>();
                foreach (var origBuffType in origAttrs.Keys)
                {
                        AttrInfo attrInfo = new AttrInfo();                                                               
                        int diffValue = 0;
                        if (currAttrs.ContainsKey(origBuffType))
                        {
                                // Types present in both gems are still listed when the difference
                                // is 0.
                                diffValue = currAttrs[origBuffType].AttrValue - origAttrs[origBuffType].AttrValue;
                        }
                        else
                        {
                                // A type the new gem lacks shows as a full loss.
                                diffValue = 0 - origAttrs[origBuffType].AttrValue;
                        }

                        attrInfo.SetValue(origBuffType, diffValue);
                        showAttrs.Add(origBuffType, attrInfo);
                }

                foreach (var currBuffType in currAttrs.Keys)
                {
                        if (showAttrs.ContainsKey(currBuffType))
                        {
                                continue;
                        }
                        else
                        {
                                // New types are shown with their whole value, using the new gem's
                                // own entry.
                                showAttrs.Add(currBuffType, currAttrs[currBuffType]);
                        }
                }
                
                return new List<AttrInfo>(showAttrs.Values);
        }

        private void ResizeHeight()
        {
                // The background is the summed row height plus a fixed margin of 140.
                sptBG.height = (int)height + 140;
                sptBG.Update();
        }

        #endregion
}
