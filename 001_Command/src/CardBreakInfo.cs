public class CardBreakInfo
{
}
