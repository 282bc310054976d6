public class CardStarLang
{
}
