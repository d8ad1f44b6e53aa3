// Stand-in for the WPF splash screen: there is no window here, so Close does nothing.
namespace Nova.Base.SplashToWPF
{
    public static class Splasher
    {
        public static void Close()
        {
        }
    }
}
