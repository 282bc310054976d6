/*
 * Declares one method that a card-manual group implements to show a card at an index.
 */
using UnityEngine;

/// <summary>
/// 卡牌手册
/// </summary>
public interface CardManualGroupInterface {

	void SetCardGroupValue(int _index, RefCard _refCard, bool _unlock = false);
}
