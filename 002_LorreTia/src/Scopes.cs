/*
 * String constants naming the read and write permission scopes for user and channel data.
 */
namespace LorreTia
{
    static class Scopes
    {
        public const string UserRead = "user_read";
        public const string UserWrite = "user_write";
        public const string ChannelRead = "channel_read";
        public const string ChannelWrite = "channel_write";
    }
}
