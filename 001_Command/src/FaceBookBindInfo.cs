public class FaceBookBindInfo
{
}
