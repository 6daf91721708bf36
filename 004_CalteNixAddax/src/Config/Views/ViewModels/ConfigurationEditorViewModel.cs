/*
 * Edits the configuration tree while moving some nodes between a stored form and an edit form.
 * Stored document-number and reset-type nodes hold a counter id in SimpleValue. The constructor
 * moves that id as UTF-8 bytes into ExtendedValue and shows the counter's current value or reset
 * type instead, and the e-mail password is shown decrypted. SaveCommandAction writes changed
 * counters through ICounterService, restores the stored form, re-encrypts the password, validates
 * the tree and saves it, or returns the nodes to the edit form when validation fails.
 */
using System.Text;
using System.Windows;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Database;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Service;
using System.IO;
using CalteNix.Addax.InterfaceTools;
using System;

namespace CalteNix.Addax.Config.Views.ViewModels
{
    /// <summary>
    /// ViewModel for the ConfigurationEditorView
    /// </summary>
    public class ConfigurationEditorViewModel : EntityViewModel<ConfigNode>
    {
        private readonly IConfigNodeDao configNodeDao;
        private ICounterService counterService;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConfigurationEditorViewModel(ICounterService counterService, IConfigNodeDao configNodeDao)
        {
            this.configNodeDao = configNodeDao;
            this.counterService = counterService;
            // A node whose ExtendedValue is already set is in edit form and only has its value
            // refreshed. Otherwise SimpleValue must hold an integer counter id, since int.Parse
            // throws on anything else.
            foreach (ConfigNode number in Config["DocumentsSettings"]["DocumentNumbers"].Children)
            {
                if (number.ExtendedValue != null)
                    number.SimpleValue = counterService.GetCurrentValue(int.Parse(Encoding.UTF8.GetString(number.ExtendedValue))).ToString();
                else
                {
                    number.ExtendedValue = Encoding.UTF8.GetBytes(number.SimpleValue);
                    number.SimpleValue = counterService.GetCurrentValue(int.Parse(Encoding.UTF8.GetString(number.ExtendedValue))).ToString();
                }
            }
            foreach (ConfigNode type in Config["DocumentsSettings"]["ResetTypes"].Children)
            {
                // Here the edit form is told apart by ConfigValueType: int marks the stored form,
                // and any other type means the id is already in ExtendedValue. Either way the node
                // ends up typed as ResetType, with SimpleValue holding the counter's reset type
                // name.
                if (type.ConfigValueType != typeof(int).FullName)
                {
                    type.SimpleValue = counterService.GetCurrentType(int.Parse(Encoding.UTF8.GetString(type.ExtendedValue))).ToString();
                    type.ConfigValueType = typeof(ResetType).FullName;
                }
                else
                {
                    type.ExtendedValue = Encoding.UTF8.GetBytes(type.SimpleValue);
                    type.SimpleValue = counterService.GetCurrentType(int.Parse(Encoding.UTF8.GetString(type.ExtendedValue))).ToString();
                    type.ConfigValueType = typeof(ResetType).FullName;
                }
            }

            // The stored password is encrypted. Its stored form is kept in the extended value
            // and the simple value is replaced by the decrypted password for editing.
            if (Config["EmailConfiguration"]["EmailPassword"].ExtendedValue == null)
            {
                Config["EmailConfiguration"]["EmailPassword"].ExtendedValue = Encoding.UTF8.GetBytes(Config["EmailConfiguration"]["EmailPassword"].SimpleValue);
                Config["EmailConfiguration"]["EmailPassword"].SetValue(FileStreamEncryption.Decrypt((string)Config["EmailConfiguration"]["EmailPassword"].GetValue()));
            }
        }

