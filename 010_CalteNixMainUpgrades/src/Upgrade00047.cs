/*
 * Builds a new EmailConfiguration section at the root of the configuration holding the settings
 * for sending mail: sender address, login, password, port, host and an SSL flag. The section is
 * created and attached first, then looked up again by name and filled. One Save writes everything.
 */
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
using CalteNix.Addax;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true , UpgradeNumber = 47)]
    public class Upgrade00047 : MainUpgradeBase 
    {
        public override void Execute(ISession session) 
        {
            var configurationNode = Addax.Config.Configuration.Root;

            // ConfigValueType is given the full type name of ConfigNode itself, since this node
            // holds child nodes rather than a plain value.
            var emailConfiguration = new Addax.Entities.ConfigNode
            {
                Name = "EmailConfiguration",
                ConfigValueType = typeof(Addax.Entities.ConfigNode).FullName,
            };
            configurationNode.AddChild(emailConfiguration);

            // The children are added through the node found under the root, so the line above must
            // attach the section first.
            var emailConfigNode = Addax.Config.Configuration.Root["EmailConfiguration"];

            emailConfigNode.AddChild(new Addax.Entities.ConfigNode { Name = "EmailAddress" }.SetValue("Adres email z którego będą wysyłane wiadomości"));
            emailConfigNode.AddChild(new Addax.Entities.ConfigNode { Name = "EmailLogin" }.SetValue("Login do logowania się podczas wysyłania poczty"));
            // Only the password text passes through FileStreamEncryption.Encrypt before it is
            // stored; the other text values are saved as given.
            emailConfigNode.AddChild(new Addax.Entities.ConfigNode { Name = "EmailPassword" }.SetValue(CalteNix.Addax.Helpers.FileStreamEncryption.Encrypt("Hasło do poczty(zostanie zachowane w formie zaszyfrowanej)")));
            // The port starts at 587, with EnableSsl set to false below.
            emailConfigNode.AddChild(new Addax.Entities.ConfigNode { Name = "EmailPort" }.SetValue(587));
            emailConfigNode.AddChild(new Addax.Entities.ConfigNode { Name = "EmailServerHostAddress" }.SetValue("serwer.mail.pl"));            
            emailConfigNode.AddChild(new Addax.Entities.ConfigNode { Name = "EnableSsl" }.SetValue(false)); 

            Addax.Config.Configuration.Save();
        }
    }
}
