public class KaKaoInviteInfo
{
}
