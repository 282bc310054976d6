/// <summary>
/// State of a reward the player fetches (stage, rank, recharge, sign-in ... rewards), as the
/// server sends it: 0 not reached yet, 1 can be fetched, 2 already fetched. The windows of each
/// activity name the three states in their own words, so each name below is one of them.
/// </summary>
public enum FetchStatus
{
    // 0: not reached
    CanNotFetch = 0,
    CanNotGetItem = 0,
    UNRECEIVEABLE = 0,
    NotFinished = 0,
    Notarrive = 0,
    notenough = 0,
    unachieve = 0,
    Finish = 0,
    FS_INVALID = 0,

    // 1: can be fetched
    CanFetch = 1,
    CAN_FETCH = 1,
    canFetch = 1,
    CanGetItem = 1,
    RECEIVEABLE = 1,
    FetchStatus_Enable = 1,
    Finished = 1,
    WaitAward = 1,
    Normal = 1,
    FS_CAN_FETCH = 1,
    // The trial's ready window gathers the prizes to claim under this name.
    STATUS_FETCHED = 1,

    // 2: fetched
    Fetched = 2,
    FETCHED = 2,
    fetched = 2,
    hasFetch = 2,
    alreadyFetch = 2,
    AlreadyFetch = 2,
    GotTtemReward = 2,
    RECEIVED = 2,
    FetchStatus_Complete = 2,
    Applied = 2,
    HasAward = 2,
    Got = 2,

    // 3: a gift that is announced and can be accepted later
    FS_CAN_ACCEPT = 3,
}
