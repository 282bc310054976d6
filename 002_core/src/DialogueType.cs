/// <summary>
/// Who speaks a dialogue line: in guide dialogues (RefDialogue.DialogueType) the speaker whose
/// name and half-body model are shown; in teaching steps (RefTeach.DialogueType) which side
/// shows a picture.
/// Member order sets the values (0, 1, 2 ...).
/// </summary>
public enum DialogueType
{
    NullRole,
    Leader,
    Player,
    Other,
    Reserve,
    Primary,
    LeftCard,
    LeftImage,
    RightImage,
    NoImage,
}
