// Stand-in for the ad SDK (namespace Ad): not its code, and no ad network. No rewarded video is
// ready until the host or a test says so; a video is "watched" only when one is ready.
namespace Ad
{
    public class AdsSystem
    {
        static AdsSystem instance;
        public bool IsOpen;
        public bool IsVideoFlag;

        public static AdsSystem GetInstance() => instance ??= new AdsSystem();

        public void ShowVideo(System.Action<string> callback) => callback(IsVideoFlag ? "SUCCEED" : "FAILED");

        public void ShowInter(int index)
        {
        }
    }
}
