/*
 * Builds a Block that holds the given array itself; sleep time and timeout default to zero.
 */
namespace PDLayer.Bin
{
    public static class SendPackage
    {
        public static Block GetBlock(byte[] data, uint registerAddr, int sleepTime = 0, int timeout = 0)
        {
            return new Block()
            {
                Data = data,
                RegisterAddr = registerAddr,
                SleepTime = sleepTime,
                Timeout = timeout,
            };
        }
    }
}
