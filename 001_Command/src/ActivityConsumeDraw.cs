/*
 * Shows a spend-based lottery wheel. Refresh copies the activity manager's current lottery info
 * and reward list into labels and eight reward slots. The start button checks the daily cap and
 * the remaining draws, then sends a submit request. The server's reply carries a grid, which is
 * matched to a slot index. That starts a coroutine that steps a highlight around the slots, first
 * speeding up and then slowing down, stops on that slot and opens the reward window. Network
 * handlers are registered in OnPreOpen and removed in OnPreClose. drawStep keeps its value between
 * spins, so each spin starts from the last result.
 */
using UnityEngine;
using System;
using System.Collections;
using CrystalNetClient;
using core;
using System.Collections.Generic;
using c2g;
using core.ProtoEnum;
public class ActivityConsumeDraw:ActivitySubWindow
{
	UILabelEx time;
	GameObject maxTips;
	UILabelEx remainCrystal;
	UILabelEx ownDrawTimes;
	UILabelEx drawExplain;
	UILabelEx todaySurplus;
	UIButton begin;	
	/// <summary>
	/// The eight slots are indexed 0 to 7 and match the prefab children Reward1 to Reward8; the
	/// spin picks a slot with drawStep % 8, so the array length must stay 8.
	/// </summary>
	DrawItemGroup[] drawItemView = new DrawItemGroup[8];
	CLActivityInfo.data info;
	/// <summary>
	/// This is the highlight counter. It grows during a spin and is reset to the stop slot at the
	/// end.
	/// </summary>
	int drawStep = 1;
	/// <summary>
	/// This is the slot index the current spin must end on, taken from the server's grid.
	/// </summary>
	int stopPosition = 1;
	protected override void OnInitUIControlLogic()
	{
		base.OnInitUIControlLogic ();
		time = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_Time");
		maxTips = uiPrefab.GetChildControl<Transform>("Information/Lbl_MaxTip").gameObject;
		remainCrystal = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_SpendMore");
		ownDrawTimes = uiPrefab.GetChildControl<UILabelEx>("Lbl_Time");
		drawExplain = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_Explain");
		todaySurplus = uiPrefab.GetChildControl<UILabelEx>("Information/Lbl_SurplusTime");
		begin = uiPrefab.GetChildControl<UIButton>("Btn_Go");
		EventDelegate.Add(begin.onClick, BeginDraw);
		for(int i =0;i<drawItemView.Length;++i)
		{
			drawItemView[i] = new DrawItemGroup();
			// The prefab names are 1-based, so slot i binds to Reward{i+1}.
			var rewardName = string.Format("Texture_Bg/Panel/Reward{0}",i+1);
			drawItemView[i].InitGroup(uiPrefab.GetChildControl<Transform>(rewardName).gameObject);
		}
		rewardPanel = uiPrefab.GetChildControl<UIPanel>("Texture_Bg/Panel");
		subUIPanels.Add(rewardPanel);
		subUIPanels.Add(rewardPanel);
	}
	
	protected override void OnPreOpen() {
		base.OnPreOpen ();
		// These four registrations pair with the four removals in OnPreClose.
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(NetMessageType.G_To_C,(int)Protocal.S_GetConsumeLotteryPanel,OnGetConsumeLotteryPanel);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(NetMessageType.G_To_C,(int)Protocal.S_SubmitConsumeLottery,OnSubmitRConsumeDraw);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(NetMessageType.G_To_C,(int)Protocal.S_UpdateConsumeLottery,OnUpdateConsumeLottery);
		PluginSingleton<ProtolHandler>.Instance.RegisterHandler(NetMessageType.G_To_C,(int)Protocal.S_UpdateConsumeLotteryList,OnUpdateConsumeLotteryList);
		// In European date format the time label shows a countdown that RefreshTime updates every
		// frame, instead of the fixed range written by Refresh.
		if (PluginSingleton<VersionMgr>.Instance.europeandateformat) {
			EventDelegate.Add (WindowManager.Instance.onUpdate, RefreshTime);
		}
	}
	protected override void OnPreClose ()
	{
		base.OnPreClose ();
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(NetMessageType.G_To_C,(int)Protocal.S_GetConsumeLotteryPanel,OnGetConsumeLotteryPanel);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(NetMessageType.G_To_C,(int)Protocal.S_SubmitConsumeLottery,OnSubmitRConsumeDraw);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(NetMessageType.G_To_C,(int)Protocal.S_UpdateConsumeLottery,OnUpdateConsumeLottery);
		PluginSingleton<ProtolHandler>.Instance.UnregisterHandler(NetMessageType.G_To_C,(int)Protocal.S_UpdateConsumeLotteryList,OnUpdateConsumeLotteryList);
		if (PluginSingleton<VersionMgr>.Instance.europeandateformat) {
			EventDelegate.Remove (WindowManager.Instance.onUpdate, RefreshTime);
		}
		foreach (var rsTemp in drawItemView)
		{
			rsTemp.StopEffect();
		}
	}
	