        /// <summary>
        /// Read from Configuration.Root on each access. The constructor and the save action both
        /// work on that tree.
        /// </summary>
        public ConfigNode Config
        {
            get { return Configuration.Root; }
        }
        public override bool SaveCommandAction()
        {
            // Every document number is checked before any counter is written, so a rejected value
            // leaves all nodes in edit form and the counters unchanged.
            foreach (ConfigNode number in Config["DocumentsSettings"]["DocumentNumbers"].Children)
            {
                ulong parsed;
                if (!UInt64.TryParse(number.SimpleValue, out parsed))
                {
                    InteractionHelper.ShowErrorMessage(string.Format(ConfigStrings.SimpleValueException, number.Name, ConfigStrings.LongValueType));
                    return false;
                }
            }
            foreach (ConfigNode number in Config["DocumentsSettings"]["DocumentNumbers"].Children)
            {
                // The counter is only written when the edited value differs from the current one;
                // non-numeric values have been rejected above.
                if (UInt64.Parse(number.SimpleValue) != counterService.GetCurrentValue(int.Parse(Encoding.UTF8.GetString(number.ExtendedValue))))
                    counterService.SetCurrentValue(int.Parse(Encoding.UTF8.GetString(number.ExtendedValue)), UInt64.Parse(number.SimpleValue));
                // Back to the stored form: the counter id returns to SimpleValue and ExtendedValue
                // is cleared.
                number.SimpleValue = Encoding.UTF8.GetString(number.ExtendedValue);
                number.ExtendedValue = null;
            }
            foreach (ConfigNode type in Config["DocumentsSettings"]["ResetTypes"].Children)
            {
                // Enum.Parse is called case-sensitively, so SimpleValue must match a ResetType
                // member name exactly.
                if ((ResetType) Enum.Parse(typeof (ResetType), type.SimpleValue, false) != counterService.GetCurrentType(int.Parse(Encoding.UTF8.GetString(type.ExtendedValue))))
                    counterService.SetCurrentType(int.Parse(Encoding.UTF8.GetString(type.ExtendedValue)), (ResetType) Enum.Parse(typeof (ResetType), type.SimpleValue, false));
                type.SimpleValue = Encoding.UTF8.GetString(type.ExtendedValue);
                type.ConfigValueType = typeof(int).FullName;
                type.ExtendedValue = null;
            }
            // Encrypt the password again and clear the extended value
            Config["EmailConfiguration"]["EmailPassword"].SetValue(FileStreamEncryption.Encrypt((string)Config["EmailConfiguration"]["EmailPassword"].GetValue()));
            Config["EmailConfiguration"]["EmailPassword"].ExtendedValue = null;
            try
            {
                // CheckSimpleValue signals a bad value with an IOException whose Message is the
                // expected type's full name. Its Source is passed as the first format argument of
                // the error text.
                Config.CheckSimpleValue();
            }
            catch (System.IO.IOException e)
            {
                string expectedType="";
                if (e.Message.Equals(typeof(string).ToString()))
                {   
                    expectedType = ConfigStrings.StringValueType;
                }
                // System.Int32 is reported with the long value type text. A name that matches none
                // of the three leaves the type text empty.
                if (e.Message.Equals(typeof(int).ToString()))
                {
                    expectedType = ConfigStrings.LongValueType;
                }
                if (e.Message.Equals(typeof(double).ToString()))
                {
                    expectedType = ConfigStrings.DoubleValueType;
                }
                
                InteractionHelper.ShowErrorMessage(string.Format(ConfigStrings.SimpleValueException, e.Source, expectedType));
                // The nodes were put into their stored form above; they are returned to their
                // edited form since the window stays open.
                foreach (ConfigNode number in Config["DocumentsSettings"]["DocumentNumbers"].Children)
                {
                    // Unlike in the constructor, no check is needed here, because every node was
                    // just put into stored form.
                    number.ExtendedValue = Encoding.UTF8.GetBytes(number.SimpleValue);
                    number.SimpleValue = counterService.GetCurrentValue(int.Parse(Encoding.UTF8.GetString(number.ExtendedValue))).ToString();
                }
                foreach (ConfigNode type in Config["DocumentsSettings"]["ResetTypes"].Children)
                {
                    type.ExtendedValue = Encoding.UTF8.GetBytes(type.SimpleValue);
                    type.SimpleValue = counterService.GetCurrentType(int.Parse(Encoding.UTF8.GetString(type.ExtendedValue))).ToString();
                    type.ConfigValueType = typeof(ResetType).FullName;
                }
                // At this point the password node holds the encrypted string, which becomes the
                // stored form again before being decrypted for editing.
                Config["EmailConfiguration"]["EmailPassword"].ExtendedValue = Encoding.UTF8.GetBytes(Config["EmailConfiguration"]["EmailPassword"].SimpleValue);
                Config["EmailConfiguration"]["EmailPassword"].SetValue(FileStreamEncryption.Decrypt((string)Config["EmailConfiguration"]["EmailPassword"].GetValue()));
                return false;
            }
            // The tree is saved while all converted nodes are in their stored form.
            configNodeDao.SaveConfigNode(Config);
            return true;
        }
    }
}
