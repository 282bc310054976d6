/*
 * Lights up to five fate markers for a card, one per fate id of the card, based on whether each
 * fate is active for the card's equipment and team. fateOpen keeps each marker's last state
 * between calls. A fate that turns on, needs cards, and is checked while a card group is being
 * added raises a tip in FateTipWindow.
 */
using core;
using UnityEngine;

public class UIFateLightGroup : UIGroup
{
    private GameObject[] cardFate = new GameObject[5];
    private bool[] fateOpen = new bool[5];

    public override void InitGroup(GameObject _parent)
    {
        base.InitGroup(_parent);

        for (int i = 0; i < cardFate.Length; i++)
        {
            string objPath = string.Format("Spt_Fate{0}", i + 1);
            cardFate[i] = _parent.GetChildControl<Transform>(objPath).gameObject;
        }
    }

    protected override void ClearGroup()
    {
        base.ClearGroup();

        for (int i = 0; i < cardFate.Length; i++)
        {
            NGUITools.SetActive(cardFate[i], false);
        }
    }

    public void SetCardGroupValue(CardInfo _card, UIBaseCardGroup _addCard, CardTeamData _teamData)
    {
        // sid is 0 when there is no card, and ClearGroup then hides every marker.
        sid = _card != null ? _card.sId : 0;

        if (_card == null)
        {
            ClearGroup();
            return;
        }

        var equip = _card.GetEquipedList();

        //check card fate
        int count = Mathf.Min( _card.cardData.FateID.Count, cardFate.Length);

        for (int i = 0; i < count; i++)
        {
            RefCardFate fate = RefCardFate.GetCardFate(_card.cardData.FateID[i]);
            if (fate == null)
            {
                fateOpen[i] = false;
                NGUITools.SetActive(cardFate[i], false);
            }
            else
            {
                bool nowOpen = FateData.FateOpen(_card.sId, equip, _teamData, fate);
                // A tip appears only on a change from off to on, so a fate already lit on the
                // previous call stays silent. Fates that need no card never raise a tip.
                if (nowOpen && fate.NeedCardID.Count > 0 && nowOpen != fateOpen[i])
                {
                    if (_addCard != null)
                    {
                        FateTipWindow.instance.AddTips(fate.GetName(), fate.GetFateViewString());
                    }
                }

                fateOpen[i] = nowOpen;
                NGUITools.SetActive(cardFate[i], nowOpen);
            }
        }
        for (int i = count; i < cardFate.Length; i++)
        {
            NGUITools.SetActive(cardFate[i], false);
        }
    }
}
