public class CardSignetInfo
{
}