	protected override void Refresh ()
	{
		base.Refresh ();
		info = PluginSingleton<ActivityMgr>.Instance.consumeDrawInfo;
		// The begin and end times are multiplied by 1000L before conversion, and the long literal
		// keeps the product in 64-bit.
		var start = TimeUtil.FromUTC (info.beginTime * 1000L);
		var end = TimeUtil.FromUTC (info.endTime * 1000L);
		if (PluginSingleton<VersionMgr>.Instance.europeandateformat) {
		} else {
			time.text = GameMessage.GetLang("$Win_Act_Time", start.Month, start.Day, start.Hour, end.Month, end.Day, end.Hour);
		}
		remainCrystal.text = GameMessage.GetLang("$Win_Act_SpendGetTime_SpendMore",info.needConsume);
		ownDrawTimes.text = info.lotteryRemain.ToString();
		drawExplain.text = GameMessage.GetLang ("$Win_Act_SpendGetTime_Explain",info.lotteryMax);
		if (PluginSingleton<VersionMgr>.Instance.enRchargerAndConsumeDraw) {
			drawExplain.text = info.state;
		}
		// Only the used count takes this colour; [-] closes it and the rest is yellow. For
		// example, 5/5 shows the 5 in red and 3/5 shows the 3 in yellow.
		var color = info.lotteryUsed == info.lotteryMax ? "[FF0000]" : "[FEEA00]";
		todaySurplus.text = color + string.Format ("{0}[-][FEEA00]/{1}", info.lotteryUsed, info.lotteryMax);
		// The tip shows once used plus remaining reaches the daily max; for example, used 3 plus
		// remaining 2 with a max of 5 shows it.
		maxTips.SetActive (info.lotteryUsed + info.lotteryRemain >= info.lotteryMax);
		List<DrawItemInfo>  currentPondItemList = new List<DrawItemInfo>();


		// In enRchargerAndConsumeDraw mode, entries are filtered by the current pond number and
		// packed into slots from 0. Otherwise entry i fills slot i directly, so the list must not
		// exceed eight entries.
		for (	int i= 0, max = PluginSingleton<ActivityMgr>.Instance.consumeDrawList.Count; i < max; i++) 
		{
			var data = PluginSingleton<ActivityMgr>.Instance.consumeDrawList[i];

			if (PluginSingleton<VersionMgr>.Instance.enRchargerAndConsumeDraw) 
			{
				if(data.pondNum == PluginSingleton<ActivityMgr>.Instance.consumeDrawInfo.pondNum)
				{
					currentPondItemList.Add(data);
				}
			}
			else
			{
				drawItemView[i].SetGroupValue(data.reward,false);
				drawItemView[i].SetDrawGrid(data.grid);
				drawItemView[i].UseItemTips(UIWidget.Pivot.Left);
				drawItemView[i].SetRareEffect(this);
			}
		}
		if (PluginSingleton<VersionMgr>.Instance.enRchargerAndConsumeDraw) 
		{
			for(int i =0; i < currentPondItemList.Count;++i)
			{
				drawItemView[i].SetGroupValue(currentPondItemList[i].reward,false);
				drawItemView[i].SetDrawGrid(currentPondItemList[i].grid);
				drawItemView[i].UseItemTips(UIWidget.Pivot.Left);
				drawItemView[i].SetRareEffect(this);
			}
		}
	}
	
	void RefreshTime()
	{
		if (info == null)
			return;
		var end_time = TimeUtil.FromUTC((long)info.endTime * 1000L); 
		var left_time = end_time - DateTime.Now;
		time.text = GameMessage.GetLang("ActivityRemainingTime", left_time.Days, left_time.Hours, left_time.Minutes, left_time.Seconds);
	}
	
	void BeginDraw()
	{
		var temp = PluginSingleton<ActivityMgr>.Instance.consumeDrawInfo;
		// The daily cap is checked first, then remaining draws. The spin itself starts only when
		// the server replies in OnSubmitRConsumeDraw.
		if(temp.lotteryUsed >= temp.lotteryMax)
		{
			GameMessage.ShowMessage("RechargeDrawLimit");
			return;
		}
		
		if(temp.lotteryRemain <= 0)
		{
			GameMessage.ShowMessage("LowConsumeDraw",temp.needConsume);
			return;
		}
		PluginSingleton<ActivityMgr>.Instance.Send_SubmitConsumeLottery();
	}
	
