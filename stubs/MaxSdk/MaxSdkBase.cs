// Stand-in for the AppLovin MAX SDK (classic 5.x/6.x plugin API): the types its callbacks carry.
public abstract class MaxSdkBase
{
    public enum BannerPosition
    {
        BottomCenter
    }

    public class SdkConfiguration
    {
    }

    public class AdInfo
    {
        public string AdUnitIdentifier { get; set; }
        public string NetworkName { get; set; }
        public double Revenue { get; set; }
    }

    public class ErrorInfo
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }

    public struct Reward
    {
        public string Label;
        public int Amount;
    }
}
