using System.Collections.Generic;

/// <summary>
/// The sign-in rewards of one month: the reward of each day and the card given for signing in
/// cardSignInDays times.
/// </summary>
public class SignRwdInfo
{
    public int month;
    public int cardId;
    public int cardSignInDays;
    public List<RewardStruct> itemList = new List<RewardStruct>();
}