	void BeginRotate(int _stopPos)//开始转转盘
	{
		stopPosition = _stopPos;
		// The button stays disabled until DrawResult re-enables it, so a second draw cannot start
		// mid-spin.
		begin.isEnabled = false;
		
		easeSpeed = PluginSingleton<GeneralDefine>.Instance.BeginRotateSpeed;
		uiWindow.StartCoroutine(DrawRun());
	}
	
	float easeSpeed = 10;
	/// <summary>
	/// Each tick waits 0.05 × easeSpeed seconds (easeSpeed 10 gives 0.5 s), then highlights slot
	/// drawStep % 8. The NGUI shade is on for the whole spin.
	/// </summary>
	IEnumerator DrawRun()
	{
		UIEffectControl.Instance.ShadeNGUI(true);
		do
		{
			yield return new WaitForSeconds(0.05f*easeSpeed);
			var turn = drawStep % 8;
			drawItemView[turn].toggleView.value = true;
		}while(TickAndCheck() == false);
		yield return new WaitForSeconds(0.05f*easeSpeed);
		// TickAndCheck has just reset drawStep to stopPosition, so this passes the stop slot's
		// index.
		DrawResult(drawStep);
		UIEffectControl.Instance.ShadeNGUI(false);
	}
	
	bool TickAndCheck()
	{
		// With RotateCount 3 and stopPosition 5, the spin ends when drawStep reaches 29. The last
		// slot highlighted is then 29 % 8 = 5, the stop slot.
		if(drawStep >= PluginSingleton<GeneralDefine>.Instance.RotateCount*8+stopPosition)
		{
			drawStep = stopPosition;
			return true;
		}
		else if(drawStep >= PluginSingleton<GeneralDefine>.Instance.SlowCount*8f+stopPosition)
		{
			// A larger easeSpeed means a longer wait per tick. After SlowCount × 8 + stopPosition
			// steps the wheel slows, capped at SlowestRotateSpeed.
			easeSpeed += PluginSingleton<GeneralDefine>.Instance.SpeedUpSpeed;
			if (easeSpeed >= PluginSingleton<GeneralDefine>.Instance.SlowestRotateSpeed)
			{
				easeSpeed = PluginSingleton<GeneralDefine>.Instance.SlowestRotateSpeed;
			}
		}
		else
		{
			//开始转圈 在不到过一遍 8个tigger=true时 转速不能低于 Instance.FastestRotateSpeed;
			easeSpeed -= PluginSingleton<GeneralDefine>.Instance.SlowDownSpeed;
			if (easeSpeed <= PluginSingleton<GeneralDefine>.Instance.FastestRotateSpeed)
			{
				easeSpeed = PluginSingleton<GeneralDefine>.Instance.FastestRotateSpeed;
			}
		}
		// The highlight moves one slot per tick until the end condition above is met.
		drawStep++;
		return false;
	}
	
	void DrawResult(int num)
	{
		begin.isEnabled = true;
		BaseWindowWrapper<GetRewardWindow>.Open();
		// The popup shows the reward held by the slot where the wheel stopped.
		BaseWindowWrapper<GetRewardWindow>.instance.SetData(new RewardStruct[]{drawItemView[num].itemData});
	}
	
	void OnGetConsumeLotteryPanel(NetworkPacket _msg)
	{
		Refresh ();
	}
	
	void OnSubmitRConsumeDraw(NetworkPacket _msg)
	{
		var packetData = _msg.GetPacketData<S_SubmitConsumeLottery.data>();
		switch(packetData.ret)
		{
		case GeneralErrorResult.GSR_Ok:
		{
		// The returned grid is matched against each slot's drawGrid. If no slot matches, no spin
		// starts and the button stays enabled.
		for(int i = 0 ; i < drawItemView.Length;++i)
		{
			if (drawItemView[i].drawGrid == packetData.grid) 
			{
				BeginRotate(i);
				break;
			}
		}
		}
			break;
		default:
		{
			// For any result other than GSR_Ok, the message key is the enum value's name.
			GameMessage.ShowMessage(packetData.ret.ToString());
		}
			break;
		}
	}
	
	void OnUpdateConsumeLottery(NetworkPacket _msg)
	{
		Refresh ();
	}
	
	void OnUpdateConsumeLotteryList(NetworkPacket _msg)
	{
		Refresh ();
	}
}
