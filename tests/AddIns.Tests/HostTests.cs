/*
 * Runs the host's start path for two add-ins with the same steps: type the credentials and press
 * the accept button. It then checks that a channel came back for that user and that the run
 * printed the saved-channel and broadcast-start lines.
 */
using BriviRa.Quamelix.AddinFramework;
using Xunit;

namespace AddIns.Tests
{
    public class HostTests
    {
        [Theory]
        [InlineData("NicoVideo", "nico@example.com", "nico-pass")]
        [InlineData("NormeLio", "norme", "norme-pass")]
        public void StartPathShowsTheEntryFormAndSavesItsChannelOnOk(string service, string user, string password)
        {
            var server = Stand.Server;
            Channel channel;
            var output = Ui.RunHost(service, new AddinHost(), form =>
            {
                Ui.Type(form, "txtUsername", user);
                Ui.Type(form, "txtPassword", password);
                form.AcceptButton.PerformClick();
            }, out channel);
            Assert.NotNull(channel);
            Assert.Equal(user, channel.Username);
            Assert.Contains("Saved channel:", output);
            Assert.Contains("Broadcast start:", output);
        }
    }
}
