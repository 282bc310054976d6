public class RechargeInfo
{
}
